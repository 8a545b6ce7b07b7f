/*
 * Holds the program's shared text labels, short codes, choice lists and market time-of-day values
 * as static members of one class, plus a few static helper routines. Most members are mutable
 * static strings that other code compares by value, so the exact characters of each literal
 * matter. Each list is built from string fields declared above it while the type initializes, so
 * the order of declarations matters. The proxy region holds settings objects and observable
 * collections that every caller shares. DeepClone copies an object by an XML round-trip,
 * ConvertToDoubleMy parses numbers written with either decimal separator, and GetValueScale snaps
 * a price to an instrument's minimum step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Adapter.Model.CryptoProxy;
using System.Net.Http;

namespace Adapter.Config
{
    /// <summary>
    /// Nearly every field here is public static and not const, so any code can reassign it at run
    /// time. The lists and aliases built below copy the string reference they see during type
    /// initialization, so a later reassignment of a source field does not change a list already
    /// built. The fields in the parameter-name region are const, so their values are compiled into
    /// the code that reads them.
    /// </summary>
    public class ConfigTermins
    {
        #region Криптовалюта
        /// <summary>
        /// Crypto account kinds as display text. Code that checks an account kind must compare
        /// against these fields, because equality is by exact characters.
        /// </summary>
        public static string TypeCryptoAccountSpot = "Спот";
        public static string TypeCryptoAccountMargin = "Маржа";
        public static string TypeCryptoAccountFutures = "Фючерсы";
        #endregion

        #region Настройки загрузчика данных
        /// <summary>
        /// History download periods as display text, from ticks up to one month. No list in this
        /// class gathers them, so each caller picks the fields it needs.
        /// </summary>
        public static string DownLoaderTicks = "Тики";
        public static string DownLoader1Minutes = "1 минута";
        public static string DownLoader5Minutes = "5 минут";
        public static string DownLoader10Minutes = "10 минут";
        public static string DownLoader15Minutes = "15 минут";
        public static string DownLoader30Minutes = "30 минут";
        public static string DownLoader1Hour = "1 час";
        public static string DownLoader4Hour = "4 часа";
        public static string DownLoader1Day = "1 день";
        public static string DownLoader1Week = "1 неделя";
        public static string DownLoader1Month = "1 месяц";
        #endregion
        #region Прокси

        private HttpClient client;

        /// <summary>
        /// Proxy kind text. The list below holds only this value, so "http" is the only proxy kind
        /// offered through it.
        /// </summary>
        public static string ProxyIpTypeHttp = "http";
        /// <summary>
        /// Static initializers run in textual order, so this list must stay below ProxyIpTypeHttp.
        /// If it were moved above, it would capture null instead of "http".
        /// </summary>
        public static List<string> ProxyIpTypeList = new List<string>()
        {
            ProxyIpTypeHttp
        };

        /// <summary>
        /// A single ObservableCollection shared by the whole process. Adding or removing items
        /// raises CollectionChanged for every subscriber. Assigning a new collection to the field
        /// would leave existing subscribers attached to the old instance.
        /// </summary>
        public static ObservableCollection<CryptoProxySetting> ProxySetting = new ObservableCollection<CryptoProxySetting>();

        /// <summary>
        /// Прокси для проверки из окна Settings
        /// </summary>
        public static CryptoProxyTestIpSetting ProxyIpTest = new CryptoProxyTestIpSetting();

        /// <summary>
        /// Exchange and target-URL entries used for proxy checks. Like ProxySetting, each is one
        /// shared observable instance, so edits made anywhere show up for every reader.
        /// </summary>
        public static ObservableCollection<CryptoProxyExhange> ProxyExchangeTest = new ObservableCollection<CryptoProxyExhange>();
        public static ObservableCollection<CryptoTargetUrl> ProxyTargetUrlTest = new ObservableCollection<CryptoTargetUrl>();


        /// <summary>
        /// This is a different instance of the same type as ProxyIpTest. Changes made to one object
        /// do not appear in the other.
        /// </summary>
        public static CryptoProxyTestIpSetting CryptoProxyTestIpSettings = new CryptoProxyTestIpSetting(); // настройки для запросов обработчика


        public static double CryptoProxyFrequency = 2;

        /// <summary>
        /// One shared settings object. Callers that keep a reference to it see later edits to its
        /// members, but not a replacement of the whole object through this field.
        /// </summary>
        public static CryptoProxyMainSettingModel CryptoProxyIpMainSettings = new CryptoProxyMainSettingModel(); // Главные настройки для обработчика прокси

        /// <summary>
        /// Request kind keys for proxy requests. Currency and CurrencyPairs are two distinct texts,
        /// so a lookup by one never matches the other.
        /// </summary>
        public static string ProxyIpRequestTick = "Tick";
        public static string ProxyIpRequestCurrency = "Currency";
        public static string ProxyIpRequestCurrency2 = "CurrencyPairs";
        public static string ProxyIpRequestServerTime = "ServerTime";
        public static string ProxyIpRequestGlass = "Glass";
        public static string ProxyIpRequestError = "Error";
        #endregion
    


        #region Типы истории стагегий в json
        /// <summary>
        /// Kinds of strategy history as display text. Comparisons go by these exact literals.
        /// </summary>
        public static string HistoryStragesTypeCandle = "История свечек";
        public static string HistoryStragesTypeAllTrades = "История всех сделок";
        public static string HistoryStragesTypeQuotes = "История стакана";
        public static string HistoryStragesTypeOrdersLog = "История OrderLog";
        /// <summary>
        /// Built from the fields above during type initialization and holding Candle, AllTrades and
        /// OrdersLog in that order. An index into the list therefore maps to these three entries.
        /// </summary>
        public static List<string> HistoryStragesTypeList = new List<string>()
        {
            HistoryStragesTypeCandle, HistoryStragesTypeAllTrades, HistoryStragesTypeOrdersLog
        };
        #endregion

       

        #region Эксцепшин на работы/или нет стратегии
        /// <summary>
        /// Messages about whether a strategy or module can run. They are plain text, and only
        /// ExceptionJobNotNotDataInst below contains format placeholders.
        /// </summary>
        public static string ExceptionJobNotPushConnect = "Коннект не установлен , поэтому запуск модуля не возможен";
        public static string ExceptionJobIsNotRun = "Не запущен";
        public static string ExceptionJobIsCountRunModulsOnTarif = "К сожалению, невозможно запустить это приложение, поскольку вы исчерпали лимит запущенных скриптов или извещателей в рамках своего тарифного плана";
        public static string ExceptionJobNotConnect  = "Нет связи с зависомым сервером, работа копирайтра не возможна";
        public static string ExceptionJobNotConnectTime  = "Произотошёл таймаут подключения";
        public static string ExceptionJobAnotherTarif = "Работа скрипта не возможна. К сожалению, невозможно работать с другими контейнерами, поскольку они имеют отличный тарифный план";
        public static string ExceptionJobAnotherTarifModuls = "Работа скрипта не возможна. К сожалению, невозможно создавать робота/советника/торговую панель, поскольку есть запущенные > 4 Приложений";
        public static string ExceptionJobNotData = "НЕТ СВЯЗИ С СЕРВЕРОМ ДАННЫХ";
        /// <summary>
        /// This is a composite format string with slots {0}, {1} and {2}, so it needs string.Format
        /// with at least three arguments. For example, string.Format(ExceptionJobNotNotDataInst,
        /// "A", "B", "C") yields the text followed by "A B C". With fewer than three arguments,
        /// string.Format throws FormatException.
        /// </summary>
        public static string ExceptionJobNotNotDataInst = "ОТСУТСТВУЕТ ПОДПИСКА НА ИНСТРУМЕНТ ==> {0} {1} {2}";
        public static string ExceptionJobNotTick = "НЕТ НИ ОДНОГО ТИКА НА ПОДПИСАННЫХ НЕ БУМАГАХ";
        public static string ExceptionJobNotTickSave = "ДАЛГО НЕ БЫЛО ТИКОВ, хотя есть надписка на бумаги";
        public static string ExceptionJobTime = "ДАННЫЕ ОТ СЕРВЕРА НЕ АКТУАЛЬНЫ";
        public static string ExceptionJobNotTradeInstr = "НЕТ ПОДПИСКИ НИ НА ОДИН ТОРГОВЫЙ ПОРТФЕЛЬ";
        public static string ExceptionJobSelectNotActiveAccount = "В выбраный счет CRYPTO не активный";
        public static string ExceptionJobSelectNotSelectPrivateForCrypto = "В счет CRYPTO не установленны приватные и публичные ключи";
        #endregion
        #region CGate
        /// <summary>
        /// CGate stream kinds as display text. Each text combines the stream name and a Russian
        /// description.
        /// </summary>
        public static string CgateTypeStreamDeals = "Deals - сделки";
        public static string CgateTypeStreamOrdersLog = "OrdersLog - заявки";
        #endregion
        #region цвет статуса соединения
        /// <summary>
        /// Connection status colors stored as plain color-name strings rather than color objects.
        /// Any comparison is by text.
        /// </summary>
        public static string ColorStatusConnectionYellow = "Yellow";
        public static string ColorStatusConnectionGreen = "Green";
        public static string ColorStatusConnectionWhite = "White";
        #endregion

        #region Время для запросов сервера и акцепта свечек в тестировании
        /// <summary>
        /// Period kinds for test requests. The list below is built from TestVarPeriodTypeDate
        /// alone, so it holds one entry.
        /// </summary>
        public static string TestVarPeriodTypeDate = "Время";
        public static string TestVarPeriodTypeBar = "Бар";
        public static List<string> TestVarPeriodTypeList = new List<string>()
        {
            TestVarPeriodTypeDate
        };
        #endregion
        #region список селектора биржи
        public static string ExchangeMmvbStock = "Фондовая секция";
        public static string ExchangeFortsFut = "Срочная секция";
        #endregion
        #region Типы лицензий
        /// <summary>
        /// These texts equal the matching TypeLicenseTarif fields further down, for example
        /// LicenseFree and TypeLicenseTarifFree are both "Free". A string comparison between the
        /// two groups therefore succeeds.
        /// </summary>
        public static string LicenseFree = "Free";
        public static string LicenseLite = "Lite";
        public static string LicenseStrandart = "Standart";
        public static string LicensePro = "Pro";
        #endregion

        #region Что было выполнено раньше стоп или тейк на тестированиия
        /// <summary>
        /// Choices for which of stop or take-profit counts as filled first in testing. The list
        /// below orders them stop-then-profit, then profit-then-stop, then the on-candle choice.
        /// </summary>
        public static string PriorityPerfomedStopOrProfitOnTestProftiThenStop = "Огранич. ордер, затем стоп - заявка";
        public static string PriorityPerfomedStopOrProfitOnTestStopThenProfit = "Стоп - заявка, затем огранич. ордер";
        public static string PriorityPerfomedStopOrProfitOnTestOnCandle = "На сеячке всегда в плюс";
        public static List<string> PriorityPerfomedStopOrProfitOnTestList = new List<string>()
        {
            PriorityPerfomedStopOrProfitOnTestStopThenProfit, PriorityPerfomedStopOrProfitOnTestProftiThenStop, PriorityPerfomedStopOrProfitOnTestOnCandle
        };
        #endregion

        #region тип источника стратегии
        /// <summary>
        /// Strategy source kinds as display text. Code that branches on a source kind compares
        /// against these values.
        /// </summary>
        public static string TypeStratetgyContanier = "Контейнер";
        public static string TypeStratetgyScript = "Скрипт";
        public static string TypeStratetgyScaner = "Сканер";
        public static string TypeStratetgyPortfel = "Портфель";
        public static string TypeStratetgyStatistic = "Статистика";
        #endregion

        #region направления сделки
        /// <summary>
        /// Buy and Sell hold the same text as DirectionLong and DirectionShort below, so values
        /// from either pair compare equal. The chart fields further down are char, not string: to
        /// compare one with these strings, use the string's first character, such as Buy[0] ==
        /// BuyForAllTradeTable.
        /// </summary>
        public static string Buy = "B";
        public static string Sell = "S";
        #endregion
        #region Типы дней торговли
        /// <summary>
        /// Day kinds for the trading calendar as display text.
        /// </summary>
        public static string DayJob = "Рабочий день";
        public static string DayNotJob = "Выходной";
        #endregion
        #region Перечень типов ценной бумаги
        /// <summary>
        /// Security kinds. The list below keeps the order Unknow, Share, Futures, so index 0 is the
        /// unknown kind.
        /// </summary>
        public static string SymbolTypeUnknow = "Unknow";
        public static string SymbolTypeShare = "Акции";
        
        public static string SymbolTypeFutures = "Срочный";
        /// <summary>
        /// Built after the three strings it holds. Moving it above them would put nulls in the
        /// list, because static fields initialize in textual order.
        /// </summary>
        public static List<string> SymbolTypeList = new List<string>()
        {
            SymbolTypeUnknow,
            SymbolTypeShare,
            SymbolTypeFutures
        };
        #endregion
        #region Символы для Chart
        /// <summary>
        /// Символ для свечек с открытием покупки в рынок
        /// </summary>
        public static char BuyForAllTradeTable = 'B';
        /// <summary>
        /// Символ для свечек с открытием продажи в рынок
        /// </summary>
        public static char SellForAllTradeTable = 'S';
        #endregion
        #region Описание торговых действий в купол
        /// <summary>
        /// Открытие Long позиция
        /// </summary>
        public static string DirectionOpenLong = "Покупка";

        /// <summary>
        /// Закрытие Long позиция
        /// </summary>
        public static string DirectionCloseLong = "Продажа";

        /// <summary>
        /// Открытие Short позиция
        /// </summary>
        public static string DirectionOpenShort = "Продажа в долг";

        /// <summary>
        /// Закрытие Short позиция
        /// </summary>
        public static string DirectionCloseShort = "Откуп долга";

        /// <summary>
        /// Kill order
        /// </summary>
        public static string DirectionKill = "Убить";
        /// <summary>
        /// Открытие сделки
        /// </summary>
        public static string DealOpen = "Открыть";

        /// <summary>
        /// Закртыие сделки
        /// </summary>
        public static string DealClose = "Закрыть";
        /// <summary>
        /// Направление сделки - Long
        /// </summary>
        public static string DirectionLong = "B";

        /// <summary>
        /// Напровление сделки - Short
        /// </summary>
        public static string DirectionShort = "S";
        /// <summary>
        /// Напровление сделки - Неизвестно
        /// </summary>
        public static string Unknown = "X";
        #endregion

        #region стоп-заявки
        /// <summary>
        /// Short type codes for stop orders. StopOrderNotUse is Russian display text, while the
        /// others are Latin codes whose wording differs from their field names. Compare through the
        /// fields, not through retyped literals.
        /// </summary>
        public static string StopOrderNotUse = "Без стоп-заявки";
        public static string StopLimit = "Conditional";
        public static string TrallingProfit = "Repo";
        public static string LinkedOrder = "Rps";
        public static string StopAndTrallinProfit = "Index";
        public static string TakeProfitLimitOrder = "Otc";

        /// <summary>
        /// Form display labels for the same stop-order kinds. They are separate strings from the
        /// codes above, so a form label never equals its code.
        /// </summary>
        public static string StopLimitFromForm = "Стоп-заявка лимитированная";
        public static string TrallingProfitFromForm = "Трейлинг профит";
        public static string LinkedOrderFromForm = "Привязанный ордер";
        public static string StopAndTrallinProfitFromForm = "Стоп и трейлинг профит";
        public static string TakeProfitLimitOrderFromForm = "Тейк-профит лимитированный";
        
        /// <summary>
        /// Mixes the StopOrderNotUse display text with the Latin codes, in the order none,
        /// StopLimit, TakeProfitLimitOrder, LinkedOrder, TrallingProfit, StopAndTrallinProfit. An
        /// index into this list follows that order, not the declaration order.
        /// </summary>
        public static List<string> TypeStopOrdersList = new List<string>()
        {
            StopOrderNotUse, StopLimit,TakeProfitLimitOrder,LinkedOrder,TrallingProfit, StopAndTrallinProfit
        };
        #endregion
        #region описание состояния стоп-заявки
        /// <summary>
        /// Stop-order states as text. Cancel holds "Canceled" and BrokerCancel holds its own
        /// literal, so matching must use these fields exactly, including case and spaces.
        /// </summary>
        public static string Active = "Active";
        public static string Performed = "Performed";
        public static string Cancel = "Canceled";
        public static string AddToTs = "Add to ts";
        public static string RemoveFormTs = "Remove From ts";
        public static string BrokerCancel = "Broker canсel";
        public static string Linkwait = "Linkwait";
        public static string SlExecuted = "Sl Executed";
        public static string PerformedStop = "Performed stop";
        public static string PerformedProfit = "Performed profit";
        public static string LimitsCheckFailed = "Limits check failed"; 
        #endregion

        #region Тип опционов
        /// <summary>
        /// Option kinds as display text for put and call.
        /// </summary>
        public static string TypeOptionPut = "Пут";
        public static string TypeOptionCall = "Колл";
        #endregion
        #region Описание рынка ММВБ
        /// <summary>
        /// код классов секций  Фондовый рынок
        /// </summary>
        public static string ClassCodeSpbopt = "SPBOPT";
        /// <summary>
        /// срочный рынок СПБ
        /// </summary>
        public static string ClasscodeSpbfut = "SPBFUT";
        /// <summary>
        /// срочный рынок
        /// </summary>
        public static string ClasscodeFut = "SPBFUT";
        /// <summary>
        /// срочный рынок
        /// </summary>
        public static string ClassCodeQjsim = "QJSIM";
        /// <summary>
        /// Т+: Акции и ПИФы
        /// </summary>
        public static string ClassCodeTqbr = "TQBR";// Т+: Акции и ПИФы
        /// <summary>
        /// Т+: Режим основных торгов - безадрес ное РПС [конец торгов 10-30]
        /// </summary>
        public static string ClassCodeTqne = "TQNE"; // Т+: Режим основных торгов - безадрес ное РПС [конец торгов 10-30]
        /// <summary>
        /// Т+: Режим основных торгов - безадрес ное РПС
        /// </summary>
        public static string ClassCodeTqnl = "TQNL";//	Т+: Режим основных торгов - безадрес ное РПС
        /// <summary>
        /// Т+: Режим основных торгов - Адресные ориентированные заявки
        /// </summary>
        public static string ClassCodeTqns = "TQNS"; // Т+: Режим основных торгов - Адресные ориентированные заявки
        /// <summary>
        /// Т+: Режим основных торгов - Безадресная торговая система TWIME
        /// </summary>
        public static string ClassCodeTqbs = "TQBS"; // Т+: Режим основных торгов - Безадресная торговая система TWIME
        /// <summary>
        /// Валютный рынок
        /// </summary>
        public static string ClassCodeCets = "CETS"; //Валютный рынок
        #endregion
        #region Описание рынков
        /// <summary>
        /// Рынок Мосбиржи Фондовый рынок
        /// </summary>
        public static string MarketMmvb = "Фондовый рынок";
        /// <summary>
        /// Рынок Мосбиржи срочный рынок
        /// </summary>
        public static string MarketFotrs = "Срочный рынок";
        /// <summary>
        /// Криптовалютная биржа 
        /// </summary>
        public static string MarketExchange = nameof(MarketExchange);

        /// <summary>
        /// MarketExchange holds the text produced by nameof, which is fixed when the code is
        /// compiled, so renaming that field also changes the stored value. The list keeps the order
        /// stock market, derivatives market, exchange.
        /// </summary>
        public static List<string> MarketsList = new List<string>() { MarketMmvb, MarketFotrs, MarketExchange};
        #endregion


        #region типы сообщений журнала сообщений
        /// <summary>
        /// Message-log categories as display text. Each category is matched by its exact text.
        /// </summary>
        public static string NoticeDisconnect = "Потеря связи с биржей";
        public static string NoticeConnect = "Соединение с биржей установленно";
        public static string NoticeOpenPoz = "Открытие позиции";
        public static string NoticeClosePoz = "Закрытие позиции";
        public static string NoticeChangeOrder = "Изменения в ордерах";
        public static string NoticeSignalFromScript = "Cигнал со скрипта";
        public static string NoticeTransaction = "Транзакционные сообщения";
        public static string NoticePesonalLogs = "Личных сообщения";
        public static string NoticeImportantMessage = "Важные сообщения";
        public static string NoticeTradeStatistics = "Статистика рынка";

        /// <summary>
        /// The list orders the categories differently from the declarations above, with connect
        /// before disconnect. It is built from those fields during type initialization.
        /// </summary>
        public static List<string> NoticeList = new List<string>()
        {
        NoticeConnect ,
        NoticeDisconnect ,
        NoticeOpenPoz ,
        NoticeClosePoz ,
        NoticeSignalFromScript ,
        NoticeTransaction ,
        NoticePesonalLogs,
        NoticeImportantMessage,
        NoticeTradeStatistics
        };
        #endregion
        #region время торгов
        /// <summary>
        /// Only the time of day matters here: each value uses year 1, January 1, as its date.
        /// Compare with .TimeOfDay, because comparing directly with the current DateTime would
        /// compare the dates too, and every current time is later than year 1.
        /// </summary>
        public static DateTime TimeWorkMarketStartMmvb = new DateTime(1, 1, 1, 10, 0, 0); //  время торросов работы сервера live данных
        public static DateTime TimeWorkMarketEndMmvb = new DateTime(1, 1, 1, 18, 45, 0); //  время торросов работы сервера live данных

        public static DateTime TimeWorkMarketStartForts = new DateTime(1, 1, 1, 10, 0, 0); //  время торросов работы сервера live данных
        public static DateTime TimeWorkMarketEndForts = new DateTime(1, 1, 1, 23, 50, 0); //  время торросов работы сервера live данных

        /// <summary>
        /// Short day clearing window from 14:00 to 14:04, with the same year-1 date. Use the
        /// TimeOfDay parts for comparison.
        /// </summary>
        public static DateTime TimeWorkMarketStartFortsDayKliring = new DateTime(1, 1, 1, 14, 0, 0); // быстрый клиринг
        public static DateTime TimeWorkMarketEndFortsDayKliring = new DateTime(1, 1, 1, 14, 4, 0); // быстрый клиринг

        /// <summary>
        /// Evening clearing window from 18:45 to 19:00. Its start equals TimeWorkMarketEndMmvb.
        /// </summary>
        public static DateTime TimeWorkMarketStartFortsEveningKliring = new DateTime(1, 1, 1, 18, 45, 0);// вечерний клиринг
        public static DateTime TimeWorkMarketEndFortsEveningKliring = new DateTime(1, 1, 1, 19, 0, 0);// вечерний клиринг

        /// <summary>
        /// Same session hours as the FORTS pair, 10:00 to 23:50, again with only the time of day
        /// meaningful.
        /// </summary>
        public static DateTime TimeWorkMarketStartEtc = new DateTime(1, 1, 1, 10, 0, 0); //  время торросов работы сервера live данных
        public static DateTime TimeWorkMarketEndEtc = new DateTime(1, 1, 1, 23, 50, 0); //  время торросов работы сервера live данных
        #endregion

        #region
        /// <summary>
        /// Size units, pieces or lots. The list puts lots first, so index 0 means lots.
        /// </summary>
        public static string SizeMmvbStock = "Штуки";
        public static string SizeMmvbLot = "Лоты";
        public static List<string> SizeMmvb = new List<string>() { SizeMmvbLot, SizeMmvbStock };

        #endregion

        #region Типы торговли
        /// <summary>
        /// Trade-direction modes as display text. The list keeps the order Long, Short, both.
        /// </summary>
        public static string TypeTorgLong = "Long";
        public static string TypeTorgShort = "Short";
        public static string TypeTorgLongAndShort = "Long и Short";
        public static List<string> TypeTorg = new List<string>() { TypeTorgLong, TypeTorgShort, TypeTorgLongAndShort };
        #endregion

        #region Типы роботов
        /// <summary>
        /// Робот который совершает сделки самостоятельно
        /// </summary>
        public static string TypeRobotRobot = "Робот";

        /// <summary>
        /// Робот явлляещся советником , т.е. все торговый сигналы торговой панелью помечяются как Копируемые для записи 
        /// </summary>
        public static string TypeRobotRobotSovetnic = "Робот-Советник ";

        /// <summary>
        /// Советник - трейдер выполняет сделки со всех добавленных скриптов, которые явлются роботами-советниками
        /// </summary>
        public static string TypeRobotSovetnic = "Советник";

        /// <summary>
        /// Запуск обновленного существующего скрипта их эдитора скриптов
        /// </summary>
        public static string TypeRobotTest = "Тестовый";

        /// <summary>
        /// Режим отладки - запускается при нажатии кнопок в окне редактора скриптов
        /// </summary>
        public static string TypeRobotDebug = "Отладка";

        /// <summary>
        /// Built from three of the robot-kind fields above, in the order Sovetnic, RobotSovetnic,
        /// Robot. An index into this list follows that order.
        /// </summary>
        public static List<string> TypeRobot = new List<string>() { TypeRobotSovetnic, TypeRobotRobotSovetnic, TypeRobotRobot };
        #endregion


        #region Типы расчета размера позиции в рублях все типы для файла Settings DO NOT TOUCH!!!
        //------------------ главная стратегия -----------
        public static string TypeCalculationTrader = "Трейдер";
        /// <summary>
        /// Position-sizing sources. The list below is built from Trader, FixSumm and FromScript
        /// only, in that order.
        /// </summary>
        public static string TypeCalculationFromEnterMoney = "Торговая панель";
        public static string TypeCalculationFixSumm = "Фиксированная сумма";
        public static string TypeCalculationFromFromScript = "Со скрипта";
        public static List<string> TypeCalculationList = new List<string>() { TypeCalculationTrader, TypeCalculationFixSumm, TypeCalculationFromFromScript };
        //------------------ стопы и слипежи -----------
        public static string StopsTypePriceStrartCalculationMiddle = "Средняя цена";
        /// <summary>
        /// Two lists share these fields. The first holds signal and average price; the second adds
        /// the entry price as a third item.
        /// </summary>
        public static string StopsTypePriceStrartCalculationSignal = "Цена сигнала";
        public static string StopsTypePriceStrartCalculationTrade = "Цена входа в позу";
        public static List<string> StopsTypePriceStrartCalculationList = new List<string>() { StopsTypePriceStrartCalculationSignal , StopsTypePriceStrartCalculationMiddle };
        public static List<string> StopsTypePriceStrartCalculationList2 = new List<string>() { StopsTypePriceStrartCalculationSignal, StopsTypePriceStrartCalculationMiddle, StopsTypePriceStrartCalculationTrade };

        /// <summary>
        /// Stop distance units. The list puts points before percent.
        /// </summary>
        public static string StopsTypePricePercent = "Проценты";
        public static string StopsTypePricePoint = "Пункты";
        public static List<string> StopsTypePriceList = new List<string>() { StopsTypePricePoint, StopsTypePricePercent };
        //------------------ комиссия -----------
        public static string ComisTypePricePercent = "Проценты";
        public static string ComisTypePriceMoney = "Деньги";
        public static List<string> ComisTypePriceList = new List<string>() { ComisTypePriceMoney, ComisTypePricePercent };
        public static string TypeSumPercent = "Проценты";
        public static string TypeSumCurrency = "Рубли";
        public static List<string> TypePercentsOrCurrencyList = new List<string>() { TypeSumCurrency, TypeSumPercent };
        //------------------ /настроки лицензии -----------
        public static string TypeLicenseDemo = "Demo";
        /// <summary>
        /// License source kinds, demo or file.
        /// </summary>
        public static string TypeLicenseLicense = "File";

        // тарифы
        public static string TypeLicenseTarifFree = "Free";
        /// <summary>
        /// Tariff names. The Advanced variants are separate strings, so comparing with "Standart"
        /// or "Pro" does not match them.
        /// </summary>
        public static string TypeLicenseTarifLite = "Lite";
        public static string TypeLicenseTarifStandart = "Standart";
        public static string TypeLicenseTarifPro = "Pro";
        public static string TypeLicenseTarifStandartFull = "Standart Advanced";
        public static string TypeLicenseTarifProFull = "Pro Advanced";
        public static string TypeLicenseTarifCurrent = "";
        //------------------ открытие позиции -----------
        public static string TypeOpenPosIsReal = "Real";
        /// <summary>
        /// Whether a position opens as real, virtual or both, as text compared by value.
        /// </summary>
        public static string TypeOpenPosIsVirtual = "Virtual";
        public static string TypeOpenPosIsRealAndVirtual = "Real & Virtual";
        //------------------ открытие позиции -----------
        public static string TypeSizeShareFixShare = "Фиксированное количество акций";
        /// <summary>
        /// Position-size methods. The list orders them fixed shares, fixed sum, percent of deposit,
        /// from script.
        /// </summary>
        public static string TypeSizeSharePercentFromDeposit = "Размер позиции в % от депозита";
        public static string TypeSizeShareFromScript = "Позиция из скрипта";
        public static string TypeSizeShareFixSum = "Фиксированная сумма позиции";

        public static List<string> TypeSizeShare = new List<string>() { TypeSizeShareFixShare, TypeSizeShareFixSum, TypeSizeSharePercentFromDeposit, TypeSizeShareFromScript };
        //------------------ тип команды транзакции -----------
        public static string TypeRequestForTransactionOrder = "Новый ордер";
        /// <summary>
        /// Transaction request kinds as display text. Code that branches on a request kind compares
        /// against these fields.
        /// </summary>
        public static string TypeRequestForTransactionKillOrder = "Снять ордер";
        public static string TypeRequestForTransactionStopLimit = "Новая стоп-заявка";
        public static string TypeRequestForTransactionTrallingProfit = "Новый трейлинг-профит";
        public static string TypeRequestForTransactionStopLimitAndtralling = "Новые дополнительные заявки";
        public static string TypeRequestForTransactionKillStopOrder = "Снять стоп-заявку";
        public static string TypeRequestForTransactionLinkedOrder = "Новые дополнительные заявки";
        public static string TypeRequestForTransactionMoveOrder = "Перевести лимитированный ордер";
        public static string TypeRequestForTransactionStopOrderWithOtherElement = "Перевести стоп-заявку+доп. элементы";
        //-------------------тип команды выставление ордера-----------------------
        public static string OrderLimit = "Лимитированный";
        /// <summary>
        /// Order kinds. The list puts the market order first.
        /// </summary>
        public static string OrderMarket = "По рынку";
        public static List<string> TypeOrdersOpenClose = new List<string>() { OrderMarket, OrderLimit };
        /// <summary>
        /// Тип заявки транзакции (ParamOfTransactionModel.IsMarketOrder)
        /// </summary>
        public static string Market = OrderMarket;
        /// <summary>
        /// Market and Limit copy the references held by OrderMarket and OrderLimit while the type
        /// initializes. Reassigning OrderMarket later leaves Market holding the old text.
        /// </summary>
        public static string Limit = OrderLimit;
        //-------------------тип команды выставление ордера-----------------------
        public static string OrderRemoveTypePricePercent = "Проценты";
        /// <summary>
        /// Order removal distance units. The list puts points before percent.
        /// </summary>
        public static string OrderRemoveTypePricePoint = "Пункты";
        public static List<string> OrderRemoveTypePriceList = new List<string>() { OrderRemoveTypePricePoint , OrderRemoveTypePricePercent };
        //-------------------врен сделки-----------------------
        public static string OpenPos = "Открытие";
        /// <summary>
        /// Texts marking whether a deal opens or closes a position.
        /// </summary>
        public static string ClosePos = "Закрытие";
        //-------------------тип цены для перемещения -----------------------
        public static string TypePriceForMoveLastPrice = "Цена Last";
        public static string TypePriceForMoveBidForBuyOfferForSell = "Цена bid/для покупки и ask/для продажи";
        public static string TypePriceForMoveBidForSellOfferForBuy = "Цена ask/для покупки и bid/для продажи";
        public static string TypePriceForMovePriceLastOrder = "Цена последнего ордера";
        public static List<string> TypePriceForMove = new List<string> { TypePriceForMovePriceLastOrder, TypePriceForMoveLastPrice, TypePriceForMoveBidForSellOfferForBuy, TypePriceForMoveBidForBuyOfferForSell };
        //-------------------расчет размера позиции у портфеля-----------------------
        public static string PortfelTypeSourceFixSumm = "Фиксированная сумма";
        /// <summary>
        /// Ways a portfolio gets the sum it sizes positions from. The list is built from the fixed
        /// sum, entry deposit and current deposit fields, in that order.
        /// </summary>
        public static string PortfelTypeSourceOfSumEnterMomey = "Размер депозита при включении портфеля";
        public static string PortfelTypeSourceOfSumCurrentMomey = "Текущий размер депозита";
        public static string PortfelTypeSourceOfSumPortfel= "Размер позиции максимально доступный на рынке";
        public static List<string> PortfelTypeSourceOfSumList = new List<string>() { PortfelTypeSourceFixSumm, PortfelTypeSourceOfSumEnterMomey, PortfelTypeSourceOfSumCurrentMomey };
        //-------------------тип графика-----------------------
        public static string GrafikTypeCandle = "Свечи";
        /// <summary>
        /// Chart kinds as display text. The list holds bars and candles, with bars first.
        /// </summary>
        public static string GrafikTypeBar = "Бары";
        public static string GrafikTypeLine = "Таблица";
        public static List<string> GrafikTypeLineList = new List<string>() { GrafikTypeBar, GrafikTypeCandle };
        //------------------------ вкладки таблиц главного окна
        public static string MainTableOrder = "Заявки";
        /// <summary>
        /// Tab titles for the main window tables, matched by exact text.
        /// </summary>
        public static string MainTableDeal= "Сделки";
        public static string MainTableStopOrder= "Стоп-заявки";
        public static string MainTablePositionMmvb= "Депозит";
        public static string MainTableFortsPosition= "Срочный рынок";
        public static string MainTableLimitMoneyShares= "Вложено в акции";
        public static string MainTableLimitMoneyFutures= "Вложено в фьючерсы";
        public static string MainTableTtp= "ТТП";
        public static string MainTableHistory = "История";
        public static string MainTableAllTrades = "Лента обезличенных сделок";
        public static string MainTableOption = "Опционы";
        public static string MainTableGlasses = "Биржевой стакан";
        //------------------ типы параметров отчета статистики-----------
        public static string StatisticPeriod = "Период";
        /// <summary>
        /// Row captions for the statistics report. Each caption is a plain label.
        /// </summary>
        public static string StatisticInitCapital = "Начальный капитал";
        public static string StatisticEndCapital = "Конечный капитал";
        public static string StatisticYearPercents = "Годовых %";
        public static string StatisticSumMfe = "Сумма MFE";
        public static string StatisticSumMae = "Сумма MAE";
        public static string StatisticMonthPercents = "Сумма в месяц %";
        public static string StatisticNetProfitLoss = "Чистая прибыль/убыток";
        public static string StatisticNetProfitLossPercnets = "Чистая прибыль/убыток %";
        public static string StatisticTotalComission = "Всего комиссий";
        public static string StatisticTotalSlippage = "Всего проскальзывания";
        public static string StatisticTotalRepo = "Всего оплачено репо";
        public static string StatisticCountDeals = "Количество сделок";
        public static string StatisticAvgProfitLoss = "Средняя прибыль/убыток";
        public static string StatisticAvgProfitLossPercents = "Средняя прибыль/убыток %";
        public static string StatisticProfitDeals = "Прибыльных сделок";
        public static string StatisticProfitDealsPercents = "Прибыльных сделок %";
        public static string StatisticGrossProfit = "Валовая прибыль";
        public static string StatisticAvgProfit = "Средняя прибыль";
        public static string StatisticAvgProftPercents = "Средняя прибыль %";
        public static string StatisticMaxProfitStreak = "Максимальная серия прибылей";
        public static string StatisticLossDeals = "Убыточных сделок";
        public static string StatisticLossDealsPercents = "Убыточных сделок %";
        public static string StatisticGrossLoss = "Валовый убыток";
        public static string StatisticAvgLoss = "Средний убыток";
        public static string StatisticAvgLossPercents = "Средний убыток %";
        public static string StatisticMaxLossStreak = "Максимальная серия убытков";
        public static string StatisticMaxDd = "Максимальный Drawdown";
        public static string StatisticMaxDdPercents = "Максимальный Drawdown %";
        public static string StatisticMaxDdDate = "Дата начала Max Drawdown";
        public static string StatisticProfitFactor = "Profit Factor";
        public static string StatisticFactorRestoration = "Фактор восстановления";
        public static string StatisticKoefWinning = "Коэфф. выигрыша";
        public static string StatisticKoefSharp = "Коэфф. Шарпа";
        public static string StatisticKoefSartino = "Коэффициент Сортино";
        //------------------ Cписок вторичных модулей на сартледже
        public static string ModulNameCopyDeals = "Снятие дополнительных копий";
        public static string ModulNameSetResetPosition = "Открытие позиции в рынок";
        public static string ModulNameAutoStop = "Установка стоп-заявок по сделкам";
        public static string ModulNameGridOrders = "Торговля сеткой ордеров";
        public static string ModulNameRiskManager = "Ограничение риска";
        public static string ModulNameArbitrage = "Торговля на арбитраже";
        public static string ModulNameLevelCandle = "Вход на бое свечи";
    

        //------------------ Coообщения об ошибках
        public static string ErrorTransactionMaxTransactionPerSecond = "Отправлено >= 10 транзакций в секунду !!!\r\nБиржа MICEX накладывает технические ограничения на количество транзакций, которые может отправить клиент на сервер за 1 секунду.\r\nЕсли клиент превышает лимит в 10 транзакций в секунду – его запросы начинают автоматически игнорироваться сервером.\r\nСнижения траффика можно добиться подпиской на ConsolidatedOrdersLog о потоке транзакций и анализируя их перед выставлением ордера.";
        // Типы рискованных действий в настрйках контейнера
        public static string TypeRiskActionNotUse = "Не определено";
        /// <summary>
        /// Risk actions for container settings. The list keeps the declaration order, starting with
        /// the not-set choice, so index 0 means no action.
        /// </summary>
        public static string TypeRiskActionStopEndDay = "Остановка до след. сессии";
        public static string TypeRiskActionCloseAndStopEndDay = "Закрытие и остановка до следс. сессии";
        public static string TypeRiskActionCloseAndStop = "Закрытие и остановка раб";

        public static List<string> TypeRiskActionRisk = new List<string>() { TypeRiskActionNotUse, TypeRiskActionStopEndDay, TypeRiskActionCloseAndStopEndDay, TypeRiskActionCloseAndStop };

        #region Имена параметров роботов копирования сделок и выставления позиции
        /// <summary>
        /// These six names are const, so they can serve as case labels in switch statements and as
        /// attribute arguments. Their values are built into the code that uses them, so other
        /// assemblies must be rebuilt to see a change.
        /// </summary>
        public const string SubClientCode = "Доп.Клиент код";
        public const string SubAccount = "Доп.Субаккаунт";
        public const string IsLotSizeMasterClientCode = "Тип инструментов мастер счета";
        public const string IsLotSizeSubClientCode = "Тип инструметов субсчета";
        public const string IsCopyDealsWithOutDetectedClose = "Копировать сделки без обнаружения закрывающей сделкиже";
        public const string TypeCopy = "Тип копирования";
        /// <summary>
        /// From here on the parameter names are static fields whose text equals the field name.
        /// Unlike the const names above, they cannot be used as switch case labels.
        /// </summary>
        public static string LotSizeCopyLite = "LotSizeCopyLite";
        public static string TargetPosition = "TargetPosition";
        public static string UpRange = "UpRange";
        public static string DownRange = "DownRange";
        public static string SendOrderTimeout = "SendOrderTimeout";
        public static string MaxQuantityOrder = "MaxQuantityOrder";
        public static string IsFirstInGlass = "IsFirstInGlass";
        public static string IsSizeLot = "IsSizeLot";
        #endregion

        #region Доступна ли в функция в конфигурации тарифного плана

        #region стратегии

        #region контейнер

        /// <summary>
        /// Feature keys for tariff checks. Each key's text equals its field name.
        /// </summary>
        public static string ControlEnableRiskAndTime = "ControlEnableRiskAndTime";
        public static string ControlEnableRealStatistic = "ControlEnableRealStatistic";
        public static string ControlEnablePostActiveOrders = "ControlEnablePostActiveOrders";

        #endregion

        #region портфель

        /// <summary>
        /// More feature keys, written the same way as the container keys above, with text equal to
        /// the field name.
        /// </summary>
        public static string ControlEnableUseContainer = "ControlEnableUseContainer";
        public static string ControlEnableAnalize = "ControlEnableAnalize";
        public static string ControlEnableStepTesting = "ControlEnableStepTesting";
        public static string ControlEnableCreateContainer = "ControlEnableCreateContainer";
        public static string ControlEnableUsePortfel = "ControlEnableUsePortfel";
        public static string ControlEnableTypeTerminal = "ControlEnableTypeTerminal";
        public static string ControlEnableSaveToDb = "ControlEnableSaveToDb";

        #endregion

        #endregion

        #endregion
        #endregion
        #region определения __DeepClone__

        /// <summary>
        /// NoInlining keeps this method as its own call frame instead of letting the JIT copy its
        /// body into callers. obj must not be null, because obj.GetType() is called on it. The
        /// runtime type must be usable by XmlSerializer: public, with a parameterless constructor.
        /// Only public read/write fields and properties survive the copy, and the result is a new
        /// object of that same runtime type, returned as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static object DeepClone(object obj)
        {
            // копия через XmlSerializer, которым сохраняются роботы и модели
            var serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());
            // The memory stream lives only for this call. The using block releases it after the
            // copy is read back.
            using (var stream = new MemoryStream())
            {
                // Writes the whole object graph as XML. If the graph contains a reference cycle,
                // XmlSerializer throws here.
                serializer.Serialize(stream, obj);
                // Serialize leaves the stream position at the end. Without rewinding, Deserialize
                // would start at the end, find no XML and throw.
                stream.Position = 0;
                // Reads the XML back into a fresh instance. Objects that appeared twice in the
                // source graph come back as separate copies.
                return serializer.Deserialize(stream);
            }
        }
        #endregion
        #region определения __ConvertToDoubleMy__

        /// <summary>
        /// Parses with the invariant culture after turning each comma into a point, so "1,5"
        /// becomes "1.5" and returns 1.5. A null argument becomes an empty string.
        /// NumberStyles.Float allows a sign, surrounding spaces and an exponent, so " -2,5e3 "
        /// returns -2500. A text with both separators, such as "1,234.5", becomes "1.234.5" and
        /// fails to parse.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double ConvertToDoubleMy(string tmp)
        {
            // разделитель дробной части - точка или запятая; нечисло дает 0
            double.TryParse((tmp ?? "").Replace(',', '.'), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var result);
            // When parsing fails, TryParse has already set result to 0, so the caller cannot tell
            // a bad text from a real zero.
            return result;
        }
        #endregion
        #region определения __GetTime__

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTime(string time)
        {
            return null;
        }

        #endregion
        #region определения __GetValueScale__
        /// <summary>
        /// округляем цену по шагу цены инструмента
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetValueScale(DralaTec.Data.FinInfoInstrument sec, double price)
        {
            // sec and its Security must not be null, or reading MinStep throws.
            var step = sec.Security.MinStep;
            // A zero or negative step cannot define a price grid, so the price is returned
            // unchanged. A NaN step fails this test and goes on to produce NaN.
            if (step <= 0) return price;
            // Divides by the step, rounds to the nearest whole count with Math.Round's default
            // to-even midpoint rule, then multiplies back. With step 0.5, price 10.25 gives 20.5,
            // which rounds to 20, so the result is 10.0; price 10.75 gives 21.5, which rounds to
            // 22, so the result is 11.0. The outer Math.Round to RoundTo digits trims binary error
            // left by the multiplication. That digit count must lie from 0 to 15, or Math.Round
            // throws ArgumentOutOfRangeException.
            return Math.Round(Math.Round(price / step) * step, BelbeNor.Config.CfgBelbeNor.RoundTo);
        }
        #endregion
        #region определения __GetValueScaleFloor__
        /// <summary>
        /// округляем цену в меньшую сторону по шагу цены инструмента
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetValueScaleFloor(DralaTec.Data.FinInfoInstrument sec, double price)
        {
            return 0;
        }
        #endregion
        #region определения __GetValueScaleCeiling__
        /// <summary>
        /// округляем цену в большую сторону по шагу цены инструмента
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetValueScaleCeiling(DralaTec.Data.FinInfoInstrument sec, double price)
        {
            return 0;
        }
        #endregion
        #region определения __GetValueScaleAccuracy__
        /// <summary>
        /// округляем цену по точности цены инструмента
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetValueScaleAccuracy(DralaTec.Data.FinInfoInstrument sec, double price)
        {
            return 0;
        }
        #endregion
        #region определения __GetFullCost__

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetFullCost(DralaTec.Data.FinInfoInstrument sec, double price)
        {
            return 0;
        }
        #endregion
        #region определения __IsOpenWindow__
        /// <summary>
        /// проверка открыто ли окно по имени
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsOpenWindow(string nameWindow)
        {
            return true;
        }
        #endregion

        #region определения __GetStatusNotEnableControlOnLicense__

        /// <summary>
        /// получить статус по включению или выключению контрола
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetStatusNotEnableControlOnLicense(string control)
        {
            return true;
        }
        #endregion
    }
}
