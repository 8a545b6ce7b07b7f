namespace BelbeNor.Terminals.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Запись справочника фьючерсов Plaza2 (поток FORTS_FUTINFO_REPL, таблица fut_instruments).
    /// </summary>
    public interface IFortsFutInfoFutInstrumentsModel
    {
    }
}
