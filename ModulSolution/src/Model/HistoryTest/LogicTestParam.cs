/*
 * Prepares and runs a replay of historical trading for scripts. SetPeriodTest builds one
 * order-book replayer (GlassLogic) per strategy symbol and stores it in the period's
 * DictGlassLogic, keyed by security ID. The Create and Clear methods reset robot or scanner state
 * and push stored depth into Storages; the robot path also switches the matching glasses into test
 * mode. ExecuteCommonRobotTest and Execute replay trades and depth snapshots instrument by
 * instrument in repeated passes until every instrument is done, has left the test period, or the
 * run is stopped, and both finish by rebuilding the order log through UpdateOrdersLogQsh. The
 * _glassLogic field is shared scratch state that each method reassigns to the glass it is working
 * on.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using HistoryStorage.Logic;
using HistoryStorage.Logic.Tester;
using HistoryStorage.Model;
using ModulSolution.Logic.StaticPartFS;
using DralaTec.Data;
using DralaTec.Delegate;
using DralaTec.Indicators;
using DralaTec.Logic;
using DralaTec.Model;
using DralaTec.Robots;
using DralaTec.ScanerModel;
using BelbeNor.Models;
using Script = DralaTec.Model.Script;


namespace ModulSolution.Model.HistoryTest
{
    /// <summary>
    /// Параметры для симуляции торгов скриптов
    /// </summary>
    public class LogicTestParam
    {
        // ReSharper disable once InconsistentNaming

        /// <summary>
        /// Класс управляется закрытием, созданием заявок
        /// </summary>
        private GlassLogic _glassLogic;

        /// <summary>
        /// Создание стаканов для периода тестирования
        /// </summary>
        /// <param name="basePeriodTest"></param>
        /// <param name="newPeriodTest"></param>
        public void SetPeriodTest(PeriodTestModel basePeriodTest, PeriodTestModel newPeriodTest)
        {
                // The period serves as the search target for the starting index in the base data,
                // and as the second argument to UpdateGlassDepth when no base data is copied; for
                // example, a period of 5 becomes UpdateGlassDepth(1, 5).
                var period = (int)newPeriodTest.Period;
                // Clearing first means the dictionary afterwards holds only the glasses built in
                // this call: one for the first symbol, and one more only when a second symbol is
                // set.
                newPeriodTest.DictGlassLogic.Clear();
                var listSymbol = new List<SecurityModel> { newPeriodTest.StrategyModel.AddSymbols.FirstSymbol };
                if (newPeriodTest.StrategyModel.AddSymbols.SecondSymbol != null)
                    listSymbol.Add(newPeriodTest.StrategyModel.AddSymbols.SecondSymbol);
                // Each symbol gets its own new GlassLogic; the shared _glassLogic field is
                // overwritten on every iteration and is left pointing at the last symbol's glass.
                foreach (var secur in listSymbol)
                {
                    _glassLogic = new GlassLogic
                    {
                        IsServerSecurity = false,
                        PeriodTest = newPeriodTest,
                    };

                    // The server lookup is by security name and option flag. A positive SecurityId
                    // configured on the symbol replaces the looked-up ID, so the depth record, the
                    // base-data match and the dictionary key all use that ID.
                    var serv = DataSocket.GetSecurID(secur.Security, secur.IsOption);
                    if (secur.SecurityId > 0)
                        serv.ID = secur.SecurityId;
					// ReSharper disable once PossibleNullReferenceException
                    _glassLogic.SecurityDepth = DataSocket.GetSecurDepth(serv.ID);
                    // The depth record fetched by ID may lack its identifiers. Code, class code
                    // and ID are filled from the server lookup only when they are empty or zero,
                    // so stored values are never overwritten.
                    if (String.IsNullOrEmpty(_glassLogic.SecurityDepth.Code))
                        _glassLogic.SecurityDepth.Code = serv.Code;
                    if (String.IsNullOrEmpty(_glassLogic.SecurityDepth.ClissCode))
                        _glassLogic.SecurityDepth.ClissCode = serv.ClissCode;
                    if (_glassLogic.SecurityDepth.ID == 0)
                        _glassLogic.SecurityDepth.ID = serv.ID;
                    var securId = serv.ID;

                    // When a base period is given and its strategy has securities, that strategy's
                    // stored data for this ID is copied from the index found by SearchMinDistance
                    // onward; First requires that a security with this ID exists in the base
                    // strategy.
                    if (basePeriodTest?.StrategyModel.Securities != null)
                    {
                        var indexer = Tools.SearchMinDistance(basePeriodTest.StrategyModel.Securities.First(t => t.ID == securId).dEntity, period);
                        // An index of -1 means no match was found; the book then stays empty and
                        // the one-level fill below applies.
                        if (indexer != -1)
                        {
                            _glassLogic.LBook.AddRange(basePeriodTest.StrategyModel.Securities.First(t => t.ID == securId).dEntity
                                .Skip(indexer));
                        }
                    }
                    // Only a glass that received no base data is filled through UpdateGlassDepth,
                    // so a glass is filled either from base data or by that call, never both.
                    if (_glassLogic.LBook.Count == 0)
                    _glassLogic.UpdateGlassDepth(1, (uint)period); //1 уровня
                    // Keyed by the looked-up ID (the explicit SecurityId when one is set), the ID
                    // that lookups by Security.SecurityId find.
                    newPeriodTest.DictGlassLogic.Add(securId, _glassLogic);
                }
        }

        /// <summary>
        /// Удалить параметры 
        /// </summary>
        /// <param name="brm"></param>
        public void ClearParamRobot(BaseRobotModel brm)
        {
            // Resets per-run robot state so a new test starts without the previous run's log, fin
            // info, hashed orders, order statuses and deals. CriticalException, Deals and
            // IsOrdSilPosTransac are skipped when null, while the other collections must exist.
            brm.LoggerFromPeriodTest.Clear();
            brm.CriticalException?.Clear();
            brm.DictFinInfo.Clear();
            brm.DictHashedOrders.Clear();
            brm.ListStatusOrders.Clear();
            brm.Deals?.Clear();
            //панель заявок - очистка.
            brm.IsOrdSilPosTransac?.Clear();

        }

        /// <summary>
        /// Удалить параметры 
        /// </summary>
        /// <param name="bsm"></param>
        /// <param name="periodTest"></param>
        public void ClearParamScaner(BaseScanerModel bsm, PeriodTestModel periodTest)
        {
            // Exceptions are cleared when present. For a dynamic list, the existing GlobalSeries
            // object is emptied and then filled from a freshly constructed GlobalSeries, so the
            // same instance stays in place for anything holding it.
            bsm.CriticalException?.Clear();
            if (bsm.IsDynamicList)
            {
                var glob = new GlobalSeries();
                bsm.GlobalSeries.Clear();
                bsm.GlobalSeries.CopyFrom(glob);
            }
            // Every asset is returned to a flat position with an equal share of the starting
            // money; with StartMoney 100000 and 4 assets, each gets 25000 in Cash, PosCash and
            // PosCashNeed. An empty asset list skips the loop, so the division is never reached.
            foreach (var t in bsm.FinInfoAssets)
            {
                t.NetQuantity = 0;
                t.Cash = t.PosCash = t.PosCashNeed = periodTest.StartMoney / bsm.FinInfoAssets.Count;
                // Chained assignment zeroes locked cash and the security's lot size and bail in
                // one statement.
                t.LockCash = t.Security.LotSize = t.Security.Bail = 0;
                // All position, transaction and logic-position lists are emptied, so no order or
                // position from a previous run carries into the new one.
                t.ListPosTransac.ListPos.Clear();
                t.ListPosTransac.ListTmcEntity.Clear();
                t.ListLogicPosition.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsBlot.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsMem.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsTaken.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsNotTaken.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsTrans.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsOpenSec.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsCloseSec.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsCloseSecTaken.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsCloseSecNotTaken.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsErrorClosePrice.LogicPosList.Clear();
                t.ListLogicPosition.LogicPositionsErrorCloseVolume.LogicPosList.Clear();
                t.ListLogicPosition.ListtDeleteOrders.Clear();
                // Closing counters are zeroed and order generation is re-enabled, leaving the
                // asset as it is at the start of a run.
                t.ListLogicPosition.TakedClose = 0;
                t.ListLogicPosition.LotSizeClose = 0;
                t.OrderGeneratorPossible = true;
            }
        }
        /// <summary>
        /// Создать параметры котировок и сделок
        /// </summary>
        /// <param name="storages"></param>
        /// <param name="dataRobots"></param>
        /// <param name="brm"></param>
        /// <param name="woker"></param>
        /// <param name="periodTest"></param>
        public void CreateParamRobotTest(Storages storages, DataRobots dataRobots, BaseRobotModel brm, BackgroundWorker woker, PeriodTestModel periodTest)
        {
            // Sources are wired before the robot is cleared, so anything CreateSource places into
            // the collections that ClearParamRobot empties does not survive into the run.
            CreateSource(storages, dataRobots, brm, periodTest);
            ClearParamRobot(brm);
        }

        /// <summary>
        /// Создать обработчки событий и ссылки на модель котировки
        /// </summary>
        /// <param name="storages"></param>
        /// <param name="dataRobots"></param>
        /// <param name="brm"></param>
        /// <param name="periodTest"></param>
        private void CreateSource(Storages storages, DataRobots dataRobots, BaseRobotModel brm, PeriodTestModel periodTest)
        {
            // First pass: every instrument that passes the invoke filter is reset through
            // SetParam, and its glass, when one exists, is switched into test mode.
            foreach (var t in storages.DictFinInfoInstrument)
            {
                var fin = t.Value;

                // Because && binds tighter than ||, an OnSymbol robot skips every instrument other
                // than its period instrument, and an OnIndicators robot skips every instrument
                // other than its indicator instrument. Robots with other invoke modes take all
                // instruments.
                if (brm.Invoke == InvokeScriptEnum.OnSymbol && fin.Security != brm.Period.Instrument ||
                    brm.Invoke == InvokeScriptEnum.OnIndicators && fin.Security != brm.IndicatorsInstrument)
                    continue;

                // Instruments without a glass are still reset by SetParam; only the test-mode flag
                // is skipped for them.
                if (periodTest.DictGlassLogic.ContainsKey(fin.Security.SecurityId))
                {
                    _glassLogic = periodTest.DictGlassLogic[fin.Security.SecurityId];
                    _glassLogic.TestModeGlass = true;
                }
                SetParam(fin, storages);
            }

            // The second pass takes all distinct storage symbols only for an OnIndicators robot
            // that has a custom indicator and reads its indicator instrument from fin info;
            // otherwise it takes the securities of the depth storages.
            var symbols = dataRobots.CustomIndicator != null && brm.Invoke == InvokeScriptEnum.OnIndicators &&
                          brm.IndicatorsInstrumentFromFinInfo ?
                              storages.GetAllSymbols(false).Distinct() :
                              storages.DictDepth.Values.Select(t => t.SecurityDetail).ToList();


            // Symbols without fin info are skipped. An OnIndicators robot that does not read from
            // fin info skips every symbol here, so only the first pass applies to it.
            foreach (var security in symbols)
            {
                //Только нужные тикеры
                if (brm.Invoke == InvokeScriptEnum.OnSymbol && security != brm.Period.Instrument ||
                    brm.Invoke == InvokeScriptEnum.OnIndicators && !brm.IndicatorsInstrumentFromFinInfo)
                    continue;

                var finInfo = storages.GetFinInfo(security);
                if (finInfo == null)
                    continue;
                // Every stored depth snapshot of the glass is pushed into the storages in book
                // order, and CurrTick is left on the last one.
                if (periodTest.DictGlassLogic.ContainsKey(finInfo.Security.SecurityId))
                {
                    _glassLogic = periodTest.DictGlassLogic[finInfo.Security.SecurityId];
                    _glassLogic.TestModeGlass = true;
                    foreach (var t in _glassLogic.LBook)
                    {
                        _glassLogic.CurrTick = t;
                        storages.CreateFromGlassDepthModel(_glassLogic.CurrTick, _glassLogic.SecurityDepth.ID);
                    }

                }
                // Synch data is added per symbol after its depth is loaded; AddDataToSynch ignores
                // robots that are not working interpreter robots.
                AddDataToSynch(brm, finInfo);
            }
            //все данные теперь есть в памяти. Можно отключить загрузку с диска. Но способ получать данные сохраняем для архивных графиков
            if (brm.CalculationMode == CalculationMode.Cache)
                FileLogic.CacheData.AddRobot(brm, dataRobots.Index);
        }
        /// <summary>
        /// Проверка на синхронизацию индикаторов и графиков
        /// </summary>
        /// <param name="brm"></param>
        /// <param name="periodTest"></param>
        public void CheckSeriesSynch(BaseRobotModel brm, PeriodTestModel periodTest)
        {
            // Only an interpreter script robot that takes its indicator instrument from fin info
            // is checked, and the check runs against the fin info of its indicators host.
            if (brm.IndicatorsInstrumentFromFinInfo && brm is InterpretatorScriptRobot) //проверка синхронизации
            {
                LogisticStorageToScanerAndIndicator.CheckSynch(brm, brm.IndicatorsHost.FinInfo);

            }
        }
        /// <summary>
        /// Registers the instrument for indicator synchronisation, but only for a working
        /// interpreter script robot that reads its indicator instrument from fin info; indiLine is
        /// passed through and defaults to null.
        /// </summary>
        private void AddDataToSynch(BaseRobotModel brm, FinInfoInstrument finInfo, SettingLines indiLine = null)
        {
            if (brm.IndicatorsInstrumentFromFinInfo && brm.Status == RobotStatus.IsWorking &&
                brm is InterpretatorScriptRobot) //проверка синхронизации
                LogisticStorageToScanerAndIndicator.AddSynchData((InterpretatorScriptRobot)brm, finInfo, indiLine);
        }

        /// <summary>
        /// Создать параметры котировок и сделок
        /// </summary>
        /// <param name="storages"></param>
        /// <param name="dataRobots"></param>
        /// <param name="bsm"></param>
        /// <param name="woker"></param>
        /// <param name="periodTest"></param>
        public void CreateParamScanerTest(Storages storages, DataRobots dataRobots, BaseScanerModel bsm, BackgroundWorker woker, PeriodTestModel periodTest)
        {
            // Unlike the robot version, this only wires sources and does not reset scanner state;
            // ClearParamScaner does that and needs the period's starting money.
            CreateSourceScaner(storages, dataRobots, bsm, periodTest);
        }
        /// <summary>
        /// Создать обработчки событий и ссылки на модель котировки
        /// </summary>
        /// <param name="storages"></param>
        /// <param name="dataRobots"></param>
        /// <param name="brm"></param>
        /// <param name="periodTest"></param>
        private void CreateSourceScaner(Storages storages, DataRobots dataRobots, BaseScanerModel brm, PeriodTestModel periodTest)
        {
            // For a scanner, only analytic securities are reset; other instruments keep their
            // state.
            foreach (var fin in storages.DictFinInfoInstrument.Select(t => t.Value).Where(fin => fin.Security.IsAnalitSecurity))
            {
                SetParam(fin, storages);
            }
        }
        #region общий метод
        /// <summary>
        /// Эмуляция торгов
        /// </summary>
        public void ExecuteCommonRobotTest(Storages storages, PeriodTestModel periodTest)
        {
            // The current test time starts from the TPLUSTIME of the current tick of the first
            // glass in the dictionary; with no glasses, CurrentTime keeps its previous value.
            if (periodTest.DictGlassLogic.Count > 0)
                periodTest.CurrentTime = periodTest.DictGlassLogic.First().Value.CurrTick.TPLUSTIME;
            // This logger only receives the period bounds, which are reassigned on every pass
            // below.
            var gl = new Logging.Logger();


            // A Sleep(100) precedes order listening, and each instrument below adds a
            // SleepTestRobot(10) pause.
            Logger.MessageFromEts.Sleep(100);
            periodTest.OrdersAttached.StartListenOrders();
            // First pass over all instruments: the order request list is released with Leave, the
            // glass, if any, is marked as being in a logic test, and NumCalc is reset to 0.
            foreach (var test in storages.DictFinInfoInstrument)
            {
                var test1 = test.Value;
                var glass = periodTest.DictGlassLogic.ContainsKey(test1.Security.SecurityId)
                    ? periodTest.DictGlassLogic[test1.Security.SecurityId]
                    : null;

                test1.ListHashedOrderRequest?.Leave();

                if (glass != null) //если глубина не создавалась, то может быть нулл стакан
                    glass.TestLogicGlass = true;

                gl.TimeBeginTest = periodTest.StartTime;
                gl.TimeEndTest = periodTest.EndTime;


                Logger.MessageFromEts.SleepTestRobot(10);
                test1.NumCalc = 0;
            }
            #region Предисловие
            //основной цикл
            gl.TimeBeginTest = periodTest.StartTime;
            gl.TimeEndTest = periodTest.EndTime;

            if (periodTest.DictGlassLogic.Count > 0)
                periodTest.CurrentTime = periodTest.DictGlassLogic.First().Value.CurrTick.TPLUSTIME;
            // Counts instruments found outside the test period. It is not reset between passes, so
            // it accumulates over the whole run and is compared with the instrument count to stop
            // the loop.
            var countNotCritlExcept = 0;
            // The reference model is flagged as testing before preparation and the replay begin.
            periodTest.Etalon.IsStartTesting = true;
            
            #endregion
            ulong countDataAndGlass = 0;

            #region Подготовка данных
            // Preparation pass: binary disabling is turned off on each order request list, and a
            // missing AllTrades is replaced by an empty list so the main loop can call Any on it
            // without a null check.
            foreach (var test in storages.DictFinInfoInstrument)
            {
                var test1 = test.Value;
                if (test1.ListHashedOrderRequest != null)
                    test1.ListHashedOrderRequest.AlwaysDisableBinary = false;
                var glass = periodTest.DictGlassLogic.ContainsKey(test1.Security.SecurityId)
                    ? periodTest.DictGlassLogic[test1.Security.SecurityId]
                    : null;

                // программа тестер, всегда ждет
                test1.ListHashedOrderRequest?.Leave();
                if (glass != null) //если глубина не создавалась, то может быть нулл стакан
                    glass.TestLogicGlass = true;

                if (test1.AllTrades == null)
                {
                    test1.AllTrades = new List<TradesModel>();
                }

                //сигнал что торги начались, можно ловить стратегией
                Logger.MessageFromEts.IsTestingNow = true;

                gl.TimeBeginTest = periodTest.StartTime;
                gl.TimeEndTest = periodTest.EndTime;


                Logger.MessageFromEts.SleepTestRobot(10);
                test1.NumCalc = 0;
            }
            #endregion

            #region Цикл
            // Runs until every instrument has been replayed or has no trades, every instrument has
            // left the test period, or the run is stopped.
            while (true)
            {
                
                // Each pass counts instruments that finished their step. Every instrument
                // increments the count either for having no trades or at the end of its step, so
                // only a break keeps the count short.
                countDataAndGlass = 0;
                foreach (var test in storages.DictFinInfoInstrument)
                {

                    var test1 = test.Value;
                    // An instrument with no trades counts as finished at once, and its CurrTrade
                    // is not read.
                    if (!test1.AllTrades.Any())
                    { countDataAndGlass++; continue; }
                    // Stopping breaks out of this pass; the check after the pass then ends the
                    // loop.
                    if (periodTest.TestingProcessStoped)
                    {
                        break;
                    }
                    // When the current trade is outside the period, the end is pulled in to this
                    // trade. EndTime and DateTimeEnd first get its TPLUSTIME, then
                    // SetLastDateMostRecentPeriod overwrites both with its SystemTime, which is
                    // the value that remains. The break skips the remaining instruments in this
                    // pass.
                    if (!CheckTestPeriod(periodTest, test1.CurrTrade.SystemTime))
                    {
                        countNotCritlExcept++;
                        periodTest.EndTime = test1.CurrTrade.TPLUSTIME;
                        periodTest.DateTimeEnd = test1.CurrTrade.TPLUSTIME;
                        SetLastDateMostRecentPeriod(periodTest, test1.CurrTrade.SystemTime);
                        break;
                    }

                    var glass = periodTest.DictGlassLogic.ContainsKey(test1.Security.SecurityId)
                        ? periodTest.DictGlassLogic[test1.Security.SecurityId]
                        : null;

                    // Without finite data, depth snapshots are fed from position Step onward while
                    // their SystemTime does not exceed the current trade's. For example, with Step
                    // 3, snapshot times 10, 20, 30, 40, 50 and a trade at 40, only the snapshot at
                    // 40 is fed, and 50 stops the walk.
                    if (!test1.DataIsFinite && glass != null)
                    foreach (var book in glass.LBook?.Skip((int)glass.Step).TakeWhile(book => test1.AllTrades.Any() &&
                        (book.SystemTime <= test1.CurrTrade.SystemTime))) 
                    {
                        glass.CurrTick = book;
                        
                        storages.CreateFromGlassDepthModel(glass.CurrTick, glass.SecurityDepth.ID);
                    }
                    //теперь проверяем тиковые данные на совпадение глубиной если они были вызваны в податчу глубины
                    foreach (var trades in from t in test1.AllTrades let t1 = t
                                            let t2 = t1
                                           from trades in test1.AllTrades.TakeWhile(x => x.TPLUSTIME <= t1.TPLUSTIME)
                                           where (trades.SystemTime == t1.SystemTime
                                           || trades.SystemTime > t1.SystemTime) 
                                            && (t2.SystemTime < t1.SystemTime || t.Equals(t1) || test1.AllTrades.Count == 1)
                                          select trades)
                        {
                            // CurrTrade follows each visited trade, and its last value is what the
                            // period check and depth feed read on the next pass.
                            test1.CurrTrade = trades;

                            // Without a glass, only the first visited trade becomes CurrTrade.
                            if (glass == null)
                                break;
                            // A depth snapshot with exactly the trade's SystemTime is fed as well;
                            // when several share that time, only the first in LBook is used.
                            if (!test1.DataIsFinite && glass != null && glass.LBook.Any(t => t.SystemTime == trades.SystemTime))
                            {
                                glass.CurrTick = glass.LBook.First(t => t.SystemTime == trades.SystemTime);

                                storages.CreateFromGlassDepthModel(glass.CurrTick, glass.SecurityDepth.ID);
                            }
                        }
                    countDataAndGlass++;
                }
                // The loop ends when a pass counted every instrument, when the out-of-period count
                // reaches the instrument count, or when the run is stopped. Since a pass without a
                // break counts every instrument, a further pass follows only an out-of-period
                // break.
                if (countDataAndGlass == (ulong)storages.DictFinInfoInstrument.Count || countNotCritlExcept == storages.DictFinInfoInstrument.Count ||
                    periodTest.TestingProcessStoped)
                {
                    break;
                }
            }

            #endregion

            #region Endinng

            // Closing pass: order request lists are released, glasses leave logic-test mode, the
            // testing flag is cleared, and the period bounds are passed to the logger once more.
            foreach (var test in storages.DictFinInfoInstrument)
            {
                var test1 = test.Value;
                var glass = periodTest.DictGlassLogic.ContainsKey(test1.Security.SecurityId)
                    ? periodTest.DictGlassLogic[test1.Security.SecurityId]
                    : null;


                // программа тестер, всегда ждет
                test1.ListHashedOrderRequest?.Leave();

                if (glass != null) //если глубина не создавалась, то может быть нулл стакан
                {
                    glass.TestLogicGlass = false;
                }

                //сигнал что торги закончились
                Logger.MessageFromEts.IsTestingNow = false;
                gl.TimeBeginTest = periodTest.StartTime;
                gl.TimeEndTest = periodTest.EndTime;

                Logger.MessageFromEts.SleepTestRobot(10);
            }

            // The order log is rebuilt without file data.
            UpdateOrdersLogQsh(periodTest, null);
            #endregion
        }
        /// <summary>
        /// Эмуляция торгов
        /// </summary>
        public void Execute(Storages storages, PeriodTestModel periodTest)
        {
            // This variant loads trades and depth from the period's trade and depth paths instead
            // of using lists prepared beforehand.
            var gl = new Logging.Logger();

            Logger.MessageFromEts.Sleep(100);
            periodTest.OrdersAttached.StartListenOrders();
            // The replay and the closing steps run in finally, so they run even when loading
            // throws, and the exception still propagates afterwards.
            try
            {
                FinInfoInstrument test1;
                FinInfoInstrument test;
                // Each file-backed security loads its depth and ticks; a security without a glass
                // gets only its ticks.
                foreach (
                    SymbolDetailModel securDetail in new FileLogic().GetSecurity(periodTest.PathsTrades, periodTest.PathsDepth))
                {
                    // The security must be present in DictFinInfoInstrument; test and test1 refer
                    // to the same object.
                    test = storages.DictFinInfoInstrument[securDetail];
                    test1 = test;

                    var glass = periodTest.DictGlassLogic.ContainsKey(test1.Security.SecurityId)
                        ? periodTest.DictGlassLogic[test1.Security.SecurityId]
                        : null;


                    // Stored depth is copied into the glass only when the latest snapshot's time
                    // of day is later than the earliest's. Copying starts at the first snapshot
                    // whose time of day is not before the latest's and takes everything after it
                    // in list order; with earliest 10:00 and latest 18:00, copying starts at the
                    // first snapshot at or after 18:00.
                    var findDepth = storages.FindStorageDepthKeyByClassCodeSecCode(securDetail);
                    if (findDepth != null)
                    {
                        if (findDepth.MaxDepth.Time.TimeOfDay > findDepth.MinDepth.Time.TimeOfDay)
                        {
                            var needData = findDepth.Depth.Where(t => t.Time.TimeOfDay >= findDepth.MaxDepth.Time.TimeOfDay);
                            var indexed = findDepth.Depth.IndexOf(needData.FirstOrDefault());
                            glass?.LBook.AddRange(findDepth.Depth.Skip(indexed));
                        }
                    }
                    if (glass != null)
                        glass.TestLogicGlass = true;
                    // AllTrades is replaced with a new list on each load, so earlier trades are
                    // discarded and only the stored ticks for this security are kept.
                    test1.AllTrades = new List<TradesModel>();
                    var all = test1.AllTrades;


                    var findTick = storages.FindStorageTickKeyByClassCodeSecCode(securDetail);
                    if (findTick != null)
                    {
                        all.AddRange(findTick.Ticks);
                    }
                    if (test1.ListHashedOrderRequest != null)
                        test1.ListHashedOrderRequest.AlwaysDisableBinary = false;

                    // программа тестер, всегда ждет
                    test1.ListHashedOrderRequest?.Leave();

                    //сигнал что торги начались, можно ловить стратегией
                    Logger.MessageFromEts.IsTestingNow = true;
                    gl.TimeBeginTest = periodTest.StartTime;
                    gl.TimeEndTest = periodTest.EndTime;
                    Logger.MessageFromEts.SleepTestRobot(10);

                    test1.NumCalc = 0;
                }
            }
            finally
            {
                //основной цикл
                gl.TimeBeginTest = periodTest.StartTime;
                gl.TimeEndTest = periodTest.EndTime;

                // The maker commission is reset before the replay.
                periodTest.CommissionMaker = 0;
                var countNotCritlExcept = 0;
                periodTest.Etalon.IsStartTesting = true;
                ulong countDataAndGlass = 0;
                while (true)
                {
                    countDataAndGlass = 0;

                    FinInfoInstrument test;
                    FinInfoInstrument test1;
                    // Each pass reads the security list again through a new FileLogic from the
                    // same paths.
                    foreach (
                        SymbolDetailModel securDetail in new FileLogic().GetSecurity(periodTest.PathsTrades, periodTest.PathsDepth))
                    {
                        test = storages.DictFinInfoInstrument[securDetail];
                        test1 = test;

                        // A security with an empty trade list counts as finished.
                        if (test1.AllTrades.Count == 0) { countDataAndGlass++; continue; }

                        if (periodTest.TestingProcessStoped)
                        {
                            break;
                        }
                        // An out-of-period trade pulls EndTime and DateTimeEnd in to its
                        // SystemTime and stops this pass.
                        if (!CheckTestPeriod(periodTest, test1.CurrTrade.SystemTime))
                        {
                            countNotCritlExcept++;
                            SetLastDateMostRecentPeriod(periodTest, test1.CurrTrade.SystemTime);
                            break;
                        }

                        var glass = periodTest.DictGlassLogic.ContainsKey(test1.Security.SecurityId)
                            ? periodTest.DictGlassLogic[test1.Security.SecurityId]
                            : null;


                        // On the first pass, when NumCalc is 0, every snapshot in LBook is fed
                        // regardless of time. After that, a snapshot is fed only when the storage
                        // index for the current trade time has moved past NumCalc and the snapshot
                        // is not later than the trade. The index is recomputed for every snapshot.
                        if (glass != null)
                        foreach (Book book in from Book book in glass.LBook
                                              let indexTick = (ulong)BelbeNor.Logic.Tools.SearchMinSystemTime(storages.AllData, test1.CurrTrade.SystemTime)
                                              //index определяет последнет обработанную котировку,т.к. searchMin ищет меньший или равные.
                                              where (indexTick > test1.NumCalc && book.SystemTime <= test1.CurrTrade.SystemTime) ||
                                              test1.NumCalc == 0
                                              select book)
                        {
                            storages.CreateFromGlassDepthModel(book, glass.SecurityDepth.ID);
                        }
                        // NumCalc stores that index, so the next pass feeds snapshots only after
                        // the index advances.
                        test1.NumCalc = (ulong)BelbeNor.Logic.Tools.SearchMinSystemTime(storages.AllData, test1.CurrTrade.SystemTime);
                        if (test1.AllTrades == null)
                        {
                            countDataAndGlass++;
                            continue;
                        }
                        // In depth mode, every trade becomes CurrTrade in turn and the glass's
                        // current tick is fed again for each; without a glass, the walk stops at
                        // the first trade.
                        if (test1.WorkingInDepth)
                        {
                            foreach (var trades in test1.AllTrades)
                            {
                                test1.CurrTrade = trades;


                                if (glass == null)
                                    break;

                                storages.CreateFromGlassDepthModel(glass.CurrTick, glass.SecurityDepth.ID);

                            }
                        }
                        countDataAndGlass++;

                    }
                    // Same exit rule as in the common replay: all counted, all out of period, or
                    // stopped.
                    if (countDataAndGlass == (ulong)storages.DictFinInfoInstrument.Count || countNotCritlExcept == storages.DictFinInfoInstrument.Count ||
                        periodTest.TestingProcessStoped)
                    {
                        break;
                    }
                }

                // Closing pass: a security whose trade list is null is released but then skipped,
                // so it keeps its glass flag, and the testing-flag reset and pause are not run for
                // it.
                foreach (
                    SymbolDetailModel securDetail in new FileLogic().GetSecurity(periodTest.PathsTrades, periodTest.PathsDepth))
                {
                    FinInfoInstrument test = storages.DictFinInfoInstrument[securDetail];
                    FinInfoInstrument test1 = test;

                    var glass = periodTest.DictGlassLogic.ContainsKey(test1.Security.SecurityId)
                        ? periodTest.DictGlassLogic[test1.Security.SecurityId]
                        : null;



                    // программа тестер, всегда ждет
                    test1.ListHashedOrderRequest?.Leave();

                    if (test1.AllTrades == null)
                    {
                        continue;
                    }

                    if (glass != null) //если глубина не создавалась, то может быть нулл стакан
                    {
                        glass.TestLogicGlass = false;
                    }

                    //сигнал что торги закончились
                    Logger.MessageFromEts.IsTestingNow = false;
                    gl.TimeBeginTest = periodTest.StartTime;
                    gl.TimeEndTest = periodTest.EndTime;

                    Logger.MessageFromEts.SleepTestRobot(10);
                }

                // Unlike the common replay, the rebuild here is given the period's file data.
                UpdateOrdersLogQsh(periodTest, periodTest.ReadFromFiles);
            }
        }
        #endregion
        /// <summary>
        /// Обновить журнал заявок по итогам теста
        /// </summary>
        public void UpdateOrdersLogQsh(PeriodTestModel periodTest, ReadFromFiles data)
        {
            // The first script name is trimmed at the marker. When the marker occurs after the
            // first character, only the characters before it are kept, so a name with the marker
            // at index 7 keeps its first 7 characters; a marker at index 0, or no marker, leaves
            // the name unchanged. ScriptNames must have at least one entry.
            if (periodTest.StrategyModel.ScriptNames[0] != null)
            {
                if (periodTest.StrategyModel.ScriptNames[0].IndexOf("CGETSSTS/") > 0)
                    periodTest.StrategyModel.ScriptNames[0] = periodTest.StrategyModel.ScriptNames[0].Take(
                        periodTest.StrategyModel.ScriptNames[0].IndexOf("CGETSSTS/")).Aggregate("", (current, t) => current + t);
            }
            // The possibly trimmed name becomes the protocol's script name.
            periodTest.LogProtocol.ScriptName = periodTest.StrategyModel.ScriptNames[0];

            // Both order dictionaries are emptied before the reference model updates its orders
            // for the test.
            periodTest.DictOrders.Clear();
            periodTest.SortDictOrders.Clear();

            periodTest.Etalon.UpadetOrderForTest();



            ClearAllTrades(periodTest);
        }

        internal void ClearAllTrades(PeriodTestModel periodTest)
        {
        }
        /// <summary>
        /// Проверить дату по периоду тестирования
        /// </summary>
        private bool CheckTestPeriod(PeriodTestModel periodTest, DateTime checkDateTime)
        {
            // Both bounds are inclusive, and the upper bound is DateTimeEnd, not EndTime. With
            // StartTime 10:00 and DateTimeEnd 18:00, a trade at 18:00 passes and one at 18:00:01
            // fails.
            return checkDateTime >= periodTest.StartTime && checkDateTime <= periodTest.DateTimeEnd;
        }
        /// <summary>
        /// Последний день - для красоты отчетов
        /// </summary>
        /// <param name="periodTest"></param>
        /// <param name="lastDate"></param>
        private void SetLastDateMostRecentPeriod(PeriodTestModel periodTest, DateTime lastDate)
        {
            // EndTime and DateTimeEnd are kept equal, which also makes this date the upper bound
            // that CheckTestPeriod uses from then on.
            periodTest.EndTime = lastDate;
            periodTest.DateTimeEnd = lastDate;
        }
        /// <summary>
        /// Метод добавляет тиковые данные в робота
        /// </summary>
        /// <param name="dataRobots"></param>
        /// <param name="storages"></param>
        /// <param name="data"></param>
        /// <param name="perTest"></param>
        public void FindFindInfo(DataRobots dataRobots, Storages storages, ReadFromFiles data, PeriodTestModel perTest)
        {
            // For each security on the period's paths, stored ticks are pushed into the storages
            // one by one.
            foreach (
               SymbolDetailModel securDetail in new FileLogic().GetSecurity(perTest.PathsTrades, perTest.PathsDepth))
            {
                var findTick = storages.FindStorageTickKeyByClassCodeSecCode(securDetail);
                if (findTick != null)
                {
                    foreach (var trades in findTick.Ticks)
                    {
                        storages.CreateFromTick(trades, findTick.SymbolDetail);
                    }
                }
                storages.IsTestingFromData = true; //без этого установка стаканов идет по другой ветке

                //брокер с кэшем - для квиков бессмысленно - и так быстро работает
                if (dataRobots.SelectedBroker == TypeBroker.CashServer && dataRobots.TypeServerRIS == EnumServerRiskSpider.StabilityService)
                {
                    // Stored depth is pushed only for the cash server broker with the
                    // StabilityService server type; otherwise only ticks are loaded.
                    var findDepth = storages.FindStorageDepthKeyByClassCodeSecCode(securDetail);
                    if (findDepth != null)
                    {
                        foreach (var book in findDepth.Depth)
                        {
                            storages.CreateFromGlassDepthModel(book, findDepth.SymbolDetail);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Задать параметры для симуляции торговой сессии и существующие данные
        /// </summary>
        /// <param name="symbolDetail"></param>
        /// <param name="storages"></param>
        private void SetParam(ISymbolDetailModel symbolDetail, Storages storages)
        {
            // The loop runs once per strategy but touches only the fin info of symbolDetail, so
            // the reset is repeated for each strategy, and nothing is reset when there are no
            // strategies.
            FinInfoInstrument test1;
            foreach (StrategyModel test in storages.Storage.ListStrategys)
            {
                // symbolDetail must be a key of DictFinInfoInstrument.
                var finInfo = storages.DictFinInfoInstrument[symbolDetail];
                test1 = finInfo;

                finInfo.ResetTestInfo();


                if (test1.ListHashedOrderRequest != null)
                    test1.ListHashedOrderRequest.AlwaysDisableBinary = false;

                test1.ListHashedOrderRequest?.Leave();

                // Chained assignment zeroes the old and current logic positions and the net
                // quantity together.
                test1.LogicPositionOld.LogicPosNow =
                    test1.NetQuantity = test1.LogicPosition.LogicPosNow = 0;
            }
        }

        /// <summary>
        /// Prepares the script for a robot item and creates the matching robot or scanner on
        /// dataRobots; returns false when the item has no properties or anything throws, and true
        /// otherwise.
        /// </summary>
        public bool RefreshScript(DataRobots dataRobots, RobotsItem ScriptReserv, BaseRobotModel brm, bool isModul)
        {
            Script script = null;
            try
            {
                #region Компиляция
                var fProp = ScriptReserv.Properties;
                if (fProp == null)
                {
                    return false;
                }
                //если не из алиса приходит или скриптов из событий а не передается
                if (dataRobots.Index == -1 || ScriptReserv.Script == null)
                {
                    var str = Files.NameIndex;

                    var compiler = Script.ChoiceScriptLanguage(fProp.Description);

                    script = new Script(item: ScriptReserv, archivePath: str, compiller: compiler);

                    script.TrySetSource();
                    script.SetDescription();
                }
                else
                {
                    script = ((BaseTestModel)dataRobots.Brm).ListRobots[dataRobots.Index].ListScript[0];
                }
                // A non-empty script list reloads the source and description, so a reused script
                // is refreshed too.
                if (ScriptReserv.Script?.Count > 0)
                {
                    script.TrySetSource();
                    script.SetDescription();
                }

                // The language is chosen again from the description, so a reused script matches
                // the current properties.
                script.LanguageSet = Script.ChoiceScriptLanguage(fProp.Description);
                ScriptReserv.IsStarted = script.IsStarted;
                #endregion

                // Item types other than the three handled here get a prepared script but no new
                // robot or scanner.
                switch (ScriptReserv.TypeNameScript)
                {
                    case TypeNameScript.Robot:
                        {
                            // A plain robot is created unless this is a module call without a base
                            // robot model.
                            if (!(isModul && brm == null))
                            {
                                dataRobots.Robot = new ToTscpRobot(script) { Deploy = ScriptReserv.Deploy };
                            }
                            break;
                        }
                    case TypeNameScript.RobotIndex:
                        {
                            // With more than one script entry, the source is loaded once more; the
                            // script is added to the model's list only if it is not already there.
                            if (ScriptReserv.Script?.Count > 1)
                                script.TrySetSource();
                            if (!brm.ListScript.Contains(script))
                                brm.ListScript.Add(script);
                            // When there are no scanned instruments, the period instrument is
                            // added if set; otherwise the security of the first fin info key on
                            // dataRobots is added.
                            if (brm.BaseRobotSettings.ScannedInstruments.Count == 0)
                            {
                                if (brm.Period != null && brm.Period.Instrument != null)
                                    brm.BaseRobotSettings.ScannedInstruments.Add(brm.Period.Instrument.Code,
                                        brm.Period.Instrument);
                                else
                                    brm.BaseRobotSettings.ScannedInstruments.Add(
                                        dataRobots.DictFinInfoInstrument.FirstOrDefault().Key.Security.Code,
                                        dataRobots.DictFinInfoInstrument.FirstOrDefault().Key.Security);
                            }
                            // The robot gets a list of the model's fin infos taken at this moment,
                            // so entries added to DictFinInfo later are not in it; synchronisation
                            // is then checked straight away.
                            dataRobots.Robot = new InterpretatorScriptRobot(brm, script) { Deploy = ScriptReserv.Deploy, FinInfos = brm.DictFinInfo.Select(t=>t.Value).ToList() };
                            LogisticStorageToScanerAndIndicator.CheckSynch((InterpretatorScriptRobot)dataRobots.Robot);

                            break;
                        }
                    case TypeNameScript.Scaner:
                        {
                            // Local fin infos of an existing scanner are carried over to its
                            // replacement, and the new scanner's source storage shares the fin
                            // info dictionary of dataRobots.
                            LocalFinInfos localInfs = null;
                            if (dataRobots.Scaner?.LocalFinInfos.Count > 0)
                                localInfs = dataRobots.Scaner.LocalFinInfos;

                            dataRobots.Scaner = new TradingScaner(script);
                            if (localInfs != null)
                                dataRobots.Scaner.LocalFinInfos = localInfs;
                            dataRobots.Scaner.SourceStorage.DictFinInfoInstrument = dataRobots.DictFinInfoInstrument;
                            break;
                        }
                }
                // The description is refreshed again when URL items exist, then copied back to the
                // item.
                if (ScriptReserv.URLItem.Count > 0)
                    script.SetDescription();
                ScriptReserv.Description = script.GetDescription;
                return true;
            }
            catch (Exception e)
            {
                // Any exception is swallowed and reported only as false.
                return false;
            }
        }
    }
}
