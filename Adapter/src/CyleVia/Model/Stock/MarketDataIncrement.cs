/*
 * Holds one incremental market data message as plain data, with no logic of its own. The top level
 * carries a symbol, update action, volume indicator and price, and MarketDataEntries holds nested
 * entries with the detailed per-entry fields. The string constants are grouped by prefix (ET, QC,
 * TC, OS, TSSID), and those prefixes match the entry's string fields EntryType, QuoteCondition,
 * TradeCondition, OrderStatus and TradingSessionSubID. Most of the nested types carry XmlType
 * attributes, which give XmlSerializer distinct type names in one shared namespace.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock
{
    public class MarketDataIncrement
    {
        public string Symbol { get; set; }
        /// <summary>
        /// An enum property starts at zero, so an unassigned Action reads as ADD rather than
        /// UNKNOWN (-1). Code that must tell "not set" apart has to assign UNKNOWN explicitly.
        /// </summary>
        public UpdateActions Action { get; set; }
        /// <summary>
        /// This is typed as VolumeIndicators, unlike the nested entry's string EntryType. An
        /// unassigned value reads as NO_ORDERS (0).
        /// </summary>
        public VolumeIndicators EntryType { get; set; }
        /// <summary>
        /// Null means no price was given, which is distinct from a price of zero.
        /// </summary>
        public decimal? Price { get; set; }
     
        /// <summary>
        /// This gives the nested class the XML type name MarketDataEntry1 instead of the default,
        /// so XmlSerializer can tell it apart from other types in the same namespace. That
        /// serializer relies on the implicit public constructor and the public read/write
        /// properties.
        /// </summary>
        [XmlType(TypeName = "MarketDataEntry1", Namespace = "urn:market_data_increment:1.0")]
        public class MarketDataEntry
        {
            /// <summary>
            /// As on the outer class, an unassigned UpdateAction defaults to ADD (0), not UNKNOWN.
            /// </summary>
            public UpdateActions UpdateAction { get; set; }
            public string EntryType { get; set; }
            public string EntryID { get; set; }
            /// <summary>
            /// This is not nullable, so an entry that never sets it reports 0.
            /// </summary>
            public int RepeatSequence { get; set; }
            public DateTime? EntryDate { get; set; }
            /// <summary>
            /// These time fields are kept as raw unsigned integers with no conversion here. They
            /// are null when absent.
            /// </summary>
            public UInt32? OriginTime { get; set; }
            public DateTime? SettlDate { get; set; }
            public string SettlType { get; set; }
            public DateTime? EntryTime { get; set; }
            public UInt32? EffectiveTime { get; set; }
            public UInt32? StartTime { get; set; }
            public string Symbol { get; set; }
            public decimal? EntryPrice { get; set; }
            public decimal? EntrySize { get; set; }
            public string QuoteCondition { get; set; }
            public string TradeCondition { get; set; }
            public string OpenCloseSettlFlag { get; set; }
            public string OrderType { get; set; }
            public decimal? NetChangeWithPreviousDay { get; set; }
            public decimal? AcquiredInterestAmount { get; set; }
            public decimal? ChangeFromWeightedAveragePrice { get; set; }
            public decimal? ChangeOpenInterest { get; set; }
            public decimal? BidMarketSize { get; set; }
            public decimal? AskMarketSize { get; set; }
            public int? TotalNumOfTrades { get; set; }
            public decimal? TradeValue { get; set; }
            public decimal? Yeild { get; set; }
            public decimal? TotalVolume { get; set; }
            public int? QueuedOfferCount { get; set; }
            public int? BidOfferCount { get; set; }
            public decimal? ChangeFromSettlment { get; set; }
            public int? SumQuantityOfBest { get; set; }
            public string OrderSide { get; set; }
            public string OrderStatus { get; set; }
            public decimal? MinCurrentPrice { get; set; }
            public DateTime? MinCurrentPriceChangeTime { get; set; }
            /// <summary>
            /// This is not nullable and defaults to NO_ORDERS (0).
            /// </summary>
            public VolumeIndicators VolumeIndicator { get; set; }
            public decimal? Price { get; set; }
            public int? PriceType { get; set; }
            public decimal? NominalValue { get; set; }
            public decimal? RepoToPrice { get; set; }
            public decimal? BuyBackPrice { get; set; }
            public DateTime? BuyBackDate { get; set; }
            public String DealNumber { get; set; }
            public string CxFlag { get; set; }
            public string TradingSessionID { get; set; }
            public string TradingSessionSubID { get; set; }
        }

        /// <summary>
        /// NO_TRADES and TRADES_CLOSED both equal 18, so a value of 18 compares equal to either
        /// name. A switch also cannot list both as separate cases, because duplicate case labels do
        /// not compile.
        /// </summary>
        [XmlType(TypeName = "SecurityTradingStatuses3", Namespace = "urn:market_data_increment:1.0")]
        public enum SecurityTradingStatuses
        {
            NO_TRADES = 18,
            OPENING_PERIOD = 118,
            TRADES_CLOSED = 18,
            CLOSING_PERIOD = 103,
            TRADE_PAUSE = 2,
            NORMAL_TRADE = 17,
            CLOSING_AUCTION = 102,
            LARGE_VOLUME_AUCTION = 106,
            DISCRETE_AUCTION = 107,
            CLOSING_PRICE_TRADES = 120,
            /// <summary>
            /// UNKNOWN (-1) lies outside all the listed codes, which makes it a distinct sentinel.
            /// </summary>
            UNKNOWN = -1
        }

        /// <summary>
        /// The known statuses occupy 100 to 103, and UNKNOWN (-1) sits outside that range.
        /// </summary>
        [XmlType(TypeName = "TradingSessionStatuses1", Namespace = "urn:market_data_increment:1.0")]
        public enum TradingSessionStatuses
        {
            ESTABLISHED = 100,
            LOST = 101,
            RESTORED_NO_RESTART = 102,
            RESTORED_RESTARTED = 103,
            UNKNOWN = -1
        }

        /// <summary>
        /// Unlike the other enums, this one has no XmlType attribute, so XmlSerializer uses its
        /// default type name.
        /// </summary>
        public enum UpdateActions
        {
            ADD = 0,
            CHANGE = 1,
            REMOVE = 2,
            UNKNOWN = -1
        }

        [XmlType(TypeName = "VolumeIndicators1", Namespace = "urn:market_data_increment:1.0")]
        public enum VolumeIndicators
        {
            NO_ORDERS = 0,
            LESS_THAN_N = 1,
            MORE_THAN_N = 2,
            UNKNOWN = -1
        }

        public const string ET_BUY_QUOTE = "0";
        public const string ET_SELL_QUOTE = "1";
        public const string ET_LAST_ORDER_INFO = "2";
        public const string ET_INDEX_LIST = "3";
        public const string ET_OPEN_PRICE = "4";      
        public const string ET_CLOSE_PRICE_PREV = "5";                
        public const string ET_DEAL_MAX_PRICE = "7";
        public const string ET_DEAL_MIN_PRICE = "8";        
        public const string ET_AVERAGE_PRICE = "9";        
        public const string ET_DISBALANCE = "A";        
        public const string ET_VOLUME = "B";        
        public const string ET_EMPTY_SNAPSHOT = "J";        
        public const string ET_BID_MAX_PRICE = "N";        
        public const string ET_ASK_MIN_PRICE = "O";        
        public const string ET_AUCTION_CALCULATED_PRICE = "Q";        
        public const string ET_CLOSING_AUCTION_PRICE = "W";        
        public const string ET_CLOSING_AUCTION_VOLUME = "c";
        public const string ET_CLOSING_AUCTION_F = "f";
        public const string ET_CLOSING_AUCTION_G = "g";
        public const string ET_SESSION_BID = "s";
        public const string ET_SESSION_ASK = "j";
        public const string ET_PRETRADE_PRICE = "h";
        public const string ET_AFTERTRADE_PRICE = "k";
        public const string ET_MARKET_PRICE_2 = "l";
        public const string ET_MARKET_PRICE = "m";
        public const string ET_OFICIAL_OPEN_PRICE = "o";
        public const string ET_OFICIAL_CURRENT_PRICE = "p";
        public const string ET_RECOGNIZED_QUOTE = "q";
        public const string ET_OFICIAL_CLOSE_PRICE = "r";
        public const string ET_TOTAL_BID = "v";
        public const string ET_TOTAL_ASK = "w";
        /// <summary>
        /// This holds "s", the same code as ET_SESSION_BID, so a comparison against either constant
        /// matches both.
        /// </summary>
        public const string ET_LARGE_PACKET_AUCTION_PRICE = "s";
        public const string ET_LARGE_PACKET_AUCTION_VOLUME = "x";
        public const string ET_OWED_COUPON_INCOME = "y";
        public const string ET_DURATION = "u";
        public const string ET_DEALS = "z";

        //Объемы котировок
        public const string QC_BEST_PRICE = "C";        

        //касается расчета объема
        public const string TC_TOD = "C";        
        public const string TC_TOM = "J";        
        public const string TC_OPEN_PRICE = "R";        
        /// <summary>
        /// Trade condition codes can be two characters long, as with "AJ", "98" and "99", so
        /// comparisons must use whole strings, not first characters.
        /// </summary>
        public const string TC_OFFICIAL_CLOSING_PRICE = "AJ";        
        public const string TC_MIN = "98";        
        public const string TC_MAX = "99";        

        //состояние ордера/котировки в стоакне
        public const string OS_ACTIVE = "O";        
        public const string OS_ACTIVATION_TIME_NOT_ARRIVED = "T";        

        //Идентификатор режима торгов (SCI)
        public const string TSSID_NO_TRADES = "NA";        
        /// <summary>
        /// This reuses "O" from OS_ACTIVE, which is harmless only because the two are compared
        /// against different entry fields.
        /// </summary>
        public const string TSSID_OPENING = "O";        
        public const string TSSID_CLOSING = "C";        
        public const string TSSID_CLOSING_FINAL = "F";        
        public const string TSSID_NORMAL = "N";        
        public const string TSSID_CLOSING_AUCTION = "L";        
        public const string TSSID_DISCRETE_AUCTION = "I";        
        public const string TSSID_LARGE_VOLUME_ACTION = "D";        
        public const string TSSID_CLOSING_PRICE_TRADES = "E";        


        private DateTime? _updated;

        /// <summary>
        /// This is a plain pass-through to _updated, so it behaves like an auto-property and is
        /// null until set.
        /// </summary>
        public DateTime? Updated
        {
            get { return _updated; }
            set { _updated = value; }
        }
                
        private List<MarketDataEntry> _marketDataEntries;

        /// <summary>
        /// This is null until a list is assigned, so callers must set it before adding entries. The
        /// setter stores the given list reference, so later changes to that list show up here.
        /// </summary>
        public List<MarketDataEntry> MarketDataEntries
        {
            get { return _marketDataEntries; }
            set { _marketDataEntries = value; }
        }     
    }
}
