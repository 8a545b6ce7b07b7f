/*
 * Models one option settlement row from a replication stream, carrying volatility and theoretical
 * price alongside session, date and instrument keys. Values arrive either through Parse, which
 * builds an empty instance and fills it, or through the constructor that takes a field list; both
 * end in SetValue, which maps column names to properties.
 */
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
	public class Table80FortsClrOptSessSetlModel : ViewModelBase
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

		//Волатильность
		private double _volat;
		public double Volat { get { return _volat; } set { Set(ref _volat, value); } }

		//Теоретическая цена опциона
		private double _theorPrice;
		public double TheorPrice { get { return _theorPrice; } set { Set(ref _theorPrice, value); } }


		public Table80FortsClrOptSessSetlModel()
		{
		}

		/// <summary> Запись из полей со значениями </summary>
		public Table80FortsClrOptSessSetlModel(List<FieldMessage> fields)
		{
		    // FieldMessage.ToMessage rebuilds a message from the list so the same SetValue mapping
		    // can be reused.
		    SetValue(FieldMessage.ToMessage(fields), fields);
		}

		/// <summary>
		/// Converting data contract objects from ru.micexrts.cgate.message.StreamDataMessage data flow format
		/// </summary>
		public static Table80FortsClrOptSessSetlModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			Table80FortsClrOptSessSetlModel table =
				new Table80FortsClrOptSessSetlModel();

			// Fills the fresh instance in place; the object is returned only after every column
			// has been read.
			table.SetValue(mes, fieldsName);

			return table;
		}

		private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// Casts unbox, so each column's stored type must match exactly: a volat boxed as float
			// would throw InvalidCastException on the double cast, leaving the properties above it
			// already set and the two prices at their defaults.
			ReplId = (long)mes.table["replID"];
			ReplRev = (long)mes.table["replRev"];
			ReplAct = (long)mes.table["replAct"];
			SessId = (int)mes.table["sess_id"];
			DateClr = (DateTime)mes.table["date_clr"];
			Isin = (string)mes.table["isin"];
			IsinId = (int)mes.table["isin_id"];
			Volat = (double)mes.table["volat"];
			TheorPrice = (double)mes.table["theor_price"];

		}

	}
}
