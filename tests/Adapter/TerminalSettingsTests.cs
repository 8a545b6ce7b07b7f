using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.Model;
using Adapter.Plaza2.Model;
using Adapter.Quik;
using BelbeNor.Table;
using Xunit;

// Подключения, настроенные в программе, сохраняются при выходе и создаются AllTerminals при следующем запуске
public class TerminalSettingsTests
{
    [Fact]
    public void SavedConnectionsAreCreatedAgainAtStart()
    {
        // A fresh directory per run keeps settings saved by other runs out of LoadTerminals; it is
        // removed at the end.
        var path = Path.Combine(Path.GetTempPath(), "conn-settings-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        var quik = new QuikItem
        {
            Name = "QS", TypeTerminal = QuikClass.NameQuik, Path = "/no/quik", IsUse = true,
            AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "LS1", ClientCode = "CS1" } }
        };
        // Two AllTerminals instances sharing one PathSave stand for exit and the next start. Only
        // the files in that directory link them.
        var first = new AllTerminals(null) { PathSave = path };
        // окно NewQuikView кладет подключение в настройки QUIK, главное окно подает его AllTerminals
        first.GetOrCreateTerminal(QuikClass.NameQuik);
        // StaticAdapter.Settings is static, so this QUIK item stays in the settings for the rest
        // of the test process.
        StaticAdapter.Settings.Quik.Add(quik);
        first.AddTerminal(quik);
        first.AddTerminal(new CgateItem { Name = "P1", TypeTerminal = Adapter.Plaza2.Plaza2.NamePlaza2, IsUse = true });
        first.SaveTerminals();

        var next = new AllTerminals(null) { PathSave = path };
        next.LoadTerminals();

        // робот находит QUIK по своей паре счет/код клиента
        var restored = next.GetTerminal(null, "LS1", "CS1");
        Assert.IsType<QuikClass>(restored);
        var item = restored.ListTerminalInfo.OfType<QuikItem>().Single(i => i.Name == "QS");
        Assert.Equal("/no/quik", item.Path);
        Assert.True(item.IsUse);
        var plaza = next.GetTerminal(Adapter.Plaza2.Plaza2.NamePlaza2, null, null);
        // Exactly one row: loading must not duplicate the saved Plaza2 connection.
        Assert.Equal(new[] { "P1" }, plaza.ListTerminalInfo.Select(i => i.Name));
        Directory.Delete(path, true);
    }
}
