using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Adapter;
using BelbeNor.Terminals;

namespace BelbeNor.Source
{
    /// <summary>
    /// Инструмент другой площадки: тикер и инструмент терминала, которым он торгуется
    /// </summary>
    public class ForeignInstrument
    {
        public ForeignInstrument(string ticker, string instrument, bool isNew)
        {
            Ticker = ticker;
            Instrument = instrument;
            IsNew = isNew;
        }

        public string Ticker { get; set; }
        public string Instrument { get; set; }
        public bool IsNew { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Инструменты других площадок подключения (окно подключения). Их держат подключения IB TWS;
    /// у подключений QUIK, CGate и IQFeed их нет, и список пуст.
    /// </summary>
    public class ForeignInstrumentCollection : ObservableCollection<ForeignInstrument>
    {
        public ForeignInstrumentCollection(ITerminalInfo terminalInfo)
        {
            TerminalInfo = terminalInfo;
        }

        public ITerminalInfo TerminalInfo { get; }

        /// <summary>
        /// Строка, выбранная в таблице
        /// </summary>
        public object SelectedItem { get; set; }

        /// <summary>
        /// Тикер новой строки: удаленный из списка тикер (null - такого нет)
        /// </summary>
        public string GetTickerForNew()
        {
            return this.FirstOrDefault(i => i.IsDeleted)?.Ticker;
        }

        public string GetInstrumentForTicker(string ticker)
        {
            return this.FirstOrDefault(i => i.Ticker == ticker)?.Instrument;
        }
    }
}

namespace BelbeNor.UserConnector
{
    /// <summary>
    /// Настройки подключения, которые задает администратор (окно подключения берет их у этого
    /// элемента, когда он есть)
    /// </summary>
    public class UcAdminCon : UserControl
    {
        /// <summary>
        /// Настройки подключений коннектора
        /// </summary>
        public List<ITerminalInfo> GetAdapterSettingsModels(AbstractTerminal adapter)
        {
            return adapter.GetTerminalSetting();
        }

        /// <summary>
        /// Настройки, поданные коннектору при прошлом запуске
        /// </summary>
        public List<ITerminalInfo> GetAdapterSettingsModelsPrew(AbstractTerminal adapter)
        {
            return adapter.ListTerminalInfo.ToList();
        }
    }
}
