using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Indicators;
using Xunit;

public class IndicatorTests
{
    static CandlesSeries Series(int count)
    {
        var series = new CandlesSeries();
        var prev = 100.0;
        for (var i = 0; i < count; i++)
        {
            var close = 100 + 10 * Math.Sin(i / 3.0) + i * 0.5;
            series.Add(new CandleModel
            {
                DateTime = new DateTime(2024, 1, 1).AddMinutes(i),
                Open = prev,
                High = Math.Max(prev, close) + 1,
                Low = Math.Min(prev, close) - 1,
                Close = close,
                Volume = 100 + i,
            });
            prev = close;
        }
        return series;
    }

    static AbstractIndicators Calc(Script.EnumIndicators name, CandlesSeries series, int period = 0)
    {
        var indicator = new CreateInidicator(name, 0, "").param;
        if (period > 0)
            indicator.Parameters.Find(p => p.Name == "Period").Value = period;
        indicator.Calculation(series, indicator.LinesOut);
        return indicator;
    }

    [Fact]
    public void FilledIndicatorsComputeFromTheCandles()
    {
        var s = Series(40);
        int last = 39;

        var ma = Calc(Script.EnumIndicators.MovingAvarage, s, 5).LinesOut[0].PriceSeries;
        Assert.True(double.IsNaN(ma[3]));
        Assert.Equal(s.Close.Skip(last - 4).Take(5).Average(), ma[last], 9);

        var channel = Calc(Script.EnumIndicators.PriceChannel, s, 10).LinesOut;
        Assert.Equal(s.High.Skip(last - 9).Take(10).Max(), channel[0].PriceSeries[last], 9);
        Assert.Equal(s.Low.Skip(last - 9).Take(10).Min(), channel[1].PriceSeries[last], 9);

        var wpr = Calc(Script.EnumIndicators.WilliamsPercentsR, s, 14).LinesOut[0].PriceSeries;
        double hh = s.High.Skip(last - 13).Take(14).Max(), ll = s.Low.Skip(last - 13).Take(14).Min();
        Assert.Equal((hh - s.Close[last]) / (hh - ll) * -100, wpr[last], 9);

        var ad = Calc(Script.EnumIndicators.Ad, s).LinesOut[0].PriceSeries;
        var expectedAd = Enumerable.Range(0, 40).Sum(i => ((s.Close[i] - s.Low[i]) - (s.High[i] - s.Close[i])) / (s.High[i] - s.Low[i]) * (100 + i));
        Assert.Equal(expectedAd, ad[last], 6);

        var ao = Calc(Script.EnumIndicators.Ao, s).LinesOut[1].PriceSeries;
        Assert.Equal(s.Median.Skip(last - 4).Take(5).Average() - s.Median.Skip(last - 33).Take(34).Average(), ao[last], 9);

        var up = Calc(Script.EnumIndicators.Fractals, s).LinesOut[0].PriceSeries;
        for (var i = 2; i < 38; i++)
        {
            var isPeak = Enumerable.Range(i - 2, 5).Where(j => j != i).All(j => s.High[i] > s.High[j]);
            Assert.Equal(isPeak, !double.IsNaN(up[i]));
        }
    }

    [Fact]
    public void IndicatorsThatHadBodiesCompute()
    {
        var s = Series(30);
        var rvi = new CreateInidicator(Script.EnumIndicators.RVI, 0, "").param;
        rvi.Calculation(s, rvi.LinesOut);

        Func<int, double> move = i => ((s.Close[i] - s.Open[i]) + 2 * (s.Close[i - 1] - s.Open[i - 1]) + 2 * (s.Close[i - 2] - s.Open[i - 2]) + (s.Close[i - 3] - s.Open[i - 3])) / 6;
        Func<int, double> range = i => ((s.High[i] - s.Low[i]) + 2 * (s.High[i - 1] - s.Low[i - 1]) + 2 * (s.High[i - 2] - s.Low[i - 2]) + (s.High[i - 3] - s.Low[i - 3])) / 6;
        var value = rvi.LinesOut[0].PriceSeries;
        Assert.Equal(Enumerable.Range(20, 10).Average(move) / Enumerable.Range(20, 10).Average(range), value[29], 9);
        Assert.True(double.IsNaN(value[11]));
        // The signal is the 10-period EMA of RVI, started from the SMA of its first 10 values.
        var signal = rvi.LinesOut[1].PriceSeries;
        Assert.Equal(value.Skip(12).Take(10).Average(), signal[21], 9);
        Assert.Equal(signal[21] + (value[22] - signal[21]) * 2 / 11, signal[22], 9);

        // VWAP over 21 candles of the close price.
        var vwap = new CreateInidicator(Script.EnumIndicators.Vwap, 0, "").param;
        vwap.Calculation(s, null);
        var volume = Enumerable.Range(0, 30).Select(i => 100.0 + i).ToList();
        var pv = Enumerable.Range(9, 21).Sum(i => s.Close[i] * volume[i]);
        Assert.Equal(pv / Enumerable.Range(9, 21).Sum(i => volume[i]), vwap.Outputes[0].Values[29], 9);

        // Ichimoku: Kijun Sen is the middle of the 26-candle high/low range.
        var ichimoku = new CreateInidicator(Script.EnumIndicators.Ichimoku, 0, "").param;
        ichimoku.Calculation(s, null);
        Assert.Equal((s.High.Skip(4).Take(26).Max() + s.Low.Skip(4).Take(26).Min()) / 2, ichimoku.Outputes[1].Values[29], 9);
    }
}
