/*
 * Describes a stop order for the IbTws adapter as a ViewModelBase subclass that implements IStop.
 * It carries general order data (symbol, account, prices, quantities, status, identifiers) and
 * then a long run of order attributes. Every property getter returns a fixed value chosen by its
 * type: null for string, 0 for int and double, true for bool, and default(DateTime) for the two
 * DateTime properties. Every setter body is empty, so a read after any write yields the same fixed
 * value. No state is shared between members, and no call order matters.
 */
namespace Adapter.IbTws.Model {
    using BelbeNor;
    using BelbeNor.Table;
    using System;
    
    
    /// <summary>
    /// Instances can be passed to any code typed against IStop or ViewModelBase. The IStop
    /// interface decides which of the public properties below are part of its contract, so renaming
    /// or retyping one of them can break compilation against that interface.
    /// </summary>
    public class StopOrderModelIbTws : ViewModelBase, IStop {
        
        /// <summary>
        /// Each private field here pairs with a public property of the same name in PascalCase and
        /// the same type; for example, _killCount and KillCount are both int. Keep the pairs
        /// aligned when adding or retyping members. The fields start at CLR defaults: null, 0,
        /// false, and DateTime.MinValue.
        /// </summary>
        private bool _anotherServer;
        
        private System.DateTime _dateTimeKill;
        
        private int _killCount;
        
        private string _number;
        
        private System.DateTime _time;
        
        private string _typeStop;
        
        private string _symbol;
        
        private string _classCode;
        
        private string _operation;
        
        private string _account;
        
        private string _clientCode;
        
        private double _stopPrice;
        
        private double _price;
        
        private double _quantity;
        
        private double _balance;
        
        private double _filledQuantity;
        
        private string _comment;
        
        private string _numberOrder;
        
        private string _status;
        
        private string _result;
        
        private string _id;
        
        private double _spread;
        
        private double _otstupMaxMin;
        
        private int _clientId;
        
        private string _orderType;
        
        private double _auxPrice;
        
        private string _currency;
        
        private string _exchange;
        
        private string _secType;
        
        private string _tif;
        
        private string _activeStartTime;
        
        private string _activeStopTime;
        
        private string _ocaGroup;
        
        private int _ocaType;
        
        private string _orderRef;
        
        private bool _transmit;
        
        private int _parentId;
        
        private bool _blockOrder;
        
        private bool _sweepToFill;
        
        private int _displaySize;
        
        private int _triggerMethod;
        
        private bool _outsideRth;
        
        private bool _hidden;
        
        private string _goodAfterTime;
        
        private string _goodTillDate;
        
        private bool _overridePercentageConstraints;
        
        private string _rule80A;
        
        private bool _allOrNone;
        
        private int _minQty;
        
        private double _percentOffset;
        
        private double _trailStopPrice;
        
        private double _trailingPercent;
        
        private string _faGroup;
        
        private string _faProfile;
        
        private string _faMethod;
        
        private string _faPercentage;
        
        private string _openClose;
        
        private int _origin;
        
        private int _shortSaleSlot;
        
        private string _designatedLocation;
        
        private int _exemptCode;
        
        private double _discretionaryAmt;
        
        private bool _eTradeOnly;
        
        private bool _firmQuoteOnly;
        
        private double _nbboPriceCap;
        
        private bool _optOutSmartRouting;
        
        private int _auctionStrategy;
        
        private double _startingPrice;
        
        private double _stockRefPrice;
        
        private double _delta;
        
        private double _stockRangeLower;
        
        private double _stockRangeUpper;
        
        private double _volatility;
        
        private int _volatilityType;
        
        private int _continuousUpdate;
        
        private int _referencePriceType;
        
        private string _deltaNeutralOrderType;
        
        private double _deltaNeutralAuxPrice;
        
        private int _deltaNeutralConId;
        
        private string _deltaNeutralSettlingFirm;
        
        private string _deltaNeutralClearingAccount;
        
        private string _deltaNeutralClearingIntent;
        
        private string _deltaNeutralOpenClose;
        
        private bool _deltaNeutralShortSale;
        
        private int _deltaNeutralShortSaleSlot;
        
        private string _deltaNeutralDesignatedLocation;
        
        private double _basisPoints;
        
        private int _basisPointsType;
        
        private int _scaleInitLevelSize;
        
        private int _scaleSubsLevelSize;
        
        private double _scalePriceIncrement;
        
        private double _scalePriceAdjustValue;
        
        private int _scalePriceAdjustInterval;
        
        private double _scaleProfitOffset;
        
        private bool _scaleAutoReset;
        
        private int _scaleInitPosition;
        
        private int _scaleInitFillQty;
        
        private bool _scaleRandomPercent;
        
        private string _scaleTable;
        
        private string _hedgeType;
        
        private string _hedgeParam;
        
        private string _clearingAccount;
        
        private string _clearingIntent;
        
        private bool _whatIf;
        
        private string _algoId;
        
        private bool _notHeld;
        
        private string _settlingFirm;
        
        private double _tpActivationPrice;
        
        private bool _isPercentOtstupMaxMin;
        
        private bool _isPercentSpread;

        /// <summary>
        /// NoInlining tells the JIT to keep this constructor as a real call instead of inlining it
        /// at call sites. The implicit parameterless ViewModelBase constructor runs first, and the
        /// body itself sets nothing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StopOrderModelIbTws() {
        }

        /// <summary>
        /// Reads true whatever was assigned. After AnotherServer = false, a read still returns
        /// true, which is the opposite of the false that _anotherServer starts with.
        /// </summary>
        public bool AnotherServer {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// default(DateTime) is DateTime.MinValue: zero ticks with Kind Unspecified. Any comparison
        /// against DateTime.Now therefore places this kill time in the past.
        /// </summary>
        public System.DateTime DateTimeKill {
            get {
                return default(System.DateTime);
            }
            set {
            }
        }

        /// <summary>
        /// KillCount++ reads 0 and hands 1 to the setter, which drops it. Counting through this
        /// property stays at 0 however many increments run.
        /// </summary>
        public int KillCount {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Number is null, so callers must check it before using its members. Number.Length throws
        /// NullReferenceException, while string.IsNullOrEmpty(Number) returns true.
        /// </summary>
        public string Number {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Time returns the same DateTime.MinValue as DateTimeKill. So Time == DateTimeKill holds,
        /// and DateTimeKill - Time gives TimeSpan.Zero.
        /// </summary>
        public System.DateTime Time {
            get {
                return default(System.DateTime);
            }
            set {
            }
        }

        /// <summary>
        /// TypeStop reads null. A switch over it with string cases matches none of them and falls
        /// to the default branch.
        /// </summary>
        public string TypeStop {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Symbol and ClassCode both read null. Using Symbol as the key of a Dictionary&lt;string,
        /// T&gt; lookup throws ArgumentNullException.
        /// </summary>
        public string Symbol {
            get {
                return null;
            }
            set {
            }
        }

        public string ClassCode {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Operation, Account and ClientCode read null. Comparing any of them with a string literal
        /// using == returns false without throwing.
        /// </summary>
        public string Operation {
            get {
                return null;
            }
            set {
            }
        }

        public string Account {
            get {
                return null;
            }
            set {
            }
        }

        public string ClientCode {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// StopPrice and Price both read 0. StopPrice - Price is 0, and StopPrice &gt; Price and
        /// Price &gt; StopPrice are both false.
        /// </summary>
        public double StopPrice {
            get {
                return 0;
            }
            set {
            }
        }

        public double Price {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Quantity, Balance and FilledQuantity all read 0.0. A fill ratio FilledQuantity /
        /// Quantity is 0.0 / 0.0, which gives NaN in double arithmetic instead of throwing, and NaN
        /// compares false with every number.
        /// </summary>
        public double Quantity {
            get {
                return 0;
            }
            set {
            }
        }

        public double Balance {
            get {
                return 0;
            }
            set {
            }
        }

        public double FilledQuantity {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Comment and NumberOrder read null. String concatenation with + treats null as empty, so
        /// "x" + Comment gives "x".
        /// </summary>
        public string Comment {
            get {
                return null;
            }
            set {
            }
        }

        public string NumberOrder {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Status and Result read null even right after a value is assigned. A status check written
        /// as Status == literal is therefore false for every literal.
        /// </summary>
        public string Status {
            get {
                return null;
            }
            set {
            }
        }

        public string Result {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Id reads null on every instance. Two orders compared by Id look equal (null == null), so
        /// Id cannot tell instances apart.
        /// </summary>
        public string Id {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Spread reads 0 while IsPercentSpread reads true. Scaling a price of 100 by that
        /// percentage gives 100 * 0 / 100 = 0, so any offset built from it is zero.
        /// </summary>
        public double Spread {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// OtstupMaxMin reads 0 and its flag IsPercentOtstupMaxMin reads true. As with Spread,
        /// price 50 with a 0 percent offset stays 50.
        /// </summary>
        public double OtstupMaxMin {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Currency, Exchange and SecType read null. Code that joins them with string.Join inserts
        /// nothing for the null entries.
        /// </summary>
        public string Currency {
            get {
                return null;
            }
            set {
            }
        }

        public string Exchange {
            get {
                return null;
            }
            set {
            }
        }

        public string SecType {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// ClientId reads 0 and OrderType reads null, whatever was set. Matching an order by
        /// ClientId therefore compares against 0.
        /// </summary>
        public int ClientId {
            get {
                return 0;
            }
            set {
            }
        }

        public string OrderType {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// AuxPrice reads 0. Any sum with it, such as Price + AuxPrice, equals Price, which is
        /// itself 0.
        /// </summary>
        public double AuxPrice {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Tif, ActiveStartTime and ActiveStopTime read null. DateTime.Parse on either time string
        /// throws ArgumentNullException, while DateTime.TryParse returns false.
        /// </summary>
        public string Tif {
            get {
                return null;
            }
            set {
            }
        }

        public string ActiveStartTime {
            get {
                return null;
            }
            set {
            }
        }

        public string ActiveStopTime {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// OcaGroup reads null and OcaType reads 0. A check like string.IsNullOrEmpty(OcaGroup) is
        /// true for every instance.
        /// </summary>
        public string OcaGroup {
            get {
                return null;
            }
            set {
            }
        }

        public int OcaType {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// OrderRef reads null. Assigned references are not kept, so they cannot be read back to
        /// correlate orders.
        /// </summary>
        public string OrderRef {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Transmit reads true even after false is assigned, so a read never reports a held order.
        /// </summary>
        public bool Transmit {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// ParentId reads 0. A test like ParentId != 0 is false on every instance.
        /// </summary>
        public int ParentId {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// BlockOrder, SweepToFill, OutsideRth and Hidden read true, unlike their backing fields,
        /// which start false. Setting any of them to false does not change what is read.
        /// </summary>
        public bool BlockOrder {
            get {
                return true;
            }
            set {
            }
        }

        public bool SweepToFill {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// DisplaySize and TriggerMethod read 0. A ratio such as Quantity / DisplaySize is 0.0 / 0
        /// in double arithmetic, which gives NaN.
        /// </summary>
        public int DisplaySize {
            get {
                return 0;
            }
            set {
            }
        }

        public int TriggerMethod {
            get {
                return 0;
            }
            set {
            }
        }

        public bool OutsideRth {
            get {
                return true;
            }
            set {
            }
        }

        public bool Hidden {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// GoodAfterTime and GoodTillDate read null, so the same null handling as ActiveStartTime
        /// applies before any parse.
        /// </summary>
        public string GoodAfterTime {
            get {
                return null;
            }
            set {
            }
        }

        public string GoodTillDate {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// OverridePercentageConstraints reads true regardless of the value assigned.
        /// </summary>
        public bool OverridePercentageConstraints {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// Rule80A reads null. Its length cannot be taken without a null check.
        /// </summary>
        public string Rule80A {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// AllOrNone reads true while MinQty reads 0. A check like Quantity &gt;= MinQty holds,
        /// because 0 &gt;= 0.
        /// </summary>
        public bool AllOrNone {
            get {
                return true;
            }
            set {
            }
        }

        public int MinQty {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// PercentOffset, TrailStopPrice and TrailingPercent read 0. A trail of TrailingPercent on
        /// price 200 computes as 200 * 0 / 100 = 0.
        /// </summary>
        public double PercentOffset {
            get {
                return 0;
            }
            set {
            }
        }

        public double TrailStopPrice {
            get {
                return 0;
            }
            set {
            }
        }

        public double TrailingPercent {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// FaGroup, FaProfile, FaMethod and FaPercentage read null. Parsing FaPercentage with
        /// double.Parse throws ArgumentNullException.
        /// </summary>
        public string FaGroup {
            get {
                return null;
            }
            set {
            }
        }

        public string FaProfile {
            get {
                return null;
            }
            set {
            }
        }

        public string FaMethod {
            get {
                return null;
            }
            set {
            }
        }

        public string FaPercentage {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// OpenClose reads null. Origin, ShortSaleSlot and ExemptCode, which follow, read 0.
        /// </summary>
        public string OpenClose {
            get {
                return null;
            }
            set {
            }
        }

        public int Origin {
            get {
                return 0;
            }
            set {
            }
        }

        public int ShortSaleSlot {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// DesignatedLocation reads null regardless of what was assigned.
        /// </summary>
        public string DesignatedLocation {
            get {
                return null;
            }
            set {
            }
        }

        public int ExemptCode {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// DiscretionaryAmt reads 0, so Price + DiscretionaryAmt stays 0.
        /// </summary>
        public double DiscretionaryAmt {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// ETradeOnly, FirmQuoteOnly and OptOutSmartRouting read true, while NbboPriceCap between
        /// them reads 0.
        /// </summary>
        public bool ETradeOnly {
            get {
                return true;
            }
            set {
            }
        }

        public bool FirmQuoteOnly {
            get {
                return true;
            }
            set {
            }
        }

        public double NbboPriceCap {
            get {
                return 0;
            }
            set {
            }
        }

        public bool OptOutSmartRouting {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// AuctionStrategy reads 0. StartingPrice, StockRefPrice and Delta read 0 as well.
        /// </summary>
        public int AuctionStrategy {
            get {
                return 0;
            }
            set {
            }
        }

        public double StartingPrice {
            get {
                return 0;
            }
            set {
            }
        }

        public double StockRefPrice {
            get {
                return 0;
            }
            set {
            }
        }

        public double Delta {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// StockRangeLower and StockRangeUpper both read 0. The range width is 0, and Lower &lt;= x
        /// &amp;&amp; x &lt;= Upper holds only for x equal to 0.
        /// </summary>
        public double StockRangeLower {
            get {
                return 0;
            }
            set {
            }
        }

        public double StockRangeUpper {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Volatility reads 0, and VolatilityType, ContinuousUpdate and ReferencePriceType read 0,
        /// so a switch on any of these ints always takes its case 0 branch if it has one.
        /// </summary>
        public double Volatility {
            get {
                return 0;
            }
            set {
            }
        }

        public int VolatilityType {
            get {
                return 0;
            }
            set {
            }
        }

        public int ContinuousUpdate {
            get {
                return 0;
            }
            set {
            }
        }

        public int ReferencePriceType {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// The DeltaNeutral string properties read null and its numeric ones read 0. For example,
        /// DeltaNeutralAuxPrice is 0 and DeltaNeutralConId is 0.
        /// </summary>
        public string DeltaNeutralOrderType {
            get {
                return null;
            }
            set {
            }
        }

        public double DeltaNeutralAuxPrice {
            get {
                return 0;
            }
            set {
            }
        }

        public int DeltaNeutralConId {
            get {
                return 0;
            }
            set {
            }
        }

        public string DeltaNeutralSettlingFirm {
            get {
                return null;
            }
            set {
            }
        }

        public string DeltaNeutralClearingAccount {
            get {
                return null;
            }
            set {
            }
        }

        public string DeltaNeutralClearingIntent {
            get {
                return null;
            }
            set {
            }
        }

        public string DeltaNeutralOpenClose {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// DeltaNeutralShortSale reads true while DeltaNeutralShortSaleSlot reads 0. A consumer
        /// pairing the two sees the flag set with a slot of zero.
        /// </summary>
        public bool DeltaNeutralShortSale {
            get {
                return true;
            }
            set {
            }
        }

        public int DeltaNeutralShortSaleSlot {
            get {
                return 0;
            }
            set {
            }
        }

        public string DeltaNeutralDesignatedLocation {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// BasisPoints reads 0 and BasisPointsType reads 0. A value converted as Price *
        /// BasisPoints / 10000 comes out 0.
        /// </summary>
        public double BasisPoints {
            get {
                return 0;
            }
            set {
            }
        }

        public int BasisPointsType {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// ScaleInitLevelSize and ScaleSubsLevelSize read 0. A loop stepping by ScaleSubsLevelSize
        /// would never advance, since its step is 0.
        /// </summary>
        public int ScaleInitLevelSize {
            get {
                return 0;
            }
            set {
            }
        }

        public int ScaleSubsLevelSize {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// ScalePriceIncrement, ScalePriceAdjustValue and ScaleProfitOffset read 0, and
        /// ScalePriceAdjustInterval reads 0. A price ladder built from them has every rung at the
        /// start price.
        /// </summary>
        public double ScalePriceIncrement {
            get {
                return 0;
            }
            set {
            }
        }

        public double ScalePriceAdjustValue {
            get {
                return 0;
            }
            set {
            }
        }

        public int ScalePriceAdjustInterval {
            get {
                return 0;
            }
            set {
            }
        }

        public double ScaleProfitOffset {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// ScaleAutoReset reads true. ScaleInitPosition and ScaleInitFillQty, which follow, read 0.
        /// </summary>
        public bool ScaleAutoReset {
            get {
                return true;
            }
            set {
            }
        }

        public int ScaleInitPosition {
            get {
                return 0;
            }
            set {
            }
        }

        public int ScaleInitFillQty {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// ScaleRandomPercent reads true whatever is assigned, like every other bool property here.
        /// </summary>
        public bool ScaleRandomPercent {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// ScaleTable, HedgeType, HedgeParam, ClearingAccount and ClearingIntent read null, so each
        /// needs a null check before splitting or parsing.
        /// </summary>
        public string ScaleTable {
            get {
                return null;
            }
            set {
            }
        }

        public string HedgeType {
            get {
                return null;
            }
            set {
            }
        }

        public string HedgeParam {
            get {
                return null;
            }
            set {
            }
        }

        public string ClearingAccount {
            get {
                return null;
            }
            set {
            }
        }

        public string ClearingIntent {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// WhatIf reads true even after false is set. Code that branches on WhatIf will always take
        /// its true path.
        /// </summary>
        public bool WhatIf {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// AlgoId reads null, NotHeld reads true and SettlingFirm reads null, following the same
        /// type-based rule.
        /// </summary>
        public string AlgoId {
            get {
                return null;
            }
            set {
            }
        }

        public bool NotHeld {
            get {
                return true;
            }
            set {
            }
        }

        public string SettlingFirm {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// TpActivationPrice reads 0. A test such as Price &gt;= TpActivationPrice is true, because
        /// 0 &gt;= 0.
        /// </summary>
        public double TpActivationPrice {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// IsPercentOtstupMaxMin reads true, so an assignment of false is not visible to any later
        /// read.
        /// </summary>
        public bool IsPercentOtstupMaxMin {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// IsPercentSpread reads true. Paired with Spread returning 0, it gives a zero percent
        /// spread on every instance.
        /// </summary>
        public bool IsPercentSpread {
            get {
                return true;
            }
            set {
            }
        }
    }
}
