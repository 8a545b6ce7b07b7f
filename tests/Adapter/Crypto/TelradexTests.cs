using System.Linq;
using Adapter.Telradex.Model.Stock;
using Xunit;

public class TelradexTests
{
    [Fact]
    public void ExportPageGivesSectionsWithTheirEmitents()
    {
        string page = "<html><body><select id=\"market\"><option value=\"1\">МосБиржа акции</option>" +
                      "<option value=\"14\" selected>Фьючерсы</option></select><script>" +
                      "var aEmitentIds = [3, 16842, 21];\nvar aEmitentNames = ['Сбербанк', 'Si, USD/RUB', \"Газпром\"];\n" +
                      "var aEmitentMarkets = new Array(1, 14, 1);</script></body></html>";

        // Sections come from the options of the market select. Emitents come from the three script
        // arrays, matched by index.
        var warehouse = EmitentsWarehouse.Parse(page);

        Assert.Equal(new[] { "МосБиржа акции", "Фьючерсы" }, warehouse.Sections.Select(s => s.Name));
        // Section "1" gets ids 3 and 21, kept in array order.
        Assert.Equal(new[] { "Сбербанк", "Газпром" }, warehouse.Sections[0].Items.Select(i => i.Name));
        Assert.Equal("Si, USD/RUB", warehouse[16842].Name);
        // Indexing by an emitent returns its section.
        Assert.Equal(14, warehouse[warehouse[16842]].ID);
    }
}
