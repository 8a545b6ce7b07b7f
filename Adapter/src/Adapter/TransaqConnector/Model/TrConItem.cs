using System;
using System.Collections.ObjectModel;
using Adapter.TransaqConnector.Logik;
using BelbeNor.Table;
using BelbeNor.Terminals;

namespace Adapter.TransaqConnector.Model
{
    /// <summary>
    /// Настройка подключения коннектора (сервер, логин, пароль) и его инструмент из списка настроек
    /// </summary>
    [Serializable]
    public class TrConItem : ITerminalInfo
    {
        public string Login { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Адрес сервера
        /// </summary>
        public string IP { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Автоподключение и окно реконнекта (чч:мм)
        /// </summary>
        public bool IsAutoConnect { get; set; }

        public string TimeReconnectStart { get; set; }

        public string TimeReconnectStop { get; set; }

        /// <summary>
        /// Пароль изменен при последнем сохранении настройки
        /// </summary>
        public bool IsPassChanged { get; set; }

        public string ClassCode { get; set; }

        public string SecCode { get; set; }

        public string Board { get; set; }

        /// <summary>
        /// Имя подключения (для сообщений)
        /// </summary>
        public string _connectorName { get; set; }

        /// <summary>
        /// Время сервера по последнему ответу
        /// </summary>
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// Разбор ответов коннектора по этому подключению
        /// </summary>
        [NonSerialized]
        private DataHandler _handler;

        internal DataHandler Handler
        {
            get { return _handler; }
            set { _handler = value; }
        }

        public string ColorStatusConnection { get; set; }
        public string AddInfo { get; set; }
        public bool IsConnect { get; set; }
        public bool IsUse { get; set; }
        public string Comment { get; set; }
        public string Terminal { get; set; }
        public string TypeTerminal { get; set; } = "TRANSAQ";
        public double TotalSecond { get; set; }
        public int CurCounTransaction { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public ObservableCollection<AccountsPair> AccountsPairs { get; set; } = new ObservableCollection<AccountsPair>();
        public string AccountsString { get; set; }
    }
}
