/*
 * Tests TransaqConnectorClass in two ways. Some tests replace the connector's OConn with
 * ServerReplies, which records each command text and answers with a fixed reply, and check the
 * exact XML sent. Others keep the native stub and either feed server messages through
 * RaiseNewDataEvent or trade against another client, then check tables, statuses and robot exits.
 * Connected builds and connects a connector and collects AllTerminals.OnSomething messages.
 * RealRobot and Bought set up a robot with real actions and an open position of 2 at 100. Each
 * robot test uses its own account and instrument codes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.TransaqConnector;
using Adapter.TransaqConnector.Model;
using Xunit;

public class TransaqTests
{
    /// <summary>
    /// Records the commands sent to the connector library and answers as the server does.
    /// </summary>
    private class ServerReplies : ITxmlConnector
    {
        /// <summary>
        /// Commands are kept in send order; tests read them by index.
        /// </summary>
        public readonly List<string> Commands = new List<string>();
        /// <summary>
        /// The default reply carries transactionid 77, which TransactionOrder is expected to return
        /// as the order number.
        /// </summary>
        public string Reply = "<result success=\"true\" transactionid=\"77\"/>";
        /// <summary>
        /// Subscription, initialization and data events do nothing here, so only the SendCommand
        /// traffic is observed.
        /// </summary>
        public void Createsubscribe(string path, TrConItem item, int level) { }
        public void Unsubscribe(TrConItem item) { }
        public string SendCommand(string command) { Commands.Add(command); return Reply; }
        public string ConnectorInitialize(string path, short logLevel) => null;
        public string ConnectorUnInitialize() => null;
        public void RaiseNewDataEvent(string data) { }
    }

    private static TransaqConnectorClass Connected(out List<string> messages)
    {
        TxmlConnectorStandIn.Build();
        var all = new AllTerminals(null);
        var list = new List<string>();
        // Every message passed to OnSomething is appended, so the last entry is the latest report.
        all.OnSomething += list.Add;
        messages = list;
        // This item leaves IsUse unset and is connected directly with trCon.Connect.
        var trCon = (TransaqConnectorClass)all.AddTerminal(new TrConItem { Name = "tr1", Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900 });
        Assert.True(trCon.Connect());
        return trCon;
    }

    [Fact]
    public void SavedConnectionIsRestoredAtStartAndConnectsWithItsLogin()
    {
        TxmlConnectorStandIn.Build();
        // A new temp folder for each run, so no settings saved by another run are loaded.
        var path = Path.Combine(Path.GetTempPath(), "trcon-settings-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        // окно UcTrConSettngs сохранило подключение, главное окно подало его AllTerminals
        var first = new AllTerminals(null) { PathSave = path };
        first.AddTerminal(new TrConItem { Name = "tr1", Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true });
        first.SaveTerminals();

        var next = new AllTerminals(null) { PathSave = path };
        next.LoadTerminals();
        // The restored connector is fetched by its TRANSAQ type, and it must be a
        // TransaqConnectorClass.
        var trCon = (TransaqConnectorClass)next.GetTerminal("TRANSAQ", null, null);
        var server = new ServerReplies { Reply = "<result success=\"true\"/>" };
        // OConn is replaced before Connect, so the connect command reaches the fake and not the
        // native library.
        trCon.OConn = server;
        Assert.True(trCon.Connect());
        // The single command carries the login, password, host and port of the saved item, which
        // shows that all four survived save and load.
        Assert.Equal("<command id='connect'><login>user</login><password>pass</password><host>127.0.0.1</host><port>3900</port></command>",
            server.Commands.Single());
        Directory.Delete(path, true);
    }

    [Fact]
    public void ConnectOnTheSecondRow_ConnectsWithThatRowsLogin()
    {
        // No Build call here: each connector under test gets the fake as OConn before it connects.
        var all = new AllTerminals(null);
        all.AddTerminal(new TrConItem { Name = "tr1", Login = "user1", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true });
        var second = new TrConItem { Name = "tr2", Login = "user2", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true };
        var trCon = (TransaqConnectorClass)all.AddTerminal(second);
        var server = new ServerReplies { Reply = "<result success=\"true\"/>" };
        trCon.OConn = server;

        // "Подключить" на второй строке таблицы терминалов
        Assert.True(all.Connect(second));
        Assert.Contains("<login>user2</login>", server.Commands.Single());
    }

    [Fact]
    public void RepliesFillSecuritiesOrdersAndDeals()
    {
        var trCon = Connected(out var messages);
        // the stand-in server connects a login and tells so through server_status
        Assert.True(trCon.BConnected);
        Assert.True(trCon.ListTerminalInfo.Single().IsConnect);
        // A clean connect reports nothing through OnSomething.
        Assert.Empty(messages);

        // Security 5 has decimals 2 and lotsize 10; the later messages refer to it by secid or by
        // board and code.
        trCon.OConn.RaiseNewDataEvent("<securities><security secid=\"5\" active=\"true\"><seccode>SBER</seccode><board>TQBR</board>" +
            "<market>1</market><shortname>Sberbank</shortname><decimals>2</decimals><minstep>0.01</minstep><lotsize>10</lotsize>" +
            "<point_cost>1</point_cost><opmask usecredit=\"yes\" bymarket=\"yes\"/><sectype>SHARE</sectype></security></securities>");
        trCon.OConn.RaiseNewDataEvent("<quotations><quotation secid=\"5\"><bid>250.1</bid><offer>250.3</offer></quotation></quotations>");
        // First order update: active, transactionid 77, orderno 9001, balance 10.
        trCon.OConn.RaiseNewDataEvent("<orders><order transactionid=\"77\"><orderno>9001</orderno><secid>5</secid><board>TQBR</board>" +
            "<seccode>SBER</seccode><client>C1</client><status>active</status><buysell>B</buysell><time>01.03.2024 10:15:00</time>" +
            "<balance>10</balance><price>250.2</price><quantity>10</quantity></order></orders>");
        // Second update of the same order: matched with balance 0, without secid or time; it must
        // update the row instead of adding one.
        trCon.OConn.RaiseNewDataEvent("<orders><order transactionid=\"77\"><orderno>9001</orderno><status>matched</status>" +
            "<board>TQBR</board><seccode>SBER</seccode><client>C1</client><buysell>B</buysell><balance>0</balance>" +
            "<price>250.2</price><quantity>10</quantity></order></orders>");
        // The trade points to orderno 9001 and has its own tradeno 31.
        trCon.OConn.RaiseNewDataEvent("<trades><trade><secid>5</secid><tradeno>31</tradeno><orderno>9001</orderno><board>TQBR</board>" +
            "<seccode>SBER</seccode><client>C1</client><buysell>B</buysell><time>01.03.2024 10:15:01</time>" +
            "<price>250.2</price><quantity>10</quantity></trade></trades>");

        var sec = trCon.GetSecurity("SBER", "TQBR");
        // Accuracy comes from decimals and LotSize from lotsize.
        Assert.Equal(2, sec.Accuracy);
        Assert.Equal(10, sec.LotSize);
        Assert.Equal(250.1, sec.Bid);
        Assert.Equal(250.3, sec.Offer);

        // Single: two updates of one order give one row.
        var order = trCon.GetTableOrders().Single();
        // Number is the transactionid 77, not the exchange orderno 9001.
        Assert.Equal("77", order.Number);
        // The server's matched status is shown as Performed.
        Assert.Equal(ConfigTermins.Performed, order.Status);
        Assert.Equal(ConfigTermins.Buy, order.Operation);
        Assert.Equal(0, order.Balance);

        var deal = trCon.GetTableDeals().Single();
        Assert.Equal("31", deal.NumberTrade);
        // The deal's Order field holds the exchange orderno.
        Assert.Equal("9001", deal.Order);
        Assert.Equal(250.2, deal.Price);
        Assert.Equal(10, deal.Quantity);
        // The trade's time text is read day first, month second.
        Assert.Equal(new System.DateTime(2024, 3, 1, 10, 15, 1), deal.DateTrade);
    }

    [Fact]
    public void OrderBecomesNewOrderCommandAndKillBecomesCancel()
    {
        var trCon = Connected(out _);
        var server = new ServerReplies();
        // The connector is connected through the stub first; the fake then takes OConn, so only
        // order commands are recorded.
        trCon.OConn = server;

        var number = trCon.TransactionOrder(new ParamOfTransactionModel
        {
            TypeOrder = ConfigTermins.TypeRequestForTransactionOrder,
            IsMarketOrder = ConfigTermins.Limit,
            Symbol = "SBER",
            ClassCode = "TQBR",
            ClientCode = "C1",
            Operation = 'S',
            Price = 250,
            Quantity = 3,
            Comment = "rob1"
        }, null);

        // 77 is read from the fake's default reply.
        Assert.Equal("77", number);
        var command = server.Commands.Single();
        // The command opens with board and code inside a security element, followed by the client
        // code.
        Assert.StartsWith("<command id=\"neworder\"><security><board>TQBR</board><seccode>SBER</seccode></security><client>C1</client>", command);
        // Price 250 is written with one decimal, as 250.0.
        Assert.Contains("<price>250.0</price><quantity>3</quantity>", command);
        // The side letter goes to buysell and Comment to brokerref.
        Assert.Contains("<buysell>S</buysell><brokerref>rob1</brokerref>", command);

        trCon.TransactionOrder(new ParamOfTransactionModel
        {
            TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder,
            OrderNumberForKill = number
        }, null);
        // The kill uses the returned number as transactionid; this command quotes its id with
        // single quotes, unlike neworder.
        Assert.Equal("<command id='cancelorder'><transactionid>77</transactionid></command>", server.Commands[1]);

        trCon.TransactionOrder(new ParamOfTransactionModel
        {
            TypeOrder = ConfigTermins.TypeRequestForTransactionStopLimit,
            IsMarketOrder = ConfigTermins.Limit,
            Symbol = "SBER",
            ClassCode = "TQBR",
            ClientCode = "C1",
            Operation = 'S',
            PriceStop = 249.5,
            Price = 249,
            Quantity = 3,
            Comment = "rob1"
        }, null);
        // PriceStop becomes activationprice and Price becomes orderprice inside a stoploss element
        // that follows buysell.
        Assert.Contains("<buysell>S</buysell><stoploss><activationprice>249.5</activationprice><orderprice>249.0</orderprice>", server.Commands[2]);
    }

    [Fact]
    public void RefusedOrderGivesNoNumberAndTellsWhy()
    {
        var trCon = Connected(out var messages);
        // Disconnected before ordering, so the order must be refused.
        trCon.Disconnect();
        Assert.False(trCon.ListTerminalInfo.Single().IsConnect);

        // A market buy with no price, sent while the item reports no connection.
        var number = trCon.TransactionOrder(new ParamOfTransactionModel
        {
            TypeOrder = ConfigTermins.TypeRequestForTransactionOrder,
            IsMarketOrder = ConfigTermins.Market,
            Symbol = "SBER",
            ClassCode = "TQBR",
            ClientCode = "C1",
            Operation = 'B',
            Quantity = 1
        }, null);

        Assert.Null(number);
        // The reason for the refusal is the last OnSomething message.
        Assert.Equal("not connected", messages.Last());
    }

    [Fact]
    public void OrderAndStopOrderStatusesThatEndThem_HaveTheirDisplayText()
    {
        var trCon = Connected(out _);
        var item = trCon.ListTerminalInfo.OfType<TrConItem>().Single();
        // Handler is non-public, so the status methods are reached through reflection on its
        // runtime type.
        var handler = typeof(TrConItem).GetProperty("Handler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(item);
        var text = handler.GetType().GetMethod("GetStatusesOrder");
        var stopText = handler.GetType().GetMethod("GetStatusesStopOrder");

        // The four final order statuses expired, rejected, refused and failed map to their display
        // texts in that order.
        Assert.Equal(new[] { "Истек срок действия", "Отклонена биржей", "Отклонена контрагентом", "Не удалось выставить" },
            new[] { "expired", "rejected", "refused", "failed" }.Select(status => (string)text.Invoke(handler, new object[] { status })));
        // Both the stop-loss and the take-profit executed status show the same executed text.
        Assert.Equal("Исполнена", stopText.Invoke(handler, new object[] { "sl_executed" }));
        Assert.Equal("Исполнена", stopText.Invoke(handler, new object[] { "tp_executed" }));
    }

    // подключенный TRANSAQ со счетом робота, чьи заявки идут на биржу; other(seccode, side, price, qty) ставит заявку другого клиента
    private static (AllTerminals, TransaqConnectorClass, DralaTec.ModulScriptModel, DralaTec.Model.BaseRobotModel, System.Action<string, char, double, int>) RealRobot(string name, string account)
    {
        TxmlConnectorStandIn.Build();
        var all = new AllTerminals(null);
        var item = new TrConItem { Name = name, Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true,
            AccountsPairs = new System.Collections.ObjectModel.ObservableCollection<BelbeNor.Table.AccountsPair> { new BelbeNor.Table.AccountsPair { Account = account, ClientCode = account } } };
        var trCon = (TransaqConnectorClass)all.AddTerminal(item);
        Assert.True(all.Connect(item));
        // TerminalTestHelpers.Robot attaches a script robot for the account and returns the script
        // and the robot model.
        var script = TerminalTestHelpers.Robot(all, account, out var robot);
        // IsRealAction true, so the script's orders go through the connector into the stub book.
        script.Service = new DralaTec.Logic.ServicePropertiesModel { IsRealAction = true };
        // The returned delegate sends orders of client OTHER on TQBR; the robot's account is
        // different, so the two can trade.
        return (all, trCon, script, robot, (code, side, price, qty) => TxmlConnectorStandIn.NewOrder(trCon, "TQBR", code, "OTHER", side, price, qty));
    }

    // позиция 2 @100, купленная у другого клиента
    private static DralaTec.Model.Interfaces.IPosition Bought(DralaTec.ModulScriptModel script, System.Action<string, char, double, int> other, string code)
    {
        // The robot's limit buy is placed first, so it rests in the book and the other client's
        // sell of 2 at 100 fills it.
        var pos = script.BuyAtLimit(new DralaTec.Data.FinInfoInstrument { Seccode = code, ClassCode = "TQBR" }, 1, 100, 2, "in");
        other(code, 'S', 100, 2);
        // The position counts only after the fill has reached the robot.
        TerminalTestHelpers.WaitFor(() => pos.Pos == 2);
        return pos;
    }

    [Fact]
    public void RobotsStopExit_IsNoOrderAtZero_AndItsCancelLeavesTheLimitExitWorking()
    {
        var (all, trCon, script, robot, Other) = RealRobot("trs", "ST1");
        var pos = Bought(script, Other, "STPX");
        var trade = robot.TradeList.Single();

        // тейк-профит и стоп-лосс позиции; покупатель выше стопа не исполняет стоп
        script.SellAtProfit(2, pos, 120, "take");
        script.SellAtStop(3, pos, 90, "stop");
        // A buyer at 95 is still above the stop at 90, so the stop must stay unsent.
        Other("STPX", 'B', 95, 1);
        all.UpdateRobot(robot);
        Assert.Equal(2, pos.Pos);
        // A zero price is how a market order appears in the orders table (see the MKTX test); none
        // may exist for STPX.
        Assert.DoesNotContain(trCon.GetTableOrders(), o => o.Symbol == "STPX" && o.Price == 0);

        // снятие стоп-заявки не трогает работающий тейк-профит
        script.KillStopOrderClose(4, pos, "stop off");
        all.UpdateRobot(robot);
        // After the stop is killed, both the take-profit model and its order at 120 are still
        // active.
        Assert.Equal(ConfigTermins.Active, trade.CloseTradeModel.Status);
        Assert.Equal(ConfigTermins.Active, trCon.GetTableOrders().Single(o => o.Symbol == "STPX" && o.Price == 120).Status);
    }

    [Fact]
    public void RobotsStopLoss_WhenDealsReachIt_ClosesThePositionByItsOrder_AndACancelledStopDoesNot()
    {
        var (all, trCon, script, robot, Other) = RealRobot("trsl", "SL1");
        var pos = Bought(script, Other, "SLPX");
        var trade = robot.TradeList.Single();

        // снятая стоп-заявка не срабатывает на сделке по ее цене
        script.SellAtStop(2, pos, 95, "stop");
        all.UpdateRobot(robot);
        // After the update, the stop order is active in the trade's stop model.
        Assert.Equal(ConfigTermins.Active, trade.CloseStopOrderTradeModel.Status);
        script.KillStopOrderClose(3, pos, "stop off");
        // A buy and a sell at 94 trade at 94, below the cancelled 95 stop.
        Other("SLPX", 'B', 94, 1);
        Other("SLPX", 'S', 94, 1);
        all.UpdateRobot(robot);
        // The killed stop reads Cancel and the position is still 2.
        Assert.Equal(ConfigTermins.Cancel, trade.CloseStopOrderTradeModel.Status);
        Assert.Equal(2, pos.Pos);

        // сделка другого клиента по цене стоп-лосса: его рыночная заявка закрывает позицию по цене покупателя
        script.SellAtStop(4, pos, 90, "stop");
        // A bid for 2 at 88 and a bid for 1 at 90; the sell of 1 at 90 then trades at 90 and
        // reaches the stop, and it uses up the 90 bid.
        Other("SLPX", 'B', 88, 2);
        Other("SLPX", 'B', 90, 1);
        Other("SLPX", 'S', 90, 1);
        // The stop's market sell of 2 can only meet the bid at 88, which is why 88 is the closing
        // price asserted below.
        TerminalTestHelpers.WaitFor(() => pos.Pos == 0);
        all.UpdateRobot(robot);
        Assert.Equal(0, pos.Pos);
        // The robot's own position count is zero as well as the position's.
        Assert.Equal(0, robot.CurPosition);
        Assert.Equal(88, trade.Deals.Single(d => d.Direction == ConfigTermins.ClosePos).PriceDeal);
        Assert.Equal(ConfigTermins.Performed, trade.StatusClose);
        Assert.Equal(ConfigTermins.Performed, trade.CloseStopOrderTradeModel.Status);
    }

    // тейк-профит и стоп-лосс одной сделки: выход, закрывший позицию, снимает другой, и позиция не закрывается второй раз
    [Fact]
    public void RobotsTakeProfitAndStopLoss_WhenOneClosesThePosition_TheOtherIsCancelled()
    {
        var (all, trCon, script, robot, Other) = RealRobot("trtp", "TS1");
        // The same three orders the stop-loss test uses: deals reach 90 while a bid for 2 at 88
        // remains.
        void ThroughStop(string code) { Other(code, 'B', 88, 2); Other(code, 'B', 90, 1); Other(code, 'S', 90, 1); }
        foreach (var code in new[] { "TPSX", "TPTX" })
        {
            var pos = Bought(script, Other, code);
            // Found by position, because TradeList gains one trade for each code in the loop.
            var trade = robot.TradeList.Single(t => t.PositionTrade == pos);
            script.SellAtProfit(2, pos, 110, "take");
            script.SellAtStop(3, pos, 90, "stop");
            // TPSX: сделки других клиентов доходят до стопа; TPTX: покупатель исполняет тейк-профит
            if (code == "TPSX") ThroughStop(code); else Other(code, 'B', 110, 2);
            // Each poll calls UpdateRobot first, then waits for a flat position and for the exit
            // that did not fire to read Cancel: the take-profit for TPSX, the stop for TPTX.
            TerminalTestHelpers.WaitFor(() => { all.UpdateRobot(robot); return pos.Pos == 0
                && (code == "TPSX" ? trade.CloseTradeModel.Status : trade.CloseStopOrderTradeModel.Status) == ConfigTermins.Cancel; });
            // снятый выход не закрывает позицию второй раз
            if (code == "TPSX") Other(code, 'B', 110, 2); else ThroughStop(code);
            all.UpdateRobot(robot);
            Assert.Equal(0, pos.Pos);
            // Exactly one closing deal, so the cancelled exit sold nothing.
            Assert.Single(trade.Deals, d => d.Direction == ConfigTermins.ClosePos);
            // No active order is left for this account on the code.
            Assert.DoesNotContain(trCon.GetTableOrders(), o => o.Symbol == code && o.Account == "TS1" && o.Status == ConfigTermins.Active);
        }
    }

    // рыночная заявка без встречной снимается сразу; сделки по цене 0 нет, поздняя лимитная заявка стоит по своей цене
    [Fact]
    public void MarketOrderMeetingNoCounterOrder_IsCancelled_AndALaterLimitOrderRestsAtItsPrice()
    {
        var (_, trCon, _, _, Other) = RealRobot("trm", "MK1");
        // Price 0 is a market sell; MKTX has no bid at this point, so it is cancelled.
        Other("MKTX", 'S', 0, 1);
        Other("MKTX", 'B', 120, 1);

        var orders = trCon.GetTableOrders().Where(o => o.Symbol == "MKTX").ToArray();
        // Both rows keep balance 1: the market order was cancelled unfilled and the limit buy is
        // untouched.
        Assert.Equal(new[] { (0.0, ConfigTermins.Cancel, 1.0), (120.0, ConfigTermins.Active, 1.0) }, orders.Select(o => (o.Price, o.Status, o.Balance)));
        // No deal exists at price 0 or at any other price.
        Assert.DoesNotContain(trCon.GetTableDeals(), d => d.Symbol == "MKTX");
    }

    // рыночный выход робота без покупателя снят, позиция остается открытой и не закрывается поздним покупателем
    [Fact]
    public void RobotsMarketExitWithNoBid_EndsCanceled_AndThePositionStaysOpen()
    {
        var (all, trCon, script, robot, Other) = RealRobot("trmx", "MX1");
        var pos = Bought(script, Other, "MKXX");
        var trade = robot.TradeList.Single();

        // Market sell of the 2 lots while MKXX has no bid, because the only earlier bid was the
        // robot's own buy, already filled.
        script.SellAtMarket(2, pos, "out");
        // The buyer at 95 arrives only after the exit, so it must rest in the book instead of
        // filling the exit.
        Other("MKXX", 'B', 95, 2);
        all.UpdateRobot(robot);

        Assert.Equal(ConfigTermins.Cancel, trade.CloseTradeModel.Status);
        Assert.Equal(2, pos.Pos);
        Assert.DoesNotContain(trade.Deals, d => d.Direction == ConfigTermins.ClosePos);
        // The late bid at 95 stays active, and the position stays at 2 with no closing deal.
        Assert.Equal(ConfigTermins.Active, trCon.GetTableOrders().Single(o => o.Symbol == "MKXX" && o.Price == 95).Status);
    }
}
