using HistoryStorage.Qsh.Internals;
using System;

namespace HistoryStorage.Qsh.Reader
{
	// Token: 0x0200000C RID: 12
	internal interface IOrdLogStream : ISecurityStream, IQshStream
	{
		// Token: 0x1400000C RID: 12
		// (add) Token: 0x0600003F RID: 63
		// (remove) Token: 0x06000040 RID: 64
		event Action<OrdLogEntry> Handler;
	}
}
