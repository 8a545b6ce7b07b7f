/*
 * Prepares a fixed test and optimisation context in the constructor, then runs one optimisation
 * pass in StratOptimisation. The constructor picks the trader named "ARS" and copies its
 * optimisation ranges. It then fills two LogicTestParam objects with the same instrument, sessions
 * and script, and loads candles into one StorageMarketData shared by both. StratOptimisation
 * rebuilds the optimisation parameters from the caller's list and creates a backtest robot through
 * a cloned connector factory. It generates and runs the parameter combinations and appends the
 * exported grid rows to CollHistoryTest.ListStatTest. It depends on the state the constructor set
 * up, so the constructor must have succeeded first.
 */
using Adapter;
using Adapter.Robot.Json;
using MelriNo.CGQModelTrade;
using MelriNo.CGQSettingsMetall;
using BacktestingRobot.BackTestModel.ModelToRequirements;
using HistoryStorage;
using HistoryStorage.BaseClass;
using HistoryStorage.BaseClass.Optimisation;
using HistoryStorage.BaseClass.OptimizationCoefficients;
using HistoryStorage.BaseEndResult;
using HistoryStorage.Interface;
using HistoryStorage.Model;
using HistoryStorage.Model.GeneratorSettings;
using HistoryStorage.Result.Grid;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;
using ModulSolution.ViewModel.ModelTest;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using ValuesCorrectness;

namespace ModulSolution.Logic.TestingPortfelForvard
{
    public class LogicForvardTest
    {
        /// <summary>
        /// Single-run context with the 100000 constructor budget; each optimisation parameter gets
        /// its minimum as its value.
        /// </summary>
        private LogicTestParam _logicTestParam;
        private DataRobots _dataRobots;
        /// <summary>
        /// Set to the last trader named "ARS", because the loop below does not stop at the first
        /// match.
        /// </summary>
        private RobotsItem _scriptReserv;
        /// <summary>
        /// Copy of the ARS ranges with Min, Max and Step cast to int. Fractions are truncated
        /// toward zero, so 2.7 becomes 2.
        /// </summary>
        private List<ParamOptimizationModel> _listOptim;
        /// <summary>
        /// Optimisation context; shares StorageMarketData with _logicTestParam, and its parameters
        /// are cleared and refilled on every StratOptimisation call.
        /// </summary>
        private LogicTestParam _logicTestParamOptim;

        public LogicForvardTest(Storages storages, DataRobots dataRobots)
        {
            _dataRobots = dataRobots;

            // Built from the storage's history and instrument settings; the same object is
            // assigned to both contexts below.
            var storageMarket = new StorageMarketData(storages.HistStor, storages.InstrumentSettings);
            // Passed to both SetCommonParamTestModel calls, separate from the 100000 and 300000
            // given to the constructors.
            var bagetTest = 300000m;
            var owner = "test_owner";

            // One settings object shared by both contexts.
            var settings = new ErrorDetectionSettings
            {
                LargestDifferenceInPrices = 1,
                ValueMaxDifferenceUsedToSmoothen = 1,
                MaxAmountProcentWrongHistData = 20
            };

            _logicTestParam = new LogicTestParam(0, 0, storages, 100000m, "test_owner", settings);
            _logicTestParamOptim = new LogicTestParam(0, 0, storages, 300000m, owner, settings);

            foreach (var item in _dataRobots.Traders)
            {
                if (item.Name.Equals("ARS"))
                    _scriptReserv = item;
            }

            _listOptim = new List<ParamOptimizationModel>();

            foreach (var itemList in _scriptReserv.ListPotimisationParam)
            {
                _listOptim.Add(new ParamOptimizationModel()
                {
                    Name = itemList.Name,
                    Min = (int)itemList.Min,
                    Max = (int)itemList.Max,
                    Step = (int)itemList.Step,
                    Selected = itemList.Selected
                });
            }
            // Sessions for the history storage's symbol. Only element 0 is read below, so the list
            // must not be empty.
            List<SessionsTime> sessionsTimes = storages.AdditionalStor.GetSessionsForInstrument(storages.HistStor.Symbol);
            // First throws InvalidOperationException when no base robot's Name equals the trader's
            // Type.
            var paramsScript = _dataRobots.BaseRobots.Where(x => x.Name.Equals(_scriptReserv.Type)).First();
            // With EngineLinux, session start and end are the time of day of the first session
            // entry; otherwise they come from the storage's StartSession and EndSession. Closing
            // all positions is enabled when CloseAllPositions is zero or more. An empty
            // ScriptRobotName falls back to the fixed default script name.
            _logicTestParam.SetCommonParamTestModel(_scriptReserv.SelectedInstrument.ClassCode, _scriptReserv.SelectedInstrument.SecCode,string.Empty, "TestinRobot" + Guid.NewGuid().ToString(), _scriptReserv.Type,
                owner, paramsScript.RobotModel.Account, null, bagetTest, DateTime.Today, Storages.EngineLinux ? sessionsTimes[0].StartSession.TimeOfDay : storages.StartSession, Storages.EngineLinux ? sessionsTimes[0].EndSession.TimeOfDay :
                storages.EndSession, null, null, sessionsTimes[0].CloseAllPositions, sessionsTimes[0].CloseAllPositions >= TimeSpan.Zero, null, 1, 0, paramsScript.RobotModel.ScriptRobotName.Length <=0 ? "BrinoLio.RandomConvergencesRobot":
                paramsScript.RobotModel.ScriptRobotName, new StrConfiguration { ServerIp="0.0.0.0",ServerStatus =""});
            // Same arguments as the single-run call, but a new Guid gives this context a different
            // robot name.
            _logicTestParamOptim.SetCommonParamTestModel(_scriptReserv.SelectedInstrument.ClassCode, _scriptReserv.SelectedInstrument.SecCode,string.Empty, "TestinRobot" + Guid.NewGuid().ToString(), _scriptReserv.Type,
                owner, paramsScript.RobotModel.Account, null, bagetTest, DateTime.Today, Storages.EngineLinux ? sessionsTimes[0].StartSession.TimeOfDay : storages.StartSession, Storages.EngineLinux ? sessionsTimes[0].EndSession.TimeOfDay :
                storages.EndSession, null, null, sessionsTimes[0].CloseAllPositions, sessionsTimes[0].CloseAllPositions >= TimeSpan.Zero, null, 1, 0, paramsScript.RobotModel.ScriptRobotName.Length <=0 ? "BrinoLio.RandomConvergencesRobot":
                paramsScript.RobotModel.ScriptRobotName, new StrConfiguration { ServerIp="0.0.0.0",ServerStatus =""});

            // Only the single-run context gets values here, each parameter at its Min; the
            // optimisation context gets its values in StratOptimisation.
            foreach (var param in _scriptReserv.ListPotimisationParam)
            {
                _logicTestParam.ParamsScriptWithValues.Add(param.Name, param.Min);
            }


            // Empties the storage before candles are loaded.
            storageMarket.Clean();

            // The window runs from 60 days before now to one day before now, taken from the
            // current clock.
            ValuesForTesting valuesForTesting = new ValuesForTesting
            {
                StartDate = DateTime.Now.AddDays(-60),
                StopDate = DateTime.Now.AddDays(-1),
                StorageMarketData = storageMarket,
                LogicTestParam = _logicTestParam
            };
            _logicTestParam.StorageMarketData = storageMarket;
            _logicTestParamOptim.StorageMarketData = storageMarket;
            // Candles are loaded using _logicTestParam's settings. Because both contexts point at
            // the same StorageMarketData, the optimisation context sees these candles too.
            _logicTestParam.StorageMarketData.AddCandles(valuesForTesting.LogicTestParam, valuesForTesting.StartDate, valuesForTesting.StopDate);


        }

        public void StratOptimisation(BackgroundWorker wokerOptimization, PeriodTestModel perTest, List<ParamOptimizationModel> listOpt, int countOptim, BaseRobotModel robotOptim)
        {
            // Clearing both first keeps parameters from an earlier call from mixing with listOpt.
            _logicTestParamOptim.SelectingSettings.ListOptimParams.Clear();
            _logicTestParamOptim.ParamsScriptWithValues.Clear();

            foreach (var param in listOpt)
            {
                _logicTestParamOptim.SelectingSettings.ListOptimParams.Add(new OptimizationParamModel()
                {
                    Min = param.Min,
                    Max = param.Max,
                    Name = param.Name,
                    Step = param.Step,
                    Selected = param.Selected
                });
                // Each parameter's starting value is its Min, as in the single-run context.
                _logicTestParamOptim.ParamsScriptWithValues.Add(param.Name, param.Min);
            }
            // robotOptim must match a robot in AllRobots by type name, account name and
            // instrument. FirstOrDefault returns null otherwise, and the chain below dereferences
            // the result.
            LikeOriginalRobotFactory fac = (from x in _dataRobots.AllRobots
                                            where x.TypeRobot.Name == robotOptim.Type &&
                                            x.Account.Name == robotOptim.Account.Name &&
                                            x.SelectedInstrument == robotOptim.Instrument
                                            select x.LikeOriginalRobotFactory).FirstOrDefault();

            // Walks the factory chain: the first descendant of the original factory, then the
            // first connector factory under it.
            ModuleOriginalRobotFactory fac2 = fac.Descendants.FirstOrDefault();

            ModuleConnectorRobotFactory fac3 = fac2.Descendants.FirstOrDefault();

            // The new connector factory copies fac3's name, type, descendants and instrument. Then
            // fac3's subscriptions, taken as an array snapshot, are assigned to its descendants.
            ModuleConnectorRobotFactory fac4 = new ModuleConnectorRobotFactory(fac3.Name, fac3.TypeRobot, fac3.Descendants, fac3.Instr);

            fac4.AssignSubscribesToDescendants(fac3.Subscribes.ToArray());

            // The descendant named like robotOptim; its TypeRobot and remote id drive the robot
            // creation below.
            IFactoryRobot fac5 = (from x in fac4.Descendants
                                  where x.Name == robotOptim.Name
                                  select x).FirstOrDefault();

            // The robot is created through fac3, not fac4. Only the first created robot is used,
            // and it must implement IExecutingTwoChannels or the cast throws.
            IExecutingTwoChannels rand = (IExecutingTwoChannels)fac3.CreateNewRobots(fac5.TypeRobot, fac5.TypeRobot.Type, new Guid[] { fac5.IdForRemoteTrudingRobot }).ElementAt(0);

            
            // The configuration is switched to Linux backtest mode before the robot is handed to
            // the optimisation context.
            rand.StrConfiguration.ServerMode = StrConfiguration.StartMode.LinuxBacktest;
            rand.StrConfiguration.ServerStatus = "locahost";
            _logicTestParamOptim.TestingRobot = rand;

            // Generator settings take the ranges and starting values filled above.
            GeneratorSettingsCgq _settingsGenerator = new GeneratorSettingsCgq(_logicTestParamOptim.SelectingSettings, _logicTestParamOptim.ParamsScriptWithValues);

            Optimization _optimusWorksTest = new Optimization(_settingsGenerator, _logicTestParamOptim, 10);

            SugarGeneratorCgq _generator = new SugarGeneratorCgq(_settingsGenerator, new TestGenerationMode(), _optimusWorksTest);

            // GenerateOptimOne prepares the combinations before ExecuteCalculationTest runs them.
            // The token source is new and is not cancelled here, so the run goes to completion.
            _generator.GenerateOptimOne();

            _generator.ExecuteCalculationTest(new CancellationTokenSource(), false);


            StrConfiguration strConfiguration = new StrConfiguration { ServerIp = "0.0.0.0", ServerStatus = "" };
            // Column definitions are built from the ARS trader, not from robotOptim.
            TestAllParametrAndProperty _parametrAndProperty = new TestAllParametrAndProperty(_scriptReserv,strConfiguration);

            // The first five columns read robot settings and the rest read statistics. Every
            // column is added with true, so each grid column below starts with that flag.
            _parametrAndProperty.DVProperty.Add(new CollProperty("Name", cgqBaseRobotPropeties => cgqBaseRobotPropeties.Name, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("InitialPosition", cgqBaseRobotPropeties => cgqBaseRobotPropeties.InitialPosition, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("SpreadPriceDifference", cgqBaseRobotPropeties => cgqBaseRobotPropeties.SpreadPriceDifference, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("StopLossRelativeInstrument", cgqBaseRobotPropeties => cgqBaseRobotPropeties.StopLossRelativeInstrument, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("TakeProfitRelativeInstrument", cgqBaseRobotPropeties => cgqBaseRobotPropeties.TakeProfitRelativeInstrument, true));

            _parametrAndProperty.DVProperty.Add(new CollProperty("NetProfit", stasResPublic => stasResPublic.TotalNet, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("TotalNetProfitOneContract", stasResPublic => stasResPublic.TotalNetProfitOneContract, true)); // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("KProfitLoss", stasResPublic => stasResPublic.KProfitLoss, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("ConsecutiveProfit", stasResPublic => stasResPublic.ConsecutiveProfit, true));   // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("ConsecutiveLoss", stasResPublic => stasResPublic.ConsecutiveLoss, true));  // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("MaxDrawdownPercent", stasResPublic => stasResPublic.MaxDrawdownPercent, true)); // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("PercentRiskToProfit", stasResPublic => stasResPublic.PercentRiskToProfit, true)); // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("RiskRewardRatio", stasResPublic => stasResPublic.RiskRewardRatio, true));  // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("MinConsecutiveVictories", stasResPublic => stasResPublic.MinConsecutiveVictories, true));  // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("MaximumSeriesDrawdown", stasResPublic => stasResPublic.MaximumSeriesDrawdown, true)); // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("MinSeriesProfit", stasResPublic => stasResPublic.MinSeriesProfit, true)); // не нужно
            _parametrAndProperty.DVProperty.Add(new CollProperty("MaxLossSeries", stasResPublic => stasResPublic.MaxLossSeries, true));    // не нужно
            // Sum of buy and sell positions.
            _parametrAndProperty.DVProperty.Add(new CollProperty("CountContracts", stasResPublic => stasResPublic.BuyPosition + stasResPublic.SellPosition, true));    // не нужно
            
            _parametrAndProperty.DVProperty.Add(new CollProperty("TradesCount", stasResPublic => stasResPublic.TotalTransactionsCount, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("WinRate", stasResPublic => stasResPublic.WinRate, true));


            _parametrAndProperty.DVProperty.Add(new CollProperty("ProfitInMoney", stasResPublic => stasResPublic.ProfitInMoney, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("MaxDrawdownInCurrency", stasResPublic => stasResPublic.MaxDrawdownInCurrency, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("LargestPeriodOfLossesInBars", stasResPublic => stasResPublic.LargestPeriodOfLossesInBars, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("AveragePeriodOfLossInBars", stasResPublic => stasResPublic.AveragePeriodOfLossInBars, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("LargestPeriodOfProfitInBars", stasResPublic => stasResPublic.LargestPeriodOfProfitInBars, true));
            _parametrAndProperty.DVProperty.Add(new CollProperty("AveragePeriodOfProfitibars", stasResPublic => stasResPublic.AveragePeriodOfProfitibars, true));


            // Statistics are computed over the whole result pool of this run.
            StatisticAnalizePublicOrder statisticAnalizePublic = new StatisticAnalizePublicOrder();
            statisticAnalizePublic.SetAllRezults(_generator._pieceCalculator.RezultsPool);
            IParameterTestItems Params = new TestModelItems(_generator);
            ObservableCollection<ColumnParam> ParamsForGrid = new ObservableCollection<ColumnParam>();

            // Dimension columns come first, with a Tag of "S." plus the name, then the property
            // columns. Each row below follows the same order: restriction labels first, then the
            // statistics values from AllColumnsNameAndValue with "B2".
            foreach (IDimensionPropertySelector scy in _generator.Selectors)
            {
                ParamsForGrid.Add(new ColumnParam(scy.Name, true)
                {
                    Header = scy.Name,
                    Tag = "S." + scy.Name,
                    OnlyGridColumn = false
                });
            }
            foreach (CollProperty prop in _parametrAndProperty.DVProperty)
            {
                ParamsForGrid.Add(new ColumnParam(prop.Name, prop.Check)
                {
                    Header = prop.Name,
                    OnlyGridColumn = false
                });
            }
            // The grid view links the generator, the test items and DataRobots with the column
            // list, so rows added to it fill Params.GridModelTestItems.
            TestParamsForGridView testParamsForGrid = new TestParamsForGridView(_generator, Params, _dataRobots, ParamsForGrid);
            // Adds one row per result in the pool; an empty pool gives no rows.
            foreach (var result in _generator._pieceCalculator.RezultsPool)
            {
                testParamsForGrid.AddRow(result.Restrictions.Select(restreictionValue => restreictionValue.Label).Concat(statisticAnalizePublic.AllColumnsNameAndValue(result, "B2")));
            }

            Params.GridModelTestItems.Export();
            // Appends the rows, keeping earlier entries, so repeated calls build up results in the
            // shared history list.
            _dataRobots.CollHistoryTest.ListStatTest.AddRange(Params.GridModelTestItems.Export());


            Params.StatiscticPublic.Export();
        }
    }
}
