/*
 * Models one system-event row of the clearing replication stream: the event id, session, event
 * class and its text message, plus the replication keys. Both Parse and the field-list constructor
 * end in SetValue, which copies columns by name into properties whose setters go through the base
 * class's Set.
 */
using ru.micexrts.cgate.message;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
	public class Table82FortsClrSysEventsForPlaza2Model : ViewModelBase
	{
		//ID записи в потоке репликации(автоинкремент)
		private long _replId;
		public long ReplId { get { return _replId; } set { Set(ref _replId, value); } }

		//Номер ревизии записи
		private long _replRev;
		public long ReplRev { get { return _replRev; } set { Set(ref _replRev, value); } }

		private long _replAct;
		public long ReplAct { get { return _replAct; } set { Set(ref _replAct, value); } }

		//Идентификатор события
		private long _eventId;
		public long EventId { get { return _eventId; } set { Set(ref _eventId, value); } }

		//Идентификатор расчетного периода
		private int _sessId;
		public int SessId { get { return _sessId; } set { Set(ref _sessId, value); } }

		//Класс события
		private int _eventType;
		public int EventType { get { return _eventType; } set { Set(ref _eventType, value); } }

		//Сообщение-комментарий к событию
		private string _message;
		public string Message { get { return _message; } set { Set(ref _message, value); } }


		public Table82FortsClrSysEventsForPlaza2Model()
		{
		}

		/// <summary> Запись из полей со значениями </summary>
		public Table82FortsClrSysEventsForPlaza2Model(List<FieldMessage> fields)
		{
		    SetValue(FieldMessage.ToMessage(fields), fields);
		}

		/// <summary>
		/// Converting data contract objects from ru.micexrts.cgate.message.StreamDataMessage data flow format
		/// </summary>
		public static Table82FortsClrSysEventsForPlaza2Model Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// Built through the parameterless constructor so every field starts at its default
			// before SetValue overwrites it.
			Table82FortsClrSysEventsForPlaza2Model table =
				new Table82FortsClrSysEventsForPlaza2Model();

			table.SetValue(mes, fieldsName);

			return table;
		}

		private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// Unboxing casts need exact types: EventId is read as long but SessId and EventType as
			// int, so a column stored with another type throws InvalidCastException midway; a null
			// message value gives a null Message rather than an error.
			ReplId = (long)mes.table["replID"];
			ReplRev = (long)mes.table["replRev"];
			ReplAct = (long)mes.table["replAct"];
			EventId = (long)mes.table["event_id"];
			SessId = (int)mes.table["sess_id"];
			EventType = (int)mes.table["event_type"];
			Message = (string)mes.table["message"];

		}

	}
}
