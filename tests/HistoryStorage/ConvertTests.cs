/*
 * Tests for history conversion. ClasterConvertLogic sums trade volumes into price levels, and
 * CompressFromScript reads candles of one symbol and timeframe from a binary file in the static
 * ScriptExecutor.WorkingDirectory. The timeframe transform turns one-minute source candles into
 * five-minute candles or fixed-count sticks, which StockReaderWriter writes as text. The file
 * tests delete their temporary folder as soon as the data is in memory, before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeNor.Models.Logic;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Data;
using HistoryStorage.Logic;
using Ralranor.Source;
using Xunit;

public class ConvertTests
{
    [Fact]
    public void ClusterSumsTradeVolumesPerPrice()
    {
        var fin = new FinInfoInstrument
        {
            AllTrades = new List<CandleModel>
            {
                new CandleModel { Close = 100, Volume = 3 },
                new CandleModel { Close = 101, Volume = 7 },
                new CandleModel { Close = 100, Volume = 2 },
            }
        };

        // The two trades at 100 merge to 3 + 2 = 5, and levels come out in ascending price order.
        new ClasterConvertLogic().ConvertTimeClaster(fin);

        var levels = fin.HorizontalVolume.HorizontalVolumes;
        Assert.Equal(new[] { 100.0, 101 }, levels.Select(l => l.Price));
        Assert.Equal(new[] { 5.0, 7 }, levels.Select(l => l.VolBuy));
    }

    [Fact]
    public void ScriptSeriesIsReadFromItsBinaryFile()
    {
        var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);
        var start = new DateTime(2016, 3, 1, 10, 0, 0);
        // The file name joins symbol, period and type: SI, 5, Minutes.
        using (var w = new BinaryWriter(File.Create(Path.Combine(dir, "SI5Minutes.bin"))))
            for (int i = 0; i < 3; i++)
            {
                var t = start.AddMinutes(5 * i).Ticks;
                // Each record holds five Int64 tick times and four floats, read back as low, high,
                // open and close. Then come an Int64 volume and three Int32 values, whose second
                // and third are the tick and real volumes; the first is not checked.
                foreach (var time in new[] { t, t, t, t, t }) w.Write(time);
                foreach (var price in new[] { 99f + i, 102f + i, 100f + i, 101f + i }) w.Write(price);
                w.Write(1000L + i); w.Write(1); w.Write(10 + i); w.Write(20 + i);
            }
        ScriptExecutor.WorkingDirectory = dir;
        var tf = new TimeFrameItem { Symbol = "SI", Period = 5, Type = "Minutes" };

        new CompressFromScript().CompressToStepTest(tf);
        Directory.Delete(dir, true);

        Assert.Equal(3, tf.CandelFrItems.Count);
        var last = tf.CandelFrItems[2];
        // Record i = 2 gives time start + 10 minutes, prices 101, 104, 102 and 103, volume 1002,
        // and volumes 12 and 22.
        Assert.Equal(start.AddMinutes(10), last.Time[0]);
        Assert.Equal((101f, 104f, 102f, 103f, 1002L, 12, 22), (last.Low[0], last.High[0], last.Open[0], last.Close[0], last.Volume[0], last.TickVolume[0], last.RealVolume[0]));
    }

    [Fact]
    public void LongScriptSeriesHasEachCandleOfItsLastDayCleared()
    {
        var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);
        // The file is empty, so the series is only what the test adds in memory.
        File.Create(Path.Combine(dir, "SI8Hours.bin")).Dispose();
        ScriptExecutor.WorkingDirectory = dir;
        var tf = new TimeFrameItem { Symbol = "SI", Period = 8, Type = "Hours" };
        // Candles are eight hours apart from midnight, so each day holds three of them. Since
        // 99999 is divisible by 3, candles 99999 to 100001 make the last day.
        for (int i = 0; i < 100002; i++)
        {
            var candle = new CandleItem();
            candle.Time.Add(new DateTime(2016, 3, 1).AddHours(8 * i));
            candle.LowTime.Add(candle.Time[0]);
            candle.Close.Add(i);
            tf.CandelFrItems.Add(candle);
        }

        new CompressFromScript().CompressToStepTest(tf);
        Directory.Delete(dir, true);

        // The last day holds the last three candles; the one before them keeps its data.
        Assert.Equal(100002, tf.CandelFrItems.Count);
        // Cleared candles stay in the list with empty Time, LowTime and Close, so the count is
        // unchanged.
        Assert.All(tf.CandelFrItems.Skip(99999), c => Assert.Equal(0, c.Time.Count + c.LowTime.Count + c.Close.Count));
        Assert.Equal((1, 99998f), (tf.CandelFrItems[99998].LowTime.Count, tf.CandelFrItems[99998].Close[0]));
    }
}

public class ConvertTimeFrameTests
{
    [Fact]
    public void SourceMinuteCandlesAreConvertedToFiveMinutesOrSticksAndWritten()
    {
        var start = new DateTime(2016, 3, 1, 10, 0, 0);
        var test = new HistoryStorage.Model.TimeFrameTestItem { TestDataTimeFrame = new TimeFrameItem { Period = 1, Type = "Minutes", Symbol = "SBER" } };
        for (int i = 0; i < 10; i++)
            test.Candles.Add(new CandleModel { DateTime = start.AddMinutes(i), Open = 100 + i, High = 102 + i, Low = 99 + i, Close = 101 + i, Volume = 10 });
        var storages = new BelbeNor.Models.Storages();
        // Each root key has its own test timeframe; the M0 entry is null.
        storages.SourceData.Add(new HistoryStorage.Model.DataSourceItemModel { ListRootKeys = { @"Src\SBER\M0", @"Src\SBER\M1" }, Symbol = "SBER", TimeFrameListTest = { null, test } });

        // The model takes its symbol and Index from the source item matching the key. Index must
        // select the M1 entry, since the M0 one is null.
        var model = new HistoryStorage.Model.DataSourceItemModel(@"Src\SBER\M1", storages);
        var tmp = model.TimeFrameListTest[model.Index];
        var fin = new FinInfoInstrument(tmp.TestDataTimeFrame);
        // The first five-minute candle covers minutes 0-4: open 100, high 102 + 4, low 99, close
        // 101 + 4, volume 5 * 10.
        var series = storages.TimeFrameTransform.StartTimeFrameTransform(tmp, 1, 5, fin, false, 1000, 5);
        // With the flag true and 3, each stick covers three source candles. Ten candles give 4
        // sticks: the first has volume 30, and the last comes from the tenth alone, with open 109.
        var sticks = storages.TimeFrameTransform.StartTimeFrameTransform(tmp, 1, 5, new FinInfoInstrument(), true, 3, 5);
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "SBER.txt");
        // The test never creates the folder in this path, yet it exists afterwards and is deleted
        // below.
        new HistoryStorage.Model.StockReaderWriter(new HistoryStorage.Model.DataSourceItemModel { SeriesOfCandles = series.GetSeriesOfCandles(), Symbol = "SBER" })
            .WriteFile(file, fin, null);
        // Rows start two lines after the <DATA> marker and are split on '|'.
        var rows = File.ReadAllLines(file).SkipWhile(l => l != "<DATA>").Skip(2).Select(l => l.Split('|')).ToList();
        Directory.Delete(Path.GetDirectoryName(file), true);

        Assert.Equal("SBER", model.Symbol);
        Assert.Equal((100.0, 106.0, 99.0, 105.0, 50.0), (series.Candles[0].Open, series.Candles[0].High, series.Candles[0].Low, series.Candles[0].Close, series.Candles[0].Volume));
        Assert.Equal((4, 109.0, 30.0), (sticks.Count, sticks.Candles[3].Open, sticks.Candles[0].Volume));
        Assert.Equal(2, rows.Count);
        // The second row covers minutes 5-9: open 105, high 111, low 104, close 110, with the
        // bar's start time in column 6.
        Assert.Equal(new[] { "105", "111", "104", "110" }, new[] { rows[1][1], rows[1][3], rows[1][4], rows[1][5] });
        Assert.Equal(start.AddMinutes(5), DateTime.Parse(rows[1][6]));
    }
}
