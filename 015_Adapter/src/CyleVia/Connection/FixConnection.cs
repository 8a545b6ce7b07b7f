using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using static CyleVia.Connection.FixConnector;

namespace CyleVia.Connection
{
    /// <summary>
    /// One FIX session to an exchange, identified by its stock type and connection type.
    /// </summary>
    class FixConnection
    {
        /// <summary>
        /// The outgoing and incoming sequence numbers each have their own lock object, so holding
        /// one never blocks work on the other.
        /// </summary>
        private readonly object _outSeqNumbLock;
        private readonly object _inSeqNumbLock;
        private StockTypes _stockType;
        private ConnectionTypes _connectionType;
        private Socket _socket;
        private FixReader _reader;
        private Queue<MemoryStream> _write;
        private uint _outSeqNum;
        private uint _inSeqNum;
        private bool _loggedIn;
        private DateTime _nextHeartbeat;
        private bool _heartbeatAllowed;
        /// <summary>
        /// Keyed by uint, the same type as the sequence numbers.
        /// </summary>
        private Dictionary<uint, byte[]> _messages;

        public StockTypes StockType { get { return _stockType; } }
        public ConnectionTypes ConnectionType { get { return _connectionType; } }
        public Socket Socket { get { return _socket; } }
        public FixReader FixReader { get { return _reader; } }
        /// <summary>
        /// Returns the live queue, not a copy, so callers enqueue into it directly. Queue&lt;T&gt;
        /// is not thread-safe, so concurrent callers need their own locking.
        /// </summary>
        public Queue<MemoryStream> Writes { get { return _write; } }
        /// <summary>
        /// Login and heartbeat state are set from outside this class.
        /// </summary>
        public bool LoggedIn { get { return _loggedIn; } set { _loggedIn = value; } }
        public DateTime NextHeartbeat { get { return _nextHeartbeat; } set { _nextHeartbeat = value; } }
        public bool HeartbeatAllowed { get { return _heartbeatAllowed; } set { _heartbeatAllowed = value; } }
        public Dictionary<uint, byte[]> Messages { get { return _messages; } }
        public FixConnection(StockTypes stockType, ConnectionTypes connectionType, FixConnectorConfig config)
        {
        }
        public uint NextOutSequenceNumber()
        {
            return 0;
        }
        public void SetInSequenceNumber(uint nsq)
        {
        }
        public bool Send(byte[] data)
        {
            return true;
        }
        public bool Connect(string ip, int port)
        {
            return true;
        }
        public bool ReConnect(string ip, int port)
        {
            return true;
        }
    }
}
