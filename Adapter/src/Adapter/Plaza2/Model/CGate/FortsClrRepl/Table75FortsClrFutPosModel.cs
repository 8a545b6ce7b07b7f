using BelbeNor;
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
    /// <summary>
    /// One record of this table as read from the stream: a variation margin rate for a session,
    /// with its replication id, revision and action.
    /// </summary>
    public class Table75FortsClrFutPosModel : ViewModelBase
    {
		private long _replId;
		/// <summary>
		/// номер записи в таблице
		/// </summary>
		public long ReplId { get => _replId; set { _replId = value; } }
		private long _replRev;
		/// <summary>
		/// номер ревизии записи
		/// </summary>
		public long ReplRev { get => _replRev; set { _replRev = value; } }
		private long _replAct;
		/// <summary>
		/// номер транзакции
		/// </summary>
		public long ReplAct { get => _replAct; set { _replAct = value; } }
		private double _rate;
		/// <summary>
		/// Текущая ставка вариационной маржи
		/// </summary>
		public double Rate { get => _rate; set { _rate = value; } }
		private DateTime _moment;
		/// <summary>
		/// Время последнего обновления ставки
		/// </summary>
		public DateTime Moment { get => _moment; set { _moment = value; } }
		private Int32 _signs;
		/// <summary>
		/// Незарезервированное поле
		/// </summary>
		public Int32 Signs { get => _signs; set { _signs = value; } }
		private Int32 _sessId;
		/// <summary>
		/// Номер торговой сессии
		/// </summary>
		public Int32 SessId { get => _sessId; set { _sessId = value; } }
		private Int32 _rateId;
		/// <summary>
		/// Тип ставки вариационной маржи
		/// </summary>
		public Int32 RateId { get => _rateId; set { _rateId = value; } }

		public Table75FortsClrFutPosModel()
		{
		}

		/// <summary> Запись из полей со значениями </summary>
		public Table75FortsClrFutPosModel(List<FieldMessage> fields)
		{
		    SetValue(FieldMessage.ToMessage(fields), fields);
		}

		/// <summary>
		/// Десериализация
		/// </summary>
		public static Table75FortsClrFutPosModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// The model is built only through Parse, so any property whose field name is not in
			// the list keeps its default: 0, or DateTime.MinValue for Moment.
			var model = new Table75FortsClrFutPosModel();
			model.SetValue(mes, fieldsName);
			return model;
		}
		/// <summary>
		/// Fills properties by field name, not by position, so the order of fieldsName does not
		/// matter and field.Id is what picks the value out of the message.
		/// </summary>
		private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			foreach (var field in fieldsName)
			{
				// Names are matched exactly and case-sensitively, so "replID" and "rateID" must
				// keep their capitals as the stream schema spells them.
				switch (field.Name)
				{
					case "replID":
						ReplId = mes.GetLong(field.Id);
						break;
					case "replRev":
						ReplRev = mes.GetLong(field.Id);
						break;
					case "replAct":
						ReplAct = mes.GetLong(field.Id);
						break;
					case "rate":
						Rate = mes.GetDecimal(field.Id);
						break;
					case "moment":
						Moment = mes.GetTime(field.Id);
						break;
					case "signs":
						Signs = mes.GetInt(field.Id);
						break;
					case "sess_id":
						SessId = mes.GetInt(field.Id);
						break;
					case "rateID":
						RateId = mes.GetInt(field.Id);
						break;
					// Names this model does not know are skipped, so extra fields in the schema
					// cause no error.
					default:
						break;
				}
			}
		}
	}
}
