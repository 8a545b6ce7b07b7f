namespace CyleVia.Model.Builders
{
	/// <summary> Сообщение выхода </summary>
	public class LogoutBuilder : BaseBuilder
	{
		private string _reason;

		/// <summary> Произвольный текст </summary>
		public string Reason { get { return _reason; } set { _reason = value; } }

		/// <summary>ctor </summary>
		public LogoutBuilder()
		{
			MessageType = FixConstants.MT_LOGOUT;
		}

		///  <summary> Собрать тело сообщения </summary>
		public override void MainData(FixMessage msg)
		{
			if (msg == null) return;

			// A null reason omits the Text tag; an empty string still writes it.
			if (Reason != null) msg[FixConstants.Text] = Reason;
		}
	}
}
