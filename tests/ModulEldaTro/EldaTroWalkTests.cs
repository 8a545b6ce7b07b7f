using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using BelbeNor.Table;
using TrConItem = Adapter.TransaqConnector.Model.TrConItem;
using Security = BelbeNor.Table.TableClass.Security;
using DralaTec.Model;
using ModulEldaTro.Config;
using ModulEldaTro.Logic;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulEldaTroTests
{
    // Робот копирования заявок, как его запускает окно модуля, на тестовом сервере
    public class EldaTroWalkTests
    {
        [Fact]
        public void CopyOpen_WithCloseDetection_FirstMasterOrderWithoutPosition_IsCopiedAsOpening()
        {
            var all = new AllTerminals(null);
            var info = new TrConItem { TypeTerminal = AbstractTerminal.NameServerTest };
            info.AccountsPairs.Add(new AccountsPair { Account = "A1", ClientCode = "C1" });
            info.AccountsPairs.Add(new AccountsPair { Account = "A2", ClientCode = "C2" });
            var server = (TestConnectorClass)all.AddTerminal(info);
            server.Connect();
            // LastPrice equals the bid of 99 and the step is 1, the same quote as the module tests
            // use.
            void Quote() => server.AddSecurity(server.GetTableCurrentParam(), new Security { Seccode = "SBER", ClassCode = "TQBR", Bid = 99, Offer = 101, LastPrice = 99, MinStep = 1, PointCost = 1, LotSize = 1 });
            Quote();

            var robot = new BaseRobotModel { Name = "copy", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR" };
            robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = ConfigTermins.OrderLimit;
            var modules = new LogicModuls(all);
            var logic = new LogicCopyDeals();
            modules.AddEvenForModuls(robot, null, logic);
            logic.TypeCopy.ValueString = CfgModulEldaTro.CopyOpen;
            logic.SubAccount.ValueString = "A2";
            logic.SubClientCode.ValueString = "C2";
            // With close detection on, the robot has to decide whether each master order opens or
            // closes a position.
            logic.IsCopyDealsWithOutDetectedClose.ValueBool = false;
            logic.MasterInstrList.ListString = new List<string> { "SBER [TQBR]" };
            logic.SubInstrList.ListString = new List<string> { "SBER [TQBR]" };
            logic.TypeVolumeList.ListString = new List<string> { CfgModulEldaTro.TypeVolumeContract };
            logic.TypeTorgList.ListString = new List<string> { ConfigTermins.TypeTorgLongAndShort };
            logic.VolumeList.ListDouble = new List<double> { 2 };
            logic.TypeDirectionList.ListString = new List<string> { CfgModulEldaTro.TypeCodirectionalTrue };
            logic.SlippageList.ListInt = new List<int> { 0 };
            robot.IsRun = true;
            modules.SetLogRobotOnandOff("STARTROBOT", robot, false);
            // This pass records the orders that already exist, so only orders placed after it are
            // copied.
            Quote();

            // у мастера по инструменту еще нет позиции: его заявка открывает позицию
            server.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = ConfigTermins.Limit,
                Account = "A1", ClientCode = "C1", Symbol = "SBER", ClassCode = "TQBR", Operation = 'B', Price = 95, Quantity = 5
            }, null);
            // The order must be more than two seconds old before the robot acts on it; the sleep
            // waits that out.
            Thread.Sleep(2100);
            Quote();

            var copy = server.GetTableOrders().Single(o => o.ClientCode == "C2");
            // With no slippage the copy keeps the master's price of 95 and uses the fixed volume
            // of 2.
            Assert.Equal(new object[] { ConfigTermins.Buy, 95.0, 2.0 }, new object[] { copy.Operation, copy.Price, copy.Quantity });
        }
    }
}
