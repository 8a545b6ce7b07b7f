using HistoryStorage.Qsh.Internals;
using System;

namespace HistoryStorage.Qsh.Reader
{
	// Token: 0x02000009 RID: 9
	internal interface IQuotesStream : ISecurityStream, IQshStream
	{
		// Token: 0x1400000A RID: 10
		// (add) Token: 0x0600003D RID: 61
		// (remove) Token: 0x0600003E RID: 62
		event Action<Quote[]> Handler;
	}
}
