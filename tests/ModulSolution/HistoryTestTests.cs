using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Data;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.Model.ForvardTest;
using Xunit;

namespace Tests.ModulSolutionTests
{
    /// <summary>
    /// Runs one at a time with the other ModulSolution tests.
    /// </summary>
    [Collection("ModulSolution")]
    public class HistoryTestTests
    {
        // Стратегия теста: покупает по рынку и продает через Hold баров
        class HoldScript : Script
        {
            /// <summary>
            /// Public so the optimisation can set "Hold". With 1 it sells on the bar after the buy.
            /// </summary>
            public int Hold = 1;
            IPosition _pos;
            int _entry;

            public override void Execute()
            {
                // Holds one position at a time and buys again on the bar after a sale.
                if (_pos == null)
                {
                    _pos = BuyAtMarket(IndexBar, 1, "in");
                    _entry = IndexBar;
                }
                else if (IndexBar - _entry >= Hold)
                {
                    SellAtMarket(IndexBar, _pos, "out");
                    _pos = null;
                }
            }
        }

        // Стратегия с индикатором: на каждом баре читает скользящую среднюю этого бара
        class MaScript : Script
        {
            /// <summary>
            /// The period is set by the test, and the values are read by bar index.
            /// </summary>
            public CreateInidicator Ma = new CreateInidicator(EnumIndicators.MovingAvarage, 0, "");
            public readonly Dictionary<int, double> Seen = new Dictionary<int, double>();

            public override void Execute()
            {
                Seen[IndexBar] = Ma.param.LinesIndicators[0].PriceSeries[IndexBar];
            }
        }

        static BaseRobotModel Robot(string seccode, params double[] closes)
        {
            var fin = new FinInfoInstrument { Seccode = seccode, ClassCode = "TQBR", Candles = new CandlesSeries() };
            for (int i = 0; i < closes.Length; i++)
                fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1).AddDays(i), Open = closes[i], High = closes[i], Low = closes[i], Close = closes[i] });
            var robot = new BaseRobotModel { Name = seccode, Account = "A1", ClientCode = "C1", ScriptRobot = new HoldScript { FinInfo = fin } };
            robot.StatisticRobot.InitialCapital = 1000;
            return robot;
        }

        /// <summary>
        /// With Hold 1: buy 100, sell 112 (+12); buy 105, sell 95 (-10); buy 90, sell 140 (+50).
        /// Net 52, which is 5.2% of 1000.
        /// </summary>
        static readonly double[] Closes = { 100, 112, 105, 95, 90, 140 };

        [Fact]
        public void StrategyRunOverHistory_GivesDealsAndStatistics()
        {
            var robot = Robot("SBER", Closes);

            new NewLogicHistoryTest(null, false, null, null).StartTestLogic(null, null, robot);

            var stat = robot.StatisticRobot;
            Assert.Equal(new double[] { 12, -10, 50 }, stat.TradeDealsList.Select(d => d.ProfitLoss));
            Assert.Equal(3, robot.TradeList.Count);
            Assert.Equal(52, stat.NetProfitLoss, 6);
            Assert.Equal(2, stat.ProfitDeals);
            Assert.Equal(-10, stat.MaxDrownDown, 6);
            Assert.Equal(5.2, stat.NetProfitLossPercent, 6);
        }

        [Fact]
        public void StrategyIndicator_IsCalculatedOnTheTestCandles()
        {
            var robot = Robot("SBER", Closes);
            var script = new MaScript { FinInfo = robot.ScriptRobot.FinInfo };
            script.Ma.param.Parameters.Find(p => p.Name == "Period").Value = 3;
            robot.ScriptRobot = script;

            new NewLogicHistoryTest(null, false, null, null).StartTestLogic(null, null, robot);

            // Bar 1 has only two closes, too few for a period of 3.
            Assert.True(double.IsNaN(script.Seen[1]));
            Assert.Equal((105 + 95 + 90) / 3.0, script.Seen[4], 9);
            // The robot must hold the script's own indicator object, not a copy.
            Assert.Same(script.Ma.param, robot.IndicatorsRobot.Single());
        }

        [Fact]
        public void Optimisation_RanksParameterSetsByProfit_AndSelectsTheBest_AndLeavesTheRobotItsOwnScript()
        {
            var robot = Robot("SBER", Closes);
            var test = new NewLogicHistoryTest(null, false, null, null);

            // Hold 1..3 in steps of 1 gives three passes. Hold 2: +5 and +45 = 50. Hold 3: -5,
            // then an open position, so -5.
            test.StratOptimisation(null, null, new List<ParamOptimizationModel> { new ParamOptimizationModel { Name = "Hold", Min = 1, Max = 3, Step = 1, IsOptimization = true } }, 0, robot);
            // Only the best pass is placed. The others get no SelectSystem.
            new LogicSelectedSystem().Execute(null, test.ReportOptimList, 1);

            Assert.Equal(new[] { 1.0, 2, 3 }, test.ReportOptimList.Select(r => r.Value[0]));
            Assert.Equal(new[] { 52.0, 50, -5 }, test.ReportOptimList.Select(r => r.ProfitLoss));
            Assert.Equal(1, test.ReportOptimList[0].SelectSystem.Place);
            Assert.Null(test.ReportOptimList[1].SelectSystem);
            // тест робота после оптимизации - с его скриптом (Hold = 1), а не с последним проходом
            test.StartTestLogic(null, null, robot);
            Assert.Equal(52, robot.StatisticRobot.NetProfitLoss, 6);
        }

        // Робот в работе, как его передает программа: свечи - в FinInfoBaseInstruments
        static BaseRobotModel LiveRobot()
        {
            // Same candles as Robot, but moved to where the program keeps them.
            var robot = Robot("SBER", Closes);
            robot.Instrument = "SBER";
            robot.TypeClassCode = "TQBR";
            robot.FinInfoBaseInstruments.FinInfo = (FinInfoInstrument)robot.ScriptRobot.FinInfo;
            return robot;
        }

        [Fact]
        public void RobotFromTheProgram_IsTestedOnACopyOverTheChosenPeriod()
        {
            var robot = LiveRobot();
            // From 2 to 5 January the closes are 112, 105, 95, 90, giving deals of -7 and -5.
            var period = new HistoryStorage.Model.PeriodTestModel { VarPeriod = true, StartVarPeriod = new DateTime(2024, 1, 2), EndVarPeriod = new DateTime(2024, 1, 5) };

            var test = new NewLogicHistoryTest(null, false, null, null).StartTestRobot(robot, new HoldScript(), period);

            Assert.Equal(new double[] { 105 - 112, 90 - 95 }, test.StatisticRobot.TradeDealsList.Select(d => d.ProfitLoss));
            // All 6 candles are kept. The period only limits trading.
            Assert.Equal(6, test.FinInfoBaseInstruments.FinInfo.CandlesItemsCompress.Count);
            // The test runs on a copy, so the robot's own trades and deals stay empty.
            Assert.Empty(robot.TradeList);
            Assert.Empty(robot.StatisticRobot.TradeDealsList);
        }

        [Fact]
        public void RobotFromTheProgram_TakesStorageCandlesFirst_AndIsNotTestedWithoutCandles()
        {
            var storages = new BelbeNor.Models.Storages();
            var stored = Robot("SBER", 10, 20, 30);
            // Stored closes 10, 20, 30 win over the robot's own: buy 10, sell 20 = +10, and the
            // buy at 30 stays open.
            storages.DictFinInfoInstrument[new HistoryStorage.Model.SymbolDetailModel { Symbol = "SBER", ClassCode = "TQBR" }] = (FinInfoInstrument)stored.ScriptRobot.FinInfo;
            var test = new NewLogicHistoryTest(null, false, null, storages);

            Assert.Equal(new double[] { 10 }, test.StartTestRobot(LiveRobot(), new HoldScript(), null).StatisticRobot.TradeDealsList.Select(d => d.ProfitLoss));
            var noHistory = new BaseRobotModel { Instrument = "GAZP" };
            noHistory.FinInfoBaseInstruments.FinInfo.Candles = new CandlesSeries();
            // With no stored candles and an empty series, there is no test.
            Assert.Null(test.StartTestRobot(noHistory, new HoldScript(), null));
        }

        [Fact]
        public void RobotWithATimeFrame_IsTestedOnCandlesOfItsTimeFrame_NotOnTheMinutesOfTheStorage()
        {
            var storages = new BelbeNor.Models.Storages();
            var minutes = new FinInfoInstrument { Seccode = "TFRM", Candles = new CandlesSeries() };
            // 15 minute candles from 10:00 to 10:14 with closes 100 to 114.
            for (int i = 0; i < 15; i++)
                minutes.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1, 10, i, 0), Open = 100 + i, High = 100 + i, Low = 100 + i, Close = 100 + i });
            storages.DictFinInfoInstrument[new HistoryStorage.Model.SymbolDetailModel { Symbol = "TFRM" }] = minutes;
            var robot = new BaseRobotModel { Name = "TFRM", Instrument = "TFRM", TypeClassCode = "TQBR", Account = "A1", ClientCode = "C1", Timeframe = 5, TypeTimeframe = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameMinutes };
            robot.StatisticRobot.InitialCapital = 1000;

            var test = new NewLogicHistoryTest(null, false, null, storages).StartTestRobot(robot, new HoldScript(), null);

            // 5-minute bars close at 104, 109 and 114, as the live robot's: bought at 104, sold at 109
            Assert.Equal(new double[] { 5 }, test.StatisticRobot.TradeDealsList.Select(d => d.ProfitLoss));
            // The storage's minute candles must stay unchanged after compression.
            Assert.Equal(15, minutes.Candles.Count);
        }

        [Fact]
        public void ForvardTest_PicksTheBestSystemOfEachPeriod()
        {
            // Only Start and ProfitLoss are filled. The best of each period is the one with the
            // highest profit.
            ReportOptimModel Report(int month, double profit) => new ReportOptimModel { Start = new DateTime(2024, month, 1), ProfitLoss = profit };
            var first = new ForvardReportModel { Reports = { Report(1, 5), Report(1, 30), Report(1, -2) } };
            var second = new ForvardReportModel { Reports = { Report(2, 40), Report(2, 10) } };

            new LogicSelectedSystem().ExecuteForvard(null, new ObservableCollection<ForvardReportModel> { first, second }, 2);

            Assert.Equal(30, first.ReportOptimModel.ProfitLoss);
            Assert.Equal(40, second.ReportOptimModel.ProfitLoss);
            // With 2 places, the runner-up at 5 gets place 2 and the -2 report gets none.
            Assert.Equal(2, first.Reports[0].SelectSystem.Place);
            Assert.Null(first.Reports[2].SelectSystem);
        }

        [Fact]
        public void PortfelTest_CombinesTheDealsOfItsRobots()
        {
            var sber = Robot("SBER", Closes);
            // Buy 200, sell 190 (-10); buy 210, sell 220 (+10). With SBER that is 5 deals and 52
            // net.
            var gazp = Robot("GAZP", 200, 190, 210, 220);
            var test = new NewLogicHistoryTest(null, false, null, null);

            test.StartTest(new List<BaseRobotModel> { sber, gazp }, null);

            Assert.Equal(5, test.Statistic.CountDeals);
            Assert.Equal(52 - 10 + 10, test.Statistic.NetProfitLoss, 6);
            Assert.Equal(new[] { "GAZP", "SBER" }, test.Statistic.TradeDealsList.Select(d => ((DralaTec.Model.Statistics.StatisticDeals)d).NameRobot).Distinct().OrderBy(n => n));
        }
    }
}
