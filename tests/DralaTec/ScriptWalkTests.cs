using System;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using ModulSolution.Logic;
using Xunit;

namespace Tests.DralaTecTests
{
    [Collection("ModulSolution")]
    public class ScriptWalkTests
    {
        // Параметр стратегии хранится в поле типа object, как у стратегий паттернов
        class ObjectParamScript : Script
        {
            /// <summary>
            /// Hold is typed object; GetParamSystem must still find it as a parameter named Hold.
            /// </summary>
            public object Hold = new ParamOptimization(1d, 1d, 3d, 1d, "Hold");
            // флажок не оптимизируется: каждый проход оставляет его своим
            public ParamOptimization Enter = new ParamOptimization(true, "Enter");
            IPosition _pos;
            int _entry;

            public override void Execute()
            {
                if (_pos == null && Enter.ValueBool)
                {
                    _pos = BuyAtMarket(IndexBar, 1, "in");
                    _entry = IndexBar;
                }
                else if (IndexBar - _entry >= ((ParamOptimization)Hold).ValueInt)
                {
                    SellAtMarket(IndexBar, _pos, "out");
                    _pos = null;
                }
            }
        }

        // Вход стоп-заявкой и стоп выхода сразу, до исполнения входа
        class BracketScript : Script
        {
            public override void Execute()
            {
                // Orders are placed only on bar 0, so the exit stop goes on before the entry stop
                // has filled.
                if (IndexBar != 0)
                    return;
                var pos = BuyGreater(IndexBar, 104, 2, "in");
                SellAtStop(IndexBar, pos, 96, "stop");
            }
        }

        // Лимитная заявка входа исполняется на следующих барах: скрипт видит позицию на каждом баре
        class LimitEntryScript : Script
        {
            public readonly System.Collections.Generic.List<double> Seen = new System.Collections.Generic.List<double>();

            public override void Execute()
            {
                // MarketPosition is recorded at the start of each bar, so a fill on bar 2 already
                // shows on bar 2.
                Seen.Add(MarketPosition);
                if (IndexBar == 0)
                    BuyAtLimit(IndexBar, 95, 2, "in");
            }
        }

        static BaseRobotModel Robot(Script script, params double[] closes)
        {
            // Open, high, low and close are equal, so any fill happens at that bar's single price.
            var fin = new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR", Candles = new CandlesSeries() };
            for (int i = 0; i < closes.Length; i++)
                fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1).AddDays(i), Open = closes[i], High = closes[i], Low = closes[i], Close = closes[i] });
            script.FinInfo = fin;
            var robot = new BaseRobotModel { Name = "SBER", Account = "A1", ClientCode = "C1", ScriptRobot = script };
            robot.StatisticRobot.InitialCapital = 1000;
            return robot;
        }

        [Fact]
        public void ParameterHeldInAnObjectField_IsOptimisedAsAParameter()
        {
            var robot = Robot(new ObjectParamScript(), 100, 112, 105, 95, 90, 140);
            var list = LogicTestParamOptimization.GetParamSystem(robot);
            list.Single(p => p.Name == "Hold").IsOptimization = true;
            var test = new NewLogicHistoryTest(null, false, null, null);

            test.StratOptimisation(null, null, list, 0, robot);

            // Closes are 100, 112, 105, 95, 90, 140. Hold 1 gives +12, -10, +50 = 52. Hold 2 gives
            // +5, +45 = 50. Hold 3 gives -5, and its entry at 90 is still open at the end and is
            // not counted.
            Assert.Equal(new[] { 1.0, 2, 3 }, test.ReportOptimList.Select(r => r.Value[0]));
            Assert.Equal(new[] { 52.0, 50, -5 }, test.ReportOptimList.Select(r => r.ProfitLoss));
        }

        [Fact]
        public void ExitStopSetBeforeAStopEntryFills_ClosesTheEntryLot()
        {
            var robot = Robot(new BracketScript(), 100, 110, 90, 95);

            new NewLogicHistoryTest(null, false, null, null).StartTestLogic(null, null, robot);

            Assert.Equal(2, robot.TradeList.Single().CloseStopOrderTradeModel.Quantity);
            var deal = robot.StatisticRobot.TradeDealsList.Single();
            Assert.Equal(2, deal.Quantity);
            // The buy stop at 104 fills on bar 1 at 110, and the stop at 96 exits on bar 2 at 90:
            // -20 × 2 lots.
            Assert.Equal((90 - 110) * 2, deal.ProfitLoss, 6);
        }

        [Fact]
        public void LimitEntryFilledOnALaterBar_IsInTheScriptsMarketPosition()
        {
            var script = new LimitEntryScript();

            new NewLogicHistoryTest(null, false, null, null).StartTestLogic(null, null, Robot(script, 100, 100, 90, 90));

            // The limit at 95 is not reached at 100 on bars 0 and 1; bar 2 at 90 fills 2 lots.
            Assert.Equal(new[] { 0.0, 0, 2, 2 }, script.Seen);
        }
    }
}
