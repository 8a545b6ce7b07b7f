using System.IO;
using System.Linq;
using Adapter;
using Adapter.ConnectorForTest;
using Adapter.Plaza2.Model;
using BelbeNor.Terminals;
using BelbeNor.Models;
using BelbeNor.Models.Structure;
using DralaTec.Data;
using HistoryStorage.Model;
using Xunit;

public class StorageInstrumentsTests
{
    [Fact]
    public void InstrumentAddedAndRemovedIsKeptAfterRestart()
    {
        // GetTempFileName creates an empty file, which SaveInstruments then overwrites.
        var file = Path.GetTempFileName();
        var storages = new Storages();
        var all = new AllTerminals(null);
        var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest });
        server.Connect();
        server.AddSecurity(server.GetTableCurrentParam(), new SecurityCGate { Seccode = "SBER", ClassCode = "TQBR" });
        server.AddSecurity(server.GetTableCurrentParam(), new SecurityCGate { Seccode = "RIZ5", ClassCode = "SPBF" });
        // AddNewInstrument offers the terminals' codes: "TQBRSBER" is class TQBR, code SBER; one already there is not added twice
        foreach (var code in all.ArrayCodeInstruments.Concat(new[] { "TQBRSBER" }))
        {
            // The first four characters are the class code and the rest is the code, so "TQBRSBER"
            // becomes TQBR and SBER.
            var instrument = new IDSCommon { ClassCode = code.Substring(0, 4), SecCode = code.Substring(4) };
            // This relies on IDSCommon equality, so a code that is already there is not added a
            // second time.
            if (!storages.Portfolio.SecureInstruments.Contains(instrument))
                storages.Portfolio.SecureInstruments.Add(instrument);
        }
        // DelInstrumentsView: its classes, and the codes left when RIZ5 is removed
        Assert.Equal(new[] { "TQBR", "SPBF" }, storages.StorageTransaqInstruments.Select(i => i.SecClass));
        // The removal is made through StorageInstruments, and only SBER is saved, so that list and
        // the portfolio must stay in step.
        storages.StorageInstruments = storages.StorageInstruments.Where(code => code != "RIZ5").ToList();
        storages.SaveInstruments(file);

        var restarted = new Storages();
        restarted.LoadInstruments(file);
        File.Delete(file);

        Assert.Equal(new[] { "TQBR SBER" }, restarted.Portfolio.SecureInstruments.Select(i => i.ClassCode + " " + i.SecCode));
    }

    [Fact]
    public void InstrumentDetailsEditedAreKeptAfterRestart()
    {
        var file = Path.GetTempFileName();
        var storages = new Storages();
        // The edit is made on the listed instrument, so GetAllSymbols must return the stored key
        // object itself.
        storages.DictFinInfoInstrument[new SymbolDetailModel { Symbol = "SBER", ClassCode = "TQBR" }] = new FinInfoInstrument();
        // SymbolsParam writes the edit into the instrument that SymbolsDetail lists
        var listed = storages.GetAllSymbols(false).Single();
        listed.MinStep = 0.01;
        listed.LotSize = 10;
        listed.Comission = 0.05;
        storages.SaveInstruments(file);

        var restarted = new Storages();
        var sber = new SymbolDetailModel { Symbol = "SBER", ClassCode = "TQBR" };
        var gazp = new SymbolDetailModel { Symbol = "GAZP", ClassCode = "TQBR" };
        restarted.DictFinInfoInstrument[sber] = new FinInfoInstrument();
        restarted.DictFinInfoInstrument[gazp] = new FinInfoInstrument();
        // LoadInstruments fills only the instruments already present, and it writes into their key
        // objects.
        restarted.LoadInstruments(file);
        File.Delete(file);

        Assert.Equal((0.01, 10.0, 0.05), (sber.MinStep, sber.LotSize, sber.Comission));
        // GAZP is not in the file, so it keeps its step of 0.
        Assert.Equal(0, gazp.MinStep);
    }
}
