using BelbeNor.Models;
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
        storages.DictFinInfoInstrument[new SymbolDetailModel { Symbol = "GAZP", ClassCode = "TQBR" }] = new FinInfoInstrument();

        Assert.Same(fin, storages.GetFinInfo(sber));
        Assert.Same(fin, storages.GetFinInfo(new SymbolDetailModel { Symbol = "SBER", ClassCode = "TQBR" }));
        Assert.Null(storages.GetFinInfo(new SymbolDetailModel { Symbol = "SBER", ClassCode = "SPBFUT" }));
        Assert.Equal(3, storages.GetAllSymbols(false).Count);
        Assert.Equal(2, storages.GetAllSymbols(true).Count);
        Assert.Same(Storages.Get(), Storages.Get());
    }
}
