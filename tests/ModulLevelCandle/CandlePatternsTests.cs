using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Adapter.Config;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Config;
using DralaTec.Data;
using DralaTec.Model;
using ModulLevelCandle;
using ModulLevelCandle.Config;
using ModulLevelCandle.Data;
using ModulLevelCandle.Models;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulLevelCandleTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets its own temporary directory,
    /// and Dispose deletes it with everything saved in it.
    /// </summary>
    public class CandlePatternsTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID directory keeps pattern and robot files from different tests from
        /// colliding.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly History _history = new History();

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // Паттерны по умолчанию, как модуль создает их при первом запуске (CandlePatternLoader - внутренний класс модуля)
        private static void LoadDefaultPatterns(DataModulLevelCandle data)
        {
            // The loader is found by its full type name in the assembly of History. If it is
            // renamed or moved, GetType returns null and every test that loads the defaults fails
            // with a NullReferenceException.
            var loader = typeof(History).Assembly.GetType("CandlePatternAnalysis.CandlePatternLoader");
            loader.GetMethod("LoadPatterns").Invoke(Activator.CreateInstance(loader), new object[] { data });
        }

        [Fact]
        public void DefaultPatterns_CreatedOnFirstStartOnly_AndReadBack()
        {
            var data = new DataModulLevelCandle { PatternModelsList = _history.LoadPatternList(_dir) };
            Assert.Empty(data.PatternModelsList);
            LoadDefaultPatterns(data);
            // The second call must add nothing, so the count stays at 14. The loader fills only a
            // list that is still empty.
            LoadDefaultPatterns(data);
            Assert.Equal(14, data.PatternModelsList.Count);
            _history.SavePatternList(data.PatternModelsList, _dir);

            var read = _history.LoadPatternList(_dir);
            // Running the loader on a list read back from disk must not add patterns. The name
            // comparison below then checks both the count and the order after the round trip.
            LoadDefaultPatterns(new DataModulLevelCandle { PatternModelsList = read });
            Assert.Equal(data.PatternModelsList.Select(p => p.NamePattern), read.Select(p => p.NamePattern));
            var first = read[0].CandlePatternModelsList;
            // The candles of the first default pattern are stored in this order, and the deviation
            // texts below follow the same order.
            Assert.Equal(new[] { 3, 2, 1 }, first.Select(c => c.NumberCandle));
            Assert.Equal(new object[] { "Локально вниз - много вверх", "Мало вниз - локально вниз", "Мало вниз - локально вниз" }, first.Select(c => c.DivationFromLevel));
            Assert.Equal(Cfg.TypeCandlePriceLow, first[0].TypePrice);
        }

        [Fact]
        public void PatternsCreatedRenamedRemoved_SavedAndReadBack()
        {
            var data = new DataModulLevelCandle();
            foreach (var name in new[] { "P1", "P2" })
            {
                var pattern = new PatternModel { NamePattern = name, TypeTorg = ConfigTermins.TypeTorgShort, DeepDaysAnalize = 2 };
                pattern.CandlePatternModelsList.Add(new CandlePatternModel { NumberCandle = 1, TypePrice = Cfg.TypeCandlePriceHigh, DivationFromLevel = "Мало вниз - локально вниз", DistanceFromCandle = 4 });
                data.PatternModelsList.Add(pattern);
            }
            // The rename and the removal happen before saving, so the file must hold only "P1new"
            // with its single candle.
            data.PatternModelsList[0].NamePattern = "P1new";
            data.PatternModelsList.RemoveAt(1);
            _history.SavePatternList(data.PatternModelsList, _dir);

            var read = _history.LoadPatternList(_dir).Single();
            // The values are compared as boxed objects, so the types must match too:
            // DeepDaysAnalize has to come back as the int 2.
            Assert.Equal(new object[] { "P1new", ConfigTermins.TypeTorgShort, 2 }, new object[] { read.NamePattern, read.TypeTorg, read.DeepDaysAnalize });
            var candle = read.CandlePatternModelsList.Single();
            Assert.Equal(new object[] { 1, Cfg.TypeCandlePriceHigh, "Мало вниз - локально вниз", 4 }, new object[] { candle.NumberCandle, candle.TypePrice, candle.DivationFromLevel, candle.DistanceFromCandle });
        }

        // Робот модуля со скриптом для теста, паттерн "критерий 1" по умолчанию (лонг от трех минимумов) на свечах робота
        private BaseRobotModel RunRobot(params double[] lows) => RunRobot(new ParamOptimization[0], lows);

        // saved - параметры робота, как их пишет панель параметров робота (по имени)
        private BaseRobotModel RunRobot(ParamOptimization[] saved, params double[] lows) => RunRobot(saved, null, lows);

        // editPattern - правка паттерна в редакторе паттернов до запуска робота
        private BaseRobotModel RunRobot(ParamOptimization[] saved, Action<PatternModel> editPattern, params double[] lows)
        {
            var data = new DataModulLevelCandle();
            LoadDefaultPatterns(data);
            _history.SavePatternList(data.PatternModelsList, _dir);
            // The patterns go through a save and load before the strategy sees them.
            // StaticPatternList is static, so every run replaces what an earlier test left there.
            StataticDataPattern.StaticPatternList = _history.LoadPatternList(_dir);
            // The edit applies to the loaded copy that the strategy uses, before the script picks
            // the pattern by name.
            editPattern?.Invoke(StataticDataPattern.StaticPatternList[0]);

            // MinStep = 1 makes one price step equal one point, so parameters given in steps turn
            // directly into price offsets.
            var fin = new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR", Candles = new CandlesSeries(), Security = new BelbeNor.Table.TableClass.Security { MinStep = 1 } };
            for (int i = 0; i < lows.Length; i++)
                fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 3, 1, 10, i, 0), Open = lows[i] + 2, High = lows[i] + 8, Low = lows[i], Close = lows[i] + 4 });
            var script = new InstanceLogicModCandleLevel().GetScriptForTest();
            ((ParamOptimization)script.GetType().GetField("StringParams").GetValue(script)).ListString.Add(StataticDataPattern.StaticPatternList[0].NamePattern);
            script.FinInfo = fin;
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", ScriptRobot = script };
            // The saved parameters are on the robot before the module registers its own, as for a
            // robot loaded from file.
            robot.ParamOptimizationsRobot.AddRange(saved);
            new LogicModuls().AddEvenForModuls(robot, null, (ModulScriptModel)script);
            // The stop is 10 points below and the take profit 20 points above the fill price: for
            // a fill at 99, that gives 89 and 119.
            robot.StopOrdersForRobot.SlOtstup = 10;
            robot.StopOrdersForRobot.SlOtstupType = CfgBelbeNor.StopsTypePricePoint;
            robot.StopOrdersForRobot.LimitPrice = 20;
            robot.StopOrdersForRobot.LimitPriceType = CfgBelbeNor.StopsTypePricePoint;
            // The history test runs through all candles before returning, so the trades can be
            // checked right away.
            new NewLogicHistoryTest(null, false, null, null).StartTestLogic(null, null, robot);
            return robot;
        }

        [Fact]
        public void MatchingPattern_OpensPositionAtTheLevel_WithStopAndTakeProfit()
        {
            // минимумы 100, 100, 100: уровень 100 на баре 4, следующий бар открывается ниже уровня - покупка лимитом по уровню
            var robot = RunRobot(110, 112, 100, 100, 100, 95, 97, 99);

            var trade = robot.TradeList.Single();
            Assert.Equal(100, trade.OpenTradeModel.Price);
            Assert.Equal(ConfigTermins.Performed, trade.StatusOpen);
            Assert.Equal(99, trade.OpenPrice);
            Assert.Equal(99 - 10, trade.CloseStopOrderTradeModel.Price);
            Assert.Equal(99 + 20, trade.CloseTradeModel.Price);
        }

        [Fact]
        public void RobotPanelParam_IsTheOneTheStrategyTradesWith()
        {
            // "Тип условия открытия через свечу" - сдвиг цены лимитной заявки от уровня в шагах
            var robot = RunRobot(new[] { new ParamOptimization { NameParam = "Тип условия открытия через свечу", ValueInt = 2 } }, 110, 112, 100, 100, 100, 95, 97, 99);

            // A shift of 2 steps with MinStep 1 moves the limit price from the level 100 to 102.
            Assert.Equal(102, robot.TradeList.Single().OpenTradeModel.Price);
        }

        [Fact]
        public void DeviationUpOrDown_AcceptsPriceAboveTheLevel()
        {
            // первая свеча паттерна с отклонением "Локально вверх - много вниз": минимум 101 на шаг выше уровня 100
            // (допуск вверх "Отскок на условия лонг" = 1 шаг) входит в паттерн
            var robot = RunRobot(new[] { new ParamOptimization { NameParam = "Отскок на условия лонг", ValueInt = 1 } },
                p => p.CandlePatternModelsList[0].DivationFromLevel = "Локально вверх - много вниз", 110, 112, 101, 100, 100, 95, 97, 99);

            Assert.Equal(100, robot.TradeList.Single().OpenTradeModel.Price);
        }

        [Fact]
        public void FalseBreakoutCheck_BuysOnStopAtTheLevel()
        {
            // уровень 100 на баре 4, отскок вверх на баре 5, пробой вниз на баре 6, ложный пробой глубиной 3 шага на баре 7 - стоп-заявка на покупку от уровня
            var robot = RunRobot(new[]
            {
                new ParamOptimization { NameParam = "Проверять ложные пробои", ValueBool = true },
                new ParamOptimization { NameParam = "Отскок от вершины/впадины ", ValueInt = 2 },
                new ParamOptimization { NameParam = "Максимальный отскок при пробое", ValueInt = 5 },
                new ParamOptimization { NameParam = "Максимальный отскок от вершины/впадины  при ложном пробое", ValueInt = 8 },
                new ParamOptimization { NameParam = "Порог длины ложного тренда", ValueInt = 2 },
            }, 110, 112, 100, 100, 100, 101, 99, 97, 99, 99);

            var trade = robot.TradeList.Single();
            // бар 8 открывается выше стоп-цены: покупка по открытию 101
            Assert.Equal(new object[] { 100d, ConfigTermins.Performed, 101d }, new object[] { trade.OpenStopOrderTradeModel.Price, trade.StatusOpen, trade.OpenPrice });
        }

        [Fact]
        public void FalseBreakoutCheck_NoReturnThroughTheLevel_NoOrder_AlsoWithThresholdZero()
        {
            // отскок вверх на баре 5, цена к уровню 100 больше не возвращается - ложного пробоя нет
            var robot = RunRobot(new[]
            {
                new ParamOptimization { NameParam = "Проверять ложные пробои", ValueBool = true },
                new ParamOptimization { NameParam = "Отскок от вершины/впадины ", ValueInt = 2 },
                new ParamOptimization { NameParam = "Максимальный отскок при пробое", ValueInt = 5 },
                new ParamOptimization { NameParam = "Порог длины ложного тренда", ValueInt = 0 },
            }, 110, 112, 100, 100, 100, 101, 103, 104, 105);

            Assert.Empty(robot.TradeList);
        }

        [Fact]
        public void ShortPattern_NextBarOpensAboveTheLevel_SellsLimitAtTheLevel()
        {
            // шорт от трех максимумов 108 (зеркало "критерия 1"), следующий бар открывается выше уровня - продажа лимитом по уровню
            var robot = RunRobot(new ParamOptimization[0], p =>
            {
                p.TypeTorg = ConfigTermins.TypeTorgShort;
                // Highs are low + 8, so the three bars with low 100 give highs of 108. The bar
                // with low 107 opens at 109, above that level.
                p.CandlePatternModelsList.ForEach(c => c.TypePrice = Cfg.TypeCandlePriceHigh);
            }, 110, 112, 100, 100, 100, 107, 103, 101);

            var trade = robot.TradeList.Single();
            Assert.Equal(new object[] { 108d, CfgBelbeNor.Sell }, new object[] { trade.OpenTradeModel.Price, trade.Operation });
        }

        [Fact]
        public void RobotsSavedAndReadBack_KeepTheirPatternList()
        {
            var robot = RunRobot(110, 112, 100, 100, 100, 95, 97, 99);
            robot.Instrument = "SBER";
            // Instrument is set before saving so the round trip can be checked for it.
            _history.SaveBaseRobotModel(new System.Collections.ObjectModel.ObservableCollection<BaseRobotModel> { robot }, _dir, "RobotList.xml");

            var read = _history.LoadBaseRobotModel(_dir, "RobotList.xml").Single();
            // A fresh script is attached to the robot read back from file. Its StringParams then
            // show the pattern name restored from the saved parameters.
            var script = new InstanceLogicModCandleLevel().GetScriptForTest();
            new LogicModuls().AddEvenForModuls(read, null, (ModulScriptModel)script);
            Assert.Equal(new object[] { "R1", "SBER", StataticDataPattern.StaticPatternList[0].NamePattern },
                new object[] { read.Name, read.Instrument, ((ParamOptimization)script.GetType().GetField("StringParams").GetValue(script)).ListString.Single() });
        }

        [Fact]
        public void RobotList_ReadFromADamagedFile_IsNotTakenForAnEmptyList()
        {
            // The save goes into a subdirectory. The search below allows any prefix on the file
            // name and requires exactly one such file.
            var dir = Path.Combine(_dir, "save");
            _history.SaveBaseRobotModel(new System.Collections.ObjectModel.ObservableCollection<BaseRobotModel> { new BaseRobotModel { Name = "R1" } }, dir, "RobotList.xml");
            // файл роботов поврежден: обрезан на середине
            var file = Directory.GetFiles(_dir, "*RobotList.xml", SearchOption.AllDirectories).Single();
            var text = File.ReadAllText(file);
            // Cutting the text to half its length leaves the XML unclosed.
            File.WriteAllText(file, text.Substring(0, text.Length / 2));

            // пустой список при запуске модуля затер бы файл при выходе (ModLevelCandle.Save)
            Assert.ThrowsAny<Exception>(() => _history.LoadBaseRobotModel(dir, "RobotList.xml"));
        }

        [Fact]
        public void NoMatch_NoOrder()
        {
            // The first low, 101, is one step above the level, and there is no upward tolerance,
            // so the pattern does not match.
            var robot = RunRobot(110, 112, 101, 100, 100, 95, 97, 99);

            Assert.Empty(robot.TradeList);
        }
    }
}
