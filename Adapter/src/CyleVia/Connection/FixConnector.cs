/*
 * Keeps a pool of TCP trading sessions, each identified by a stock type and a connection type. One
 * processing thread uses Socket.Select to read bytes from sockets into each session's reader and
 * to flush each session's queued frames. A heartbeat thread sends test requests on idle sessions.
 * Decoded messages become model objects that are raised as events. Shared state is the connection
 * list, guarded by its own lock, and the set of sockets waiting to be written, guarded separately.
 * Threads start from Start or from the first EstablishConnection, and Send only succeeds once a
 * session is operatable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;
using CyleVia.Model.Stock;

namespace CyleVia.Connection
{
    public partial class FixConnector
    {
        /// <summary>
        /// A stock type and a connection type together pick one session, and EstablishConnection
        /// refuses a second session for a pair already in the pool. UNKNOWN has no port mapping, so
        /// GetPort returns 0 for it and the connect attempt is refused.
        /// </summary>
        public enum ConnectionTypes { MFIX_TRADE, MFIX_TRADE_CAPTURE, DROP_COPY, UNKNOWN };
        /// <summary>
        /// With AddressSameAsSpot set, FOND sessions use the CURR ports and target ids.
        /// </summary>
        public enum StockTypes { CURR, FOND, UNKNOWN };

        /// <summary>
        /// Supplies the IP, ports, target ids and the AddressSameAsSpot switch, and is handed to
        /// every FixConnection.
        /// </summary>
        private FixConnectorConfig _config;
        /// <summary>
        /// The list is also the lock object for adding, pruning and thread start-up. Readers
        /// iterate over snapshots from IterableConnections instead of the list itself.
        /// </summary>
        private List<FixConnection> _conns = new List<FixConnection>();
        /// <summary>
        /// Holds sockets that have output to flush. SendEnqueue and the connect callback add to it,
        /// and Run takes and clears it on each pass. A HashSet means a socket flagged twice in one
        /// pass is still selected once.
        /// </summary>
        private HashSet<Socket> _writeSockets = new HashSet<Socket>();
        /// <summary>
        /// Set by the first EstablishConnection. While it is false, Run leaves its loop and
        /// RunHeartbeat idles.
        /// </summary>
        private bool _initiated = false;
        /// <summary>
        /// Loop condition for both threads. It is set before the threads start so their loops do
        /// not end at once.
        /// </summary>
        private bool _working = false;
        private Thread _processingThread;
        private Thread _heartbeatThread;

        /// <summary>
        /// The four events are raised from OnNewFixMessageReceived. That method runs only through
        /// the reader handler ProcessInput attaches during a read on the processing thread.
        /// </summary>
        public event TradingSessionStatusReceived OnTradingSessionStatusReceived;
        public event ExecutionReportReceived OnExecutionReportReceived;
        public event OrderMassCancelReportReceived OnOrderMassCancelReportReceived;
        public event OrderCancelRejectReceived OnOrderCancelRejectReceived;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Raise_TradingSessionStatusReceived(TradingSessionStatus status)
        {
            // Without subscribers the event field is null, and invoking it would throw.
            if (OnTradingSessionStatusReceived != null)
            {
                OnTradingSessionStatusReceived(status);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Raise_ExecutionReportReceived(ExecutionReport report)
        {
            if (OnExecutionReportReceived != null)
            {
                OnExecutionReportReceived(report);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Raise_OrderMassCancelReportReceived(OrderMassCancelReport report)
        {
            if (OnOrderMassCancelReportReceived != null)
            {
                OnOrderMassCancelReportReceived(report);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Raise_OrderCancelRejectReceived(OrderCancelReject reject)
        {
            if (OnOrderCancelRejectReceived != null)
            {
                OnOrderCancelRejectReceived(reject);
            }
        }

        // Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FixConnector(FixConnectorConfig config)
        {
            // Only stores the config. No socket or thread exists until EstablishConnection or
            // Start runs.
            _config = config;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<FixConnection> IterableConnections()
        {
            List<FixConnection> copy;
            // Copying under the lock lets callers loop without holding it while Run prunes or
            // EstablishConnection adds. A snapshot can still hold a connection destroyed after the
            // copy.
            lock (_conns) copy = new List<FixConnection>(_conns);
            return copy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FixConnection GetFixConnection(StockTypes stockType, ConnectionTypes connectionType)
        {
            // Returns the first match or null. The public methods turn null into an exception.
            foreach (var value in IterableConnections())
                if (value.StockType == stockType && value.ConnectionType == connectionType)
                    return value;
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FixConnection GetFixConnection(Socket s)
        {
            foreach (var conn in IterableConnections())
            {
                // Matches by the socket inside the TcpClient and skips connections without a
                // client.
                if (conn.TcpClient != null && conn.TcpClient.Client == s)
                    return conn;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddReadSockets(List<Socket> rs)
        {
            foreach (var conn in IterableConnections())
            {
                // Only sessions in one of these four incoming states are offered to Select for
                // reading. The list is rebuilt each pass, so a state change takes effect on the
                // next pass.
                if (conn.State == FixSessionState.binary_incoming ||
                    conn.State == FixSessionState.lobydog_incoming ||
                    conn.State == FixSessionState.text_incoming ||
                    conn.State == FixSessionState.msgseq_incoming)
                {
                    rs.Add(conn.TcpClient.Client);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SendEnqueue(FixConnection conn, uint msgId, byte[] data)
        {
            bool result = true;
            // Locking the connection serializes this with RunHeartbeat, which takes the same lock.
            // True means the frame was queued, not that it was sent.
            lock (conn)
            {
                if (conn.State != FixSessionState.operatable)
                {
                    return false;
                }
                else if (NetworkUtil.IsSocketClosed(conn.TcpClient.Client))
                {
                    result = false;
                    conn.Destroy();
                }
                else
                {
                    // Marks the session before queueing whenever the message is a resend request.
                    if (msgId == Adapter.MSG_ID_RESEND_REQUEST) conn.NeedResend = true;

                    // Five uint header fields come before the encoded body, and msg_size holds
                    // only the body length. For a 30-byte body it holds 30, not 30 plus the
                    // header.
                    MemoryStream mem = new MemoryStream();
                    byte[] body = conn.EncodeMessage(msgId, data);
                    NetHelper.WriteNetUInt32(mem, 0); // type
                    NetHelper.WriteNetUInt32(mem, 0); // timeout
                    NetHelper.WriteNetUInt32(mem, msgId); // msg_id
                    NetHelper.WriteNetUInt32(mem, 0); // req_id
                    NetHelper.WriteNetUInt32(mem, (uint)body.Length); // msg_size
                    mem.Write(body, 0, body.Length); // msg
                    // Each frame is a separate queue item, so SendData writes frames in the order
                    // they were queued.
                    conn.Sendbuf.Enqueue(mem.ToArray());
                    // The lock order is connection, then write set. The connect callback takes
                    // only the write set lock.
                    lock (_writeSockets)
                    {
                        _writeSockets.Add(conn.TcpClient.Client);
                    }
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Run()
        {
            // Each pass gathers readable candidates, takes the pending writes, waits in Select,
            // reads, writes, and then prunes destroyed sessions.
            while (_working)
            {
                if (!_initiated)
                    break;  // only in case of connection pool is empty

                var readSockets = new List<Socket>();
                AddReadSockets(readSockets);

                var writeSockets = new List<Socket>();
                // Taking and clearing under the lock means a socket flagged during this pass is
                // handled on the next one. Each flag buys one write attempt.
                lock (_writeSockets)
                {
                    foreach (var s in _writeSockets)
                    {
                        writeSockets.Add(s);
                    }
                    _writeSockets.Clear();
                }

                // Socket.Select throws when every list is empty, so an idle pass sleeps 100 ms
                // instead.
                if (readSockets.Count == 0 && writeSockets.Count == 0)
                {
                    Thread.Sleep(100);
                    continue;
                }

                // The timeout is in microseconds: 100000 is 100 ms. On return each list holds only
                // the sockets that are ready.
                Socket.Select(readSockets, writeSockets, null, 100000);

                foreach (Socket cs in readSockets)
                {
                    // A socket whose session was pruned after the lists were built finds no
                    // connection and is skipped.
                    FixConnection conn = GetFixConnection(cs);
                    if (conn == null)
                        continue;

                    // read data
                    try
                    {
                        // Any exception while reading destroys that session through
                        // ClientDisconnected, and the loop goes on with the other sockets.
                        ProcessInput(cs);
                    }
                    catch (SocketException e)
                    {
                        ClientDisconnected(cs, e);
                        continue;
                    }
                    catch (Exception e)
                    {
                        ClientDisconnected(cs, e);
                        continue;
                    }
                }

                foreach (Socket cs in writeSockets)
                {
                    try
                    {
                        // SendData rethrows write errors that are not blocking errors, and these
                        // destroy the session here.
                        SendData(cs);
                    }
                    catch (Exception e)
                    {
                        ClientDisconnected(cs, e);
                        continue;
                    }
                }

                // remove destroyed connections once in a while
                List<FixConnection> todel = new List<FixConnection>();
                // Destroyed sessions are collected first, because a List cannot be changed while
                // it is being enumerated. Removing them stops lookups from finding them and drops
                // their sockets from the write set.
                lock (_conns)
                {
                    foreach (var conn in _conns)
                    {
                        if (conn.Destroyed)
                            todel.Add(conn);
                    }
                    foreach (var conn in todel)
                    {
                        _writeSockets.Remove(conn.TcpClient.Client);
                        _conns.Remove(conn);
                    }
                }
            }
        }

        // Heartbeat routine
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunHeartbeat()
        {
            // Once a second, each operatable session is checked against HEARTBEAT_TIMEOUT. Suppose
            // the timeout were 30. A last read 40 s ago with a test sent 10 s ago sends nothing. A
            // last read 40 s ago with a test sent 35 s ago sends a test request and resets
            // LastTestTime.
            while (_working)
            {
                if (!_initiated)
                {
                    Thread.Sleep(1000);
                    continue;  // only in case of connection pool is empty
                }
                foreach (var conn in IterableConnections())
                {
                    // This is the same lock SendEnqueue takes, so the check and the test request
                    // do not interleave with a Send on that session.
                    lock (conn)
                    {
                        try
                        {
                            // Sessions that have not yet both sent and read are skipped. This also
                            // keeps the cast of the nullable LastReadTime from throwing.
                            if (conn.LastSendTime == null || conn.LastReadTime == null)
                                continue;

                            switch (conn.State)
                            {
                                case FixSessionState.operatable:
                                    {
                                        var now = DateTime.UtcNow;
                                        if ((now - (DateTime)conn.LastReadTime).TotalSeconds > Adapter.HEARTBEAT_TIMEOUT &&
                                            (now - conn.LastTestTime).TotalSeconds > Adapter.HEARTBEAT_TIMEOUT)
                                        {
                                            // The request carries the current UTC time as text.
                                            // LastTestTime is set afterwards, so the next request
                                            // waits a full timeout again.
                                            conn.SendTestReq(DateTime.UtcNow.ToString("dd.MM.yyyyTHH:mm:ss,fff"));
                                            conn.LastTestTime = DateTime.UtcNow;
                                        }
                                        break;
                                    }
                            }
                        }
                        catch (Exception e)
                        {
                            // An error is only logged, and the thread moves on to the next
                            // session.
                            Console.WriteLine(e.Message);
                            continue;
                        }
                    }
                }
                Thread.Sleep(1000);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNewFixMessageReceived(FixConnection conn, byte[] data)
        {
            try
            {
                // DecodeMessage yields the message id. Each known id builds its model object,
                // fills it through ITransitable.Decode from the connection, logs it and raises its
                // event.
                uint msgId = conn.DecodeMessage(data.Length, data);

                switch (msgId)
                {
                    case Adapter.MSG_ID_MFIX_TRADING_STATUS:
                        {
                            var status = new TradingSessionStatus();
                            ((ITransitable)status).Decode(conn);
                            Console.WriteLine("Trading Status: {0}", status);
                            Raise_TradingSessionStatusReceived(status);
                            break;
                        }
                    case Adapter.MSG_ID_MFIX_EXEC_REPORT:
                        {
                            var report = new ExecutionReport();
                            ((ITransitable)report).Decode(conn);
                            Console.WriteLine("Execution Report: {0}", report);
                            Raise_ExecutionReportReceived(report);
                            break;
                        }
                    case Adapter.MSG_ID_MFIX_ORDER_MASS_CANCEL_REPORT:
                        {
                            var report = new OrderMassCancelReport();
                            ((ITransitable)report).Decode(conn);
                            Console.WriteLine("Order Mass Cancel Report: {0}", report);
                            Raise_OrderMassCancelReportReceived(report);
                            break;
                        }
                    case Adapter.MSG_ID_MFIX_ORDER_CANCEL_REJECT:
                        {
                            var reject = new OrderCancelReject();
                            ((ITransitable)reject).Decode(conn);
                            Console.WriteLine("Order Cancel Reject: {0}", reject);
                            Raise_OrderCancelRejectReceived(reject);
                            break;
                        }
                    // Session rejects are logged with the raw bytes as ASCII and raise no event.
                    // Ids not listed are ignored.
                    case Adapter.MSG_ID_REJECT:
                        {
                            Console.WriteLine("[{0}] FIX Session Reject: conn_type={1}, buf={2}", DateTime.Now, conn.ConnectionType, Encoding.ASCII.GetString(data));
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // Exceptions from decoding or from event handlers stop here. They never reach
                // ProcessInput, where they would destroy the session.
                Console.WriteLine(e.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessInput(Socket cs)
        {
            // The lambda captures this session so that messages the reader completes are decoded
            // against it.
            var conn = GetFixConnection(cs);

            FixReader.FixMessageReceived handler = (xdata) => { OnNewFixMessageReceived(conn, xdata); };
            // The handler is attached per call and removed in finally. Without the removal, each
            // later read would add another subscription, and the second read would already
            // dispatch every message twice.
            conn.FixReader.OnFixMessageReceived += handler;
            try
            {
                NetworkStream stream = conn.TcpClient.GetStream();
                // A socket that Select reports readable with nothing to read was closed by the
                // remote side: the connection is destroyed and the read time is not refreshed.
                if (NetworkUtil.IsSocketClosed(cs))
                {
                    conn.Destroy();
                    return;
                }
                // Bytes are fed to the reader one at a time until the stream reports no more
                // buffered data. Complete messages surface through the handler attached above.
                while (stream.DataAvailable)
                {
                    byte value = (byte)stream.ReadByte();
                    conn.FixReader.AppendByte(value);
                }
            }
            finally
            {
                conn.FixReader.OnFixMessageReceived -= handler;
            }
            // Runs only after a full read, and feeds the heartbeat idle check.
            conn.LastReadTime = DateTime.UtcNow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendData(Socket cs)
        {
            // With no session or an empty queue, the socket is dropped from the pending set. A
            // blocked session returns without writing.
            var conn = GetFixConnection(cs);

            if (conn == null)
            {
                _writeSockets.Remove(cs);
                return;
            }
            if (conn.Sendbuf.Count == 0)
            {
                _writeSockets.Remove(cs);
                return;
            }
            if (conn.TcpBlocked)
            {
                return;
            }
            while (conn.Sendbuf.Count > 0)
            {
                // The queue head is peeked and only dequeued after the write attempt, so frames
                // leave in order. LastSendTime moves only on a successful write.
                var data = conn.Sendbuf.Peek();
                try
                {
                    var stream = conn.TcpClient.GetStream();
                    stream.Write(data, 0, data.Length);
                    conn.LastSendTime = DateTime.UtcNow;
                }
                catch (Exception e)
                {
                    // Blocking errors are swallowed here. Other errors are logged and rethrown so
                    // Run destroys the session.
                    if (NetHelper.IsSocketBlockingError())
                    {
                    }
                    else
                    {
                        Console.WriteLine(e.Message);
                        throw;
                    }
                }
                conn.Sendbuf.Dequeue();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClientDisconnected(Socket cs, Exception exc)
        {
            // Drops the socket from the write set and destroys the session. Run removes it from
            // the pool at the end of the pass.
            var conn = GetFixConnection(cs);

            _writeSockets.Remove(cs);
            conn.Destroy();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResendMessages(FixConnection conn, ResendRequest rr)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetPort(StockTypes stockType, ConnectionTypes connectionType)
        {
            // Example: FOND with DROP_COPY and AddressSameAsSpot set returns CurrDropCopyPort.
            // Pairs with no mapping fall through to 0, which EstablishConnection treats as not
            // configured, the same as a configured 0.
            if (_config.AddressSameAsSpot && stockType == StockTypes.FOND)
                stockType = StockTypes.CURR;

            switch (stockType)
            {
                case StockTypes.CURR:
                    switch (connectionType)
                    {
                        case ConnectionTypes.MFIX_TRADE:
                            return _config.CurrMFixTradePort;
                        case ConnectionTypes.MFIX_TRADE_CAPTURE:
                            return _config.CurrMFixTradeCapturePort;
                        case ConnectionTypes.DROP_COPY:
                            return _config.CurrDropCopyPort;
                    }
                    break;
                case StockTypes.FOND:
                    switch (connectionType)
                    {
                        case ConnectionTypes.MFIX_TRADE:
                            return _config.FondMFixTradePort;
                        case ConnectionTypes.MFIX_TRADE_CAPTURE:
                            return _config.FondMFixTradeCapturePort;
                        case ConnectionTypes.DROP_COPY:
                            return _config.FondDropCopyPort;
                    }
                    break;
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetTargetComputerID(StockTypes stockType, ConnectionTypes connectionType)
        {
            // Follows the same mapping as GetPort. Unmapped pairs give an empty id, which
            // EstablishConnection rejects.
            if (_config.AddressSameAsSpot && stockType == StockTypes.FOND)
                stockType = StockTypes.CURR;

            switch (stockType)
            {
                case StockTypes.CURR:
                    switch (connectionType)
                    {
                        case ConnectionTypes.MFIX_TRADE:
                            return _config.CurrMFixTradeTargetCompID;
                        case ConnectionTypes.MFIX_TRADE_CAPTURE:
                            return _config.CurrMFixTradeCaptureTargetCompID;
                        case ConnectionTypes.DROP_COPY:
                            return _config.CurrDropCopyTargetCompID;
                    }
                    break;
                case StockTypes.FOND:
                    switch (connectionType)
                    {
                        case ConnectionTypes.MFIX_TRADE:
                            return _config.FondMFixTradeTargetCompID;
                        case ConnectionTypes.MFIX_TRADE_CAPTURE:
                            return _config.FondMFixTradeCaptureTargetCompID;
                        case ConnectionTypes.DROP_COPY:
                            return _config.FondDropCopyTargetCompID;
                    }
                    break;
            }
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EstablishConnection(StockTypes stockType, ConnectionTypes connectionType)
        {
            // A second call for a pair already in the pool, connecting or connected, returns
            // false.
            if (_conns.Any(x => x.StockType == stockType && x.ConnectionType == connectionType))
                return false;

            int port = GetPort(stockType, connectionType);
            string TargetCompID = GetTargetComputerID(stockType, connectionType);
            if ((port == 0) || (TargetCompID == ""))
                return false;

            var conn = new FixConnection(stockType, connectionType, _config);

            lock (_conns)
            {
                Console.WriteLine("Connecting {0}:{1}", _config.FixIp, port);

                // The connect runs asynchronously, so true from this method means the attempt
                // started, not that it succeeded.
                conn.TcpClient.BeginConnect(_config.FixIp, port, (result) =>
                {
                    if (result.IsCompleted)
                    {
                        // The state moves through lobydog_outgoing while the logon is produced,
                        // then to text_outgoing. The socket is flagged so the next Run pass calls
                        // SendData for it.
                        conn.State = FixSessionState.lobydog_outgoing;
                        conn.SendLogon(TargetCompID);
                        conn.State = FixSessionState.text_outgoing;
                        lock (_writeSockets)
                        {
                            _writeSockets.Add(conn.TcpClient.Client);
                        }
                    }
                    else
                    {
                        Console.WriteLine("{0}:{1} complete error {2}", _config.FixIp, port, result);
                        conn.Destroy();
                    }
                }, null);

                // The session joins the pool before its connect completes, which is what makes the
                // duplicate check above hold during connecting.
                _conns.Add(conn);

                // Lets Run get past its first check and lets the heartbeat start polling.
                if (!_initiated)
                {
                    _initiated = true;
                }

                // Threads start here on the first connection if Start has not already run. Taking
                // the _conns lock keeps two callers from both starting them.
                if (!_working)
                {
                    _processingThread = new Thread(Run);
                    _heartbeatThread = new Thread(RunHeartbeat);

                    _working = true;
                    _processingThread.Start();
                    _heartbeatThread.Start();
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint NextOutSequenceNumber(StockTypes stockType, ConnectionTypes connectionType)
        {
            FixConnection conn = GetFixConnection(stockType, connectionType);
            if (conn != null)
                return conn.OutSeqNum++;
            throw new Exception("connection wasn't founded");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetInSequenceNumber(StockTypes stockType, ConnectionTypes connectionType, uint nsq)
        {
            FixConnection conn = GetFixConnection(stockType, connectionType);
            // Overwrites the expected inbound number. An unknown pair throws instead.
            if (conn != null)
                conn.InSeqNum = nsq;
            else
                throw new Exception("connection wasn't founded");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Send(StockTypes stockType, ConnectionTypes connectionType, uint msgId, byte[] data)
        {
            // An unknown pair throws. False means the session was not operatable or its socket had
            // closed, and true means the frame was queued.
            FixConnection conn = GetFixConnection(stockType, connectionType);
            if (conn == null)
                throw new Exception("connection wasn't founded");
            if (!SendEnqueue(conn, msgId, data))
                return false;
            return true;
        }

        /// <summary>
        /// Starts the processing and heartbeat threads; sessions join them through
        /// EstablishConnection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start()
        {
            // Shares the _conns lock with EstablishConnection, and a second call returns early.
            // The threads here are background threads, so they do not keep the process alive.
            lock (_conns)
            {
                if (_working)
                    return;
                _processingThread = new Thread(Run) { IsBackground = true };
                _heartbeatThread = new Thread(RunHeartbeat) { IsBackground = true };
                _working = true;
                _processingThread.Start();
                _heartbeatThread.Start();
            }
        }
    }
}
