using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.TransaqConnector;
using Adapter.TransaqConnector.Model;
using BelbeNor.Table;
using DralaTec.Model;
using ModulEldaTro.Config;
using ModulEldaTro.Logic;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulEldaTroTests
{
    // Роботы модуля на TRANSAQ: мастер-счет и субсчет на одном подключении, встречные заявки - другой клиент
    public class EldaTroTransaqTests
    {
        AllTerminals _all;
        TransaqConnectorClass _trCon;

        void Connect(string name, string master, string sub)
        {
            // Build runs before the terminals are created, so the connection made below goes
            // through TxmlConnectorStandIn.
            TxmlConnectorStandIn.Build();
            _all = new AllTerminals(null);
            // Account and client code are the same string for both master and sub.
            var item = new TrConItem { Name = name, Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true,
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = master, ClientCode = master }, new AccountsPair { Account = sub, ClientCode = sub } } };
            _trCon = (TransaqConnectorClass)_all.AddTerminal(item);
            Assert.True(_all.Connect(item));
        }

        string Send(string client, string code, char side, double price, int qty) => TxmlConnectorStandIn.NewOrder(_trCon, "TQBR", code, client, side, price, qty);

        /// <summary>
        /// The reply must be XML with a transactionid attribute; otherwise Parse throws or
        /// Attribute returns null.
        /// </summary>
        void Cancel(string reply) => _trCon.OConn.SendCommand("<command id='cancelorder'><transactionid>" + System.Xml.Linq.XElement.Parse(reply).Attribute("transactionid").Value + "</transactionid></command>");

        IOrders[] OrdersOf(string client, string code) => _trCon.GetTableOrders().Where(o => o.ClientCode == client && o.Symbol == code).ToArray();

        BaseRobotModel CopyRobot(string code, string master, string sub, string typeCopy, string typeVolume, double volume, int slippage)
        {
            var robot = new BaseRobotModel { Name = "copy", Account = master, ClientCode = master, Instrument = code, TypeClassCode = "TQBR" };
            robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = ConfigTermins.OrderLimit;
            var modules = new LogicModuls(_all);
            var logic = new LogicCopyDeals();
            modules.AddEvenForModuls(robot, null, logic);
            logic.TypeCopy.ValueString = typeCopy;
            logic.SubAccount.ValueString = sub;
            logic.SubClientCode.ValueString = sub;
            logic.MasterInstrList.ListString = new List<string> { code + " [TQBR]" };
            logic.SubInstrList.ListString = new List<string> { code + " [TQBR]" };
            logic.TypeVolumeList.ListString = new List<string> { typeVolume };
            logic.TypeTorgList.ListString = new List<string> { ConfigTermins.TypeTorgLongAndShort };
            logic.VolumeList.ListDouble = new List<double> { volume };
            logic.TypeDirectionList.ListString = new List<string> { CfgModulEldaTro.TypeCodirectionalTrue };
            logic.SlippageList.ListInt = new List<int> { slippage };
            robot.IsRun = true;
            modules.SetLogRobotOnandOff("STARTROBOT", robot, false);
            // первый проход запоминает бывшие заявки
            Send("OTHER", code, 'S', 200, 1);
            return robot;
        }

        [Fact]
        public void CopyOpen_MasterLimitOrder_MovedAndPartlyFilled_IsCopiedOnceWithTheRatio()
        {
            Connect("w6co", "MC1", "SC1");
            CopyRobot("ECPY", "MC1", "SC1", CfgModulEldaTro.CopyOpen, CfgModulEldaTro.TypeVolumeRefContracts, 50, 1);

            var first = Send("MC1", "ECPY", 'B', 100, 5);
            var copy = OrdersOf("SC1", "ECPY").Single();
            // 50% of 5 is 2.5, copied as 2. A slippage of 1 adds one step: 100 becomes 100.01.
            Assert.Equal(new object[] { ConfigTermins.Buy, 100.01, 2.0, ConfigTermins.Active }, new object[] { copy.Operation, copy.Price, copy.Quantity, copy.Status });

            // мастер переставляет заявку: копия снимается, новая копия - одна
            Cancel(first);
            // The replacement order gives 6×50%=3 at 101.01. The unrelated sell at 202 that
            // follows only triggers a pass.
            Send("MC1", "ECPY", 'B', 101, 6);
            Send("OTHER", "ECPY", 'S', 202, 1);
            var copies = OrdersOf("SC1", "ECPY");
            Assert.Equal(new object[] { 2, ConfigTermins.Cancel, 101.01, 3.0 }, new object[] { copies.Length, copies[0].Status, copies[1].Price, copies[1].Quantity });

            // заявка мастера исполняется частично - копия не повторяется
            Send("OTHER", "ECPY", 'S', 101, 2);
            Send("OTHER", "ECPY", 'S', 203, 1);
            Assert.Equal(2, OrdersOf("SC1", "ECPY").Length);
            Assert.Equal(ConfigTermins.Active, OrdersOf("SC1", "ECPY")[1].Status);
        }
    }
}
