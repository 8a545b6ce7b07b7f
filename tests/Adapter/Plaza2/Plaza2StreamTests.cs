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
using BelbeNor.Table;
using DralaTec;
using DralaTec.Model;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;
using Xunit;

namespace Tests.AdapterTests
{
    public class Plaza2StreamTests
    {
        static readonly DateTime Moment = new DateTime(2024, 3, 5, 11, 0, 0);

        static void Scheme(Data data, string stream, string table, params string[] fields)
        {
            var scheme = new SchemeDesc();
            scheme.messages.Add(new MessageDesc(table, fields));
            data.SetScheme(stream, scheme);
        }

        static StreamDataMessage Order(long id, int action, int amountRest, int dir) =>
            new StreamDataMessage(0, "orders_log").Set("replID", id).Set("id_ord", id).Set("isin_id", 7).Set("amount", 3)
                .Set("amount_rest", amountRest).Set("price", 92500.0).Set("moment", Moment).Set("dir", dir)
                .Set("action", action).Set("client_code", "A1");

        [Fact]
        public void StreamRowsBecomeOrdersDealsPositionsAndOrdersLog()
        {
            var plaza2 = new Plaza2(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var data = plaza2.GetData();
            Scheme(data, "FORTS_FUTINFO_REPL", "fut_instruments", "replID", "isin_id", "short_isin", "isin", "min_step");
            Scheme(data, "FORTS_FUTTRADE_REPL", "orders_log", "replID", "id_ord", "isin_id", "amount", "amount_rest", "price", "moment", "dir", "action", "client_code");
            Scheme(data, "FORTS_FUTTRADE_REPL", "deal", "id_deal", "isin_id", "amount", "id_ord_buy", "id_ord_sell", "price", "moment", "code_buy", "code_sell");
            Scheme(data, "FORTS_POS_REPL", "position", "isin_id", "client_code", "pos", "buys_qty", "waprice");
            Scheme(data, "FORTS_ORDLOG_REPL", "orders_log", "id_ord", "isin_id", "amount", "id_deal", "price", "moment", "dir", "action");

            data.AddStreamData("FORTS_FUTINFO_REPL", new StreamDataMessage(0, "fut_instruments").Set("replID", 1L).Set("isin_id", 7)
                .Set("short_isin", "SiH4").Set("isin", "Si-3.24").Set("min_step", 1.0));
            data.AddStreamData("FORTS_FUTTRADE_REPL", Order(100, 1, 3, 1));
            data.AddStreamData("FORTS_FUTTRADE_REPL", Order(100, 2, 1, 1));
            data.AddStreamData("FORTS_FUTTRADE_REPL", Order(101, 1, 3, 2));
            data.AddStreamData("FORTS_FUTTRADE_REPL", Order(101, 0, 3, 2));
            data.AddStreamData("FORTS_FUTTRADE_REPL", new StreamDataMessage(0, "deal").Set("id_deal", 5000L).Set("isin_id", 7).Set("amount", 2)
                .Set("id_ord_buy", 100L).Set("id_ord_sell", 900L).Set("price", 92500.0).Set("moment", Moment).Set("code_buy", "A1").Set("code_sell", ""));
            data.AddStreamData("FORTS_POS_REPL", new StreamDataMessage(0, "position").Set("isin_id", 7).Set("client_code", "A1")
                .Set("pos", 2).Set("buys_qty", 2).Set("waprice", 92500.0));
            data.AddStreamData("FORTS_ORDLOG_REPL", new StreamDataMessage(0, "orders_log").Set("id_ord", 777L).Set("isin_id", 7)
                .Set("amount", 4).Set("id_deal", 0L).Set("price", 92600.0).Set("moment", Moment).Set("dir", 2).Set("action", 1));
            plaza2.TickAndOrdersLog();

            Assert.Equal("SPBFUT", plaza2.GetSecurity("SiH4", "SPBFUT").ClassCode);
            var orders = plaza2.GetOrders();
            Assert.Equal(2, orders.Count);
            var order = orders.Single(o => o.Number == "100");
            Assert.Equal(("SiH4", ConfigTermins.Buy, 3.0, 1.0, ConfigTermins.Active), (order.Symbol, order.Operation, order.Quantity, order.Balance, order.Status));
            Assert.Equal(ConfigTermins.Cancel, orders.Single(o => o.Number == "101").Status);

            var deal = Assert.Single(plaza2.GetTableDeals());
            Assert.Equal(("100", ConfigTermins.Buy, 2.0, 185000.0, "A1"), (deal.Order, deal.Operation, deal.Quantity, deal.Volume, deal.ClientCode));

            var position = Assert.Single(plaza2.GetTablePositionFutures());
            Assert.Equal(("SiH4", "A1", 2.0), (position.Symbol, position.ClientCode, position.Balance));
            Assert.Equal("A1", Assert.Single(plaza2.GetClienCodes()));

            var log = Assert.Single(plaza2.GetOrdersLogPlaza2());
            Assert.Equal((777L, "SiH4", 92600.0, 2), (log.IdOrd, log.Symbol, log.Price, log.Dir));
        }

        [Fact]
        public void RobotOrderWaitsInTheBookAndIsKilled_WithoutConnectionNothingGoes()
        {
            var all = new AllTerminals(null);
            var messages = new List<string>();
            all.OnSomething += messages.Add;
            var plaza2 = (Plaza2)all.AddTerminal(new CgateItem
            {
                Name = "P1", TypeTerminal = Plaza2.NamePlaza2, IsUse = true, Path = "router",
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "K1", ClientCode = "K1" } }
            });
            var robot = new BaseRobotModel { Name = "R1", Account = "K1", ClientCode = "K1" };
            robot.EventBaseScript.OnSomething += all.SendTransaction;
            var script = new ModulScriptModel { RobotModel = robot };
            var fin = new DralaTec.Data.FinInfoInstrument { Seccode = "RIM7", ClassCode = ConfigTermins.ClasscodeSpbfut };

            // без подключения заявка не уходит
            script.BuyAtLimit(fin, 1, 100000, 1, "enter");
            Assert.Null(robot.TradeList.Single().OpenTradeModel.Number);
            Assert.Contains(messages, m => m.Contains("нет подключения"));

            Assert.True(all.Connect(plaza2.ListTerminalInfo.Single()));
            try
            {
                for (var i = 0; i < 50 && !plaza2.IsConnect; i++) Thread.Sleep(100);
                var pos = script.BuyAtLimit(fin, 1, 100000, 1, "enter");
                var trade = robot.TradeList.Last();
                // журнал заявок возвращает номер заявки биржи вместо номера транзакции
                var transaction = trade.OpenTradeModel.Number;
                for (var i = 0; i < 50 && trade.OpenNubmer == transaction; i++) Thread.Sleep(100);
                Assert.Equal((ConfigTermins.Active, 1.0), (trade.StatusOpen, trade.OpenBalance));

                script.KillOrderOpen(1, pos);
                for (var i = 0; i < 50 && trade.StatusOpen != ConfigTermins.Cancel; i++) Thread.Sleep(100);
                Assert.Equal(ConfigTermins.Cancel, trade.StatusOpen);
                Assert.Empty(trade.Deals);
            }
            finally
            {
                plaza2.Disconnect();
            }
        }
    }
}
