using System.Collections.Generic;
using System.Linq;
using BelbeNor.Config;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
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
}
