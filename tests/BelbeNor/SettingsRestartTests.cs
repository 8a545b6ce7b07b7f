using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using BelbeNor;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Common;
using BelbeNor.CommonSettings.Storages;
using BelbeNor.CommonSettings.Testing;
using BelbeNor.CommonSettings.Trading;
using ModulSolution.Config;
using Xunit;

public class SettingsRestartTests
{
    // MainSettingsModel (ISerializable) writes each of its properties by name as an object, and the
    // DataContractSerializer of History.SaveMainSettingsModel resolves those values through the
    // model's known types. The model itself does not load under Mono (its Window field), so its
    // known types are read from its attributes and its values are written the way it writes them.
    private static Type[] ModelKnownTypes()
    {
        return typeof(CommonSetting).Assembly.GetType("BelbeNor.CommonSettings.MainSettingsModel")
            .GetCustomAttributes(typeof(KnownTypeAttribute), false).Cast<KnownTypeAttribute>().Select(k => k.Type).ToArray();
    }

    [Fact]
    public void SettingsOfTheCommonAndTrConPagesAreReadBackAtTheNextStart()
    {
        var saved = new Dictionary<string, object>
        {
            // страница «Общие»
            ["ComSetting"] = new CommonSetting { CheckAutoUpdate = true },
            ["DeepSaveClasterPrice"] = 40,
            ["PathToCsFile"] = "Start.cs",
            // страница «TrCon»: глубина истории и инструменты по классам
            ["DepthHistory"] = 15,
            ["AllAvalibleInstrudents"] = new List<AllInstrForTrwModel> { new AllInstrForTrwModel { ClassCode = "TQBR", SecurityCodes = new ObservableCollection<AvalibleInstrumentsModel>() } },
            ["TerminaltrCon"] = new TerminalClassesAndSecurityCodes { ClassesAndSecurityCodes = { new AllInstrForTrwModel { ClassCode = "SPBFUT" } } },
            // остальные группы, как их создает MainSettingsStore
            ["StoragesSetting"] = new StoragesSettingModel(),
            ["TestingSetting"] = new TestSetting(),
            ["CommonTradingSet"] = new CommonTradingSetting(),
            ["AllTerminalStoragesList"] = new ObservableCollection<TerminalStorages> { new TerminalStorages() },
            ["ScanerInstruments"] = null,
        };
        var serializer = new DataContractSerializer(typeof(Dictionary<string, object>), ModelKnownTypes());
        var text = new StringWriter();
        using (var writer = XmlWriter.Create(text))
            serializer.WriteObject(writer, saved);
        Dictionary<string, object> read;
        using (var reader = XmlReader.Create(new StringReader(text.ToString())))
            read = (Dictionary<string, object>)serializer.ReadObject(reader);

        Assert.True(((CommonSetting)read["ComSetting"]).CheckAutoUpdate);
        Assert.Equal(new object[] { 40, "Start.cs", 15 }, new[] { read["DeepSaveClasterPrice"], read["PathToCsFile"], read["DepthHistory"] });
        Assert.Equal("TQBR", ((List<AllInstrForTrwModel>)read["AllAvalibleInstrudents"]).Single().ClassCode);
        Assert.Equal("SPBFUT", ((TerminalClassesAndSecurityCodes)read["TerminaltrCon"]).ClassesAndSecurityCodes.Single().ClassCode);
    }
}
