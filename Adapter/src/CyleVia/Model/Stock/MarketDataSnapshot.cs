using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock
{
    /// <summary>
    /// Holds one snapshot for one instrument. Nullable members stay null when a value is absent, so
    /// a null is not the same as zero. The code constants below are const strings, so other
    /// assemblies copy their values when they are compiled. Changing a value means recompiling
    /// every consumer.
    /// </summary>
    public class MarketDataSnapshot
    {
        /// <summary>
        /// Entry-type codes are case-sensitive single characters: "J" and "j", and "c" and "C",
        /// mean different things. Compare them with ordinal, case-sensitive equality only.
        /// </summary>
        public const string ET_BUY_QUOTE = "0";              //Котировка покупки
        public const string ET_SELL_QUOTE = "1";             //Котировка продажи
        public const string ET_LAST_ORDER_INFO = "2";        //Информация о последней заявке
        public const string ET_INDEX_LIST = "3";             //Список индексов
        public const string ET_OPEN_PRICE = "4";             //Цена открытия
        public const string ET_CLOSE_PRICE_PREV = "5";       //Цена закрытия предыдущая
        public const string ET_DEAL_MAX_PRICE = "7";         //Максимальная цена сделки
        public const string ET_DEAL_MIN_PRICE = "8";         //Минимальная цена сделки
        public const string ET_AVERAGE_PRICE = "9";          //Средняя цена
        public const string ET_DISBALANCE = "A";             //Дисбаланс
        public const string ET_VOLUME = "B";                 //Объем
        public const string ET_EMPTY_SNAPSHOT = "J";         //Пустой снимок по инструменту
        public const string ET_BID_MAX_PRICE = "N";          //Макс. цена покупки
        public const string ET_ASK_MIN_PRICE = "O";          //Мин. цена продажи
        public const string ET_AUCTION_CALCULATED_PRICE = "Q"; //Расчётная цена аукциона
        public const string ET_CLOSING_AUCTION_PRICE = "W";  //Цена Закрытие (Официальная)
        public const string ET_CLOSING_AUCTION_VOLUME = "c"; //Объем Закрытие (Официальный)
        public const string ET_CLOSING_AUCTION_F = "f";      //Параметр "f" на аукционе Закрытие
        public const string ET_CLOSING_AUCTION_G = "g";      //Параметр "g" на аукционе Закрытие
        /// <summary>
        /// This shares the value "s" with ET_LARGE_PACKET_AUCTION_PRICE. An entry with type "s"
        /// matches both, and a switch using both constants as case labels will not compile.
        /// </summary>
        public const string ET_SESSION_BID = "s";            //Спрос сессии
        public const string ET_SESSION_ASK = "j";            //Предложение сессии
        public const string ET_PRETRADE_PRICE = "h";         //Цена перед аукционом
        
        public const string ET_AFTERTRADE_PRICE = "k";       //Цена после аукциона
        public const string ET_MARKET_PRICE_2 = "l";          //Рыночная цена 2
        public const string ET_MARKET_PRICE = "m";          //Рыночная цена
        public const string ET_OFICIAL_OPEN_PRICE = "o";    //Официальная цена Открытия
        public const string ET_OFICIAL_CURRENT_PRICE = "p";    //Официальная цена Текущая
        public const string ET_RECOGNIZED_QUOTE = "q";         //Перерасчётная цена
        public const string ET_OFICIAL_CLOSE_PRICE = "r";       //Официальная цена Закрытия
        public const string ET_TOTAL_BID = "v";         //Суммарный спрос
        public const string ET_TOTAL_ASK = "w";         //Суммарное предложение
        /// <summary>
        /// Same code "s" as ET_SESSION_BID. Equality checks cannot tell the two apart.
        /// </summary>
        public const string ET_LARGE_PACKET_AUCTION_PRICE = "s";                //Цена крупнопакетного аукциона
        public const string ET_LARGE_PACKET_AUCTION_VOLUME = "x";               //Объем крупнопакетного аукциона
        public const string ET_OWED_COUPON_INCOME = "y";                        //Накопленный купонный доход
        public const string ET_DURATION = "u";                                  //Дюрация
        public const string ET_DEALS = "z";                //Сделки

        // QuoteCondition     
        public const string QC_BEST_PRICE = "C";

        // TradeCondition

        public const string TC_TOD = "C";
        /// <summary>
        /// TC_TOD is "C", the same as QC_BEST_PRICE. They do not clash only because one is matched
        /// against TradeCondition and the other against QuoteCondition.
        /// </summary>
        public const string TC_TOM = "J";

        /// <summary>
        /// Trade-condition codes vary in length ("R", "AJ", "98"), so compare the whole string and
        /// not its first character.
        /// </summary>
        public const string TC_OPEN_PRICE = "R";            // Официальная цена открытия
        public const string TC_OFFICIAL_CLOSING_PRICE = "AJ";  // Официальная цена закрытия
        public const string TC_MIN = "98";                     // Минимальная цена за сессию
        public const string TC_MAX = "99";                     // Максимальная цена за сессию

        //VolumeIndicator

        //Признак объема
        public enum VolumeIndicators
        {
            //    0 - заявки отсутствуют
            NO_ORDERS = 0,
            //    1 - объем меньше N 
            LESS_THAN_N = 1,
            //    2 - объем больше N 
            MORE_THAN_N = 2,

            /// <summary>
            /// A VolumeIndicator that is never assigned keeps the default value 0, which reads as
            /// NO_ORDERS, not UNKNOWN. Set UNKNOWN explicitly when the indicator is missing.
            /// </summary>
            UNKNOWN = -1
        }

        // OrderStatus

        public const string OS_ACTIVE = "O";                    // Активность заявки
        public const string OS_ACTIVATION_TIME_NOT_ARRIVED = "T";// Время активации еще не наступило


        //SecurityTradingStatus
        public enum SecurityTradingStatuses
        {
            /// <summary>
            /// NO_TRADES and TRADES_CLOSED both equal 18, so the two are indistinguishable at run
            /// time. ToString, Enum.GetName and XML output may show either name for 18. Enum.Parse
            /// of either name yields the same value.
            /// </summary>
            NO_TRADES = 18,                 // Нет торгов
            OPENING_PERIOD = 118,        // Период открытия
            TRADES_CLOSED = 18,         // Торги закрыты
            CLOSING_PERIOD = 103,        // Период Закрытия
            TRADE_PAUSE = 2,           // Пауза в торгах
            NORMAL_TRADE = 17,          // Обычная торговля
            CLOSING_AUCTION = 102,       // Аукцион на закрытие
            LARGE_VOLUME_AUCTION = 106,  // Аукцион для крупного объема
            DISCRETE_AUCTION = 107,      // Дискретный аукцион
            CLOSING_PRICE_TRADES = 120,  // Периодические аукционы и аукционы цены закрытия

            /// <summary>
            /// An unassigned status holds 0, which is not a named member here. It is neither
            /// UNKNOWN nor any real status, and serializing an undefined value like this can fail.
            /// </summary>
            UNKNOWN = -1,
        }

        // TradingSessionStatus

                  //TradingSessionID
        public const string TSSID_NO_TRADES = "NA";             // Нет торгов
        public const string TSSID_OPENING = "O";                // Период открытия
        public const string TSSID_CLOSING = "C";                // Период закрытия
        public const string TSSID_CLOSING_FINAL = "F";          // Торги закрыты
        public const string TSSID_NORMAL = "N";                 // Периоды непрерывной торговли
        public const string TSSID_CLOSING_AUCTION = "L";        // Аукцион закрытия
        public const string TSSID_DISCRETE_AUCTION = "I";       // Периодические аукционы
        public const string TSSID_LARGE_VOLUME_ACTION = "D";    // Период крупнопакетного аукциона
        public const string TSSID_CLOSING_PRICE_TRADES = "E";   // Сессия цены закрытия

        /// <summary>
        /// XML uses this type name and namespace, so renaming the C# enum does not change the
        /// serialized form. Changing these attribute values changes what existing XML must contain
        /// to deserialize.
        /// </summary>
        [XmlType(TypeName = "TradingSessionStatuses9", Namespace = "urn:market_data_snapshot:1.0")]
        public enum TradingSessionStatuses
        {
            /// <summary>
            /// Member names are written as the XML text, so renaming a member breaks the reading of
            /// stored XML. An unassigned field holds 0, which is no member, so assign UNKNOWN when
            /// the status is absent.
            /// </summary>
            ESTABLISHED = 100,
            LOST = 101,
            RESTORED_NO_RESTART = 102,
            RESTORED_RESTARTED = 103,
            UNKNOWN = -1
        }


        #region Снимок
        /// <summary>
        /// The property below is auto-implemented, so this field is never read or written by it.
        /// </summary>
        private DateTime? _updated;
        public DateTime? Updated { set; get; }

        private string _tradingSessionId;                       //TradingSessionID - Идентификатор сессии торгов
        public string TradingSessionID { get; set; }
        
        private string _symbol;                                 //Symbol - Код инструмента
        public string Symbol { get; set; }
        
        /// <summary>
        /// Only the auto-property below holds the value. As an int it defaults to 0 when the row
        /// index is not set.
        /// </summary>
        private int _repeatSequence;                                 //RepeatSequence - Номер строки; задается для заполнения реквизита "Индекс строки" маркера таймсерии
        public int RepeatSequence { get; set; }

        
        private uint? _routeFirst;                //RouteFirst - Порядок включения в торговлю по правилам первого плеча
        public uint? RouteFirst { set; get; }

        /// <summary>
        /// The property is auto-implemented and does not use this field. A new snapshot therefore
        /// starts at 0, not UNKNOWN.
        /// </summary>
        private TradingSessionStatuses _tradingSessionStatus;//TradingSessionStatus - Статус сессии
        public TradingSessionStatuses TradingSessionStatus { get; set; }
        
        private SecurityTradingStatuses _mdSecurityTradingStatus;              //MdSecurityTradingStatus - Состояние торговой сессии по инструменту
        public SecurityTradingStatuses MdSecurityTradingStatus { get; set; }
        
        private bool? _auctionIndicator;                                //AuctionIndicator – Признак аукциона
        public bool? AuctionIndicator { set; get; }

        private decimal? _netChangeWithPreviousDay;             //NetChgPrevDay – Изменение цены закрытия к цене закрытия предыдущей сессии
        public decimal? NetChangeWithPreviousDay { set; get; }

        
        /// <summary>
        /// This starts as null, not an empty list. Callers must check for null before enumerating
        /// or adding.
        /// </summary>
        private List<MarketDataEntry> _marketDataEntries;       //MDEntries
        public List<MarketDataEntry> MarketDataEntries { get; set; }

        #endregion

        #region MarketDataEntry
        /// <summary>
        /// Цена\количество параметра инструмента
        /// </summary>
        public class MarketDataEntry
        {
            private string _entryType;                  //MDEntryType
            /// <summary>
            /// Holds one of the ET_* codes declared above. Matching is case-sensitive.
            /// </summary>
            public string EntryType { get; set; }

            private string _entryId;                    //MDEntryID
            public string EntryID { get; set; }

            private DateTime? _entryDate;               //MDEntryDate
            public DateTime? EntryDate { set; get; }

            private DateTime? _entryTime;               //MDEntryTime
            public DateTime? EntryTime { set; get; }

            private uint? _originTime;                  //OriginTime
            /// <summary>
            /// Kept as an unsigned integer rather than a DateTime. Converting it to a clock time is
            /// left to the consumer.
            /// </summary>
            public uint? OriginTime { set; get; }

            private decimal? _entryPrice;               //MDEntryPx
            public decimal? EntryPrice { set; get; }

            private decimal? _entrySize;                //MDEntrySize
            public decimal? EntrySize { set; get; }

            private string _quoteCondition;             //QuoteCondition - признак котировки.
            /// <summary>
            /// Compared against QC_* codes.
            /// </summary>
            public string QuoteCondition { get; set; }

            private string _tradeCondition;             //TradeCondition - признак сделки.
            /// <summary>
            /// Compared against TC_* codes.
            /// </summary>
            public string TradeCondition { get; set; }

            private string _openCloseSettlFlag;         //OpenCloseSettlFlag – признак участия в аукционном расчёте.
            public string OpenCloseSettlFlag { get; set; }    

            private string _orderType;                  //OrderType – Признак создания заявки по результатам аукциона.
            public string OrderType { get; set; }

            /// <summary>
            /// Like OriginTime and StartTime, this is a raw unsigned number, not a DateTime.
            /// </summary>
            private uint? _effectiveTime;               //EffectiveTime – Время, по истечении которого котировка перестает быть действительной.
            public uint? EffectiveTime { set; get; }

            private uint? _startTime;                   //StartTime – Время действия заявки
            public uint? StartTime { set; get; }

            private decimal? _acquiredInterestAmount;   //ACI - Накопленный купонный доход
            public decimal? AcquiredInterestAmount { set; get; }

            private decimal? _changeFromWeightedAveragePrice;       //ChgWeightedAveragePx – Изменение средневзвешенной цены
            public decimal? ChangeFromWeightedAveragePrice { set; get; }

            private decimal? _changeOpenInterest;   //ChgOpenInterest - Изменение открытого интереса
            public decimal? ChangeOpenInterest { set; get; }

            private decimal? _bidMarketSize;        //BidMarketSize – Суммарное количество контрактов с ценой bidPx по всем заявкам на покупку на вышеуказанном рынке,
            public decimal? BidMarketSize { set; get; }

            private decimal? _askMarketSize;//AskMarketSize - Суммарное количество контрактов с ценой OfferPx по всем заявкам на покупку на вышеуказанном рынке,
            public decimal? AskMarketSize { set; get; }

            private int? _totalNumOfTrades;//TotalNumOfTrades - Количество сделок
            public int? TotalNumOfTrades { set; get; }

            private decimal? _tradeValue;//TradeValue - Объем сделки
            public decimal? TradeValue { set; get; }

            /// <summary>
            /// The member is spelled "Yeild". Renaming it changes the XML element name and breaks
            /// existing data.
            /// </summary>
            private decimal? _yeild;//Yeild - Доходность
            public decimal? Yeild { set; get; }

            private decimal? _totalVolume;//TotalVolume - Объем
            public decimal? TotalVolume { set; get; }

            private int? _queuedOfferCount;//OQCount - Количество заявок на продажу в списке
            public int? QueuedOfferCount { set; get; }

            private int? _bidOfferCount; //BIDCount - Количество заявок на покупку в списке
            public int? BidOfferCount { set; get; }

            /// <summary>
            /// "Settlment" is spelled this way in the member name. Renaming it changes the
            /// serialized name.
            /// </summary>
            private decimal? _changeFromSettlment;//ChgFromSettlment - Отклонение от вчерашней цены
            public decimal? ChangeFromSettlment { set; get; }


            private DateTime? _settlDate;//SettlDate - Дата поставки по выбранной цене
            public DateTime? SettlDate { set; get; }

            private string _settlType; //SettlType - Тип расчета
            public string SettlType { get; set; }

            private int? _sumQuantityOfBest;//Sum Quantity of Best - Число активных заявок на покупку/продажу с указанной ценой
            public int? SumQuantityOfBest { set; get; }

            private string _orderSide;//OrderSide - Покупка/продажа
            public string OrderSide { get; set; }

            private string _orderStatus;//OrderStatus - Состояние заявки
            /// <summary>
            /// Compared against OS_* codes.
            /// </summary>
            public string OrderStatus { get; set; }

            private decimal? _minCurrentPrice;//Minimum current price - Минимальная текущая цена инструмента
            public decimal? MinCurrentPrice { set; get; }

            private DateTime? _minCurrentPriceChangeTime;//Minimum current price change time - Дата и время, в которые была установлена минимальная текущая цена инструмента
            public DateTime? MinCurrentPriceChangeTime { set; get; }

            /// <summary>
            /// Not nullable, so an entry with no indicator reads as NO_ORDERS (0) unless UNKNOWN is
            /// assigned.
            /// </summary>
            private VolumeIndicators _volumeIndicator;//VolumeIndicator - Признак объема
            public VolumeIndicators VolumeIndicator { get; set; }

            private decimal? _price;//Price
            public decimal? Price { set; get; }

            private int? _priceType;//PriceType - Тип цены
            public int? PriceType { set; get; }

            private decimal? _nominalValue;//NominalValue - Номинал выпуска
            public decimal? NominalValue { set; get; }

            private decimal? _repoToPrice;//RepoToPrice - Цена к «Dirty», % годовых
            public decimal? RepoToPrice { set; get; }

            private decimal? _buyBackPrice;//BuyBackPrice - Цена выкупа
            public decimal? BuyBackPrice { set; get; }

            private DateTime? _buyBackDate;//BuyBackDate - Дата выкупа по BuyBackPrice
            public DateTime? BuyBackDate { set; get; }

            private string _dealNumber;//DealNumber - Номер сделки
            public string DealNumber { get; set; }

            private string _cxFlag;
            public string CxFlag { get; set; }

            private string _tradingSessionSubId;//TradingSessionSubID - идентификатор сессии \подсессии
            public string TradingSessionSubID { get; set; }
        }
        #endregion
    }
}
