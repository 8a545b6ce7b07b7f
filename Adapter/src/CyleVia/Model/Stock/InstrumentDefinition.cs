/*
 * Plain data holder for one instrument's reference data. Each public property reads and writes its
 * own private field with no checks or conversion, so a value that is set is read back unchanged.
 * The object forms a tree: MarketSegments holds MarketSegment items, and each of those holds
 * TradingSessionRule items. String constant sets and nested enums sit beside the fields they
 * resemble, but nothing here ties them together, so string fields accept any text and enum fields
 * accept any int. Two of the enums carry XmlType names and namespaces for XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock
{
    public class InstrumentDefinition
    {
        /// <summary>
        /// Security type codes are plain strings rather than an enum, so SecurityType can still
        /// hold a code outside this set, and matching with == is exact and case-sensitive.
        /// </summary>
        public const string ST_CORPORATE_BONDS = "CORP";
        public const string ST_CURRENCY_CONTRACT = "FOR";
        public const string ST_SHARES = "CS";
        public const string ST_PRIVILEGED_SHARES = "PS";
        public const string ST_EURO_BONDS = "EUSOV";
        public const string ST_BANK_ISSUED_SECURITIES = "BN";
        public const string ST_MUTUAL_FUNDS = "MF";
        public const string ST_MULTI_LEG = "MLEG";
        public const string ST_MUNICIPAL_BONDS = "MUNI";
        public const string ST_RUSSIAN_DEPOSITARY_RECEIPT = "RDR";
        public const string ST_FOREIGN_INVEST_FUNDS_SECURITIES = "ETF";
        public const string ST_MORTGAGE_CERTIFICATES = "COFP";
        public const string ST_SECURITIES_BIN = "XCN";
        public const string ST_ADDITIONAL_IDENTIFIERl = "STRUCT";
        public const string ST_WAR = "WAR";

        /// <summary>
        /// Session sub-ID codes with the same names and text as the TSSID constants in
        /// InstrumentStatus; changing one set does not change the other.
        /// </summary>
        public const string TSSID_NO_TRADES = "NA";
        public const string TSSID_OPENING = "O";
        public const string TSSID_CLOSING = "C";
        public const string TSSID_CLOSING_FINAL = "F";
        public const string TSSID_NORMAL = "N";
        public const string TSSID_CLOSING_AUCTION = "L";
        public const string TSSID_DISCRETE_AUCTION = "I";
        public const string TSSID_LARGE_VOLUME_ACTION = "D";
        public const string TSSID_CLOSING_PRICE_TRADES = "E";
        
        /// <summary>
        /// XmlType gives this enum the XML type name PriceTypes2 in its own namespace instead of
        /// its C# name; by default XmlSerializer writes the member name, such as PER_UNIT, not the
        /// number.
        /// </summary>
        [XmlType(TypeName = "PriceTypes2", Namespace = "urn:intrument_definition:1.0")]
        public enum PriceTypes : int
        {
            PERCENTS = 1,
            PER_UNIT = 2,
            UNKNOWN = -1
        }

        /// <summary>
        /// The XML type name SecurityTradingStatuses1 differs from SecurityTradingStatuses2, which
        /// is used by the same-named enum in InstrumentStatus, and the namespaces differ too.
        /// </summary>
        [XmlType(TypeName = "SecurityTradingStatuses1", Namespace = "urn:intrument_definition:1.0")]
        public enum SecurityTradingStatuses : int
        {
            NO_TRADES = 18,
            OPENING_PERIOD = 118,
            /// <summary>
            /// TRADES_CLOSED shares the value 18 with NO_TRADES, so a stored 18 cannot tell them
            /// apart, and turning 18 back into a name, as ToString or XML output does, yields only
            /// one of the two.
            /// </summary>
            TRADES_CLOSED = 18, /*!< Основные торги закрыты */
            CLOSING_PERIOD = 103,
            TRADE_PAUSE = 2,
            NORMAL_TRADE = 17,
            CLOSING_AUCTION = 102,
            LARGE_VOLUME_AUCTION = 106,
            DISCRETE_AUCTION = 107,
            CLOSING_PRICE_TRADES = 120,
            UNKNOWN = -1
        }

        /// <summary>
        /// InstrumentAttribs is keyed by int, not by this enum, so using a member as a key takes a
        /// cast: (int)InstrumentAttributes.DECIMAL_DIGITS_IN_PRICE gives 27.
        /// </summary>
        public enum InstrumentAttributes : int
        {
            COUPON_PERIOD = 8,
            DECIMAL_DIGITS_IN_PRICE = 27
        }

        /// <summary>
        /// The numbers have gaps, and C# does not range-check enums, so an int such as 8 still
        /// casts into a Products field without error.
        /// </summary>
        public enum Products : int
        {
            CORPORATE = 3,
            CURRENCY = 4,
            EQUITY = 5,
            GOVERMENT = 6,
            INDEX = 7,
            MORTGAGE = 10,
            MUNICIPAL = 11,
            OTHER = 12,
            FINANCING = 13,
            UNKNOWN = -1
        }

        /// <summary>
        /// Every field starts at its default: null for the strings, nullable values, dictionary and
        /// list, and 0 for the Product and PriceType enums. Since 0 names no member of either enum,
        /// an unset value reads as 0 rather than UNKNOWN (-1).
        /// </summary>
        private DateTime? _updated;
        private string _symbol;
        private string _securityId;
        private string _securityIdSource;
        private Products _product;
        private string _cfiCode;
        private string _securityType;
        /// <summary>
        /// Nullable&lt;T&gt; and T? are the same type, so these fields match the T? properties
        /// below, and null is their unset state.
        /// </summary>
        private Nullable<DateTime> _maturityDate;
        private Nullable<DateTime> _settlDate;
        private string _settlType;
        private Nullable<decimal> _origIssueAmount;
        private Nullable<DateTime> _couponPaymentDate;
        private Nullable<decimal> _couponRate;
        private Nullable<DateTime> _settlFixingDate;
        private Nullable<decimal> _dividendNetPrice;
        private string _securityDesc;
        private string _encodedSecurityDesc;
        private string _qouteText;
        /// <summary>
        /// This stays null until assigned, so readers must check for null before indexing or
        /// iterating. The indexer throws KeyNotFoundException on a missing key, while TryGetValue
        /// returns false.
        /// </summary>
        private Dictionary<int, string> _instrumentAttributes;
        private string _currency;
        /// <summary>
        /// This list is also null until assigned, and so is the rule list inside each
        /// MarketSegment.
        /// </summary>
        private List<MarketSegment> _marketSegments;
        private string _settlCurrency;
        private PriceTypes _priceType;
        private string _stateSecurityId;
        private string _encodedShortSecurityDesc;
        private string _marketCode;
        private Nullable<decimal> _minPriceIncrement;
        private Nullable<decimal> _marketShareLimit;
        private Nullable<decimal> _marketShareThreshold;
        private Nullable<decimal> _maxOrdersVolume;
        private Nullable<decimal> _priceMovementLimit;
        private Nullable<decimal> _faceValue;
        private Nullable<decimal> _baseSwapPrice;
        private Nullable<decimal> _repoToPrice;
        private Nullable<decimal> _buyBackPrice;
        private Nullable<DateTime> _buyBackDate;
        private Nullable<decimal> _noSharesIssued;
        private Nullable<decimal> _highLimit;
        private Nullable<decimal> _lowLimit;
        private Nullable<int> _numOfDaysToMaturity;

        /// <summary>
        /// Each property is a direct pass-through with no validation in the setter, so values such
        /// as a negative amount or a LowLimit above HighLimit are stored as given.
        /// </summary>
        public DateTime? Updated { get => _updated; set => _updated = value; }
        public string Symbol { get => _symbol; set => _symbol = value; }
        public string SecurityID { get => _securityId; set => _securityId = value; }
        public string SecurityIDSource { get => _securityIdSource; set => _securityIdSource = value; }
        public Products Product { get => _product; set => _product = value; }
        public string CFICode { get => _cfiCode; set => _cfiCode = value; }
        public string SecurityType { get => _securityType; set => _securityType = value; }
        public DateTime? MaturityDate { get => _maturityDate; set => _maturityDate = value; }
        public DateTime? SettlDate { get => _settlDate; set => _settlDate = value; }
        public string SettlType { get => _settlType; set => _settlType = value; }
        public decimal? OrigIssueAmount { get => _origIssueAmount; set => _origIssueAmount = value; }
        public DateTime? CouponPaymentDate { get => _couponPaymentDate; set => _couponPaymentDate = value; }
        public decimal? CouponRate { get => _couponRate; set => _couponRate = value; }
        public DateTime? SettlFixingDate { get => _settlFixingDate; set => _settlFixingDate = value; }
        public decimal? DividendNetPrice { get => _dividendNetPrice; set => _dividendNetPrice = value; }
        public string SecurityDesc { get => _securityDesc; set => _securityDesc = value; }
        public string EncodedSecurityDesc { get => _encodedSecurityDesc; set => _encodedSecurityDesc = value; }
        public string QouteText { get => _qouteText; set => _qouteText = value; }
        /// <summary>
        /// The getter returns the object held by this instance, so a caller can add or remove
        /// entries without calling the setter.
        /// </summary>
        public Dictionary<int, string> InstrumentAttribs { get => _instrumentAttributes; set => _instrumentAttributes = value; }
        public string Currency { get => _currency; set => _currency = value; }
        public List<MarketSegment> MarketSegments { get => _marketSegments; set => _marketSegments = value; }
        public string SettlCurrency { get => _settlCurrency; set => _settlCurrency = value; }
        public PriceTypes PriceType { get => _priceType; set => _priceType = value; }
        public string StateSecurityId { get => _stateSecurityId; set => _stateSecurityId = value; }
        public string EncodedShortSecurityDesc { get => _encodedShortSecurityDesc; set => _encodedShortSecurityDesc = value; }
        public string MarketCode { get => _marketCode; set => _marketCode = value; }
        public decimal? MinPriceIncrement { get => _minPriceIncrement; set => _minPriceIncrement = value; }
        public decimal? MarketShareLimit { get => _marketShareLimit; set => _marketShareLimit = value; }
        public decimal? MarketShareThreshold { get => _marketShareThreshold; set => _marketShareThreshold = value; }
        public decimal? MaxOrdersVolume { get => _maxOrdersVolume; set => _maxOrdersVolume = value; }
        public decimal? PriceMovementLimit { get => _priceMovementLimit; set => _priceMovementLimit = value; }
        public decimal? FaceValue { get => _faceValue; set => _faceValue = value; }
        public decimal? BaseSwapPrice { get => _baseSwapPrice; set => _baseSwapPrice = value; }
        public decimal? RepoToPrice { get => _repoToPrice; set => _repoToPrice = value; }
        public decimal? BuyBackPrice { get => _buyBackPrice; set => _buyBackPrice = value; }
        public DateTime? BuyBackDate { get => _buyBackDate; set => _buyBackDate = value; }
        public decimal? NoSharesIssued { get => _noSharesIssued; set => _noSharesIssued = value; }
        public decimal? HighLimit { get => _highLimit; set => _highLimit = value; }
        public decimal? LowLimit { get => _lowLimit; set => _lowLimit = value; }
        public int? NumOfDaysToMaturity { get => _numOfDaysToMaturity; set => _numOfDaysToMaturity = value; }

        /// <summary>
        /// One segment of the instrument; RoundLot is nullable, and TradingSessionRules is null
        /// until assigned.
        /// </summary>
        public class MarketSegment
        {
            private Nullable<decimal> _roundLot;
            private List<TradingSessionRule> _tradingSessionRules;

            public decimal? RoundLot { get => _roundLot; set => _roundLot = value; }
            public List<TradingSessionRule> TradingSessionRules { get => _tradingSessionRules; set => _tradingSessionRules = value; }
        }

        /// <summary>
        /// One session entry inside a segment; TradingSessionSubID is a free string not checked
        /// against the TSSID constants, and SecurityTradingStatus uses this file's enum, not the
        /// one in InstrumentStatus.
        /// </summary>
        public class TradingSessionRule
        {
            private string _tradingSessionId;
            private string _tradingSessionSubId;
            /// <summary>
            /// Starts at 0, which is not a member of SecurityTradingStatuses, until a value is set.
            /// </summary>
            private SecurityTradingStatuses _securityTradingStatus;
            private Nullable<int> _orderNote;

            public string TradingSessionID { get => _tradingSessionId; set => _tradingSessionId = value; }
            public string TradingSessionSubID { get => _tradingSessionSubId; set => _tradingSessionSubId = value; }
            public SecurityTradingStatuses SecurityTradingStatus { get => _securityTradingStatus; set => _securityTradingStatus = value; }
            public int? OrderNote { get => _orderNote; set => _orderNote = value; }
        }
    }
}
