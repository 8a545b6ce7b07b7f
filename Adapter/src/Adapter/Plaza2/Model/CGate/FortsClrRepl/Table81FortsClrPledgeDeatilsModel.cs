using ru.micexrts.cgate.message;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
	/// <summary>
	/// Observable row of client pledge details: the pledge amount at the start, the top-up or
	/// write-off during the cycle, the resulting amount and the clearing discount, each in units
	/// and in thousands of money units.
	/// </summary>
	public class Table81FortsClrPledgeDeatilsModel : ViewModelBase
	{
		//ID записи в потоке репликации(автоинкремент)
		private long _replId;
		public long ReplId { get { return _replId; } set { Set(ref _replId, value); } }

		//Номер ревизии записи
		private long _replRev;
		public long ReplRev { get { return _replRev; } set { Set(ref _replRev, value); } }

		private long _replAct;
		public long ReplAct { get { return _replAct; } set { Set(ref _replAct, value); } }

		//Идентификатор субсчета клиента
		private string _clientCode;
		public string ClientCode { get { return _clientCode; } set { Set(ref _clientCode, value); } }

		//Код залога в техотчетах по залогу
		private string _pledgeName;
		public string PledgeName { get { return _pledgeName; } set { Set(ref _pledgeName, value); } }

		//Количество залога на начало утреннего клиринга
		private double _amountBeg;
		/// <summary>
		/// Unlike Amount and AmountMoney, this value is taken before the cycle's top-ups and
		/// write-offs.
		/// </summary>
		public double AmountBeg { get { return _amountBeg; } set { Set(ref _amountBeg, value); } }

		//Пополнение-списание залога в течение клирингового цикла в тыс. ден. ед.
		private double _pay;
		public double Pay { get { return _pay; } set { Set(ref _pay, value); } }

		//Количество залога на утр. клир. номинальная ст.
		private double _amount;
		public double Amount { get { return _amount; } set { Set(ref _amount, value); } }

		//Размер клиринговой скидки в процентах от начала утр.расч
		private double _rate;
		/// <summary>
		/// A percentage, so 10 means a ten percent discount rather than 0.1.
		/// </summary>
		public double Rate { get { return _rate; } set { Set(ref _rate, value); } }

		//Количество залога в тыс. ден. ед. на начало утр. расч
		private double _amountBegMoney;
		public double AmountBegMoney { get { return _amountBegMoney; } set { Set(ref _amountBegMoney, value); } }

		//Пополение-списание залога в тыс. ден. ед
		private double _payMoney;
		public double PayMoney { get { return _payMoney; } set { Set(ref _payMoney, value); } }

		//Количество залога в тыс. ден. ед. на утр.расч
		private double _amountMoney;
		public double AmountMoney { get { return _amountMoney; } set { Set(ref _amountMoney, value); } }

		//Institutional or not
		private int _comEnsure;
		/// <summary>
		/// Kept as the raw integer from the feed; no meaning is attached to it here.
		/// </summary>
		public int ComEnsure { get { return _comEnsure; } set { Set(ref _comEnsure, value); } }


		public Table81FortsClrPledgeDeatilsModel()
		{
		}

		/// <summary> Запись из полей со значениями </summary>
		public Table81FortsClrPledgeDeatilsModel(List<FieldMessage> fields)
		{
		    SetValue(FieldMessage.ToMessage(fields), fields);
		}

		/// <summary>
		/// Converting data contract objects from ru.micexrts.cgate.message.StreamDataMessage data flow format
		/// </summary>
		public static Table81FortsClrPledgeDeatilsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			Table81FortsClrPledgeDeatilsModel table =
				new Table81FortsClrPledgeDeatilsModel();

			// fieldsName is passed on but never read, since every column is looked up by its fixed
			// name.
			table.SetValue(mes, fieldsName);

			return table;
		}

		private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// All thirteen columns must exist and unbox to the exact declared types; one mismatch
			// aborts the whole row with an exception, leaving the new object partly filled and
			// unreturned.
			ReplId = (long)mes.table["replID"];
			ReplRev = (long)mes.table["replRev"];
			ReplAct = (long)mes.table["replAct"];
			ClientCode = (string)mes.table["client_code"];
			PledgeName = (string)mes.table["pledge_name"];
			AmountBeg = (double)mes.table["amount_beg"];
			Pay = (double)mes.table["pay"];
			Amount = (double)mes.table["amount"];
			Rate = (double)mes.table["rate"];
			AmountBegMoney = (double)mes.table["amount_beg_money"];
			PayMoney = (double)mes.table["pay_money"];
			AmountMoney = (double)mes.table["amount_money"];
			ComEnsure = (int)mes.table["com_ensure"];

		}

	}
}
