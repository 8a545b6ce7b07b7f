using System;

namespace HistoryStorage.Qsh.Internals
{
	// Token: 0x02000011 RID: 17
	[Flags]
	public enum OrderFlags
	{
		// Token: 0x0400007E RID: 126
		DropAll = 1,
		// Token: 0x0400007F RID: 127
		Active = 2,
		// Token: 0x04000080 RID: 128
		External = 4,
		// Token: 0x04000081 RID: 129
		Stop = 8,
		// Token: 0x04000082 RID: 130
		None = 0
	}
}
