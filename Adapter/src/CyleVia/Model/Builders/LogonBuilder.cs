namespace CyleVia.Model.Builders
{
	/// <summary> Сообщение авторизации </summary>
	public class LogonBuilder : BaseBuilder
	{
		private int       _heartbeatInterval = 30;
		private bool?     _resetSequenceNumberFlag;
		private string    _password;

		/// <summary> Интервал между сообщениями хартбита </summary>
		public int HeartbeatInterval { get { return _heartbeatInterval; } set { _heartbeatInterval = value; } }
		/// <summary> Сброс нумерации (по умолчанию false) </summary>
		public bool? ResetSequenceNumberFlag { set { _resetSequenceNumberFlag = value; } get { return _resetSequenceNumberFlag; } }
		/// <summary> Секрет для подтверждения </summary>
		public string Password { get { return _password; } set { _password = value; } }

		/// <summary> ctor </summary>
		public LogonBuilder()
		{
			MessageType = FixConstants.MT_LOGON;
			// This replaces the field initializer value 30, so a new logon advertises a 10 second
			// heartbeat unless the caller sets another.
			HeartbeatInterval = 10;
		}

		///  <summary> Собрать тело сообщения </summary>
		public override void MainData(FixMessage msg)
		{
			if (msg == null) return;

			// Password is assigned even when null, unlike the optional tags in the other builders.
			msg[ FixConstants.Password        ] = Password;
			msg[ FixConstants.HeartBtInt      ] = $"{ HeartbeatInterval }";
			// A null flag is sent as "N", so the tag is always present and reset happens only when
			// explicitly set to true.
			msg[ FixConstants.ResetSeqNumFlag ] = (_resetSequenceNumberFlag ?? false) ? "Y" : "N";
		}
	}
}
