using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.Plaza2;
using Adapter.Plaza2.Model;
using Adapter.Quik;
using Adapter.TransaqConnector.Model;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using Xunit;

namespace Tests.AdapterTests
{
    /// <summary>
    /// Заявка робота, которую брокер отверг, снята (как у бирж): робот ее не ждет. Подключения - из
    /// таблицы терминалов через AllTerminals, заявки - из скрипта робота
    /// </summary>
    public class OrderRefusalTests : IDisposable
    {
        // терминал QUIK отвечает на транзакцию, которую принял trans2quik (заглушка stubs/Trans2Quik)
        [DllImport("libtrans2quik.so")]
        private static extern void QUIK_REPLY(int replyCode, uint transId, ulong orderNum, string message);

        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly AllTerminals _all;

        public OrderRefusalTests()
        {
            _all = new AllTerminals(null) { PathSave = _dir };
        }

        public void Dispose()
        {
            foreach (var terminal in _all.Terminals)
            {
                terminal.Disconnect();
                terminal.ListTerminalInfo.ToList().ForEach(terminal.DelTerminalSetting);
            }
            Directory.Delete(_dir, true);
        }

        private ITerminalInfo Connection(string connector, ObservableCollection<AccountsPair> pairs)
        {
            switch (connector)
            {
                case "Quik":
                    File.WriteAllText(Path.Combine(_dir, "info.exe"), "");
                    return new QuikItem { Name = "QR", TypeTerminal = QuikClass.NameQuik, IsUse = true, Path = _dir, AccountsPairs = pairs };
                case "Plaza2":
                    return new CgateItem { Name = "PR", TypeTerminal = Plaza2.NamePlaza2, IsUse = true, Path = "p2tcp://127.0.0.1:4001", AccountsPairs = pairs };
                default:
                    TxmlConnectorStandIn.Build();
                    return new TrConItem { Name = "TR", Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true, AccountsPairs = pairs };
            }
        }

        public static TheoryData<string> Connectors => new TheoryData<string> { "Quik", "Plaza2", "Transaq" };

        [Theory]
        [MemberData(nameof(Connectors))]
        public void RobotOrderTheBrokerRefuses_IsCancelled_AndTheRobotDoesNotWaitOnIt(string connector)
        {
            var account = "RF" + connector;
            var item = Connection(connector, new ObservableCollection<AccountsPair> { new AccountsPair { Account = account, ClientCode = account } });
            _all.AddTerminal(item);
            Assert.True(_all.Connect(item));
            SpinWait.SpinUntil(() => item.IsConnect, 20000);

            var robot = new BaseRobotModel { Name = "R" + connector, Account = account, ClientCode = account };
            robot.EventBaseScript.OnSomething += _all.SendTransaction;
            // QUIK берет заявку в 1 лот, и его сервер ее отвергает; биржи и сервер TRANSAQ отвергают заявку без количества
            new ModulScriptModel { RobotModel = robot }.BuyAtLimit(new FinInfoInstrument { Seccode = "SIR9", ClassCode = ConfigTermins.ClasscodeSpbfut }, 1, 250, connector == "Quik" ? 1 : 0, "enter");
            var trade = robot.TradeList.Single();
            if (connector == "Quik")
            {
                Assert.Equal(ConfigTermins.Active, trade.StatusOpen);
                QUIK_REPLY(6, uint.Parse(trade.OpenTradeModel.Number), 0, "limit exceeded");
            }

            SpinWait.SpinUntil(() => !trade.PositionTrade.EntryIsActive, 20000);
            Assert.Equal((ConfigTermins.Cancel, false), (trade.StatusOpen, trade.PositionTrade.EntryIsActive));
        }
    }
}
