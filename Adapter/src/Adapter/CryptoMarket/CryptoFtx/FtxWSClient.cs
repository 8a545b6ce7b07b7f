/*
 * Keeps a WebSocket stream to an exchange open, parses its JSON messages and raises candle and
 * trade events. OpenStream connects synchronously and starts a background receive loop.
 * ReceiveMessages joins frames into whole messages and hands the text to ProcessMessage, which
 * sends the ticker and trades channels to converters; these invoke subscribers under a static
 * lock. The subscribe methods build commands, record them in _subscriptions and send them through
 * SendCommand, which lets one send run at a time. OpenStream must run before any send, because
 * SendCommand writes to _socket.
 */
using Adapter.CryptoMarket.CryptoFtx;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.WebSockets;
using static System.Net.WebRequestMethods;
using System.Net;

namespace Adapter.CryptoMarket.CryptoFtx
{
    public class FtxWSClient
    {
        private string _name;
        private string _url;

        private ClientWebSocket _socket;
        private CancellationTokenSource _cts;

        private static readonly object _lock = new object();

        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Every subscribe command is appended here, duplicates included, and resent after a
        /// reconnect. The list is locked because the receive thread reads it while callers add to
        /// it.
        /// </summary>
        private readonly List<string> _subscriptions = new List<string>();

        private StockHandler stockHandler;
        private TradesHandler tradesHandler;
        private TickerHandler tickerHandler;

        /// <summary>
        /// The explicit accessors combine handlers into the private delegate fields, which the
        /// Process methods then invoke.
        /// </summary>
        public event StockHandler StockHandler
        {
            add
            {
                stockHandler += value;
            }
            remove
            {
                stockHandler -= value;
            }
        }

        public event TradesHandler TradesHandler
        {
            add
            {
                tradesHandler += value;
            }
            remove
            {
                tradesHandler -= value;
            }
        }

        public event TickerHandler TickerHandler
        {
            add
            {
                tickerHandler += value;
            }
            remove
            {
                tickerHandler -= value;
            }
        }


        private FtxClass _ftx;

        /// <summary>
        /// Here the FtxClass instance is used only for log messages.
        /// </summary>
        public FtxWSClient(FtxClass ftx)
        {
            _ftx = ftx;
        }

        public void OpenStream()
        {
            _ftx.SendLogMessage("Start FTX WebSocket Stream", Logging.LogMessageType.System);

            _name = "FtxWS";
#pragma warning disable CA1416 // Проверка совместимости платформы
            // ServicePointManager settings apply to the whole process, not only to this socket.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
#pragma warning restore CA1416 // Проверка совместимости платформы

            _socket = new ClientWebSocket();

            _url = "wss://ftx.com/ws/";

            // Blocks the caller until the connection completes; a failed connect surfaces from
            // OpenStream as an AggregateException.
            _socket.ConnectAsync(new Uri(_url), CancellationToken.None).Wait();

            _cts = new CancellationTokenSource();

            // The token only stops the task from starting if it is already cancelled. The loop
            // itself ends when the socket leaves the Open state.
            Task.Run(() =>
            {
                try { ReceiveMessages(); }
                catch (Exception ex) { _ftx.SendLogMessage("FTX WebSocket receive error: " + ex, Logging.LogMessageType.System); }
            }, _cts.Token);
        }

        private void ProcessMessage(string jsonString)
        {
            dynamic msg = JsonConvert.DeserializeObject(jsonString);


            // Any message with a success field is dropped, and so are orderbook messages. Channels
            // other than ticker and trades fall through and do nothing.
            if (msg.success != null) { return; }
            if (msg.channel == "orderbook") { return; }

            if (msg.channel == "ticker")
            {
                ProcessTickerMessage(msg.data);
            }
            if (msg.channel == "trades")
            {
                ProcessTradesMessage(msg.data);
            }

        }

        private void ProcessTickerMessage(object obj)
        {
            ChartCandle candle = new ChartCandle(); //свеча для формирования графика последних цен за текущий период

            //исходные данные свечи
            dynamic ticJson = JsonConvert.DeserializeObject(obj.ToString()); ;

            // Ask becomes High, bid becomes Low and last becomes Close. For example, ask 101, bid
            // 100 and last 100.5 give High 101, Low 100 and Close 100.5. Open is left unset.
            candle.High = ticJson.ask;
            candle.Low = ticJson.bid;
            candle.Close = ticJson.last;
            candle.Volume = null;

            // The start time is the local receive time in UTC, not a time taken from the message.
            DateTime curTime = DateTime.UtcNow;
            candle.TimeStart = curTime;
            candle.State = CandleState.Finished;

            // Raises the event only when a subscriber is attached.
            // The static lock serializes handler calls across all instances.
            lock (_lock) { stockHandler?.Invoke(candle); }

        }

        private void ProcessTradesMessage(object obj)
        {
            List<Trade> trades = new List<Trade>();

            // The data is enumerated as a JSON array, and each element becomes one Trade.
            dynamic jsonTrades = JsonConvert.DeserializeObject(obj.ToString());

            foreach (dynamic ftxTrade in jsonTrades)
            {
                Trade stTrade = new Trade();

                stTrade.Id = ftxTrade.id;
                // The time token is read as a DateTime and kept in UTC.
                stTrade.Time = ((DateTime)ftxTrade.time).ToUniversalTime();
                stTrade.Price = ftxTrade.price;
                stTrade.SecurityNameCode = ftxTrade.market;
                // Any side value other than "buy" maps to Sell.
                stTrade.Side = ftxTrade.side == "buy" ? Side.Buy : Side.Sell;
                stTrade.Volume = ftxTrade.size;
                stTrade.OpenInterest = 0;

                trades.Add(stTrade);
            }

            // The whole batch goes to subscribers in one call; an empty array yields an empty
            // list.
            lock (_lock) { tradesHandler?.Invoke(trades); }
        }

        private void ProcessBookMessage(object obj)
        {
        }

        public void SubscribeStock(string symbol)
        {
            // Sends a ticker subscription; its updates reach subscribers as candles through
            // StockHandler.
            var msg = MakeSubscribeCommand("ticker", symbol);
            SendCommand(msg);
        }

        public void SubscribeTrades(string symbol)
        {
            var msg = MakeSubscribeCommand("trades", symbol);
            SendCommand(msg);
        }

        public void SubscribeTicker(string symbol)
        {
            var msg = MakeSubscribeCommand("ticker", symbol);
            SendCommand(msg);
        }

        /// <summary>
        /// For channel "trades" and pair "X" this yields
        /// {"op":"subscribe","channel":"trades","market":"X"}. The command is recorded before it is
        /// sent, whatever the send's outcome.
        /// </summary>
        private string MakeSubscribeCommand(string channel, string pair)
        {
            var op = new
            {
                op = "subscribe",
                channel = channel,
                market = pair
            };

            string opStr = JsonConvert.SerializeObject(op);
            lock (_subscriptions) { _subscriptions.Add(opStr); }
            return opStr;
        }

        public void SendCommand(string message)
        {
            // The send is fire-and-forget: the caller does not wait, and a failure stays inside
            // the task. ClientWebSocket allows only one send at a time, so sends are queued one
            // after another.
            Task.Run(async () =>
            {
                await _sendLock.WaitAsync();
                try
                {
                    await _socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None);
                }
                finally
                {
                    _sendLock.Release();
                }
            });
        }

        private void ReceiveMessages()
        {
            while (_socket.State == WebSocketState.Open)
            {
                // One buffer serves every fragment of a message, and each ReceiveAsync overwrites
                // its start, so the bytes are copied out after each read.
                var buffer = new ArraySegment<byte>(new byte[32768]);
                var data = new byte[0];
                WebSocketReceiveResult result;
                do
                {
                    result = _socket.ReceiveAsync(buffer, CancellationToken.None).Result;
                    // On a server close the token is cancelled and OpenStream builds a new socket
                    // and a new receive task, then this loop returns. Earlier subscriptions are
                    // sent again on the new socket.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        _cts.Cancel();
                        OpenStream();
                        lock (_subscriptions) { foreach (var sub in _subscriptions) { SendCommand(sub); } }
                        return;
                    }
                    // The message grows by each fragment's count. For example, a 40000-byte
                    // message read as 32768 and then 7232 bytes grows data from 0 to 32768 to
                    // 40000.
                    var oldData = data;
                    var newData = new byte[oldData.Length + result.Count];
                    Array.Copy(oldData, 0, newData, 0, oldData.Length);
                    Array.Copy(buffer.Array, 0, newData, oldData.Length, result.Count);
                    data = newData;
                }
                while (!result.EndOfMessage);

                // A message with no payload is skipped without parsing.
                if (data.Length == 0)
                {
                    continue;
                }

                // Parsing and the event handlers run on this receive thread, so a slow handler
                // delays the next read.
                var msg = Encoding.UTF8.GetString(data);
                ProcessMessage(msg);
            }
        }
    }
}
