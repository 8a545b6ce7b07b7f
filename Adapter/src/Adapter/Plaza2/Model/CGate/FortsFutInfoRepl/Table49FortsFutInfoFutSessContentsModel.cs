/*
 * Turns one record of a CGate stream message into a bindable model object holding 41 typed
 * properties. A record comes in either as a StreamDataMessage passed to the static Parse, or as a
 * list of FieldMessage values, which the list constructor first converts with
 * FieldMessage.ToMessage. Both routes end in the private SetValue. SetValue reads every property
 * by its field name through mes.Get<T> and assigns it through the public setter, so each value
 * goes through the base class's Set helper. Every call fills a fresh instance, and no state is
 * shared between instances.
 */
using System;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Deriving from ViewModelBase supplies the Set(ref field, value) helper that every setter
    /// below relies on, so this model cannot be built without that base class.
    /// </summary>
    public class Table49FortsFutInfoFutSessContentsModel : ViewModelBase
    {
        #region Свойства
        /// <summary>
        /// The three leading values are 64-bit, matching the Get&lt;long&gt; calls that fill them.
        /// A property's CLR type must stay equal to the type argument used in SetValue, so changing
        /// one means changing the other.
        /// </summary>
        private long _replId;
        public long ReplId
        {
            get => _replId;
            set => Set(ref _replId, value);
        }

        private long _replRev;
        public long ReplRev
        {
            get => _replRev;
            set => Set(ref _replRev, value);
        }

        private long _replAct;
        public long ReplAct
        {
            get => _replAct;
            set => Set(ref _replAct, value);
        }

        private int _sessId;
        public int SessId
        {
            get => _sessId;
            set => Set(ref _sessId, value);
        }

        private int _isinId;
        public int IsinId
        {
            get => _isinId;
            set => Set(ref _isinId, value);
        }

        /// <summary>
        /// The string properties stay null on an instance made by the parameterless constructor
        /// until SetValue assigns them.
        /// </summary>
        private string _shortIsin;
        public string ShortIsin
        {
            get => _shortIsin;
            set => Set(ref _shortIsin, value);
        }

        private string _isin;
        public string Isin
        {
            get => _isin;
            set => Set(ref _isin, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        private int _instTerm;
        public int InstTerm
        {
            get => _instTerm;
            set => Set(ref _instTerm, value);
        }

        private string _codeVcb;
        public string CodeVcb
        {
            get => _codeVcb;
            set => Set(ref _codeVcb, value);
        }

        /// <summary>
        /// Flag-like values such as IsLimited, IsSpread, IsPercent and IsTradeEvening are kept as
        /// int, exactly as read with Get&lt;int&gt;, not converted to bool. Callers must compare
        /// them as numbers.
        /// </summary>
        private int _isLimited;
        public int IsLimited
        {
            get => _isLimited;
            set => Set(ref _isLimited, value);
        }

        private double _limitUp;
        public double LimitUp
        {
            get => _limitUp;
            set => Set(ref _limitUp, value);
        }

        private double _limitDown;
        public double LimitDown
        {
            get => _limitDown;
            set => Set(ref _limitDown, value);
        }

        private double _oldKotir;
        public double OldKotir
        {
            get => _oldKotir;
            set => Set(ref _oldKotir, value);
        }

        private double _buyDeposit;
        public double BuyDeposit
        {
            get => _buyDeposit;
            set => Set(ref _buyDeposit, value);
        }

        private double _sellDeposit;
        public double SellDeposit
        {
            get => _sellDeposit;
            set => Set(ref _sellDeposit, value);
        }

        private int _roundto;
        public int Roundto
        {
            get => _roundto;
            set => Set(ref _roundto, value);
        }

        private double _minStep;
        public double MinStep
        {
            get => _minStep;
            set => Set(ref _minStep, value);
        }

        private int _lotVolume;
        public int LotVolume
        {
            get => _lotVolume;
            set => Set(ref _lotVolume, value);
        }

        private double _stepPrice;
        public double StepPrice
        {
            get => _stepPrice;
            set => Set(ref _stepPrice, value);
        }

        /// <summary>
        /// DateTime is a value type, so before filling, DPg, DExp and DStart hold
        /// default(DateTime), not null.
        /// </summary>
        private DateTime _dPg;
        public DateTime DPg
        {
            get => _dPg;
            set => Set(ref _dPg, value);
        }

        private int _isSpread;
        public int IsSpread
        {
            get => _isSpread;
            set => Set(ref _isSpread, value);
        }

        private double _coeff;
        public double Coeff
        {
            get => _coeff;
            set => Set(ref _coeff, value);
        }

        private DateTime _dExp;
        public DateTime DExp
        {
            get => _dExp;
            set => Set(ref _dExp, value);
        }

        private int _isPercent;
        public int IsPercent
        {
            get => _isPercent;
            set => Set(ref _isPercent, value);
        }

        private double _percentRate;
        public double PercentRate
        {
            get => _percentRate;
            set => Set(ref _percentRate, value);
        }

        private double _lastClQuote;
        public double LastClQuote
        {
            get => _lastClQuote;
            set => Set(ref _lastClQuote, value);
        }

        private int _signs;
        public int Signs
        {
            get => _signs;
            set => Set(ref _signs, value);
        }

        private int _isTradeEvening;
        public int IsTradeEvening
        {
            get => _isTradeEvening;
            set => Set(ref _isTradeEvening, value);
        }

        private int _ticker;
        public int Ticker
        {
            get => _ticker;
            set => Set(ref _ticker, value);
        }

        private int _state;
        public int State
        {
            get => _state;
            set => Set(ref _state, value);
        }

        private int _priceDir;
        public int PriceDir
        {
            get => _priceDir;
            set => Set(ref _priceDir, value);
        }

        private int _multilegType;
        public int MultilegType
        {
            get => _multilegType;
            set => Set(ref _multilegType, value);
        }

        private int _legsQty;
        public int LegsQty
        {
            get => _legsQty;
            set => Set(ref _legsQty, value);
        }

        private double _stepPriceClr;
        public double StepPriceClr
        {
            get => _stepPriceClr;
            set => Set(ref _stepPriceClr, value);
        }

        private double _stepPriceInterclr;
        public double StepPriceInterclr
        {
            get => _stepPriceInterclr;
            set => Set(ref _stepPriceInterclr, value);
        }

        private double _stepPriceCurr;
        public double StepPriceCurr
        {
            get => _stepPriceCurr;
            set => Set(ref _stepPriceCurr, value);
        }

        private DateTime _dStart;
        public DateTime DStart
        {
            get => _dStart;
            set => Set(ref _dStart, value);
        }

        private double _exchPay;
        public double ExchPay
        {
            get => _exchPay;
            set => Set(ref _exchPay, value);
        }

        private double _pctyieldCoeff;
        public double PctyieldCoeff
        {
            get => _pctyieldCoeff;
            set => Set(ref _pctyieldCoeff, value);
        }

        private double _pctyieldTotal;
        public double PctyieldTotal
        {
            get => _pctyieldTotal;
            set => Set(ref _pctyieldTotal, value);
        }

        #endregion

        /// <summary>
        /// Leaves every backing field at its default (0, 0.0, null or default(DateTime)). Parse
        /// depends on this constructor to get an empty instance before calling SetValue.
        /// </summary>
        public Table49FortsFutInfoFutSessContentsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table49FortsFutInfoFutSessContentsModel(System.Collections.Generic.List<FieldMessage> fields)
        {
            // The same list is both converted into the message that supplies the values and passed
            // on as the fieldsName argument. For example, a list carrying "isin_id" ends up as the
            // IsinId value read by SetValue.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Does the same work as the list constructor, but starts from a message that is already
        /// built, so no FieldMessage.ToMessage conversion runs. The instance comes back fully
        /// filled, because SetValue runs before the return.
        /// </summary>
        public static Table49FortsFutInfoFutSessContentsModel Parse(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            // The parameterless constructor is used here because the other public constructor
            // takes a field list, not a message.
            var obj = new Table49FortsFutInfoFutSessContentsModel();
            obj.SetValue(mes, fieldsName);
            return obj;
        }

        /// <summary>Заполнить поля</summary>
        private void SetValue(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {    ReplId = mes.Get<long>("replID");
	// Each line pairs one property with one field-name string. The string must match the field
	// name carried in the message, and the type argument must match the property's type. Lines are
	// independent, so adding a field means adding both a property and one line here.
	ReplRev = mes.Get<long>("replRev");
	ReplAct = mes.Get<long>("replAct");
	// Identifier-like values such as sess_id and isin_id are read as 32-bit int, unlike the three
	// long values above.
	SessId = mes.Get<int>("sess_id");
	IsinId = mes.Get<int>("isin_id");
	ShortIsin = mes.Get<string>("short_isin");
	Isin = mes.Get<string>("isin");
	Name = mes.Get<string>("name");
	InstTerm = mes.Get<int>("inst_term");
	CodeVcb = mes.Get<string>("code_vcb");
	IsLimited = mes.Get<int>("is_limited");
	LimitUp = mes.Get<double>("limit_up");
	LimitDown = mes.Get<double>("limit_down");
	OldKotir = mes.Get<double>("old_kotir");
	BuyDeposit = mes.Get<double>("buy_deposit");
	SellDeposit = mes.Get<double>("sell_deposit");
	// Roundto is read as an integer, and the price values near it, MinStep and StepPrice, are read
	// as double. They are stored separately, and nothing here combines them.
	Roundto = mes.Get<int>("roundto");
	MinStep = mes.Get<double>("minstep");
	LotVolume = mes.Get<int>("lot_volume");
	StepPrice = mes.Get<double>("step_price");
	// Dates are read with Get<DateTime>, so the message converts them and no parsing happens in
	// this class.
	DPg = mes.Get<DateTime>("d_pg");
	IsSpread = mes.Get<int>("is_spread");
	Coeff = mes.Get<double>("coeff");
	DExp = mes.Get<DateTime>("d_exp");
	IsPercent = mes.Get<int>("is_percent");
	PercentRate = mes.Get<double>("percent_rate");
	LastClQuote = mes.Get<double>("last_cl_quote");
	Signs = mes.Get<int>("signs");
	IsTradeEvening = mes.Get<int>("is_trade_evening");
	Ticker = mes.Get<int>("ticker");
	// State and PriceDir are kept as raw integers, with no mapping to named values here.
	State = mes.Get<int>("state");
	PriceDir = mes.Get<int>("pricedir");
	MultilegType = mes.Get<int>("multileg_type");
	LegsQty = mes.Get<int>("legs_qty");
	StepPriceClr = mes.Get<double>("step_price_clr");
	StepPriceInterclr = mes.Get<double>("step_price_interclr");
	StepPriceCurr = mes.Get<double>("step_price_curr");
	// DStart is the last of the three DateTime fields. Its place in the sequence does not matter,
	// because each assignment reads its own named field.
	DStart = mes.Get<DateTime>("d_start");
	ExchPay = mes.Get<double>("exch_pay");
	PctyieldCoeff = mes.Get<double>("pctyield_coeff");
	// The last assignment. Since every setter goes through Set, values are assigned one at a time
	// in this order.
	PctyieldTotal = mes.Get<double>("pctyield_total");
        }
    }
}
