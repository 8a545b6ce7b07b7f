using System;
using System.Collections.Generic;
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
            // у каждого подключения QUIK свой терминал: подключается только выбранное
            if (terminal is Quik.QuikClass quik && terminalInfo is QuikItem item)
                return quik.Connect(item);
            // у Plaza2 подключается выбранное подключение (поток читает адрес одного)
            if (terminal is Plaza2.Plaza2 plaza2 && terminalInfo is Plaza2.Model.CgateItem cgate)
                return plaza2.Connect(cgate);
            // у TRANSAQ подключается выбранное подключение (библиотека коннектора держит одно)
            if (terminal is TransaqConnectorClass transaq && terminalInfo is TrConItem trConItem)
                return transaq.Connect(trConItem);
            return terminal.Connect();
        }

        public void Disconnect(ITerminalInfo terminalInfo)
        {
            var terminal = GetTerminal(terminalInfo);
            if (terminal is Quik.QuikClass quik && terminalInfo is QuikItem item)
                quik.Disconnect(item);
            else
                terminal?.Disconnect();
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
        /// Подключение и отключение коннектора - в уведомления (у QUIK - каждого его подключения, ConnectionChanged(terminal, item))
        /// </summary>
        private void ConnectionChanged(AbstractTerminal terminal)
        {
            // подключения бирж (QuikItem) показывают в таблице терминалов состояние своего коннектора
            if (terminal is IProxyTest)
                terminal.ListTerminalInfo.OfType<QuikItem>().ToList().ForEach(i => i.IsConnect = terminal.IsConnect);
            if (!(terminal is Quik.QuikClass))
                ConnectionChanged(terminal, terminal.ListTerminalInfo, terminal.IsConnect);
        }

        private void ConnectionChanged(AbstractTerminal terminal, IEnumerable<ITerminalInfo> items, bool isConnect)
        {
            var name = string.Join(", ", items.Select(i => i.Name));
            Raise_AlertSignals(isConnect ? ConfigTermins.NoticeConnect : ConfigTermins.NoticeDisconnect, new NoticeModel
            {
                Time = DateTime.Now,
                Comment = (isConnect ? ConfigTermins.NoticeConnect : ConfigTermins.NoticeDisconnect) + ": " + terminal.NameUserAdapter + " " + name,
                IsImportantMessage = true
            });
            OnConnectionChanged?.Invoke(terminal);
        }
    }
}
