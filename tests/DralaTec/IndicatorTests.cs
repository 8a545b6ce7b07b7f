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
        // Senkou Span B is the middle of the range over its own setting's window: 52 candles, then 10.
        Assert.Equal((s.High.Max() + s.Low.Min()) / 2, ichimoku.Outputes[3].Values[29], 9);
        ichimoku.SettingParam.Find(p => p.Name == "SenkouSpanB").IntValue = 10;
        ichimoku.Calculation(s, null);
        Assert.Equal((s.High.Skip(20).Max() + s.Low.Skip(20).Min()) / 2, ichimoku.Outputes[3].Values[29], 9);

        // ADX: +DI and -DI are the directional moves over the true range, smoothed with 1/14 from zero;
        // ADX is 100 times |+DI - -DI| / (+DI + -DI), smoothed with 1/14 from its first value at bar 14.
        var adx = FromSource(Script.EnumIndicators.Adx, s);
        double k = 1.0 / 14, pdm = 0, ndm = 0, tr = 0;
        double? dxSmooth = null;
        for (var i = 1; i < 30; i++)
        {
            double up = s.High[i] - s.High[i - 1], down = s.Low[i - 1] - s.Low[i];
            pdm = k * (up > down && up > 0 ? up : 0) + (1 - k) * pdm;
            ndm = k * (down > up && down > 0 ? down : 0) + (1 - k) * ndm;
            tr = k * Math.Max(s.High[i] - s.Low[i], Math.Max(Math.Abs(s.High[i] - s.Close[i - 1]), Math.Abs(s.Low[i] - s.Close[i - 1]))) + (1 - k) * tr;
            if (i >= 14)
            {
                var dx = Math.Abs(pdm - ndm) / (pdm + ndm);
                dxSmooth = k * dx + (1 - k) * (dxSmooth ?? dx);
            }
        }
        Assert.Equal(100 * pdm / tr, adx.Outputes[1].Values.Last(), 9);
        Assert.Equal(100 * ndm / tr, adx.Outputes[2].Values.Last(), 9);
        Assert.Equal(100 * dxSmooth.Value, adx.Outputes[0].Values.Last(), 9);

        // Stochastic 5/3/3: %K is the 3-bar mean of the close within the 5-bar high-low range, %D the 3-bar mean of %K.
        var stoch = FromSource(Script.EnumIndicators.Stochastic, s);
        Func<int, double> raw = i => (s.Close[i] - s.Low.Skip(i - 4).Take(5).Min()) / (s.High.Skip(i - 4).Take(5).Max() - s.Low.Skip(i - 4).Take(5).Min()) * 100;
        Func<int, double> slowK = i => (raw(i) + raw(i - 1) + raw(i - 2)) / 3;
        Assert.Equal(slowK(29), stoch.Outputes[0].Values[29], 9);
        Assert.Equal((slowK(27) + slowK(28) + slowK(29)) / 3, stoch.Outputes[1].Values[29], 9);
    }

    [Fact]
    public void BandsLieAroundTheAverage()
    {
        var s = Series(30);
        // Bollinger 20: the middle line is the SMA, the bands two standard deviations from it.
        var bb = FromSource(Script.EnumIndicators.BollinderBands, s).LinesIndicators;
        var window = s.Close.Skip(10).Take(20).ToList();
        var mean = window.Average();
        var std = Math.Sqrt(window.Sum(p => (p - mean) * (p - mean)) / 20);
        Assert.Equal(mean, bb[0].PriceSeries[29], 9);
        Assert.Equal(mean + 2 * std, bb[1].PriceSeries[29], 9);
        Assert.Equal(mean - 2 * std, bb[2].PriceSeries[29], 9);

        // Envelopes 10: the SMA of the close and the bands 2 % above and below it.
        var envelopes = Calc(Script.EnumIndicators.Envelopes, s).LinesIndicators;
        var sma = s.Close.Skip(20).Average();
        Assert.Equal(sma, envelopes[0].PriceSeries[29], 9);
        Assert.Equal(sma * 1.02, envelopes[1].PriceSeries[29], 9);
        Assert.Equal(sma * 0.98, envelopes[2].PriceSeries[29], 9);
    }

    [Fact]
    public void PowerAndVolatilityComeFromThePeriodExtremes()
    {
        var s = Series(30);
        // Bears power: the close less the lowest close of 13 candles; bulls power: the high less the highest close.
        Assert.Equal(s.Close[29] - s.Close.Skip(17).Min(), Calc(Script.EnumIndicators.BearsPower, s).LinesIndicators[0].PriceSeries[29], 9);
        Assert.Equal(s.High[29] - s.Close.Skip(17).Max(), Calc(Script.EnumIndicators.BullsPower, s).LinesIndicators[0].PriceSeries[29], 9);

        // Chaikin volatility 2/2: the 2-candle high-low range, its EMA over 2 * (2 + 2) = 8 candles started
        // from the SMA of candles 1..8, then the highest of 2 less the lowest of 3 such values.
        var chaikin = new CreateInidicator(Script.EnumIndicators.ChaikinVolatility, 0, "").param;
        chaikin.Parameters.Find(p => p.Name == "Period").Value = 2;
        chaikin.Parameters.Find(p => p.Name == "Period_a").Value = 2;
        chaikin.Calculation(s, chaikin.LinesOut);
        var range = Enumerable.Range(0, 30).Select(i => i == 0 ? 0 : Math.Max(s.High[i], s.High[i - 1]) - Math.Min(s.Low[i], s.Low[i - 1])).ToList();
        var ema = new double[30];
        ema[8] = range.Skip(1).Take(8).Average();
        for (var i = 9; i < 30; i++)
            ema[i] = ema[i - 1] + (range[i] - ema[i - 1]) * 2 / 9;
        var value = chaikin.LinesIndicators[0].PriceSeries;
        Assert.Equal(Math.Max(ema[28], ema[29]) - ema.Skip(27).Min(), value[29], 9);
        Assert.True(double.IsNaN(value[9]));
        Assert.False(double.IsNaN(value[10]));
    }

    [Fact]
    public void AlligatorAndAmaAverageThePrice()
    {
        var s = Series(40);
        // Alligator: the jaw is the SMA 13 of the median shown 8 candles later, the lips its EMA 5 shown 3 later.
        var alligator = Calc(Script.EnumIndicators.Alligator, s).LinesIndicators;
        Assert.Equal(s.Median.Skip(19).Take(13).Average(), alligator[0].PriceSeries[39], 9);
        Assert.True(double.IsNaN(alligator[0].PriceSeries[19]));
        double lips = s.Median.Take(5).Average();
        for (var i = 5; i <= 36; i++)
            lips += (s.Median[i] - lips) / 3;
        Assert.Equal(lips, alligator[2].PriceSeries[39], 9);

        // AMA 10 (fast 2, slow 13) starts at close 9; at candle 10 the efficiency ratio is |c10 - c0| over the
        // sum of the 10 changes, and the smoothing constant the square of the ratio's blend of 2/3 and 2/14.
        var ama = Calc(Script.EnumIndicators.Ama, s).LinesIndicators[0].PriceSeries;
        var er = Math.Abs(s.Close[10] - s.Close[0]) / Enumerable.Range(1, 10).Sum(i => Math.Abs(s.Close[i] - s.Close[i - 1]));
        var sc = Math.Pow(er * (2.0 / 3 - 2.0 / 14) + 2.0 / 14, 2);
        Assert.Equal(s.Close[9] + sc * (s.Close[10] - s.Close[9]), ama[10], 9);
    }

    [Fact]
    public void Adx2SmoothsTheDirectionalMovesLikeWilder()
    {
        var s = Series(30);
        // +DI and -DI of candle 14 are the directional moves of candles 1..14 over their true ranges;
        // the ADX of candle 27 is the mean of the DX of candles 14..27.
        var adx = Calc(Script.EnumIndicators.Adx2, s).LinesIndicators;
        double pdm = 0, ndm = 0, tr = 0;
        for (var i = 1; i <= 14; i++)
        {
            double up = s.High[i] - s.High[i - 1], down = s.Low[i - 1] - s.Low[i];
            pdm += up > down && up > 0 ? up : 0;
            ndm += down > up && down > 0 ? down : 0;
            tr += Math.Max(s.High[i] - s.Low[i], Math.Max(Math.Abs(s.High[i] - s.Close[i - 1]), Math.Abs(s.Low[i] - s.Close[i - 1])));
        }
        Assert.Equal(100 * pdm / tr, adx[1].PriceSeries[14], 9);
        Assert.Equal(100 * ndm / tr, adx[2].PriceSeries[14], 9);
        var dx = Enumerable.Range(14, 14).Select(i => 100 * Math.Abs(adx[1].PriceSeries[i] - adx[2].PriceSeries[i]) / (adx[1].PriceSeries[i] + adx[2].PriceSeries[i]));
        Assert.Equal(dx.Average(), adx[0].PriceSeries[27], 9);
    }

    static AbstractIndicators FromSource(Script.EnumIndicators name, CandlesSeries series)
    {
        var indicator = new CreateInidicator(name, 0, "").param;
        indicator.CandlesSourceQutation = series;
        indicator.Calculation(series, indicator.LinesOut);
        return indicator;
    }

    [Fact]
    public void ScriptAveragesComputeOnTheGivenSeries()
    {
        var input = new List<double> { 1, 2, 3, 4, 5, 6, 7, 8 };
        List<double> sma = new List<double>(), ema = new List<double>(), smma = new List<double>();
        var script = new Script();
        script.Sma(input, 3, sma, 1);
        script.Ema(input, 3, ema);
        script.Smma(input, 3, smma);

        // The SMA of bars 0..2 is shown one bar later.
        Assert.Equal(8, sma.Count);
        Assert.True(double.IsNaN(sma[2]));
        Assert.Equal(2, sma[3], 9);
        Assert.Equal(6, sma[7], 9);
        // EMA and SMMA start from that SMA and smooth with 2/(n+1) and 1/n.
        Assert.True(double.IsNaN(ema[1]));
        Assert.Equal(2 + (4 - 2) * 0.5, ema[3], 9);
        Assert.Equal(2 + (4 - 2) / 3.0, smma[3], 9);
    }

    [Fact]
    public void ShiftedAveragesShowEachValueShiftBarsLater()
    {
        var input = new List<double> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        var sma = Enumerable.Repeat(0.0, 10).ToList();
        var lwma = Enumerable.Repeat(0.0, 10).ToList();
        ParamIndicators.CalculationMa(ParamIndicators.EnumMethodCalcultaion.Simple, sma, 3, input, 2);
        ParamIndicators.CalculationMa(ParamIndicators.EnumMethodCalcultaion.LinearWeighted, lwma, 3, input, 2);

        // The average of bars 2..4 stands at bar 6, that of bars 5..7 on the last bar.
        Assert.Equal(4, sma[6], 9);
        Assert.Equal(7, sma[9], 9);
        Assert.Equal((1 * 6 + 2 * 7 + 3 * 8) / 6.0, lwma[9], 9);
    }

    [Fact]
    public void SimpleAverageOfASeriesTwiceItsPeriodLong()
    {
        var input = new List<double> { 1, 2, 3, 4, 5, 6 };
        var sma = Enumerable.Repeat(0.0, 6).ToList();
        ParamIndicators.CalculationMa(ParamIndicators.EnumMethodCalcultaion.Simple, sma, 3, input, 0);

        Assert.Equal(2, sma[2], 9);
        Assert.Equal(5, sma[5], 9);
    }

    [Fact]
    public void SimpleAverageIgnoresANaNJustBeforeItsWindow()
    {
        var input = new List<double> { double.NaN, 1, 2, 3, 4 };
        var sma = Enumerable.Repeat(0.0, 5).ToList();
        ParamIndicators.CalculationMa(ParamIndicators.EnumMethodCalcultaion.Simple, sma, 2, input, 0);

        Assert.Equal(1.5, sma[2], 9);
        Assert.Equal(2.5, sma[3], 9);
        Assert.Equal(3.5, sma[4], 9);
    }

    [Fact]
    public void SmoothedAverageOfASeriesShorterThanTwiceItsPeriod()
    {
        var input = new List<double> { 1, 2, 3, 4, 5 };
        var smma = Enumerable.Repeat(double.NaN, 5).ToList();
        ParamIndicators.CalculationMa(ParamIndicators.EnumMethodCalcultaion.Smoothed, smma, 3, input, 0);

        // The seed is the average of bars 0..2, and each later bar moves it a third of the way.
        Assert.Equal(2, smma[2], 9);
        Assert.Equal(2 + (4 - 2) / 3.0, smma[3], 9);
    }

    [Fact]
    public void OtherAveragesOfASeriesShorterThanTwiceTheirPeriod()
    {
        var input = new List<double> { 1, 2, 3, 4 };
        var lwma = Enumerable.Repeat(double.NaN, 4).ToList();
        var vwma = Enumerable.Repeat(double.NaN, 4).ToList();
        var ema = new List<double> { double.NaN };
        ParamIndicators.CalculationMa(ParamIndicators.EnumMethodCalcultaion.LinearWeighted, lwma, 3, input, 0);
        ParamIndicators.Vwma(vwma, 3, input, 0, new List<double> { 1, 1, 1, 1 });
        ParamIndicators.CalculationMa(ParamIndicators.EnumMethodCalcultaion.Exponential, ema, 3, new List<double> { 1 }, 0);

        // The first full window of 3 bars ends on bar 2; a one-bar series leaves the EMA empty.
        Assert.True(double.IsNaN(lwma[1]));
        Assert.Equal((1 * 1 + 2 * 2 + 3 * 3) / 6.0, lwma[2], 9);
        Assert.Equal(2, vwma[2], 9);
        Assert.True(double.IsNaN(ema[0]));
    }
}
