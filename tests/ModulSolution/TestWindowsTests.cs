using System;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using HistoryStorage.Model;
using ModulSolution.Logic;
using ModulSolution.Model;
using Xunit;

namespace Tests.ModulSolutionTests
{
    /// <summary>
    /// Окна тестов, как их открывает программа (MainWindow.Logic_OnToTestRobot): хранилища программы,
    /// робот стратегии, период теста - и логика, которую вызывают окна
    /// </summary>
    [Collection("ModulSolution")]
    public class TestWindowsTests
    {
        // Стратегия с параметром оптимизации: покупает по рынку и продает через Hold баров
        class HoldParamScript : Script
        {
            public ParamOptimization Hold = new ParamOptimization(1, 1, 3, 1, "Удержание");
            IPosition _pos;
            int _entry;

            public override void Execute()
            {
                if (_pos == null)
                {
                    _pos = BuyAtMarket(IndexBar, 1, "in");
                    _entry = IndexBar;
                }
                else if (IndexBar - _entry >= (int)Hold.Value)
                {
                    SellAtMarket(IndexBar, _pos, "out");
                    _pos = null;
                }
            }
        }

        static FinInfoInstrument Fin(string seccode, params double[] closes)
        {
            var fin = new FinInfoInstrument { Seccode = seccode, ClassCode = "TQBR", Candles = new CandlesSeries() };
            for (int i = 0; i < closes.Length; i++)
                fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1).AddDays(i), Open = closes[i], High = closes[i], Low = closes[i], Close = closes[i] });
            return fin;
        }

        // Хранилища, как их загружает программа: свечи по инструменту
        static BelbeNor.Models.Storages Storages(params FinInfoInstrument[] fins)
        {
            var storages = new BelbeNor.Models.Storages();
            foreach (var fin in fins)
                storages.DictFinInfoInstrument[new SymbolDetailModel { Symbol = fin.Seccode, ClassCode = fin.ClassCode }] = fin;
            return storages;
        }

        // Робот стратегии в работе (без своей истории)
        static BaseRobotModel Robot(string seccode)
        {
            var robot = new BaseRobotModel { Name = seccode, Instrument = seccode, TypeClassCode = "TQBR", Account = "A1", ClientCode = "C1" };
            robot.StatisticRobot.InitialCapital = 1000;
            robot.FinInfoBaseInstruments.FinInfo.Candles = new CandlesSeries();
            return robot;
        }

        [Fact]
        public void OptimisationWindow_RanksTheStrategyOverItsParameterRange()
        {
            var storages = Storages(Fin("SBER", 100, 112, 105, 95, 90, 140));
            // период из окна периода (программа кладет его в DataRobots.PeriodTest; DataRobots со списком
            // стратегий под Mono не загружается, окно и логика берут из него только период)
            var period = new PeriodTestModel { AllPeriod = true };
            // программа: тест робота стратегии на копии, копия - робот окна теста
            var test = new NewLogicHistoryTest(null, false, null, storages).StartTestRobot(Robot("SBER"), new HoldParamScript(), period);

            // окно: таблица оптимизации из параметров скрипта, пользователь отмечает параметр
            var param = LogicTestParamOptimization.GetParamSystem(test).Single();
            param.IsUse = true;
            var logic = new NewLogicHistoryTest(null, false, null, storages);
            logic.StratOptimisation(null, period, new[] { param }.ToList(), 0, test);
            new LogicSelectedSystem().Execute(null, logic.ReportOptimList, logic.ReportOptimList.Count);

            Assert.Equal("Hold", param.Name);
            Assert.Equal(new[] { 1.0, 2, 3 }, logic.ReportOptimList.Select(r => r.Value[0]));
            Assert.Equal(new[] { 52.0, 50, -5 }, logic.ReportOptimList.Select(r => r.ProfitLoss));
            Assert.Equal(new[] { 1, 2, 3 }, logic.ReportOptimList.Select(r => r.SelectSystem.Place));
        }
    }
}
