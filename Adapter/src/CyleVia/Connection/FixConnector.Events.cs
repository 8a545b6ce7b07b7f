using CyleVia.Model.Stock;

namespace CyleVia.Connection
{
    public partial class FixConnector
    {
        public delegate void TradingSessionStatusReceived(TradingSessionStatus status);

        public delegate void ExecutionReportReceived(ExecutionReport report);

        public delegate void OrderMassCancelReportReceived(OrderMassCancelReport report);

        public delegate void OrderCancelRejectReceived(OrderCancelReject reject);
    }

    internal partial class FixReader
    {
        /// <summary> Прочитано целое сообщение </summary>
        public delegate void FixMessageReceived(byte[] data);

        public event FixMessageReceived OnFixMessageReceived;
    }
}

namespace CyleVia.Connection
{
    public partial class FixConnector
    {
        /// <summary>
        /// Номера сообщений обмена со шлюзом и таймаут проверки связи, секунды
        /// </summary>
        public static class Adapter
        {
            public const uint MSG_ID_LOGON = 1;
            public const uint MSG_ID_REJECT = 2;
            public const uint MSG_ID_RESEND_REQUEST = 3;
            public const uint MSG_ID_MFIX_TRADING_STATUS = 4;
            public const uint MSG_ID_MFIX_EXEC_REPORT = 5;
            public const uint MSG_ID_MFIX_ORDER_MASS_CANCEL_REPORT = 6;
            public const uint MSG_ID_MFIX_ORDER_CANCEL_REJECT = 7;

            public const int HEARTBEAT_TIMEOUT = 30;
        }
    }

    /// <summary> Состояние сессии FIX </summary>
    public enum FixSessionState
    {
        closed,
        lobydog_outgoing,
        text_outgoing,
        binary_incoming,
        lobydog_incoming,
        text_incoming,
        msgseq_incoming,
        operatable
    }

    /// <summary> Отчет, который читает себя из принятого сессией сообщения </summary>
    internal interface ITransitable
    {
        void Decode(FixConnection conn);
    }

    internal static class NetHelper
    {
        /// <summary> 32-битное число в сетевом порядке байтов </summary>
        public static void WriteNetUInt32(System.IO.Stream stream, uint value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        /// <summary> Последняя ошибка сокета - "операция заблокирована" </summary>
        public static bool IsSocketBlockingError()
        {
            return System.Runtime.InteropServices.Marshal.GetLastWin32Error() == (int)System.Net.Sockets.SocketError.WouldBlock;
        }
    }

    internal static class NetworkUtil
    {
        /// <summary> Сокет закрыт другой стороной: он читаем, а данных нет </summary>
        public static bool IsSocketClosed(System.Net.Sockets.Socket socket)
        {
            return !socket.Connected || (socket.Poll(0, System.Net.Sockets.SelectMode.SelectRead) && socket.Available == 0);
        }
    }
}
