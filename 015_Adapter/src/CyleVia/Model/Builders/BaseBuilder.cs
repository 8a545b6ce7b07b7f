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
			
		}

		/// <summary> Собрать тело </summary>
		public virtual void MainData(FixMessage msg) 
		{
			
		}

		/// <summary> Собрать завершение </summary>
		public virtual void Finish(FixMessage msg) 
		{
			
		}

		/// <summary> Сборка сообшения </summary>
		public virtual FixMessage Build()
		{
			// Each call creates a fresh message, so one builder can be reused; the header
			// properties are not copied in here and stay with the subclass hooks.
			var msg = new FixMessage();

			// собираем по категориям
			Preamble( msg );
			// MainData runs after Preamble and before Finish, so a subclass's Finish sees the body
			// fields already set on the same message.
			MainData( msg );
			Finish( msg );

			// The message is returned as the hooks left it; with no overrides it is empty.
			return msg;
		}
	}
}
