namespace CyleVia.Model.Builders
{
	/// <summary> Сообщение хартбита </summary>
	public class HeartbeatBuilder : BaseBuilder
	{
		private string _testRequestId;
		/// <summary> Произвольный уникальный идентификатор </summary>
		public string TestRequestID { get { return _testRequestId; } set { _testRequestId = value; } }

		/// <summary> ctor </summary>
		public HeartbeatBuilder()
		{
			// The message type is fixed here; changing MessageType afterwards would label the
			// heartbeat body as another type.
			MessageType = FixConstants.MT_HEARTBEAT;
		}

		///  <summary> Собрать тело сообщения </summary>
		public override void MainData(FixMessage msg)
		{
			if (msg == null) return;

			// The test request id is written only when set, so a plain heartbeat carries no
			// TestReqID tag at all.
			if (TestRequestID != null) msg[FixConstants.TestReqID] = TestRequestID;
		}
	}
}
