using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelbeNor.Models;
using BelbeNor.Models.FileSettingsModel;
using BelbeNor.Models.TimeFrameTransformModel;
using HistoryStorage.Model;
using HistoryStorage.Qsh;
using Xunit;

// Окна загрузки истории (мастер, файлы хранилища) пишут свечи в папку хранилища; после перезапуска
// хранилища читают их оттуда для тестов и для конвертации таймфрейма
public partial class StorageImportTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
    /// deletes it with all contents.
    /// </summary>
    private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "st_" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose()
    {
        Directory.Delete(_dir, true);
    }

    private Storages NewStorages()
    {
        // Every call gives a fresh object over the same folder. A second one therefore reads only
        // what the first wrote to disk, like a restart.
        return new Storages { PathStorage = Path.Combine(_dir, "Storages") };
    }

    private string WriteFile(string name, params string[] lines)
    {
        var file = Path.Combine(_dir, name);
        File.WriteAllLines(file, lines);
        return file;
    }

    [Fact]
    public void AsciiFileReadByTheWizard_IsInTheStoragesAfterARestart()
    {
        var file = WriteFile("sber.txt", "<TICKER>;<PER>;<DATE>;<OPEN>;<HIGH>;<LOW>;<CLOSE>;<VOL>",
            "SBER;1;2016-03-01 10:00;150.5;151.25;150.1;150.8;1000",
            "SBER;1;2016-03-01 10:01;150.8;151.0;150.7;150.9;700");
        // как страница полей мастера: первая строка данных 2, разделитель ";", таймфрейм 1 минута; завершение - в хранилище
        var item = new DataSourceItemModel { Name = "Сбер", PathDataSource = file, TimeFrame = (int)ETimeFrame.Min1 };
        // SkipRows = 1 skips the header line, and SeparatorField matches the ";" in the file.
        item.ListCandleModel = new List<List<CandleModel>> { FileService.ReadFileAscii(file, " ", new FormatFileSettingsModel { SkipRows = 1, StayRows = 3, SeparatorField = ";", Timeframe = item.TimeFrame }).ToList() };
        // The import goes through a throwaway Storages, so the checks below see only what reached
        // the storage folder.
        NewStorages().DataSource.StartUsingDataSource("Add", item, null, true);

        var storages = NewStorages();
        storages.LoadStorage();

        var fin = storages.GetFinInfo(new SymbolDetailModel { Symbol = "SBER", ClassCode = "TQBR" });
        var first = fin.Candles.Candles[0];
        Assert.Equal((150.5, 151.25, 150.1, 150.8, 1000.0), (first.Open, first.High, first.Low, first.Close, first.Volume));
        Assert.Equal(new DateTime(2016, 3, 1, 10, 1, 0), fin.Candles.Candles[1].DateTime);
        // The file carries no step, yet the test expects 0.01.
        Assert.Equal(0.01, fin.Security.MinStep, 9);
        var source = storages.SourceData.Single();
        // The stored file is named symbol + "_" + period, and it lives in the storage folder, not
        // beside the source file.
        Assert.Equal(new[] { Path.Combine(storages.PathStorage, "SBER_1.dump") }, source.ListRootKeys);
        Assert.Equal(2, source.TimeFrameListTest[source.Index].Candles.Count);
        Assert.Contains("SBER_1.dump", storages.HistoryStorages);
    }

    [Fact]
    public void DumpFileAttached_IsCopiedToTheStorageFolder_AndReplacesTheInstrumentsCandles()
    {
        var dump = WriteFile("gazp.dump", "Symbol:GAZP", "Period:5", "WithStep:True", "gazp", "Step:0.05", "<DATA>",
            "N|Open|Value|High|Low|Close|Date|Volume|Oi|||||BidCount|AskCount|Spread",
            "0|200|0|201|199.5|200.5|2016-03-01 10:00:00.000|10|0|0|0|||0|0|0",
            "1|200.5|0|202|200|201.75|2016-03-01 10:05:00.000|20|0|0|0|||0|0|0");
        var storages = NewStorages();
        // Importing the same dump twice must leave one source and one instrument, as the checks
        // below show.
        storages.ImportHistoryFile(dump, null);
        storages.ImportHistoryFile(dump, null);
        // The source file is deleted before the restart, so the candles read back come from the
        // storage's own copy.
        File.Delete(dump);

        Assert.Single(storages.SourceData);
        Assert.Single(storages.DictFinInfoInstrument);
        var restarted = NewStorages();
        restarted.LoadStorage();
        var fin = restarted.GetFinInfo(new SymbolDetailModel { Symbol = "GAZP" });
        Assert.Equal(new[] { 200.5, 201.75 }, fin.Candles.Candles.Select(c => c.Close));
        Assert.Equal(0.05, fin.Security.MinStep);
        Assert.Equal(5, restarted.SourceData.Single().PeriodTimeFrame);

        var broken = WriteFile("broken.dump", "Symbol:X", "1|2|3");
        // A file with no <DATA> section must be refused with FormatException rather than imported
        // empty.
        Assert.Throws<FormatException>(() => NewStorages().ImportHistoryFile(broken, null));
    }

    // Скрипт: на барах 0 и 3 покупает по рынку, тейк-профит 99.05 и стоп 98.9 - с точностью инструмента
    class TakeAndStopScript : DralaTec.Script
    {
        public override void Execute()
        {
            // The script trades only on bars 0 and 3.
            if (IndexBar % 3 != 0)
                return;
            var pos = BuyAtMarket(IndexBar, 1, "in");
            // GetValueScale rounds the level to the instrument's precision, here the 0.01 step of
            // the file.
            SellAtProfit(IndexBar, pos, GetValueScale(FinInfo, 99.05), "take");
            SellAtStop(IndexBar, pos, GetValueScale(FinInfo, 98.9), "stop");
        }
    }

    [Fact]
    public void FractionalStepFile_KeepsItsDecimals_SoATestExitsAtTheScriptsTakeProfitAndStop()
    {
        // Bar 0 buys at 99.0 and reaches the take-profit at 99.05 on bar 2. Bar 3 buys at 99.0 and
        // reaches the stop at 98.9 on bar 5.
        var closes = new[] { 99.0, 99.02, 99.05, 99.0, 98.95, 98.9 };
        var dump = WriteFile("step.dump", new[] { "Symbol:STEP01", "Period:1", "WithStep:True", "step", "Step:0.01", "<DATA>", "N|Open|Value|High|Low|Close|Date|Volume" }
            .Concat(closes.Select((c, i) => string.Join("|", i, c, 0, c, c, c, new DateTime(2016, 3, 1, 10, i, 0).ToString("yyyy-MM-dd HH:mm:ss"), 10))).ToArray());
        var storages = NewStorages();
        storages.ImportHistoryFile(dump, null);

        // The test runs straight on the Storages that was just imported into.
        var test = new ModulSolution.Logic.NewLogicHistoryTest(null, false, null, storages).StartTestRobot(new DralaTec.Model.BaseRobotModel { Instrument = "STEP01" }, new TakeAndStopScript(), null);

        Assert.Equal(new[] { (99.0, 99.05), (99.0, 98.9) }, test.TradeList.Select(t => (t.OpenPrice, t.ClosePrice)));
    }

    [Fact]
    public void QshFileDeals_BecomeMinuteCandlesOfItsInstrument_AndTheInstrumentIsBookmarked()
    {
        // This points the bookmark database into the test folder, so the test never writes to the
        // shared one.
        DataClasses1.PathBase = Path.Combine(_dir, "DataBaseRobot.xml");
        // MakeFile is private static in QshReaderTests, so it is called through reflection.
        var bytes = (byte[])typeof(QshReaderTests).GetMethod("MakeFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        var qsh = Path.Combine(_dir, "sber.qsh");
        File.WriteAllBytes(qsh, bytes);
        var storages = NewStorages();

        // Before the import the file has no data bookmarked for SBER. After it, the same call
        // returns data.
        Assert.Null(QSHFile.GetData(qsh, new SymbolDetailModel { ShortName = "SBER" }, false));
        storages.ImportHistoryFile(qsh, "SBER");

        var candle = storages.GetFinInfo(new SymbolDetailModel { Symbol = "SBER" }).Candles.Candles.Single();
        // Both deals fall in the 10:00 minute: 15000 and 14980 at step 0.01 give 150.0 and 149.8,
        // and the volume is 10 + 10 = 20.
        Assert.Equal((150.0, 150.0, 149.8, 149.8, 20.0), (candle.Open, candle.High, candle.Low, candle.Close, candle.Volume));
        Assert.Equal(new DateTime(2016, 3, 1, 10, 0, 0), candle.DateTime);
        Assert.NotNull(QSHFile.GetData(qsh, new SymbolDetailModel { ShortName = "SBER" }, false));
        Assert.True(File.Exists(Path.Combine(storages.PathStorage, "SBER_1.dump")));
        // A missing file must throw FileNotFoundException instead of adding an empty source.
        Assert.Throws<FileNotFoundException>(() => storages.ImportHistoryFile(Path.Combine(_dir, "none.qsh"), "SBER"));
    }
}
