namespace CyleVia.Model.Builders
{
	using System;
	/// <summary> Basic builder </summary>
	public class BaseBuilder
	{
		private string     _messageType;
		private string     _senderComputerId;
		private string     _targetComputerId;
		private uint       _messageSequenceNumber;
		private DateTime   _sendingTime;

		/// <summary> Тип соообщения </summary>
		public string MessageType { get { return _messageType; } set { _messageType = value; } }
		/// <summary> Отправитель </summary>
		public string SenderComputerID { get { return _senderComputerId; } set { _senderComputerId = value; } }
		/// <summary> Получатель </summary>
		public string TargetComputerID { get { return _targetComputerId; } set { _targetComputerId = value; } }
		/// <summary> порядковый номер сообщения </summary>
		public uint MessageSequenceNumber { get { return _messageSequenceNumber; } set { _messageSequenceNumber = value; } }
		/// <summary> Время формирования (отправки) </summary>
		public DateTime SendingTime { get { return _sendingTime; } set { _sendingTime = value; } }

		/// <summary> Собрать преамбул </summary>
		public virtual void Preamble(FixMessage msg)
		{
			msg[FixTags.BEGIN_STRING] = FixVersions.FIX_5_0_SP2;
			msg[FixTags.MSG_TYPE] = MessageType;
			if (SenderComputerID != null) msg[FixTags.SENDER_COMPUTER_ID] = SenderComputerID;
			if (TargetComputerID != null) msg[FixTags.TARGET_COMPUTER_ID] = TargetComputerID;
			msg[FixTags.MESSAGE_SEQUENCE_NUMBER] = MessageSequenceNumber.ToString();
			msg[FixTags.SENDING_TIME] = Utils.DateTimeToTagToStr(SendingTime);
		}

		/// <summary> Собрать тело </summary>
		public virtual void MainData(FixMessage msg) 
		{
			
		}

		/// <summary> Собрать завершение </summary>
		public virtual void Finish(FixMessage msg) 
		{
			// Контрольная сумма: сумма байтов сообщения по модулю 256, три цифры
			int sum = 0;
			foreach (var b in msg.FixEncode()) sum += b;
			msg[FixTags.CHECKSUM] = (sum % 256).ToString("000");
		}

		/// <summary> Сборка сообшения </summary>
		public virtual FixMessage Build()
		{
			// Each call creates a fresh message, so one builder can be reused; Preamble writes the
			// header properties and Finish the checksum.
			var msg = new FixMessage();

			// собираем по категориям
			Preamble( msg );
			// MainData runs after Preamble and before Finish, so a subclass's Finish sees the body
			// fields already set on the same message.
			MainData( msg );
			Finish( msg );

			return msg;
		}
	}
}
