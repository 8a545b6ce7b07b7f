/*
 * Drives the program's crypto-exchange connections end to end against a LocalExchange server
 * started on this machine for each case. Server builds the exchange with a funded pub/sec account
 * and a quoted pair, and Connection builds the terminal entry as the main window would. Each test
 * registers that entry in AllTerminals, connects it, and trades through a BaseRobotModel whose
 * script transactions are routed to AllTerminals.SendTransaction. Program-side state (robot
 * position, order status, balances) changes on the adapter's polling thread, so those checks wait
 * with SpinWait for up to 10 s, while server.Market is read directly as the exchange's own record.
 * Each terminal that connects is disconnected in finally, so the connection closes even when an
 * assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using ExchangeServer;
using Xunit;
using BinanceEndPoints = Adapter.CryptoMarket.CryptoBinance.EndPoints;
using ExmoEndPoints = Adapter.CryptoMarket.CryptoExmo.EndPoints;

// Подключение к криптобирже из списка терминалов главного окна: биржа - заглушка ExchangeServer на этой машине
public class ExchangeConnectionTests
{
    // пара биржи (как ее пишет биржа), ее валюты
    static (string Symbol, string Base, string Quote) Pair(string exchange)
    {
        // Orders and quotes are matched by this exact symbol string, so each symbol keeps the
        // exchange's own separator and case; any name not listed, Bitfinex included, falls to the
        // default.
        switch (exchange)
        {
            case "Exmo": return ("BTC_USD", "BTC", "USD");
            case "Binance": return ("BTCUSDT", "BTC", "USDT");
            case "Bitmex": return ("XBTUSD", "XBT", "USD");
            case "Luno": return ("XBTZAR", "XBT", "ZAR");
            case "Yobit": return ("btc_usd", "BTC", "USD");
            case "Kucoin": return ("BTC-USDT", "BTC", "USDT");
            default: return ("BTCUSD", "BTC", "USD");
        }
    }

    // биржа с котировкой пары и деньгами счета pub/sec (пути Exmo и Binance программа держит под своими именами)
    static LocalExchange Server(string exchange)
    {
        LocalExchange server;
        // Exmo and Binance servers are given the route paths from the adapter's own EndPoints
        // classes, so they answer exactly the routes the adapter calls; the other servers take no
        // paths.
        switch (exchange)
        {
            case "Exmo":
                server = new ExmoServer(ExmoEndPoints.UserInfo, ExmoEndPoints.NewOrder, ExmoEndPoints.CancelOrder, ExmoEndPoints.UserOpenOrders,
                    ExmoEndPoints.UserTrades, ExmoEndPoints.Withdraw, ExmoEndPoints.DepositAdress);
                break;
            case "Binance":
                server = new BinanceServer(BinanceEndPoints.OrderBookTicker, BinanceEndPoints.AccountInformation, BinanceEndPoints.CurrentOpenOrders,
                    BinanceEndPoints.TradeList, BinanceEndPoints.NewOrder, BinanceEndPoints.Withdraw, BinanceEndPoints.DepositAdress);
                break;
            case "Bitmex": server = new BitmexServer(); break;
            case "Luno": server = new LunoServer(); break;
            case "Yobit": server = new YobitServer(); break;
            case "Kucoin": server = new KucoinServer(); break;
            default:
                server = new BitfinexServer();
                // фильтр пар коннектора Bitfinex
                server.Market.Quote("ETHUSD", "ETH", "USD", 300, 301);
                server.Market.Quote("LTCUSD", "LTC", "USD", 80, 81);
                break;
        }
        // Account pub/sec starts with 1000 of the quote currency and 1 of the base, and the pair
        // is quoted 100 bid / 101 ask, so a market buy fills at 101 and a market sell at 100, as
        // the first test asserts.
        var pair = Pair(exchange);
        server.Market.Deposit("pub", "sec", pair.Quote, 1000);
        server.Market.Deposit("pub", "sec", pair.Base, 1);
        server.Market.Quote(pair.Symbol, pair.Base, pair.Quote, 100, 101);
        return server;
    }

    // так подключение создает окно биржи главного окна (EditExchange)
    static QuikItem Connection(string exchange, string url, string secret = "sec") => new QuikItem
    {
        TypeTerminal = exchange, Name = exchange + " pub", Path = url, IsUse = true,
        AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "pub", ClientCode = secret } }
    };

    /// <summary>
    /// Each theory below runs once per name here, and the name picks the branch in both Pair and
    /// Server.
    /// </summary>
    public static TheoryData<string> Exchanges => new TheoryData<string> { "Exmo", "Binance", "Bitmex", "Luno", "Yobit", "Kucoin", "Bitfinex" };

    [Theory]
    [MemberData(nameof(Exchanges))]
    public void ConnectionAddedAndRestored_TradesForARobot_AndWithdraws(string exchange)
    {
        // A fresh folder per run keeps saved terminals from other runs out of LoadTerminals.
        var dir = Path.Combine(Path.GetTempPath(), "exchange-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        using (var server = Server(exchange))
        {
            // The first AllTerminals only saves; the second one over the same folder plays the
            // next program start and must restore the connection from the file.
            var first = new AllTerminals(null) { PathSave = dir };
            first.AddTerminal(Connection(exchange, server.Url));
            first.SaveTerminals();

            // следующий запуск программы
            var all = new AllTerminals(null) { PathSave = dir };
            all.LoadTerminals();
            // The terminal is found by the account and secret the connection was saved with, and
            // it must hold exactly one restored row, named after the exchange plus " pub".
            var terminal = all.GetTerminal(null, "pub", "sec");
            Assert.Equal(new[] { exchange + " pub" }, terminal.ListTerminalInfo.Select(i => i.Name));
            var row = terminal.ListTerminalInfo.Single();
            // Both the return value and the row's own flag must report the connection.
            Assert.True(all.Connect(row));
            Assert.True(row.IsConnect);
            try
            {
                var robot = new BaseRobotModel { Name = "R1", Account = "pub", ClientCode = "sec" };
                // Routes the robot's script transactions to AllTerminals, which sends them on to
                // the connected exchange.
                robot.EventBaseScript.OnSomething += all.SendTransaction;
                var script = new ModulScriptModel { RobotModel = robot };
                var pair = Pair(exchange);

                // A market buy of 0.5 fills at the ask, 101; the returned object is cast to
                // Position to read its entry price.
                var pos = (Position)script.BuyAtMarket(new FinInfoInstrument { Seccode = pair.Symbol, ClassCode = exchange }, 1, 0.5, "enter");
                var trade = robot.TradeList.Single();
                // Position and open status change only after the adapter polls the fill, so this
                // waits instead of asserting at once.
                Assert.True(SpinWait.SpinUntil(() => robot.CurPosition == 0.5 && trade.StatusOpen == ConfigTermins.Performed, 10000));
                Assert.Equal(101, trade.OpenPrice);
                Assert.Equal(101, pos.EntryPrice);

                // Selling the whole 0.5 at market fills at the bid, 100, and returns the position
                // to 0.
                script.SellAtMarket(2, pos, "exit");
                Assert.True(SpinWait.SpinUntil(() => robot.CurPosition == 0 && trade.StatusClose == ConfigTermins.Performed, 10000));
                Assert.Equal(100, trade.ClosePrice);
                // The entry and exit orders must both be performed in AllTerminals, and the
                // exchange must hold exactly these two trades.
                Assert.Equal(new[] { ConfigTermins.Performed, ConfigTermins.Performed }, all.Orders.Select(o => o.Status));
                Assert.Equal(2, server.Market.Trades.Count);

                // вывод средств модуля ребалансировки: адаптер криптобиржи как IProxyTest
                var adapter = (IProxyTest)all.CryptoAdapters.Single();
                // The withdrawal goes through the only crypto adapter, cast to IProxyTest, signed
                // with the account's own pub/sec keys.
                Assert.True(adapter.Withdraw(new CryptoWithdrawModel
                {
                    PubKey = "pub", SecKey = "sec", AssetCoin = pair.Base, Amount = 0.25m, Adress = "addr1", AdressName = "memo"
                }));
                var withdrawal = server.Market.Withdrawals.Single();
                // The exchange records the withdrawal with the base currency, the 0.25 amount, the
                // address and the account's public key.
                Assert.Equal((pair.Base, 0.25m, "addr1", "pub"), (withdrawal.Currency, withdrawal.Amount, withdrawal.Address, withdrawal.Account.Key));
                // Base balance: 1 deposited, +0.5 bought, −0.5 sold, −0.25 withdrawn leaves 0.75;
                // symbols are upper-cased before comparing so a lower-case symbol also matches.
                Assert.True(SpinWait.SpinUntil(() => all.PositionSharesList.Any(p => p.Symbol.ToUpper() == pair.Base && p.Balance == 0.75), 10000));
            }
            finally
            {
                terminal.Disconnect();
            }
        }
        // Deletes the saved terminal files with the folder once the server is disposed.
        Directory.Delete(dir, true);
    }

    [Theory]
    [MemberData(nameof(Exchanges))]
    public void UnreachableExchange_RefusedOrderAndWithdrawal_AreReportedAndLeaveNothing(string exchange)
    {
        // One message list collects the reports of both AllTerminals instances this test creates.
        var messages = new List<string>();
        var all = new AllTerminals(null);
        all.OnSomething += messages.Add;
        string deadUrl;
        // Disposing the server right after reading its URL leaves an address that nobody answers,
        // so the first terminal's Connect must return false.
        using (var dead = Server(exchange))
            deadUrl = dead.Url;
        Assert.False(all.AddTerminal(Connection(exchange, deadUrl)).Connect());

        using (var server = Server(exchange))
        {
            // A new AllTerminals keeps the refused terminal out of the connected set; it reports
            // into the same message list.
            all = new AllTerminals(null);
            all.OnSomething += messages.Add;
            // Withdrawing 990 of the 1000 quote currency leaves 10, less than the 0.5 × 101 = 50.5
            // the buy needs; this setup withdrawal is also the only entry Market.Withdrawals may
            // hold at the end.
            server.Market.Withdraw(server.Market.Find("pub"), Pair(exchange).Quote, 990, "elsewhere", null);
            var terminal = all.AddTerminal(Connection(exchange, server.Url));
            var row = terminal.ListTerminalInfo.Single();
            Assert.True(all.Connect(row));
            Assert.True(row.IsConnect);
            try
            {
                var robot = new BaseRobotModel { Name = "R1", Account = "pub", ClientCode = "sec" };
                robot.EventBaseScript.OnSomething += all.SendTransaction;
                // 10 на счете, покупка на 50.5
                new ModulScriptModel { RobotModel = robot }.BuyAtMarket(new FinInfoInstrument { Seccode = Pair(exchange).Symbol, ClassCode = exchange }, 1, 0.5, "enter");

                // The refused order is cancelled at once, without waiting, and the exchange's
                // reason reaches the messages.
                Assert.Equal(ConfigTermins.Cancel, robot.TradeList.Single().StatusOpen);
                Assert.Contains(messages, m => m.Contains("Insufficient funds"));
                // Nothing from the refused order may remain among the program's orders or the
                // exchange's.
                Assert.Empty(all.Orders);
                Assert.Empty(server.Market.Orders);

                // подпись чужим секретным ключом
                Assert.False(((IProxyTest)terminal).Withdraw(new CryptoWithdrawModel
                {
                    PubKey = "pub", SecKey = "wrong", AssetCoin = Pair(exchange).Base, Amount = 0.25m, Adress = "addr1"
                }));
                // A withdrawal signed with the wrong secret must fail with the exchange's reason
                // in the messages and add no withdrawal beyond the setup one.
                Assert.Contains(messages, m => m.Contains("Invalid signature"));
                Assert.Single(server.Market.Withdrawals);
            }
            finally
            {
                terminal.Disconnect();
            }
        }
    }

    // вывод с биржи, которая не отвечает: причина отказа - в сообщении
    [Fact]
    public void WithdrawalFromAnExchangeThatDoesNotAnswer_ReportsWhy()
    {
        string deadUrl;
        // Uses the URL of a disposed server; the terminal is added but never connected, and the
        // withdrawal is sent straight to it.
        using (var dead = Server("Exmo"))
            deadUrl = dead.Url;
        var messages = new List<string>();
        var all = new AllTerminals(null);
        all.OnSomething += messages.Add;
        var terminal = all.AddTerminal(Connection("Exmo", deadUrl));

        Assert.False(((IProxyTest)terminal).Withdraw(new CryptoWithdrawModel
        {
            PubKey = "pub", SecKey = "sec", AssetCoin = "BTC", Amount = 0.25m, Adress = "addr1"
        }));
        // Exactly one message carries the "Withdraw: " prefix.
        var message = Assert.Single(messages, m => m.Contains("Withdraw: "));
        // The text after the prefix must be non-empty, so the failure reason is passed on.
        Assert.NotEmpty(message.Substring(message.IndexOf("Withdraw: ") + "Withdraw: ".Length).Trim());
    }

    [Fact]
    public void RobotLimitOrder_WaitsUntilAQuoteCrossesIt_AndAKilledOneIsCancelled()
    {
        using (var server = Server("Kucoin"))
        {
            var all = new AllTerminals(null);
            var terminal = all.AddTerminal(Connection("Kucoin", server.Url));
            var row = terminal.ListTerminalInfo.Single();
            Assert.True(all.Connect(row));
            Assert.True(row.IsConnect);
            try
            {
                var robot = new BaseRobotModel { Name = "R1", Account = "pub", ClientCode = "sec" };
                robot.EventBaseScript.OnSomething += all.SendTransaction;
                var script = new ModulScriptModel { RobotModel = robot };
                var fin = new FinInfoInstrument { Seccode = "BTC-USDT", ClassCode = "Kucoin" };
                // With the quote at 100/101, neither buy limit (95 or 90) can fill, so both must
                // stay active.
                script.BuyAtLimit(fin, 1, 95, 0.5, "wait");
                var killed = script.BuyAtLimit(fin, 1, 90, 0.5, "kill");
                var trades = robot.TradeList;
                // Two requests to this route mean the adapter has polled the exchange at least
                // twice, so the active status below has already gone through polling.
                Assert.True(SpinWait.SpinUntil(() => server.Received.Count(r => r.Route == "/v1/order/dealt") >= 2, 10000));
                Assert.Equal(new[] { ConfigTermins.Active, ConfigTermins.Active }, trades.Select(t => t.StatusOpen));

                // Killing the second order cancels it at once in the robot's trade list, before
                // any poll.
                script.KillOrderOpen(2, killed);
                Assert.Equal(ConfigTermins.Cancel, trades[1].StatusOpen);
                // The new ask of 94.5 is at or below 95, so the first order fills at its own limit
                // of 95; the killed order at 90 must stay cancelled.
                server.Market.Quote("BTC-USDT", "BTC", "USDT", 94, 94.5m);

                // статус, сделки и позиция робота обновляются одним проходом потока опроса: ждем его конца
                Assert.True(SpinWait.SpinUntil(() => trades[0].StatusOpen == ConfigTermins.Performed && robot.CurPosition > 0, 10000));
                Assert.Equal((95.0, 0.5), (trades[0].OpenPrice, robot.CurPosition));
                Assert.Equal(ConfigTermins.Cancel, trades[1].StatusOpen);
                // The kill also reached the exchange: the exchange's second order is marked
                // cancelled there.
                Assert.True(server.Market.Orders[1].IsCancelled);
            }
            finally
            {
                terminal.Disconnect();
            }
        }
    }

    // отключение и новое подключение из списка терминалов, пока идет проход опроса: опрос продолжается
    [Fact]
    public void ReconnectedExchange_GoesOnPolling_SoARobotLimitOrderFills()
    {
        using (var server = Server("Exmo"))
        {
            var all = new AllTerminals(null);
            var terminal = all.AddTerminal(Connection("Exmo", server.Url));
            var row = terminal.ListTerminalInfo.Single();
            Assert.True(all.Connect(row));
            // Waiting for any position means at least one polling pass has produced data before
            // the disconnect.
            Assert.True(SpinWait.SpinUntil(() => all.PositionSharesList.Any(), 10000));
            // The same row is disconnected and connected again back to back; the fill below can
            // only be seen if polling resumes after this.
            all.Disconnect(row);
            Assert.True(all.Connect(row));
            try
            {
                var robot = new BaseRobotModel { Name = "R1", Account = "pub", ClientCode = "sec" };
                robot.EventBaseScript.OnSomething += all.SendTransaction;
                new ModulScriptModel { RobotModel = robot }.BuyAtLimit(new FinInfoInstrument { Seccode = "BTC_USD", ClassCode = "Exmo" }, 1, 95, 0.5, "wait");
                // An ask of 94.5 crosses the buy limit of 95, so the order fills once polling sees
                // the new quote.
                server.Market.Quote("BTC_USD", "BTC", "USD", 94, 94.5m);

                Assert.True(SpinWait.SpinUntil(() => robot.TradeList.Single().StatusOpen == ConfigTermins.Performed && robot.CurPosition == 0.5, 10000));
            }
            finally
            {
                terminal.Disconnect();
            }
        }
    }

    // тейк-профит и стоп-лосс позиции: стоп-заявки биржа не принимает; ни она, ни ее снятие не подменяют работающий тейк-профит
    [Fact]
    public void RobotsStopExit_AndItsCancel_LeaveTheLimitExitWorking()
    {
        using (var server = Server("Exmo"))
        {
            var all = new AllTerminals(null);
            var terminal = all.AddTerminal(Connection("Exmo", server.Url));
            Assert.True(all.Connect(terminal.ListTerminalInfo.Single()));
            try
            {
                var robot = new BaseRobotModel { Name = "R1", Account = "pub", ClientCode = "sec" };
                robot.EventBaseScript.OnSomething += all.SendTransaction;
                var script = new ModulScriptModel { RobotModel = robot };
                // A buy limit at 101 meets the ask of 101, so it fills and the position reaches
                // 0.5.
                var pos = script.BuyAtLimit(new FinInfoInstrument { Seccode = "BTC_USD", ClassCode = "Exmo" }, 1, 101, 0.5, "in");
                var trade = robot.TradeList.Single();
                Assert.True(SpinWait.SpinUntil(() => pos.Pos == 0.5, 10000));

                // The take-profit sell at 110 goes to the exchange; its order number is kept to
                // prove later that the stop did not replace it.
                script.SellAtProfit(2, pos, 110, "take");
                var take = trade.CloseTradeModel.Number;
                script.SellAtStop(3, pos, 90, "stop");
                script.KillStopOrderClose(4, pos, "stop off");
                all.UpdateRobot(robot);

                // The close order is still the take profit and still active, while the stop's own
                // model is cancelled.
                Assert.Equal((take, ConfigTermins.Active), (trade.CloseTradeModel.Number, trade.CloseTradeModel.Status));
                Assert.Equal(ConfigTermins.Cancel, trade.CloseStopOrderTradeModel.Status);
                // The exchange holds only the entry at 101 and the take at 110, so the stop never
                // reached it.
                Assert.Equal(new[] { 101m, 110m }, server.Market.Orders.Select(o => o.Price));
            }
            finally
            {
                terminal.Disconnect();
            }
        }
    }
}
