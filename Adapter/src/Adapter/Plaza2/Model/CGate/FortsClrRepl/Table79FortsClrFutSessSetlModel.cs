/*
 * Models one futures settlement-price row from a replication stream as a view-model whose setters
 * all go through the base class's Set. Parse and the field-list constructor both funnel into
 * SetValue, which reads each column by name from the message table and casts it to the property
 * type, so column names and properties are paired only there.
 */
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
	public class Table79FortsClrFutSessSetlModel : ViewModelBase
	{
		//ID записи в потоке репликации(автоинкремент)
		private long _replId;
		public long ReplId { get { return _replId; } set { Set(ref _replId, value); } }

		//Номер ревизии записи
		private long _replRev;
		public long ReplRev { get { return _replRev; } set { Set(ref _replRev, value); } }

		private long _replAct;
		public long ReplAct { get { return _replAct; } set { Set(ref _replAct, value); } }

		//Идентификатор расчетного периода
		private int _sessId;
		public int SessId { get { return _sessId; } set { Set(ref _sessId, value); } }

		//Дата выполнения расчетов
		private DateTime _dateClr;
		public DateTime DateClr { get { return _dateClr; } set { Set(ref _dateClr, value); } }

		//Код идентификатор инструмента
		private string _isin;
		public string Isin { get { return _isin; } set { Set(ref _isin, value); } }

		//Идентификатор объекта торговли
		private int _isinId;
		public int IsinId { get { return _isinId; } set { Set(ref _isinId, value); } }

		//Расчетная цена
		private double _settlPrice;
		public double SettlPrice { get { return _settlPrice; } set { Set(ref _settlPrice, value); } }


		public Table79FortsClrFutSessSetlModel()
		{
		}

		/// <summary> Запись из полей со значениями </summary>
		public Table79FortsClrFutSessSetlModel(List<FieldMessage> fields)
		{
		    // Turns the field list back into a message first, so this path fills the record
		    // exactly as Parse does.
		    SetValue(FieldMessage.ToMessage(fields), fields);
		}

		/// <summary>
		/// Converting data contract objects from ru.micexrts.cgate.message.StreamDataMessage data flow format
		/// </summary>
		public static Table79FortsClrFutSessSetlModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			Table79FortsClrFutSessSetlModel table =
				new Table79FortsClrFutSessSetlModel();

			table.SetValue(mes, fieldsName);

			return table;
		}

		private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// Each cast unboxes, so the stored value must be exactly that type: a sess_id boxed as
			// long would make the int cast throw InvalidCastException after the three repl fields
			// are already assigned.
			ReplId = (long)mes.table["replID"];
			ReplRev = (long)mes.table["replRev"];
			ReplAct = (long)mes.table["replAct"];
			SessId = (int)mes.table["sess_id"];
			DateClr = (DateTime)mes.table["date_clr"];
			Isin = (string)mes.table["isin"];
			IsinId = (int)mes.table["isin_id"];
			SettlPrice = (double)mes.table["settl_price"];

		}

	}
}
