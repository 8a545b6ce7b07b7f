/*
 * Runs trading logic against the stub TRANSAQ server from TxmlConnectorStandIn. Each test builds
 * the stub library and connects a TransaqConnectorClass through AllTerminals with its own account.
 * It then attaches a robot through LogicModuls and moves the market only by sending another
 * client's orders through the connector's library. Results are read back from the connector's
 * order and security tables and from the robot. WaitFor polls until the replies have been applied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.TransaqConnector;
using Adapter.TransaqConnector.Model;
using Adapter.TransaqConnector.Model.BaseTransaqCalss;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Table;
using DralaTec.Model;
using ModulArbitrage.Logic;
using ModulSolution.Logic;
using Xunit;
using static TerminalTestHelpers;

public class TransaqQuotesTests
{
    // свои инструменты: книга заявок заглушки общая для всех тестов
    const string Limit = "NLMK", Market = "CHMF", Board = "TQBR";

    // соединение с заглушкой сервера TRANSAQ со своим счетом
    static TransaqConnectorClass Connected(string name, string account, out AllTerminals all)
    {
        // Builds the native stub first; Build returns at once on Windows or after its first run.
        TxmlConnectorStandIn.Build();
        all = new AllTerminals(null);
        // The account pair maps the account to an identical client code, which is what Mine later
        // filters orders by.
        var item = new TrConItem
        {
            Name = name, Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true,
            AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = account, ClientCode = account } }
        };
        var trCon = (TransaqConnectorClass)all.AddTerminal(item);
        // Connects through AllTerminals with the item itself; the test stops here if the stub
        // refuses the login.
        Assert.True(all.Connect(item));
        return trCon;
    }

    [Fact]
    public void PairRobot_SendsAndMovesItsLimitLeg_AndHedgesAtTheMarketLegsOffer_OnQuotesOfTheStandInBook()
    {
        var trCon = Connected("trq", "C1", out var all);
        // парный робот: лимитный инструмент в шорт 2 лота, рыночный в лонг 1 лот; прочитан при запуске с флагом подписки прошлого сеанса
        var robot = new BaseRobotModel
        {
            Name = "PQ", Account = "C1", ClientCode = "C1", Instrument = Limit, TypeClassCode = Board, TypeRobot = ConfigTermins.TypeRobotDebug,
            IsSubscibeQuote = true
        };
        var logic = new LogicPairTrade();
        // Market and class code of the limit leg are both set to the board in one chained
        // assignment.
        logic.MarketLim.ValueString = logic.ClassCodeLim.ValueString = Board;
        logic.SymbolLim.ValueString = Limit;
        logic.DirectionLim.ValueString = CfgBelbeNor.DirectionShort;
        // The limit quantity of 2 is stored both as Value and as ValueInt.
        logic.QtyLim.Value = logic.QtyLim.ValueInt = 2;
        logic.ClientCodeMarket.ValueString = logic.AccountMarket.ValueString = "C1";
        logic.ClassCodeList.ListString = new List<string> { Board };
        logic.SymbolList.ListString = new List<string> { Market };
        logic.DirectionList.ListString = new List<string> { CfgBelbeNor.DirectionLong };
        logic.QtyList.ListDouble = new List<double> { 1 };
        // Slippage 2 for the single market leg; it appears in the hedge price asserted later.
        logic.SlippageList.ListInt = new List<int> { 2 };
        // Empty open and close conditions, so no extra condition gates the limit leg.
        logic.ConditionLimOpenList.ListString = new List<string>();
        logic.ConditionLimCloseList.ListString = new List<string>();
        // Binds the robot to the pair logic; robot.IsRun is set only later, after both instruments
        // are known.
        new LogicModuls(all).AddEvenForModuls(robot, null, logic);
        // другой клиент ставит заявки в книгу сервера; инструменты сервер сообщает сам
        void Other(char side, double price, string code = Limit, int qty = 1) => TxmlConnectorStandIn.NewOrder(trCon, Board, code, "OTHER", side, price, qty);
        // The robot's own orders for one code, found by its client code in the connector's order
        // table.
        IOrders[] Mine(string code = Limit) => trCon.GetTableOrders().Where(o => o.ClientCode == "C1" && o.Symbol == code).ToArray();

        // робот запущен, когда сервер сообщил оба инструмента
        Other('S', 200, Market);
        Other('B', 100);
        WaitFor(() => trCon.GetSecurity(Market, Board) != null && trCon.GetSecurity(Limit, Board) != null);
        robot.IsRun = true;
        // The offer at 105 is the first best offer on NLMK after start, so the limit leg is
        // expected there.
        Other('S', 105);

        // лимитная нога - по лучшему предложению
        WaitFor(() => Mine().Length == 1);
        var sent = Mine().Single();
        // The short direction becomes a Sell of the 2 lots of QtyLim at the 105 offer, and the
        // security's Offer shows the same 105.
        Assert.Equal((ConfigTermins.Sell, 105.0, 2.0, ConfigTermins.Active), (sent.Operation, sent.Price, sent.Quantity, sent.Status));
        Assert.Equal(105, trCon.GetSecurity(Limit, Board).Offer);

        // предложение другого клиента лучше - нога переставляется на него
        Other('S', 104);

        WaitFor(() => Mine().Length == 2);
        // The old order is cancelled and a new one placed: the table lists 105 cancelled, then 104
        // active, matched by two robot trades with the same statuses.
        Assert.Equal(new[] { (105.0, ConfigTermins.Cancel), (104.0, ConfigTermins.Active) }, Mine().Select(o => (o.Price, o.Status)));
        Assert.Equal(new[] { ConfigTermins.Cancel, ConfigTermins.Active }, robot.TradeList.Select(t => t.StatusOpen));

        // лимитная нога исполнена целиком (2 лота после 1 лота другого клиента) - рыночная нога покупается по предложению своего инструмента с проскальзыванием
        Other('B', 104, Limit, 3);

        WaitFor(() => Mine(Market).Length == 1);
        var hedge = Mine(Market).Single();
        // 200.02 is the CHMF offer of 200 moved up by the slippage of 2 for a buy; the quantity is
        // QtyList's 1 lot.
        Assert.Equal((ConfigTermins.Buy, 200.02, 1.0), (hedge.Operation, hedge.Price, hedge.Quantity));

        // нога исполнена: лучшее предложение другого клиента новой заявки ноги не дает
        Other('S', 103);
        WaitFor(() => trCon.GetSecurity(Limit, Board).Offer == 103);
        // A fixed pause, so that a wrongly sent new leg order would have time to appear before the
        // count.
        System.Threading.Thread.Sleep(500);
        // Still exactly two sells: the cancelled 105 and the filled 104.
        Assert.Equal(2, Mine().Count(o => o.Operation == ConfigTermins.Sell));
        trCon.Disconnect();
    }

    [Fact]
    public void ModuleRobotWithTimeFrame_GetsCandleDatedByTheDealTimeOfTheStandInQuotation()
    {
        // A code of its own, so this test's orders do not meet the pair test's orders in the
        // shared book.
        const string Code = "MAGN";
        var trCon = Connected("trt", "C2", out var all);
        // робот модуля с минутным таймфреймом: свечи по котировкам своего инструмента
        var robot = new BaseRobotModel
        {
            Name = "TQ", Account = "C2", ClientCode = "C2", Instrument = Code, TypeClassCode = Board, TypeRobot = ConfigTermins.TypeRobotDebug,
            Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes
        };
        // A plain ModulScriptModel as logic; the robot's one-minute timeframe alone drives the
        // candles.
        new LogicModuls(all).AddEvenForModuls(robot, null, new DralaTec.ModulScriptModel());
        void Other(char side) => TxmlConnectorStandIn.NewOrder(trCon, Board, Code, "OTHER", side, 100, 1);
        Other('S');
        WaitFor(() => trCon.GetSecurity(Code, Board) != null);
        robot.IsRun = true;
        // Lower bound for the deal time, taken two seconds before the other client's buy.
        var start = System.DateTime.Now.AddSeconds(-2);

        // сделка другого клиента: время последней сделки инструмента и свеча робота - сейчас
        Other('B');

        var sec = trCon.GetSecurity(Code, Board);
        var candles = robot.FinInfoBaseInstruments.FinInfo;
        // Year > 1 waits until the last candle carries a real time instead of the default
        // DateTime.
        WaitFor(() => candles.Candles?.Candles.LastOrDefault()?.DateTime.Year > 1);
        Assert.InRange(sec.TimeLastChange, start, System.DateTime.Now);
        // The candle time is the deal time with its seconds removed; for example, a deal at second
        // 37 of a minute gives a candle at second 0 of that minute.
        Assert.Equal(sec.TimeLastChange.AddSeconds(-sec.TimeLastChange.Second), candles.Candles.Candles.Last().DateTime);
        trCon.Disconnect();
    }

    [Fact]
    public void TransaqFuturesInstrumentIsAddedWithItsOwnBoardParameters()
    {
        TxmlConnectorStandIn.Build();
        var item = new TrConItem { Name = "tr1", Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900 };
        var trCon = (TransaqConnectorClass)new AllTerminals(null).AddTerminal(item);
        // Connects the connector directly, without AllTerminals.Connect and without an account
        // pair.
        Assert.True(trCon.Connect());
        // A securities reply for a futures contract on board FUT with decimals 2, raised as if the
        // library had sent it.
        trCon.OConn.RaiseNewDataEvent("<securities><security secid=\"7\" active=\"true\"><seccode>SiM4</seccode><board>FUT</board>" +
            "<market>4</market><shortname>Si-6.24</shortname><decimals>2</decimals><minstep>1</minstep><lotsize>1</lotsize>" +
            "<point_cost>1</point_cost><sectype>FUT</sectype></security></securities>");

        // Handler is a non-public property of the item, and AddInstrToAll a non-public method of
        // the handler; both are reached by reflection.
        var handler = typeof(TrConItem).GetProperty("Handler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
        var list = new List<AllInstrForTrwModel>();
        // Called with a parameter model naming SiM4 on FUT, an empty output list and an empty
        // collection of available instruments.
        handler.GetType().GetMethod("AddInstrToAll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler,
            new object[] { new CurrentParamModelTrCon { Seccode = "SiM4", ClassCode = "FUT" }, list, new ObservableCollection<AvalibleInstrumentsModel>() });

        var added = Assert.Single(list);
        // ClassCode and Decimals must come from the board and decimals of the securities reply.
        Assert.Equal("FUT", added.ClassCode);
        Assert.Equal(2, added.Decimals);
    }
}
