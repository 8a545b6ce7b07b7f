using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Data;
using DralaTec.Model;
using ModulLevelCandle;
using ModulLevelCandle.Data;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulSolutionTests
{
    // Оптимизация робота модуля ModulLevelCandle (окно робота > тест > "Оптимизация"): проходы идут с параметрами робота
    [Collection("ModulSolution")]
    public class ModuleOptimisationTests
    {
        [Fact]
        public void ModuleRobotOptimisedOverOneParameter_ItsPassesKeepItsOwnPattern_AndTradeAsItsSingleTest()
        {
            // паттерны модуля по умолчанию (CandlePatternLoader - внутренний класс модуля); у робота - первый из них
            var data = new DataModulLevelCandle();
            // Found by name through reflection. If the class is renamed, GetType returns null and
            // the next line throws.
            var loader = typeof(InstanceLogicModCandleLevel).Assembly.GetType("CandlePatternAnalysis.CandlePatternLoader");
            loader.GetMethod("LoadPatterns").Invoke(Activator.CreateInstance(loader), new object[] { data });
            // Static pattern list shared by every script of the module.
            StataticDataPattern.StaticPatternList = data.PatternModelsList;
            var fresh = new InstanceLogicModCandleLevel().GetScriptForTest();
            // A copy of the script's pattern parameter that keeps only the first pattern.
            var patterns = new ParamOptimization((ParamOptimization)fresh.GetType().GetField("StringParams").GetValue(fresh)) { ListString = new List<string> { data.PatternModelsList[0].NamePattern } };
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR", ParamOptimizationsRobot = { patterns } };
            // Stop 10 points and limit 5 points away, with a price step of 1.
            robot.StopOrdersForRobot.SlOtstup = 10;
            robot.StopOrdersForRobot.SlOtstupType = CfgBelbeNor.StopsTypePricePoint;
            robot.StopOrdersForRobot.LimitPrice = 5;
            robot.StopOrdersForRobot.LimitPriceType = CfgBelbeNor.StopsTypePricePoint;
            var fin = robot.FinInfoBaseInstruments.FinInfo = new FinInfoInstrument { Candles = new CandlesSeries(), Security = new BelbeNor.Table.TableClass.Security { MinStep = 1 } };
            var lows = new double[] { 110, 112, 100, 100, 100, 95, 97, 99, 101 };
            for (int i = 0; i < lows.Length; i++)
                fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 3, 1, 10, i, 0), Open = lows[i] + 2, High = lows[i] + 8, Low = lows[i], Close = lows[i] + 4 });

            // тест робота, как его открывает программа; окно оптимизации берет параметры протестированной копии
            var single = new NewLogicHistoryTest(null, false, null, null).StartTestRobot(robot, new InstanceLogicModCandleLevel().GetScriptForTest(), null);
            var singleStat = single.StatisticRobot;
            var listOpt = LogicTestParamOptimization.GetParamSystem(single);
            var offset = listOpt.Single(p => p.Name == "EntryOffset");
            (offset.IsOptimization, offset.Min, offset.Max, offset.Step) = (true, -2, 0, 2);
            var optimisation = new NewLogicHistoryTest(null, false, null, null);
            optimisation.StratOptimisation(null, null, listOpt, 0, single);

            // проход со значением робота торгует, как тест робота; лимитная заявка на 2 шага ниже уровня не исполняется
            var passes = optimisation.ReportOptimList.ToDictionary(r => r.Value[listOpt.IndexOf(offset)]);
            Assert.Equal(1, singleStat.CountDeals);
            // The test expects the 0 pass to trade exactly as the single test: one deal with the
            // same profit.
            Assert.Equal((1, singleStat.NetProfitLoss), (passes[0].CountDeals, passes[0].ProfitLoss));
            Assert.Equal(0, passes[-2].CountDeals);
        }
    }
}
