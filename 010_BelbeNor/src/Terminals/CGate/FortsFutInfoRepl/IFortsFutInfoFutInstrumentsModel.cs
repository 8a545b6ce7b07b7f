namespace BelbeNor.Terminals.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Инструмент срочного рынка (таблица fut_instruments потока FORTS_FUTINFO_REPL)
    /// </summary>
    public interface IFortsFutInfoFutInstrumentsModel
    {
    }
}
