/*
 * Holds one trading robot's settings, run state, tables and script objects, and is written to XML
 * with runtime-only members marked XmlIgnore. Tables change through AddLog, Clear and the Raise_
 * methods, which bring the Count* counters up to date before forwarding to the matching event.
 * Raise_AddTradesOpen first runs SetPositionsFromTradeList, so any open trade without a position
 * already has one in FinInfoBaseInstruments when subscribers are called. Only IsRun and
 * CurPosition raise change notifications; every other property is a plain auto-property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using DralaTec.Data;
using DralaTec.Indicators;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Portfels;
using DralaTec.Model.Statistics;
using DralaTec.ScanerModel;

namespace DralaTec.Model
{
    /// <summary>
    /// Режим, в котором работает робот
    /// </summary>
    public enum RobotStates
    {
        Realtime,
        Testing,
    }

    /// <summary>
    /// Внутренние блоки робота, которые можно включить в форме
    /// </summary>
    public enum TypeRobotBlock
    {
        DefaultSTW,
        DefaultSettingRiskSingl,
        DefaultSettingStopMarket,
    }

    /// <summary>
    /// Счет, к которому относится значение параметра робота
    /// </summary>
    public class AccountType
    {
    }

    /// <summary>
    /// Pairs a form block type with an on/off flag.
    /// </summary>
    public class RobotBlockModel
    {
        public TypeRobotBlock TypeBlock { get; set; }
        public bool IsActive { get; set; }
    }

    public class RobotBlockSettingModel
    {
        /// <summary>
        /// Starts empty; nothing here stops the same TypeBlock from being listed twice.
        /// </summary>
        public List<RobotBlockModel> Block { get; set; } = new List<RobotBlockModel>();
    }

    /// <summary>
    /// Модель робота: его настройки, состояние, таблицы и скрипт, который он исполняет.
    /// Сохраняется модулями через XmlSerializer (List&lt;BaseRobotModel&gt;).
    /// </summary>
    public class BaseRobotModel : ViewModelBase
    {
        public delegate void AddTradesOpen(List<TradesOpen> trades);
        public delegate void AddNewDeal(IStatisticDeal deal);
        public delegate void LogHandler(PersonalLog log);
        public delegate void UpdateTableInfo();

        /// <summary>
        /// These events can only be invoked inside this class, which does so only through the
        /// Raise_ methods below.
        /// </summary>
        public event AddTradesOpen OnAddTradesOpen;
        public event AddNewDeal OnAddNewDeal;
        public event LogHandler OnAddPersonalLog;
        public event LogHandler OnAddCommonLog;
        public event UpdateTableInfo OnUpdateTableInfoAftePreTradeEmulation;

        /// <summary>
        /// Backing fields for IsRun and CurPosition, the two properties that notify a bound view
        /// when set.
        /// </summary>
        private bool _isRun;
        private double _curPosition;

        #region Настройки
        public Guid GuidRobotItem { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Код робота (папка его стратегии), заголовок и путь к сборке или файлу стратегии робота
        /// </summary>
        public string Code { get; set; }
        public string Title { get; set; }
        public string PathDll { get; set; }
        /// <summary>
        /// Робот, от которого создан этот, его значок, площадка (код, имя) и значения счетов параметров
        /// </summary>
        [XmlIgnore]
        public BaseRobotModel Parent { get; set; }
        public string Image { get; set; }
        [XmlIgnore]
        public Tuple<string, string> Board { get; set; }
        [XmlIgnore]
        public List<AccountType> ParamsMeaning { get; set; } = new List<AccountType>();
        public string NameScript { get; set; }
        public string TypeRobot { get; set; }
        public string Account { get; set; }
        public string ClientCode { get; set; }
        public string ExceptionJob { get; set; }
        public string Instrument { get; set; }
        public string TypeClassCode { get; set; }
        public string TypeMarket { get; set; }
        public string TypeTorg { get; set; }
        public string Tag { get; set; }
        public string PortfelName { get; set; }
        public int Timeframe { get; set; }
        public string TypeTimeframe { get; set; }
        public int TimeframeCompressFrom { get; set; }
        public string TypeTimeframeCompressFrom { get; set; }
        public bool IsUseCompressFromForm { get; set; }
        public bool IsUseDecompressCandleForTrade { get; set; }
        public bool IsNotCalculationScript { get; set; }
        public bool IsOnePretradeEmulation { get; set; }
        public bool IsCheckLogicInModul { get; set; }
        public bool IsManySymbols { get; set; }
        public bool IsDemka { get; set; }
        public bool IsLicens { get; set; }
        public List<ParamOptimization> ParamOptimizationsRobot { get; set; } = new List<ParamOptimization>();
        public OrderOpenCloseTypeModel OrderOpenCloseType { get; set; } = new OrderOpenCloseTypeModel();
        public StopOrdersForRobotModel StopOrdersForRobot { get; set; } = new StopOrdersForRobotModel();
        public RiskRobotModel RiskRobotModel { get; set; } = new RiskRobotModel();
        public TimeTradeModel TimeTradeModel { get; set; } = new TimeTradeModel();
        public PositionSizeModel PosSize { get; set; } = new PositionSizeModel();
        [XmlIgnore]
        public PortfelMoneyModel PortfelMoney { get; set; }
        [XmlIgnore]
        public RobotBlockSettingModel BlockSetting { get; set; } = new RobotBlockSettingModel();
        [XmlIgnore]
        public List<AbstractIndicators> IndicatorsRobot { get; set; } = new List<AbstractIndicators>();

        /// <summary>
        /// Тот же объект, что RiskRobotModel (и ниже Statistic - StatisticRobot): в файл он пишется один раз,
        /// иначе при чтении его списки заполнялись бы дважды
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public RiskRobotModel RiskRobot
        {
            get { return RiskRobotModel; }
            set { RiskRobotModel = value; }
        }
        #endregion

        #region Состояние
        public bool IsRun
        {
            get { return _isRun; }
            set { _isRun = value; OnPropertyChanged(); }
        }

        public bool Check { get; set; }
        public bool IsStoprobot { get; set; }

        /// <summary>
        /// Скрипт остановил робота: робот помечается остановленным, сообщение - в Message
        /// </summary>
        public void InvokeOnStop(string message)
        {
            // IsRun is left as it is, so no change notification is raised here.
            IsStoprobot = true;
            Message = message;
        }
        public bool IsAutomatStop { get; set; }
        public bool IsClearData { get; set; }
        public bool IsDelTradeOpenFromTradeList { get; set; }
        public bool IsAcceptNewParamScript { get; set; }
        public bool IsCompressComplete { get; set; }
        /// <summary>
        /// A new robot starts with this flag set to true.
        /// </summary>
        public bool FirstInitialization { get; set; } = true;
        public bool IsHistoryLoad { get; set; }
        public bool IsInStorage { get; set; }
        public bool IsSubscibeQuote { get; set; }
        public bool IsTickLoad { get; set; }
        public bool IsError { get; set; }
        public string Message { get; set; }
        public int IndexBar { get; set; }
        [XmlIgnore]
        public RobotStates Status { get; set; }
        [XmlIgnore]
        public List<DateTime> ListSynchDataSeries { get; set; } = new List<DateTime>();

        public double CurPosition
        {
            get { return _curPosition; }
            set { _curPosition = value; OnPropertyChanged(); }
        }
        #endregion

        #region Таблицы
        public List<TradesOpen> TradeList { get; set; } = new List<TradesOpen>();
        public List<PersonalLog> PersonalLogs { get; set; } = new List<PersonalLog>();
        public List<PersonalLog> CommonLogs { get; set; } = new List<PersonalLog>();
        public int CountTradeList { get; set; }
        public int CountPersonalLogs { get; set; }
        public int CountCommonLogs { get; set; }
        public int CountDeals { get; set; }
        [XmlIgnore]
        public Statistic StatisticRobot { get; set; } = new Statistic { TradeDealsList = new List<IStatisticDeal>() };
        /// <summary>
        /// Отчёт по закрытым сделкам робота
        /// </summary>
        [XmlIgnore]
        public RobotReport Report => new RobotReport(StatisticRobot?.TradeDealsList);
        [XmlIgnore, IgnoreDataMember]
        public Statistic Statistic
        {
            get { return StatisticRobot; }
            set { StatisticRobot = value; }
        }
        [XmlIgnore]
        public StatisticDayModel StatisticDay { get; set; } = new StatisticDayModel();
        [XmlIgnore]
        public TableDataModulModel TableDataForModul { get; set; } = new TableDataModulModel();
        [XmlIgnore]
        public FinInfoCollection FinInfoBaseInstruments { get; set; } = new FinInfoCollection();
        [XmlIgnore]
        public List<RowTableScaner> RobotDynamicTable { get; set; } = new List<RowTableScaner>();
        [XmlIgnore]
        public List<TmpValue> TmpCol { get; set; } = new List<TmpValue>();
        #endregion

        #region Скрипт
        [XmlIgnore]
        public Script ScriptRobot { get; set; }
        [XmlIgnore]
        public BaseEventScript EventBaseScript { get; set; } = new BaseEventScript();
        #endregion

        #region События
        public void Raise_AddTradesOpen(List<TradesOpen> trades)
        {
            // Positions are built before the count and the event, so subscribers already find a
            // position for each new trade.
            SetPositionsFromTradeList();
            CountTradeList = TradeList.Count;
            OnAddTradesOpen?.Invoke(trades);
        }

        /// <summary>
        /// Сделка без позиции в позициях робота (загруженная или выставленная модулем по позиции счета)
        /// получает позицию по своим сделкам: объем и направление - по операциям, цена входа - средняя.
        /// Коннекторы зовут ее и для сделки, сделки которой пришли после загрузки (SetRobotPosition)
        /// </summary>
        public void SetPositionsFromTradeList()
        {
            var positions = FinInfoBaseInstruments.Positions;
            foreach (var trade in TradeList)
            {
                // A trade keeps its position only while that object is still in the robot's
                // positions; if it was removed, the trade gets a new one.
                if (trade.PositionTrade != null && positions.Contains(trade.PositionTrade))
                    continue;
                // Net signed volume: buys add, every other operation subtracts. Example: buy 3 and
                // sell 1 give 2, a long of 2; a single sell of 5 gives -5, a short of 5.
                var qty = trade.Deals.Sum(d => d.OperationDeal == CfgBelbeNor.Buy ? d.QuantityDeal : -d.QuantityDeal);
                // A trade whose deals net to zero, within CfgBelbeNor.MyEpsilon, is treated as
                // flat and gets no position.
                if (Math.Abs(qty) < CfgBelbeNor.MyEpsilon)
                    continue;
                // Entry price is averaged by quantity over all deals, sells included, with
                // quantities taken as given. Example: buy 2 at 100 and buy 1 at 103 give (200 +
                // 103) / 3 = 101; buy 3 at 100 and sell 1 at 110 give (300 + 110) / 4 = 102.5.
                var price = trade.Deals.Sum(d => d.PriceDeal * d.QuantityDeal) / trade.Deals.Sum(d => d.QuantityDeal);
                // Account and ClientCode come from the robot rather than the trade; Pos and
                // QuantityOpen both get the absolute net volume, and exactly one of IsLong and
                // IsShort is true because zero was skipped above.
                var pos = new Position
                {
                    Symbol = trade.Symbol, ClassCode = trade.ClassCode, Account = Account, ClientCode = ClientCode,
                    IsLong = qty > 0, IsShort = qty < 0, IsReal = true, Pos = Math.Abs(qty), QuantityOpen = Math.Abs(qty),
                    EntryPrice = price, EntryTime = trade.OpenTradeModel.Date, EntryNameSignal = trade.OpenTradeModel.Tag,
                    Statistic = new StatisticDeals { Symbol = trade.Symbol, IsLong = qty > 0, Quantity = Math.Abs(qty), PriceEnter = price, RealPriceEnter = price },
                };
                // Binding the position to the trade makes later calls skip this trade while the
                // position stays in the list.
                trade.PositionTrade = pos;
                positions.Add(pos);
            }
        }

        public void Raise_AddNewDeal(IStatisticDeal deal)
        {
            // The deal is not added to the list here; the count is the list as it stands, or 0
            // when the statistic or its list is null.
            CountDeals = StatisticRobot?.TradeDealsList?.Count ?? 0;
            OnAddNewDeal?.Invoke(deal);
        }

        public void Raise_OnAddPersonalLog(PersonalLog log)
        {
            OnAddPersonalLog?.Invoke(log);
        }

        public void Raise_AddCommonLog(PersonalLog log)
        {
            OnAddCommonLog?.Invoke(log);
        }

        public void Raise_UpdateTableInfoAftePreTradeEmulation()
        {
            OnUpdateTableInfoAftePreTradeEmulation?.Invoke();
        }
        #endregion

        /// <summary>
        /// Запись в лог робота: сообщение попадает первым в личный лог и в общий лог
        /// </summary>
        public PersonalLog AddLog(string message, DateTime time, int bar = 0)
        {
            // NumberMessage is the count before the insert plus one, so numbers grow 1, 2, 3 while
            // the newest entry sits at index 0.
            var log = new PersonalLog
            {
                ClientCode = ClientCode,
                DateTimeMessage = time,
                NameStatetgy = NameScript,
                NameRobot = Name,
                NumberMessage = PersonalLogs.Count + 1,
                Message = message,
                Bar = bar,
            };
            // The same log object goes into both lists, so a change to one entry shows in both.
            PersonalLogs.Insert(0, log);
            CommonLogs.Insert(0, log);
            // Counters are updated before the events fire, so handlers read the new sizes.
            CountPersonalLogs = PersonalLogs.Count;
            CountCommonLogs = CommonLogs.Count;
            Raise_OnAddPersonalLog(log);
            Raise_AddCommonLog(log);
            return log;
        }

        /// <summary>
        /// Очистка таблиц робота: сделки, позиции, статистика
        /// </summary>
        public void Clear()
        {
            // Personal and common logs and their counters are kept; only trades, positions and
            // statistics are reset.
            TradeList.Clear();
            FinInfoBaseInstruments.Positions?.Clear();
            StatisticRobot?.TradeDealsList?.Clear();
            StatisticDay?.ClearStatistic();
            // Going through the property raises a change notification for the position.
            CurPosition = 0;
            CountTradeList = 0;
            CountDeals = 0;
        }
    }
}
