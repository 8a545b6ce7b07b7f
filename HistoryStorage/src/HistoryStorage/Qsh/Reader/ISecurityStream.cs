using HistoryStorage.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader
{
	// Token: 0x02000007 RID: 7
	internal interface ISecurityStream : IQshStream
	{
		// Token: 0x1700000A RID: 10
		// (get) Token: 0x06000037 RID: 55
		Security Security { get; }
	}
}
