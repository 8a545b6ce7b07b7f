using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Adapter.Config;
using Adapter.Model;
using Adapter.TransaqConnector;
using Adapter.TransaqConnector.Model;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.Terminals;

namespace Adapter
{
    public partial class AllTerminals
    {
        /// <summary>
        /// Коннектор подключился или отключился (таблица терминалов показывает состояние подключений)
        /// </summary>
        public event Action<AbstractTerminal> OnConnectionChanged;

        /// <summary>
        /// Коннектор, которому подана настройка подключения
        /// </summary>
        public AbstractTerminal GetTerminal(ITerminalInfo terminalInfo)
        {
            return Terminals.FirstOrDefault(t => t.ListTerminalInfo.Contains(terminalInfo));
        }

        /// <summary>
        /// Подключение, выбранное в таблице терминалов: подключается его коннектор (коннектор
        /// сам ставит IsConnect, когда сервер ответит); false - запрос не ушел
        /// </summary>
        public bool Connect(ITerminalInfo terminalInfo)
        {
            var terminal = GetTerminal(terminalInfo);
            if (terminal == null)
                return false;
            return terminal.Connect();
        }

        public void Disconnect(ITerminalInfo terminalInfo)
        {
            GetTerminal(terminalInfo)?.Disconnect();
        }

        /// <summary>
        /// При запуске программы: подключаются коннекторы, чьи настройки просят автоподключения
        /// </summary>
        public void AutoConnect()
        {
            foreach (var terminal in Terminals.Where(t => !t.IsConnect && IsAutoConnect(t)).ToList())
                terminal.Connect();
        }

        /// <summary>
        /// Автоподключение: у подключения TRANSAQ - в его настройке, у коннекторов TRANSAQ и CGate - в настройках программы
        /// </summary>
        private bool IsAutoConnect(AbstractTerminal terminal)
        {
            if (terminal.ListTerminalInfo.OfType<TrConItem>().Any(i => i.IsAutoConnect))
                return true;
            return MainSettings != null && IsAutoConnectInSettings(terminal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsAutoConnectInSettings(AbstractTerminal terminal)
        {
            if (terminal is TransaqConnectorClass)
                return MainSettings.AutoConnectToTransaqConnector;
            if (terminal is Plaza2.Plaza2)
                return MainSettings.TerminalSettng?.CgateSetting?.IsAutoConnect == true;
            return false;
        }

        /// <summary>
        /// Подключение и отключение коннектора - в уведомления
        /// </summary>
        private void ConnectionChanged(AbstractTerminal terminal)
        {
            // подключения бирж (QuikItem) показывают в таблице терминалов состояние своего коннектора
            if (terminal is IProxyTest)
                terminal.ListTerminalInfo.OfType<QuikItem>().ToList().ForEach(i => i.IsConnect = terminal.IsConnect);
            var name = string.Join(", ", terminal.ListTerminalInfo.Select(i => i.Name));
            Raise_AlertSignals(terminal.IsConnect ? ConfigTermins.NoticeConnect : ConfigTermins.NoticeDisconnect, new NoticeModel
            {
                Time = DateTime.Now,
                Comment = (terminal.IsConnect ? ConfigTermins.NoticeConnect : ConfigTermins.NoticeDisconnect) + ": " + terminal.NameUserAdapter + " " + name,
                IsImportantMessage = true
            });
            OnConnectionChanged?.Invoke(terminal);
        }
    }
}
