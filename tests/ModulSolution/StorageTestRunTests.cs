using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.ConnectorForTest;
using BelbeNor.Config;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using HistoryStorage.Model;
using ModulLevelCandle;
using ModulLevelCandle.Data;
using ModulSolution.Config;
using ModulSolution.Logic;
using ModulSolution.Model;
using Xunit;

namespace Tests.ModulSolutionTests
{
    // Тест робота из программы на свечах, загруженных в хранилище, и роботы в работе на свечах терминала
    [Collection("ModulSolution")]
    public class StorageTestRunTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
        /// removes it.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tr_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
            // History соединяет папку и имя файла через "\": на Linux это файл рядом с папкой
            File.Delete(_dir + @"\" + DataRobots.NameFileRobots + ".settings");
        }

        // Стратегия: покупает по рынку и продает через Hold баров
        class HoldScript : Script
        {
            public int Hold = 1;
            IPosition _pos;
            int _entry;

            public override void Execute()
            {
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

        // Скрипт, который запоминает бары, на которых он исполнен
        class SeenScript : Script
        {
            public readonly List<int> Bars = new List<int>();

            public override void Execute()
            {
                Bars.Add(IndexBar);
            }
        }

        // Файл хранилища с минутными (или иными) свечами, загруженный в хранилища, как окно файлов хранилища
        private Storages Import(string symbol, double step, params (DateTime Time, double Low, double Close)[] candles)
        {
            var lines = new List<string> { "Symbol:" + symbol, "Period:1", "WithStep:True", symbol, "Step:" + step, "<DATA>", "N|Open|Value|High|Low|Close|Date|Volume" };
            // Each line holds index, open = low + 2, value 0, high = low + 8, low, close, time and
            // volume 10.
            lines.AddRange(candles.Select((c, i) => string.Join("|", i, c.Low + 2, 0, c.Low + 8, c.Low, c.Close, c.Time.ToString("yyyy-MM-dd HH:mm:ss"), 10)));
            var file = Path.Combine(_dir, symbol + ".dump");
            File.WriteAllLines(file, lines);
            var storages = new Storages { PathStorage = Path.Combine(_dir, "Storages") };
            storages.ImportHistoryFile(file, null);
            return storages;
        }

        // Паттерны модуля ModulLevelCandle по умолчанию (CandlePatternLoader - внутренний класс модуля)
        private static void LoadDefaultPatterns()
        {
            var data = new DataModulLevelCandle();
            // Found by name through reflection. If the class is renamed or moved, GetType returns
            // null and the next line throws.
            var loader = typeof(InstanceLogicModCandleLevel).Assembly.GetType("CandlePatternAnalysis.CandlePatternLoader");
            loader.GetMethod("LoadPatterns").Invoke(Activator.CreateInstance(loader), new object[] { data });
            // This is a static list the module reads. The collection runs its tests one at a time,
            // so no running test sees it change.
            StataticDataPattern.StaticPatternList = data.PatternModelsList;
        }

        // Робот модуля ModulLevelCandle с сохраненным параметром: список паттернов, в нем первый паттерн (лонг от трех минимумов)
        private static BaseRobotModel PatternRobot(bool withPatterns)
        {
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes };
            var fresh = new InstanceLogicModCandleLevel().GetScriptForTest();
            // A copy of the module's StringParams with an empty list, so the robot carries only
            // the patterns added below.
            var saved = new ParamOptimization((ParamOptimization)fresh.GetType().GetField("StringParams").GetValue(fresh)) { ListString = new List<string>() };
            if (withPatterns)
                saved.ListString.Add(StataticDataPattern.StaticPatternList[0].NamePattern);
            robot.ParamOptimizationsRobot.Add(saved);
            return robot;
        }

        /// <summary>
        /// Three lows of 100 at minutes 2 to 4, then 95 at minute 5, where the first default
        /// pattern opens its long.
        /// </summary>
        private static readonly double[] Lows = { 110, 112, 100, 100, 100, 95, 97, 99 };

        [Fact]
        public void StrategyRobot_TestedOnStorageCandles_WithItsParameters_DealsAtCandleTimes_FiniteFigures()
        {
            var day = new DateTime(2024, 1, 1, 10, 0, 0);
            // Daily closes 100, 112, 105, 95, 90, 140, each with its low one point below the
            // close.
            var storages = Import("SBER", 1, new[] { 100.0, 112, 105, 95, 90, 140 }.Select((c, i) => (day.AddDays(i), c - 1, c)).ToArray());
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR" };
            // Through NameVariable this saved value sets HoldScript.Hold to 2 in place of its
            // default of 1.
            robot.ParamOptimizationsRobot.Add(new ParamOptimization { NameParam = "Hold", NameVariable = "Hold", Value = 2, ValueInt = 2 });
            robot.PosSize.Deposit = 50000;

            var test = new NewLogicHistoryTest(null, false, null, storages).StartTestRobot(robot, new HoldScript(), new PeriodTestModel { AllPeriod = true });

            // With Hold 2 the robot buys at 100 on day 0 and sells at 105 on day 2, for 5. It then
            // buys at 95 on day 3 and sells at 140 on day 5, for 45.
            Assert.Equal(new double[] { 5, 45 }, test.StatisticRobot.TradeDealsList.Select(d => d.ProfitLoss));
            Assert.Equal(new[] { day, day.AddDays(3) }, test.TradeList.Select(t => t.OpenDateTime));
            Assert.Equal(new[] { day.AddDays(2), day.AddDays(5) }, test.TradeList.Select(t => t.CloseDateTime));
            // The total of 50 over a deposit of 50000 is 0.1 percent.
            Assert.Equal(50.0 / 50000 * 100, test.StatisticRobot.NetProfitLossPercent, 9);
            // A robot with no deposit set is tested with an initial capital of 100000.
            Assert.Equal(100000, new NewLogicHistoryTest(null, false, null, storages).StartTestRobot(new BaseRobotModel { Instrument = "SBER" }, new HoldScript(), null).StatisticRobot.InitialCapital);
        }

        [Fact]
        public void ModuleRobot_TestedOnStorageCandles_WithItsSavedPatterns()
        {
            LoadDefaultPatterns();
            var start = new DateTime(2024, 3, 1, 10, 0, 0);
            // The close is low + 4, the same shape the live test below builds from quotes.
            var storages = Import("SBER", 1, Lows.Select((l, i) => (start.AddMinutes(i), l, l + 4)).ToArray());

            var test = new NewLogicHistoryTest(null, false, null, storages).StartTestRobot(PatternRobot(true), new InstanceLogicModCandleLevel().GetScriptForTest(), null);
            var noPatterns = new NewLogicHistoryTest(null, false, null, storages).StartTestRobot(PatternRobot(false), new InstanceLogicModCandleLevel().GetScriptForTest(), null);

            var trade = test.TradeList.Single();
            Assert.Equal((100.0, 99.0), (trade.OpenTradeModel.Price, trade.OpenPrice));
            Assert.Equal(start.AddMinutes(5), trade.OpenDateTime);
            Assert.Empty(noPatterns.TradeList);
        }

        [Fact]
        public void PeriodChoices_LastBars_MostRecentDays_AndTimeOfDay_LimitTheTestedBars()
        {
            List<int> Run(PeriodTestModel period)
            {
                var fin = new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR", Candles = new CandlesSeries() };
                for (int i = 0; i < 9; i++)
                    fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1 + i / 3, 10 + 2 * (i % 3), 0, 0), Open = 100, High = 100, Low = 100, Close = 100 });
                var script = new SeenScript { FinInfo = fin };
                new NewLogicHistoryTest(null, false, null, null).StartTestLogic(null, period, new BaseRobotModel { ScriptRobot = script });
                return script.Bars;
            }
            var time = new { IsTimePeriod = true, Start = DateTime.MinValue.AddHours(11), End = DateTime.MinValue.AddHours(15) };

            // The last 4 bars are 5 to 8.
            Assert.Equal(new[] { 5, 6, 7, 8 }, Run(new PeriodTestModel { BarCountPeriod = true, BarCount = 4 }));
            // The two most recent days, days 2 and 3, hold bars 3 to 8.
            Assert.Equal(new[] { 3, 4, 5, 6, 7, 8 }, Run(new PeriodTestModel { MostRecentPeriod = true, MostRecentCount = 2, MostRecentType = PeriodTestModel.MostRecentDay }));
            // All three days fall within the most recent week.
            Assert.Equal(Enumerable.Range(0, 9), Run(new PeriodTestModel { MostRecentPeriod = true, MostRecentCount = 1, MostRecentType = PeriodTestModel.MostRecentWeek }));
            // From 11:00 to 15:00 only the 12:00 and 14:00 bars of each day remain.
            Assert.Equal(new[] { 1, 2, 4, 5, 7, 8 }, Run(new PeriodTestModel { AllPeriod = true, IsTimePeriod = true, StartTimePeriod = time.Start, EndTimePeriod = time.End }));
            // The bar count is applied before the time of day: of bars 5 to 8, bar 6 at 10:00
            // drops out.
            Assert.Equal(new[] { 5, 7, 8 }, Run(new PeriodTestModel { BarCountPeriod = true, BarCount = 4, IsTimePeriod = true, StartTimePeriod = time.Start, EndTimePeriod = time.End }));
        }

        [Fact]
        public void ModuleRobot_ActsOnLiveCandles_OnTheTestConnector()
        {
            LoadDefaultPatterns();
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
            server.Connect();
            var robot = PatternRobot(true);
            var logic = new LogicModuls(all);
            logic.AddEvenForModuls(robot, null, (ModulScriptModel)new InstanceLogicModCandleLevel().GetScriptForTest());
            robot.IsRun = true;
            logic.SetLogRobotOnandOff("STARTROBOT", robot, false);

            // котировки минут: открытие, максимум, минимум, закрытие свечи; первая котировка минуты закрывает прошлую свечу
            var start = new DateTime(2024, 3, 1, 10, 0, 0);
            for (int i = 0; i < Lows.Length; i++)
                foreach (var (second, price) in new[] { (1, Lows[i] + 2), (2, Lows[i] + 8), (3, Lows[i]), (4, Lows[i] + 4) })
                    server.AddSecurity(server.GetTableCurrentParam(), new BelbeNor.Table.TableClass.Security { Seccode = "SBER", ClassCode = "TQBR", MinStep = 1, LastPrice = price, TimeLastChange = start.AddMinutes(i).AddSeconds(second) });

            // The last minute's candle has no later quote to close it, so the last executed bar is
            // 6, that is Lows.Length - 2.
            Assert.Equal(Lows.Length - 2, robot.IndexBar);
            var trade = robot.TradeList.Single();
            Assert.Equal(100, trade.OpenTradeModel.Price);
            // The entry comes with the first quote of minute 5, at 10:05:01.
            Assert.Equal(start.AddMinutes(5).AddSeconds(1), trade.OpenDateTime);
        }

        [Fact]
        public void StrategyRobotsSavedAtExit_AreReadBackWithTheirScriptNameStateAndParameters()
        {
            var robot = new BaseRobotModel { Name = "R1", NameScript = "Hold", Instrument = "SBER", IsRun = true };
            robot.ParamOptimizationsRobot.Add(new ParamOptimization { NameParam = "Hold", NameVariable = "Hold", Value = 3, ValueInt = 3 });
            var history = new History();

            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { robot }, _dir, DataRobots.NameFileRobots);
            var read = history.LoadBaseRobotModel(_dir, DataRobots.NameFileRobots).Single();
            var script = new HoldScript();
            // Applying each saved parameter sets Hold to 3.
            read.ParamOptimizationsRobot.ForEach(script.ChangeParamOptimization);

            Assert.Equal(("R1", "Hold", "SBER", true), (read.Name, read.NameScript, read.Instrument, read.IsRun));
            Assert.Equal(3, script.Hold);
            // Reading a folder that has no robots file gives null.
            Assert.Null(history.LoadBaseRobotModel(Path.Combine(_dir, "none"), DataRobots.NameFileRobots));
        }
    }
}
