using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using Adapter.ConnectorForTest;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Data;
using DralaTec.Logic;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.OrderAndStopOrderModels;
using ModulSolution.Logic;
using ModulSolution.Model.HistoryTest;
using Xunit;

public class ScriptOrderTests
{
    [Fact]
    public void OrderCommandsBecomeOrdersOfTheRobot()
    {
        var robot = new BaseRobotModel { Account = "A1", ClientCode = "C1" };
        var sent = new List<InnerClassForTranslateParam>();
        robot.EventBaseScript.OnSomething += (inn, r) => sent.Add(inn);
        var script = new ModulScriptModel { RobotModel = robot };
        var fin = new FinInfoInstrument { Seccode = "SiH4", ClassCode = "SPBFUT" };

        script.BuyAtLimit(3, 100.5, 2, "enter", null, null, fin);
        var pos = (Position)robot.FinInfoBaseInstruments.Positions.Single();
        var trade = robot.TradeList.Single();
        Assert.Equal("BuyAtLimit", sent[0].NameSignalOrCommand);
        Assert.Equal(CfgBelbeNor.EnumTypeOrders.Limit, sent[0].TypeOrders);
        Assert.Equal("C1", sent[0].ClientCode);
        Assert.Same(pos, sent[0].Pos);
        Assert.True(pos.IsLong);
        Assert.Equal(100.5, trade.OpenTradeModel.Price);
        Assert.Equal(2, trade.OpenTradeModel.Quantity);
        Assert.Equal(CfgBelbeNor.Buy, trade.OpenTradeModel.Operation);
        Assert.Same(pos, script.LongPos.Single());

        // The terminal fills the entry; the exit commands close the whole position.
        pos.Pos = 2;
        pos.EntryPrice = 100.5;
        pos.EntryIsActive = false;
        script.SellAtStop(4, pos, 95, "stop");
        Assert.Equal(95, sent[1].StopOrderPrice);
        Assert.Equal(CfgBelbeNor.Sell, sent[1].Operation);
        Assert.Equal(95, trade.CloseStopOrderTradeModel.Price);
        Assert.Equal(2, trade.CloseStopOrderTradeModel.Quantity);

        script.SellAtMarket(5, pos, "exit", 0, false);
        Assert.Equal(CfgBelbeNor.EnumTypeOrders.Market, sent[2].TypeOrders);
        Assert.Equal(2, trade.CloseTradeModel.Quantity);

        script.KillStopOrderClose(6, pos, "cancel");
        Assert.Equal("KillStopOrderClose", sent[3].NameSignalOrCommand);
        Assert.True(trade.CloseStopOrderTradeModel.Kill);

        // Once the terminal fills the exit the position is no longer open.
        pos.ExitPrice = 96;
        pos.ExitIsActive = false;
        Assert.Empty(script.GetPositon());
    }

    [Fact]
    public void TradeTimeRulesAllowOpeningAndCloseInTheCloseWindow()
    {
        var robot = new BaseRobotModel { Status = RobotStates.Testing };
        var rules = robot.TimeTradeModel.TimeOpenPozModelslist;
        // Opening 10:00-12:00 and closing 18:00-18:30 at market, Monday to Friday.
        foreach (var rule in rules.Where(r => r.TypeAction != "OpenShort"))
        {
            rule.IsUse = true;
            rule.TimeStart = new DateTime(1, 1, 1, rule.IsClosePoz ? 18 : 10, 0, 0);
            rule.TimeEnd = new DateTime(1, 1, 1, rule.IsClosePoz ? 18 : 12, 30, 0);
            rule.IsMarket = true;
            rule.IsTorgMonday = rule.IsTorgTuesday = rule.IsTorgWednesday = rule.IsTorgThursday = rule.IsTorgFriday = true;
        }
        // Friday 9:00, Friday 11:00, Saturday 11:00, Friday 18:10.
        var script = TimedScript(robot, out var sent, new DateTime(2024, 3, 1, 9, 0, 0), new DateTime(2024, 3, 1, 11, 0, 0), new DateTime(2024, 3, 2, 11, 0, 0), new DateTime(2024, 3, 8, 18, 10, 0));

        Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(0, 4).Select(bar => script.CheckTradeTime(bar)));

        script.BuyAtLimit(1, 100, 1, "enter", null, null, new FinInfoInstrument { Seccode = "SiH4" });
        var pos = (Position)robot.FinInfoBaseInstruments.Positions.Single();
        pos.Pos = 1;
        pos.EntryPrice = 100;
        pos.EntryIsActive = false;
        script.SendTimePosCloseFromForm(1, "time");
        Assert.Single(sent);
        script.SendTimePosCloseFromForm(3, "time");
        script.SendTimePosCloseFromForm(3, "time");
        Assert.Equal(2, sent.Count);
        Assert.Equal("SellAtMarket", sent[1].NameSignalOrCommand);
    }

    // Script of a robot in test on candles of these times (price 100); the commands it sends go to sent.
    private static ModulScriptModel TimedScript(BaseRobotModel robot, out List<InnerClassForTranslateParam> sent, params DateTime[] times)
    {
        var candles = new CandlesSeries();
        foreach (var time in times)
            candles.Add(new CandleModel { DateTime = time, Open = 100, High = 100, Low = 100, Close = 100 });
        var commands = sent = new List<InnerClassForTranslateParam>();
        robot.EventBaseScript.OnSomething += (inn, r) => commands.Add(inn);
        return new ModulScriptModel { RobotModel = robot, Candles = candles };
    }

    [Fact]
    public void TradeWindowWithClosePositionAllowsTradingAndClosesBeforeItsEnd()
    {
        var robot = new BaseRobotModel { Status = RobotStates.Testing };
        var rules = robot.TimeTradeModel.TimeOpenPozModelslist;
        // As the range dialog leaves it: 10:00-18:45 Monday to Friday, "Закрыть позицию" at 18:40 (300 s before the end).
        rules.Add(new TimeOpenPozModel { IsUse = true, TimeStart = new DateTime(1, 1, 1, 10, 0, 0), TimeEnd = new DateTime(1, 1, 1, 18, 45, 0),
            IsClosePoz = true, TimeBeforeEnd = 300, TypeActionAfterTimeTrade = TypeActionAfterTimeTrade.OnClosePositionOpenNewPoz,
            IsTorgMonday = true, IsTorgTuesday = true, IsTorgWednesday = true, IsTorgThursday = true, IsTorgFriday = true });
        // A module's default close row (014/016), switched on: closes 15 s before 23:45.
        rules.Add(new TimeOpenPozModel { IsUse = true, IsClosePoz = true, TimeBeforeEnd = 15, TypeAction = CfgBelbeNor.TypeTimeActionClose, IsMarket = true,
            TimeStart = new DateTime(1, 1, 1, 23, 45, 0), TimeEnd = new DateTime(1, 1, 1, 23, 45, 0), IsTorgFriday = true });
        // Friday 11:00, 18:42, 20:00, 23:44:50.
        var script = TimedScript(robot, out var sent, new DateTime(2024, 3, 1, 11, 0, 0), new DateTime(2024, 3, 1, 18, 42, 0), new DateTime(2024, 3, 1, 20, 0, 0), new DateTime(2024, 3, 1, 23, 44, 50));

        Assert.Equal(new[] { true, false, false, false }, Enumerable.Range(0, 4).Select(bar => script.CheckTradeTime(bar)));

        // A position is closed 18:40-18:45 by the window and 23:44:45-23:45 by the close row, not at 11:00 or 20:00.
        foreach (var bar in new[] { 0, 2 })
        {
            script.BuyAtLimit(bar, 100, 1, "enter", null, null, new FinInfoInstrument { Seccode = "SiH4" });
            var pos = (Position)robot.FinInfoBaseInstruments.Positions.Last();
            pos.Pos = 1;
            pos.EntryPrice = 100;
            pos.EntryIsActive = false;
            script.SendTimePosCloseFromForm(bar, "time");
            Assert.Equal("BuyAtLimit", sent.Last().NameSignalOrCommand);
            script.SendTimePosCloseFromForm(bar + 1, "time");
            pos.ExitPrice = 100;
            pos.ExitIsActive = false;
        }
        Assert.Equal(new[] { "BuyAtLimit", "SellAtClose", "BuyAtLimit", "SellAtMarket" }, sent.Select(s => s.NameSignalOrCommand));
    }

    [Fact]
    public void FormStopsAreSentOnceAndRiskBlockClosesThePosition()
    {
        var robot = new BaseRobotModel();
        var sent = new List<InnerClassForTranslateParam>();
        robot.EventBaseScript.OnSomething += (inn, r) => sent.Add(inn);
        var fin = new FinInfoInstrument { Seccode = "SiH4", Security = new BelbeNor.Table.TableClass.Security { MinStep = 0.5, Accuracy = 1 } };
        var script = new ModulScriptModel { RobotModel = robot, FinInfo = fin };
        // Stop 4 price steps below the entry, profit 1 % above it.
        robot.StopOrdersForRobot.SlOtstup = 4;
        robot.StopOrdersForRobot.SlOtstupType = CfgBelbeNor.StopsTypePricePoint;
        robot.StopOrdersForRobot.LimitPrice = 1;
        robot.StopOrdersForRobot.LimitPriceType = CfgBelbeNor.StopsTypePricePercent;
        script.BuyAtLimit(1, 100, 1, "enter", null, null, fin);
        var pos = (Position)robot.FinInfoBaseInstruments.Positions.Single();
        pos.Pos = 1;
        pos.EntryPrice = 100;
        pos.EntryIsActive = false;

        script.SendStandartStopFromForm(2, "SYSTEM1");
        script.SendStandartStopFromForm(3, "SYSTEM1");
        Assert.Equal(3, sent.Count);
        Assert.Equal(101, sent[1].OrderPrice);
        Assert.Equal(98, sent[2].StopOrderPrice);

        robot.RiskRobotModel.IsCloseAndKillOrdersOnRobot = true;
        robot.RiskRobotModel.StopRobotDateTime = DateTime.Now.AddHours(1);
        // The robot's exits share one comment (ModulLevelCandle's is ""): the form's stops do not stand for the close at market.
        script.SendClosePosOnRiskFromForm(4, "SYSTEM1");
        Assert.Equal("SellAtMarket", sent.Last().NameSignalOrCommand);
    }

    [Fact]
    public void LiveExitsAtTheSamePrice_FollowThePositionGrownByASecondFill()
    {
        var robot = new BaseRobotModel();
        var script = new ModulScriptModel { RobotModel = robot, Service = new ServicePropertiesModel { IsRealAction = true } };
        script.BuyAtLimit(0, 100, 2, "level", null, null, new FinInfoInstrument { Seccode = "SiH4" });
        var pos = (Position)robot.FinInfoBaseInstruments.Positions.Single();
        var trade = robot.TradeList.Single();
        foreach (var filled in new[] { 1, 2 })
        {
            pos.Pos = filled;
            script.SellAtProfit(filled, pos, 110, "take");
            script.SellAtStop(filled, pos, 95, "stop");
        }
        Assert.Equal((2.0, 2.0), (trade.CloseTradeModel.Quantity, trade.CloseStopOrderTradeModel.Quantity));
    }

    [Fact]
    public void LiveSignalIsHeldOnItsOwnInstrumentAndAccountOnly()
    {
        var robot = new BaseRobotModel { Account = "A1", ClientCode = "C1" };
        var script = new ModulScriptModel { RobotModel = robot, Service = new ServicePropertiesModel { IsRealAction = true } };
        var sber = new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR" };

        // The live robot repeats its signal on every tick: the resting entry is not sent again,
        // the same signal on another instrument or account is.
        script.BuyAtLimit(0, 100, 1, "in", null, null, sber);
        script.BuyAtLimit(0, 100, 1, "in", null, null, sber);
        script.BuyAtLimit(0, 100, 1, "in", null, null, new FinInfoInstrument { Seccode = "GAZP", ClassCode = "TQBR" });
        script.BuyAtLimit(0, 100, 1, "in", null, "A2", sber);

        Assert.Equal(new[] { ("SBER", "A1"), ("GAZP", "A1"), ("SBER", "A2") }, robot.TradeList.Select(t => (t.Symbol, t.Account)));
    }

    [Fact]
    public void LiveSignalIsNotHeldByAReadBackEntryCancelledAtTheBroker()
    {
        var robot = new BaseRobotModel { Account = "A1", ClientCode = "C1" };
        var candles = new CandlesSeries();
        candles.Add(new CandleModel());
        var script = new ModulScriptModel { RobotModel = robot, Candles = candles, Service = new ServicePropertiesModel { IsRealAction = true } };
        // The saved trade is read back without a position: its entry was cancelled while the program was closed,
        // on a bar of the number the restarted robot is on.
        robot.TradeList.Add(new TradesOpen { Symbol = "SBER", Account = "A1", SignalOpen = "in", OpenTradeModel = new OrderTradeModel { Tag = "in", Status = CfgBelbeNor.Cancel } });

        script.BuyAtLimit(0, 100, 1, "in", null, null, new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR" });

        Assert.Equal(2, robot.TradeList.Count);
    }

    // Buys at market, then sells 10 above the bar's close: the exit is priced anew on every bar.
    class MovedExit : Script
    {
        public override void Execute()
        {
            var open = GetPositon();
            if (open.Count == 0)
                BuyAtMarket(IndexBar, 1, "in");
            else
                SellAtProfit(IndexBar, open[0], Candles.Candles[IndexBar].Close + 10, "out");
        }
    }

    [Fact]
    public void LiveRobotsMovedLimitExit_LeavesOneExitWorking_OnTheTestConnector()
    {
        var server = RunOnTestConnector("MOVEX", new MovedExit(), 100, 101, 102, 103);

        Assert.Equal(new[] { 112.0 }, server.GetTableOrders().Where(o => o.Status == CfgBelbeNor.Active).Select(o => o.Price));
    }

    // Buys at market, then moves its stop-loss 10 below the bar's close on every bar.
    class MovedStop : Script
    {
        public override void Execute()
        {
            var open = GetPositon();
            if (open.Count == 0)
                BuyAtMarket(IndexBar, 1, "in");
            else
                SellAtStop(IndexBar, open[0], Candles.Candles[IndexBar].Close - 10, "stop");
        }
    }

    // Buys at market, sets a limit exit 10 above on the next bar and closes at market on the one after.
    class MarketExitOverLimit : Script
    {
        public override void Execute()
        {
            var open = GetPositon();
            if (open.Count == 0 && IndexBar == 0)
                BuyAtMarket(IndexBar, 1, "in");
            else if (open.Count > 0 && IndexBar == 1)
                SellAtProfit(IndexBar, open[0], Candles.Candles[IndexBar].Close + 10, "profit");
            else if (open.Count > 0)
                SellAtMarket(IndexBar, open[0], "out");
        }
    }

    static TestConnectorClass RunOnTestConnector(string seccode, Script script, params double[] prices) => RunOnTestConnector(seccode, script, new StopOrdersForRobotModel(), prices);

    static TestConnectorClass RunOnTestConnector(string seccode, Script script, StopOrdersForRobotModel stops, params double[] prices)
    {
        var all = new AllTerminals(null);
        var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
        server.Connect();
        var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = seccode, TypeClassCode = "TQBR", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes, IsRun = true, ScriptRobot = script, StopOrdersForRobot = stops };
        new LogicModuls(all).SetLogRobotOnandOff("Робот загружен", robot, false);
        for (var minute = 0; minute < prices.Length; minute++)
            server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = seccode, ClassCode = "TQBR", LastPrice = prices[minute], TimeLastChange = new DateTime(2024, 1, 1, 10, minute, 0) });
        return server;
    }

    // Buys at a stop 1 above the bar's close while it has no position: 0 lots (refused by the server) on bars 0 and 1, then 1 lot.
    class RefusedStopEntry : Script
    {
        public readonly HashSet<IPosition> Sent = new HashSet<IPosition>();

        public override void Execute()
        {
            if (IndexBar >= 0 && GetPositon().Count == 0)
                Sent.Add(BuyGreater(IndexBar, Candles.Candles[IndexBar].Close + 1, IndexBar < 2 ? 0 : 1, "in"));
        }
    }

    [Fact]
    public void LiveRobotsRefusedEntry_IsSentOnceABar_AndTheRobotTradesOn_OnTheTestConnector()
    {
        var script = new RefusedStopEntry();
        var server = RunOnTestConnector("REFST", script, 100);
        // each bar's quote comes twice: the script runs twice in every bar
        for (var minute = 1; minute < 5; minute++)
        {
            var quote = new HistoryQuote { Seccode = "REFST", ClassCode = "TQBR", LastPrice = 100 + minute, TimeLastChange = new DateTime(2024, 1, 1, 10, minute, 0) };
            server.AddSecurity(server.GetTableCurrentParam(), quote);
            server.AddSecurity(server.GetTableCurrentParam(), quote);
        }

        // bars 0 and 1: one refused entry each; bar 2: the entry of 1 lot fills
        Assert.Equal(3, script.Sent.Count);
        Assert.Equal(1, server.GetTablePositionShares().Single().Balance);
    }

    // Buys at market, then sends the form's stops on every bar.
    class FormStops : Script
    {
        public override void Execute()
        {
            if (GetPositon().Count == 0)
                BuyAtMarket(IndexBar, 1, "in");
            else
                SendStandartStopFromForm(IndexBar, "SYSTEM1");
        }
    }

    [Fact]
    public void FormStopWithSpread_IsAStopLimitPricedTheSpreadPastTheStop_OnTheTestConnector()
    {
        // Stop 10 % below the entry at 100, its limit price 1 % of the stop below it.
        var stops = new StopOrdersForRobotModel { SlOtstup = 10, SlOtstupType = CfgBelbeNor.StopsTypePricePercent, SlSpred = 1, SlSpredType = CfgBelbeNor.StopsTypePricePercent };
        // the price falls through the stop to 85: the sell limit at 89.1 waits
        var server = RunOnTestConnector("FSPRD", new FormStops(), stops, 100, 101, 85);

        Assert.Equal((90.0, 89.1), server.GetTableStopOrders().Select(s => (s.StopPrice, Math.Round(s.Price, 6))).First());
        Assert.Equal(new[] { 89.1 }, server.GetTableOrders().Where(o => o.Status == CfgBelbeNor.Active).Select(o => Math.Round(o.Price, 6)));
    }

    [Fact]
    public void LiveRobotsMovedStopExit_LeavesOneStopWorking_OnTheTestConnector()
    {
        var server = RunOnTestConnector("MOVST", new MovedStop(), 100, 101, 102, 103);

        Assert.Equal(new[] { 92.0 }, server.GetTableStopOrders().Where(s => s.Status == CfgBelbeNor.Active).Select(s => s.StopPrice));
    }

    [Fact]
    public void LiveRobotsMarketExit_CancelsItsWorkingLimitExit_OnTheTestConnector()
    {
        // The limit exit is set at 111; the market exit closes the position at 102; the price then reaches 115.
        var server = RunOnTestConnector("MKTEX", new MarketExitOverLimit(), 100, 101, 102, 103, 115, 116);

        Assert.Equal(0, server.GetTablePositionShares().Single().Balance);
        Assert.Empty(server.GetTableOrders().Where(o => o.Status == CfgBelbeNor.Active));
    }

    // Bids 5 below the bar's close until its entry fills, sells at market two bars after the entry.
    class MovedEntry : Script
    {
        public override void Execute()
        {
            var open = GetPositon().Where(p => p.Pos > 0).ToList();
            if (open.Count == 0)
                BuyAtLimit(IndexBar, Candles.Candles[IndexBar].Close - 5, 1, "in");
            else if (IndexBar - open[0].EntryBar >= 2)
                SellAtMarket(IndexBar, open[0], "out");
        }
    }

    [Fact]
    public void HistoryTestOfARepricedEntry_GivesTheLiveRobotsOneDeal()
    {
        var fin = new FinInfoInstrument { Seccode = "HMOVE", ClassCode = "TQBR", Candles = new CandlesSeries() };
        foreach (var close in new double[] { 100, 99, 98, 97, 96, 91, 92, 93, 94 })
            fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1, 10, fin.Candles.Count, 0), Open = close, High = close, Low = close, Close = close });
        var robot = new BaseRobotModel { Name = "H1", Account = "A1", ClientCode = "C1", ScriptRobot = new MovedEntry { FinInfo = fin } };

        new NewLogicHistoryTest(null, false, null, null).StartTestLogic(null, null, robot);

        // The entries of the earlier bars were cancelled as the live robot's are: one entry at 91, one exit at 92.
        Assert.Equal(new[] { (91.0, 92.0) }, robot.StatisticRobot.TradeDealsList.Select(d => (d.PriceEnter, d.PriceExit)));
    }
}
