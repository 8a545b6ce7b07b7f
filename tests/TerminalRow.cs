using System.Collections.ObjectModel;
using BelbeNor.Table;
using BelbeNor.Terminals;

// Настройки терминала, которые тест подает в AllTerminals (в программе их дают QuikItem, TrConItem, ...)
class TerminalRow : ITerminalInfo
{
    public string ColorStatusConnection { get; set; } public string AddInfo { get; set; } public bool IsConnect { get; set; }
    public bool IsUse { get; set; } public string Comment { get; set; } public string Terminal { get; set; }
    public string TypeTerminal { get; set; } public double TotalSecond { get; set; } public int CurCounTransaction { get; set; }
    public string Name { get; set; } public string Path { get; set; } public string AccountsString { get; set; }
    /// <summary>
    /// Starts as an empty collection, so tests can fill it with a collection initializer instead of
    /// assigning a new one.
    /// </summary>
    public ObservableCollection<AccountsPair> AccountsPairs { get; set; } = new ObservableCollection<AccountsPair>();
}
