using System;

namespace Adapter.EventResult
{
    /// <summary>
    /// Handlers receive connection state changes as StatusEventArgs.
    /// </summary>
    public delegate void StatusEventHandler(object sender, StatusEventArgs e);

    public delegate void TransEventHandler(object sender, TransEventArgs e);

    /// <summary>
    /// Состояние подключения терминала
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        /// <summary>
        /// All three values are fixed here; the properties have no setters.
        /// </summary>
        public StatusEventArgs(string msgError, bool isConnect, string name)
        {
            MsgError = msgError;
            IsConnect = isConnect;
            Name = name;
        }

        public string MsgError { get; }

        public bool IsConnect { get; }

        public string Name { get; }
    }

    /// <summary>
    /// Ответ на транзакцию
    /// </summary>
    public class TransEventArgs : EventArgs
    {
        /// <summary>
        /// OrderId is a double, so order numbers above 2^53 lose precision.
        /// </summary>
        public TransEventArgs(int tid, double orderId, string msgError)
        {
            Tid = tid;
            OrderId = orderId;
            MsgError = msgError;
        }

        public int Tid { get; }

        /// <summary>
        /// Order number carried as double.
        /// </summary>
        public double OrderId { get; }

        public string MsgError { get; }
    }
}
