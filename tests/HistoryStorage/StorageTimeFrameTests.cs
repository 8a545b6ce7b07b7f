using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BelbeNor.Models;
using BelbeNor.Models.FileSettingsModel;
using BelbeNor.Models.TimeFrameTransformModel;
using HistoryStorage.Model;
using HistoryStorage.Qsh;
using Xunit;

// Файлы хранилища разных таймфреймов и инструментов: мастер (Хранилище > мастер данных) и окно файлов
// хранилища пишут их в папку хранилища, при запуске Storages.LoadStorage читает их оттуда
public partial class StorageImportTests
{
    // запуск программы: хранилища читают свои файлы
    private Storages Start()
    {
        // LoadStorage reads the storage folder the way a program start does.
        var storages = NewStorages();
        storages.LoadStorage();
        return storages;
    }

    // как завершение мастера: свечи текстового файла таймфрейма timeFrame - в хранилище
    private DataSourceItemModel Import(Storages storages, string name, ETimeFrame timeFrame, params string[] rows)
    {
        var file = Path.Combine(_dir, name + ".txt");
        File.WriteAllLines(file, new[] { "<TICKER>;<PER>;<DATE>;<OPEN>;<HIGH>;<LOW>;<CLOSE>;<VOL>" }.Concat(rows));
        var item = new DataSourceItemModel { Name = name, PathDataSource = file, TimeFrame = (int)timeFrame };
        // StayRows = 99 is more than any test passes in, so every data row is read.
        item.ListCandleModel = new List<List<CandleModel>> { FileService.ReadFileAscii(file, " ", new FormatFileSettingsModel { SkipRows = 1, StayRows = 99, SeparatorField = ";", Timeframe = item.TimeFrame }).ToList() };
        storages.DataSource.StartUsingDataSource("Add", item, null, true);
        return item;
    }

    // символ, файл, таймфрейм теста источника и цены закрытия его свечей
    private static string Describe(DataSourceItemModel source)
    {
        var test = source.TimeFrameListTest[source.Index];
        // The result reads "symbol file period type closes", with closes in invariant culture so
        // the text does not depend on the machine.
        return string.Join(" ", source.Symbol, Path.GetFileName(source.Link), test.TestDataTimeFrame.Period, test.TestDataTimeFrame.Type,
            string.Join(";", test.Candles.Select(c => c.Close.ToString(CultureInfo.InvariantCulture))));
    }

    [Fact]
    public void DailyAndMinuteCandlesOfOneSymbol_AreReadBackAfterARestartWithTheirOwnTimeFrames()
    {
        var storages = Start();
        Import(storages, "day", ETimeFrame.Day, "SNGS;1;2016-03-01;30;31;29;30.5;1000", "SNGS;1;2016-03-02;30.5;32;30;31.5;900");
        Import(storages, "min", ETimeFrame.Min1, "SNGS;1;2016-03-02 10:00;30.5;30.6;30.4;30.55;10");

        var restarted = Start();

        // The sort is ordinal so the order is fixed. A daily file gets the "_Days" suffix, and a
        // minute file gets none.
        Assert.Equal(new[] { "SNGS SNGS_1.dump 1 Minutes 30.55", "SNGS SNGS_1_Days.dump 1 Days 30.5;31.5" },
            restarted.SourceData.Select(Describe).OrderBy(d => d, StringComparer.Ordinal));
        // With both time frames stored, the instrument's candles are the minute ones.
        Assert.Equal(new[] { 30.55 }, restarted.GetFinInfo(new SymbolDetailModel { Symbol = "SNGS" }).Candles.Candles.Select(c => c.Close));
    }

    [Fact]
    public void SymbolInADumpAndAQshFile_GivesTheFinestCandlesAtEveryStart_AndBothFilesStay()
    {
        DataClasses1.PathBase = Path.Combine(_dir, "DataBaseRobot.xml");
        var qsh = Path.Combine(_dir, "sber.qsh");
        File.WriteAllBytes(qsh, (byte[])typeof(QshReaderTests).GetMethod("MakeFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
        var dump = Path.Combine(_dir, "sber.dump");
        File.WriteAllLines(dump, new[] { "Symbol:SBER", "Period:5", "WithStep:True", "sber", "Step:0.01", "<DATA>",
            "N|Open|Value|High|Low|Close|Date|Volume|Oi|||||BidCount|AskCount|Spread",
            "0|150|0|151|149|150.5|2016-03-01 10:00:00.000|10|0|0|0|||0|0|0",
            "1|150.5|0|152|150|151.5|2016-03-01 10:05:00.000|20|0|0|0|||0|0|0",
            "2|151.5|0|153|151|152.5|2016-03-01 10:10:00.000|30|0|0|0|||0|0|0" });
        var storages = Start();
        storages.ImportHistoryFile(qsh, "SBER");
        storages.ImportHistoryFile(dump, null);

        var sber = new SymbolDetailModel { Symbol = "SBER" };
        // The checks run on the importing object and on two separate restarts. The 1-minute QSH
        // candle must win over the 5-minute dump every time, and both sources must remain.
        foreach (var start in new[] { storages, Start(), Start() })
        {
            Assert.Equal(new[] { 149.8 }, start.GetFinInfo(sber).Candles.Candles.Select(c => c.Close));
            Assert.Equal(new[] { 1, 5 }, start.SourceData.Select(s => s.PeriodTimeFrame).OrderBy(p => p));
        }
    }

    [Fact]
    public void FileOfTheNextDay_AddsItsCandlesToTheInstrumentsStoredOnes_ACandleOfTheSameTimeIsReplaced()
    {
        var storages = Start();
        Import(storages, "d1", ETimeFrame.Min1, "SBER;1;2016-03-01 10:00;150;151;149;150.5;10", "SBER;1;2016-03-01 10:01;150.5;151;150;150.6;10");
        // d2 repeats 10:01 with close 150.7, which replaces 150.6, and adds the next day.
        Import(storages, "d2", ETimeFrame.Min1, "SBER;1;2016-03-01 10:01;150.5;151;150;150.7;10", "SBER;1;2016-03-02 10:00;151;152;150;151.5;20");

        foreach (var start in new[] { storages, Start() })
            Assert.Equal(new[] { 150.5, 150.7, 151.5 }, start.GetFinInfo(new SymbolDetailModel { Symbol = "SBER" }).Candles.Candles.Select(c => c.Close));
    }

    [Fact]
    public void WizardFileOfTwoTickers_GivesEachTickerItsOwnSourceAtOnce()
    {
        var storages = Start();
        var item = Import(storages, "Акции", ETimeFrame.Min1, "SBER;1;2016-03-01 10:00;150;151;149;150.5;10",
            "GAZP;1;2016-03-01 10:00;200;201;199;200.5;20", "SBER;1;2016-03-01 10:01;150.5;152;150;151.5;30");

        var sources = storages.SourceData.Select(Describe).OrderBy(d => d, StringComparer.Ordinal).ToList();

        // The item keeps the first ticker of the file, while GAZP gets a source of its own.
        Assert.Equal(("Акции", "SBER"), (item.Name, item.Symbol));
        Assert.Equal(new[] { "GAZP GAZP_1.dump 1 Minutes 200.5", "SBER SBER_1.dump 1 Minutes 150.5;151.5" }, sources);
        Assert.Equal(sources, Start().SourceData.Select(Describe).OrderBy(d => d, StringComparer.Ordinal));
    }
}
