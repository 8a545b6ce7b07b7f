using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using BelbeNor.BaseClass;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Data;
using DralaTec.Logic;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using HistoryStorage.Model;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Тест на истории: роботы проходят по свечам бар за баром. Перед баром тестовый сервер получает
    /// котировку бара (цену закрытия) и исполняет по ней заявки, затем робот исполняет свой скрипт
    /// на этом баре. Закрытые сделки роботов дают статистику теста.
    /// </summary>
    public partial class NewLogicHistoryTest
    {
        /// <summary>
        /// Свечи инструмента из хранилищ истории (Storages.GetFinInfo)
        /// </summary>
        private Func<ISymbolDetailModel, FinInfoInstrument> _getFinInfo;

        /// <summary>
        /// Капитал теста робота без капитала и депозита (депозит по умолчанию расчета позиции)
        /// </summary>
        private const double DefaultCapital = 100000;
        private bool _isStop;
        private DateTime _start, _end;

        /// <summary>
        /// Статистика последнего теста (у портфеля - по всем его роботам)
        /// </summary>
        public Statistic Statistic { get; private set; }

        /// <summary>
        /// Результаты проходов оптимизации, лучший - первым
        /// </summary>
        public ObservableCollection<ReportOptimModel> ReportOptimList { get; } = new ObservableCollection<ReportOptimModel>();

        /// <summary>
        /// Тест портфеля: все его роботы на одной истории, статистика - по сделкам всех роботов
        /// </summary>
        public void StartTest(List<BaseRobotModel> robots, Storages storages)
        {
            if (storages != null)
                SetStorages(storages);
            foreach (var robot in robots)
                SetTablesForTest(robot);
            Run(robots, null, null, null);
        }

        /// <summary>
        /// Тест робота, переданного программой, на его копии со своим экземпляром скрипта: таблицы
        /// робота в работе не меняются. Свечи и инструмент (шаг цены) - из хранилищ по инструменту
        /// робота, иначе робота в работе; без свечей теста нет (null). Скрипт получает сохраненные
        /// параметры робота, капитал теста - капитал робота, иначе его депозит
        /// </summary>
        public BaseRobotModel StartTestRobot(BaseRobotModel robot, Script script, PeriodTestModel perTest)
        {
            var copy = (BaseRobotModel)ConfigTermins.DeepClone(robot);
            copy.ScriptRobot = script;
            var symbol = new SymbolDetailModel { Symbol = copy.Instrument, ClassCode = copy.TypeClassCode };
            var fin = _getFinInfo?.Invoke(symbol) ?? robot.FinInfoBaseInstruments.FinInfo;
            var candles = fin?.Candles;
            if (!(candles?.Count > 0))
                return null;
            // свечи - в таймфрейме робота, как у робота в работе: хранилище держит самый мелкий таймфрейм инструмента
            if (copy.Timeframe > 0 && !string.IsNullOrEmpty(copy.TypeTimeframe))
                candles = StepTestingLogic.Compress(candles.Candles, copy.Timeframe, copy.TypeTimeframe, null);
            script.FinInfo = copy.FinInfoBaseInstruments.FinInfo = new FinInfoInstrument
            {
                Seccode = copy.Instrument, ClassCode = copy.TypeClassCode, Candles = candles, CandlesItemsCompress = candles.Candles, Security = fin.Security
            };
            if (script is ModulScriptModel modul)
                LogicModuls.SetParamsModul(copy, modul);
            else
                copy.ParamOptimizationsRobot.Where(p => p.NameVariable != null).ToList().ForEach(script.ChangeParamOptimization);
            copy.StatisticRobot.InitialCapital = robot.StatisticRobot?.InitialCapital > 0 ? robot.StatisticRobot.InitialCapital
                : copy.PosSize.Deposit > 0 ? copy.PosSize.Deposit : DefaultCapital;
            StartTestLogic(null, perTest, copy);
            return copy;
        }

        /// <summary>
        /// Остановить тест после текущего бара
        /// </summary>
        public void StopTest()
        {
            _isStop = true;
        }

        /// <summary>
        /// Оптимизация: тест робота на каждом наборе значений оптимизируемых параметров (от Min до Max
        /// с шагом Step), результаты по убыванию прибыли; countOptim - сколько проходов оставить
        /// </summary>
        public void StratOptimisation(BackgroundWorker wokerOptimization, PeriodTestModel perTest, List<ParamOptimizationModel> listOpt, int countOptim, BaseRobotModel robotOptim, StratetgyItem stratetgyItem = null)
        {
            ReportOptimList.Clear();
            var sets = new List<List<double>> { new List<double>() };
            foreach (var param in listOpt)
            {
                var values = new List<double>();
                if (param.IsOptimization && param.Step > 0)
                    for (var v = param.Min; v <= param.Max + param.Step / 1e6; v += param.Step)
                        values.Add(v);
                else
                    values.Add(param.Value);
                sets = sets.SelectMany(set => values.Select(v => set.Concat(new[] { v }).ToList())).ToList();
            }

            var reports = new List<ReportOptimModel>();
            var ownScript = robotOptim.ScriptRobot;
            foreach (var set in sets)
            {
                if (_isStop) break;
                // каждый проход - новый экземпляр скрипта на тех же свечах
                var fin = robotOptim.ScriptRobot.FinInfo;
                var script = robotOptim.ScriptRobot = (Script)Activator.CreateInstance(robotOptim.ScriptRobot.GetType());
                script.FinInfo = fin;
                // скрипт модуля получает параметры робота, как в тесте робота (StartTestRobot), а
                // оптимизируемый параметр - копию параметра робота со значением прохода
                if (script is ModulScriptModel modul)
                {
                    LogicModuls.SetParamsModul(robotOptim, modul);
                    for (int i = 0; i < listOpt.Count; i++)
                    {
                        var field = script.GetType().GetField(listOpt[i].Name);
                        if (listOpt[i].IsOptimization && field?.GetValue(script) is ParamOptimization own)
                            field.SetValue(script, new ParamOptimization(own) { Value = set[i], ValueInt = (int)set[i] });
                    }
                }
                else
                    for (int i = 0; i < listOpt.Count; i++)
                    {
                        // параметр скрипта (флажок, строка, список) остается своим, меняется его значение
                        var own = script.GetType().GetField(listOpt[i].Name)?.GetValue(script) as ParamOptimization;
                        script.ChangeParamOptimization(new ParamOptimization(own ?? new ParamOptimization())
                        {
                            NameVariable = listOpt[i].Name, Value = set[i], ValueInt = (int)set[i]
                        });
                    }
                StartTestLogic(wokerOptimization, perTest, robotOptim);
                var stat = robotOptim.StatisticRobot;
                reports.Add(new ReportOptimModel
                {
                    NumberOptim = reports.Count,
                    Value = set,
                    ProfitLoss = stat.NetProfitLoss,
                    ProfitLossPercent = stat.NetProfitLossPercent,
                    CountDeals = stat.CountDeals,
                    AvgProfitLoss = stat.CountDeals == 0 ? 0 : stat.NetProfitLoss / stat.CountDeals,
                    CountProfitDeals = stat.ProfitDeals,
                    CountProfitDealsPercent = stat.ProfitDealsPercents,
                    MaxDd = stat.MaxDrownDown,
                    MaxDdPercent = stat.MaxDrownDownPercent,
                    ProftiFactor = stat.ProfitFactor,
                    FactorRecovery = stat.FactorRecovery,
                    KoefWinning = stat.KoefWinning,
                    KoefSharp = stat.KoefSharp,
                    StatisticsHistory = stat,
                    Start = _start,
                    End = _end
                });
            }
            // после проходов у робота снова свой скрипт с его параметрами
            robotOptim.ScriptRobot = ownScript;
            foreach (var report in reports.OrderByDescending(r => r.ProfitLoss).Take(countOptim > 0 ? countOptim : reports.Count))
                ReportOptimList.Add(report);
        }

        /// <summary>
        /// Свечи инструмента робота: из хранилища по инструменту теста, иначе - свечи скрипта робота
        /// </summary>
        private FinInfoInstrument GetFinInfo(BaseRobotModel robot, PeriodTestModel perTest)
        {
            var fin = perTest?.symbolDetail != null ? _getFinInfo?.Invoke(perTest.symbolDetail) : null;
            return fin ?? robot.ScriptRobot.FinInfo as FinInfoInstrument;
        }

        private void SetStorages(Storages storages)
        {
            _getFinInfo = storages.GetFinInfo;
        }

        private void Run(IList<BaseRobotModel> robots, PeriodTestModel perTest, AllTerminals terminals, BackgroundWorker woker)
        {
            _isStop = false;
            var server = new TestConnectorClass();
            server.Connect();
            var fins = robots.Select(r => GetFinInfo(r, perTest)).ToList();
            BaseEventScript.SomethingHappened send = (inn, brm) =>
            {
                if (terminals != null)
                {
                    terminals.SendTransaction(inn, brm);
                    return;
                }
                server.SendTransaction(brm, inn);
                Update(server, brm);
            };
            for (int r = 0; r < robots.Count; r++)
            {
                var script = robots[r].ScriptRobot;
                script.SetParam(robots[r]);
                if (script is ModulScriptModel modul)
                    modul.RobotModel = robots[r];
                script.FinInfo = fins[r];
                script.Candles = fins[r].Candles;
                // индикаторы считаются один раз по всем свечам теста; значение бара скрипт берет по IndexBar
                LogicModuls.CalcIndicators(robots[r]);
                robots[r].EventBaseScript.OnSomething += send;
            }

            var count = fins.Max(f => f.Candles.Count);
            var first = -1;
            var last = -1;
            for (int bar = 0; bar < count && !_isStop; bar++)
            {
                for (int r = 0; r < robots.Count; r++)
                {
                    var candles = fins[r].Candles.Candles;
                    if (bar >= candles.Count || !IsInPeriod(perTest, candles, bar))
                        continue;
                    if (first < 0) first = bar;
                    last = bar;
                    var terminal = terminals?.GetTerminal(robots[r]) ?? server;
                    terminal.AddSecurity(terminal.GetTableCurrentParam(), new HistoryQuote
                    {
                        Seccode = fins[r].Seccode, ClassCode = fins[r].ClassCode,
                        LastPrice = candles[bar].Close, TimeLastChange = candles[bar].DateTime
                    });
                    if (terminals == null) Update(server, robots[r]);
                    else terminals.UpdateRobot(robots[r]);
                    robots[r].ScriptRobot.IndexBar = bar;
                    // свечи бара и следующей за ним: скрипт ставит заявки на следующий бар
                    robots[r].ScriptRobot.CandleCount = Math.Min(bar + 2, candles.Count);
                    robots[r].IndexBar = bar;
                    // позиции скрипта - с исполнениями, пришедшими после его заявок
                    robots[r].ScriptRobot.SetMarketPosition();
                    robots[r].ScriptRobot.Execute();
                    RaiseRecivedQuotes(r, candles[bar]);
                }
                woker?.ReportProgress(100 * (bar + 1) / count);
            }

            foreach (var robot in robots)
                robot.EventBaseScript.OnSomething -= send;
            if (first >= 0)
            {
                _start = fins[0].Candles.Candles[first].DateTime;
                _end = fins[0].Candles.Candles[Math.Min(last, fins[0].Candles.Count - 1)].DateTime;
            }
            Statistic = CalcStatistic(robots, _start, _end);
        }

        private static void Update(AbstractTerminal server, BaseRobotModel brm)
        {
            server.GetStatusAndBalanceOrder(brm);
            server.SetDealTradeList(brm);
            server.GetPositionFromTradeList(brm);
        }

        /// <summary>
        /// Бар в периоде теста: в заданное время дня (если задано) и в последних BarCount барах, или в
        /// последних MostRecentCount днях (неделях, месяцах) до последней свечи, или между датами
        /// </summary>
        private static bool IsInPeriod(PeriodTestModel perTest, List<CandleModel> candles, int bar)
        {
            if (perTest == null)
                return true;
            var time = candles[bar].DateTime;
            if (perTest.IsTimePeriod && (time.TimeOfDay < perTest.StartTimePeriod.TimeOfDay || time.TimeOfDay > perTest.EndTimePeriod.TimeOfDay))
                return false;
            if (perTest.BarCountPeriod)
                return bar >= candles.Count - perTest.BarCount;
            if (perTest.MostRecentPeriod)
            {
                var next = candles[candles.Count - 1].DateTime.Date.AddDays(1);
                var start = perTest.MostRecentType == PeriodTestModel.MostRecentMonth ? next.AddMonths(-perTest.MostRecentCount)
                    : next.AddDays(-perTest.MostRecentCount * (perTest.MostRecentType == PeriodTestModel.MostRecentWeek ? 7 : 1));
                return time >= start;
            }
            return !perTest.VarPeriod || (time >= perTest.StartVarPeriod && time <= perTest.EndVarPeriod);
        }

        /// <summary>
        /// Закрытые сделки роботов в статистику (по порядку закрытия): прибыль сделки - разница цен
        /// закрытия и открытия на объем, у короткой сделки - с обратным знаком
        /// </summary>
        private static Statistic CalcStatistic(IList<BaseRobotModel> robots, DateTime start, DateTime end)
        {
            var capital = robots[0].StatisticRobot.InitialCapital;
            var stat = new Statistic
            {
                InitialCapital = capital,
                Capital = robots[0].StatisticRobot.Capital == 0 ? capital : robots[0].StatisticRobot.Capital,
                TradeDealsList = new List<IStatisticDeal>(),
                EquityPoint = new List<double> { capital }
            };
            var closed = robots.SelectMany(r => r.TradeList.Where(t => t.StatusClose == ConfigTermins.Performed).Select(t => new { Robot = r, Trade = t }))
                               .OrderBy(x => x.Trade.CloseDateTime).ToList();
            double grossProfit = 0, grossLoss = 0;
            foreach (var item in closed)
            {
                var deal = NewStatisticDeal(item.Robot.Name, item.Trade, stat.TradeDealsList.Count + 1);
                var profit = deal.ProfitLoss;
                stat.TradeDealsList.Add(deal);
                item.Robot.StatisticRobot.TradeDealsList.Add(deal);
                item.Robot.Raise_AddNewDeal(deal);
                if (profit > 0) { stat.ProfitDeals++; grossProfit += profit; }
                else { stat.LossDeals++; grossLoss += profit; }
                stat.EquityPoint.Add(stat.EquityPoint.Last() + profit);
            }
            stat.CountDeals = closed.Count;
            stat.GrossProfit = grossProfit;
            stat.GrossLoss = grossLoss;
            stat.AvaregeProfitPercent = grossProfit;
            stat.AvaregeLossPercent = grossLoss;
            stat.NetProfitLoss = stat.RealNetProfitLoss = grossProfit + grossLoss;
            stat.CalcDd(stat.EquityPoint);
            stat.CalcStatistic(start, end, 2);
            return stat;
        }

        /// <summary>
        /// Закрытая сделка робота в его статистике (тест на истории и живой робот)
        /// </summary>
        internal static StatisticDeals NewStatisticDeal(string nameRobot, TradesOpen trade, int numberDeal)
        {
            var quantity = trade.Deals.Where(d => d.Direction == ConfigTermins.OpenPos).Sum(d => d.QuantityDeal);
            var isLong = trade.Operation == BelbeNor.Config.CfgBelbeNor.Buy;
            return new StatisticDeals
            {
                NameRobot = nameRobot, Symbol = trade.Symbol, ClassCode = trade.ClassCode, IsLong = isLong,
                TypeDirection = isLong ? BelbeNor.Config.CfgBelbeNor.TypeTorgLong : BelbeNor.Config.CfgBelbeNor.TypeTorgShort,
                Quantity = quantity, PriceEnter = trade.OpenPrice, PriceExit = trade.ClosePrice,
                DateTimeEnter = trade.OpenDateTime, DateTimeExit = trade.CloseDateTime,
                ProfitLoss = (trade.ClosePrice - trade.OpenPrice) * quantity * (isLong ? 1 : -1), IsDealClose = true, NumberDeal = numberDeal
            };
        }
    }
}
