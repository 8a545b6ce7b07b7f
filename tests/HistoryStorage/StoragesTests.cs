using System;
using System.IO;
using System.Xml.Serialization;
using BelbeNor.Models;
using BelbeNor.Models.Model;
using DralaTec.Data;
using HistoryStorage.Model;
using Xunit;

public class StoragesTests
{
    [Fact]
    public void FinInfoIsFoundByTheInstrumentOrItsClassAndCode()
    {
        var storages = new Storages();
        var sber = new SymbolDetailModel { Symbol = "SBER", ClassCode = "TQBR" };
        var fin = new FinInfoInstrument();
        storages.DictFinInfoInstrument[sber] = fin;
        storages.DictFinInfoInstrument[new SymbolDetailModel { Symbol = "GAZP", ClassCode = "TQBR" }] = new FinInfoInstrument();
        // An equal model used as a key a second time makes a new entry, so there are three
        // entries. GetAllSymbols(true) reduces these to two symbols.
        storages.DictFinInfoInstrument[new SymbolDetailModel { Symbol = "GAZP", ClassCode = "TQBR" }] = new FinInfoInstrument();

        Assert.Same(fin, storages.GetFinInfo(sber));
        Assert.Same(fin, storages.GetFinInfo(new SymbolDetailModel { Symbol = "SBER", ClassCode = "TQBR" }));
        // The lookup matches on class code as well as symbol.
        Assert.Null(storages.GetFinInfo(new SymbolDetailModel { Symbol = "SBER", ClassCode = "SPBFUT" }));
        Assert.Equal(3, storages.GetAllSymbols(false).Count);
        Assert.Equal(2, storages.GetAllSymbols(true).Count);
        // Get always returns the same instance.
        Assert.Same(Storages.Get(), Storages.Get());
    }

    [Fact]
    public void DumpFileIsAttachedOncePerCategoryAndTimeFrameAndDetached()
    {
        var file = Path.GetTempFileName();
        // The blank line is not a record, so the count is 3.
        File.WriteAllLines(file, new[] { "1;100", "", "2;101", "3;102" });
        var storages = new Storages();
        var item = new DataSourceItemModel { Link = file, Category = "Простой", TimeFrame = 1, AllRecordCount = HistoryStorageService.GetRecordCount(file) };

        storages.AddStorage(HistoryStorageService.GetHistoryStorage(file));
        Assert.Equal(0, storages.Storage.Add(item));
        // A second file with the same category and time frame is refused with -1.
        Assert.Equal(-1, storages.Storage.Add(new DataSourceItemModel { Link = "other.dump", Category = "Простой", TimeFrame = 1 }));
        storages.ServerConnect.AddHistoryStorage(storages.Storage.Name, file, "SBER", false);
        storages.RemoveHistoryStorage(storages.Storage.Name, file, item.Category, item.TimeFrame);
        File.Delete(file);

        Assert.Equal(3, item.AllRecordCount);
        Assert.Equal(new[] { Path.GetFileName(file) }, storages.HistoryStorages);
        Assert.Empty(storages.ServerConnect.DataSources[storages.Storage.Name]);
        // Once the file is deleted, opening it as a storage must throw.
        Assert.Throws<FileNotFoundException>(() => HistoryStorageService.GetHistoryStorage(file));
    }

    [Fact]
    public void SavedScenarioIsReadBackWithItsCrossExpert()
    {
        var file = Path.GetTempFileName();
        var robot = new SettingsShelveModel { NameScenario = "S1", NumberScenries = 2, Account = new RobotAccount { Name = "R1", Expert = new CrossExpert { ExpertName = "E" } } };
        robot.Save(file);
        SettingsShelveModel read;
        using (var stream = File.OpenRead(file))
            read = (SettingsShelveModel)new XmlSerializer(typeof(SettingsShelveModel)).Deserialize(stream);
        File.Delete(file);

        Assert.Equal(("S1", 2, "R1", "E"), (read.NameScenario, read.NumberScenries, read.Account.Name, read.Account.Expert.ExpertName));
        // The expert comes back as a CrossExpert, so XmlSerializer must keep the derived type.
        Assert.True(read.Account.Expert.ExpertOfCross());
        Assert.False(new Expert().ExpertOfCross());
    }
}
