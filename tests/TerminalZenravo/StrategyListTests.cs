using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Adapter;
using Adapter.ConnectorForTest;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Model;
using ModulSolution.Function;
using ModulSolution.Logic;
using ModulSolution.Model.HistoryTest;
using Xunit;

namespace Tests.TerminalZenravoTests
{
    [Collection("ModulSolution")]
    public class StrategyListTests : IDisposable
    {
        /// <summary>
        /// Per-test folder for the script file. Dispose deletes it.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // Скрипт стратегии, как его добавляют в список: вспомогательный класс стоит перед стратегией
        private const string Script = @"using System.Reflection;
[assembly: AssemblyFileVersion(""2.3.0.0"")]
[assembly: AssemblyDescription(""Покупка на свече"")]
public class Lots { public const double One = 1; }
public class BuyOnCandle : DralaTec.Script
{
    public override void Execute()
    {
        if (GetPositon().Count == 0)
            BuyAtMarket(IndexBar, Lots.One, ""enter"");
    }
}";

        [Fact]
        public void StrategyFromTheListIsItsScriptClassAndItsRobotTradesOnTheTestConnector()
        {
            var path = Path.Combine(_dir, "BuyOnCandle.cs");
            File.WriteAllText(path, Script);
            // The helper class Lots comes first in the script. The returned type must still be
            // BuyOnCandle, the Script subclass.
            var type = StrategyItemToSer.GetTypeFromScript(path);
            Assert.Equal("BuyOnCandle", type.Name);
            // версию и описание стратегии список берет из атрибутов сборки скрипта
            Assert.Equal("2.3.0.0", ((AssemblyFileVersionAttribute)type.Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0]).Version);
            Assert.Equal("Покупка на свече", ((AssemblyDescriptionAttribute)type.Assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)[0]).Description);

            // робот стратегии, как его запускает главное окно: настройки - робота стратегии по умолчанию
            var all = new AllTerminals(null);
            // The account pair A1/C1 matches the robot's Account and ClientCode, so the robot's
            // orders go to this connector.
            var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
            server.Connect();
            var setting = new BaseRobotModel { Instrument = "SBER", TypeClassCode = "TQBR", Account = "A1", ClientCode = "C1", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes };
            var robot = new BaseRobotModel { Name = "BuyOnCandle", Instrument = setting.Instrument, TypeClassCode = setting.TypeClassCode, Account = setting.Account, ClientCode = setting.ClientCode, Timeframe = setting.Timeframe, TypeTimeframe = setting.TypeTimeframe };
            // The robot runs an instance of the type compiled from the script file.
            robot.ScriptRobot = (Script)Activator.CreateInstance(type);
            var logic = new LogicModuls(all);
            // IsRun is set before the "STARTROBOT" call.
            robot.IsRun = true;
            logic.SetLogRobotOnandOff("STARTROBOT", robot, false);

            // The first SBER quote gives the robot a bar with no open position. The test expects
            // exactly one SBER order.
            server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = "SBER", ClassCode = "TQBR", LastPrice = 100, TimeLastChange = new DateTime(2024, 1, 1, 10, 0, 0) });

            Assert.Equal("SBER", server.GetTableOrders().Single().Symbol);
        }
    }
}
