using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using BelbeNor.Table;
using TrConItem = Adapter.TransaqConnector.Model.TrConItem;
using Security = BelbeNor.Table.TableClass.Security;
using DralaTec.Model;
using ModulRiskManager.Logic;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulRiskManagerTests
{
    public class RiskManagerWalkTests
    {
        [Fact]
        public void PositionCountedInLots_OfAnInstrumentWithALargeLot_IsTakenWithoutError()
        {
            var all = new AllTerminals(null);
            var info = new TrConItem { TypeTerminal = AbstractTerminal.NameServerTest };
            info.AccountsPairs.Add(new AccountsPair { Account = "A1", ClientCode = "C1" });
            var server = (TestConnectorClass)all.AddTerminal(info);
            server.Connect();
            server.AddSecurity(server.GetTableCurrentParam(), new Security { Seccode = "VTBR", ClassCode = "TQBR", Bid = 99, Offer = 101, LastPrice = 99, IsTrade = true, LotSize = 100 });
            var robot = new BaseRobotModel { Name = "RM", Account = "A1", ClientCode = "C1", TypeRobot = ConfigTermins.TypeRobotRobot, FirstInitialization = false };
            new LogicModuls(all).AddEvenForModuls(robot, null, new LogicModulRiskManager());
            // флажок окна робота "размер в лотах" снят: позиция счета переводится в лоты
            robot.ParamOptimizationsRobot.Single(p => p.NameParam == NameParamLogicModulRisk.SizeLot).ValueBool = false;
            robot.IsRun = true;

            for (var i = 0; i < 4; i++)
                server.TransactionOrder(new ParamOfTransactionModel
                {
                    TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = ConfigTermins.Market,
                    Account = "A1", ClientCode = "C1", Symbol = "VTBR", ClassCode = "TQBR", Operation = 'B', Quantity = 100
                }, null);

            Assert.False(robot.IsError);
            Assert.DoesNotContain(robot.PersonalLogs, l => l.Message.Contains("LOT_ERROR"));
        }
    }
}
