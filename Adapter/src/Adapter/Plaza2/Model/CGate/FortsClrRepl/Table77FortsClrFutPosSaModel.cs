using BelbeNor;
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;
using System.Text;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
    /// <summary>
    /// One futures position record for a settlement account in a session, rather than a client code
    /// and account. It has the same position, margin, fee and VAT fields as the client record.
    /// </summary>
    public class Table77FortsClrFutPosSaModel : ViewModelBase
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
		private Int32 _isinId;
		/// <summary>
		/// Код инструмента, присвоенный торговой системой
		/// </summary>
		public Int32 IsinId { get => _isinId; set { _isinId = value; } }
		private Int32 _sessId;
		/// <summary>
		/// Номер торговой сессии
		/// </summary>
		public Int32 SessId { get => _sessId; set { _sessId = value; } }
		private string _isin;
		/// <summary>
		/// Обозначение инструмента
		/// </summary>
		public string Isin { get => _isin; set { _isin = value; } }
		private string _settlementAccount;
		/// <summary>
		/// Расчетный счет
		/// </summary>
		public string SettlementAccount { get => _settlementAccount; set { _settlementAccount = value; } }
		private Int32 _posBeg;
		/// <summary>
		/// Начальная позиция, используемая для расчета сбора, за который взимается НДС
		/// </summary>
		public Int32 PosBeg { get => _posBeg; set { _posBeg = value; } }
		private Int32 _posEnd;
		/// <summary>
		/// Конечная позиция, используемая для расчета сбора, за который взимается НДС
		/// </summary>
		public Int32 PosEnd { get => _posEnd; set { _posEnd = value; } }
		private double _vm;
		/// <summary>
		/// ГО/вариационная маржа
		/// </summary>
		public double Vm { get => _vm; set { _vm = value; } }
		private double _fee;
		/// <summary>
		/// Всего сборов, взимаемых биржей, по позиции
		/// </summary>
		public double Fee { get => _fee; set { _fee = value; } }
		private double _feeEx;
		/// <summary>
		/// Часть от всех сборов, взимаемых биржей, по позиции, за которые не взимается НДС
		/// </summary>
		public double FeeEx { get => _feeEx; set { _feeEx = value; } }
		private double _vatEx;
		/// <summary>
		/// НДС от части сборов, за которые не взимается НДС
		/// </summary>
		public double VatEx { get => _vatEx; set { _vatEx = value; } }
		private double _feeCc;
		/// <summary>
		/// Часть сборов, взимаемых биржей и включенных в перерасчетную комиссию
		/// </summary>
		public double FeeCc { get => _feeCc; set { _feeCc = value; } }
		private double _vatCc;
		/// <summary>
		/// НДС от части сборов, взиманиемых биржей и включенных в перерасчетную комиссию
		/// </summary>
		public double VatCc { get => _vatCc; set { _vatCc = value; } }

		public Table77FortsClrFutPosSaModel()
		{
		}

		/// <summary> Запись из полей со значениями </summary>
		public Table77FortsClrFutPosSaModel(List<FieldMessage> fields)
		{
		    SetValue(FieldMessage.ToMessage(fields), fields);
		}

		/// <summary>
		/// Десериализация
		/// </summary>
		public static Table77FortsClrFutPosSaModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// Only fields named in fieldsName are set. Unset strings stay null and unset numbers
			// stay 0, so an empty list gives a record of all defaults.
			var model = new Table77FortsClrFutPosSaModel();
			model.SetValue(mes, fieldsName);
			return model;
		}
		/// <summary>
		/// Properties are filled by field name. The order of fieldsName does not matter, and
		/// field.Id selects the value within the message.
		/// </summary>
		private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			foreach (var field in fieldsName)
			{
				// Matching is exact and case-sensitive, so each case label must match the schema
				// spelling, including "replID".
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
					// IsinId is the numeric instrument code, and Isin is its text designation.
					// Both are stored as read.
					case "isin_id":
						IsinId = mes.GetInt(field.Id);
						break;
					case "sess_id":
						SessId = mes.GetInt(field.Id);
						break;
					case "isin":
						Isin = mes.GetString(field.Id);
						break;
					// SettlementAccount is read as text, unlike the integer Account of the client
					// record.
					case "settlement_account":
						SettlementAccount = mes.GetString(field.Id);
						break;
					case "pos_beg":
						PosBeg = mes.GetInt(field.Id);
						break;
					case "pos_end":
						PosEnd = mes.GetInt(field.Id);
						break;
					// The money fields are stored exactly as read. This code does not check that
					// FeeEx and FeeCc are parts of Fee, or that the VAT values match them.
					case "vm":
						Vm = mes.GetDecimal(field.Id);
						break;
					case "fee":
						Fee = mes.GetDecimal(field.Id);
						break;
					case "fee_ex":
						FeeEx = mes.GetDecimal(field.Id);
						break;
					case "vat_ex":
						VatEx = mes.GetDecimal(field.Id);
						break;
					case "fee_cc":
						FeeCc = mes.GetDecimal(field.Id);
						break;
					case "vat_cc":
						VatCc = mes.GetDecimal(field.Id);
						break;
					// Unknown names are skipped without error. A name listed twice leaves the
					// value from its last entry.
					default:
						break;
				}
			}
		}
	}
}
