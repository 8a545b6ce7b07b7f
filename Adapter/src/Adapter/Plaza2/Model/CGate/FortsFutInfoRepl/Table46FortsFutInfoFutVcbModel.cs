/*
 * Holds one record as properties whose setters all go through the inherited SetField, and fills
 * them from a CGate StreamDataMessage. Parse and the list constructor both end in the private
 * SetValue. Parse reads from a message it is given, while the constructor first builds a message
 * from the FieldMessage list with FieldMessage.ToMessage. SetValue walks the supplied field list
 * in order and reads only the fields it names, so unnamed properties keep their defaults. Most
 * reads sit inside empty catch blocks, but the three repl fields and rateId are read unguarded, so
 * their exceptions reach the caller.
 */
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;
using ru.micexrts.cgate;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    public class Table46FortsFutInfoFutVcbModel : ViewModelBase
	{
		#region Properties
		private long _replId;
		public long ReplId 
        {
			get { return _replId; }
			// Every setter passes the property name to SetField as a string literal, which the
			// compiler does not check against the property, so renaming a property means updating
			// its literal by hand.
			set { SetField(ref _replId, value, "ReplId"); }
		}

		private long _replRev;
		public long ReplRev 
        {
			get { return _replRev; }
			set { SetField(ref _replRev, value, "ReplRev"); }
		}

		private long _replAct;
		public long ReplAct 
        {
			get { return _replAct; }
			set { SetField(ref _replAct, value, "ReplAct"); }
		}

		private string _codeVcb;
		public string CodeVcb 
        {
			get { return _codeVcb; }
			set { SetField(ref _codeVcb, value, "CodeVcb"); }
		}

		private string _name;
		public string Name 
        {
			get { return _name; }
			set { SetField(ref _name, value, "Name"); }
		}

		private string _execType;
		public string ExecType 
        {
			get { return _execType; }
			set { SetField(ref _execType, value, "ExecType"); }
		}

		private string _curr;
		public string Curr 
        {
			get { return _curr; }
			set { SetField(ref _curr, value, "Curr"); }
		}

		private double _exchPay;
		public double ExchPay 
        {
			get { return _exchPay; }
			set { SetField(ref _exchPay, value, "ExchPay"); }
		}

		/// <summary>
		/// Filled by GetInt from the message field spelled exchPay_scalped, with an underscore, not
		/// from a field named like the property.
		/// </summary>
		private int _exchPayScalped;
		public int ExchPayScalped 
        {
			get { return _exchPayScalped; }
			set { SetField(ref _exchPayScalped, value, "ExchPayScalped"); }
		}

		private double _clearPay;
		public double ClearPay 
        {
			get { return _clearPay; }
			set { SetField(ref _clearPay, value, "ClearPay"); }
		}

		private int _clearPayScalped;
		public int ClearPayScalped 
        {
			get { return _clearPayScalped; }
			set { SetField(ref _clearPayScalped, value, "ClearPayScalped"); }
		}

		private double _sellFee;
		public double SellFee 
        {
			get { return _sellFee; }
			set { SetField(ref _sellFee, value, "SellFee"); }
		}

		private double _buyFee;
		public double BuyFee 
        {
			get { return _buyFee; }
			set { SetField(ref _buyFee, value, "BuyFee"); }
		}

		private string _tradeScheme;
		public string TradeScheme 
        {
			get { return _tradeScheme; }
			set { SetField(ref _tradeScheme, value, "TradeScheme"); }
		}

		private string _section;
		public string Section 
        {
			get { return _section; }
			set { SetField(ref _section, value, "Section"); }
		}

		private double _exchPaySpot;
		public double ExchPaySpot 
        {
			get { return _exchPaySpot; }
			set { SetField(ref _exchPaySpot, value, "ExchPaySpot"); }
		}

		private string _clientCode;
		public string ClientCode 
        {
			get { return _clientCode; }
			set { SetField(ref _clientCode, value, "ClientCode"); }
		}

		private double _exchPaySpotRepo;
		public double ExchPaySpotRepo 
        {
			get { return _exchPaySpotRepo; }
			set { SetField(ref _exchPaySpotRepo, value, "ExchPaySpotRepo"); }
		}

		private int _rateId;
		public int RateId 
        {
			get { return _rateId; }
			set { SetField(ref _rateId, value, "RateId"); }
		}
		#endregion

        /// <summary>
        /// Leaves every string null and every number zero; Parse starts from this state before
        /// SetValue fills in the listed fields.
        /// </summary>
        public Table46FortsFutInfoFutVcbModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table46FortsFutInfoFutVcbModel(List<FieldMessage> fields)
        {
            // The same list serves twice: FieldMessage.ToMessage turns it into the message, and
            // SetValue uses it as the list of names to read, so only fields present in it are set.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Reads only the fields listed in fieldsName from mes; a field that mes carries but the
        /// list omits leaves its property at the default.
        /// </summary>
        public static Table46FortsFutInfoFutVcbModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
			var table = new Table46FortsFutInfoFutVcbModel();
			table.SetValue(mes, fieldsName);
		   return (table);
		}
					
		/// <summary>
		/// Names are matched case-sensitively and there is no default branch, so an unknown name is
		/// skipped silently. A name listed twice is read twice and the second assignment wins. A
		/// null fieldsName throws at the foreach, and an empty list sets nothing.
		/// </summary>
		private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			foreach (var f in fieldsName)
			{
				switch (f.fieldName)
				{
					// The repl fields have no try, so a failed read ends the loop here and leaves
					// every later name in the list unread.
					case "replId": ReplId = mes.GetLong("replId"); break;
					case "replRev": ReplRev = mes.GetLong("replRev"); break;
					case "replAct": ReplAct = mes.GetLong("replAct"); break;
					case "codeVcb":
					{
						// A failed read is swallowed: CodeVcb keeps its previous value, which is
						// null on a fresh instance, and the loop goes on with the next name.
						try
						{
							CodeVcb = mes.GetString("codeVcb");
						}
						catch
						{
						}
					}
					break;

					case "name":
					{
						try
						{
							Name = mes.GetString("name");
						}
						catch
						{
						}
					}
					break;

					case "execType":
					{
						try
						{
							ExecType = mes.GetString("execType");
						}
						catch
						{
						}
					}
					break;

					case "curr":
					{
						try
						{
							Curr = mes.GetString("curr");
						}
						catch
						{
						}
					}
					break;

					case "exchPay":
					{
						try
						{
							ExchPay = mes.GetDouble("exchPay");
						}
						catch
						{
						}
					}
					break;

					case "exchPay_scalped":
					{
						try
						{
							// Kept apart from exchPay above: that field is read as a double, this
							// one as an int under a different field name.
							ExchPayScalped = mes.GetInt("exchPay_scalped");
						}
						catch
						{
						}
					}
					break;

					case "clearPay":
					{
						try
						{
							ClearPay = mes.GetDouble("clearPay");
						}
						catch
						{
						}
					}
					break;

					case "clearPay_scalped":
					{
						try
						{
							ClearPayScalped = mes.GetInt("clearPay_scalped");
						}
						catch
						{
						}
					}
					break;

					case "sellFee":
					{
						try
						{
							SellFee = mes.GetDouble("sellFee");
						}
						catch
						{
						}
					}
					break;

					case "buyFee":
					{
						try
						{
							BuyFee = mes.GetDouble("buyFee");
						}
						catch
						{
						}
					}
					break;

					case "tradeScheme":
					{
						try
						{
							TradeScheme = mes.GetString("tradeScheme");
						}
						catch
						{
						}
					}
					break;

					case "section":
					{
						try
						{
							Section = mes.GetString("section");
						}
						catch
						{
						}
					}
					break;

					case "exchPaySpot":
					{
						try
						{
							ExchPaySpot = mes.GetDouble("exchPaySpot");
						}
						catch
						{
						}
					}
					break;

					case "clientCode":
					{
						try
						{
							ClientCode = mes.GetString("clientCode");
						}
						catch
						{
						}
					}
					break;

					case "exchPaySpotRepo":
					{
						try
						{
							// Same pattern as the other guarded fields: a failed GetDouble leaves
							// ExchPaySpotRepo at 0 on a fresh instance, and nothing reports the
							// failure.
							ExchPaySpotRepo = mes.GetDouble("exchPaySpotRepo");
						}
						catch
						{
						}
					}
					break;

					// Like the repl fields, rateId is read without a try, so its failure
					// propagates out of Parse or the constructor.
					case "rateId": RateId = mes.GetInt("rateId"); break;
				}
			}
		}
    }
}
