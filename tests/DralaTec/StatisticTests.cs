/*
 * Tests for trading statistics: whole-run figures computed from set totals and an equity curve,
 * day figures built by LogikStatisticDay from a robot's trades as of the service's server time,
 * and a JSON round trip of one deal record. The Trade helper makes each trade an entry deal and an
 * exit deal five minutes later. The day test then rearranges those deals to model open positions
 * and positions closed by another trade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DralaTec;
using DralaTec.Logic;
using DralaTec.Logic.Test;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using Xunit;

public class StatisticTests
{
    [Fact]
    public void CalcStatisticGivesProfitDrawdownSharpeAndWinFactor()
    {
        // Four deals: +1000, -1500, +2500, +1000 on a capital of 100000.
        var stat = new Statistic
        {
            InitialCapital = 100000,
            Capital = 100000,
            CountDeals = 4,
            ProfitDeals = 3,
            LossDeals = 1,
            GrossProfit = 4500,
            GrossLoss = -1500,
            AvaregeProfitPercent = 4500,
            AvaregeLossPercent = -1500,
            NetProfitLoss = 3000,
            RealNetProfitLoss = 3000,
            EquityPoint = new List<double> { 100000, 101000, 99500, 102000, 103000 },
        };
        // The largest fall in the curve is 101000 to 99500, so MaxDrownDown is -1500. The recovery
        // factor asserted below is net profit over that fall: 3000 / 1500 = 2.
        stat.CalcDd(stat.EquityPoint);
        stat.CalcStatistic(new DateTime(2024, 1, 1), new DateTime(2024, 2, 1), 2);

        Assert.Equal(-1500, stat.MaxDrownDown);
        // The percent is taken against initial capital: -1500 / 100000 * 100 = -1.5. Against the
        // 101000 peak it would be about -1.485.
        Assert.Equal(-1.5, stat.MaxDrownDownPercent, 10);
        Assert.Equal(2, stat.FactorRecovery, 10);
        // Profit factor is gross profit over gross loss, 4500 / 1500 = 3. The win share is 3 of 4
        // deals, 75, and KoefWinning is the inverse ratio, 1500 / 4500.
        Assert.Equal(3, stat.ProfitFactor, 10);
        Assert.Equal(75, stat.ProfitDealsPercents, 10);
        Assert.Equal(1500.0 / 4500.0, stat.KoefWinning, 10);
        Assert.Equal(3, stat.NetProfitLossPercent, 10);
        Assert.Equal(3, stat.EquityPercents, 10);
        // Mean of the returns between equity points over their standard deviation.
        var returns = new[] { 101000 / 100000.0 - 1, 99500 / 101000.0 - 1, 102000 / 99500.0 - 1, 103000 / 102000.0 - 1 };
        var mean = returns.Average();
        // Dividing by 3, one less than the count, means the expected ratio uses the sample
        // standard deviation of the four returns.
        Assert.Equal(mean / Math.Sqrt(returns.Sum(r => (r - mean) * (r - mean)) / 3), stat.KoefSharp, 10);
        // Averages per deal: 4500 over three profits, -1500 over one loss, 3000 over four deals.
        Assert.Equal(1500, stat.AvaregeProfit, 10);
        Assert.Equal(-1500, stat.AvaregeLoss, 10);
        Assert.Equal(750, stat.AvaregeProfitLoss, 10);
    }

    // Сделка робота по инструменту: вход и выход (покупка и продажа, у короткой - наоборот)
    static TradesOpen Trade(string symbol, DateTime time, double buy, double sell, double qty, bool isLong = true)
    {
        // For a short trade the entry is the sell at the sell price and the exit is the buy, so
        // profit is still (sell - buy) * quantity.
        var trade = new TradesOpen { Symbol = symbol };
        trade.Deals.Add(new DealsOpenClose { OperationDeal = isLong ? "B" : "S", PriceDeal = isLong ? buy : sell, QuantityDeal = qty, DateDeal = time });
        trade.Deals.Add(new DealsOpenClose { OperationDeal = isLong ? "S" : "B", PriceDeal = isLong ? sell : buy, QuantityDeal = qty, DateDeal = time.AddMinutes(5) });
        return trade;
    }

    [Fact]
    public void DayStatistic_CountsTheDaysClosedDealsOnce_StreaksAndPL_AndResetsOnANewDay()
    {
        var day = new DateTime(2024, 3, 5, 10, 0, 0);
        var service = new ServicePropertiesModel { ServerTime = day };
        var robot = new BaseRobotModel { ScriptRobot = new Script { Service = service } };
        robot.TradeList.Add(Trade("A", day.AddDays(-1), 100, 150, 1));   // вчерашняя
        robot.TradeList.Add(Trade("A", day, 100, 110, 2));               // +20
        robot.TradeList.Add(Trade("B", day.AddMinutes(1), 100, 120, 1, false)); // короткая +20
        // позиция одной сделки, закрытая другой сделкой робота (как у риск-менеджера): -15
        var open = Trade("C", day.AddMinutes(2), 100, 95, 3);
        // The exit deal moves into a second trade for the same symbol. Counting C's result of (95
        // - 100) * 3 = -15 therefore needs deals matched across the robot's trades.
        var close = new TradesOpen { Symbol = "C" };
        close.Deals.Add(open.Deals[1]);
        open.Deals.RemoveAt(1);
        robot.TradeList.Add(open);
        robot.TradeList.Add(close);
        // D keeps only its entry deal, so it stays an open position and adds nothing to the
        // counts.
        robot.TradeList.Add(Trade("D", day, 100, 90, 1));
        robot.TradeList.Last().Deals.RemoveAt(1);                         // открыта
        var logic = new LogikStatisticDay();

        // A second run over the same trades checks that closed deals are counted once, not once
        // per pass.
        logic.Execute(robot);
        logic.Execute(robot);
        var st = robot.StatisticDay;
        Assert.Equal(3, st.CountDeals);
        Assert.Equal(2, st.ProfitDeals);
        Assert.Equal(1, st.LossDeals);
        // By time the deals are profit, profit, loss, so the profit streak ended at 2 and the loss
        // streak is 1.
        Assert.Equal(0, st.CurStreakDealProfit);
        Assert.Equal(1, st.CurStreakDealLoss);
        Assert.Equal(2, st.MaxStreakDealProfit);
        // In money: A gives (110 - 100) * 2 = 20, B gives 20, C gives -15, so the day is 25.
        // Points are per-unit moves, 10 + 20 - 5. MaxProfit is the peak of 40 reached before the
        // loss.
        Assert.Equal(25, st.RealCurProfitLossDay, 10);
        Assert.Equal(25, st.CurProfitLossDay, 10);
        Assert.Equal(10 + 20 - 5, st.RealCurProfitLossDayPoint, 10);
        Assert.Equal(40, st.MaxProfit, 10);

        // Moving server time a day ahead leaves no trades on the current day, so the same
        // statistic object is reset to zero.
        service.ServerTime = day.AddDays(1);
        logic.Execute(robot);
        Assert.Equal(0, st.CountDeals);
        Assert.Equal(0, st.LossDeals);
        Assert.Equal(0, st.CurStreakDealLoss);
        Assert.Equal(0, st.RealCurProfitLossDay);
    }

    [Fact]
    public void SavedDeal_LoadsBackWithItsQuotePricesAndSlippage()
    {
        // Сделка пишется в файл робота так же, как ее пишет сохранение робота: JSON
        var deal = new StatisticDeals { TypeDirection = "Long", PriceEnter = 100.5, PriceExit = 102, RealPriceEnterQoutation = 100.2, RealPriceExitQoutation = 101.9, PriceEnterQoutation = 100.3, PriceExitQoutation = 101.8 };
        var loaded = Newtonsoft.Json.JsonConvert.DeserializeObject<StatisticDeals>(Newtonsoft.Json.JsonConvert.SerializeObject(deal));

        // The quote prices must survive the round trip. Slippage is never assigned on the source,
        // yet it is expected as 0.3 after loading.
        Assert.Equal(100.3, loaded.PriceEnterQoutation, 10);
        Assert.Equal(101.8, loaded.PriceExitQoutation, 10);
        Assert.Equal(101.9, loaded.RealPriceExitQoutation, 10);
        Assert.Equal(0.3, loaded.Slippage, 10);
    }
}
