/*
 * Holds the attributes of one order as a mutable object: a few general fields (account, symbol,
 * class code, number, operation, balance, price, quantity, status, time, client code, id, comment,
 * the AnotherServer flag and DateTimeKill), then a long run of further order parameters. Each
 * property reads and writes only its own private field, so properties can be set in any order and
 * none depends on another being set first. Every setter compares the incoming value with the
 * stored one and assigns only when they differ; nothing else runs on a change. Balance, Price and
 * Quantity compare with a 1e-7 tolerance, while every other double, int, bool, string and DateTime
 * is compared exactly.
 */
using System;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.IbTws.Model
{
    /// <summary>
    /// No constructor is declared, so a new instance starts with every field at its type default:
    /// strings null, numbers 0, flags false and both DateTime fields at DateTime.MinValue. A reader
    /// therefore cannot tell a deliberate 0 or false from a value that was never assigned.
    /// </summary>
    public class OrderModelIbTws: ViewModelBase, IOrders
    {
        #region -- Private fields --

        private bool _anotherServer;
        /// <summary>
        /// Both DateTime fields, this one and _time, start at default(DateTime), which is
        /// DateTime.MinValue, and stay there until a caller assigns them.
        /// </summary>
        private DateTime _dateTimeKill;
        private string _account;
        private string _symbol;
        private string _classCode;
        private string _number;
        private string _operation;
        /// <summary>
        /// These three doubles are the only ones whose setters use the 0.0000001 tolerance; every
        /// double declared from _auxPrice onward is compared with exact inequality instead.
        /// </summary>
        private double _balance;
        private double _price;
        private double _quantity;
        private string _status;
        private DateTime _time;
        private string _clientCode;
        /// <summary>
        /// Backs Id. Like every string field here it starts null, and the string setters compare by
        /// value, so assigning an equal string built elsewhere keeps the reference already stored.
        /// </summary>
        private string _id;
        private string _comment;

        /// <summary>
        /// The fields from here on are plain storage with no range or format checks. A negative
        /// size, an empty code or any int for a type selector is kept exactly as given.
        /// </summary>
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

        #endregion

        #region -- Public properties --

        /// <summary>
        /// For a bool the guard only skips writing the same value back, so after any assignment the
        /// property holds the assigned value.
        /// </summary>
        public bool AnotherServer
        {
            get { return _anotherServer; }
            set
            {
                if (_anotherServer != value)
                {
                    _anotherServer = value;
                }
            }
        }

        /// <summary>
        /// DateTime inequality compares Ticks only and ignores Kind. Assigning a value with the
        /// same ticks but a different Kind, for example a Utc time over an equal Local one, is
        /// skipped, and the stored value keeps its old Kind.
        /// </summary>
        public DateTime DateTimeKill
        {
            get { return _dateTimeKill; }
            set
            {
                if (_dateTimeKill != value)
                {
                    _dateTimeKill = value;
                }
            }
        }

        /// <summary>
        /// Null and empty are distinct here. With "" stored, assigning null passes the check (null
        /// != "" is true) and stores null, while assigning null over null is skipped.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                }
            }
        }

        public string Account
        {
            get { return _account; }
            set
            {
                if (_account != value)
                {
                    _account = value;
                }
            }
        }

        /// <summary>
        /// String inequality is ordinal and case-sensitive, so "abc" replaces "ABC" even though the
        /// two differ only in case; no trimming or normalising is done.
        /// </summary>
        public string Symbol
        {
            get { return _symbol; }
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                }
            }
        }

        public string ClassCode
        {
            get { return _classCode; }
            set
            {
                if (_classCode != value)
                {
                    _classCode = value;
                }
            }
        }

        /// <summary>
        /// Kept as text with no parsing, so "00123" and "123" count as different numbers and each
        /// replaces the other.
        /// </summary>
        public string Number
        {
            get { return _number; }
            set
            {
                if (_number != value)
                {
                    _number = value;
                }
            }
        }

        public string Operation
        {
            get { return _operation; }
            set
            {
                if (_operation != value)
                {
                    _operation = value;
                }
            }
        }

        /// <summary>
        /// A change is accepted only when |old − new| &gt; 0.0000001. With 100.0 stored, assigning
        /// 100.00000005 gives a difference of 5e-8, the test fails and 100.0 stays. Assigning
        /// 100.0000002 gives 2e-7 and is stored. Each attempt is measured against the unchanged
        /// stored value, so small steps below the threshold never add up.
        /// </summary>
        public double Balance
        {
            get { return _balance; }
            set
            {
                if (Math.Abs(_balance - value) > 0.0000001)
                {
                    _balance = value;
                }
            }
        }

        /// <summary>
        /// NaN is never stored through this setter. Math.Abs of a NaN difference is NaN, and NaN
        /// &gt; 0.0000001 is false, so the assignment is skipped and the previous price remains. An
        /// infinity does pass the test from a finite value and is stored.
        /// </summary>
        public double Price
        {
            get { return _price; }
            set
            {
                if (Math.Abs(_price - value) > 0.0000001)
                {
                    _price = value;
                }
            }
        }

        /// <summary>
        /// The tolerance is absolute, not relative: the same 1e-7 applies whether the stored
        /// quantity is 1 or 1,000,000. With 1000 stored, assigning 1000.00000001 is ignored.
        /// </summary>
        public double Quantity
        {
            get { return _quantity; }
            set
            {
                if (Math.Abs(_quantity - value) > 0.0000001)
                {
                    _quantity = value;
                }
            }
        }

        /// <summary>
        /// Any string is accepted. No list of allowed statuses is checked, and a status differing
        /// only in case or spacing replaces the stored one.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                }
            }
        }

        /// <summary>
        /// Ticks must differ by at least one (100 ns) for an assignment to take effect, so two
        /// times one millisecond apart are treated as different values.
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                if (_time != value)
                {
                    _time = value;
                }
            }
        }

        /// <summary>
        /// A string kept apart from the int ClientId further down; nothing in this class links the
        /// two or keeps them in step.
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                if (_clientCode != value)
                {
                    _clientCode = value;
                }
            }
        }

        /// <summary>
        /// Id транзакций
        /// </summary>
        public string Id
        {
            // Returns whatever was last stored, which is null before the first assignment.
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                }
            }
        }

        /// <summary>
        /// Kept verbatim with no format check, so "usd" and "USD" are different values.
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set
            {
                if (_currency != value)
                {
                    _currency = value;
                }
            }
        }

        public string Exchange
        {
            get { return _exchange; }
            set
            {
                if (_exchange != value)
                {
                    _exchange = value;
                }
            }
        }

        public string SecType
        {
            get { return _secType; }
            set
            {
                if (_secType != value)
                {
                    _secType = value;
                }
            }
        }

        /// <summary>
        /// Compared exactly as an int. 0 is both the default and a valid assignable value, so a
        /// stored 0 does not show whether it was ever set.
        /// </summary>
        public int ClientId
        {
            get { return _clientId; }
            set
            {
                if (_clientId != value)
                {
                    _clientId = value;
                }
            }
        }

        /// <summary>
        /// Stored as free text. Nothing here ties AuxPrice, TrailStopPrice or any other price field
        /// to the order type chosen.
        /// </summary>
        public string OrderType
        {
            get { return _orderType; }
            set
            {
                if (_orderType != value)
                {
                    _orderType = value;
                }
            }
        }

        /// <summary>
        /// This double uses exact inequality, unlike Price. Assigning -0.0 over 0.0 is skipped
        /// because the two compare equal. Assigning NaN is always stored, and so is assigning NaN
        /// again, because NaN != NaN is true.
        /// </summary>
        public double AuxPrice
        {
            get { return _auxPrice; }
            set
            {
                if (_auxPrice != value)
                {
                    _auxPrice = value;
                }
            }
        }

        public string Tif
        {
            get { return _tif; }
            set
            {
                if (_tif != value)
                {
                    _tif = value;
                }
            }
        }

        /// <summary>
        /// Kept as a string rather than a DateTime, so it is neither parsed nor ordered against
        /// ActiveStopTime; a stop time earlier than the start time is stored as given.
        /// </summary>
        public string ActiveStartTime
        {
            get { return _activeStartTime; }
            set
            {
                if (_activeStartTime != value)
                {
                    _activeStartTime = value;
                }
            }
        }

        public string ActiveStopTime
        {
            get { return _activeStopTime; }
            set
            {
                if (_activeStopTime != value)
                {
                    _activeStopTime = value;
                }
            }
        }

        /// <summary>
        /// Set independently of OcaType; assigning one does not clear or fill the other.
        /// </summary>
        public string OcaGroup
        {
            get { return _ocaGroup; }
            set
            {
                if (_ocaGroup != value)
                {
                    _ocaGroup = value;
                }
            }
        }

        public int OcaType
        {
            get { return _ocaType; }
            set
            {
                if (_ocaType != value)
                {
                    _ocaType = value;
                }
            }
        }

        public string OrderRef
        {
            get { return _orderRef; }
            set
            {
                if (_orderRef != value)
                {
                    _orderRef = value;
                }
            }
        }

        /// <summary>
        /// Starts false like every bool here, so it reads false until a caller sets it true.
        /// </summary>
        public bool Transmit
        {
            get { return _transmit; }
            set
            {
                if (_transmit != value)
                {
                    _transmit = value;
                }
            }
        }

        /// <summary>
        /// 0 by default. No check is made that the value matches the ClientId or any other stored
        /// id.
        /// </summary>
        public int ParentId
        {
            get { return _parentId; }
            set
            {
                if (_parentId != value)
                {
                    _parentId = value;
                }
            }
        }

        public bool BlockOrder
        {
            get { return _blockOrder; }
            set
            {
                if (_blockOrder != value)
                {
                    _blockOrder = value;
                }
            }
        }

        public bool SweepToFill
        {
            get { return _sweepToFill; }
            set
            {
                if (_sweepToFill != value)
                {
                    _sweepToFill = value;
                }
            }
        }

        /// <summary>
        /// Any int is accepted, including 0 and negatives; the value is not compared with Quantity.
        /// </summary>
        public int DisplaySize
        {
            get { return _displaySize; }
            set
            {
                if (_displaySize != value)
                {
                    _displaySize = value;
                }
            }
        }

        public int TriggerMethod
        {
            get { return _triggerMethod; }
            set
            {
                if (_triggerMethod != value)
                {
                    _triggerMethod = value;
                }
            }
        }

        public bool OutsideRth
        {
            get { return _outsideRth; }
            set
            {
                if (_outsideRth != value)
                {
                    _outsideRth = value;
                }
            }
        }

        public bool Hidden
        {
            get { return _hidden; }
            set
            {
                if (_hidden != value)
                {
                    _hidden = value;
                }
            }
        }

        /// <summary>
        /// Stored as text, unlike Time and DateTimeKill, so comparison is ordinal on the characters
        /// and two spellings of the same moment count as different values.
        /// </summary>
        public string GoodAfterTime
        {
            get { return _goodAfterTime; }
            set
            {
                if (_goodAfterTime != value)
                {
                    _goodAfterTime = value;
                }
            }
        }

        public string GoodTillDate
        {
            get { return _goodTillDate; }
            set
            {
                if (_goodTillDate != value)
                {
                    _goodTillDate = value;
                }
            }
        }

        public bool OverridePercentageConstraints
        {
            get { return _overridePercentageConstraints; }
            set
            {
                if (_overridePercentageConstraints != value)
                {
                    _overridePercentageConstraints = value;
                }
            }
        }

        public string Rule80A
        {
            get { return _rule80A; }
            set
            {
                if (_rule80A != value)
                {
                    _rule80A = value;
                }
            }
        }

        /// <summary>
        /// Independent of MinQty below. Setting it true does not change MinQty, and neither field
        /// is validated against Quantity.
        /// </summary>
        public bool AllOrNone
        {
            get { return _allOrNone; }
            set
            {
                if (_allOrNone != value)
                {
                    _allOrNone = value;
                }
            }
        }

        /// <summary>
        /// An int while Quantity is a double. Nothing enforces MinQty ≤ Quantity, so MinQty 500
        /// with Quantity 100 is stored without complaint.
        /// </summary>
        public int MinQty
        {
            get { return _minQty; }
            set
            {
                if (_minQty != value)
                {
                    _minQty = value;
                }
            }
        }

        public double PercentOffset
        {
            get { return _percentOffset; }
            set
            {
                if (_percentOffset != value)
                {
                    _percentOffset = value;
                }
            }
        }

        public double TrailStopPrice
        {
            get { return _trailStopPrice; }
            set
            {
                if (_trailStopPrice != value)
                {
                    _trailStopPrice = value;
                }
            }
        }

        /// <summary>
        /// Compared exactly; a percentage is kept in whatever scale the caller uses, so 5 and 0.05
        /// are simply different values.
        /// </summary>
        public double TrailingPercent
        {
            get { return _trailingPercent; }
            set
            {
                if (_trailingPercent != value)
                {
                    _trailingPercent = value;
                }
            }
        }

        public string FaGroup
        {
            get { return _faGroup; }
            set
            {
                if (_faGroup != value)
                {
                    _faGroup = value;
                }
            }
        }

        public string FaProfile
        {
            get { return _faProfile; }
            set
            {
                if (_faProfile != value)
                {
                    _faProfile = value;
                }
            }
        }

        public string FaMethod
        {
            get { return _faMethod; }
            set
            {
                if (_faMethod != value)
                {
                    _faMethod = value;
                }
            }
        }

        /// <summary>
        /// A string rather than a number, so "50" and "50.0" are different values and each replaces
        /// the other.
        /// </summary>
        public string FaPercentage
        {
            get { return _faPercentage; }
            set
            {
                if (_faPercentage != value)
                {
                    _faPercentage = value;
                }
            }
        }

        public string OpenClose
        {
            get { return _openClose; }
            set
            {
                if (_openClose != value)
                {
                    _openClose = value;
                }
            }
        }

        public int Origin
        {
            get { return _origin; }
            set
            {
                if (_origin != value)
                {
                    _origin = value;
                }
            }
        }

        public int ShortSaleSlot
        {
            get { return _shortSaleSlot; }
            set
            {
                if (_shortSaleSlot != value)
                {
                    _shortSaleSlot = value;
                }
            }
        }

        public string DesignatedLocation
        {
            get { return _designatedLocation; }
            set
            {
                if (_designatedLocation != value)
                {
                    _designatedLocation = value;
                }
            }
        }

        public int ExemptCode
        {
            get { return _exemptCode; }
            set
            {
                if (_exemptCode != value)
                {
                    _exemptCode = value;
                }
            }
        }

        /// <summary>
        /// Exact double comparison; a negative amount is stored as given.
        /// </summary>
        public double DiscretionaryAmt
        {
            get { return _discretionaryAmt; }
            set
            {
                if (_discretionaryAmt != value)
                {
                    _discretionaryAmt = value;
                }
            }
        }

        public bool ETradeOnly
        {
            get { return _eTradeOnly; }
            set
            {
                if (_eTradeOnly != value)
                {
                    _eTradeOnly = value;
                }
            }
        }

        public bool FirmQuoteOnly
        {
            get { return _firmQuoteOnly; }
            set
            {
                if (_firmQuoteOnly != value)
                {
                    _firmQuoteOnly = value;
                }
            }
        }

        /// <summary>
        /// Exact double comparison like the other plain double setters; only Balance, Price and
        /// Quantity use the tolerance.
        /// </summary>
        public double NbboPriceCap
        {
            get { return _nbboPriceCap; }
            set
            {
                if (_nbboPriceCap != value)
                {
                    _nbboPriceCap = value;
                }
            }
        }

        public bool OptOutSmartRouting
        {
            get { return _optOutSmartRouting; }
            set
            {
                if (_optOutSmartRouting != value)
                {
                    _optOutSmartRouting = value;
                }
            }
        }

        public int AuctionStrategy
        {
            get { return _auctionStrategy; }
            set
            {
                if (_auctionStrategy != value)
                {
                    _auctionStrategy = value;
                }
            }
        }

        public double StartingPrice
        {
            get { return _startingPrice; }
            set
            {
                if (_startingPrice != value)
                {
                    _startingPrice = value;
                }
            }
        }

        public double StockRefPrice
        {
            get { return _stockRefPrice; }
            set
            {
                if (_stockRefPrice != value)
                {
                    _stockRefPrice = value;
                }
            }
        }

        public double Delta
        {
            get { return _delta; }
            set
            {
                if (_delta != value)
                {
                    _delta = value;
                }
            }
        }

        /// <summary>
        /// Stored separately from StockRangeUpper with no ordering check, so a lower bound above
        /// the upper bound is kept unchanged.
        /// </summary>
        public double StockRangeLower
        {
            get { return _stockRangeLower; }
            set
            {
                if (_stockRangeLower != value)
                {
                    _stockRangeLower = value;
                }
            }
        }

        public double StockRangeUpper
        {
            get { return _stockRangeUpper; }
            set
            {
                if (_stockRangeUpper != value)
                {
                    _stockRangeUpper = value;
                }
            }
        }

        public double Volatility
        {
            get { return _volatility; }
            set
            {
                if (_volatility != value)
                {
                    _volatility = value;
                }
            }
        }

        /// <summary>
        /// An int selector with no list of valid values; any int assigned is kept.
        /// </summary>
        public int VolatilityType
        {
            get { return _volatilityType; }
            set
            {
                if (_volatilityType != value)
                {
                    _volatilityType = value;
                }
            }
        }

        public int ContinuousUpdate
        {
            get { return _continuousUpdate; }
            set
            {
                if (_continuousUpdate != value)
                {
                    _continuousUpdate = value;
                }
            }
        }

        public int ReferencePriceType
        {
            get { return _referencePriceType; }
            set
            {
                if (_referencePriceType != value)
                {
                    _referencePriceType = value;
                }
            }
        }

        /// <summary>
        /// Separate from OrderType: assigning either one leaves the other unchanged.
        /// </summary>
        public string DeltaNeutralOrderType
        {
            get { return _deltaNeutralOrderType; }
            set
            {
                if (_deltaNeutralOrderType != value)
                {
                    _deltaNeutralOrderType = value;
                }
            }
        }

        public double DeltaNeutralAuxPrice
        {
            get { return _deltaNeutralAuxPrice; }
            set
            {
                if (_deltaNeutralAuxPrice != value)
                {
                    _deltaNeutralAuxPrice = value;
                }
            }
        }

        public int DeltaNeutralConId
        {
            get { return _deltaNeutralConId; }
            set
            {
                if (_deltaNeutralConId != value)
                {
                    _deltaNeutralConId = value;
                }
            }
        }

        public string DeltaNeutralSettlingFirm
        {
            get { return _deltaNeutralSettlingFirm; }
            set
            {
                if (_deltaNeutralSettlingFirm != value)
                {
                    _deltaNeutralSettlingFirm = value;
                }
            }
        }

        public string DeltaNeutralClearingAccount
        {
            get { return _deltaNeutralClearingAccount; }
            set
            {
                if (_deltaNeutralClearingAccount != value)
                {
                    _deltaNeutralClearingAccount = value;
                }
            }
        }

        public string DeltaNeutralClearingIntent
        {
            get { return _deltaNeutralClearingIntent; }
            set
            {
                if (_deltaNeutralClearingIntent != value)
                {
                    _deltaNeutralClearingIntent = value;
                }
            }
        }

        public string DeltaNeutralOpenClose
        {
            get { return _deltaNeutralOpenClose; }
            set
            {
                if (_deltaNeutralOpenClose != value)
                {
                    _deltaNeutralOpenClose = value;
                }
            }
        }

        public bool DeltaNeutralShortSale
        {
            get { return _deltaNeutralShortSale; }
            set
            {
                if (_deltaNeutralShortSale != value)
                {
                    _deltaNeutralShortSale = value;
                }
            }
        }

        /// <summary>
        /// An int starting at 0, separate from ShortSaleSlot; the two are never copied into each
        /// other.
        /// </summary>
        public int DeltaNeutralShortSaleSlot
        {
            get { return _deltaNeutralShortSaleSlot; }
            set
            {
                if (_deltaNeutralShortSaleSlot != value)
                {
                    _deltaNeutralShortSaleSlot = value;
                }
            }
        }

        public string DeltaNeutralDesignatedLocation
        {
            get { return _deltaNeutralDesignatedLocation; }
            set
            {
                if (_deltaNeutralDesignatedLocation != value)
                {
                    _deltaNeutralDesignatedLocation = value;
                }
            }
        }

        public double BasisPoints
        {
            get { return _basisPoints; }
            set
            {
                if (_basisPoints != value)
                {
                    _basisPoints = value;
                }
            }
        }

        public int BasisPointsType
        {
            get { return _basisPointsType; }
            set
            {
                if (_basisPointsType != value)
                {
                    _basisPointsType = value;
                }
            }
        }

        /// <summary>
        /// An int with no bounds, independent of ScaleSubsLevelSize; neither size is checked
        /// against Quantity or MinQty.
        /// </summary>
        public int ScaleInitLevelSize
        {
            get { return _scaleInitLevelSize; }
            set
            {
                if (_scaleInitLevelSize != value)
                {
                    _scaleInitLevelSize = value;
                }
            }
        }

        public int ScaleSubsLevelSize
        {
            get { return _scaleSubsLevelSize; }
            set
            {
                if (_scaleSubsLevelSize != value)
                {
                    _scaleSubsLevelSize = value;
                }
            }
        }

        public double ScalePriceIncrement
        {
            get { return _scalePriceIncrement; }
            set
            {
                if (_scalePriceIncrement != value)
                {
                    _scalePriceIncrement = value;
                }
            }
        }

        public double ScalePriceAdjustValue
        {
            get { return _scalePriceAdjustValue; }
            set
            {
                if (_scalePriceAdjustValue != value)
                {
                    _scalePriceAdjustValue = value;
                }
            }
        }

        /// <summary>
        /// An int kept as given, independent of ScalePriceAdjustValue; setting one never resets the
        /// other.
        /// </summary>
        public int ScalePriceAdjustInterval
        {
            get { return _scalePriceAdjustInterval; }
            set
            {
                if (_scalePriceAdjustInterval != value)
                {
                    _scalePriceAdjustInterval = value;
                }
            }
        }

        public double ScaleProfitOffset
        {
            get { return _scaleProfitOffset; }
            set
            {
                if (_scaleProfitOffset != value)
                {
                    _scaleProfitOffset = value;
                }
            }
        }

        public bool ScaleAutoReset
        {
            get { return _scaleAutoReset; }
            set
            {
                if (_scaleAutoReset != value)
                {
                    _scaleAutoReset = value;
                }
            }
        }

        public int ScaleInitPosition
        {
            get { return _scaleInitPosition; }
            set
            {
                if (_scaleInitPosition != value)
                {
                    _scaleInitPosition = value;
                }
            }
        }

        public int ScaleInitFillQty
        {
            get { return _scaleInitFillQty; }
            set
            {
                if (_scaleInitFillQty != value)
                {
                    _scaleInitFillQty = value;
                }
            }
        }

        public bool ScaleRandomPercent
        {
            get { return _scaleRandomPercent; }
            set
            {
                if (_scaleRandomPercent != value)
                {
                    _scaleRandomPercent = value;
                }
            }
        }

        /// <summary>
        /// Free text with no parsing or structure check; two tables that differ only in whitespace
        /// count as different values.
        /// </summary>
        public string ScaleTable
        {
            get { return _scaleTable; }
            set
            {
                if (_scaleTable != value)
                {
                    _scaleTable = value;
                }
            }
        }

        public string HedgeType
        {
            get { return _hedgeType; }
            set
            {
                if (_hedgeType != value)
                {
                    _hedgeType = value;
                }
            }
        }

        public string HedgeParam
        {
            get { return _hedgeParam; }
            set
            {
                if (_hedgeParam != value)
                {
                    _hedgeParam = value;
                }
            }
        }

        public string ClearingAccount
        {
            get { return _clearingAccount; }
            set
            {
                if (_clearingAccount != value)
                {
                    _clearingAccount = value;
                }
            }
        }

        public string ClearingIntent
        {
            get { return _clearingIntent; }
            set
            {
                if (_clearingIntent != value)
                {
                    _clearingIntent = value;
                }
            }
        }

        /// <summary>
        /// Starts false; like the other flags, the setter only stores the new value and triggers
        /// nothing else.
        /// </summary>
        public bool WhatIf
        {
            get { return _whatIf; }
            set
            {
                if (_whatIf != value)
                {
                    _whatIf = value;
                }
            }
        }

        public string AlgoId
        {
            get { return _algoId; }
            set
            {
                if (_algoId != value)
                {
                    _algoId = value;
                }
            }
        }

        public bool NotHeld
        {
            get { return _notHeld; }
            set
            {
                if (_notHeld != value)
                {
                    _notHeld = value;
                }
            }
        }

        /// <summary>
        /// Separate from DeltaNeutralSettlingFirm; the class never copies one into the other. As
        /// with every setter here, assigning an equal value leaves the field unchanged.
        /// </summary>
        public string SettlingFirm
        {
            get { return _settlingFirm; }
            set
            {
                if (_settlingFirm != value)
                {
                    _settlingFirm = value;
                }
            }
        }

        #endregion
    }
}
