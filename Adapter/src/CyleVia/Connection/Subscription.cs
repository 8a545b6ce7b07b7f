using System.Net.Sockets;

namespace CyleVia.Connection
{
    /// <summary>
    /// Параметры подписки
    /// </summary>
    public class Subscription
    {
        /// <summary>
        /// Holds one channel and feed pair with its two stream sockets. StockListener finds a
        /// subscription by socket reference: SocketA maps to stream 0 and SocketB maps to stream 1.
        /// </summary>
        private string _channel;
        /// <summary>
        /// Канал
        /// </summary>
        public string Channel { get { return _channel; } set { _channel = value; } }


        private string _feed;
        /// <summary>
        /// Лента
        /// </summary>
        public string Feed { get { return _feed; } set { _feed = value; } }


        private Socket _socketA;
        /// <summary>
        /// Сокет инкрементальных обновлений (A-поток)
        /// </summary>
        public Socket SocketA { get { return _socketA; } set { _socketA = value; } }


        private Socket _socketB;
        /// <summary>
        /// Сокет инкрементальных обновлений (B-поток)
        /// </summary>
        public Socket SocketB { get { return _socketB; } set { _socketB = value; } }
    }   //! Subscription
}
