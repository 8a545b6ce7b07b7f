/*
 * Connects a trading adapter to one exchange: it fetches market lists, recent trades and market
 * info for the instrument in _instr, places and cancels orders, and tracks the clock offset to the
 * exchange server. Most request methods build a proxy with CryptoProxyBuilder and call it. They
 * serialize the proxy's Data back to JSON and deserialize it into local models, so the two sides
 * are matched by JSON property names. The owning CryptopiaClass is shared state: it receives every
 * log message and holds the time offset and the StopLimit back-off window that GetServerTime sets.
 * _instr must be set before any request method runs, because each of them reads it.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Adapter.CryptoMarket.CryptoCryptopia.CryptopiaModel;
using Adapter.CryptoMarket.CryptoCryptopia.Models;
using Adapter.CryptoMarket.CryptoCryptopia.Orders;
using Adapter.CryptoMarket.CryptoCryptopia.Security;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.CryptoMarket.CryptoExmo.Orders;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QUIKSharp.DataStructures.Transaction;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Server;
using BelbeNor.Table;
using BalanceStatus = BelbeNor.Table.TableClass.BalanceStatus;
using CancelOrderEarthModel = DralaTec.Model.CancelOrderEarthModel;
using Deal = BelbeNor.Table.TableClass.Deal;
using LoadHisrotyTick = BelbeNor.Table.TableClass.LoadHisrotyTick;
using Orders = BelbeNor.Table.TableClass.Orders;
using SecPosition = BelbeNor.Table.TableClass.SecPosition;
using StatusOrder = BelbeNor.Table.TableClass.StatusOrder;

namespace Adapter.CryptoMarket.CryptoCryptopia
{
    public class DataCryptopia : CryptoApiClient
    {
        /// <summary>
        /// Current instrument in slash form, for example "BTC/USDT". ToPair turns it into
        /// "BTC_USDT" for proxy calls, and PostNewOrder also accepts the underscore form.
        /// </summary>
        public string _instr;

        /// <summary>
        /// Owning exchange object. It is used here for logging, for the TimeDifference offset, and
        /// for the StopLimit and TimeStopLimit back-off state.
        /// </summary>
        private CryptopiaClass _exchange;
        private string        _classCode;
        private string        _publicApiUrl;
        private List<TableClass.LoadHisrotyTick> cct;
        private double nonce;
        private DateTime _lastTimeUpdate;
        /// <summary>
        /// Offset samples from SetTime. Once five have built up they are averaged into
        /// _exchange.TimeDifference and the list is cleared.
        /// </summary>
        private List<double> _difTimeList;
        private int Deep;

        private static long
                _nounce;

        public List<TableClass.LoadHisrotyTick> DataLoadHisrotyTicks { get; set; }

        public DataCryptopia(CryptopiaClass exchange)
        {
            _exchange = exchange;
        }

        /// <summary>
        /// Turns "BTC_USDT" into "BTC/USDT". Only the first two underscore-separated parts are
        /// kept, and input without an underscore throws IndexOutOfRangeException.
        /// </summary>
        private string ToSymbol(string pair)
        {
            string[] name = pair.Split('_');
            return name[0] + '/' + name[1];
        }

        /// <summary>
        /// Reverse of ToSymbol: "BTC/USDT" becomes "BTC_USDT". Input without a slash throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string ToPair(string symbol)
        {
            string[] name = symbol.Split('/');
            return name[0] + '_' + name[1];
        }

        /// <summary>
        /// Returns every market the proxy lists, as ISecurity. A WebException returns null rather
        /// than an empty list, so callers must handle both.
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            string name = this.ToPair(_instr);
            if (name == null)
                return new List<ISecurity>();

            string resulttrade = "";

            if (name != null)
            {
                var cryptoProxy = CryptoProxyBuilder();

                try
                {
                    ResponseApi<List<MarketInformation>> tickList = cryptoProxy.Cryptopia_GetPublicMarket();
                    if (tickList != null)
                    {
                        // Round-trips the proxy's MarketInformation list through JSON, so that
                        // Security picks up whichever fields share JSON names.
                        resulttrade = JsonConvert.SerializeObject(tickList.Data);
                        return JsonConvert.DeserializeObject<List<Security>>(resulttrade).Cast<ISecurity>().ToList();
                    }
                    else
                    {
                        // A null response raises a plain Exception. That is not a WebException, so
                        // the catch below does not take it and it reaches the caller.
                        throw new Exception(_exchange.CurrentEx.Name + " Error parsing tickers " + typeof(Security));
                    }
                }
                catch (WebException ex)
                {
                    this._exchange.SendLogMessage("GetTickers " + ex.Status.ToString());
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Requests market information for the current pair only, using the same JSON round-trip as
        /// GetTickers. Only WebException is caught, and it is logged with its status.
        /// </summary>
        public void UpdateSecuritiesInfo(LoadHisrotyTick pair, bool useProxy)
        {
            try
            {
                string resptrade = "";

                var cryptoProxy = CryptoProxyBuilder();

                List<Security> tradespairs = new List<Security>();
                string name = this.ToPair(_instr);
                string sym = this.ToSymbol(name);

                if (name != null)
                {
                    string symbols = "";
                    if (name != null)
                        symbols = name;

                    ResponseApi<List<MarketInformation>> pairinfo = cryptoProxy.Cryptopia_GetPublicMarket(symbols);

                    resptrade = JsonConvert.SerializeObject(pairinfo.Data);
                    tradespairs = JsonConvert.DeserializeObject<List<Security>>(resptrade);
                }
            }
            catch (WebException ex)
            {
                this._exchange.SendLogMessage(ex.Status.ToString());
            }
        }

        public void UpdateSecuritiesInfoM(string resp, LoadHisrotyTick pair)
        {
            JArray parsed = JArray.Parse(resp);
            List<Security> tradespairs = JsonConvert.DeserializeObject<List<Security>>(parsed.ToString());
        }

        /// <summary>
        /// Stores the server date, then adds one offset sample. mln is 10000 / 10 = 1000 ticks, so
        /// each sample is in units of 1000 ticks (0.1 ms), and a 1 ms gap counts as 10.
        /// </summary>
        private void SetTime(DateTime date)
        {
            _lastTimeUpdate = date;

            double mln = TimeSpan.TicksPerMillisecond / 10.0;
            // Both curT and myT read DateTime.UtcNow, so curT - myT comes out as TimeDifference
            // negated in 1000-tick units, apart from the few ticks between the two reads.
            double curT = (new TimeSpan(DateTime.UtcNow.Ticks - _exchange.TimeDifference.Ticks)).Ticks / (mln);

            double myT = (new TimeSpan(DateTime.UtcNow.Ticks)).Ticks / mln;

            _difTimeList.Add(curT - myT);
            // Every fifth sample, the mean is scaled back to ticks by multiplying by mln and
            // written to the exchange. The list then starts empty again.
            if (_difTimeList.Count == 5)
            {
                double midleDifTime = _difTimeList.Count > 0 ? _difTimeList.Sum() / _difTimeList.Count : 0;
                _exchange.TimeDifference = new TimeSpan((long)(midleDifTime * mln));
                _difTimeList.Clear();
            }
        }

        /// <summary>
        /// Reads the server timestamp, feeds it to SetTime, and manages the request back-off window
        /// on the exchange.
        /// </summary>
        public void GetServerTime()
        {
            try
            {
                // Lifts the back-off once its end time has passed, before the request is tried
                // again.
                if (DateTime.UtcNow >= _exchange.TimeStopLimit && _exchange.StopLimit)
                    _exchange.StopLimit = false;

                StringBuilder endpoint = new StringBuilder("GetTimestamp");

                string url = _publicApiUrl + '/' + endpoint.ToString();
                HttpWebRequest request;
                request = WebRequest.Create(url) as HttpWebRequest;
                string response;
                using (HttpWebResponse getResponse = request.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(getResponse.GetResponseStream());
                    response = reader.ReadToEnd();
                }

                // The ServerTime value is parsed as a number and then used directly as DateTime
                // ticks.
                var jsonResult = JsonConvert.DeserializeObject<dynamic>(response);
                var data = jsonResult["ServerTime"];
                double mill = Convert.ToDouble(data);
                var date = new DateTime(Convert.ToInt64(mill));
                SetTime(date);
            }
            catch (WebException ex)
            {
                // Any web failure starts a 10-minute back-off. If no HTTP response came back, the
                // 10 minutes stands.
                _exchange.StopLimit = true;
                _exchange.TimeStopLimit = DateTime.UtcNow + TimeSpan.FromMinutes(10);
                if (ex.Response == null) return;
                HttpWebResponse httpWebResponse = (HttpWebResponse)ex.Response;
                // HTTP 418 lengthens the back-off to one day and HTTP 429 to 15 minutes. Other
                // status codes keep the 10-minute window.
                if ((int)httpWebResponse.StatusCode == 418)
                    _exchange.TimeStopLimit = DateTime.UtcNow + TimeSpan.FromDays(1);
                else if ((int)httpWebResponse.StatusCode == 429)
                        _exchange.TimeStopLimit = DateTime.UtcNow + TimeSpan.FromMinutes(15);
            }
            catch (Exception e)
            {
                // Errors that are not web errors are only logged and start no back-off.
                _exchange.SendLogMessage(e.Message);
            }
        }

        public bool CheckDifTime()
        {
            return true;
        }

        /// <summary>
        /// Fetches recent trades for the current pair and stores them in pair.Ticks through
        /// UpdateTick. The deep and useProxy arguments are not read.
        /// </summary>
        public void GetTiks(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            string resptrade = "";

            var cryptoProxy = CryptoProxyBuilder();

            string name = this.ToPair(_instr);
            if (name == null)
                return;

            string symbol = name;

            if (symbol != "")
            {
                try
                {
                    var tradeByPair = cryptoProxy.Cryptopia_GetTradeHistory(symbol);
          
                    resptrade = JsonConvert.SerializeObject(tradeByPair.Data);
                    UpdateTick(resptrade, pair);
                }
                catch (WebException ex) when(ex.Status == WebExceptionStatus.Timeout)
                {
                    _exchange.SendLogMessage("Request failed. Received HTTP 418 or HTTP 429.");
                }
                catch (Exception ex)
                {
                    _exchange.SendLogMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Replaces pair.Ticks with a new list on each call, so earlier ticks are dropped rather
        /// than merged.
        /// </summary>
        private void UpdateTick(string resp, LoadHisrotyTick pair)
        {
            JArray parsed = JArray.Parse(resp);
            pair.Ticks = JsonConvert.DeserializeObject<List<Deal>>(parsed.ToString());
        }

        /// <summary>
        /// Fetches market information for the current pair and passes it on as JSON, stamped with
        /// the current UTC time. Only WebException is caught.
        /// </summary>
        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            try
            {
                var cryptoProxy = CryptoProxyBuilder();

                string name = this.ToPair(_instr);
                if (name == null)
                    return;
                string symbol = name;

                ResponseApi<List<MarketInformation>> pairinfo = cryptoProxy.Cryptopia_GetPublicMarket(symbol);

                var rs = JsonConvert.SerializeObject(pairinfo.Data); ;
                UpdateOrderBook(rs, name, DateTime.UtcNow);
            }
            catch (WebException ex)
            {
                this._exchange.SendLogMessage(ex.Status.ToString());
            }
        }

        public void UpdateOrderBook(string resp, string pair, DateTime curTime)
        {
        }

        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
        }

        /// <summary>
        /// Returns "0" once the exchange has taken the order. It returns an empty string when the
        /// pair is missing or malformed, or when the submission fails or gets no answer; that
        /// failure is logged as an error.
        /// </summary>
        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            var cryptoProxy = CryptoProxyBuilder();

            string pairCode = _instr;

            if (pairCode == null)
            {
                this._exchange.SendLogMessage(
                    "Sending new order: SecCode not found " + _instr + " " + _exchange.CurrentEx, MessageType.Error);

                return string.Empty;
            }

            // Strips one trailing underscore, so "BTC_USDT_" becomes "BTC_USDT".
            string symbol = Regex.Replace(pairCode, "_$", "");
            string type = trade.Side == Side.Buy ? "BUY" : "SELL";
            string price = trade.Price.ToString(CultureInfo.InvariantCulture);
            // The amount is rounded to 8 decimals, so 0.123456789 becomes "0.12345679". Invariant
            // culture makes price and amount always use '.' as the decimal separator.
            string quantity = Math.Round(trade.QtyToOpen, 8).ToString(CultureInfo.InvariantCulture);

            var orderRequest = new OrderRequestCryptopia();

            orderRequest.Market = symbol;
            orderRequest.Type = type;
            orderRequest.Rate = price;
            orderRequest.Amount = quantity;
            orderRequest.TradePairId = 0;

            var tmp = symbol.Split('_', '/');

            // Without an underscore or slash, ToSymbol below would index past the split result, so such
            // pairs return early.
            if (tmp.Length < 2)
                return string.Empty;

            // Normalizes to underscore form and then to slash form for log text: "BTC_USDT" and
            // "BTC/USDT" both give "BTC/USDT".
            var pair = ToSymbol(symbol.Replace('/', '_'));

            try
            {
                ResponseApi<CancelOrderModelCryptopia>  ordResult = cryptoProxy.Cryptopia_PostSubmitTrade(orderRequest);
                this._exchange.SendLogMessage($"ordResult: {ordResult}", MessageType.Warning);

                // Only non-stop trades take the exchange's OrderId as their TransactionId. Stop
                // trades keep their existing id, and it is logged instead.
                if (!trade.IsStop)
                {
                    this._exchange.SendLogMessage(
                           $"trade.TransactionId не обновлён.", MessageType.Warning);
                    trade.TransactionId = ordResult.Data.OrderId;
                }
                else
                    this._exchange.SendLogMessage(
                        $"Стоп не записан: {pair}_{trade.Side}, Id транзакции: {trade.TransactionId}.",
                        MessageType.Warning);

                // This log reads ordResult.Data. If the response or its Data is null, the catch
                // below logs the failure and returns an empty string.
                this._exchange.SendLogMessage(
                        $"Тип: {trade.Type}, Размещена лимитная заявка с номером {ordResult.Data.OrderId} на бирже: {pair}_{trade.Side}, Цена: {trade.Price}, Id транзакции: {trade.TransactionId}.",
                        MessageType.Warning);
              
            }
            catch (Exception e)
            {
                this._exchange.SendLogMessage(
                    $"Sending new order: {e.Message}", MessageType.Error);
                return string.Empty;
            }

            return "0";
        }
        
        /// <summary>
        /// Cancels the order whose exchange id is trade.TransactionId. The intent is logged before
        /// the request is sent. Neither a null response nor an exception is rethrown; both are only
        /// logged as errors.
        /// </summary>
        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            var cryptoProxy = CryptoProxyBuilder();
            try
            {
                this._exchange.SendLogMessage(
                    $"Тип: {trade.Type}, Отмена ордера по заявке с номером {trade.TransactionId} на бирже: {trade.SecCode}_{trade.Side}, Цена: {trade.Price.ToString(CultureInfo.InvariantCulture)}, Id транзакции: {trade.TransactionId}.",
                    MessageType.Warning);

                ResponseApi<CancelOrderModelCryptopia> ordResult = cryptoProxy.Cryptopia_PostCancelTrade(trade.TransactionId);

                // A null response is reported as incomplete and ends the method. A non-null
                // response is not inspected any further.
                if (ordResult == null)
                {
                    this._exchange.SendLogMessage($"Ответ пришел не полный! cancelresult: {ordResult}", MessageType.Error);
                    return;
                }

            }
            catch (Exception e)
            {
                this._exchange.SendLogMessage(
                    $"Недостаточно данных для метода Cryptopia_PostCancelTrade: {e.Message}.", MessageType.Error);
            }
        }
        
        /// <summary>
        /// Returns a new empty list on every call; no request is made.
        /// </summary>
        public List<TableClass.Orders> GetCancelOrders(string key, string secret, int limit)
        {
            return new List<TableClass.Orders>();
        }

        public List<TableClass.Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            return new List<TableClass.Orders>();
        }

        public List<Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
            return new List<Deal>();
        }

        /// <summary>
        /// Returns a new empty list on every call; no request is made.
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            return new List<SecPosition>();
        }

        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return new WithdrawExmoModel();
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
        }

        public override void DoSign(ref HttpWebRequest request, ref string parameters, string endpoint, string pubKey, string secKey)
        {
        }

        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {
        }
    }
}
