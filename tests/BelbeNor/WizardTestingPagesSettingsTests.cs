using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using BelbeNor.CommonSettings.Forvard;
using BelbeNor.CommonSettings.Testing;
using Xunit;

public class WizardTestingPagesSettingsTests
{
    // History.SaveMainSettingsModel/LoadMainSetting write the settings groups with DataContractSerializer
    private static T SaveAndLoad<T>(T settings)
    {
        var text = new StringWriter();
        using (var writer = XmlWriter.Create(text))
            new DataContractSerializer(typeof(T)).WriteObject(writer, settings);
        using (var reader = XmlReader.Create(new StringReader(text.ToString())))
            return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
    }

    [Fact]
    public void ForwardTestAndOptimisationPagesSettingsAreReadBackAtTheNextStart()
    {
        // страница «Форвард-тест» открывается с параметрами скрипта новой настройки
        Assert.Empty(new ForvardSettingModel().UserParam);
        var forvard = SaveAndLoad(new ForvardSettingModel
        {
            HistoryTest = 30, CountResult = 5, KoefSharp = 1.5, ProfitFactorWeight = 2, NameScript = "Statistic",
            UserParam = new List<UserParamModel> { new UserParamModel { Name = "Period", Value = 14, Weight = 0.5 } }
        });
        // Expected values are written in the member types: ProfitFactorWeight as 2.0, and Value
        // below as 14.0.
        Assert.Equal((30, 5, 1.5, 2.0, "Statistic"), (forvard.HistoryTest, forvard.CountResult, forvard.KoefSharp, forvard.ProfitFactorWeight, forvard.NameScript));
        Assert.Equal(("Period", 14.0, 0.5), (forvard.UserParam[0].Name, forvard.UserParam[0].Value, forvard.UserParam[0].Weight));

        // Each of the four optimisation values set here must come back from a single round trip.
        var optimization = SaveAndLoad(new OptimizationSettingModel { CountThreads = 4, DrowDawn = 20, DealsWeight = 3, IsFinalResultNormaFromMaxweight = true });
        Assert.Equal((4, 20.0, 3.0, true), (optimization.CountThreads, optimization.DrowDawn, optimization.DealsWeight, optimization.IsFinalResultNormaFromMaxweight));
    }
}
