using System.Collections.ObjectModel;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using Adapter.Plaza2.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using DralaTec.Model;
using ModulSolution.Logic;
using ModulStops.Logic;
using Xunit;

namespace Tests.ModulStopsTests
{
    public class ModulesStopsTests
    {
        [Fact]
        public void StopsThatCannotBeSet_AreReportedInTheRobotLog()
        {
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new QuikItem
            {
                TypeTerminal = AbstractTerminal.NameServerTest,
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } }
            });
            server.Connect();
            // в текущих параметрах терминала только SBER класса TQBR, робот настроен на другой класс:
            // строки с шагом цены и точностью для его инструмента нет
            server.AddSecurity(server.GetTableCurrentParam(), new SecurityCGate { Seccode = "SBER", ClassCode = "TQBR", Bid = 100, Offer = 100, LastPrice = 100, MinStep = 1, LotSize = 1, Accuracy = 2 });
            var robot = new BaseRobotModel
            {
                Name = "S1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "SMAL",
                TypeRobot = CfgBelbeNor.TypeRobotDebug
            };
            robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.LinkedOrder;
            robot.StopOrdersForRobot.SlOtstup = 3;
            var logic = new LogicModulStops();
            // позиция в штуках: лот инструмента не нужен
            logic.SizeLot.ValueBool = true;
            var modules = new LogicModuls(all);
            modules.AddEvenForModuls(robot, null, logic);
            robot.IsRun = true;
            modules.SetLogRobotOnandOff("STARTROBOT", robot, false);

            server.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = ConfigTermins.Market,
                Account = "A1", ClientCode = "C1", Symbol = "SBER", ClassCode = "TQBR", Operation = 'B', Quantity = 2
            }, null);

            Assert.Empty(robot.TradeList);
            // стопы не выставлены, и причина - в логе робота рядом с записью о запуске
            Assert.Contains(robot.PersonalLogs, l => l.Message != "STARTROBOT");
        }
    }
}
