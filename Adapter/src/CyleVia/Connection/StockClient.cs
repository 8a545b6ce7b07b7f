/*
 * Combines a market-data feed and an order-routing connection behind one object. Initiate builds
 * the FixFastMmvb decoder with a StockListener whose arrivals go to OnNewFixMessageArrived. It
 * also builds a FixConnector whose execution, cancel and session-status callbacks are passed on as
 * this class's own events. Start then begins receiving market data. Each arriving message is keyed
 * by channel and feed, checked under a static lock against the last id recorded for its stream (0
 * for A, other values for B), and, if kept, parsed by the objectizer for its FIX message type and
 * raised through OnObjectReceived. The order methods only delegate to the connector, so Initiate
 * must run before them.
 */
using System;
using System.Collections.Generic;
using Adapter.FixFastMmvb;
using CyleVia.Model;
using CyleVia.Model.Stock;
using CyleVia.Model.Stock.Objectizers;

namespace CyleVia.Connection
{
    public class StockClient
    {
        /// <summary>
        /// Static, so every StockClient instance shares this one lock around the per-key id
        /// bookkeeping.
        /// </summary>
        protected static object _lock = new object();

        protected static StockClient _instance;
        public static StockClient Instance
        {
            get
            {
                return _instance;
            }
        }

        private Adapter.FixFastMmvb.FixFastMmvb _fixFastMmvb;
        public Adapter.FixFastMmvb.FixFastMmvb FixFastMmvb
        {
            get
            {
                return _fixFastMmvb;
            }
            set
            {
                _fixFastMmvb = value;
            }
        }

        private SubscribeConfiguration _currencyConfiguration;
        public SubscribeConfiguration CurrencyConfiguration
        {
            get
            {
                return _currencyConfiguration;
            }
            set
            {
                _currencyConfiguration = value;
            }
        }

        private SubscribeConfiguration _stocksConfiguration;
        public SubscribeConfiguration StocksConfiguraton
        {
            get
            {
                return _stocksConfiguration;
            }
            set
            {
                _stocksConfiguration = value;
            }
        }

        private FixConnectorConfig _fixConfiguration;
        public FixConnectorConfig FixConfiguration
        {
            get
            {
                return _fixConfiguration;
            }
            set
            {
                _fixConfiguration = value;
            }
        }

        private StockListener _listener;

        private FixConnector _connector;

        /// <summary>
        /// Holds, per channel_feed key, the last message id recorded for each of the A and B
        /// streams. Check can remove an entry and RegisterMsgId re-creates it.
        /// </summary>
        private Dictionary<string, StreamMessages> _cache;
        /// <summary>
        /// Parsers looked up by FIX message type. A message whose type has no entry is not turned
        /// into an object and raises no event.
        /// </summary>
        private Dictionary<int, IObjectizer> _objectizers;
        private Dictionary<string, string> _streamMapping;

        /// <summary>
        /// Has two slots: AID for stream 0 and BID for the other stream. A value of 0 means no id
        /// has been recorded in that slot.
        /// </summary>
        public class StreamMessages
        {
            private ulong _aId = 0;
            public ulong AID
            {
                get
                {
                    return _aId;
                }
                set
                {
                    _aId = value;
                }
            }

            private ulong _bId = 0;
            public ulong BID
            {
                get
                {
                    return _bId;
                }
                set
                {
                    _bId = value;
                }
            }
        }

        /// <summary>
        /// Raised from OnNewFixMessageArrived when Check marks a kept message as awaited (its id is
        /// 1) and an objectizer exists for its type.
        /// </summary>
        public delegate void SnapshotDataAcquired(string channel, string feed);
        public event SnapshotDataAcquired OnSnapshotDataAcquired;
        protected void Raise_SnapshotDataAcquired(string channel, string feed)
        {
            // When there is no subscriber, each Raise helper does nothing.
            if (OnSnapshotDataAcquired != null)
                OnSnapshotDataAcquired(channel, feed);
        }

        public delegate void MarketDataIsMissed(string channel, string feed);
        public event MarketDataIsMissed OnMarketDataIsMissed;
        protected void Raise_MarketDataIsMissed(string channel, string feed)
        {
            if (OnMarketDataIsMissed != null)
                OnMarketDataIsMissed(channel, feed);
        }

        public delegate void ObjectReceived(string channel, string feed, Type type, object obj);
        public event ObjectReceived OnObjectReceived;
        protected void Raise_ObjectReceived(string channel, string feed, Type type, object obj)
        {
            if (OnObjectReceived != null)
                OnObjectReceived(channel, feed, type, obj);
        }

        /// <summary>
        /// The order-side events reuse FixConnector's delegate types. Initiate subscribes the Raise
        /// helpers below to the connector, so its callbacks pass straight through.
        /// </summary>
        public event FixConnector.TradingSessionStatusReceived OnTradingSessionStatusReceived;
        protected void Raise_TradingSessionStatusReceived(TradingSessionStatus status)
        {
            if (OnTradingSessionStatusReceived != null)
                OnTradingSessionStatusReceived(status);
        }

        public event FixConnector.ExecutionReportReceived OnExecutionReportReceived;
        protected void Raise_ExecutionReportReceived(ExecutionReport report)
        {
            if (OnExecutionReportReceived != null)
                OnExecutionReportReceived(report);
        }

        public event FixConnector.OrderMassCancelReportReceived OnOrderMassCancelReportReceived;
        protected void Raise_OrderMassCancelReportReceived(OrderMassCancelReport report)
        {
            if (OnOrderMassCancelReportReceived != null)
            {
                OnOrderMassCancelReportReceived(report);
            }
        }

        public event FixConnector.OrderCancelRejectReceived OnOrderCancelRejectReceived;
        protected void Raise_OrderCancelRejectReceived(OrderCancelReject reject)
        {
            if (OnOrderCancelRejectReceived != null)
            {
                OnOrderCancelRejectReceived(reject);
            }
        }

        /// <summary>
        /// Only the collections are created here. The feed and connector objects come from
        /// Initiate.
        /// </summary>
        public StockClient()
        {
            _cache = new Dictionary<string, StreamMessages>();
            _objectizers = new Dictionary<int, IObjectizer>();
            _streamMapping = new Dictionary<string, string>();
        }

        private void OnNewFixMessageArrived(ulong msgId, FixMessage msg, string channel, string feed, int stream)
        {
            bool awaited;
            bool drop;
            bool missed;
            string key = BuildKey(channel, feed);

            // The check and the record happen together under the lock, so two messages for the
            // same key cannot both read the same slot state. The events below are raised after the
            // lock is released.
            lock (_lock)
            {
                // Check runs before the id is recorded, so Check sees the previous id in this
                // stream's slot.
                Check(msgId, key, stream, out awaited, out drop, out missed);
                RegisterMsgId(msgId, key, stream);
            }

            if (missed)
                OnDataMissing(channel, feed);

            // A dropped message has still written its id into the slot above, so the next message
            // is judged against that id.
            if (!drop)
            {
                IObjectizer objectizer = null;
                if (_objectizers.TryGetValue(msg.MsgType, out objectizer))
                {
                    // The snapshot event fires before the object for the same message is raised.
                    if (awaited)
                        OnSnapshotReceived(channel, feed);

                    object obj = objectizer.ParseObject(msg);
                    if (obj != null)
                        Raise_ObjectReceived(channel, feed, obj.GetType(), obj);
                }
            }
        }

        /// <summary>
        /// For example, channel "X" and feed "Y" give the key "X_Y".
        /// </summary>
        private string BuildKey(string channel, string feed)
        {
            return channel + "_" + feed;
        }

        /// <summary>
        /// Creates the entry on first use, then overwrites the slot for the stream. Stream 0 writes
        /// AID and any other value writes BID. Ids are stored as given, with no check that they
        /// increase.
        /// </summary>
        private void RegisterMsgId(ulong msgId, string key, int stream)
        {
            StreamMessages messages = null;
            if (_cache.TryGetValue(key, out messages) == false)
            {
                messages = new StreamMessages();
                _cache.Add(key, messages);
            }
            if (stream == 0)
            {
                messages.AID = msgId;
            }
            else
            {
                messages.BID = msgId;
            }
        }

        private bool IsAgain(ulong msgId, string key)
        {
            StreamMessages messages;
            if (!_cache.TryGetValue(key, out messages))
                return true;
            return msgId == messages.AID || msgId == messages.BID;
        }

        /// <summary>
        /// Check decides what happens to a message before RegisterMsgId records it. It defaults
        /// to dropping it. A key with no cache entry is treated as streams that delivered nothing.
        /// </summary>
        private void Check(ulong msgId, string key, int stream, out bool awaited, out bool drop, out bool missed)
        {
            // The defaults mean drop, not awaited and not missed. Only a matching branch below
            // clears drop.
            awaited = false;
            drop = true;
            missed = false;
            StreamMessages messages;
            // This fresh object is not added to the cache. RegisterMsgId adds the entry afterward.
            if (!_cache.TryGetValue(key, out messages))
                messages = new StreamMessages();

            //If this is the second of A and B just shut down 
            if (messages.AID != 0 && messages.BID != 0)
            {
                _cache.Remove(key);
                return;
            }

            //If this is neither start seq of A nor B means a packet ahead of time coming. We take it.
            if (messages.AID > 1 && messages.BID > 1)
            {
                drop = false;
                if (msgId == 1)
                {
                    awaited = true;
                }
                else
                {
                    missed = true;
                }
            }
            else
            {
                // Tries slot A, then slot B, and stops at the first slot whose next expected id
                // (the recorded id plus one, so 1 for an empty slot) equals msgId. The message is
                // kept only if that slot belongs to its own stream. For example, with AID 5, a
                // stream 0 message with id 6 is kept. With both slots at 0, a stream 1 message
                // with id 1 matches slot A first and is dropped.
                for (int i = 0; i < 2; i++)
                {
                    ulong id;
                    if (i == 0)
                    {
                        id = messages.AID;
                    }
                    else
                    {
                        id = messages.BID;
                    }

                    if ((msgId == 1 && id == 0) || msgId == id + 1)
                    {
                        if ((stream == 0 && i == 0) || (stream == 1 && i == 1))
                        {
                            drop = false;
                            // An id of 1 marks the message as awaited, and the caller then raises
                            // the snapshot event.
                            if (msgId == 1)
                            {
                                awaited = true;
                            }

                        }
                        break;
                    }
                }
            }
        }

        private void OnSnapshotReceived(string channel, string feed)
        {
            Raise_SnapshotDataAcquired(channel, feed);
        }

        private void OnDataMissing(string channel, string feed)
        {
            Raise_MarketDataIsMissed(channel, feed);
        }

        /// <summary>
        /// Builds the market-data side first, then the order side. FixConfiguration must be set
        /// beforehand because the connector is created from it. The connector is started here,
        /// while market data starts only when Start is called.
        /// </summary>
        public void Initiate(string networkConfig, string fastTemplate)
        {
            // FixFast
            _fixFastMmvb = new Adapter.FixFastMmvb.FixFastMmvb(AppDomain.CurrentDomain.BaseDirectory);
            _listener = new StockListener(networkConfig, fastTemplate);
            // Subscribed before Init, so the handler is already attached when the decoder receives
            // the listener.
            _listener.OnFixMessageArrived += OnNewFixMessageArrived;
            _fixFastMmvb.Init(networkConfig, fastTemplate, _listener);

            // TradeNet
            _connector = new FixConnector(_fixConfiguration);
            _connector.OnExecutionReportReceived += Raise_ExecutionReportReceived;
            _connector.OnOrderCancelRejectReceived += Raise_OrderCancelRejectReceived;
            _connector.OnOrderMassCancelReportReceived += Raise_OrderMassCancelReportReceived;
            _connector.OnTradingSessionStatusReceived += Raise_TradingSessionStatusReceived;
            _connector.Start();
        }

        /// <summary>
        /// These three methods forward to the connector created in Initiate, so calling one before
        /// Initiate finds _connector null.
        /// </summary>
        public bool EstablishFixConnection(FixConnector.StockTypes stockType, FixConnector.ConnectionTypes connectionType)
        {
            return _connector.EstablishConnection(stockType, connectionType);
        }
        public bool SendFix(FixConnector.StockTypes stockType, FixConnector.ConnectionTypes connectionType, uint msgId, byte[] data)
        {
            return _connector.Send(stockType, connectionType, msgId, data);
        }
        public uint NextOutFixSequenceNumber(FixConnector.StockTypes stockType, FixConnector.ConnectionTypes connectionType)
        {
            return _connector.NextOutSequenceNumber(stockType, connectionType);
        }

        /// <summary>
        /// Needs Initiate to have created the decoder first. Incoming messages then reach
        /// OnNewFixMessageArrived.
        /// </summary>
        public void Start()
        {
            //Start receiving market data
            _fixFastMmvb.Run();
        }

    }
}
