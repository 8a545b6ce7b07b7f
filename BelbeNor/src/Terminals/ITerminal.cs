namespace BelbeNor.Terminals
{
    /// <summary>
    /// Терминал (подключение к брокеру), которому передаются настройки.
    /// </summary>
    public interface ITerminal
    {
    }
}
