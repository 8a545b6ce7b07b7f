using System;
using System.Linq;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.Statistics;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulSolutionTests
{
    // Тест робота из программы (Тайм-тест списка стратегий): сделки теста идут на график (UcGrafik) и в статистику
    [Collection("ModulSolution")]
    public class TestFromHostWalkTests
    {
        // продает по рынку и откупает через бар
        class ShortScript : Script
        {
            /// <summary>
            /// A null position means the script is flat. Each call either opens a short or covers
            /// the open one, so the deals alternate entry and exit.
            /// </summary>
            IPosition _pos;
            int _entry;

            public override void Execute()
            {
                if (_pos == null)
                {
                    _pos = ShortAtMarket(IndexBar, 2, "in");
                    _entry = IndexBar;
                }
                else if (IndexBar - _entry >= 1)
                {
                    // The cover comes at least one bar after the entry, because _entry holds the
                    // bar of the short.
                    CoverAtMarket(IndexBar, _pos, "out");
                    // Clearing the position lets the next bar open a new short at once.
                    _pos = null;
                }
            }
        }

        /// <summary>
        /// Each close becomes one daily candle with open, high, low and close all equal, so market
        /// fills happen at that close.
        /// </summary>
        static BaseRobotModel Robot(params double[] closes)
        {
            var fin = new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR", Candles = new CandlesSeries() };
            for (int i = 0; i < closes.Length; i++)
                fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1).AddDays(i), Open = closes[i], High = closes[i], Low = closes[i], Close = closes[i] });
            var robot = new BaseRobotModel { Name = "SBER", Instrument = "SBER", TypeClassCode = "TQBR", Account = "A1", ClientCode = "C1" };
            robot.FinInfoBaseInstruments.FinInfo = fin;
            robot.StatisticRobot.InitialCapital = 1000;
            return robot;
        }

        [Fact]
        public void ShortDeals_AreShortOnTheChart_AndProfitWhenThePriceFalls()
        {
            // With closes 100, 90, 95, 105, the script shorts 2 at 100 and covers at 90, then
            // shorts at 95 and covers at 105.
            var test = new NewLogicHistoryTest(null, false, null, null).StartTestRobot(Robot(100, 90, 95, 105), new ShortScript(), null);

            var deals = test.StatisticRobot.TradeDealsList.Cast<StatisticDeals>().ToList();
            // (100 - 90) * 2 = 20 and (95 - 105) * 2 = -20. The signs only hold if the deals are
            // counted as shorts.
            Assert.Equal(new double[] { 20, -20 }, deals.Select(d => d.ProfitLoss));
            Assert.All(deals, d => Assert.Equal(CfgBelbeNor.TypeTorgShort, d.TypeDirection));
        }
    }
}
