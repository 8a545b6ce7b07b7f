using System;

namespace HistoryStorage.Qsh.Reader.V4
{
	/// <summary>
	/// Raises Handler with order-log entries of the single instrument given by Security.
	/// </summary>
	internal sealed class OrdLogStream : QshStream, IOrdLogStream, ISecurityStream, IQshStream
	{
		public event Action<OrdLogEntry> Handler;

		public Security Security
		{
			get;
			private set;
		}

		public override void Read(DateTime currentTime)
		{
		}
	}
}
