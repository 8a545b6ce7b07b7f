/*
 * Keeps one FIX session over TCP: the client socket, the inbound and outbound sequence counters,
 * and a queue of encoded frames waiting to be sent. SendLogon and SendTestReq build a message,
 * take the next outbound number while building it, and pass the encoded bytes to Send. Send puts
 * the bytes in Sendbuf and records them in Messages. Each received frame goes through
 * DecodeMessage, which parses it, advances the inbound counter and turns the FIX message type into
 * an adapter message id. Destroy closes the socket and makes Send refuse data until ReConnect
 * clears the flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using static CyleVia.Connection.FixConnector;
using CyleVia.Model;
using CyleVia.Model.Builders;

namespace CyleVia.Connection
{
    class FixConnection
    {
        /// <summary>
        /// Each counter has its own lock, so reading or writing the inbound number never waits on
        /// the outbound one.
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
        /// Holds sent frames, filled by Send; a later frame stored under the same key replaces the
        /// earlier one.
        /// </summary>
        private Dictionary<uint, byte[]> _messages;

        public StockTypes StockType { get { return _stockType; } }
        public ConnectionTypes ConnectionType { get { return _connectionType; } }
        public Socket Socket { get { return _socket; } }
        public FixReader FixReader { get { return _reader; } }
        public Queue<MemoryStream> Writes { get { return _write; } }
        /// <summary>
        /// Login and heartbeat state are set from outside this class; a logon reply also sets
        /// LoggedIn (DecodeMessage).
        /// </summary>
        public bool LoggedIn { get { return _loggedIn; } set { _loggedIn = value; } }
        public DateTime NextHeartbeat { get { return _nextHeartbeat; } set { _nextHeartbeat = value; } }
        public bool HeartbeatAllowed { get { return _heartbeatAllowed; } set { _heartbeatAllowed = value; } }
        public Dictionary<uint, byte[]> Messages { get { return _messages; } }
        private readonly FixConnectorConfig _config;
        private TcpClient _tcpClient;
        private readonly Queue<byte[]> _sendbuf;
        private FixMessage _lastMessage;

        public FixConnection(StockTypes stockType, ConnectionTypes connectionType, FixConnectorConfig config)
        {
            _outSeqNumbLock = new object();
            _inSeqNumbLock = new object();
            _stockType = stockType;
            _connectionType = connectionType;
            _config = config;
            _tcpClient = new TcpClient();
            _socket = _tcpClient.Client;
            _reader = new FixReader(config);
            _reader.Initiate();
            _write = new Queue<MemoryStream>();
            _sendbuf = new Queue<byte[]>();
            _messages = new Dictionary<uint, byte[]>();
            // Both counters start at 1 because FIX sequence numbers begin at 1.
            _outSeqNum = 1;
            _inSeqNum = 1;
        }

        /// <summary> Состояние сессии </summary>
        public FixSessionState State { get; set; }

        public TcpClient TcpClient { get { return _tcpClient; } }

        /// <summary> Кадры, ожидающие записи в сокет </summary>
        public Queue<byte[]> Sendbuf { get { return _sendbuf; } }

        public bool TcpBlocked { get; set; }
        public bool NeedResend { get; set; }
        /// <summary>
        /// Set by Destroy and cleared by ReConnect; while it is true, Send drops data and returns
        /// false.
        /// </summary>
        public bool Destroyed { get; private set; }
        public DateTime? LastSendTime { get; set; }
        public DateTime? LastReadTime { get; set; }
        public DateTime LastTestTime { get; set; }

        public uint OutSeqNum
        {
            get { lock (_outSeqNumbLock) return _outSeqNum; }
            set { lock (_outSeqNumbLock) _outSeqNum = value; }
        }

        public uint InSeqNum
        {
            get { lock (_inSeqNumbLock) return _inSeqNum; }
            set { lock (_inSeqNumbLock) _inSeqNum = value; }
        }

        /// <summary> Последнее принятое сообщение, из которого читают отчеты </summary>
        public FixMessage LastMessage { get { return _lastMessage; } }

        /// <summary>
        /// Returns the current number and leaves the counter one higher. With a fresh connection
        /// the first call returns 1 and leaves OutSeqNum at 2.
        /// </summary>
        public uint NextOutSequenceNumber()
        {
            return OutSeqNum++;
        }
        public void SetInSequenceNumber(uint nsq)
        {
            InSeqNum = nsq;
        }

        /// <summary> Ставит сообщение в очередь на отправку </summary>
        public bool Send(byte[] data)
        {
            // After Destroy the frame is not queued, and false tells the caller it was not sent.
            if (Destroyed)
                return false;
            _sendbuf.Enqueue(data);
            _messages[_outSeqNum] = data;
            return true;
        }
        public bool Connect(string ip, int port)
        {
            // TcpClient.Connect throws a SocketException when the connection fails, so false is
            // returned only if the client reports that it is not connected after the call.
            _tcpClient.Connect(ip, port);
            // The socket is read again here because ReConnect replaces the TcpClient, and the
            // Socket property must follow the new client.
            _socket = _tcpClient.Client;
            return _tcpClient.Connected;
        }
        public bool ReConnect(string ip, int port)
        {
            // A closed TcpClient cannot connect again, so a new one is created before Connect.
            _tcpClient.Close();
            _tcpClient = new TcpClient();
            Destroyed = false;
            return Connect(ip, port);
        }

        /// <summary> Тело кадра: само сообщение FIX </summary>
        public byte[] EncodeMessage(uint msgId, byte[] data)
        {
            return data;
        }

        /// <summary>
        /// Разбирает принятое сообщение и возвращает его номер по типу (тег 35); вход в систему
        /// делает сессию рабочей.
        /// </summary>
        public uint DecodeMessage(int length, byte[] data)
        {
            // Only the first length bytes are parsed, so the caller can pass a larger reused
            // buffer. Array.Copy throws if length is greater than data.Length.
            var body = new byte[length];
            Array.Copy(data, body, length);
            _lastMessage = FixMessage.Parse(body);
            // The inbound counter goes up for every parsed frame, whatever its type, including
            // frames that end up returning 0.
            InSeqNum++;
            switch (_lastMessage.GetValue(FixTags.MSG_TYPE))
            {
                case MessageTypes.Logon:
                    _loggedIn = true;
                    State = FixSessionState.operatable;
                    return FixConnector.Adapter.MSG_ID_LOGON;
                case MessageTypes.TradingSessionStatus:
                    return FixConnector.Adapter.MSG_ID_MFIX_TRADING_STATUS;
                case MessageTypes.ExecutionReport:
                    return FixConnector.Adapter.MSG_ID_MFIX_EXEC_REPORT;
                case MessageTypes.OrderMassCancelReport:
                    return FixConnector.Adapter.MSG_ID_MFIX_ORDER_MASS_CANCEL_REPORT;
                case MessageTypes.OrderCancelReject:
                    return FixConnector.Adapter.MSG_ID_MFIX_ORDER_CANCEL_REJECT;
                case MessageTypes.ResendRequest:
                    return FixConnector.Adapter.MSG_ID_RESEND_REQUEST;
                // In FIX, MsgType 3 is the session-level Reject.
                case "3":
                    return FixConnector.Adapter.MSG_ID_REJECT;
            }
            // Unrecognised message types return 0. Callers must treat 0 as an id with no handler.
            return 0;
        }

        public void SendLogon(string targetCompId)
        {
            var logon = new LogonBuilder
            {
                SenderComputerID = _config.SenderComputerID,
                TargetComputerID = targetCompId,
                Password = _config.Password,
                HeartbeatInterval = (int)_config.HeartbeatInterval,
                MessageSequenceNumber = NextOutSequenceNumber(),
                SendingTime = DateTime.UtcNow
            };
            Send(logon.Build().FixEncode());
        }

        public void SendTestReq(string testRequestId)
        {
            var request = new TestRequestBuilder
            {
                SenderComputerID = _config.SenderComputerID,
                TestRequestID = testRequestId,
                MessageSequenceNumber = NextOutSequenceNumber(),
                SendingTime = DateTime.UtcNow
            };
            Send(request.Build().FixEncode());
        }

        public void Destroy()
        {
            // The flag is set before the socket closes, so any Send that arrives during shutdown
            // is refused and not queued.
            Destroyed = true;
            _tcpClient.Close();
        }
    }
}
