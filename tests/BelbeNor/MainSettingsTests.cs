/*
 * Round-trips settings groups through DataContractSerializer: each group is written to an
 * in-memory XML string and read back with a new serializer of the same type, and the test asserts
 * that the values it set come back. The second test writes an EmailNotice directly and checks that
 * its mail password does not appear verbatim in the XML. It also checks that XML whose
 * MailPassword element holds the plain password still loads to that password.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using BelbeNor;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Chart;
using BelbeNor.CommonSettings.Common;
using BelbeNor.CommonSettings.DataSource;
using BelbeNor.CommonSettings.Forvard;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.CommonSettings.Proxy;
using BelbeNor.CommonSettings.Storages;
using BelbeNor.CommonSettings.Terminals;
using BelbeNor.CommonSettings.Testing;
using BelbeNor.CommonSettings.Trading;
using Xunit;

public class MainSettingsTests
{
    // The program saves MainSettingsModel with DataContractSerializer (ModulSolution History);
    // MainSettingsModel itself does not load under Mono (its Window field needs
    // PresentationFramework), so each of its settings groups goes through the same serializer.
    private static T SaveAndLoad<T>(T settings)
    {
        var text = new StringWriter();
        // Disposing the XmlWriter flushes it, so the StringWriter holds the whole document before
        // ToString is called; reading it inside the using block could see truncated XML.
        using (var writer = XmlWriter.Create(text))
            new DataContractSerializer(typeof(T)).WriteObject(writer, settings);
        // A second serializer instance reads the text, so the result depends only on the XML and
        // not on any state left over from writing.
        using (var reader = XmlReader.Create(new StringReader(text.ToString())))
            return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
    }

    [Fact]
    public void EverySettingsGroupIsReadBack()
    {
        Assert.True(SaveAndLoad(new CommonSetting { PathExportTemplate = "tpl", CheckAutoUpdate = true }).CheckAutoUpdate);
        var storages = SaveAndLoad(new StoragesSettingModel { IsOnlyRead = true, SaveDataTypeDay = "Csv", DataSaveVolDay = 7, CountRewriteDayCandle = 5, NameDb = "History" });
        Assert.True(storages.IsOnlyRead);
        Assert.Equal(7, storages.DataSaveVolDay);
        Assert.Equal(5, storages.CountRewriteDayCandle);
        Assert.Equal("History", storages.NameDb);
        var testing = SaveAndLoad(new TestSetting { StartCandleForTest = 12, RiskFeeRate = 0.5 });
        Assert.Equal(12, testing.StartCandleForTest);
        Assert.Equal(0.5, testing.RiskFeeRate);
        Assert.Equal(2.5, SaveAndLoad(new TestComisSetting { ComissOneContract = 2.5 }).ComissOneContract);
        Assert.Equal(30, SaveAndLoad(new ForvardSettingModel { DirStratetgy = "dir", HistoryTest = 30 }).HistoryTest);
        var notice = SaveAndLoad(new NoticeSetting
        {
            EmailNoticeSet = new EmailNotice { MailServer = "localhost", MailPort = 2525 },
            SettingNoticesModels = new System.Collections.Generic.List<SettingNoticesModel> { new SettingNoticesModel { Name = "n", IsByMail = true } }
        });
        Assert.Equal(2525, notice.EmailNoticeSet.MailPort);
        Assert.True(notice.SettingNoticesModels[0].IsByMail);
        var trading = SaveAndLoad(new CommonTradingSetting { CounTransactionOnSecond = 9 });
        Assert.Equal(9, trading.CounTransactionOnSecond);
        // ComissionCommon is never assigned in the saved object, yet it must be non-null after
        // loading.
        Assert.NotNull(trading.ComissionCommon);
        Assert.Equal(250, SaveAndLoad(new SettingChartModel { CandelCount = 250 }).CandelCount);
        var terminals = SaveAndLoad(new TerminalSettngModel
        {
            QuikSetting = new QuikSettingModel(),
            CgateSetting = new CgateSettingModel { LevelLogs = 4 },
            TrConSetting = new TrConSettingModel { DeepHistory = 15 }
        });
        Assert.Equal(4, terminals.CgateSetting.LevelLogs);
        // AvalibleInstruments is likewise never set; after loading it must be an empty collection,
        // not null.
        Assert.Empty(terminals.CgateSetting.AvalibleInstruments);
        Assert.Equal(15, terminals.TrConSetting.DeepHistory);
        Assert.Equal(5, SaveAndLoad(new ProxySettingModel { FrequencyUpdateData = 5 }).FrequencyUpdateData);
        Assert.Equal(";", SaveAndLoad(new DataSourceSettingModel { PathSave = "data", FieldSeparator = ";" }).FieldSeparator);
    }

    [Fact]
    public void MailPasswordIsNotSavedAsPlainTextAndAPlainOneSavedBeforeStillLoads()
    {
        var text = new StringWriter();
        using (var writer = XmlWriter.Create(text))
            new DataContractSerializer(typeof(EmailNotice)).WriteObject(writer, new EmailNotice { MailPassword = "pass1234" });
        // The plain password must not appear anywhere in the written XML, under any element.
        Assert.DoesNotContain("pass1234", text.ToString());
        // Two inputs are loaded: the XML as written, and a copy where the regex keeps the opening
        // MailPassword tag (group 1) and replaces the text up to the next '<' with pass1234,
        // giving <MailPassword>pass1234</MailPassword>; both must give back pass1234.
        foreach (var xml in new[] { text.ToString(), Regex.Replace(text.ToString(), "(<MailPassword[^>]*>)[^<]*", "${1}pass1234") })
            using (var reader = XmlReader.Create(new StringReader(xml)))
                Assert.Equal("pass1234", ((EmailNotice)new DataContractSerializer(typeof(EmailNotice)).ReadObject(reader)).MailPassword);
    }
}
