using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader
{
	// Token: 0x02000008 RID: 8
	internal interface IQshStream
	{
		// Token: 0x1700000C RID: 12
		// (get) Token: 0x06000039 RID: 57
		StreamType Type { get; }
	}
}
