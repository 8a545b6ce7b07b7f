using System;

namespace HistoryStorage.Qsh.Internals
{
	// Token: 0x02000007 RID: 7
	[Flags]
	public enum DealFlags
	{
		// Token: 0x04000021 RID: 33
		Type = 3,
		// Token: 0x04000022 RID: 34
		DateTime = 4,
		// Token: 0x04000023 RID: 35
		Id = 8,
		// Token: 0x04000024 RID: 36
		OrderId = 16,
		// Token: 0x04000025 RID: 37
		Price = 32,
		// Token: 0x04000026 RID: 38
		Volume = 64,
		// Token: 0x04000027 RID: 39
		OI = 128,
		// Token: 0x04000028 RID: 40
		None = 0
	}
}
