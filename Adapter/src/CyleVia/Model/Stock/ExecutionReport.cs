/*
 * Holds one execution report as a mutable data object: order and execution identifiers, status
 * codes, instrument, quantities and prices, times, commission, and lists of nested Party,
 * TradeRegistration and MiscFee records. Every property is a plain get and set over a private
 * field, with no checks or conversions, so whatever a caller assigns comes back unchanged. Code
 * values such as ExecType, OrderStatus or Side are held as strings and matched against the grouped
 * string constants, while reject reasons, restatement reasons, price types and fee types use
 * enums. Two enums carry XmlType attributes that fix their XML type names in the
 * urn:execution_report:1.0 namespace. No call order is required, but the three lists stay null
 * until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock
{
    public class ExecutionReport
    {
        /// <summary>
        /// Sets nothing, so reference and nullable fields start null, numeric fields 0, the bool
        /// false and enum fields 0; Parties, MiscFees and TradeRegistrations must be assigned a
        /// list before anything can be added to them.
        /// </summary>
        public ExecutionReport()
        {

        }




        /// <summary>
        /// The numbers are not consecutive and a cast from an incoming int is not range-checked, so
        /// any integer converts; Enum.IsDefined tells a listed fee type from one outside this set.
        /// </summary>
        public enum MiscFeeTypes
        {
            /// <summary>
            /// Брокерское вознаграждение биржи
            /// </summary>
            STOCK_EXCHANGE = 4,
            /// <summary>
            /// Клиринговая комиссия
            /// </summary>
            CLEARING_FEE = 98,
            /// <summary>
            /// Технологический доступ
            /// </summary>
            TECH_ACCESS = 99,
            UNKNOWN = -1
        }


        /// <summary>
        /// XmlType gives this enum the XML type name PartyRoles1 in the urn:execution_report:1.0
        /// namespace instead of its C# name; XmlSerializer writes enum values by member name, not
        /// by number.
        /// </summary>
        [XmlTypeAttribute(TypeName = "PartyRoles1", Namespace = "urn:execution_report:1.0")]
        public enum PartyRoles
        {
            /// <summary>
            /// Party.PartyRole is a plain int, so these members reach it only through a cast to
            /// their numbers, e.g. (int)PartyRoles.EXECUTIVE_TRADER gives 12.
            /// </summary>
            EXECUTIVE_COMPANY = 1,
            CLIENT_IDENTIFIER = 3,
            EXECUTIVE_TRADER = 12,
            CONTRAGENT_COMPANY = 17
        }

        /// <summary>
        /// Same attribute scheme as PartyRoles, with the XML type name PriceTypes1 in the same
        /// namespace.
        /// </summary>
        [XmlTypeAttribute(TypeName = "PriceTypes1", Namespace = "urn:execution_report:1.0")]
        public enum PriceTypes
        {
            PERCENTS = 1,
            PER_SHARE = 2,
            PROFITABILITY = 9,
            /// <summary>
            /// Has to be assigned explicitly: a PriceTypes field that was never set holds 0, which
            /// is not a member here.
            /// </summary>
            UNKNOWN = -1
        }

        /// <summary>
        /// No member has the value 0, so OrderRejectReason on a new report matches none of these
        /// names until it is set; UNKNOWN is -1, not the default.
        /// </summary>
        public enum OrderRejectReasons
        {
            // Invalid symbol
            UNKNOWN_SYMBOL = 1,

            /// <summary>
            /// Превышен лимит на количество заявок
            /// </summary>
            LIMIT_EXCEEDED = 3,

            UNKNOWN_REQUEST = 5,

            /// <summary>
            /// Дублирование транзакции по сделке
            /// </summary>
            DUPLICATE_REQUEST = 6,

            // Several fields necessary for order transaction validation are missed or invalid

            /// <summary>
            /// Ошибка при заполнении полей заявки
            /// </summary>
            BAD_ATTRIBUTES = 11,

            // Order number parameters are not valid (price is missed, price less than or equal zero, amount missed, amount less than regulated, negative WAP flag value for OTC paper, presence of uRepoDate in the OTC repo transaction)

            /// <summary>
            /// Параметры заявки указаны неверно
            /// </summary>
            BAD_VOLUME = 13,

            /// <summary>
            /// Неверный торговый счет
            /// </summary>
            BAD_ACCOUNT = 15,

            /// <summary>
            /// OTHER (99) and UNKNOWN (-1) are separate values, so a check against one does not
            /// catch the other.
            /// </summary>
            OTHER = 99,
            UNKNOWN = -1,
        }

        /// <summary>
        /// Values 97, 98 and 100 leave gaps, and, as with the other reason enum, there is no 0
        /// member for the default.
        /// </summary>
        public enum ExecRestatementReasons
        {
            ///<summary>
            /// Заявка FOK или IOC отменена без исполнения
            /// </summary>
            FOK_REJECT_NON_IMMEDIATE = 97,
            /// <summary>
            /// Заявка отменена до окончания дня или интервала в моменты снятия лимитов
            /// </summary>
            END_DAY_REJECT = 98,
            /// <summary>
            /// Неисполненная заявка снята по окончании интервала пересечения
            /// </summary>
            COD_REJECT = 100,

            UNKNOWN = -1
        }

        /// <summary>
        /// ExecType codes. These and the groups below are plain strings compared by exact,
        /// case-sensitive text, and the same text recurs across groups with other meanings, e.g.
        /// "6" is ET_CHANGED_REVIEWED here but OS_DROP_REVIEWED among the order statuses, so a
        /// value only has meaning inside the group it is checked against.
        /// </summary>
        public const string ET_PLACED = "0";
        public const string ET_DROPPED = "4";
        public const string ET_CHANGED = "5";
        public const string ET_CHANGED_REVIEWED = "6";
        public const string ET_REJECTED = "8";
        /// <summary>
        /// Letter codes sit beside digit codes in the same group, so the value "f" would match
        /// neither ET_DEAL nor anything else here.
        /// </summary>
        public const string ET_DEAL = "F";
        public const string ET_STATUS = "I";

        /// <summary>
        /// OrderStatus codes; "E" also appears below as TSSI_CLOSING_PRICE.
        /// </summary>
        public const string OS_NEW_OR_ACTIVE = "0";
        public const string OS_PARTIALLY_EXECUTED = "1";
        public const string OS_EXECUTED = "2";
        public const string OS_DROPPED = "4";
        public const string OS_DROP_REVIEWED = "6";
        public const string OS_REJECTED = "8";
        public const string OS_WAIT_FOR_EVENT = "9";
        public const string OS_CHANGE_REVIEWED = "E";


        /// <summary>
        /// Security type codes are whole words, unlike the one-character groups, so partial or
        /// lower-case text does not match.
        /// </summary>
        public const string ST_SPOT = "FXSPOT";
        public const string ST_SWAP = "FXSWAP";
        public const string ST_FWD = "FXFWD";
        public const string ST_BKT = "FXBKT";
        public const string ST_REPO_CCP = "REPO_CCP";

        /// <summary>
        /// "1" and "2" recur as OT_MARKET and OT_LIMIT, so side and order type must be kept apart.
        /// </summary>
        public const string SIDE_BUY = "1";
        public const string SIDE_SELL = "2";


        /// <summary>
        /// "W" is the one letter among order types.
        /// </summary>
        public const string OT_MARKET = "1";
        public const string OT_LIMIT = "2";
        public const string OT_WEIGHTED_AVERAGE = "W";

        /// <summary>
        /// "3" and "4" here also appear as COMT_ABSOLUTE and as ET_DROPPED or OS_DROPPED.
        /// </summary>
        public const string TIF_IN_DAY = "0";
        public const string TIF_DROP_REMAINDER = "3";
        public const string TIF_FULL_OR_DROP = "4";

        /// <summary>
        /// Trading session sub-IDs run from one to four characters, so matching must compare the
        /// whole string.
        /// </summary>
        public const string TSSI_OPENING = "OPEN";
        public const string TSSI_NORMAL = "N";
        public const string TSSI_CLOSING = "CLOS";
        public const string TSSI_CLOSING_AUCTION = "CA";
        public const string TSSI_DISCRETE_AUCTION = "I";
        public const string TSSI_LARGE_VOLUME_AUCTION = "D";
        public const string TSSI_CLOSING_PRICE = "E";

        public const string COMT_ABSOLUTE = "3";

        /// <summary>
        /// Three characters long, so it cannot collide with any one-character code.
        /// </summary>
        public const string COMT_URGENT_REPORT = "100";


        /// <summary>
        /// Backing fields for the properties below; within this class each is read and written only
        /// by its own property.
        /// </summary>
        private DateTime? _updated;
        private string _orderId;
        private string _secondaryClOrderId;
        private string _clOrderId;
        private string _origClOrderId;

        private List<Party> _parties;

        private string _execId;
        private string _execType;
        private string _orderStatus;
        private bool _workingIndicator;
        /// <summary>
        /// Both enum fields start at 0, which neither enum names.
        /// </summary>
        private OrderRejectReasons _orderRejectReason;
        private ExecRestatementReasons _execRestatementReason;

        private string _account;
        private DateTime? _settlDate;
        private DateTime? _optionSettlDate;
        private string _optionSettlType;
        private string _symbol;
        private int? _product;
        private string _cfiCode;
        private string _securityType;
        private string _side;
        /// <summary>
        /// The order quantity is a whole int while the last, leaves and cumulative quantities are
        /// doubles; this field is non-nullable, so 0 stands for both "not given" and "zero".
        /// </summary>
        private int _orderQuantity;
        private double? _cashOrderQuantity;
        private string _orderType;
        private PriceTypes _priceType;
        /// <summary>
        /// decimal, while the last and average prices are double; C# needs an explicit cast to
        /// combine the two types.
        /// </summary>
        private decimal _price;
        private string _timeInForce;
        private DateTime? _effectiveTime;
        private double? _lastQuantity;
        private double? _lastPrice;
        private string _tradingSessionId;
        private string _tradingSessionSubId;
        /// <summary>
        /// Non-nullable, unlike the last quantity and last price, so an absent value reads as 0.
        /// </summary>
        private double _leavesQuantity;
        private double _cumulativeQuantity;
        private double _averagePrice;

        private DateTime? _transactTime;
        private int? _origTime;


        private string _currencyCode;


        private string _institutionId;
        private bool? _stipulationValue;
        private bool? _coverId;
        private string _clientAccountId;
        private DateTime? _tradeIssueDate;

        private string _originalOrderId;
        private string _parentId;

        /// <summary>
        /// These nullable doubles separate "not sent" (null) from a real 0.
        /// </summary>
        private double? _commission;
        private string _commissionType;
        private double? _yeild;
        private double? _acquiredInterestAmount;
        private string _text;
        /// <summary>
        /// Left null until a caller assigns a list.
        /// </summary>
        private List<MiscFee> _miscFees;

        private List<TradeRegistration> _tradeRegistrations;
        private string _mdEntryId;




        public DateTime? Updated
        {
            set
            {
                _updated = value;
            }
            get
            {
                return _updated;
            }
        }

        public string OrderID
        {
            get
            {
                return _orderId;
            }
            set
            {
                _orderId = value;
            }
        }

        public string SecondaryClOrderID
        {
            get
            {
                return _secondaryClOrderId;
            }
            set { _secondaryClOrderId = value; }
        }

        public string ClOrderID
        {
            get
            {
                return _clOrderId;
            }
            set
            {
                _clOrderId = value;
            }
        }

        public string OrigClOrderID
        {
            get
            {
                return _origClOrderId;
            }
            set { _origClOrderId = value; }
        }

        /// <summary>
        /// The setter keeps the reference it is given, so later changes made through the caller's
        /// list show up here and the reverse.
        /// </summary>
        public List<Party> Parties
        {
            get
            {
                return _parties;
            }
            set { _parties = value; }
        }

        public string ExecID
        {
            get
            {
                return _execId;
            }
            set
            {
                _execId = value;
            }
        }

        public string ExecType
        {
            get
            {
                return _execType;
            }
            set
            {
                _execType = value;
            }
        }

        public string OrderStatus
        {
            get
            {
                return _orderStatus;
            }
            set
            {
                _orderStatus = value;
            }
        }

        public bool WorkingIndicator
        {
            get
            {
                return _workingIndicator;
            }
            set
            {
                _workingIndicator = value;
            }
        }

        /// <summary>
        /// Returns (OrderRejectReasons)0 until set, a value that matches no named member.
        /// </summary>
        public OrderRejectReasons OrderRejectReason
        {
            get
            {
                return _orderRejectReason;
            }
            set
            {
                _orderRejectReason = value;
            }
        }

        public ExecRestatementReasons ExecRestatementReason
        {
            get
            {
                return _execRestatementReason;
            }
            set { _execRestatementReason = value; }
        }

        public string Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
            }
        }

        public DateTime? SettlDate
        {
            set
            {
                _settlDate = value;
            }
            get
            {
                return _settlDate;
            }
        }

        public DateTime? OptionSettlDate
        {
            set { _optionSettlDate = value; }
            get { return _optionSettlDate; }
        }

        public string OptionSettlType
        {
            get { return _optionSettlType; }
            set { _optionSettlType = value; }
        }

        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                _symbol = value;
            }
        }

        public int? Product
        {
            set
            {
                _product = value;
            }
            get
            {
                return _product;
            }
        }

        public string CFICode
        {
            get
            {
                return _cfiCode;
            }
            set
            {
                _cfiCode = value;
            }
        }

        public string SecurityType
        {
            get { return _securityType; }
            set { _securityType = value; }
        }

        public string Side
        {
            get
            {
                return _side;
            }
            set
            {
                _side = value;
            }
        }

        /// <summary>
        /// Assigning a double here needs an explicit cast, which truncates, e.g. 10.7 becomes 10.
        /// </summary>
        public int OrderQuantity
        {
            get
            {
                return _orderQuantity;
            }
            set
            {
                _orderQuantity = value;
            }
        }

        public double? CashOrderQuantity
        {
            set { _cashOrderQuantity = value; }
            get { return _cashOrderQuantity; }
        }

        public string OrderType
        {
            get
            {
                return _orderType;
            }
            set
            {
                _orderType = value;
            }
        }

        public PriceTypes PriceType
        {
            get
            {
                return _priceType;
            }
            set
            {
                _priceType = value;
            }
        }

        /// <summary>
        /// Arithmetic with LastPrice or AveragePrice needs an explicit decimal or double
        /// conversion, since C# has no implicit one between them.
        /// </summary>
        public decimal Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
            }
        }

        public string TimeInForce
        {
            get
            {
                return _timeInForce;
            }
            set
            {
                _timeInForce = value;
            }
        }

        public DateTime? EffectiveTime
        {
            set
            {
                _effectiveTime = value;
            }
            get
            {
                return _effectiveTime;
            }
        }

        /// <summary>
        /// null means no last quantity was set; 0 is a real value.
        /// </summary>
        public double? LastQuantity
        {
            set { _lastQuantity = value; }
            get { return _lastQuantity; }
        }

        public double? LastPrice
        {
            set { _lastPrice = value; }
            get { return _lastPrice; }
        }

        public string TradingSessionID
        {
            get
            {
                return _tradingSessionId;
            }
            set
            {
                _tradingSessionId = value;
            }
        }

        public string TradingSessionSubID
        {
            get
            {
                return _tradingSessionSubId;
            }
            set
            {
                _tradingSessionSubId = value;
            }
        }

        /// <summary>
        /// Unlike LastQuantity there is no null state, so a report without this value reads 0.
        /// </summary>
        public double LeavesQuantity
        {
            get
            {
                return _leavesQuantity;
            }
            set
            {
                _leavesQuantity = value;
            }
        }

        public double CumulativeQuantity
        {
            get
            {
                return _cumulativeQuantity;
            }
            set
            {
                _cumulativeQuantity = value;
            }
        }

        public double AveragePrice
        {
            get
            {
                return _averagePrice;
            }
            set
            {
                _averagePrice = value;
            }
        }

        /// <summary>
        /// Nullable, so null means no transaction time was set, not the DateTime minimum.
        /// </summary>
        public DateTime? TransactTime
        {
            set
            {
                _transactTime = value;
            }
            get
            {
                return _transactTime;
            }
        }

        public int? OrigTime
        {
            set
            {
                _origTime = value;
            }
            get
            {
                return _origTime;
            }
        }

        public string CurrencyCode
        {
            get
            {
                return _currencyCode;
            }
            set
            {
                _currencyCode = value;
            }
        }

        public string InstitutionID
        {
            get { return _institutionId; }
            set { _institutionId = value; }
        }

        public bool? StipulationValue
        {
            set { _stipulationValue = value; }
            get { return _stipulationValue; }
        }

        public bool? CoverID
        {
            get { return _coverId; }
            set { _coverId = value; }
        }

        public string ClientAccountID
        {
            get { return _clientAccountId; }
            set { _clientAccountId = value; }
        }

        public DateTime? TradeIssueDate
        {
            set
            {
                _tradeIssueDate = value;
            }
            get
            {
                return _tradeIssueDate;
            }
        }

        public string OriginalOrderID
        {
            get { return _originalOrderId; }
            set { _originalOrderId = value; }
        }

        public string ParentID
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        public double? Commission
        {
            set { _commission = value; }
            get { return _commission; }
        }

        public string CommissionType
        {
            get { return _commissionType; }
            set { _commissionType = value; }
        }

        public double? Yeild
        {
            set { _yeild = value; }
            get { return _yeild; }
        }

        public double? AcquiredInterestAmount
        {
            set { _acquiredInterestAmount = value; }
            get { return _acquiredInterestAmount; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Same reference semantics as Parties; null and an empty list are distinct states.
        /// </summary>
        public List<MiscFee> MiscFees
        {
            get
            {
                return _miscFees;
            }
            set
            {
                _miscFees = value;
            }
        }


        public List<TradeRegistration> TradeRegistrations
        {
            get { return _tradeRegistrations; }
            set { _tradeRegistrations = value; }
        }


        public string MdEntryID
        {
            get { return _mdEntryId; }
            set { _mdEntryId = value; }
        }

        /// <summary>
        /// Identifies one party of the report. PartyRole is a plain int with no check against
        /// PartyRoles, so any number, including ones the enum does not list, is stored and returned
        /// as given.
        /// </summary>
        public class Party
        {
            private string _partyId;
            private string _partyIdSource;
            private int _partyRole;

            public string PartyID
            {
                get { return _partyId; }
                set { _partyId = value; }
            }

            public string PartyIDSource
            {
                get { return _partyIdSource; }
                set { _partyIdSource = value; }
            }

            public int PartyRole
            {
                get { return _partyRole; }
                set { _partyRole = value; }
            }
        };



        /// <summary>
        /// Pairs a nullable timestamp with an int type code; Type defaults to 0 and nothing
        /// restricts its range.
        /// </summary>
        public class TradeRegistration
        {
            private DateTime? _timestamp;
            private int _type;

            public DateTime? Timestamp
            {
                set { _timestamp = value; }
                get { return _timestamp; }
            }

            public int Type
            {
                get { return _type; }
                set { _type = value; }
            }
        };

        /// <summary>
        /// One fee line: a nullable amount tells "no amount" from 0, and Type starts at
        /// (MiscFeeTypes)0, a value the enum does not name, until assigned.
        /// </summary>
        public class MiscFee
        {
            private double? _amount;
            private MiscFeeTypes _type;

            public double? Amount
            {
                set { _amount = value; }
                get { return _amount; }
            }

            public MiscFeeTypes Type
            {
                get { return _type; }
                set { _type = value; }
            }
        };
    }
}
