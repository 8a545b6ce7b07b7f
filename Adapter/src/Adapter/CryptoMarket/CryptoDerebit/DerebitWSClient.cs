/*
 * Keeps a WebSocket connection open, sends JSON-RPC subscribe and test requests over it, and turns
 * incoming subscription notifications into Ticker and Trades objects that are raised through
 * events. OpenStream must run first, because it creates the socket and the cancellation source
 * that every send and the receive loop use. A long-running receive loop joins frames into whole
 * messages and passes each one to ProcessMessage. ProcessMessage routes a message by its channel
 * to a parser for that data type and logs anything it does not consume. Errors are written to the
 * owning DerebitClass's ApiClient log and are not rethrown.
 */
using QUIK_DERIBIT_ADAPTER;
using SweetServiceStack;
using System;
using System.Linq;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Adapter.CryptoMarket.CryptoDerebit
{
    public partial class DerebitWSClient
    {
        private string _name;
        private string _url;
        private ClientWebSocket _socket;
        /// <summary>
        /// Created in OpenStream and shared by the receive loop, the delayed test request and
        /// SendCommand, so all of them stop on one cancellation.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Static, so adding or removing a handler on any instance takes the same lock as on every
        /// other instance.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Per instance, so sends on different connections do not block one another.
        /// </summary>
        private readonly object _sendLock = new object();
        /// <summary>
        /// Supplies the log sink and the mapping from a channel name to a subscription type.
        /// </summary>
        private DerebitClass _derebit;

        #region Events

        private StockHandler _stockHandler;
        public event StockHandler StockHandler
        {
            add
            {
                lock (_lock)
                {
                    _stockHandler += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    _stockHandler -= value;
                }
            }
        }

        private TradesHandler _tradesHandler;
        public event TradesHandler TradesHandler
        {
            add
            {
                lock (_lock)
                {
                    _tradesHandler += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    _tradesHandler -= value;
                }
            }
        }

        private TickerHandler _tickerHandler;
        public event TickerHandler TickerHandler
        {
            add
            {
                lock (_lock)
                {
                    _tickerHandler += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    _tickerHandler -= value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Only stores the owner; nothing connects until OpenStream is called.
        /// </summary>
        public DerebitWSClient(DerebitClass derebit)
        {
            _derebit = derebit;
        }

        #region Function

        public void OpenStream()
        {
            _cts = new CancellationTokenSource();
            _socket = new ClientWebSocket();
            // Blocks until the handshake finishes, so the socket is open before any send or
            // receive below runs, and a connect failure is thrown to the caller.
            _socket.ConnectAsync(new Uri(_url), _cts.Token).GetAwaiter().GetResult();

            Task x = Task.Factory.StartNew(
                () =>
                {
                    // Schedules one test request for 30 seconds after this task starts.
                    Task.Delay(30000, _cts.Token).ContinueWith((t) =>
                        SendKeepAliv());
                },
                _cts.Token,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Current
                );

            // Each pass reads one complete message, so a message is never parsed from a partial
            // payload.
            Task ta = Task.Factory.StartNew(async () =>
            {
                while (!_cts.IsCancellationRequested)
                {
                    var result = "";

                    #region Message

                    try
                    {
                        // Each receive reads at most 8192 bytes; a larger message arrives over
                        // several receives, which are joined before the message is decoded and parsed.
                        ArraySegment<byte> buf = new ArraySegment<byte>(new byte[8192]);
                        WebSocketReceiveResult receiveResult;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            do
                            {
                                receiveResult = await _socket.ReceiveAsync(buf, _cts.Token);
                                ms.Write(buf.Array, 0, receiveResult.Count);
                            } while (!receiveResult.EndOfMessage);

                            // Text and binary frames are decoded and dispatched; close frames are
                            // read and dropped.
                            if (receiveResult.MessageType != WebSocketMessageType.Close)
                            {
                                result = Encoding.UTF8.GetString(ms.ToArray());
                                ProcessMessage(result);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // result is still empty unless decoding finished, so a failure inside
                        // ReceiveAsync logs an empty line before the error text.
                        _derebit.ApiClient.Log($"{result}");
                        _derebit.ApiClient.Log(ex.Message);
                        // A dropped or closed socket ends the loop; any other error is skipped,
                        // and the next message is read.
                        if (_socket.State != WebSocketState.Open)
                        {
                            break;
                        }
                        continue;
                    }

                    if (_cts.IsCancellationRequested)
                    {
                        // Uses CancellationToken.None because _cts is already cancelled, and
                        // passing its token would cancel the close handshake.
                        _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "closing", CancellationToken.None);
                    }

                    #endregion
                }
            },
            _cts.Token,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Current
                );
        }

        /// <summary>
        /// Messages that carry a method are notifications; messages without one are replies to
        /// requests. A message that is neither consumed nor deliberately ignored reaches the final
        /// Log call, including heartbeats after they are answered.
        /// </summary>
        private void ProcessMessage(string jsonString)
        {
            try
            {
                dynamic msg = jsonString.ParseAsJson();
                if (msg.method != null)
                {
                    if (msg.method.ToString().Contains("heartbeat"))
                    {
                        SendHeartBeatResponse();
                    }
                    // Only subscription notifications that carry data are dispatched; the first
                    // matching type handles the message and returns, so it is not logged as
                    // unhandled.
                    if (msg.method.ToString().Contains("subscription"))
                    {
                        if (msg.error != null)
                        {
                            _derebit.ApiClient.Log(msg.error.ToString());
                        }

                        if (msg.@params != null && msg.@params.data != null)
                        {
                            // The channel string, such as the ones built in SubscribeTicker, is
                            // mapped back to a DerebitWsMethod value to choose the parser.
                            var method = _derebit.MethodFromChannelSubscritionResponse(msg.@params.channel.ToString());

                            if (method.Contains(DerebitWsMethod.StockUpdate))
                            {
                                ProcessBookMessage(msg.@params.data);
                                return;
                            }

                            if (method.Contains(DerebitWsMethod.TradesUpdate))
                            {
                                ProcessTradesMessage(msg.@params.data);
                                return;
                            }
                            if (method.Contains(DerebitWsMethod.TickerUpdate))
                            {
                                ProcessTickerMessage(msg.@params.data);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Replies that carry result.version, or that carry both testnet and usIn, are
                    // dropped without logging; other replies, such as subscribe confirmations, are
                    // logged.
                    if ((msg.result != null && msg.result.version != null) || (msg.testnet != null && msg.usIn != null))
                    {
                        return;
                    }
                }
                _derebit.ApiClient.Log(jsonString);
            }
            catch
            {
                _derebit.ApiClient.Log($"ProcessMessageErr{jsonString}");
                return;
            }
        }

        /// <summary>
        /// Copies fields straight from the notification's data object. If any assignment or the
        /// handler throws, the message is only logged, and a handler may already have run.
        /// </summary>
        private void ProcessTickerMessage(dynamic obj)
        {
            try
            {
                Ticker ticker = new Ticker();

                ticker.volume_usd = obj.stats.volume_usd;
                ticker.volume = obj.stats.volume;
                ticker.price_change = obj.stats.price_change;
                ticker.low = obj.stats.low;
                ticker.high = obj.stats.high;

                ticker.open_interest = obj.open_interest;

                ticker.min_price = obj.min_price;
                ticker.max_price = obj.max_price;
                ticker.mark_price = obj.mark_price;
                ticker.last_price = obj.last_price;
                ticker.index_price = obj.index_price;

                ticker.estimated_delivery_price = obj.estimated_delivery_price;
                ticker.current_funding = obj.current_funding;
                ticker.funding_8h = obj.funding_8h;

                ticker.settlement_price = obj.settlement_price;
                ticker.instrument_name = obj.instrument_name;
                ticker.timestamp = obj.timestamp;

                if (_tickerHandler != null)
                {
                    _tickerHandler(ticker); 
                }
                _derebit.ApiClient.Log("Ticker: ".ToString() + obj.ToString());
            }
            catch
            {
                _derebit.ApiClient.Log($"ProcessTickerMessageErr{obj}");
            }
        }

        /// <summary>
        /// Walks the data array and raises the event once for each trade in the notification.
        /// </summary>
        private void ProcessTradesMessage(dynamic obj)
        {
            try
            {
                Trades trades = new Trades();

                double t = 0;

                foreach (dynamic d in obj)
                {
                    // A value that cannot be parsed as a double becomes 0 instead of failing the
                    // whole batch; for example, a missing iv gives iv = 0.
                    trades.interest = !double.TryParse((string)d.index_price, out t) ? 0 : t;

                    trades.iv = !double.TryParse((string)d.iv, out t) ? 0 : t;

                    trades.quantity = !double.TryParse((string)d.amount, out t) ? 0 : t;
                    trades.instrument_name = d.instrument_name;
                    trades.price = !double.TryParse((string)d.price, out t) ? 0 : t;
                    trades.mark_price = !double.TryParse((string)d.mark_price, out t) ? 0 : t;
                    trades.timestamp = d.timestamp;

                    if (_tradesHandler != null)
                    {
                        _tradesHandler(trades);
                    }
                    _derebit.ApiClient.Log("Trades: ".ToString() + obj.ToString());
                }
            }
            catch
            {
                _derebit.ApiClient.Log($"ProcessTradesMessageErr{obj}");
            }
        }

        private void ProcessBookMessage(dynamic obj)
        {

        }

        #region Subscribe

        /// <summary>
        /// OpenStream must already have run, because SendCommand uses the socket and token it
        /// creates.
        /// </summary>
        public void SubscribeStock(string symbol)
        {
            string msg = MakeSubscribeCommand("book." + symbol + ".none.20.100ms");

            SendCommand(msg);
        }

        public void SubscribeTrades(string symbol)
        {
            string msg = MakeSubscribeCommand("trades." + symbol + ".100ms");

            SendCommand(msg);
        }

        public void SubscribeTicker(string symbol)
        {
            string msg = MakeSubscribeCommand("ticker." + symbol + ".100ms");
            SendCommand(msg);
        }

        #endregion

        /// <summary>
        /// Fills the channel into a fixed subscribe template and varies the request id with the
        /// current time.
        /// </summary>
        private string MakeSubscribeCommand(string channel)
        {
            #region message
            var json = @"{
                    ""jsonrpc"":""2.0"",
                    ""id"":3600,
                    ""method"":""public/subscribe"",
                    ""params"":{
                    ""channels"":
                    [
		                """"
                    ]
                    }
                }";
            #endregion

            dynamic msg = json.ParseAsJson();
            double d = double.Parse(DateTime.Now.ToString("fff"));
            // The millisecond part of the current time, 0 to 999, is divided by 10 and floored,
            // giving ids from 3600 to 3699; for example, 457 ms gives 45.7, floored to 45, and id
            // 3645.
            msg.id = 3600 + int.Parse(Math.Floor(d / 10.0).ToString());
            msg.@params.channels[0] = channel;

            return msg.ToString();
        }

        /// <summary>
        /// Sends the public test request that the 30-second timer in OpenStream schedules.
        /// </summary>
        private void SendKeepAliv()
        {
            try
            {
                string message = @"{
      ""jsonrpc"": ""2.0"",
      ""id"": 8212,
      ""method"": ""/public/test"",
      ""params"" : {
      }
    }";

                SendCommand(message);
            }
            catch
            {
                _derebit.ApiClient.Log($"SendKeepAlivErr{-2}");
            }
        }

        /// <summary>
        /// Failures, including a socket that is not open, are logged together with the message, and
        /// the caller does not see them.
        /// </summary>
        public void SendCommand(string message)
        {
            try
            {
                // Sends are serialized and completed before returning, so failures reach the catch.
                lock (_sendLock)
                {
                    _socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, _cts.Token).GetAwaiter().GetResult();
                }
            }
            catch
            {
                _derebit.ApiClient.Log($"SendCommandErr{message}");
            }
        }
        #endregion
    }
}
