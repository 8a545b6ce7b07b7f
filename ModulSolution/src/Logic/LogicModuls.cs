using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Adapter;
using Adapter.Config;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Table;
using BelbeNor.CommonSettings;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Data;
using DralaTec.Indicators;
using DralaTec.Logic;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using ModulSolution.Model;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Роботы стратегий и модулей в работе: команды скрипта робота уходят в терминал робота,
    /// изменения таблиц терминала запускают логику запущенных роботов этого терминала.
    /// </summary>
    public class LogicModuls
    {
        /// <summary>
        /// Лог загрузки и работы модулей
        /// </summary>
        public static List<string> _logModulList = new List<string>();

        private readonly HashSet<AbstractTerminal> _terminals = new HashSet<AbstractTerminal>();

        private bool _isExecuteRobots;

        private readonly DralaTec.Logic.Test.LogikStatisticDay _logikStatisticDay = new DralaTec.Logic.Test.LogikStatisticDay();

        public LogicModuls()
        {
        }

        public LogicModuls(AllTerminals allTerminals, Dispatcher dispatcher = null)
        {
            AllTerminals = allTerminals;
            MainDispatcher = dispatcher;
        }

        public AllTerminals AllTerminals { get; set; }

        public Dispatcher MainDispatcher { get; set; }

        /// <summary>
        /// Роботы, логику которых исполняет модуль, и запущенные роботы стратегий
        /// </summary>
        public ObservableCollection<BaseRobotModel> BaseRobotModelList { get; set; } = new ObservableCollection<BaseRobotModel>();

        /// <summary>
        /// Строки списка роботов модулей
        /// </summary>
        public ObservableCollection<RobotsItem> ListRobots { get; set; } = new ObservableCollection<RobotsItem>();

        /// <summary>
        /// Настройки инструментов панелей модулей
        /// </summary>
        public ScanerSettings Scaner
        {
            get { return new ScanerSettings(ListRobots); }
        }

        /// <summary>
        /// Главные настройки программы
        /// </summary>
        public MainSettingsModel MainSettingProp
        {
            get { return AllTerminals?.MainSettings; }
        }

        #region ToTestRobot
        public delegate void ToTestRobot(StratetgyItem stratetgy, BaseRobotModel brm);
        public event ToTestRobot OnToTestRobot;

        /// <summary>
        /// Открыть тест робота стратегии
        /// </summary>
        public void Raise_ToTestRobot(StratetgyItem stratetgy, BaseRobotModel brm)
        {
            OnToTestRobot?.Invoke(stratetgy, brm);
        }
        #endregion

        /// <summary>
        /// Подключить робота к логике модуля: логика торгует от имени робота, его команды уходят
        /// в терминал робота, логика исполняется при изменении таблиц этого терминала
        /// </summary>
        public void AddEvenForModuls(BaseRobotModel brm, StratetgyItem stratetgy, ModulScriptModel logic)
        {
            logic.RobotModel = brm;
            brm.ScriptRobot = logic;
            SetParamsModul(brm, logic);
            AddEvent(brm);
            if (!BaseRobotModelList.Contains(brm))
                BaseRobotModelList.Add(brm);
        }

        /// <summary>
        /// Параметры логики - параметры робота: сохраненный у робота параметр с тем же именем
        /// заменяет параметр логики, недостающий берется из логики
        /// </summary>
        internal static void SetParamsModul(BaseRobotModel brm, ModulScriptModel logic)
        {
            // параметр логики может стоять и в поле типа object
            foreach (var field in logic.GetType().GetFields().Where(f => f.GetValue(logic) is ParamOptimization))
            {
                var param = (ParamOptimization)field.GetValue(logic);
                param.NameVariable = field.Name;
                var saved = brm.ParamOptimizationsRobot.FirstOrDefault(p => p.NameParam == param.NameParam);
                if (saved != null)
                {
                    saved.NameVariable = field.Name;
                    field.SetValue(logic, saved);
                }
                else
                    brm.ParamOptimizationsRobot.Add(param);
            }
        }

        /// <summary>
        /// Данные терминала для логики модуля: инструмент робота, позиция счета по инструменту и
        /// таблицы заявок, сделок и стоп-заявок
        /// </summary>
        private static void SetModulData(BaseRobotModel brm, AbstractTerminal terminal)
        {
            var logic = brm.ScriptRobot;
            var finInfo = logic.FinInfo as FinInfoInstrument ?? new FinInfoInstrument();
            finInfo.Seccode = brm.Instrument;
            finInfo.ClassCode = brm.TypeClassCode;
            finInfo.Security = terminal.GetSecurity(brm.Instrument, brm.TypeClassCode);
            SetGlass(finInfo);
            finInfo.Account = brm.Account;
            finInfo.ClientCode = brm.ClientCode;
            logic.FinInfo = finInfo;
            logic.Tables = new TableDataModel
            {
                PositionShares = terminal.GetTablePositionShares()?.FirstOrDefault(p => p.Symbol == brm.Instrument && p.ClientCode == brm.ClientCode),
                PositionFutures = terminal.GetTablePositionFutures()?.FirstOrDefault(p => p.Symbol == brm.Instrument && p.ClientCode == brm.ClientCode),
                MoneyShares = terminal.GetTableLimitMoneyShares()?.FirstOrDefault(m => m.ClientCode == brm.ClientCode),
                MoneyFutures = terminal.GetTableLimitMoneyFurures()?.FirstOrDefault(m => m.Account == brm.Account)
            };
            var tables = brm.TableDataForModul;
            logic.AllTables = tables;
            tables.Orders = new ObservableCollection<IOrders>(terminal.GetTableOrders() ?? new List<IOrders>());
            tables.Deals = new ObservableCollection<IDeals>(terminal.GetTableDeals() ?? new List<IDeals>());
            tables.Stops = new ObservableCollection<IStop>(terminal.GetTableStopOrders() ?? new List<IStop>());
            tables.Securuties = new ObservableCollection<ISecurity>(terminal.GetTableCurrentParam() ?? new List<ISecurity>());
            tables.PositionShares = new ObservableCollection<IPositionShares>(terminal.GetTablePositionShares() ?? new List<IPositionShares>());
            tables.PositionFutures = new ObservableCollection<IPositionFutures>(terminal.GetTablePositionFutures() ?? new List<IPositionFutures>());
            tables.MoneyShares = new ObservableCollection<IMoneyShares>(terminal.GetTableLimitMoneyShares() ?? new List<IMoneyShares>());
            tables.MoneyFutures = new ObservableCollection<IMoneyFutures>(terminal.GetTableLimitMoneyFurures() ?? new List<IMoneyFutures>());
        }

        /// <summary>
        /// Свечи робота (стратегии и модуля): история терминала загружается один раз, котировки
        /// инструмента - по подписке; последняя цена обновляет текущую свечу таймфрейма робота или
        /// начинает новую, затем по свечам считаются индикаторы скрипта. Номер бара - последняя
        /// закрытая свеча, следующая за ней - текущая: как в тесте на истории, скрипт ставит заявки
        /// на бар после своего
        /// </summary>
        private static void SetCandles(BaseRobotModel brm, AbstractTerminal terminal)
        {
            var script = brm.ScriptRobot;
            var finInfo = brm.FinInfoBaseInstruments.FinInfo;
            var load = !brm.IsHistoryLoad || finInfo.Candles == null;
            if (load)
            {
                script.SetParam(brm);
                finInfo.Seccode = brm.Instrument;
                finInfo.ClassCode = brm.TypeClassCode;
                finInfo.Candles = new CandlesSeries();
                finInfo.TimeFrame = new TimeFrameItem { Period = brm.Timeframe, Type = brm.TypeTimeframe, Symbol = brm.Instrument };
                var history = terminal.GetHistoryData(new AvalibleInstrumentsModel { Symbol = brm.Instrument, SecCode = brm.Instrument, ClassCode = brm.TypeClassCode },
                    brm.Timeframe + brm.TypeTimeframe, finInfo.TimeStartData, finInfo.TimeEndData, 0);
                history?.Candle.ForEach(finInfo.Candles.Add);
                brm.IsHistoryLoad = true;
            }
            // после перезапуска программы (свечей еще нет) подписка делается заново
            SubscribeQuotes(brm, terminal, load);
            var sec = terminal.GetSecurity(brm.Instrument, brm.TypeClassCode);
            // в свечу идет только новая сделка инструмента, не другое изменение таблиц терминала
            if (sec?.LastPrice > 0 && (load || sec.TimeLastChange != finInfo.LasDateTimeCountAdd || sec.LastPrice != finInfo.LastPriceQoutation))
                finInfo.Candles.Add(new CandleModel { DateTime = sec.TimeLastChange, Open = sec.LastPrice, High = sec.LastPrice, Low = sec.LastPrice, Close = sec.LastPrice });
            if (sec != null)
                (finInfo.LasDateTimeCountAdd, finInfo.LastPriceQoutation) = (sec.TimeLastChange, sec.LastPrice);
            finInfo.Security = sec;
            script.FinInfo = finInfo;
            script.Candles = finInfo.Candles;
            CalcIndicators(brm);
            brm.IndexBar = script.IndexBar = finInfo.Candles.Count - 2;
            script.CandleCount = finInfo.Candles.Count;
        }

        /// <summary>
        /// Индикаторы скрипта робота (поля CreateInidicator и CreateIndicator) по свечам скрипта:
        /// индикатор робота с именем поля заменяет индикатор скрипта, недостающий добавляется роботу
        /// </summary>
        internal static void CalcIndicators(BaseRobotModel brm)
        {
            var script = brm.ScriptRobot;
            foreach (var field in script.GetType().GetFields())
            {
                var value = field.GetValue(script);
                var create = value as CreateInidicator;
                var indicator = create?.param ?? (value as CreateIndicator)?.param;
                if (indicator == null)
                    continue;
                var saved = brm.IndicatorsRobot.FirstOrDefault(i => i.NameForControl == field.Name);
                if (saved == null)
                {
                    indicator.NameForControl = field.Name;
                    brm.IndicatorsRobot.Add(saved = indicator);
                }
                if (create != null) create.param = saved;
                else ((CreateIndicator)value).param = saved;
                saved.FinInfo = script.FinInfo;
                saved.RefreshSeries();
                saved.Calculation(saved.CandlesSourceQutation, saved.LinesOut);
            }
        }

        /// <summary>
        /// Стакан инструмента по котировке терминала: продажа по убыванию цены (лучшая - последняя),
        /// покупка по убыванию (лучшая - первая). Объемов уровней таблица инструментов не дает.
        /// </summary>
        private static void SetGlass(FinInfoInstrument finInfo)
        {
            var sec = finInfo.Security;
            finInfo.QuotationsSell = new List<IGlassQuotation>();
            finInfo.QuotationsBuy = new List<IGlassQuotation>();
            if (sec?.Offer > 0)
                finInfo.QuotationsSell.Add(new GlassQuotation { Price = sec.Offer });
            if (sec?.Bid > 0)
                finInfo.QuotationsBuy.Add(new GlassQuotation { Price = sec.Bid });
            finInfo.GlassFull = new ObservableCollection<IGlassQuotation>(finInfo.QuotationsSell.Concat(finInfo.QuotationsBuy));
        }

        /// <summary>
        /// Команды скрипта робота - в терминалы
        /// </summary>
        private void AddEvent(BaseRobotModel brm)
        {
            if (AllTerminals == null)
                return;
            brm.EventBaseScript.OnSomething -= AllTerminals.SendTransaction;
            brm.EventBaseScript.OnSomething += AllTerminals.SendTransaction;
            SubscribeTerminal(AllTerminals.GetTerminal(brm));
            // запущенный робот (и прочитанный при запуске с работающей заявкой) получает исполнения своих заявок
            AllTerminals.UpdateRobot(brm);
        }

        private void SubscribeTerminal(AbstractTerminal terminal)
        {
            if (terminal == null || !_terminals.Add(terminal))
                return;
            terminal.OnChangeTables += ExecuteRobots;
        }

        /// <summary>
        /// Подписка робота на котировки: один раз, again - заново
        /// </summary>
        private static void SubscribeQuotes(BaseRobotModel brm, AbstractTerminal terminal, bool again)
        {
            if (!again && brm.IsSubscibeQuote)
                return;
            terminal.SubScribeTickAndQuote(brm);
            brm.IsSubscibeQuote = true;
        }

        /// <summary>
        /// Логика запущенных роботов терминала
        /// </summary>
        private void ExecuteRobots(AbstractTerminal terminal)
        {
            // Изменения таблиц от заявок, которые выставляет сама логика, ее не перезапускают
            if (_isExecuteRobots)
                return;
            _isExecuteRobots = true;
            // остановленный робот с IsStoprobot еще снимает заявки по команде окна
            foreach (var brm in BaseRobotModelList.Where(r => (r.IsRun || r.IsStoprobot) && r.ScriptRobot != null).ToList())
            {
                if (AllTerminals.GetTerminal(brm) != terminal)
                    continue;
                try
                {
                    // скрипт, которым окно правки заменило скрипт робота (смена инструмента или счета), подключается к роботу и его параметрам
                    if (brm.ScriptRobot is ModulScriptModel replaced && replaced.RobotModel != brm)
                        AddEvenForModuls(brm, null, replaced);
                    // робот модуля с таймфреймом получает его свечи, как робот стратегии, без таймфрейма - котировки своего
                    // инструмента; после перезапуска программы (данных логики еще нет) подписка делается заново
                    if (!(brm.ScriptRobot is ModulScriptModel) || brm.Timeframe > 0)
                        SetCandles(brm, terminal);
                    else
                        SubscribeQuotes(brm, terminal, brm.ScriptRobot.FinInfo == null);
                    // живой робот (модуля и стратегии): время сервера, счет; сигнал, чья сделка держится, не повторяется
                    brm.ScriptRobot.Service = new ServicePropertiesModel { ServerTime = terminal.GetServerTime(), Account = brm.Account, ClientCode = brm.ClientCode, IsRealAction = true };
                    // статистика дня по сделкам робота - до его логики и правил риск-менеджера
                    _logikStatisticDay.Execute(brm);
                    if (brm.ScriptRobot is ModulScriptModel)
                        SetModulData(brm, terminal);
                    brm.ScriptRobot.SetMarketPosition();
                    if (ExecuteTradeFlags(brm) && brm.IsRun)
                        brm.ScriptRobot.Execute();
                    // закрытая сделка робота - в его статистику один раз (как в тесте на истории)
                    foreach (var trade in brm.TradeList.Where(t => t.StatusClose == ConfigTermins.Performed && t.Statistic == null).OrderBy(t => t.CloseDateTime).ToList())
                    {
                        trade.Statistic = NewLogicHistoryTest.NewStatisticDeal(brm.Name, trade, brm.StatisticRobot.TradeDealsList.Count + 1);
                        brm.StatisticRobot.TradeDealsList.Add(trade.Statistic);
                        brm.Raise_AddNewDeal(trade.Statistic);
                    }
                }
                catch (Exception ex)
                {
                    brm.AddLog(ex.Message, AllTerminals.TimeServer);
                }
            }
            _isExecuteRobots = false;
        }

        /// <summary>
        /// Команды окна робота по его сделкам: IsKillOrdersTradeOpen - снять работающие заявки и стоп-заявки сделки,
        /// IsClosePosTradeOpen - затем закрыть ее позицию по рынку, IsDelTradeOpen - убрать из списка сделок робота
        /// с IsDelTradeOpenFromTradeList сделку без позиции и работающих заявок; IsStoprobot - остановить робота, когда
        /// снимать и закрывать больше нечего. Пока есть что снимать или закрывать, логика робота не исполняется (false)
        /// </summary>
        private static bool ExecuteTradeFlags(BaseRobotModel brm)
        {
            var script = brm.ScriptRobot;
            bool IsOpen(IPosition pos) => pos != null && Math.Abs(pos.Pos) > CfgBelbeNor.MyEpsilon;
            bool IsWorking(TradesOpen t) => new[] { t.OpenTradeModel?.Status, t.OpenStopOrderTradeModel?.Status, t.CloseTradeModel?.Status, t.CloseStopOrderTradeModel?.Status }
                .Any(s => s == ConfigTermins.Active || s == ConfigTermins.Unknown);
            foreach (var trade in brm.TradeList.ToList())
            {
                var pos = trade.PositionTrade;
                if (trade.IsKillOrdersTradeOpen)
                {
                    if (trade.OpenTradeModel?.Status == ConfigTermins.Active && !trade.OpenTradeModel.Kill) script.KillOrderOpen(script.IndexBar, pos);
                    if (trade.OpenStopOrderTradeModel?.Status == ConfigTermins.Active && !trade.OpenStopOrderTradeModel.Kill) script.KillStopOrderOpen(script.IndexBar, pos);
                    if (trade.CloseTradeModel?.Status == ConfigTermins.Active && !trade.CloseTradeModel.Kill) script.KillOrderClose(script.IndexBar, pos);
                    if (trade.CloseStopOrderTradeModel?.Status == ConfigTermins.Active && !trade.CloseStopOrderTradeModel.Kill) script.KillStopOrderClose(script.IndexBar, pos);
                }
                trade.IsKillOrdersTradeOpen &= IsWorking(trade);
                // позиция закрывается после снятия заявок, один раз: рыночная заявка работает до исполнения
                if (trade.IsClosePosTradeOpen && !trade.IsKillOrdersTradeOpen && !IsWorking(trade) && IsOpen(pos))
                {
                    if (pos.IsLong) script.SellAtMarket(script.IndexBar, pos, "");
                    else script.CoverAtMarket(script.IndexBar, pos, "");
                }
                if (IsWorking(trade) || IsOpen(pos))
                    continue;
                trade.IsClosePosTradeOpen = false;
                if (brm.IsDelTradeOpenFromTradeList && trade.IsDelTradeOpen)
                {
                    brm.TradeList.Remove(trade);
                    brm.FinInfoBaseInstruments.Positions.Remove(pos);
                }
            }
            if (brm.TradeList.Any(t => t.IsKillOrdersTradeOpen || t.IsClosePosTradeOpen))
                return false;
            if (brm.IsStoprobot)
                brm.IsRun = brm.IsStoprobot = false;
            return true;
        }

        /// <summary>
        /// Запись о включении, выключении или изменении робота в его лог и в лог модулей
        /// </summary>
        public void SetLogRobotOnandOff(string mes, BaseRobotModel brm, bool isTest)
        {
            var time = AllTerminals?.TimeServer ?? DateTime.Now;
            brm.AddLog(mes, time);
            _logModulList.Add("INFO " + time + " | " + brm.Name + " | " + mes);
            // терминал робота (счет задан в диалоге после подключения к логике) исполняет его логику и при запуске кнопкой "Старт",
            // которая пишет лог до включения робота
            AddEvent(brm);
            if (!brm.IsRun)
                return;
            // запущенный робот стратегии исполняется, как и роботы модулей
            if (!BaseRobotModelList.Contains(brm))
                BaseRobotModelList.Add(brm);
        }

        /// <summary>
        /// Отвязать робота от его портфеля
        /// </summary>
        public void DelRobotFromPortfel(BaseRobotModel brm)
        {
            brm.PortfelName = "";
            brm.PortfelMoney = null;
        }

        /// <summary>
        /// Копия роботов стратегии для сохранения: без виртуальных (первичных) сделок
        /// </summary>
        public RobotsItem RemoveVirtualDealsFromTradeListBeforeSave(RobotsItem robotsItem)
        {
            var result = new RobotsItem { Stratetgy = robotsItem.Stratetgy };
            foreach (var brm in robotsItem.BaseRobotModelList)
            {
                var copy = (BaseRobotModel)ConfigTermins.DeepClone(brm);
                copy.TradeList = brm.TradeList.Where(t => !t.IsFirstInitializationDeal).ToList();
                result.BaseRobotModelList.Add(copy);
            }
            return result;
        }

        /// <summary>
        /// Скрипт стратегии: экземпляр ее класса, а у модуля - скрипт для теста
        /// </summary>
        public Script GetScriptFromInstance(StratetgyItem stratetgy)
        {
            if (stratetgy.ScriptInstance != null)
                return (Script)Activator.CreateInstance(stratetgy.ScriptInstance);
            return stratetgy.InstanceModLogic?.GetScriptForTest();
        }

        /// <summary>
        /// Запуск робота стратегии (для теста): скрипт стратегии, а если его нет - скрипт для теста
        /// модуля с именем стратегии. Без скрипта робот не запускается (null).
        /// </summary>
        public object RobotStart(BaseRobotModel brm, StratetgyItem stratetgy, ref List<IPlugin> plugins, object[] param)
        {
            var script = GetScriptFromInstance(stratetgy);
            if (script == null && plugins != null)
                script = plugins.FirstOrDefault(p => p.Title == stratetgy.NameStratetgy || p.Title == stratetgy.NameModul)?.GetScriptForTest();
            if (script == null)
            {
                _logModulList.Add("ERROR " + DateTime.Now + " | Нет скрипта стратегии " + stratetgy.NameStratetgy);
                return null;
            }
            if (script is ModulScriptModel modul)
                modul.RobotModel = brm;
            brm.ScriptRobot = script;
            brm.NameScript = stratetgy.NameStratetgy;
            return brm;
        }
    }

    /// <summary>
    /// Инструменты панелей модулей
    /// </summary>
    public class ScanItemDimensionalType
    {
        public List<GUIDSelected> Instruments { get; set; } = new List<GUIDSelected>();
    }

    public class ScanerSettings
    {
        private readonly IEnumerable<RobotsItem> _robots;

        public ScanerSettings(IEnumerable<RobotsItem> robots)
        {
            _robots = robots;
        }

        /// <summary>
        /// Инструмент в панелях модулей, работающих с ним
        /// </summary>
        public Task<ScanItemDimensionalType> GetAllSettingsAsync(GUIDSelected instrument, StrConfiguration config)
        {
            var item = new ScanItemDimensionalType();
            item.Instruments.AddRange(_robots.Where(r => r.IsPanel).SelectMany(r => r.ListGUIDSelected).Where(i => i.Equals(instrument)));
            return Task.FromResult(item);
        }
    }
}
