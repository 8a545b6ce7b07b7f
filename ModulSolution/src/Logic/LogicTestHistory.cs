/*
 * Runs a single backtest of a robot and a multi-pass parameter optimisation, and turns their
 * results into report models. StartTestLogic fills a fresh LogicTestParam through
 * ModulSolutionClass and derives body counts, drawdowns and recovery factors from it. For Pass and
 * Optimisation it switches the test type to ForvardHalf and calls StartPortfelTest, which calls
 * StratOptimisation; OptimizationManyThreads then clones the robot once per pass and runs each
 * OptimClass on its own long-running task. The shared state is _logicTestParam, which the report
 * methods read and overwrite, and TesterVisualisation.TypeTesting, which the forward steps copy
 * into the forward report before setting it back to Pass. Exceptions whose message reports a lack
 * of memory, in Russian or English, trigger cleanup, garbage collection and up to 11 attempts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Adapter;
using Adapter.Contollers;
using HistoryStorage.Model;
using ModulSolution.Model;
using ModulSolution.Model.ForvardTest;
using ModulSolution.Model.HistoryTest;
using DralaTec.Model;
using DralaTec.Model.Statistics;
using DralaTec.Model.Trade;
using DralaTec.Model.Trade.Expert;
using DralaTec.Model.Trade.Metatrader;
using BelbeNor;
using BelbeNor.Models;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Логика бэктеста
    /// </summary>
    public partial class LogicTestHistory
    {
        /// <summary>
        /// Dispatcher passed on to every ModulSolutionClass and LoadedPage this class creates.
        /// </summary>
        private Dispatcher _mainDispatcher;
        /// <summary>
        /// Shared application data: terminals, deal center accounts, tester and genetic settings.
        /// Every method here reads or changes it.
        /// </summary>
        private DataRobots _dataRobots;
        /// <summary>
        /// Chooses how symbols are updated. When true, results are assigned straight to
        /// AllSymbols.AllSymbol; otherwise they go to Symbols.BaseSymbols through OnPropertyChange.
        /// StartPortfelTest and the retry loop in StartTestLogic set it to false, and CalcOptim
        /// reads it from the owning instance.
        /// </summary>
        private bool _isModul;
        /// <summary>
        /// Must be assigned through ScriptReserv before StartPortfelTest or an optimisation pass
        /// runs, because both dereference it without a check.
        /// </summary>
        private RobotsItem _scriptReserv;

        public RobotsItem ScriptReserv
        {
            get { return _scriptReserv; }
            set { _scriptReserv = value; }
        }

        /// <summary>
        /// Parameters and results of the current run. StartTestLogic replaces it on every call, and
        /// ReportManyTest, the forward report and the optimisation steps read and write it
        /// afterwards.
        /// </summary>
        private LogicTestParam _logicTestParam;
        /// <summary>
        /// Parameter combinations built by StartPortfelTest; up to the first 50 of them become the
        /// optimisation list.
        /// </summary>
        private List<ParamOptimizationModel> _listOptim;
        /// <summary>
        /// Receives a new LogicTestParam on every StartPortfelTest call and on every retry in
        /// StartTestLogic.
        /// </summary>
        private LogicTestParam _logicTestParamOptim;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="mainDispatcher"></param>
        /// <param name="dataRobots"></param>
        /// <param name="storages"></param>
        public LogicTestHistory(Dispatcher mainDispatcher,bool isModul, DataRobots dataRobots, Storages storages)
        {
            // Both arguments are kept for the lifetime of the instance; storages is not stored.
            _mainDispatcher = mainDispatcher;

            _isModul = isModul;
            if (_isModul)
                _dataRobots = dataRobots;
            else _dataRobots = dataRobots;
        }

        /// <summary>
        /// Запуск тестирования
        /// </summary>
        /// <param name="perTest">период тестирования</param>
        /// <param name="robot">запускаемый робот</param>
        public void StartTestLogic(BackgroundWorker woker, PeriodTestModel perTest, BaseRobotModel robot, AllTerminals absterminal = null)
        {
            // A new parameter object on each call, so orders and reports from an earlier run are
            // not carried into this one.
            this._logicTestParam = new LogicTestParam();
            this._logicTestParam.Orders.Clear();
            var testReport = new ReportTestModel();
            this._logicTestParam.ReportTest = testReport;

            // When Res is set, no calculation is done and the report only carries the skip label.
            if (this._logicTestParam.Res)
                this._logicTestParam.ReportTest.ReportOdinType = "Пропуск расчета";
            else
            {
                // The tester switches must be copied onto the robot before the solution class
                // runs, because that class reads the robot through _logicTestParam.
                SetTablesForTest(robot);
                _logicTestParam.Robot = robot;

                // The report is read from the solution object right after it is constructed with
                // this run's parameters.
                var modulSolution = new ModulSolutionClass(_mainDispatcher, null, woker, _logicTestParam);

                testReport = modulSolution.Report;
                // The spread is the divisor, and a zero SpreadBody falls back to 1 so the division
                // stays defined. Example: AllLossPoint 250 with SpreadBody 20 gives 12.5, which
                // Math.Round sends to the even value 12.
                var sr = robot.Variables.SpreadBody == 0 ? 1 : robot.Variables.SpreadBody;
                testReport.BodyLoss = (int)Math.Round(testReport.AllLossPoint / sr, 0);
                testReport.BodyProfit = (int)Math.Round(testReport.AllProfitPoint / sr, 0);
                // The total count of bodies is the loss count plus the profit count; for example,
                // 12 + 7 gives 19.
                testReport.BodySuccessRate = testReport.BodyLoss + testReport.BodyProfit;

                this._logicTestParam.ReportTest = testReport;
                _logicTestParam.GeneticCode = robot.SettingsScript.UniversalLayer.GeneticCode;

                // The two branches update the symbol in different ways. The modul path copies the
                // variables into AllSymbol and assigns the report directly; the other path only
                // raises a "ReportTestTemp" notification with the report.
                Symbols symb;
                if (this._isModul)
                {
                    symb = robot.AllSymbols.AllSymbol;
                    modulSolution.OneSymbolUpdate(symb, _logicTestParam.Variables);
                    symb.ReportTestTemp = testReport;
                }
                else
                {
                    symb = robot.Symbols.BaseSymbols;
                    symb.OnPropertyChange("ReportTestTemp", testReport);
                }

                _logicTestParam.Symbols = symb;
                _logicTestParam.AverageProfit = Math.Round(_logicTestParam.ReportTest.AverageProfitInCurrency, 2);
                // The account multiplier depends on the account's decimal places: 3 or more gives
                // 1000, fewer gives 10000.
                _logicTestParam.Account = _dataRobots.Terminals.DealCenter.Account.AccountItem.DecimalPlaces >= 3
                                              ? 1000
                                              : 10000;
                _logicTestParam.AbsoluteDrawdown = _logicTestParam.AllStatistic.Drawdown.AbsoluteDrsFin;
                _logicTestParam.MaxDrawdown = _logicTestParam.AllStatistic.Drawdown.MaxDrsFin;
                _logicTestParam.PeriodTest = perTest;
                _logicTestParam.EquitiForGraf = _logicTestParam.AllStatistic.EquitiForGraf;
                _logicTestParam.FrequencyControl = _dataRobots.SetTerminal.historyTestingFrequencyControl;
                _logicTestParam.SpreadType = _dataRobots.SetTerminal.historySpreadType;
                // Each recovery factor is total profit divided by a drawdown taken from
                // AllStatistic; for example, profit 500 over a max drawdown of 250 gives 2.
                _logicTestParam.RecoveryFactorAbsolute = _logicTestParam.ProfitAll / _logicTestParam.AbsoluteDrawdown;
                _logicTestParam.RecoveryFactor = _logicTestParam.ProfitAll / _logicTestParam.MaxDrawdown;
                _logicTestParam.AverProf = Logics.GetModulNumberHalfUp(_logicTestParam.AverageProfit, 2);

                // Whether genetic results are added is copied from the genetic settings.
                _logicTestParam.Add = _dataRobots.SettingsGenetic.AddGenetic;

                _logicTestParam.AdvisorName = AdvisorName;
                _logicTestParam.AdvisorPath = AdvisorPath;

                // Each order's point text is its currency profit divided by the symbol's lot
                // coefficient, rounded to 2 places, plus a fixed suffix. Example: 12.5 / 0.1 gives
                // "125 Пойнт".
                foreach (var order in _logicTestParam.Orders)
                {
                    order.Arguments.PointProfitStr =
                        Math.Round(order.Arguments.PointProfitCurrenc / _logicTestParam.Symbols.LotCoeff, 2) + " Пойнт";
                }

                // Caps the selection at the number of orders. Example: NumberSelectOrder 5 with 3
                // orders gives 3.
                var numberSelectOrder = _logicTestParam.NumberSelectOrder > _logicTestParam.Orders.Count
                                            ? _logicTestParam.Orders.Count
                                            : _logicTestParam.NumberSelectOrder;



                // Zero is raised to 1, so at least one order is taken when any exist. Take on an
                // empty list still yields an empty list.
                int n = numberSelectOrder == 0 ? 1 : numberSelectOrder;
                _logicTestParam.OrdersHistoryItems = _logicTestParam.Orders.Take(n).ToList();

                // Stores the same capped value back, so NumberSelectOrder never exceeds
                // Orders.Count afterwards.
                _logicTestParam.NumberSelectOrder = _logicTestParam.Orders.Count > _logicTestParam.NumberSelectOrder
                                               ? _logicTestParam.NumberSelectOrder
                                               : _logicTestParam.Orders.Count;
                // Candles are kept only in the IsFastPlus mode; otherwise they are released before
                // the forward run.
                if (!_dataRobots.TesterVisualisation.OptimizationParams.IsFastPlus)
                    robot.CandleList = null;

                // The branch is chosen from the tester's current type, which the Pass and
                // Optimisation branch then changes.
                TypeRunTest type = _dataRobots.TesterVisualisation.TypeTesting;

                switch (type)
                {
                    // Pass and Optimisation share one retry loop around the half forward run.
                    case TypeRunTest.Pass:
                    case TypeRunTest.Optimisation:
                        int i = 0;
                        bool isDone = false;
                        do
                        {
                            try
                            {
                                // The flag and the test type are forced before each attempt, so a
                                // retry starts from the same state as the first try. The type is the
                                // half forward run that StartPortfelTest sets up and StratOptimisation
                                // carries out.
                                _isModul = false;
                                this._dataRobots.TesterVisualisation.TypeTesting = TypeRunTest.ForvardHalf;
                                this._logicTestParamOptim = new LogicTestParam();
                                // adTest refers to the current run's parameter object, which
                                // becomes the base for the forward parameters.
                                LogicTestParam adTest = this._logicTestParam;
                                LogicTestParam logic = CreateLogicTestParam(perTest, robot, adTest, this._logicTestParamOptim, null, null, null,
                                                                         false);
                                // Rebuild is switched off before StartPortfelTest, which switches
                                // it on again itself.
                                _dataRobots.TesterVisualisation.RebuildWorking = false;
                                StartPortfelTest(null, logic.Robot, perTest, logic);
                                TerminalsFromRobot(logic.Robot);
                                isDone = true;
                            }
                            catch (Exception e)
                            {
                                // Out of memory is recognised only by the message text. The
                                // cleanup releases candles and statistics, then waits 100 ms times
                                // the attempt number (100, 200 … 1000 ms) and runs two collections
                                // with finalizers between them.
                                if (e.Message.Contains("недостаточно памяти") ||
                                    e.Message.Contains("There is not enough memory"))
                                {
                                    robot.CandleList?.Clear();
                                    NewDisposeStatistighas();
                                    i++;
                                    Thread.Sleep(i*100);
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                    GC.Collect();
                                }
                                else throw e;
                            }
                        } while (!isDone && i <= 10);

                        break;

                    // A plain forward run takes the best entry of the parameter list for its
                    // forward report.
                    case TypeRunTest.Forvard:
                        ForvardReportModel fr = this.ReportOptimiztionForvard(_logicTestParam.AllStatistic, _logicTestParam.ParamValueList, robot,
                                                                              _logicTestParam.PeriodTest);


                        _logicTestParam.ReportForvardTest = fr;
                        // The current type is written into the forward report before it is reset
                        // to Pass; in the reverse order the report would always record Pass.
                        TypeRunTest s = _dataRobots.TesterVisualisation.TypeTesting;
                        _logicTestParam.ReportForvardTest.TypeTest = s;
                        this._dataRobots.TesterVisualisation.TypeTesting = TypeRunTest.Pass;

                        // Called with no statistic and index 0. Its returned report is not kept;
                        // the call is made for what it changes in _logicTestParam: list order,
                        // stopwatch time and, if enabled, the forward report.
                        this.ReportManyTest(null, 0, _logicTestParam.Symbols);
                        _logicTestParam.IsReportForvardTest = true;
                        break;
                    // The remaining forward types need no extra step at this point.
                    case TypeRunTest.ForvardFull:
                        break;
                    case TypeRunTest.ForvardHalf:
                        break;
                    case TypeRunTest.ForvardTrue:
                        break;
                    default:
                        // Any other test type stops the run with an exception.
                        throw new ArgumentOutOfRangeException();
                }

                _logicTestParam.ReportTest.IsRebuilded1 = true;
                _logicTestParam.ReportTest.IsRebuilded2 = true;

                // The rebuild flag is cleared and the candles are emptied once the test has
                // finished.
                _dataRobots.IsRebuilded = false;
                if (robot.CandleList != null) robot.CandleList.Clear();


                // The test type is parsed from the report's ReportOdinType text.
                _logicTestParam.TypeTest =
                    EnumerableExtens.Parse<TesterTypeUniversal, string>(testReport.ReportOdinType);
                // The report caption is the open time of the first history tick and the close time
                // of the last one, joined by " / ". HistoryTicks must hold at least one tick here.
                _logicTestParam.NastReport =
                    _logicTestParam.ReportTest.HistoryTicks[0].DateOpen.ToLongTimeString() + " / " +

                    _logicTestParam.ReportTest.HistoryTicks[_logicTestParam.ReportTest.HistoryTicks.Count - 1]
                                   .DateClose.ToLongTimeString();
                _logicTestParam.NastReport1 = _logicTestParam.ReportTest.NastReport;



                // Both paths raise OnScriptReadyRe with the current time, but only the modul path
                // publishes this run's parameters on _dataRobots first.
                if (_isModul)
                {
                    _dataRobots.LogicTestParam = _logicTestParam;
                    _dataRobots.OnScriptReadyRe(DateTime.Now);
                }
                else _dataRobots.OnScriptReadyRe(DateTime.Now);
            }
        }

        /// <summary>
        /// Copies four tester switches (day/week table, variable spread, Friday swap, end-of-day
        /// swap) into the robot's currency settings. When the day/week table is enabled, it resets
        /// both tables, reapplies spread and swap for the active symbols and runs the spread and
        /// swap tests. The modul path requests the same five steps, in the same order, as named
        /// notifications instead of direct calls.
        /// </summary>
        private void SetTablesForTest(BaseRobotModel robot)
        {
            robot.SettingsScript.CurrencySettings.IsCalcTableDayWeekFinishTest = _dataRobots.TesterVisualisation.IsCalcTableDayWeekFinishTest;
            robot.SettingsScript.CurrencySettings.IsTestSpreadVariable = _dataRobots.TesterVisualisation.IsTestSpreadVariable;
            robot.SettingsScript.CurrencySettings.SwopDateFriday = _dataRobots.TesterVisualisation.SwopDateFriday;
            robot.SettingsScript.CurrencySettings.SwopOlwayEndDay = _dataRobots.TesterVisualisation.SwopOlwayEndDay;

            if (_dataRobots.TesterVisualisation.IsCalcTableDayWeekFinishTest)
            {
                if (_isModul)
                {
                    robot.TableDayWorks.OnPropertyChange("Reset");
                    robot.TableMarkets.OnPropertyChange("Reset");
                    robot.TableMarkets.OnPropertyChange("SetSpreadAndSwop", robot.TableMarkets.GetActiveSymbols());
                    robot.TableMarkets.OnPropertyChange("TestSpreadVariable");
                    robot.TableMarkets.OnPropertyChange("TestSwopReset");
                }
                else
                {
                    robot.TableDayWorks.Reset();
                    robot.TableMarkets.Reset();
                    robot.TableMarkets.SetSpreadAndSwop(robot.TableMarkets.GetActiveSymbols());
                    robot.TableMarkets.TestSpreadVariable();
                    robot.TableMarkets.TestSwopReset();
                }
            }
        }

        /// <summary>
        /// Создание отчёта результатов тестирования
        /// </summary>
        /// <param name="statistic"></param>
        /// <param name="numberOptim"></param>
        /// <param name="symbolDetail"></param>
        /// <returns></returns>
        private ReportOptimModel ReportManyTest(Statistic statistic, int numberOptim, ISymbolDetailModel symbolDetail)
        {
            // The report keeps the statistic it was given, even when that statistic is null.
            var repOptim = new ReportOptimModel { Statistic = statistic };

            // When a step list exists, the parameter sets are put in NumberInder order before
            // anything reads them.
            if (_logicTestParam.NewStepList != null)
                _logicTestParam.ParamValueList =
                    _logicTestParam.ParamValueList.OrderBy(x => x.NumberInder).ToList();

            // Takes the first user parameter of each set. A set with no parameters yields null
            // there.
            var tes = _logicTestParam.ParamValueList.Select(x => x.UserParams.FirstOrDefault()).ToList();

            // If even one set has no first parameter, every set, not just the empty ones, receives
            // the statistic's SystemParam list.
            if (tes.Any(x => x == null))
            {
                foreach (var pr in _logicTestParam.ParamValueList)
                    pr.UserParams = statistic.SystemParam;
            }

            // From each set, takes the entry named "Profit" and sorts by its value read as a
            // double, highest first. The first element is therefore the best profit;
            // OptimizationManyThreads relies on this.
            repOptim.ListUserParam =
                _logicTestParam.ParamValueList.Select(
                    sd => sd.UserParams.FirstOrDefault(o => o.Name == "Profit")).OrderByDescending(
                        x => (double) x.Value).ToList();



            repOptim.NumberOptim = numberOptim;
            repOptim.SourceTestName = symbolDetail;
            // Records the stopwatch time at the moment this report is built.
            _logicTestParam.StopwatchElapsedMilliseconds = _logicTestParam.Stopwatch.Elapsed;

            // A forward report is made only for a non-empty list with IsOptimForvard set.
            // ReportOptimiztionForvard calls back into this method once it has chosen its set.
            if (_logicTestParam.ParamValueList != null && _logicTestParam.ParamValueList.Count > 0 && _logicTestParam.IsOptimForvard)
            {
                ForvardReportModel fr = this.ReportOptimiztionForvard(_logicTestParam.AllStatistic, _logicTestParam.ParamValueList,
                    _logicTestParam.Robot,
                    _logicTestParam.PeriodTest);
             
                _logicTestParam.ReportForvardTest = fr;
                // The type is copied into the forward report and then reset to Pass, the same
                // order used in the other forward branches.
                TypeRunTest s = _dataRobots.TesterVisualisation.TypeTesting;
                _logicTestParam.ReportForvardTest.TypeTest = s;
                this._dataRobots.TesterVisualisation.TypeTesting = TypeRunTest.Pass;
            }

            return repOptim;
        }

        /// <summary>
        /// Prepares the robot and then dispatches on TesterVisualisation.TypeTesting. Pass is not
        /// one of the handled types and falls to the exception, so callers set a type first, as
        /// StartTestLogic does with ForvardHalf.
        /// </summary>
        public void StratOptimisation(BackgroundWorker wokerOptimization, PeriodTestModel perTest, List<ParamOptimizationModel> listOpt, int countOptim, BaseRobotModel robotOptim, StratetgyItem stratetgyItem = null)
        {
            robotOptim.SettingsScript.CurrencySettings.IsCalcTableDayWeekFinishTest = true;
            robotOptim.SettingsScript.CurrencySettings.IsTestSpreadVariable = true;
            robotOptim.SettingsScript.CurrencySettings.SwopDateFriday = true;
            robotOptim.SettingsScript.CurrencySettings.SwopOlwayEndDay = true;

            // SetTablesForTest copies the tester's switches onto the robot, so the four values set
            // above are replaced by the tester's values.
            SetTablesForTest(robotOptim);
            // Candles and statistics are released before the passes clone the robot.
            robotOptim.CandleList.Clear();
            robotOptim.CandleList = null;
            NewDisposeStatistighas();

            switch (this._dataRobots.TesterVisualisation.TypeTesting)
            {
                case TypeRunTest.Optimisation:
                    // Plain optimisation runs as many passes as the caller asked for.
                    this.OptimizationManyThreads(wokerOptimization, perTest, robotOptim, countOptim, stratetgyItem);
                    break;
                case TypeRunTest.ForvardHalf:
                    {
                        // Both forward types run 6 parallel passes, whatever count the caller
                        // passed.
                        this.OptimizationManyThreads(wokerOptimization, perTest, robotOptim, 6, stratetgyItem);
                        if (this._logicTestParam.ParamValueList != null)
                        {
                            // Keeps the first half, rounded down. Example: 7 sets give 3; a single
                            // set gives 0, and the list is then left whole.
                            var count = (int)(this._logicTestParam.ParamValueList.Count / 2.0);
                            if (count > 0)
                            {
                                this._logicTestParam.ParamValueList = this._logicTestParam.ParamValueList.GetRange(0, count);
                            }
                            // The best remaining set is used for the forward report, and the type
                            // is recorded before it is reset to Pass.
                            ForvardReportModel fr = this.ReportOptimiztionForvard(this._logicTestParam.AllStatistic, this._logicTestParam.ParamValueList, this._logicTestParam.Robot,
                                this._logicTestParam.PeriodTest);
                            this._logicTestParam.ReportForvardTest = fr;

                            var s = this._dataRobots.TesterVisualisation.TypeTesting;
                            this._logicTestParam.ReportForvardTest.TypeTest = s;
                            this._dataRobots.TesterVisualisation.TypeTesting = TypeRunTest.Pass;
                        }
                        break;
                    }
                case TypeRunTest.ForvardFull:
                    {
                        this.OptimizationManyThreads(wokerOptimization, perTest, robotOptim, 6, stratetgyItem);
                        // The full forward type uses the whole list, but only when it has at least
                        // one entry.
                        if (this._logicTestParam.ParamValueList != null && this._logicTestParam.ParamValueList.Count > 0)
                        {
                            ForvardReportModel fr = this.ReportOptimiztionForvard(this._logicTestParam.AllStatistic, this._logicTestParam.ParamValueList, this._logicTestParam.Robot,
                                this._logicTestParam.PeriodTest);
                            this._logicTestParam.ReportForvardTest = fr;
                            var s = this._dataRobots.TesterVisualisation.TypeTesting;
                            this._logicTestParam.ReportForvardTest.TypeTest = s;
                            this._dataRobots.TesterVisualisation.TypeTesting = TypeRunTest.Pass;
                        }

                        break;
                    }
                // These two types finish without running passes; the cleanup below still runs.
                case TypeRunTest.ForvardTrue:
                    break;
                case TypeRunTest.NoRunTesting:
                    break;
                case TypeRunTest.OptimForPortf:
                default:
                    // OptimForPortf and any type not listed above throw.
                    throw new ArgumentOutOfRangeException();
            }

            // The cleanup is skipped for a robot that is already disposed. The function bag is
            // cleared only when IsBuildOpenTrade is true.
            if (!robotOptim.IsDispose)
            {
                robotOptim.CandleList?.Clear();
                if (_dataRobots.SetTerminal.IsBuildOpenTrade == true)
                    if (robotOptim.FunctionalityList != null) robotOptim.FunctionalityList.BagClear();
                robotOptim.ClearList();
                InitializeClear();
                NewDisposeStatistighas();
            }
        }



        /// <summary>
        /// Builds one pass per requested count. Each pass gets its own robot clone, parameter
        /// objects, optional market tables and history loader. All history loads are awaited, then
        /// every pass runs on a long-running task, and the method waits for all of them. A best
        /// list is then chosen and stored in _logicTestParam.
        /// </summary>
        private void OptimizationManyThreads(BackgroundWorker wokerOptimization, PeriodTestModel perTest, BaseRobotModel robotOptim, int countOptim, StratetgyItem stratetgyItem)
        {
            // Fixes the robot's parameter ranges and test period before it is cloned, so every
            // clone starts from the same settings.
            EditParamOptimization(robotOptim);
            SetSymbolParam(_dataRobots, robotOptim, perTest);

            var listOptimClass = new List<OptimClass>();
            var listAdTest = new List<LogicTestParam>();
            var listLogicTestOptim = new List<LogicTestParam>();
            var listLoad = new List<LoadedPage>();

            // Holds every clone made, across all attempts, so an out-of-memory failure can dispose
            // them. The values are always null.
            Dictionary<DralaTec.Model.BaseRobotModel, Symbols> 
                listBaseRobotModels = new Dictionary<BaseRobotModel, Symbols>();
            
            int i = 0;
            do
            {
                // Each attempt starts from empty lists, so passes from a failed attempt are not
                // run again.
                listOptimClass.Clear();
                listAdTest.Clear();
                listLogicTestOptim.Clear();
                listLoad.Clear();

                try
                {
                    // One terminal set is shared by all passes of an attempt.
                    AllTerminals terminals = new AllTerminals(_dataRobots.Terminals.EndServer, null, false);
                    for (int j = 0; j < countOptim; j++)
                    {
                        DralaTec.Model.BaseRobotModel rb2 =
                            (DralaTec.Model.BaseRobotModel)robotOptim.Clone();

                        listBaseRobotModels.Add(rb2, null);
                        // After these two lines the backtest flag on the shared terminal ends as
                        // true.
                        if(_dataRobots.Terminals.EndServer.SelectAccountIsBacktest)
                            terminals.EndServer.SelectAccountIsBacktest = false;
                        terminals.EndServer.SelectAccountIsBacktest = true;

                        // Takes a clone of the account named in the clone's settings and places it
                        // on the deal center used for the pass.
                        AccoutItem accItem =
                            (AccoutItem)
                            _dataRobots.Terminals.DealCenter.GetAccount(rb2.SettingsRobotFile.NameAccount).Clone();

                        terminals.DealCenter = _dataRobots.Terminals.DealCenter;
                        terminals.DealCenter.Account.AccountItem = accItem;

                        // Each pass gets two parameter objects: adTest is built from the current
                        // run with the strategy and the account, and the pass runs on
                        // logicTestOptim, which is built from adTest.
                        LogicTestParam adTest = CreateLogicTestParam(perTest, rb2, _logicTestParam, null, stratetgyItem,
                                null, _dataRobots.Terminals.DealCenter.GetAccount(rb2.SettingsRobotFile.NameAccount));

                        var optim = new OptimClass(this);
                        optim.Period = perTest;
                        optim.Brm = rb2;
                        optim.NumberOptim = j;
                        optim.wokerOptimization = wokerOptimization;

                        SetTablesForTest(rb2);

                        LogicTestParam logicTestOptim = CreateLogicTestParam(perTest, rb2, adTest, null, null, null,
                            null);
                        optim.logicTestParam = logicTestOptim;

                        listOptimClass.Add(optim);
                        listAdTest.Add(adTest);
                        listLogicTestOptim.Add(logicTestOptim);

                        // With the day/week table enabled, each pass generates markets from its
                        // own cloned market and day-work rows for all of the robot's symbol names,
                        // with messages suppressed.
                        if (_dataRobots.TesterVisualisation.IsCalcTableDayWeekFinishTest)
                        {
                            ObservableCollection<Markets> markets = new ObservableCollection<Markets>();
                            foreach (var item in rb2.TableMarkets.TestTabl1)
                            {
                                markets.Add((Markets)item.Clone());
                            }
                            ObservableCollection<TableDayWork> dayWorks = new ObservableCollection<TableDayWork>();
                            foreach (var item in rb2.TableDayWorks)
                            {
                                dayWorks.Add((TableDayWork)item.Clone());
                            }

                            var markGen =
                                new GeneratisationMarkets(markets, dayWorks,
                                                          rb2.AllSymbols.AllSymbol.ListSymbolname.Select(
                                                              x => x.SymbolName).ToObservableCollection())
                                    {IsNoMessge = true};
                            markGen.Start();
                        }

                        // The loader gets the shared history candles, the clone and the thread
                        // limit from the genetic settings. Its LoadedData task is awaited below.
                        var loaded = new LoadedPage(
                            true,
                            _mainDispatcher,
                            _dataRobots.Terminals,
                            _dataRobots.SetGlobalTerminal.FsTesterTerminalTesterHistory.ListHistoryCandle,
                            rb2,
                            this._dataRobots.SettingsGenetic.MaxThread);

                        listLoad.Add(loaded);
                    }
                    

                    // All history loads must finish before any optimisation pass starts.
                    var listt = listLoad.Select(x => x.LoadedData).ToList();

                    Task.WaitAll(listt.ToArray());

                    // LongRunning gives each pass a dedicated thread instead of a pool thread.
                    var tsk =
                        listOptimClass.Select(
                            optim =>
                            Task.Factory.StartNew(() => optim.ThreadOptim_DoWork(null, null), TaskCreationOptions.LongRunning)).ToList();
                    Task.WaitAll(tsk.ToArray());
                }
                catch (Exception e)
                {
                    // Out-of-memory cleanup: every clone made so far releases its candles and is
                    // disposed, the lists are emptied, statistics are released, and two
                    // collections run before a wait of 100 ms times the attempt number.
                    if (e.Message.Contains("недостаточно памяти") || e.Message.Contains("There is not enough memory"))
                    {
                        foreach (var brm in listBaseRobotModels.Keys)
                        {
                            if (brm != null)
                            {
                                brm.CandleList?.Clear();

                                brm.CandleList = null;
                                brm.Dispose();
                            }
                        }
                        listOptimClass.Clear();
                        listAdTest.Clear();
                        listLogicTestOptim.Clear();
                        listLoad.Clear();
                        NewDisposeStatistighas();
                        i++;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        Thread.Sleep(i * 100);
                    }
                    else throw e;
                }

            } while (((listOptimClass.Count == 0 && i > 0) || listOptimClass.Any(x => x.IsOptim == false)) && i <= 10);

            // Collects the script names of the passes that never completed.
            List<string> lstErrorRobots = new List<string>();

            foreach (var opt in listOptimClass)
            {
                if (!opt.IsOptim)
                    lstErrorRobots.Add(((BaseRobotModel)opt.Brm).SettingsRobotFile.NameScript);
            }


            // When several passes failed, duplicate names are removed and one dialog lists them
            // all.
            if (lstErrorRobots.Count > 1)
            {
                lstErrorRobots = lstErrorRobots.Distinct().ToList();
                string sir = string.Join(" ", lstErrorRobots.ToArray());

                MessageBox.ShowDialog("Не удалось провести оптимизацию " + sir);
            }
            else if (lstErrorRobots.Count == 1)
            {
                MessageBox.ShowDialog("Не удалось провести оптимизацию " + lstErrorRobots.First());
            }

            // If any pass produced a forward report, the combined optimisation report is attached
            // to the current forward report, the type is recorded and reset to Pass, and the first
            // pass's profit list becomes the parameter list.
            if (listOptimClass.Any(x => x.ReportForvard != null))
            {
                ReportOptimModel rpe =
                    this.ReportOptimiztion(_logicTestParam.AllStatistic, _logicTestParam.ParamValueList, 0, null);
                _logicTestParam.ReportForvardTest.ReportOptimModel = rpe;

                var s = this._dataRobots.TesterVisualisation.TypeTesting;
                _logicTestParam.ReportForvardTest.TypeTest = s;
                this._dataRobots.TesterVisualisation.TypeTesting = TypeRunTest.Pass;

                _logicTestParam.ParamValueList = listOptimClass.First().Report.ListUserParam;
            }
            else
            {
                // Otherwise the pass whose first profit entry is highest wins; that entry is its
                // best, because ReportManyTest sorts highest first. Example: top profits 120, 340
                // and 90 select the second pass.
                ReportOptimModel rpe =
                listOptimClass.Select(rp => rp.Report).OrderByDescending(x => (double)x.ListUserParam.First().Value).First();
                this._logicTestParam.ParamValueList = rpe.ListUserParam;
            }

            // Once the result is taken, each pass's report bags are cleared and the references
            // dropped, so the reports can be collected.
            foreach (var optim in listOptimClass)
            {
                if (optim.Report != null)
                    optim.Report.BagClear();
                if (optim.ReportForvard != null)
                    optim.ReportForvard.BagClear();

                optim.Report = null;
                optim.ReportForvard = null;
            }
        }

        /// <summary>
        /// Sorts the sets' parameter lists by their "Profit" value, highest first, and finds the
        /// entry that matches the first set's result. From that entry it picks the original set
        /// whose report and symbol detail fill the report. The last argument is not read.
        /// </summary>
        private ReportOptimModel ReportOptimiztion(Statistic statistic, List<ParamOptimizationModel> list, int numberOptim, List<UserStatisticParam> listUserParam)
        {
            var repOptim = new ReportOptimModel();

            repOptim.Statistic = statistic;

            // The cast reads each set's "Profit" value as a double; every set must contain an
            // entry with that name.
            repOptim.ListUserParam = list.Select(l => l.UserParam).OrderByDescending(x => (double)x.First(o => o.Name == "Profit").Value).ToList();
            // Finds the last sorted entry whose profit text equals the first set's ProfitPip text,
            // and maps that entry back to its position in the unsorted list.
            int index =
                repOptim.ListUserParam.IndexOf(
                    repOptim.ListUserParam.Last(
                        u => u.First(z => z.Name == "Profit").Value.ToString() == list[0].ReportTest.ProfitPip.ToString()));

            // Matches by reference, so the set found is the one whose UserParam list is that exact
            // object.
            int listIndex = list.FindIndex(l => object.ReferenceEquals(l.UserParam, repOptim.ListUserParam[index]));

            repOptim.ReportTest = list[listIndex].ReportTest;
            // The number shown is the position in the sorted order. Example: sorted profits 300,
            // 200, 150 with a first-set profit of 200 give "(1)".
            repOptim.ReportTest.OptimNumber = $"({index})";
            repOptim.NumberOptim = numberOptim;
            repOptim.SourceTestName = list[listIndex].SymbolDetail;
            _logicTestParam.StopwatchElapsedMilliseconds = _logicTestParam.Stopwatch.Elapsed;
            return repOptim;
        }

        /// <summary>
        /// Chooses the set with the highest non-negative ProfitPip, clones the robot, applies that
        /// set's parameters and runs a forward test on the clone through StartPortfelTest. The
        /// returned model is the forward report of that run. An empty list returns null; if every
        /// ProfitPip is negative, an unfilled model is returned.
        /// </summary>
        private ForvardReportModel ReportOptimiztionForvard(Statistic statistic, List<ParamOptimizationModel> list, BaseRobotModel brm, PeriodTestModel period)
        {
            var repOptim = new ForvardReportModel();
            double minProf = 0;
            int index = 0;
            bool isHaveNoNull = false;
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // With >= a later set wins a tie. Example: ProfitPip values -5, 30, 30, 10
                    // select index 2.
                    if (list[i].ReportTest.ProfitPip >= minProf)
                    {
                        minProf = list[i].ReportTest.ProfitPip;
                        index = i;
                        isHaveNoNull = true;
                    }
                }
            }
            else return null;

            if (isHaveNoNull)
            {
                // These fields are set before the forward run, and the model is then replaced by
                // the one that run produced.
                repOptim.Statistic = statistic;
                repOptim.ListUserParam = list[index].UserParam;
                repOptim.ReportTest = list[index].ReportTest;
                repOptim.SourceTestName = list[index].SymbolDetail;

                _logicTestParam.StopwatchElapsedMilliseconds = _logicTestParam.Stopwatch.Elapsed;
                AllTerminals terminals = new AllTerminals(_dataRobots.Terminals.EndServer);
                terminals.EndServer.SelectAccountIsBacktest = false;

                // The forward test runs on a clone, so the robot passed in keeps its own
                // parameters.
                DralaTec.Model.BaseRobotModel rb =
                    (DralaTec.Model.BaseRobotModel)brm.Clone();

                terminals.DealCenter = _dataRobots.Terminals.DealCenter;

                terminals.DealCenter.Account.AccountItem = _dataRobots.Terminals.DealCenter.GetAccount(brm.SettingsRobotFile.NameAccount);
                terminals.DealCenter.Account.AccountItem.Balance = terminals.DealCenter.Account.AccountItem.Balance;

                // The chosen set's single-parameter report is applied to the clone.
                this.ChangerParametersIndividum(repOptim.ReportTest.ReportOptimOneParam, rb);
                // The current run's parameters now point at the clone, and ReportManyTest runs
                // with the original robot's statistics.
                LogicTestParam adt = _logicTestParam;
                adt.Robot = rb;
                this.ReportManyTest(brm.Statistics, 0, list[index].SymbolDetail);

                LogicTestParam logicTestOptim = CreateLogicTestParam(period, rb, adt, null, null, null, null, false);
                // Marks the parameters as a single-set forward run.
                logicTestOptim.IsReportOptimOneParamForvard = true;

                _dataRobots.TesterVisualisation.RebuildWorking = false;
                // The forward day count comes from the period, and the clone's rebuild method is
                // cleared before the run.
                _dataRobots.TesterVisualisation.DaysForward = period.ForvardDayTime;
                rb.FunctionalityList.ReBildAlgoritmMethod = null;

                this.StartPortfelTest(null, logicTestOptim.Robot, period, logicTestOptim);
                repOptim = logicTestOptim.ReportForvardTest;

                // The terminal set is disposed once the forward report has been taken.
                terminals.Dispose();
            }
            return repOptim;
        }

        // Изменения параметров популяции 
        private void EditParamOptimization(BaseRobotModel brm)
        {
            // Counts which of the robot's current parameters are enabled or disabled and fixes the
            // ranges when the two counts cover them all. Parameters marked Selected or OnlyBest
            // then have their start, stop, step and value copied onto the robot's settings, and
            // OnlyBest entries in six settings groups are set to their best value.
            var us = brm.CerrentUserParam;
            #region
            var ut = new UserSetting("Optimization", 1, 0, 0, 0, 0);
            var isEq = false;


            var plus = 0;
            // An expert parameter counts as enabled when its Parametr contains the name of a robot
            // setting whose value is true. This query can return one parameter several times.
            List<UserSetting> ls = (from t in us where t.Group == "EurekaParam Эксперт" from s in brm.ListUserSetting where t.Parametr.Contains(s.Name) && s.Value is bool set && set select t).ToList();

            // Filtering the parameter list again counts each enabled expert parameter only once.
            List<UserSetting> lst = us.Where(t => t.Group == "EurekaParam Эксперт").Where(t => ls.Contains(t)).ToList();
            plus += lst.Count;

            // Non-expert parameters whose Parametr is contained in the Optimization setting's
            // Parametr are added to the enabled count.
            ls = us.Where(t => t.Group != "EurekaParam Эксперт").Where(t => ut.Parametr.Contains(t.Parametr)).ToList();
            plus += ls.Count;


            var minus = 0;
            // Expert parameters tied to a false setting count as disabled, each one counted once.
            ls = (from t in us where t.Group == "EurekaParam Эксперт" from s in brm.ListUserSetting where t.Parametr.Contains(s.Name) && s.Value is bool set && set == false select t).ToList();
            lst = us.Where(t => t.Group == "EurekaParam Эксперт").Where(t => ls.Contains(t)).ToList();
            minus += lst.Count;


            // Of the matching non-expert parameters, those marked BestAndSelected are also counted
            // as disabled.
            ls = us.Where(t => t.Group != "EurekaParam Эксперт").Where(t => ut.Parametr.Contains(t.Parametr)).ToList();
            if (ls.Count > 0)
            {
                var fst = ls.Where(ftr => ftr.GeneticCode == GeneticCode.BestAndSelected).ToList();

                minus += fst.Count;
            }

            // Equality means the enabled and disabled counts together equal the total. Example: 10
            // parameters with 6 enabled and 4 disabled.
            if (plus == us.Count - minus)
                isEq = true;


            if (isEq)
            {
                // Every numeric setting gets a zero step, starting at its current value and
                // stopping 10 above it (value 25 gives 25 to 35). String settings are fixed to
                // SelectParam.
                foreach (var ups in brm.ListUserSetting)
                {
                    if (ups.Value is double ddb)
                    {
                        ups.Start = ddb;
                        ups.Step = 0;
                        ups.Stop = ddb + 10;
                    }
                    else if (ups.Value is int dint)
                    {
                        ups.Start = dint;
                        ups.Step = 0;
                        ups.Stop = dint + 10;
                    }
                    else if (ups.Value is string str)
                    {
                        ups.Start = ups.SelectParam;
                        ups.Step = 0;
                        ups.Stop = ups.SelectParam;
                    }
                }
            }
            #endregion

            // BestAndSelected parameters are skipped; each other parameter is applied to the robot
            // setting with the same name.
            foreach (var upssl in us.Where(x => x.GeneticCode != GeneticCode.BestAndSelected).ToList())
            {
                var profit = brm.ListUserSetting.FirstOrDefault(x => x.Name == upssl.Parametr);

                // Opt's text has commas turned into dots before it is compared. For a Selected
                // parameter, the start changes only when both the value and the start differ from
                // Opt.
                if (profit != null && profit.Value.ToString() != upssl.Opt.ToString().Replace(",", ".") && profit.Start.ToString() != upssl.Opt.ToString().Replace(",", ".") && upssl.GeneticCode == GeneticCode.Selected)
                {
                    profit.Start = upssl.Opt;

                    // A positive StartInSpinUp becomes the value; otherwise the value takes the
                    // new start, cast to the value's current type.
                    if (upssl.StartInSpinUp > 0)
                        profit.Value = upssl.StartInSpinUp;
                    else
                    {
                        if (profit.Value is int)
                        {
                            profit.Value = (int)profit.Start;
                        }
                        if (profit.Value is double)
                        {
                            profit.Value = (double)profit.Start;
                        }
                    }
                }

                // A positive StopInSpinUp replaces the stop when its text differs.
                if (profit != null && profit.Stop.ToString() != upssl.StopInSpinUp.ToString().Replace(",", ".") && upssl.GeneticCode == GeneticCode.Selected && upssl.StopInSpinUp > 0)
                {
                    profit.Stop = upssl.StopInSpinUp;
                }

                // The step is copied when it differs. The else branch below handles OnlyBest
                // parameters, for which this step condition never holds.
                if (profit != null && profit.Step.ToString() != upssl.Step.ToString().Replace(",", ".") && upssl.GeneticCode == GeneticCode.Selected)
                {
                    profit.Step = upssl.Step;
                }

                else if (profit != null && upssl.GeneticCode == GeneticCode.OnlyBest)
                {
                    // OnlyBest fixes the value and start at Opt with a zero step and a stop 10
                    // above. A string setting is pinned to Select in every field.
                    if (profit.Value is int)
                    {
                        profit.Value = (int)upssl.Opt;
                        profit.Start = (int)upssl.Opt;
                        profit.Stop = (int)upssl.Opt + 10;
                        profit.Step = 0;
                    }
                    if (profit.Value is double)
                    {
                        profit.Value = (double)upssl.Opt;
                        profit.Start = (double)upssl.Opt;
                        profit.Stop = (int)upssl.Opt + 10;
                        profit.Step = 0;
                    }
                    if (profit.Value is string)
                    {
                        profit.Value = upssl.Select;
                        profit.Start = upssl.Select;
                        profit.Stop = upssl.Select;
                        profit.Step = 0;
                        profit.SelectParam = upssl.Select;
                    }

                }
            }


            // In each settings group, an OnlyBest entry is set to its best value: bools to false,
            // ints and doubles to Opt. The five blocks below apply the same rule to the other
            // groups.
            foreach (var usl in brm.SettingsScript.FilterSettings.ListUserSetting)
            {
                if (usl.ControlParamGenBuild == ControlParamGenBuild.OnlyBest)
                {
                    if (usl.Value is bool)
                        usl.Value = false;
                    else if (usl.Value is int)
                        usl.Value = (int)usl.Opt;
                    else if (usl.Value is double)
                        usl.Value = (double)usl.Opt;
                }
            }
            // Same OnlyBest rule, applied to the currency settings.
            foreach (var usl in brm.SettingsScript.CurrencySettings.ListUserSetting)
            {
                if (usl.ControlParamGenBuild == ControlParamGenBuild.OnlyBest)
                {
                    if (usl.Value is bool)
                        usl.Value = false;
                    else if (usl.Value is int)
                        usl.Value = (int)usl.Opt;
                    else if (usl.Value is double)
                        usl.Value = (double)usl.Opt;
                }
            }
            // Same OnlyBest rule, applied to the expert settings.
            foreach (var usl in brm.SettingsScript.ExpertSettings.ListUserSetting)
            {
                if (usl.ControlParamGenBuild == ControlParamGenBuild.OnlyBest)
                {
                    if (usl.Value is bool)
                        usl.Value = false;
                    else if (usl.Value is int)
                        usl.Value = (int)usl.Opt;
                    else if (usl.Value is double)
                        usl.Value = (double)usl.Opt;
                }
            }
            // Same OnlyBest rule, applied to the function settings.
            foreach (var usl in brm.SettingsScript.FunctionSettings.ListUserSetting)
            {
                if (usl.ControlParamGenBuild == ControlParamGenBuild.OnlyBest)
                {
                    if (usl.Value is bool)
                        usl.Value = false;
                    else if (usl.Value is int)
                        usl.Value = (int)usl.Opt;
                    else if (usl.Value is double)
                        usl.Value = (double)usl.Opt;
                }
            }
            // Same OnlyBest rule, applied to the psychology settings.
            foreach (var usl in brm.SettingsScript.PsychologySettings.ListUserSetting)
            {
                if (usl.ControlParamGenBuild == ControlParamGenBuild.OnlyBest)
                {
                    if (usl.Value is bool)
                        usl.Value = false;
                    else if (usl.Value is int)
                        usl.Value = (int)usl.Opt;
                    else if (usl.Value is double)
                        usl.Value = (double)usl.Opt;
                }
            }

            // Same OnlyBest rule, applied to the universal layer, the last group.
            foreach (var usl in brm.SettingsScript.UniversalLayer.ListUserSetting)
            {
                if (usl.ControlParamGenBuild == ControlParamGenBuild.OnlyBest)
                {
                    if (usl.Value is bool)
                        usl.Value = false;
                    else if (usl.Value is int)
                        usl.Value = (int)usl.Opt;
                    else if (usl.Value is double)
                        usl.Value = (double)usl.Opt;
                }
            }
        }

        /// <summary>
        /// Sets the test period and time frame on the robot's combined symbol. A null period leaves
        /// the robot unchanged.
        /// </summary>
        public void SetSymbolParam(DataRobots dataRobots, BaseRobotModel brm, PeriodTestModel perTest)
        {
            #region InitializePeriodTest

            if (perTest != null)
            {
                // The current time starts at the beginning of the test.
                brm.AllSymbols.AllSymbol.DateTimeBegin = perTest.BegingTest;
                brm.AllSymbols.AllSymbol.DateTimeEnd = perTest.EndingTest;
                brm.AllSymbols.AllSymbol.DateTimeNow = perTest.BegingTest;
                // The period is given in five-minute bars, 12 per hour; for example, 4 hours give
                // 48.
                brm.AllSymbols.AllSymbol.NominalPeriodFiveMinuts = perTest.NominalHour * 12;
                // Indices 0 to 6 map to time frames 1, 5, 15, 30, 60, 240 and 1440. Any other
                // index keeps TimeFrame5.
                NameTimeFrames nameTimeFrame = NameTimeFrames.TimeFrame5;
                switch (perTest.NominalSelectHour)
                {
                    case 0:
                        nameTimeFrame = NameTimeFrames.TimeFrame1;
                        break;
                    case 1:
                        nameTimeFrame = NameTimeFrames.TimeFrame5;
                        break;
                    case 2:
                        nameTimeFrame = NameTimeFrames.TimeFrame15;
                        break;
                    case 3:
                        nameTimeFrame = NameTimeFrames.TimeFrame30;
                        break;
                    case 4:
                        nameTimeFrame = NameTimeFrames.TimeFrame60;
                        break;
                    case 5:
                        nameTimeFrame = NameTimeFrames.TimeFrame240;
                        break;
                    case 6:
                        nameTimeFrame = NameTimeFrames.TimeFrame1440;
                        break;
                }


                brm.AllSymbols.AllSymbol.SelectPeriod = nameTimeFrame;
                brm.AllSymbols.AllSymbol.NominalPeriodFiveMinuts = perTest.NominalHour * 12;
            }
            #endregion
        }

        /// <summary>
        /// Runs the parameter optimisation for a robot over a period and then makes a backtest
        /// terminal with the robot's account the selected terminal. The history terminal's events
        /// are then driven from the start of the period.
        /// </summary>
        public void StartPortfelTest(BackgroundWorker woker, BaseRobotModel brm, PeriodTestModel period, LogicTestParam logic)
        {
            // A parameter object is built from the one passed in, and the module flag is cleared
            // before the optimisation reads it.
            var adTest = CreateLogicTestParam(period, brm, logic, null, null, null, null);
            _isModul = false;
            adTest.TypeTest = EnumerableExtens.Parse<TesterTypeUniversal, string>(_logicTestParam.ReportTest.ReportOdinType);

            // TypeTest ends as ForvardHalf whatever the report label says; the parse above still
            // needs _logicTestParam.ReportTest to exist.
            adTest.TypeTest = TesterTypeUniversal.ForvardHalf;
            this._logicTestParamOptim = new LogicTestParam();
            LogicTestParam logicTestOptim = CreateLogicTestParam(period, brm, adTest, this._logicTestParamOptim, null, null, null, false);
            // Rebuild is switched on for the optimisation that follows.
            _dataRobots.TesterVisualisation.RebuildWorking = true;

            // Builds the combinations from all current parameters outside the "Стратегии" group
            // and keeps at most the first 50. Example: 120 combinations keep 50; 30 keep 30. The
            // same cap is passed as the pass count, which StratOptimisation uses only for plain
            // optimisation.
            _listOptim = ParamListOptimModel.CreateListOptim(adTest.Robot.CerrentUserParam.Where(b => b.Group != "Стратегии").ToList(),
                                                             _dataRobots.SettingsGenetic.NumberCartesian, false);
            _logicTestParamOptim.ParamValueList = _listOptim.GetRange(0, _listOptim.Count < 50 ? _listOptim.Count : 50);

            StratOptimisation(null, period, _logicTestParamOptim.ParamValueList, _listOptim.Count < 50 ? _listOptim.Count : 50, brm, this._logicTestParamOptim.StrategyItem);

            // After the optimisation, a backtest terminal gets the robot's account and becomes the
            // selected terminal.
            AllTerminals allTerminals = new AllTerminals(_dataRobots.Terminals.EndServer, null, false);
            allTerminals.EndServer.SelectAccountIsBacktest = true;

            AccoutItem accItem = _dataRobots.Terminals.DealCenter.GetAccount(brm.SettingsRobotFile.NameAccount);
            allTerminals.DealCenter = _dataRobots.Terminals.DealCenter;
            allTerminals.DealCenter.Account.AccountItem = accItem;

            _scriptReserv.TerminalEvents(_mainDispatcher);

            // The robot's backtest day starts at the beginning of the period; the history
            // terminal's events are driven from that day.
            brm.DayTimeBacktest = period.BegingTest;

            AllTerminals terminals = allTerminals;

            _dataRobots.TerminalCollection.SelectTerminal = terminals;
            _dataRobots.TerminalHistory.TerminalEvents(null);

            _dataRobots.TerminalHistory.TradersTimeEvents(brm.DayTimeBacktest);
        }


        /// <summary>
        /// Holds one optimisation pass and its results. The fields typed object are cast at use:
        /// Brm to BaseRobotModel, Period to PeriodTestModel, logicTestParam to LogicTestParam, and
        /// the owner to LogicTestHistory.
        /// </summary>
        private class OptimClass
        {
            public OptimClass(LogicTestHistory logicTestHistory)
            {
                this._logicTestHistory = logicTestHistory;
            }

            /// <summary>
            /// The owning instance, through which the pass reaches the shared data and the report
            /// methods.
            /// </summary>
            private object _logicTestHistory;
            public object ThreadOptim;

            public object Brm;
            public object Period;
            public object logicTestParam;
            private ReportOptimModel _report;

            public ReportOptimModel Report
            {
                get { return _report; }
                set
                {
                    _report = value;
                }
            }

            private ForvardReportModel _reportForvard;

            public ForvardReportModel ReportForvard
            {
                get { return _reportForvard; }
                set
                {
                    _reportForvard = value;
                }
            }

            /// <summary>
            /// True only after Work has returned without throwing. OptimizationManyThreads checks
            /// it to decide on another attempt and to name failed passes.
            /// </summary>
            private bool _isOptim;

            public bool IsOptim
            {
                get { return _isOptim; }
                set
                {
                    _isOptim = value;
                }
            }

            /// <summary>
            /// Index of this pass within its attempt; it is passed to ReportManyTest.
            /// </summary>
            public int NumberOptim;
            public object wokerOptimization;
            /// <summary>
            /// Filled by CalcOptim from the solution's report and handed to the forward report.
            /// </summary>
            public List<ParamOptimizationModel> ListOptim;


            /// <summary>
            /// Has a DoWork handler's signature but is called directly with null arguments from a
            /// task.
            /// </summary>
            public void ThreadOptim_DoWork(object sender, DoWorkEventArgs e)
            {
                int i = 0;
                do
                {
                    try
                    {
                        Work();
                        // An early return from Work also counts as success here.
                        IsOptim = true;
                    }
                    catch (Exception ex)
                    {
                        // Retries the pass up to 11 times only on out-of-memory text; any other
                        // failure from Work is passed on.
                        if (ex.Message.Contains("недостаточно памяти") ||
                            ex.Message.Contains("There is not enough memory"))
                        {
                            i++;
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            GC.Collect();
                        }
                        else throw ex;
                    }
                } while (IsOptim == false && i <= 10);
            }

            private void Work()
            {
                // A new worker is created for this pass and handed to ModulSolutionClass.
                BackgroundWorker woker = new BackgroundWorker();
                LogicTestHistory logicTestHistory = (LogicTestHistory)_logicTestHistory;

                double profit = 0;

                string error = "";
                try
                {
                    var logic = (LogicTestParam)logicTestParam;

                    // The calculation runs twice on the same parameter object. The error prefix is
                    // changed after each stage, so the dialog names the last stage passed.
                    CalcOptim(this, woker);

                    error = "Не выполнено на 84 строке в логике тестирования. ";

                    CalcOptim(this, woker);

                    error = "Не выполнено на 92 строке в логике тестирования. ";
                    // Without a test report the pass ends here and counts as done.
                    if (logic.ReportTest == null) return;

                    Statistic stat = logic.AllStatistic;

                    // The pass's own report, followed by a forward report built from the parameter
                    // list of its calculation.
                    Report = logicTestHistory.ReportManyTest(stat, NumberOptim, logic.Symbols);

                    ForvardReportModel fr =
                        logicTestHistory.ReportOptimiztionForvard(stat, ListOptim, (BaseRobotModel) Brm,
                                                 (PeriodTestModel)Period);
                    // A forward report, when one exists, carries this pass's report, and its
                    // ProfitPip becomes the profit used below.
                    if (fr != null)
                    {
                        ReportForvard = fr;
                        ReportForvard.ReportOptimModel = Report;

                        if (ReportForvard.ReportTest != null)
                            profit = ReportForvard.ReportTest.ProfitPip;
                    }

                    // The clone's ranges and period are set again before it trades on a fresh
                    // terminal.
                    logicTestHistory.EditParamOptimization((BaseRobotModel) Brm);
                    logicTestHistory.SetSymbolParam(logicTestHistory._dataRobots, (BaseRobotModel) Brm, (PeriodTestModel) Period);

                    // A backtest terminal with a clone of the robot's account; the balance and
                    // profit recorded on the robot come from it and from the forward report.
                    AllTerminals terminals = new AllTerminals(logicTestHistory._dataRobots.Terminals.EndServer, null, false);

                    terminals.EndServer.SelectAccountIsBacktest = true;
                    AccoutItem accItem =
                        (AccoutItem)
                        logicTestHistory._dataRobots.Terminals.DealCenter.GetAccount(((BaseRobotModel) Brm).SettingsRobotFile.NameAccount).Clone();

                    terminals.DealCenter = logicTestHistory._dataRobots.Terminals.DealCenter;
                    terminals.DealCenter.Account.AccountItem = accItem;

                    ((BaseRobotModel) Brm).LastTraidPeriod = DateTime.Now;
                    ((BaseRobotModel) Brm).LastTraidEquti = (double)accItem.Balance;
                    ((BaseRobotModel) Brm).LastAllProfit = (decimal)profit;

                    // One deal center item per non-archived item. Each starts at the beginning of
                    // the period with an empty robot list, a cloned account, both start and stop
                    // flags set and the shared lot control.
                    ObservableCollection<DealCenterItem> listDealCenterItem =
                        logicTestHistory._dataRobots.Terminals.DealCenter.DealCenterItems.Where(x => x.IsArchive == false).Select(
                            acc =>
                            new DealCenterItem(terminals,
                                               ((PeriodTestModel) Period).BegingTest,
                                               new ObservableCollection<RobotsItem>(),
                                               (AccoutItem) acc.Account.Clone())
                                {
                                    IsStartNow = true,
                                    IsStopNow = true,
                                    ControlLot =
                                        logicTestHistory._dataRobots.ControlLot
                                }).ToObservableCollection();
                    // Position fields are cleared so each item starts with no open positions; the
                    // items are added to the robot's list.
                    foreach (var itm in listDealCenterItem)
                    {
                        itm.LastOneBuyPosition = null;
                        itm.LastOneSellPosition = null;
                        itm.Position = null;
                        itm.ListPosition = null;
                        ((BaseRobotModel) Brm).ListDealCenterItem.Add(itm);
                    }

                    // A terminal built on these items becomes the selected terminal, so the
                    // history events run on this pass's items.
                    terminals = new AllTerminals(logicTestHistory._dataRobots.TerminalCollection.SelectTerminal.EndServer,
                                                 listDealCenterItem,
                                                 false);

                    logicTestHistory._dataRobots.TerminalCollection.SelectTerminal = terminals;
                    logicTestHistory._dataRobots.TerminalHistory.TerminalEvents(null);

                    ((BaseRobotModel) Brm).LastTraidPeriod = DateTime.Now;
                    ((BaseRobotModel) Brm).LastTraidEquti = (double)accItem.Balance;
                    // The recovery factor is the forward profit over its absolute drawdown; for
                    // example, 300 over 150 gives 2.
                    if (ReportForvard?.ReportTest != null)
                        ((BaseRobotModel) Brm).LastRecvertFactor = profit / ReportForvard.ReportTest.AbsoluteDrawdown;


                    // Drives the trading events from the robot's backtest day.
                    logicTestHistory._dataRobots.TerminalHistory.TradersTimeEvents(((BaseRobotModel)Brm).DayTimeBacktest);

                    // Counts closed positions across all deal center items of the pass's terminal.
                    int par = 0;
                    foreach (var dd in terminals.DealCenter.DealCenterItems)
                    {
                        par += dd.HistoryPositions.Count;
                    }

                    // With no trades, candles are sorted newest first and a dialog reports the
                    // script, its portfolio index, the optimisation method and the time range of
                    // the first and last ticks.
                    if (par == 0)
                    {
                        ((BaseRobotModel) Brm).CandleList =
                            ((BaseRobotModel) Brm).CandleList.OrderByDescending(x => x.Time).ToObservableCollection();
                        var testReport =
                            new ReportTestModel(0, 0, ((BaseRobotModel) Brm).CandleList);

                        MessageBox.ShowDialog("Нет истории сделок на оптимизированном проходе. \n" +
                                      ((BaseRobotModel) Brm).SettingsRobotFile.NameScript + "/num =" +
                                      ((BaseRobotModel) Brm).IndexRobotForPortfel +
                                      "\nвыбранный метод в оптимизации: " +
                                      WorkingOptimizeMethod.GetEnumDescription(logicTestHistory._dataRobots.TesterVisualisation.TypeOptimisation) +
                                      "\n множества: " + logicTestHistory._scriptReserv.TestSetOptimisation.SelectOptimTest +
                                      "\n Последняя свеча в истории означает\n 20140625 " +
                                      testReport.HistoryTicks[0].DateOpen.ToLongTimeString() + " // 20140610 " +
                                      testReport.HistoryTicks[testReport.HistoryTicks.Count - 1].DateClose.ToLongTimeString() +
                                      "\nбыло выполнено с этими параметрами в user_param.txt");
                    }

                    ((BaseRobotModel) Brm).FunctionalityList = null;
                    // The pass releases its robot, tester and terminal; Brm is null once this
                    // block has completed.
                    logicTestHistory._scriptReserv.Tester = null;
                    terminals.Dispose();
                    terminals = null;
                    ((BaseRobotModel)Brm).InDispose = false;
                    ((BaseRobotModel)Brm).IsDispose = true;
                    ((BaseRobotModel)Brm).Statistics = null;
                    ((BaseRobotModel)Brm).Dispose();
                    Brm = null;
                }
                catch (Exception ex)
                {
                    // The dialog shows the stage prefix with the message, and the exception is
                    // rethrown so the retry loop in ThreadOptim_DoWork can act on it.
                    MessageBox.ShowDialog(error + ex.Message);
                    throw;
                }
                finally
                {
                    // Clears shared state on the owning instance after each pass, whether it
                    // succeeded or failed.
                    logicTestHistory.InitializeClear();
                }
            }

            /// <summary>
            /// Does the pass's calculation: it runs ModulSolutionClass on the pass's parameters and
            /// derives the same body counts, symbol update, drawdowns and recovery factors as
            /// StartTestLogic, but for this pass only. Order texts and the per-spread profit are
            /// filled in only when IsParseForms is set.
            /// </summary>
            private void CalcOptim(OptimClass optim, BackgroundWorker woker)
            {
                LogicTestHistory logicTestHistory = (LogicTestHistory)_logicTestHistory;

                var ms = new ModulSolutionClass(logicTestHistory._mainDispatcher, null, woker, (LogicTestParam)optim.logicTestParam);

                this.NumberOptim = optim.NumberOptim;

                // The parameter list of the solution's report becomes this pass's list for the
                // forward report.
                ListOptim = ms.Report.ParamValueList;

                var testReport = ms.Report;
                // Same spread divisor as StartTestLogic: a zero SpreadBody counts as 1.
                var blc = ((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody == 0 ? 1 : ((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody;
                testReport.BodyLoss = (int)Math.Round(testReport.AllLossPoint / blc, 0);
                testReport.BodyProfit = (int)Math.Round(testReport.AllProfitPoint / blc, 0);
                testReport.BodySuccessRate = testReport.BodyLoss + testReport.BodyProfit;

                Symbols symb;
                // The module flag is read from the owning instance, which StartPortfelTest has set
                // to false before the passes start.
                if (logicTestHistory._isModul)
                {
                    symb = ((BaseRobotModel)this.Brm).AllSymbols.AllSymbol;
                    ms.OneSymbolUpdate(symb, ((LogicTestParam)optim.logicTestParam).Variables);
                    symb.ReportTestTemp = testReport;
                    ((LogicTestParam)optim.logicTestParam).Symbols = symb;

                    ((LogicTestParam)optim.logicTestParam).BodyLong = ((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody == 0 ? symb.Spread : ((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody;

                    // The modul path assigns the strategy to the symbol's positions directly; the
                    // other path raises a "SetSt" notification.
                    symb.Positions.StrategyItem =
                        ((LogicTestParam)optim.logicTestParam).StrategyItem;
                }
                else
                {
                    symb = ((BaseRobotModel)this.Brm).Symbols.BaseSymbols;
                    symb.OnPropertyChange("ReportTestTemp", testReport);

                    ((LogicTestParam)optim.logicTestParam).Symbols = symb;
                    ((LogicTestParam)optim.logicTestParam).BodyLong = ((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody == 0 ? symb.Spread : ((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody;


                    symb.OnPropertyChange("SetSt", ((LogicTestParam)optim.logicTestParam).StrategyItem);
                }

                ((LogicTestParam)optim.logicTestParam).AverageProfit = Math.Round(testReport.AverageProfitInCurrency, 2);
                ((LogicTestParam)optim.logicTestParam).Account =
                    logicTestHistory._dataRobots.Terminals.DealCenter.Account.AccountItem.DecimalPlaces >= 3
                        ? 1000
                        : 10000;
                ((LogicTestParam)optim.logicTestParam).AbsoluteDrawdown = ((LogicTestParam)optim.logicTestParam).AllStatistic.Drawdown.AbsoluteDrsFin;
                ((LogicTestParam)optim.logicTestParam).MaxDrawdown = ((LogicTestParam)optim.logicTestParam).AllStatistic.Drawdown.MaxDrsFin;
                ((LogicTestParam)optim.logicTestParam).PeriodTest = (PeriodTestModel)Period;
                ((LogicTestParam)optim.logicTestParam).EquitiForGraf = ((LogicTestParam)optim.logicTestParam).AllStatistic.EquitiForGraf;
                ((LogicTestParam)optim.logicTestParam).FrequencyControl =
                    logicTestHistory._dataRobots.SetTerminal.historyTestingFrequencyControl;
                ((LogicTestParam)optim.logicTestParam).SpreadType = logicTestHistory._dataRobots.SetTerminal.historySpreadType;


                ((LogicTestParam)optim.logicTestParam).RecoveryFactorAbsolute =
                    ((LogicTestParam)optim.logicTestParam).ProfitAll / ((LogicTestParam)optim.logicTestParam).AbsoluteDrawdown;
                ((LogicTestParam)optim.logicTestParam).RecoveryFactor = ((LogicTestParam)optim.logicTestParam).ProfitAll / ((LogicTestParam)optim.logicTestParam).MaxDrawdown;

                ((LogicTestParam)optim.logicTestParam).Add = logicTestHistory._dataRobots.SettingsGenetic.AddGenetic;

                // Order texts, the rounded average profit and the total per spread are filled in
                // only when IsParseForms is set.
                if (((LogicTestParam)optim.logicTestParam).IsParseForms)
                {
                    foreach (var order in ((LogicTestParam)optim.logicTestParam).Orders)
                    {
                        order.Arguments.PointProfitStr =
                            Math.Round(order.Arguments.PointProfitCurrenc / symb.LotCoeff, 2) + " Пойнт";
                    }
                    ((LogicTestParam)optim.logicTestParam).AverProf = Logics.GetModulNumberHalfUp(((LogicTestParam)optim.logicTestParam).AverageProfit, 2);

                    // The divisor is the robot's SpreadBody when positive, otherwise the symbol's
                    // spread cast to int. Example: profit 450 over a spread of 20 gives TotalTr
                    // 22.5.
                    var spread = 1;
                    if(((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody > 0)
                        spread = ((LogicTestParam)optim.logicTestParam).Robot.Variables.SpreadBody;

                    else if(symb != null) spread = (int)symb.Spread;

                    ((LogicTestParam)optim.logicTestParam).ReportTest.TotalTr =
                       Math.Round(((LogicTestParam)optim.logicTestParam).ProfitAll / spread, 2);
                }
            }
        }
    }
}
