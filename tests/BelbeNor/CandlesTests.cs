using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.Models.CandleVol;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using Xunit;

public class CandlesTests
{
    private static CandleModel Candle(int minute, double open, double high, double low, double close, double volume = 1)
    {
        // Minute offsets from Monday 2024-03-04 10:00.
        return new CandleModel { DateTime = new DateTime(2024, 3, 4, 10, 0, 0).AddMinutes(minute), Open = open, High = high, Low = low, Close = close, Volume = volume };
    }

    [Fact]
    public void MinuteCandlesAreCompressedIntoTheTimeFrame()
    {
        ICandlesSeries series = new CandlesSeries();
        series.Add(Candle(0, 10, 12, 9, 11));
        series.Add(Candle(3, 11, 15, 10, 14));
        series.Add(Candle(5, 14, 14, 8, 9));
        Assert.Equal(3, series.Count);

        // Regrouping by 5 minutes puts minutes 0 and 3 into the 10:00 candle and minute 5 into
        // 10:05. The later candle at minute 7 joins 10:05.
        series.UpdateIstoricalCandles(5, CfgBelbeNor.TypeTimeFrameMinutes, 0);
        series.Add(Candle(7, 9, 20, 9, 19, 4));

        Assert.Equal(2, series.Count);
        Assert.Equal(new DateTime(2024, 3, 4, 10, 5, 0), series.DateTimeCandle[1]);
        // First candle: open 10, high max(12, 15) = 15, low 9, close 14. Second: open 14, high 20,
        // low 8, close 19, volume 1 + 4 = 5.
        Assert.Equal(new[] { 10.0, 14 }, series.OpenSeries);
        Assert.Equal(new[] { 15.0, 20 }, series.HighSeries);
        Assert.Equal(new[] { 9.0, 8 }, series.LowSeries);
        Assert.Equal(new[] { 14.0, 19 }, series.Close);
        Assert.Equal(5, series.Candles[1].Volume);
        Assert.Equal((20 + 8 + 19) / 3.0, series.Typical[1]);

        // The clone must keep its candles after the source is cleared.
        var copy = (ICandlesSeries)series.Clone();
        series.Clear();
        Assert.Equal(2, copy.Count);
    }

    [Fact]
    public void TickAndWeekTimeFramesGroupTheirOwnWay()
    {
        var series = new CandlesSeries();
        for (var i = 0; i < 5; i++)
            series.Add(Candle(i, 1 + i, 1 + i, 1 + i, 1 + i));

        series.UpdateIstoricalCandles(2, CfgBelbeNor.TypeTimeFrameTicks, 0);
        // Two candles per group: closes 1 to 5 give 2, 4, and a last partial group of 5.
        Assert.Equal(new[] { 2.0, 4, 5 }, series.CloseSeries);

        // All five candles fall in one week candle, dated at the start of that Monday.
        series.UpdateIstoricalCandles(1, CfgBelbeNor.TypeTimeFrameWeek, 0);
        Assert.Equal(new DateTime(2024, 3, 4), series.DateTimeCandle[0]);
        Assert.Single(series.Candles);
    }

    [Fact]
    public void TimeFrameSettingsOfAnInstrumentAreKeptInXml()
    {
        var instrument = new TimeFrameInstruments
        {
            Symbol = "SiH4",
            MinStep = 1,
            TimeFrameItems = new ObservableCollection<TimeFrameItem> { new TimeFrameItem { Period = 5, Type = CfgBelbeNor.TypeTimeFrameMinutes } },
            TmpTimeFrameItems = new ObservableCollection<TimeFrameItem> { new TimeFrameItem() },
            Security = FakeSecurity(1, 0)
        };

        var serializer = new XmlSerializer(typeof(TimeFrameInstruments));
        var text = new StringWriter();
        serializer.Serialize(text, instrument);
        var loaded = (TimeFrameInstruments)serializer.Deserialize(new StringReader(text.ToString()));

        Assert.Equal("SiH4", loaded.Symbol);
        Assert.Equal(5, loaded.TimeFrameItems[0].Period);
        Assert.Equal(CfgBelbeNor.TypeTimeFrameMinutes, loaded.TimeFrameItems[0].Type);
        // TmpTimeFrameItems and Security come back null, so XML keeps neither.
        Assert.Null(loaded.TmpTimeFrameItems);
        Assert.Null(loaded.Security);
    }

    [Fact]
    public void LotAccuracyRoundsToTheDecimalsOfTheLot()
    {
        Assert.Equal(1.23, CfgBelbeNor.GetLotAccuracy(1.23456, 0.01));
        // Lot step 10 has no decimals, so 2.6 rounds to 3. Step 0.01 keeps two decimals: 1.23.
        Assert.Equal(3, CfgBelbeNor.GetLotAccuracy(2.6, 10));
    }

    [Fact]
    public void TradesAddUpOnTheirPriceLevel()
    {
        // With step 0.5 and bid 100, 99.9 goes to level 100. 101.2 and 100.9 both go to 101,
        // adding 2 + 5 = 7. Here the trade below the bid counts as sell volume and those above it
        // as buy.
        var model = new HorizontalsVolsModel { Security = FakeSecurity(0.5, 100) };
        model.SetVol(new CandleModel { Close = 99.9, Volume = 3 });
        model.SetVol(new CandleModel { Close = 101.2, Volume = 2 });
        model.SetVol(new CandleModel { Close = 100.9, Volume = 5 });

        Assert.Equal(2, model.HorizontalVolumes.Count);
        Assert.Equal(100, model.HorizontalVolumes[0].Price);
        Assert.Equal(3, model.HorizontalVolumes[0].VolSell);
        Assert.Equal(101, model.HorizontalVolumes[1].Price);
        Assert.Equal(7, model.HorizontalVolumes[1].VolBuy);
    }

    private static ISecurity FakeSecurity(double minStep, double bid)
    {
        // Only the MinStep and Bid getters are answered. Any other member throws
        // KeyNotFoundException from the dictionary.
        var values = new Dictionary<string, object> { { "get_MinStep", minStep }, { "get_Bid", bid } };
        return (ISecurity)new PropertyProxy(values).GetTransparentProxy();
    }

    /// <summary>
    /// Transparent proxies from RealProxy work only on .NET Framework.
    /// </summary>
    private class PropertyProxy : RealProxy
    {
        private readonly Dictionary<string, object> _values;

        public PropertyProxy(Dictionary<string, object> values) : base(typeof(ISecurity))
        {
            _values = values;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // Returns the stored value with no out arguments.
            return new ReturnMessage(_values[call.MethodName], null, 0, call.LogicalCallContext, call);
        }
    }
}
