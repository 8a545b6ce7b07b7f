using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.ConnectorForTest;
using BelbeNor.Config;
using BelbeNor.Models;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Model;
using HistoryStorage.Model;
using ModulSolution.Config;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;
using Xunit;

namespace Tests.TerminalZenravoTests
{
    // "Создать роботов" для стратегии из списка (MainWindow.AddNewRobotsForStrategy): робот с инструментом,
    // счетом и таймфреймом окна сохраняется при выходе, читается при запуске, тестируется на истории хранилищ и торгует
    [Collection("ModulSolution")]
    public class StrategyRobotCreationTests : IDisposable
    {
        /// <summary>
        /// Per-test folder for the Robots file, the storage dump and the storages.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Strategy class shared by the history test and the live run.
        /// </summary>
        class BuyOnCandle : Script
        {
            public override void Execute()
            {
                if (GetPositon().Count == 0)
                    BuyAtMarket(IndexBar, 1, "enter");
            }
        }

        [Fact]
        public void RobotWithTheDialogValues_IsReadBackAfterARestart_IsTestedOnStorageHistory_AndTradesOnTheTestConnector()
        {
            // значения окна остаются в DefaultParamOpt стратегии, робот создается с ними, как в главном окне
            var setting = new BaseRobotModel { Instrument = "SBER", TypeClassCode = "TQBR", Account = "A1", ClientCode = "C1", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes };
            var robot = new BaseRobotModel
            {
                Name = "BuyOnCandle", NameScript = "BuyOnCandle", IsRun = true, Instrument = setting.Instrument, TypeClassCode = setting.TypeClassCode,
                Account = setting.Account, ClientCode = setting.ClientCode, Timeframe = setting.Timeframe, TypeTimeframe = setting.TypeTimeframe
            };

            // выход и запуск программы: роботы стратегий - в файл Robots папки программы и из него
            var data = Path.Combine(_dir, "Data");
            // Saving and loading with the same folder and file name stand for exit and the next
            // start.
            new History().SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { robot }, data, DataRobots.NameFileRobots);
            var read = new History().LoadBaseRobotModel(data, DataRobots.NameFileRobots).Single();
            // Every dialog value must survive the round trip, IsRun included.
            Assert.Equal(("BuyOnCandle", "SBER", "TQBR", "A1", "C1", 1, CfgBelbeNor.TypeTimeFrameMinutes, true),
                (read.NameScript, read.Instrument, read.TypeClassCode, read.Account, read.ClientCode, read.Timeframe, read.TypeTimeframe, read.IsRun));

            // "Тайм-тест": свечи - из файла хранилища SBER_1 (хранилище знает инструмент без кода класса)
            var dump = Path.Combine(_dir, "SBER_1.dump");
            // The dump holds a header, the <DATA> marker, a column row and two one-minute SBER
            // bars at 10:00 and 10:01.
            File.WriteAllLines(dump, new[] { "Symbol:SBER", "Period:1", "WithStep:True", "SBER", "Step:0.01", "<DATA>", "N|Open|Value|High|Low|Close|Date|Volume",
                "0|100|0|101|99|100.5|2024-03-01 10:00:00|10", "1|100.5|0|102|100|101.5|2024-03-01 10:01:00|10" });
            var storages = new Storages { PathStorage = Path.Combine(_dir, "Storages") };
            storages.ImportHistoryFile(dump, null);
            // The loaded robot still has class code TQBR, yet the storage, keyed without a class
            // code, must supply its candles.
            var test = new NewLogicHistoryTest(null, false, null, storages).StartTestRobot(read, new BuyOnCandle(), new PeriodTestModel { AllPeriod = true });
            // With no position on the first bar, the single trade opens at that bar's time, 10:00.
            Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), test.TradeList.Single().OpenDateTime);

            // робот со скриптом своей стратегии торгует на тестовом сервере своего счета
            var all = new AllTerminals(null);
            // AccountsPairs can use a collection initializer only because TerminalRow already
            // creates the collection.
            var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
            server.Connect();
            // The loaded robot gets its script instance before it is started.
            read.ScriptRobot = new BuyOnCandle();
            new LogicModuls(all).SetLogRobotOnandOff("Робот загружен", read, false);
            server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = "SBER", ClassCode = "TQBR", LastPrice = 100, TimeLastChange = new DateTime(2024, 3, 4, 10, 0, 0) });
            Assert.Equal(("SBER", "A1"), (server.GetTableOrders().Single().Symbol, server.GetTableOrders().Single().Account));
        }
    }
}
