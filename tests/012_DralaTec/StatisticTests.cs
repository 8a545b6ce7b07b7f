using System;
using System.Collections.Generic;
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
        stat.CalcDd(stat.EquityPoint);
        stat.CalcStatistic(new DateTime(2024, 1, 1), new DateTime(2024, 2, 1), 2);

        Assert.Equal(-1500, stat.MaxDrownDown);
        Assert.Equal(-1.5, stat.MaxDrownDownPercent, 10);
        Assert.Equal(2, stat.FactorRecovery, 10);
        Assert.Equal(3, stat.ProfitFactor, 10);
        Assert.Equal(75, stat.ProfitDealsPercents, 10);
        Assert.Equal(1500.0 / 4500.0, stat.KoefWinning, 10);
        Assert.Equal(3, stat.NetProfitLossPercent, 10);
        Assert.Equal(3, stat.EquityPercents, 10);
        // Mean of the equity points over the spread of their changes.
        Assert.Equal(101100 / Math.Sqrt(10.5e6 / 3), stat.KoefSharp, 6);
    }
}
