using BelbeNor;
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;
using System.Text;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
	/// <summary>
	/// One option position record for a client code and account in a session: begin and end
	/// positions, margin, exchange fees and VAT split into their parts.
	/// </summary>
	public class Table76FortsClrOptPosModel : ViewModelBase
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
		private string _clientCode;
		/// <summary>
		/// Расчетный код клиента
		/// </summary>
		public string ClientCode { get => _clientCode; set { _clientCode = value; } }
		private Int32 _account;
		/// <summary>
		/// Используемый счет позиции
		/// </summary>
		public Int32 Account { get => _account; set { _account = value; } }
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

		public Table76FortsClrOptPosModel()
		{
		}

		/// <summary> Запись из полей со значениями </summary>
		public Table76FortsClrOptPosModel(List<FieldMessage> fields)
		{
		    SetValue(FieldMessage.ToMessage(fields), fields);
		}

		/// <summary>
		/// Десериализация
		/// </summary>
		public static Table76FortsClrOptPosModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// Only fields named in fieldsName are set. Strings left unset stay null, and numbers
			// stay 0. An empty list gives a record of all defaults.
			var model = new Table76FortsClrOptPosModel();
			model.SetValue(mes, fieldsName);
			return model;
		}
		/// <summary>
		/// Each entry is handled on its own, so if a name appears twice, the later entry overwrites
		/// the earlier value.
		/// </summary>
		private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			foreach (var field in fieldsName)
			{
				// Names are compared exactly and case-sensitively against the stream schema names:
				// "replID" and "replRev" use capitals, and the others use lower case with
				// underscores.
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
					// IsinId is the numeric instrument code, and Isin below is its text
					// designation. Both are read separately and are not checked against each
					// other.
					case "isin_id":
						IsinId = mes.GetInt(field.Id);
						break;
					case "sess_id":
						SessId = mes.GetInt(field.Id);
						break;
					case "isin":
						Isin = mes.GetString(field.Id);
						break;
					case "client_code":
						ClientCode = mes.GetString(field.Id);
						break;
					case "account":
						Account = mes.GetInt(field.Id);
						break;
					// PosBeg and PosEnd are stored as read, and no relation between them is
					// enforced here.
					case "pos_beg":
						PosBeg = mes.GetInt(field.Id);
						break;
					case "pos_end":
						PosEnd = mes.GetInt(field.Id);
						break;
					// The money fields are all read as decimals from the message and stored
					// unchanged. Nothing here checks that the fee parts add up to Fee.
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
					// Unknown field names are ignored, so adding a column to the schema does not
					// break parsing. Its value is simply dropped until a case is added for it.
					default:
						break;
				}
			}
		}
	}
}
