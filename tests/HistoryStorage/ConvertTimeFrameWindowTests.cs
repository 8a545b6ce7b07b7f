using System;
using System.IO;
using System.Linq;
using BelbeNor.Models;
using DralaTec.Data;
using HistoryStorage.Model;
using Xunit;

// Хранилище > Конвертация таймфрейма (WinConvertTimeFrame): кнопка "Конвертировать" переводит свечи
// источника хранилища в выбранный таймфрейм и пишет их файлом хранилища; окно WPF здесь не
// создается, тест идет теми же вызовами, что и его обработчик
public class ConvertTimeFrameWindowTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per test and calls Dispose after it, so each test creates and
    /// removes its own directory.
    /// </summary>
    private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ctf_" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose()
    {
        Directory.Delete(_dir, true);
    }

    [Fact]
    public void OneMinuteCandlesOfAStorageSource_ConvertedToFiveMinutes_AreInTheStoragesAfterARestart()
    {
        var dump = Path.Combine(_dir, "sber.dump");
        // The dump holds six one-minute candles, from 10:00 to 10:05.
        File.WriteAllLines(dump, new[] { "Symbol:SBER", "Period:1", "WithStep:True", "sber", "Step:0.01", "<DATA>",
            "N|Open|Value|High|Low|Close|Date|Volume|Oi|||||BidCount|AskCount|Spread" }.Concat(Enumerable.Range(0, 6).Select(i =>
            $"{i}|{100 + i}|0|{102 + i}|{99 + i}|{101 + i}|2016-03-01 10:0{i}:00.000|10|0|0|0|||0|0|0")));
        var storages = new Storages { PathStorage = Path.Combine(_dir, "Storages") };
        storages.ImportHistoryFile(dump, null);
        var source = storages.SourceData.Single();

        // окно: модель источника по его корневому ключу; тип по номеру (1 - "Minutes"), период, стики; новый
        // источник - с наборами источника, как у окна (WriteToFile, SetDataSource)
        DataSourceItemModel ConvertInWindow(int typeIndex, int period, bool isStick)
        {
            var model = new DataSourceItemModel(source.ListRootKeys[source.Index], storages);
            var tmp = model.TimeFrameListTest[model.Index];
            var execute = new FinInfoInstrument(tmp.TestDataTimeFrame);
            var series = storages.TimeFrameTransform.StartTimeFrameTransform(tmp, typeIndex, period, execute, isStick, 1000, 5);
            var result = new DataSourceItemModel { ListRootKeys = model.ListRootKeys, Index = model.Index, SeriesOfCandles = series.GetSeriesOfCandles() };
            storages.SaveCandles(result, model.Symbol, series.Candles, model.PriceStep, execute.TimeFrame.Period, execute.TimeFrame.Type);
            new DataSource(storages).StartUsingDataSource("Add", result, new SymbolDetailModel { Symbol = model.Symbol }, true);
            storages.RequestToStorage.SetAverageHistories();
            return result;
        }
        // Converting twice with the same choice must not add a second source; the name list below
        // holds one SBER_5.dump.
        ConvertInWindow(1, 5, false);
        var converted = ConvertInWindow(1, 5, false);
        ConvertInWindow(1, 5, true); // стики по 1000 свечей - не мельче минут источника

        Assert.Contains(converted, storages.SourceData);
        var restarted = new Storages { PathStorage = storages.PathStorage };
        restarted.LoadStorage();
        // Ordinal order puts "SBER_…" before "sber.dump", since upper case sorts first, and "1000"
        // before "5".
        Assert.Equal(new[] { "SBER_1000_Ticks.dump", "SBER_5.dump", "sber.dump" }, storages.SourceData.Select(s => Path.GetFileName(s.Link)).OrderBy(f => f, StringComparer.Ordinal));
        // LoadStorage must find the same sources again from the files alone.
        Assert.Equal(storages.SourceData.Count, restarted.SourceData.Count);
        var fiveMinutes = restarted.SourceData.Single(s => s.PeriodTimeFrame == 5);
        var test = fiveMinutes.TimeFrameListTest[fiveMinutes.Index];
        Assert.Equal((5, "Minutes", "SBER_5.dump"), (test.TestDataTimeFrame.Period, test.TestDataTimeFrame.Type, Path.GetFileName(fiveMinutes.Link)));
        // Five-minute bars of the six candles: 10:00–10:04 gives 100, 106, 99, 105, 50, and 10:05
        // alone gives 105, 107, 104, 106, 10.
        Assert.Equal(new[] { (100.0, 106.0, 99.0, 105.0, 50.0), (105.0, 107.0, 104.0, 106.0, 10.0) },
            test.Candles.Select(c => (c.Open, c.High, c.Low, c.Close, c.Volume)));
        Assert.Equal(new[] { new DateTime(2016, 3, 1, 10, 0, 0), new DateTime(2016, 3, 1, 10, 5, 0) }, test.Candles.Select(c => c.DateTime));
        // SBER still resolves to the six imported one-minute candles, before and after the
        // restart.
        Assert.Equal(new[] { 6, 6 }, new[] { storages, restarted }.Select(s => s.GetFinInfo(new SymbolDetailModel { Symbol = "SBER" }).Candles.Count));
    }
}
