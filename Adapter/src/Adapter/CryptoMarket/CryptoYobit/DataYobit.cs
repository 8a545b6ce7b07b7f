/*
 * Connects to the Yobit exchange over HTTP. Public GET calls load the pair list and server time
 * from the info URL, and quotes for those pairs from the ticker URL. Private calls post a form
 * body with a rising nonce, sign it with HMAC-SHA512 and map the JSON result into orders, deals,
 * balances or a success flag. GetTickers refreshes the pair list first so the ticker URL names
 * current pairs. All instances share one static nonce counter under a lock, and a failed private
 * call leaves its message in Error and returns null.
 */
namespace Adapter.CryptoMarket.CryptoYobit
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Windows.Forms;
    using Adapter.Model;
    using Adapter.Model.CryptoProxy;
    using Newtonsoft.Json.Linq;
    using DralaTec.Model.OrderAndStopOrderModels;
    using BelbeNor.Table;
    using BelbeNor.Table.TableClass;
    using Application = System.Windows.Application;

    public class DataYobit : RequestCryptoAsync
    {
        /// <summary>
        /// Supplies the API URLs, exchange name, settings, demo time shift and logger used by every
        /// method below.
        /// </summary>
        private YobitClass _exchange;
        private string _classCode;
        /// <summary>
        /// Static, so every instance in the process draws from one sequence; it is only read and
        /// incremented inside lock (_lock) in CallMethod.
        /// </summary>
        private static int _nonce = 0;
        private static readonly object _lock = new object();
        List<double> _difTimeList = new List<double>(100);
        /// <summary>
        /// Compared by CheckDifTime against LastServerTime's date and the local clock.
        /// </summary>
        DateTime _lastUpdateDateTime;

        public List<LoadHisrotyTick> DataLoadHisrotyTicks { get; set; } = new List<LoadHisrotyTick>();
        private int Deep = 0;

        /// <summary>
        /// Адрес торгового API биржи (из настроек коннектора)
        /// </summary>
        private string tapi => _exchange.UrlApi + "/tapi/";

        /// <summary>
        /// Пары биржи из справочника пар
        /// </summary>
        private readonly List<string> _pairs = new List<string>();

        /// <summary>
        /// Only stores the exchange object; no request is made until a method is called.
        /// </summary>
        public DataYobit(YobitClass exchange)
        {
            try
            {
                _exchange = exchange;
            }
            catch (Exception error)
            {
            }
        }


        private DateTime _startDate;

        /// <summary>
        /// Последнее время сервера
        /// </summary>
        public DateTime LastServerTime { get; set; }

        /// <summary>
        /// Время сервера отличается от локального не больше чем на минуту
        /// </summary>
        private bool CheckDifDateTime(DateTime time)
        {
            // Example: local 12:01:20 against server 12:00:30 differs by 0.83 min and passes;
            // against 11:59:10 it differs by 2.17 min and fails.
            return Math.Abs((DateTime.Now - time).TotalMinutes) <= 1;
        }

        #region Securities

        /// <summary>
        /// Пары справочника и их котировки (код пары - в верхнем регистре, как его пишет робот)
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            try
            {
                // Re-reads the pair list before building the ticker URL; errors there are logged,
                // not thrown, so the request below still runs with whatever _pairs holds.
                UpdateSecuritiesInfo(null, false);
                // Pairs are joined with hyphens, so pairs a and b give ".../api/3/ticker/a-b"; the
                // reply is an object with one property per pair name.
                var tickers = JObject.Parse(GET(_exchange.UrlApi + "/api/3/ticker/" + string.Join("-", _pairs), ""));
                return tickers.Properties().Select(pair => (ISecurity)new BelbeNor.Table.TableClass.Security
                {
                    // Seccode is upper-cased for the robot, while ShortName keeps the exchange's
                    // own spelling for later requests.
                    Seccode = pair.Name.ToUpper(),
                    ShortName = pair.Name,
                    ClassCode = _exchange.NameExchange,
                    Bid = (double)pair.Value["buy"],
                    Offer = (double)pair.Value["sell"],
                    LastPrice = (double)pair.Value["last"],
                    MaxPrice = (double)pair.Value["high"],
                    MinPrice = (double)pair.Value["low"],
                    TimeLastChange = UnixTimeStampToDateTime((long)pair.Value["updated"]),
                    IsTrade = true,
                    IsCrypto = true
                }).ToList();
            }
            catch (Exception ex)
            {
                // Any failure, including a missing field or bad cast in one pair, discards the
                // whole list and returns null rather than an empty list.
                Debug.WriteLine("GetTickers ERROR:--" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Property names mirror the exchange's per-pair JSON fields; the parsing in this class
        /// reads JObject directly instead.
        /// </summary>
        public class Pair
        {
            public int decimal_places { get; set; }
            public double min_price { get; set; }
            public double max_price { get; set; }
            public double min_amount { get; set; }
            public int hidden { get; set; }
            public double fee { get; set; }
        }

        public class Info
        {
            public string server_time { get; set; }
            public object pairs { get; set; }
        }

        /// <summary>
        /// Does a plain GET on the info URL; on a failed request GET returns the error body or "",
        /// which then fails to parse and is logged in UpdateSecuritiesInfoM.
        /// </summary>
        public void UpdateSecuritiesInfo(string symbols, bool useProxy)
        {
            var resp = GET(_exchange.UrlExchangeInfo, "");
            UpdateSecuritiesInfoM(resp);


        }

        public void UpdateSecuritiesInfoM(string resp)
        {
            try
            {
                var info = JObject.Parse(resp);
                // server_time is in Unix seconds; it is turned into local time because
                // SetServerTime compares it with DateTime.Now.
                SetServerTime(UnixTimeStampToDateTime((long)info["server_time"]).ToLocalTime());
                // Clear and refill run under one lock so no other writer sees the list half
                // rebuilt.
                lock (_pairs)
                {
                    _pairs.Clear();
                    // Only the property names of "pairs" are kept; the per-pair limits and fee are
                    // ignored.
                    _pairs.AddRange(((JObject)info["pairs"]).Properties().Select(p => p.Name));
                }
            }
            catch (Exception error)
            {
                _exchange.Util.OnLogMessage(EtsLogSeverity.Error, "Yobit info: " + error.Message);
            }
        }


        #endregion

        #region Time

        /// <summary>
        /// Chooses LastServerTime: with UseTradeLocalTime the given time is taken (in demo mode
        /// shifted back, e.g. 10:00 minus a 5 min DemoTimeDiff gives 09:55); otherwise it is kept
        /// only if within a minute of the local clock, else the local clock is used.
        /// </summary>
        public void SetServerTime(DateTime time)
        {
            try
            {
                if (_exchange.Settings.UseTradeLocalTime)
                {
                    LastServerTime = _exchange.IsDemo ? time.Add(-_exchange.DemoTimeDiff) : time;
                }
                else if (CheckDifDateTime(time))
                {
                    LastServerTime = time;
                }
                else
                {
                    LastServerTime = DateTime.Now;
                }
            }
            catch (Exception error)
            {
            }
        }

        /// <summary>
        /// True when the date changed or at least 10 s passed since the last update; e.g. last
        /// update 12:00:00 gives false at 12:00:09 and true at 12:00:10 on the same day.
        /// </summary>
        public bool CheckDifTime()
        {
            if (_lastUpdateDateTime.Date != LastServerTime.Date)
                return true;
            if ((DateTime.Now - _lastUpdateDateTime).TotalSeconds >= 10)
                return true;
            return false;
        }
        #endregion


        public void GetTiks(LoadHisrotyTick pair)
        {
            var curTime = DateTime.Now;
            try
            {
            }
            catch (Exception exception)
            {
                _exchange.Util.OnLogMessage(EtsLogSeverity.Error, "Binance.GetNewFutureTradesInfo: " + exception.Message);
            }
        }

        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
        }

        public void UpdateOrderBook(string resp, LoadHisrotyTick pair, DateTime curTime)
        {
        }

        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
            return;
        }




        /// <summary>
        /// Appends "?Data" only when Data is non-empty; the 100000 ms timeout is 100 s.
        /// </summary>
        public static string GET(string Url, string Data)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url + (string.IsNullOrEmpty(Data) ? "" : "?" + Data));

            try
            {
                req.Method = "GET";
                req.Timeout = 100000;
                using (System.IO.StreamReader sr = new System.IO.StreamReader(req.GetResponse().GetResponseStream()))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (System.Net.WebException wex)
            {
                // A WebException with a response (such as an HTTP error status) returns that body
                // so callers can parse the exchange's error; without a response it returns "".
                // Other exception types propagate.
                if (wex.Response == null)
                    return "";
                using (StreamReader r = new StreamReader(wex.Response.GetResponseStream()))
                {
                    return r.ReadToEnd();
                }
            }
        }

        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {

        }



        /// <summary>
        /// Invariant culture keeps '.' as the decimal mark whatever the machine locale, so 0.5 is
        /// sent as "0.5", not "0,5".
        /// </summary>
        private static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Новая заявка (пара - в нижнем регистре); номер заявки, null - ошибка в Error
        /// </summary>
        public string PostOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            // Account and ClientCode serve as the API key and secret; Operation 'B' sends buy, any
            // other value sends sell.
            var result = CallMethod(param.Account, param.ClientCode, "Trade", new Dictionary<string, string>
            {
                { "pair", param.Symbol.ToLower() }, { "type", param.Operation == 'B' ? "buy" : "sell" },
                { "rate", Text(param.Price) }, { "amount", Text(param.Quantity) }
            });
            // order_id comes back as the order number string; null means CallMethod failed and
            // Error holds the reason.
            return result == null ? null : (string)JObject.Parse(result)["order_id"];
        }


        public void OrderCancel(TradesOpen trade, ParamOfTransactionModel param)
        {
            // The result is discarded, so a refused cancel shows only through Error.
            CallMethod(param.Account, param.ClientCode, "CancelOrder", new Dictionary<string, string> { { "order_id", param.OrderNumberForKill } });
        }

        /// <summary>
        /// Активные заявки счета по паре (null - ошибка)
        /// </summary>
        public List<Orders> GetActiveOrders(string key, string secret, string pair)
        {
            var result = CallMethod(key, secret, "ActiveOrders", new Dictionary<string, string> { { "pair", pair.ToLower() } });
            if (result == null) return null;
            // Each property of the result is one order keyed by its id; Balance is filled from the
            // same amount as Quantity.
            List<Orders> list_trades = JObject.Parse(result).Properties().Select(o => new Orders
            {
                Number = o.Name, Account = key, ClientCode = secret, ClassCode = _exchange.NameExchange,
                Symbol = ((string)o.Value["pair"]).ToUpper(), Operation = (string)o.Value["type"] == "buy" ? Config.ConfigTermins.Buy : Config.ConfigTermins.Sell,
                Price = (double)o.Value["rate"], Quantity = (double)o.Value["amount"], Balance = (double)o.Value["amount"],
                Status = Config.ConfigTermins.Active, Time = UnixTimeStampToDateTime((long)o.Value["timestamp_created"])
            }).ToList();
            return list_trades;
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


        /// <summary>
        /// Сделки счета по паре (null - ошибка)
        /// </summary>
        public List<Deal> GetUserDeals(string key, string secret, string pair)
        {
            var result = CallMethod(key, secret, "TradeHistory", new Dictionary<string, string> { { "pair", pair.ToLower() } });
            if (result == null) return null;
            // Each property of the result is one trade keyed by its id, which becomes NumberTrade.
            List<Deal> deals = JObject.Parse(result).Properties().Select(t => new Deal
            {
                NumberTrade = t.Name, Order = (string)t.Value["order_id"], Account = key, ClientCode = secret,
                ClassCode = _exchange.NameExchange, Symbol = ((string)t.Value["pair"]).ToUpper(),
                Operation = (string)t.Value["type"] == "buy" ? Config.ConfigTermins.Buy : Config.ConfigTermins.Sell, Price = (double)t.Value["rate"],
                Quantity = (double)t.Value["amount"], Volume = (double)t.Value["rate"] * (double)t.Value["amount"],
                DateTrade = UnixTimeStampToDateTime((long)t.Value["timestamp"])
            }).ToList();

            return deals;
        }



        /// <summary>
        /// Остатки счета по валютам (null - ошибка)
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey, long recvWindow = 10000)
        {
            var result = CallMethod(pubKey, secKey, "getInfo");
            // "funds" maps currency name to balance; each entry becomes one position with an
            // upper-cased symbol and the local time of the call.
            return result == null ? null : ((JObject)JObject.Parse(result)["funds"]).Properties().Select(f => new SecPosition
            {
                Symbol = f.Name.ToUpper(), NameSymbol = _exchange.NameExchange, Account = pubKey, ClientCode = secKey,
                Balance = (double)f.Value, LastTimeUpdate = DateTime.Now
            }).ToList();
        }


        /// <summary>
        /// Вывод средств на адрес; false - биржа отказала (ее ответ в Error)
        /// </summary>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {

            // True whenever CallMethod returns non-null, which happens only when the reply has
            // success equal to 1.
            return CallMethod(withdrawModel.PubKey, withdrawModel.SecKey, "WithdrawCoinsToAddress", new Dictionary<string, string>
            {
                { "coinName", withdrawModel.AssetCoin.ToLower() }, { "amount", withdrawModel.Amount.ToString(CultureInfo.InvariantCulture) },
                { "address", withdrawModel.Adress }
            }) != null;
        }


        /// <summary>
        /// Метод торгового API: тело method, nonce и параметры, подпись HMAC-SHA512 тела секретным
        /// ключом (заголовки Key и Sign); ответ - return, null - ошибка биржи в Error
        /// </summary>
        private string CallMethod(string pubKey, string secKey, string methodname, Dictionary<string, string> param = null)
        {
            // Increment and read happen together under the lock, so concurrent calls get distinct,
            // increasing nonces starting from 1 in each process run.
            int nonce;
            lock (_lock)
                nonce = ++_nonce;
            // Builds e.g. "method=Trade&nonce=5&pair=x&rate=0.5"; values are URL-encoded, keys are
            // written as given.
            var body = "method=" + methodname + "&nonce=" + nonce +
                       string.Concat((param ?? new Dictionary<string, string>()).Select(p => "&" + p.Key + "=" + HttpUtility.UrlEncode(p.Value)));
            var req = (HttpWebRequest)WebRequest.Create(tapi);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers["Key"] = pubKey;
            // The signature covers the exact UTF-8 bytes written below, so the body must not
            // change between signing and sending.
            req.Headers["Sign"] = Utils.ByteArrayToHexString(Utils.CreateHMACSHA512(Encoding.UTF8.GetBytes(secKey), Encoding.UTF8.GetBytes(body)));
            var bytes = Encoding.UTF8.GetBytes(body);
            try
            {
                using (var stream = req.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
                using (var reader = new StreamReader(req.GetResponse().GetResponseStream()))
                {
                    var answer = JObject.Parse(reader.ReadToEnd());
                    // success equal to 1 clears Error and returns the "return" part as JSON text;
                    // otherwise the exchange's error text is stored and null returned. A reply
                    // that is not JSON or lacks success throws past this method, since only
                    // WebException is caught.
                    Error = (int)answer["success"] == 1 ? null : (string)answer["error"];
                    return Error == null ? answer["return"].ToString() : null;
                }
            }
            catch (WebException ex)
            {
                // HTTP error statuses and network failures land here, leaving the exception
                // message in Error.
                Error = ex.Message;
                return null;
            }
        }

    }


}
