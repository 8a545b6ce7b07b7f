using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Data;
using DralaTec.Logic;
using Xunit;

public class CompressionTests
{
    [Fact]
    public void MinuteCandlesCompressToFiveMinutes()
    {
        var source = Enumerable.Range(0, 12).Select(i => new CandleModel
        {
            DateTime = new DateTime(2024, 3, 1, 10, 0, 0).AddMinutes(i),
            Open = 100 + i,
            High = 102 + i,
            Low = 99 + i,
            Close = 101 + i,
            Volume = 10,
        }).ToList();
        var fin = new FinInfoInstrument
        {
            CandlesItemsSource = source,
            TimeFrame = new TimeFrameItem { Period = 5, Type = "Minutes" },
        };

        // Twelve one-minute candles from 10:00 to 10:11 give the bars 10:00–10:04, 10:05–10:09 and
        // a partial 10:10–10:11.
        new StepTestingLogic().CompressTo(fin, true);

        Assert.Equal(3, fin.CandlesItemsCompress.Count);
        var first = fin.CandlesItemsCompress[0];
        Assert.Equal(new DateTime(2024, 3, 1, 10, 5, 0), fin.CandlesItemsCompress[1].DateTime);
        Assert.Equal(100, first.Open);
        Assert.Equal(106, first.High);
        Assert.Equal(99, first.Low);
        Assert.Equal(105, first.Close);
        // First bar: open of 10:00 is 100, high is 102+4 = 106, low is 99, close of 10:04 is 105,
        // and volume is 5 × 10.
        Assert.Equal(50, first.Volume);
        Assert.Equal(3, fin.CandlesCompress.Count);
        Assert.Equal(1, fin.GetNumberCandleBigFrame(7, 0));
        Assert.Equal(0, fin.GetNumberCandleBigFrame(7, 1));
        Assert.Equal(2, fin.GetNumberCandleBigFrame(11, 0));
        // Small-frame index 7 (10:07) lies in bar 1 and index 11 in bar 2; index 12 is past the
        // source and gives -1.
        Assert.Equal(-1, fin.GetNumberCandleBigFrame(12, 0));
    }
}
