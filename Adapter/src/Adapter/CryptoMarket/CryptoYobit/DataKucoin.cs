/*
 * Connects the platform to a crypto exchange's v1 REST API through two request paths: the static
 * GET, which makes plain unsigned calls for public market data, and SendRequest, which can add
 * HMAC-signed key headers for account calls. Public responses are parsed into securities, single
 * ticks and order books, and pushed out through the NewTicksEvent and NewMarketDepthEvent
 * handlers, while caught exceptions go to SendNewLogEvent. The history list in dba is shared
 * state: GetTickers fills it, and UpdateSecuritiesInfo and UpdateTick look entries up in it, so it
 * must be assigned through DataLoadHisrotyTicks before any of them runs. Every private call passes
 * its raw response through Result, which sets Error and returns either the data node or null.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table;
using static Adapter.EventHolder.EventsHolder;

using BelbeNor.Table.TableClass;
using Security = BelbeNor.Table.TableClass.Security;

#endregion

namespace Adapter.CryptoMarket.CryptoYobit
{
    /// <summary>
    /// Adapter for the Kucoin public REST endpoints. It registers spot pairs, turns the last tick
    /// and the order book into platform events, and tracks the clock offset to the exchange in
    /// _difTime. The signed v1 requests place and cancel orders and read active orders, deals and
    /// balances, and withdraw.
    /// </summary>
    public class DataKucoin : RequestCryptoAsync
    {
        /// <summary>
        /// Exchange settings object; its UrlApi is the base address for every request built here.
        /// </summary>
        private readonly KucoinClass _exchange;
        /// <summary>
        /// Class code stamped on every history entry, order and deal this adapter creates.
        /// </summary>
        private readonly string _classCode;
        /// <summary>
        /// Per-security history entries. This class only adds to and searches this list and never
        /// creates it, so the caller must assign it first.
        /// </summary>
        private List<LoadHisrotyTick> dba;
        private double nonce;

        /// <summary>
        /// Clock-offset samples in seconds from GetServerTime. In this file entries are only added,
        /// so the average covers every sample taken since construction.
        /// </summary>
        private readonly List<double> _difTimeList;
        /// <summary>
        /// Exchange clock minus local UTC, in seconds. GetOrderBook adds it to the local time, and
        /// UpdateTick subtracts it.
        /// </summary>
        public double _difTime;
        private int Deep;
        private static long _nounce;
        /// <summary>
        /// Millisecond timestamp of the last tick that UpdateTick parsed.
        /// </summary>
        private double _prevNounce;

        #region Базовый класс

        /// <summary>
        /// Get Set.
        /// </summary>
        public List<LoadHisrotyTick> DataLoadHisrotyTicks
        {
            get { return dba; }
            set { dba = value; }
        }

        /// <summary>
        /// Адрес API биржи (из настроек коннектора)
        /// </summary>
        public string Url => _exchange.UrlApi;

        /// <summary>
        /// Starts the offset at zero, so times count as plain local UTC until GetServerTime has
        /// taken a sample. It does not create the history list.
        /// </summary>
        public DataKucoin(KucoinClass exchange)
        {
            _exchange = exchange;
            _classCode = "KUCOIN";
            nonce = GetCurrentUnixTimestampMillis();
            _difTimeList = new List<double>();
            _difTime = 0;
        }

        #endregion

        #region Запросы Public

        /// <summary>
        /// Получаем список тикеров из Кукоина через AP, добавляем бумаги в таблицу
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            try
            {
                var url = Url + "/v1/market/open/symbols";

                // An empty second argument means GET adds no query string.
                var data = GET(url, "");
                var get_symbols = JsonConvert.DeserializeObject<Symbols>(data);
                // A response counts as valid only when the success flag is set and the code is
                // "200000". Otherwise, and on any exception, the method returns an empty list.
                if (get_symbols.success && get_symbols.code == "200000")
                {
                    var list_symbol = new List<ISecurity>();

                    foreach (var symbol in get_symbols.data)
                    {
                        // The exchange symbol is used as both the code and the name of the
                        // security.
                        var sec = new Security(_exchange, symbol.symbol, symbol.symbol);
                        sec.Board = Board.Spot;

                        sec.Bid = symbol.buy;
                        sec.Offer = symbol.sell;
                        sec.MinStep = symbol.feeRate;

                        sec.PriceStep = (decimal) symbol.lastDealPrice;


                        // Each new history entry starts switched off, on one-minute M1 candles,
                        // with a fixed Save_load start. The serialize and deserialize round trip
                        // yields a fresh instance.
                        var jsonText =
                            JsonConvert.SerializeObject(
                                new LoadHisrotyTick
                                {
                                    Status = "Off",
                                    CodeClass = _classCode,
                                    NameSecurity = symbol.coinTypePair,
                                    Interval = 1,
                                    Period = "M1",
                                    Save_load = new DateTime(2018, 1, 1, 0, 0, 0),
                                    ProgressLoad = "50/50"
                                }, Formatting.Indented);
                        var t1 = new LoadHisrotyTick();
                        t1 = JsonConvert.DeserializeObject<LoadHisrotyTick>(jsonText);
                        // Entries are keyed by coinTypePair, so a pair seen in an earlier call
                        // keeps its existing entry and progress. Its security is still returned
                        // each time.
                        if (dba.All(i => i.NameSecurity != t1.NameSecurity))
                        {
                            dba.Add(t1);
                        }

                        list_symbol.Add(sec);
                    }

                    return list_symbol;
                }
            }
            catch (Exception exception)
            {
                SendNewLogEvent?.Invoke(exception.ToString(), Logging.StatusMessage.Error);
            }

            return new List<ISecurity>();
        }

        /// <summary>
        /// Обновление параметров инструмента: ценовый шаг, округление и прочее
        /// </summary>
        /// <param name="pair"></param>
        /// <param name="useProxy"></param>
        public void UpdateSecuritiesInfo(LoadHisrotyTick pair, bool useProxy)
        {
            string url = Url + "/v1/market/open/symbols?symbol=" + pair;

            var resp =
                GET(url, "");
            var get_symbols = JsonConvert.DeserializeObject<Symbols>(resp);
            // There is no try block here, so parse errors and HTTP failures propagate to the
            // caller.
            if (get_symbols.success && get_symbols.code == "200000")
            {
                foreach (var a in get_symbols.data)
                {
                    // Only the response item whose symbol equals the entry's NameSecurity is
                    // applied.
                    if (pair.NameSecurity == a.symbol)
                    {
                        // Find expects an entry with that name in DataLoadHisrotyTicks; if there
                        // is none, a NullReferenceException reaches the caller.
                        DataLoadHisrotyTicks.Find(o => o.NameSecurity == pair.NameSecurity).multipl =
                            a.priceIncrement;
                    }
                }
            }
        }

        /// <summary>
        /// Обновление параметров инструмента: ценовый шаг, округление и прочее (manual)
        /// </summary>
        /// <param name="resp"></param>
        public void UpdateSecuritiesInfoM(string resp)
        {
        }
        /// <summary>
        /// Time check
        /// </summary>
        public void GetServerTime()
        {
            var url = Url + "/v1/open/currencies";

            var resp =
                GET(url, "");
            var s = JsonConvert.DeserializeObject<ExmoInfo>(resp);
            // One sample is server time minus local UTC in seconds. For example, a server time of
            // 12:00:05 against a local 12:00:02 gives +3.
            var difTime = (UnixTimeStampToDateTime(s.server_time) - DateTime.UtcNow).TotalSeconds;
            _difTimeList.Add(difTime);
            // The offset becomes the larger of the running average and its current value. With
            // samples {2, 4} the average is 3, so an offset of 2 becomes 3, and a later average of
            // 2.5 leaves it at 3.
            _difTime = _difTimeList.Average() > _difTime ? _difTimeList.Average() : _difTime;
        }

        /// <summary>
        /// Reports true whatever the offset is.
        /// </summary>
        public bool CheckDifTime()
        {

            return true;
        }

        public void SetTime(DateTime date)
        {
            //No method to change time.
        }

        /// <summary>
        /// Получаем по каждой вставленной бумаге тики для построения свечей. Кукоин отдает всего 10 тиков. 
        /// </summary>
        /// <param name="pair"></param>
        /// <param name="deep"></param>
        /// <param name="useProxy"></param>
        public void GetTiks(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            // A name such as "ETH_BTC" is split and then rejoined with a dash as "ETH-BTC". A name
            // without an underscore fails on the index inside the try, and that error is logged.
            var firstName = pair.NameSecurity.Split('_');

            try
            {
                string url = Url + "/v1/open/tick?symbol=" + firstName[0] + "-" + firstName[1];
                // The response goes to UpdateTick, the same parser that Update uses for both tick
                // request types.
                UpdateTick(GET(url, ""), pair);
            }
            catch (Exception exception)
            {
                SendNewLogEvent?.Invoke(exception.ToString(), Logging.StatusMessage.Error);
            }
        }

        private void UpdateTick(string res, LoadHisrotyTick pair)
        {
            try
            {
                var symbol = JsonConvert.DeserializeObject<Symbol>(res);

                // An unset Save_load, DateTime.MinValue, is replaced with the same fixed start
                // date that GetTickers uses.
                var datetime = pair.Save_load == new DateTime(1, 1, 1, 0, 0, 0)
                    ? new DateTime(2018, 1, 1, 0, 0, 0)
                    : pair.Save_load;
                // This is the gap in minutes from the saved time to exchange-adjusted now plus 100
                // seconds. With _difTime 0 and Save_load 10 minutes ago, the gap is about 11.7, so
                // a tick is built. With Save_load 40 minutes ago it is about 41.7, so nothing is
                // built and Save_load stays unchanged.
                var diff = (DateTime.UtcNow.AddSeconds(-Convert.ToDouble(_difTime) + 100) - datetime).TotalMinutes;

                if (diff < 30)
                {
                    var spisokTikov = new List<ITick>();
                    var tik = new Tick
                    {
                        Time = UnixTimeStampToDateTime(symbol.data.datetime / 1000.0),
                        Price = Convert.ToDecimal(symbol.data.lastDealPrice),
                        SecurityName = pair.NameSecurity,
                        Volume = Convert.ToDecimal(symbol.data.vol, CultureInfo.InvariantCulture),
                        Period = pair.HistoryType,
                        Interval = pair.Interval
                    };
                    // Save_load moves to the tick time before the event check, but the check below
                    // still compares against the earlier value captured in datetime. A missing
                    // entry throws here and is logged by the catch.
                    DataLoadHisrotyTicks.Find(o => o.NameSecurity == pair.NameSecurity).Save_load = tik.Time;
                    spisokTikov.Add(tik);
                    // Milliseconds are divided down to whole seconds. The event fires only when
                    // the tick is more than one minute past the previous Save_load. A previous
                    // value of 12:00:00 and a tick at 12:01:30 give 90 s > 60, so the event is
                    // raised.
                    if (symbol.data.datetime / 1000 > datetime.AddMinutes(1).ToUnixTimeSeconds())
                        NewTicksEvent?.Invoke(spisokTikov);
                }

                // This is recorded even when the tick is outside the window and skipped.
                _prevNounce = symbol.data.datetime;
            }
            catch (Exception e)
            {
                SendNewLogEvent?.Invoke(e.ToString(), Logging.StatusMessage.Error);
            }
        }

        /// <summary>
        /// Получаем данные по стакану 
        /// </summary>
        /// <param name="pair"></param>
        /// <param name="deep"></param>
        /// <param name="useProxy"></param>
        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            var firstName = pair.NameSecurity.Split('_');

            try
            {
                string url = Url + "/v1/open/orders?symbol=" + firstName[0] + "-" +
                             firstName[1];
                var resp =
                    GET(url, "");
                // The book is stamped after the response arrives, shifted by the measured exchange
                // offset.
                var curTime = DateTime.UtcNow;
                // The name is rebuilt from only the first two parts, so "A_B_C" is reported as
                // "A_B".
                UpdateOrderBook(resp, firstName[0] + "_" + firstName[1],
                    curTime.AddSeconds(_difTime));
            }
            catch (Exception exception)
            {
                SendNewLogEvent?.Invoke(exception.ToString(), Logging.StatusMessage.Error);
            }
        }

        public void UpdateOrderBook(string resp, string pair, DateTime curTime)
        {
            var glass = new MarketDepth {SecutityName = pair};
            var ob = JsonConvert.DeserializeObject<OrderBooks>(resp);
            // A default curTime falls back to the local UTC clock.
            glass.Time = curTime == default(DateTime) ? DateTime.UtcNow : curTime;

            if (ob.success && ob.code == "200000")
            {
                // Each level arrives as a [price, amount] list. For asks, the price fills Price
                // and Ask and the amount goes into Bid; bids below mirror this, with the amount in
                // Ask.
                foreach (var ask in ob.data.SELL)
                {
                    glass.Asks.Add(new MarketDepthLevel()
                    {
                        Ask = Convert.ToDecimal(ask[0]),
                        Price = Convert.ToDecimal(ask[0]),
                        Bid = Convert.ToDecimal(ask[1])
                    });
                }

                foreach (var bid in ob.data.BUY)
                {
                    glass.Bids.Add(new MarketDepthLevel()
                    {
                        Bid = Convert.ToDecimal(bid[0]),
                        Price = Convert.ToDecimal(bid[0]),
                        Ask = Convert.ToDecimal(bid[1])
                    });
                }

                // The event is raised only for a valid response. Otherwise nothing is raised and
                // nothing is logged.
                NewMarketDepthEvent?.Invoke(glass);
            }
        }

        /// <summary>
        /// Получение исторических данных. Используется для построения свеч
        /// </summary>
        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
        }

        #endregion

        #region Запросы Private

        /// <summary>
        /// Ответ приватного запроса: data при успехе, иначе null и текст ошибки в Error
        /// </summary>
        private JToken Result(string resp)
        {
            // A null or empty response skips parsing and sets a fixed error text. Non-JSON text
            // makes JObject.Parse throw, and that exception reaches the caller. If success is
            // true, Error is cleared and data is returned. If success is false, Error takes msg,
            // or the raw response when msg is missing, and null is returned.
            var json = string.IsNullOrEmpty(resp) ? null : JObject.Parse(resp);
            Error = json == null ? "Нет ответа от Kucoin" : (bool?)json["success"] == true ? null : (string)json["msg"] ?? resp;
            return Error == null ? json["data"] : null;
        }

        /// <summary>
        /// Uses invariant formatting, so 0.5 is always sent as "0.5" and never as "0,5" on a
        /// comma-decimal culture.
        /// </summary>
        private static string Text(double value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Создаем новую заявку
        /// </summary>
        /// <param name="trade"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            // Account and ClientCode are used as the public key and the secret for signing. An
            // Operation of 'B' sends BUY, and any other value sends SELL.
            var data = Result(SendRequest(EnumApiMethod.POST, "/v1/order", new NameValueCollection
            {
                { "symbol", param.Symbol }, { "type", param.Operation == 'B' ? "BUY" : "SELL" },
                { "price", Text(param.Price) }, { "amount", Text(param.Quantity) }
            }, true, param.Account, param.ClientCode));
            // Returns the orderOid of the new order, or null when Result has failed and set Error.
            return (string)data?["orderOid"];
        }

        /// <summary>
        /// Отменяем заявку
        /// </summary>
        /// <param name="trade"></param>
        /// <param name="param"></param>
        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            // The returned data is discarded, so callers learn the outcome only through Error.
            Result(SendRequest(EnumApiMethod.POST, "/v1/cancel-order", new NameValueCollection
            {
                { "symbol", param.Symbol }, { "orderOid", param.OrderNumberForKill }, { "type", param.Operation == 'B' ? "BUY" : "SELL" }
            }, true, param.Account, param.ClientCode));
        }

        /// <summary>
        /// Получение отмененных заявок. 
        /// </summary>
        /// <returns>Возвращаем список отмененных заявок</returns>
        public List<Orders> GetCancelOrders(string key, string secret, int limit)
        {
            // Returns a new empty list whatever the arguments are.
            return new List<Orders>();
        }

        /// <summary>
        /// Активные заявки счета по паре (null - ошибка)
        /// </summary>
        public List<Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            var data = Result(SendRequest(EnumApiMethod.GET, "/v1/order/active", new NameValueCollection { { "symbol", symbol } }, true, key, secret));
            // Returns null when Result has failed. Quantity is the pending amount plus the dealt
            // amount, and Balance is the pending amount alone: pending 2 and dealt 3 give Quantity
            // 5 and Balance 2. createdAt is in milliseconds.
            return data?.Select(o => new Orders
            {
                Number = (string)o["oid"], Account = key, ClientCode = secret, ClassCode = _classCode, Symbol = symbol,
                Operation = (string)o["type"] == "BUY" ? Config.ConfigTermins.Buy : Config.ConfigTermins.Sell, Price = (double)o["price"],
                Quantity = (double)o["pendingAmount"] + (double)o["dealAmount"], Balance = (double)o["pendingAmount"],
                Status = Config.ConfigTermins.Active, Time = UnixTimeStampToDateTime((long)o["createdAt"] / 1000.0)
            }).ToList();
        }

        /// <summary>
        /// Сделки счета по паре (null - ошибка)
        /// </summary>
        public List<Deal> GetUserDeals(string key, string secret,
            string symbols, int limit)
        {
            var data = Result(SendRequest(EnumApiMethod.GET, "/v1/order/dealt",
                new NameValueCollection { { "symbol", symbols }, { "limit", limit.ToString() } }, true, key, secret));
            // Trades sit under data.datas. Volume is price times amount, so 0.5 × 4 gives 2. A
            // direction of "BUY" maps to Buy, and anything else maps to Sell.
            return data?["datas"].Select(d => new Deal
            {
                NumberTrade = (string)d["oid"], Order = (string)d["orderOid"], Account = key, ClientCode = secret, ClassCode = _classCode,
                Symbol = symbols, Operation = (string)d["direction"] == "BUY" ? Config.ConfigTermins.Buy : Config.ConfigTermins.Sell, Price = (double)d["dealPrice"],
                Quantity = (double)d["amount"], Volume = (double)d["dealPrice"] * (double)d["amount"],
                DateTrade = UnixTimeStampToDateTime((long)d["createdAt"] / 1000.0)
            }).ToList();
        }

        /// <summary>
        /// Остатки счета по валютам (null - ошибка)
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            // No parameters are passed, so parms stays null and the signed string carries no query
            // part.
            var data = Result(SendRequest(EnumApiMethod.GET, "/v1/account/balances", null, true, pubKey, secKey));
            // Builds one position per coin entry, stamped with local time rather than UTC.
            return data?.Select(b => new SecPosition
            {
                Symbol = (string)b["coinType"], NameSymbol = "Kucoin", Account = pubKey, ClientCode = secKey,
                Balance = (double)b["balance"], LastTimeUpdate = DateTime.Now
            }).ToList();
        }
        #endregion

        #region Запросы - Util

        public static string GET(string Url, string Data)
        {
            // Sets TLS 1.2 on the process-wide ServicePointManager on every call, which also
            // affects other connections in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // "?" and Data are appended only when Data is non-empty; a null Data throws. An error
            // HTTP status makes GetResponse throw a WebException, which reaches the caller.
            HttpWebRequest req = (HttpWebRequest) WebRequest.Create(Url + (Data.Length > 0 ? "?" + Data : ""));
            req.Method = "GET";
            using (StreamReader sr = new StreamReader(req.GetResponse().GetResponseStream()))
                return sr.ReadToEnd().Trim();
        }


        /// <summary>
        /// Dispatches a response fetched elsewhere according to its request type. Only the order
        /// book uses curTime, and types that match no case are ignored.
        /// </summary>
        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {
            switch (typeRequest)
            {
                // Получение тиков, DataLoadHisrotyTicks.
                case "GetLastTick":
                    // Both tick request types share UpdateTick, which catches and logs its own
                    // errors.
                    UpdateTick(result, history);
                    break;
                case "GetHistoryTick":
                    UpdateTick(result, history);
                    break;
                // Получение стакана, DataOrderbooks.
                case "GetOrderBook":
                {
                    // NameSecurity is used unchanged here, whereas GetOrderBook rebuilds the name
                    // from its first two parts.
                    string pair = history.NameSecurity;
                    try
                    {
                        UpdateOrderBook(result, pair, curTime);
                    }
                    catch (Exception e)
                    {
                        SendNewLogEvent?.Invoke(e.ToString(), Logging.StatusMessage.Error);
                    }

                    break;
                }

                #region GetListSymbol

                // Обновление информациицинструмента
                case "GetListSymbol":
                {
                    // A symbol-list response is accepted and does nothing.
                    break;
                }
                    #endregion
            }
        }

        #endregion

        #region Testing

        /// <summary>
        /// Make request for signature
        /// </summary>
        /// <param name="httpMethod"></param>
        /// <param name="endpoint"></param>
        /// <param name="values"></param>
        /// <param name="needAuth"></param>
        /// <param name="pubKey"></param>
        /// <param name="secKey"></param>
        /// <returns></returns>
        public string SendRequest(EnumApiMethod httpMethod, string endpoint, NameValueCollection values = null,
            bool needAuth = false, string pubKey = "", string secKey = "")
        {
            string parms = null;
            if (values != null)
            {
                // Only the values are URL-encoded. For example, {symbol=ETH-BTC, limit=10} becomes
                // "symbol=ETH-BTC&limit=10".
                parms = string.Join("&",
                    values.AllKeys.Select(a => a + "=" + HttpUtility.UrlEncode(values[a])));
            }

            // Each call creates and disposes its own client, so headers added to
            // DefaultRequestHeaders apply to this request only.
            using (HttpClient httpClient = new HttpClient())
            {
                if (needAuth)
                {
                    string message = string.Empty;
                    // For GET the query string is part of the signed text; for POST the body is
                    // not signed.
                    if (httpMethod == EnumApiMethod.GET && !string.IsNullOrWhiteSpace(parms))
                        message += string.Format("?{0}", parms);

                    httpClient.DefaultRequestHeaders.Add("KC-API-KEY", pubKey);
                    // The timestamp is in whole seconds, derived from milliseconds.
                    var now = GetCurrentUnixTimestampMillis() / 1000;
                    // For example, time 1000, GET, "/v1/order/active" and "?symbol=X" are joined
                    // into "1000GET/v1/order/active?symbol=X".
                    var stringToSign = string.Concat(now, httpMethod.ToString().ToUpper(), endpoint, message);
                    // The secret's ASCII bytes are the HMAC key. The hash is then turned into
                    // lowercase hex, and the header carries the Base64 of that hex text.
                    var signature = ComputeHash(stringToSign, Encoding.ASCII.GetBytes(secKey));
                    var hash = ByteArrayToString(signature);
                    httpClient.DefaultRequestHeaders.Add("KC-API-SIGNATURE",
                        Convert.ToBase64String(Encoding.UTF8.GetBytes(hash)));
                    httpClient.DefaultRequestHeaders.Add("KC-API-TIMESTAMP", now.ToString());
                    // A new random number is sent for each request; it does not depend on the
                    // nonce fields.
                    httpClient.DefaultRequestHeaders.Add("KC-API-NONCE", new Random().Next().ToString());
                }

                HttpResponseMessage response = null;

                var completeUrl = Url + endpoint;
                
                switch (httpMethod)
                {
                    case EnumApiMethod.GET:
                        // The '?' is always appended, even when there are no parameters. A signed
                        // request goes with its headers.
                        response = needAuth ? httpClient.GetAsync($"{completeUrl}?{parms}").Result : ApiGetRequest($"{completeUrl}?{parms}");
                        break;
                    
                    case EnumApiMethod.POST:
                        // Sends parms as the body with the application/json content type. The call
                        // runs on the thread pool and the caller blocks until it completes.
                        Task.Run(async () =>
                        {
                            response = await httpClient.PostAsync(completeUrl,
                                    new StringContent(parms, Encoding.UTF8, StandartAppContentType))
                                .ConfigureAwait(false);
                        }).Wait();
                        break;
                    
                    case EnumApiMethod.DELETE:
                        // DELETE goes through ApiDeleteRequest's own client, which carries none of
                        // the headers added above.
                        response = ApiDeleteRequest(completeUrl, parms);
                        break;
                }
                // The body is read whatever the HTTP status is, so an error response is returned
                // as text for Result to inspect.
                var res = string.Empty;

                Task.Run(async () =>
                {
                    res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }).Wait();

                return res;
            }
        }

        /// <summary>
        /// Adds key, signature and timestamp headers to an existing WebRequest. Only seconds,
        /// method and endpoint are signed, with no parameters. The signature is hex HMAC text keyed
        /// with the UTF-8 secret, and the header carries its Base64. No nonce header is added.
        /// </summary>
        public void DoSign(WebRequest wr, string parameters, string endpoint, string pubKey,
            string secKey)
        {
            string method = wr.Method;
            long timestamp = GetCurrentUnixTimestampMillis() / 1000;

            string preparedStr = string.Concat(timestamp, method, endpoint);
            string sign = GenerateV2Signature(secKey, preparedStr);
            wr.Headers.Add("KC-API-KEY", pubKey);
            wr.Headers.Add("KC-API-SIGNATURE", Convert.ToBase64String(Encoding.ASCII.GetBytes(sign)));
            wr.Headers.Add("KC-API-TIMESTAMP", timestamp.ToString());
        }

        /// <summary>
        /// Content type declared on every POST body built by SendRequest.
        /// </summary>
        private const string StandartAppContentType = "application/json";

        /// <summary>
        /// The caller chooses the key encoding: SendRequest uses ASCII and GenerateV2Signature uses
        /// UTF-8, which give the same bytes for an ASCII secret.
        /// </summary>
        private static byte[] ComputeHash(string message, byte[] key)
        {
            return Utils.CreateHMACSHA256(key, Encoding.UTF8.GetBytes(message));
        }

        private static string GenerateV2Signature(string secKey, string message)
        {
            return ByteArrayToString(ComputeHash(message, Encoding.UTF8.GetBytes(secKey)));
        }

        /// <summary>
        /// Blocks on .Result and disposes the client once the response object is returned.
        /// </summary>
        private static HttpResponseMessage ApiGetRequest(string url)
        {
            using (var client = new HttpClient())
                return client.GetAsync(url).Result;
        }

        private static HttpResponseMessage ApiDeleteRequest(string url, string parms)
        {
            // The query is appended only when parms is non-empty.
            using (var client = new HttpClient())
                return client.DeleteAsync(string.IsNullOrEmpty(parms) ? url : url + "?" + parms).Result;
        }

        public static string ByteArrayToString(byte[] ba)
        {
            // Writes two lowercase hex digits per byte, so {0x0A, 0xFF} becomes "0aff". The
            // capacity is preset to twice the byte count.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        #endregion

        /// <summary>
        /// Вывод средств на адрес (AdressName - тег получателя)
        /// </summary>
        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // The amount is formatted with the invariant culture, so the decimal separator is
            // always a dot.
            var values = new NameValueCollection
            {
                { "coin", withdrawModel.AssetCoin }, { "amount", withdrawModel.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "address", withdrawModel.Adress }
            };
            // The memo tag is sent only when AdressName is set.
            if (!string.IsNullOrEmpty(withdrawModel.AdressName))
                values.Add("memo", withdrawModel.AdressName);
            // The coin appears both in the path and in the form values.
            Result(SendRequest(EnumApiMethod.POST, "/v1/account/" + withdrawModel.AssetCoin + "/withdraw/apply", values, true,
                withdrawModel.PubKey, withdrawModel.SecKey));
            // result is true exactly when Result cleared Error; error carries the failure text
            // otherwise.
            return new WithdrawExmoModel { result = Error == null, error = Error };
        }
        
        /// <summary>
        /// Адрес кошелька счета для валюты вывода
        /// </summary>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            // On failure Adress is left unchanged, and the caller must check Error to tell the
            // cases apart.
            var data = Result(SendRequest(EnumApiMethod.GET, "/v1/account/" + withdrawModel.AssetCoin + "/wallet/address", null, true,
                withdrawModel.PubKey, withdrawModel.SecKey));
            if (data != null)
                withdrawModel.Adress = (string)data["address"];
        }

        public class Pair
        {
            public int decimal_places { get; set; }
            public double min_price { get; set; }
            public double max_price { get; set; }
            public double min_amount { get; set; }
            public int hidden { get; set; }
            public double fee { get; set; }
        }

        /// <summary>
        /// GetServerTime reads only server_time, which it treats as Unix seconds.
        /// </summary>
        public class ExmoInfo
        {
            public long server_time { get; set; }
            public object pairs { get; set; }
        }

        public class Ticker
        {
            public double high { get; set; }
            public double low { get; set; }
            public double avg { get; set; }
            public double vol { get; set; }
            public double vol_cur { get; set; }
            public double last { get; set; }
            public double buy { get; set; }
            public double sell { get; set; }
            public string updated { get; set; }
        }

        public class Trades
        {
            public string type { get; set; }
            public double price { get; set; }
            public double amount { get; set; }
            public long tid { get; set; }
            public string timestamp { get; set; }
        }

        #region Symbol with ticker

        /// <summary>
        /// Envelope of the single-tick response. UpdateTick reads data without checking success or
        /// code.
        /// </summary>
        public class Symbol
        {
            public bool success { get; set; }
            public string code { get; set; }
            public string msg { get; set; }
            public long timestamp { get; set; }
            public Data data { get; set; }
        }


        /// <summary>
        /// Shared by the symbol-list items and the tick response. datetime is in milliseconds, and
        /// vol is a string that UpdateTick parses with the invariant culture.
        /// </summary>
        public class Data
        {
            public string coinType { get; set; }
            public bool trading { get; set; }
            public double lastDealPrice { get; set; }
            public double buy { get; set; }
            public double sell { get; set; }
            public string coinTypePair { get; set; }
            public string symbol { get; set; }
            public double priceIncrement { get; set; }
            public long sort { get; set; }
            public double feeRate { get; set; }
            public long volValue { get; set; }
            public long high { get; set; }
            public long datetime { get; set; }
            public string vol { get; set; }
            public long low { get; set; }
            public double changeRate { get; set; }
        }

        #endregion

        #region ListSymbol

        /// <summary>
        /// Envelope read by GetTickers and UpdateSecuritiesInfo, which accept it only with success
        /// set and code "200000".
        /// </summary>
        public class Symbols
        {
            public bool success { get; set; }
            public string code { get; set; }
            public string msg { get; set; }
            public long timestamp { get; set; }
            public List<Data> data { get; set; }
        }
        #endregion

        #region Orderbook

        public class OrderBooks
        {
            public bool success { get; set; }
            public string code { get; set; }
            public string msg { get; set; }

            public string timestamp { get; set; }

            public DataOB data { get; set; }
        }

        /// <summary>
        /// SELL and BUY hold levels as untyped lists: element 0 is the price and element 1 is the
        /// amount, both converted to decimal in UpdateOrderBook.
        /// </summary>
        public class DataOB
        {
            public string _comment { get; set; }
            public List<List<object>> SELL { get; set; }
            public List<List<object>> BUY { get; set; }
        }
        #endregion
    }
}
