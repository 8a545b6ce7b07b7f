using HistoryStorage.Qsh.Internals;
using System;

namespace HistoryStorage.Qsh.Reader
{
	// Token: 0x0200000F RID: 15
	[Flags]
	public enum OrdLogFlags
	{
		// Token: 0x0400008B RID: 139
		NonZeroReplAct = 1,
		// Token: 0x0400008C RID: 140
		FlowStart = 2,
		// Token: 0x0400008D RID: 141
		Add = 4,
		// Token: 0x0400008E RID: 142
		Fill = 8,
		// Token: 0x0400008F RID: 143
		Buy = 16,
		// Token: 0x04000090 RID: 144
		Sell = 32,
		// Token: 0x04000091 RID: 145
		Snapshot = 64,
		// Token: 0x04000092 RID: 146
		Quote = 128,
		// Token: 0x04000093 RID: 147
		Counter = 256,
		// Token: 0x04000094 RID: 148
		NonSystem = 512,
		// Token: 0x04000095 RID: 149
		EndOfTransaction = 1024,
		// Token: 0x04000096 RID: 150
		FillOrKill = 2048,
		// Token: 0x04000097 RID: 151
		Moved = 4096,
		// Token: 0x04000098 RID: 152
		Canceled = 8192,
		// Token: 0x04000099 RID: 153
		CanceledGroup = 16384,
		// Token: 0x0400009A RID: 154
		CrossTrade = 32768,
		// Token: 0x0400009B RID: 155
		None = 0
	}
}
