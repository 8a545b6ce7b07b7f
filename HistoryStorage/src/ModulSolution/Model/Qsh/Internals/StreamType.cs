using ModulSolution.Model.Qsh.Internals;

namespace ModulSolution.Model.Qsh.Internals
{
	// Token: 0x02000005 RID: 5
	internal enum StreamType
	{
		// Token: 0x04000010 RID: 16
		Quotes = 16,
		// Token: 0x04000011 RID: 17
		Deals = 32,
		// Token: 0x04000012 RID: 18
		OwnOrders = 48,
		// Token: 0x04000013 RID: 19
		OwnTrades = 64,
		// Token: 0x04000014 RID: 20
		Messages = 80,
		// Token: 0x04000015 RID: 21
		AuxInfo = 96,
		// Token: 0x04000016 RID: 22
		OrdLog = 112,
		// Token: 0x04000017 RID: 23
		None = 0
	}
}
