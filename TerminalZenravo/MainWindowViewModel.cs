using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TerminalZenravo
{
    /// <summary>
    /// DataContext главного окна: системы (роботы) и строки журнала для окна журнала
    /// </summary>
    public class MainWindowViewModel
    {
        public ObservableCollection<TerminalSystem> Robots { get; } = new ObservableCollection<TerminalSystem>();
        public ObservableCollection<global::Terminal.Terminal.Bars.StateBar> Logs { get; } = new ObservableCollection<global::Terminal.Terminal.Bars.StateBar>();
    }

    /// <summary>
    /// Торговая система и ее стратегии
    /// </summary>
    public class TerminalSystem
    {
        public string Name { get; set; }
        public List<SelectionStrategy> Selections { get; } = new List<SelectionStrategy>();
    }

    public class SelectionStrategy
    {
        public string Strategy { get; set; }
    }
}

namespace Terminal.Terminal.Bars
{
    /// <summary>
    /// Строка журнала: бар и стратегии, по которым он записан
    /// </summary>
    public class StateBar
    {
        public string Message { get; set; }
        public List<TerminalZenravo.SelectionStrategy> Selections { get; } = new List<TerminalZenravo.SelectionStrategy>();
    }
}
