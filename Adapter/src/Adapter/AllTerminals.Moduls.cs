using System;
using System.Collections.Generic;
using System.Linq;

namespace Adapter
{
    /// <summary>
    /// Настройки сервера терминала, с которым работает панель модуля
    /// </summary>
    public class StrConfiguration
    {
    }

    public partial class AllTerminals
    {
        /// <summary>
        /// Терминалы панелей модулей по идентификатору панели
        /// </summary>
        public Dictionary<Guid, AbstractTerminal> DictTerminal { get; } = new Dictionary<Guid, AbstractTerminal>();

        /// <summary>
        /// Подключить неподключенные терминалы; первый подключенный терминал (null - если нет)
        /// </summary>
        public AbstractTerminal Open()
        {
            foreach (var terminal in Terminals.Where(t => !t.IsConnect))
                terminal.IsConnect = terminal.Connect();
            return Terminals.FirstOrDefault(t => t.IsConnect);
        }
    }
}
