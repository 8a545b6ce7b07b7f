using System;

namespace HistoryStorage.Qsh.Internals
{
	// Token: 0x02000009 RID: 9
	[Flags]
	public enum OrdLogEntryFlags
	{
		// Token: 0x04000039 RID: 57
		DateTime = 1,
		// Token: 0x0400003A RID: 58
		OrderId = 2,
		// Token: 0x0400003B RID: 59
		Price = 4,
		// Token: 0x0400003C RID: 60
		Amount = 8,
		// Token: 0x0400003D RID: 61
		AmountRest = 16,
		// Token: 0x0400003E RID: 62
		DealId = 32,
		// Token: 0x0400003F RID: 63
		DealPrice = 64,
		// Token: 0x04000040 RID: 64
		OI = 128,
		// Token: 0x04000041 RID: 65
		None = 0
	}
}
