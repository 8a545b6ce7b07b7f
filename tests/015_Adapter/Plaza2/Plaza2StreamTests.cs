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
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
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
        public void RobotOrderGoesOutAndComesBackAsStatusDealAndPosition()
        {
            var all = new AllTerminals(null);
            var messages = new List<string>();
            all.OnSomething += messages.Add;
            var plaza2 = (Plaza2)all.AddTerminal(new CgateItem
            {
                Name = "P1", TypeTerminal = Plaza2.NamePlaza2, IsUse = true, Path = "router",
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "A1" } }
            });
            var order = new ParamOfTransactionModel { TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, ClientCode = "A1", Symbol = "SiH4", Operation = 'B', Quantity = 3, Price = 92500 };

            // без подключения заявка не уходит
            Assert.Null(plaza2.TransactionOrder(order, null));
            Assert.Contains(messages, m => m.Contains("нет подключения"));

            Assert.True(plaza2.Connect());
            try
            {
                for (var i = 0; i < 50 && !plaza2.IsConnect; i++) Thread.Sleep(100);
                var number = plaza2.TransactionOrder(order, null);
                Assert.Equal("1", number);

                var trade = new TradesOpen { Operation = ConfigTermins.Buy, OpenTradeModel = new OrderTradeModel { Number = number } };
                var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "A1" };
                robot.TradeList.Add(trade);
                var data = plaza2.GetData();
                Scheme(data, "FORTS_FUTTRADE_REPL", "orders_log", "replID", "id_ord", "isin_id", "amount", "amount_rest", "price", "moment", "dir", "action", "client_code", "ext_id");
                Scheme(data, "FORTS_FUTTRADE_REPL", "deal", "id_deal", "isin_id", "amount", "id_ord_buy", "price", "moment", "code_buy");
                data.AddStreamData("FORTS_FUTTRADE_REPL", Order(100, 2, 1, 1).Set("ext_id", 1));
                data.AddStreamData("FORTS_FUTTRADE_REPL", new StreamDataMessage(0, "deal").Set("id_deal", 5000L).Set("isin_id", 7).Set("amount", 2)
                    .Set("id_ord_buy", 100L).Set("price", 92500.0).Set("moment", Moment).Set("code_buy", "A1"));

                all.UpdateRobot(robot);

                Assert.Equal(("100", ConfigTermins.Active, 1.0), (trade.OpenTradeModel.Number, trade.StatusOpen, trade.OpenBalance));
                Assert.Equal(("5000", 92500.0), (Assert.Single(trade.Deals).NumberDeal, trade.OpenPrice));
                Assert.Equal(2, robot.CurPosition);
            }
            finally
            {
                plaza2.Disconnect();
            }
        }
    }
}
