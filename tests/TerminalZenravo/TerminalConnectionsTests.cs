using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.Plaza2;
using Adapter.Plaza2.Model;
using Adapter.Quik;
using Adapter.TransaqConnector;
using Adapter.TransaqConnector.Model;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using ru.micexrts.cgate;
using Xunit;
using static TerminalTestHelpers;

namespace Tests.TerminalZenravoTests
{
    /// <summary>
    /// Терминалы, как их ведет главное окно: AllTerminals с папкой программы, подключения из окон
    /// подключения, кнопки "Подключить"/"Отключить" таблицы терминалов, роботы с командами скрипта
    /// в AllTerminals (LogicModuls), сохранение при выходе и автоподключение при запуске
    /// </summary>
    public class TerminalConnectionsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        /// <summary>
        /// Every started AllTerminals is kept, the second start included, so Dispose disconnects
        /// all their terminals.
        /// </summary>
        private readonly List<AllTerminals> _started = new List<AllTerminals>();

        public void Dispose()
        {
            _started.SelectMany(all => all.Terminals).ToList().ForEach(t => t.Disconnect());
            Directory.Delete(_dir, true);
        }

        // запуск главного окна: терминалы прошлого выхода, автоподключение
        private AllTerminals Start(List<string> alerts)
        {
            var all = new AllTerminals(null) { PathSave = _dir };
            // Subscribed before LoadTerminals and AutoConnect, so connect notices from the
            // automatic connection are also recorded.
            all.OnAlertSignals += (type, notice) => alerts.Add(type + " " + notice.Comment);
            all.LoadTerminals();
            all.AutoConnect();
            _started.Add(all);
            return all;
        }

        private static ObservableCollection<AccountsPair> Account(string code) =>
            new ObservableCollection<AccountsPair> { new AccountsPair { Account = code, ClientCode = code } };

        [Fact]
        public void QuikTransaqAndPlaza2_AreAddedConnectedTradedByRobotsAndThereAfterRestart()
        {
            TxmlConnectorStandIn.Build();
            var quikPath = Directory.CreateDirectory(Path.Combine(_dir, "QUIK")).FullName;
            File.WriteAllText(Path.Combine(quikPath, "info.exe"), "");
            var alerts = new List<string>();
            var all = Start(alerts);

            // окна подключений отдают подключения коннекторам
            var quikItem = new QuikItem { Name = "Quik1", TypeTerminal = QuikClass.NameQuik, IsUse = true, Path = quikPath, AccountsPairs = Account("L01") };
            var trItem = new TrConItem { Name = "Transaq1", Login = "user", Password = "pwd", IP = "127.0.0.1", Port = 3900, IsUse = true, AccountsPairs = Account("TR1") };
            var cgateItem = new CgateItem { Name = "Plaza1", TypeTerminal = Plaza2.NamePlaza2, IsUse = true, Path = "router", AccountsPairs = Account("PZ1") };
            var items = new ITerminalInfo[] { quikItem, trItem, cgateItem };
            foreach (var item in items)
                all.AddTerminal(item);

            // "Подключить" у каждого подключения; столбец "Подключен" - IsConnect подключения
            Assert.All(items, item => Assert.True(all.Connect(item)));
            WaitFor(() => cgateItem.IsConnect);
            Assert.All(items, item => Assert.True(item.IsConnect));
            // One connect notice is expected per connection, three in all.
            Assert.Equal(3, alerts.Count(a => a.StartsWith(ConfigTermins.NoticeConnect)));

            // QUIK: заявка робота уходит в trans2quik, ее заявка и сделка приходят таблицами DDE терминала
            var quikScript = Robot(all, "L01", out var quikRobot);
            quikScript.BuyAtLimit(new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR" }, 1, 250.5, 3, "enter");
            var quikTrade = quikRobot.TradeList.Single();
            // TRANS_ID carries the robot trade's number, which ties exchange order 5001 to that
            // trade. The deal for order 5001 then fills all 3 lots.
            QuikDde.Poke(Cfg.DdeChannelOrders,
                new object[] { "ORDER_ID", "TRANS_ID", "TICKER", "PRICE", "QUANTITY", "BALANCE", "CLIENTCODE" },
                new object[] { 5001, Convert.ToDouble(quikTrade.OpenTradeModel.Number), "SBER", 250.5, 3, 0, "L01" });
            QuikDde.Poke(Cfg.DdeChannelDealsList,
                new object[] { "TRADE_ID", "ORDER_ID", "TICKER", "OPERATION", "PRICE", "QUANTITY", "CLIENTCODE" },
                new object[] { 9001, 5001, "SBER", "B", 250.5, 3, "L01" });
            Assert.Equal(("5001", 3.0, 250.5), (quikTrade.OpenNubmer, quikRobot.CurPosition, quikTrade.OpenPrice));

            // TRANSAQ: покупка и продажа робота встречают заявки другого клиента на сервере
            var trCon = (TransaqConnectorClass)all.GetTerminal(trItem);
            var trScript = Robot(all, "TR1", out var trRobot);
            var gazp = new FinInfoInstrument { Seccode = "GAZP", ClassCode = "TQBR" };
            var trPos = trScript.BuyAtLimit(gazp, 1, 160, 5, "enter");
            var trTrade = trRobot.TradeList.Single();
            // The limit buy stays active with zero position until an opposite order arrives.
            Assert.Equal((ConfigTermins.Active, 0.0), (trTrade.StatusOpen, trRobot.CurPosition));
            // The other client's sell at 159 crosses the buy at 160. The robot is filled at its
            // own 160 for 5 lots.
            TxmlConnectorStandIn.NewOrder(trCon, "TQBR", "GAZP", "OTHER", 'S', 159, 5);
            Assert.Equal((ConfigTermins.Performed, 5.0, 160.0), (trTrade.StatusOpen, trRobot.CurPosition, trTrade.OpenPrice));
            trScript.SellAtProfit(2, trPos, 161, "exit");
            // A buy at 161 meets the robot's profit sell at 161 and brings the position back to 0.
            TxmlConnectorStandIn.NewOrder(trCon, "TQBR", "GAZP", "OTHER", 'B', 161, 5);
            Assert.Equal((ConfigTermins.Performed, 0.0, 161.0), (trTrade.StatusClose, trRobot.CurPosition, trTrade.ClosePrice));

            // Plaza2: заявки робота и другого участника встречаются на бирже за роутером CGate
            var other = new Connection("router");
            other.Open("");
            var publisher = new Publisher(other, "p2mq://FORTS_SRV");
            publisher.Open("");
            // In this message dir 2 opposes the robot's buy and dir 1 opposes its sell.
            void OtherOrder(int dir, double price)
            {
                var msg = publisher.NewMessage(MessageKeyType.KeyName, "FutAddOrder");
                msg["client_code"] = "OTHER"; msg["isin"] = "SIM7"; msg["dir"] = dir; msg["amount"] = 2;
                // The price is written with the invariant culture, so the decimal separator is a
                // dot whatever the machine's culture.
                msg["price"] = price.ToString(System.Globalization.CultureInfo.InvariantCulture); msg["ext_id"] = 1;
                publisher.Post(msg, PublishFlag.NeedReply);
            }
            var pzScript = Robot(all, "PZ1", out var pzRobot);
            var pzPos = pzScript.BuyAtLimit(new FinInfoInstrument { Seccode = "SiM7", ClassCode = ConfigTermins.ClasscodeSpbfut }, 1, 90000, 2, "enter");
            OtherOrder(2, 90000);
            WaitFor(() => pzRobot.CurPosition == 2);
            var pzTrade = pzRobot.TradeList.Single();
            Assert.Equal((ConfigTermins.Performed, 2.0, 90000.0), (pzTrade.StatusOpen, pzRobot.CurPosition, pzTrade.OpenPrice));
            pzScript.SellAtProfit(2, pzPos, 90100, "exit");
            OtherOrder(1, 90100);
            WaitFor(() => pzRobot.CurPosition == 0);
            Assert.Equal((0.0, 90100.0), (pzRobot.CurPosition, pzTrade.ClosePrice));
            // After the close, the futures position of account PZ1 must be zero.
            Assert.Equal(0, all.GetTablePositionFutures().Single(p => p.ClientCode == "PZ1").Balance);

            // "Отключить"; выход из программы сохраняет подключения
            trItem.IsAutoConnect = true;
            foreach (var item in items)
                all.Disconnect(item);
            WaitFor(() => !cgateItem.IsConnect);
            Assert.All(items, item => Assert.False(item.IsConnect));
            Assert.Equal(3, alerts.Count(a => a.StartsWith(ConfigTermins.NoticeDisconnect)));
            all.SaveTerminals();

            // следующий запуск: подключения на месте, TRANSAQ подключается сам
            alerts.Clear();
            var next = Start(alerts);
            var restored = next.Terminals.SelectMany(t => t.ListTerminalInfo).ToList();
            // Each restored connection keeps its own account after the restart.
            Assert.Equal(new[] { "L01", "TR1", "PZ1" }, new[] { "Quik1", "Transaq1", "Plaza1" }.Select(name => restored.Single(i => i.Name == name).AccountsPairs.Single().Account));
            Assert.True(restored.OfType<TrConItem>().Single().IsConnect);
            Assert.False(restored.OfType<QuikItem>().Single(i => i.Name == "Quik1").IsConnect);
            // Exactly one connect notice is expected after the restart, and it comes from
            // Transaq1.
            Assert.Single(alerts, a => a.StartsWith(ConfigTermins.NoticeConnect) && a.Contains("Transaq1"));
        }
    }
}
