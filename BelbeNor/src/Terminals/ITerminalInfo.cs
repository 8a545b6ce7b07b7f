using System;
using BelbeNor.Table;
using System.Collections.ObjectModel;

namespace BelbeNor.Terminals
{
    /// <summary>
    /// Описание подключения к терминалу
    /// </summary>
    public interface ITerminalInfo
    {
        string ColorStatusConnection { get; }
        string AddInfo { get; }
        bool IsConnect { get; }
        bool IsUse { get; }
        string Comment { get; }
        string Terminal { get; }
        string TypeTerminal { get; }
        double TotalSecond { get; }
        int CurCounTransaction { get; }
        /// <summary>
        /// Name is the only member writable through this interface.
        /// </summary>
        string Name { get; set; }
        string Path { get; }
        /// <summary>
        /// ObservableCollection raises change events on add and remove, so bound views update
        /// without the property being replaced.
        /// </summary>
        ObservableCollection<AccountsPair> AccountsPairs { get; }
        string AccountsString { get; }
    }
}
