/*
 * Wraps the Poloniex HTTP API for the adapter. Public market data (tickers, trade history, order
 * book) comes through plain GET calls, and account actions (orders, deals, balances) go through
 * signed POST calls. UpdateSecuritiesInfoM creates or refreshes a Securities entry for each pair
 * in the ticker reply. It also records each pair's underscored exchange name in _pairNames, keyed
 * by the joined symbol, so that later order requests can turn the local symbol back into the
 * exchange form. SendRequest builds the form body, signs it with DoSign when authentication is
 * asked for, and retries on web errors using the exchange's Retries and Pause settings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Adapter.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Services;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using SecPosition = BelbeNor.Table.TableClass.SecPosition;

namespace Adapter.CryptoMarket.CryptoPoloniex
{
    public class DataPoloniex : RequestCryptoAsync
    {
        private PoloniexClass _exchange;
        private string _classCode;
        private List<LoadHisrotyTick> _dataLoadHisrotyTicks;
        /// <summary>
        /// Maps a symbol with its underscores removed to the pair name the exchange uses. For
        /// example, "BTCETH" maps to "BTC_ETH". It is filled by UpdateSecuritiesInfoM and read by
        /// PostNewOrder and CancelUserOrder.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _pairNames = new ConcurrentDictionary<string, string>();

        private static long _nounce = DateTime.UtcNow.Ticks;
        private int Deep;
        private List<int> _listPeriod ;

        public List<LoadHisrotyTick> DataLoadHisrotyTicks
        {
            get => _dataLoadHisrotyTicks;
            set => _dataLoadHisrotyTicks = value;
        }
        /// <summary>
        /// Static, so it is one lock shared by every instance in the process. GetUserDeals holds it
        /// while it walks its pairs, so two deal downloads never run at the same time.
        /// </summary>
        public static readonly object LockTransaction = new object();

        private DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public DataPoloniex(PoloniexClass poloniex)
        {
            _exchange = poloniex;
            DataLoadHisrotyTicks = new List<LoadHisrotyTick>();
        }

        /// <summary>
        /// Refreshes the ticker list first and then returns the instrument of every entry in
        /// Tickers. That includes pairs added on earlier calls.
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            List<ISecurity> listSecurities = new List<ISecurity>();
            UpdateSecuritiesInfo(_exchange.UseProxy ?? useProxyDefault);
            listSecurities = Tickers.Select(tick => tick.Instrument).Cast<ISecurity>().ToList();
            return listSecurities;
        }

        /// <summary>
        /// Returns without changes when GET gave null or an empty body, which GET does whenever the
        /// request throws.
        /// </summary>
        public void UpdateSecuritiesInfo(bool useProxy)
        {
            string resp = GET($"https://poloniex.com/public?command=returnTicker");

            if (string.IsNullOrEmpty(resp)) return;

            UpdateSecuritiesInfoM(resp);
        }

        /// <summary>
        /// Each top-level property of the reply is one pair, with the pair name as the key and its
        /// statistics as the value. Children that are not a JProperty are skipped.
        /// </summary>
        private void UpdateSecuritiesInfoM(string resp)
        {
            dynamic json = JsonConvert.DeserializeObject(resp);
            var curTime = DateTime.Now;
            Securities secFound;


            foreach (var dic in json)
            {
                var cur = dic as JProperty;
                if (cur == null) continue;
                var symbol = cur.Name.Replace("_", string.Empty);
                _pairNames[symbol] = cur.Name;

                // Matches on the joined symbol. A pair already known from an earlier call is
                // updated in place rather than added again.
                var tick = Tickers.FirstOrDefault(elem =>
                    elem.Instrument.Name == symbol)?.Instrument as Securities;

                if (tick != null)
                {
                    secFound = tick;
                }
                else
                {
                    secFound = new Securities
                    {
                        Code = symbol,
                        Name = symbol
                    };


                    // A new pair is added to Tickers and initialised before its fields are filled
                    // below. Its step cost is seeded from the last price.
                    BaseTick tickk = new BaseTick(secFound, new PriceStep(),
                        new PriceStepCost {Step = (double) cur.Value["last"], Cost = (double) cur.Value["last"]}, curTime);
                    Tickers.Add(tickk);


                    InitialiseNewSecurity(tickk);
                }


                secFound.UpdateTime = curTime;
                secFound.BestBid = (double) cur.Value["highestBid"];
                secFound.BestAsk = (double) cur.Value["lowestAsk"];
                secFound.LastTrade = (double) cur.Value["last"];
                // Recovers the opening price from the last price and the fractional change. For
                // example, last 110 with percentChange 0.1 gives 110 / 1.1 = 100.
                secFound.Open = (double) cur.Value["last"] / (1 + (double) cur.Value["percentChange"]);
                secFound.Low = (double) cur.Value["low24hr"];
                secFound.Volume = (double) cur.Value["baseVolume"];
                secFound.High = (double) cur.Value["high24hr"];


                // A pair with no trade yet reports a last price of 0. In that case the highest bid
                // is used instead, so later price logic does not see a zero.
                if (secFound.LastTrade == 0)
                {
                    secFound.LastTrade = (double) cur.Value["highestBid"];
                }

            }

        }

        public void GetTiks(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            string resp = GET(
                _exchange.UrlApi +
                $"/public?command=returnTradeHistory&currencyPair={pair.Symbol}&limit={deep}");


            // An empty JSON array means there are no trades, and null means the GET failed. In
            // both cases there is nothing to parse.
            if (resp == "[]") return;
            if (resp == null) return;
            UpdateTick(resp, pair);
        }

        /// <summary>
        /// Walks each trade object in the reply and reads its amount, date, rate and tradeID fields
        /// into locals, one property at a time.
        /// </summary>
        private void UpdateTick(string resp, LoadHisrotyTick pair)
        {

            var tok = (JToken) JsonConvert.DeserializeObject(resp);

            foreach (var jObject in tok)
            {
                decimal volume = 0;
                double price;
                DateTime time;
                long tradeId = 0;
                foreach (dynamic data in jObject)
                {
                    if (data.Name == "amount")
                    {
                        volume = data.Value;
                    }

                    if (data.Name == "date")
                    {
                        time = data.Value;
                    }

                    if (data.Name == "rate")
                    {
                        price = data.Value;
                    }

                    if (data.Name == "tradeID")
                    {
                        tradeId = data.Value;
                    }
                }
            }
         }
        

        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            var curTime = DateTime.Now;
            string resp = GET(
                _exchange.UrlApi + $"/public?command=returnOrderBook&currencyPair={pair.Symbol}&depth={deep}");
            // An empty array or a failed request leaves the stored book unchanged.
            if (resp == "[]") return;
            if (resp == null) return;

            UpdateOrderBook(resp, pair, curTime);
        }


        private void UpdateOrderBook(string resp, LoadHisrotyTick pair, DateTime curTime)
        {
            dynamic json = JsonConvert.DeserializeObject(resp);

            // If either side of the reply is empty, the method returns before the book is touched,
            // so a one-sided reply never clears existing levels.
            if (json.asks.Count == 0 || json.bids.Count == 0)
                return;

            var mdbook = pair.MdDepthImpl;

            // Passes the book's current sides back in as a snapshot, stamped with the request
            // time, before the new levels are applied.
            mdbook.IncomingMarketDepth(DepthOperation.Snapshot, mdbook.MarketDepth.Asks, mdbook.MarketDepth.Bids,
                curTime);


            IEnumerable<MarketDepthLevel> bids = ConvertMD((JArray) json.bids);
            IEnumerable<MarketDepthLevel> asks= ConvertMD((JArray) json.asks);
            // Levels equal to the incoming ones are removed from each side first. The updates
            // below then re-add them with fresh values.
            foreach (var item in asks)
            {
                mdbook.MarketDepth.Asks.Remove(item);
            }



            foreach (var item in bids)
            {
                mdbook.MarketDepth.Bids.Remove(item);
            }


            // Each side is updated while holding its collection's SyncRoot, so readers that lock
            // the same root never see a half-applied side.
            lock (mdbook.MarketDepth.Bids.SyncRoot)
            {
                foreach (var item in bids)
                {
                    mdbook.IncomingMarketDepth(DepthOperation.Update, mdbook.MarketDepth.Asks, mdbook.MarketDepth.Bids, curTime, item.Price, item.Bid);
                }

            }
            lock (mdbook.MarketDepth.Asks.SyncRoot)
            {
                foreach (var m in asks)
                {
                    mdbook.IncomingMarketDepth(DepthOperation.Update, mdbook.MarketDepth.Asks, mdbook.MarketDepth.Bids, curTime, m.Price, m.Ask);

                }

            }

           

            // Publishes the updated book on the pair once both sides are applied.
            pair.MarketDepth = mdbook.MarketDepth;
        }

        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
        }

        /// <summary>
        /// Applies the process-wide connection settings and then reads the whole reply as a string,
        /// with a 20-second timeout. Any exception, including HTTP error statuses thrown by
        /// GetResponse, gives null, and callers treat null as no data.
        /// </summary>
        private string GET(string Url)
        {
            Somewhere();
            try
            {
                HttpWebRequest WebReq = (HttpWebRequest) WebRequest.Create(Url);


                WebReq.Method = "GET";
                WebReq.Timeout = 20000;
                WebReq.ContentType = "application/x-www-form-urlencoded";
                WebReq.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)";

                HttpWebResponse WebResp = (HttpWebResponse) WebReq.GetResponse();


                Stream Answer = WebResp.GetResponseStream();
                StreamReader _Answer = new StreamReader(Answer);

                return _Answer.ReadToEnd();
            }
            catch (Exception e)
            {
                return null;
            }
        }
        
        /// <summary>
        /// Changes ServicePointManager globals, so every HttpWebRequest in the process is affected.
        /// It turns off Expect: 100-continue, installs the certificate callback and limits the
        /// protocol to TLS 1.2.
        /// </summary>
        private void Somewhere()
        {
            ServicePointManager.Expect100Continue = false;
            try
            {
                ServicePointManager.ServerCertificateValidationCallback = AllwaysGoodCertificate;
            }
            catch (Exception e1)
            {
                // ignored
            }

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reported no SSL policy errors.
        /// </summary>
        private static bool AllwaysGoodCertificate(object sender, object certificate, object chain, SslPolicyErrors policyErrors)
        {
            return policyErrors == SslPolicyErrors.None;
        }

        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            // The order price is passed through Position.Price with the security and exchange
            // before it is sent.
            double price = Position.Price(trade.Price,
                trade.Security as BaseSecurity,
                _exchange);

            // The command also goes in the body because values is non-null, so SendRequest posts
            // to the bare trade URL. Invariant formatting keeps the decimal separator a dot
            // whatever the thread culture.
            var result = SendRequest(EnumApiMethod.Buy, "Buy", new NameValueCollection()
                {
                    {"command", "Buy"},
                    {"currencyPair", _pairNames.TryGetValue(trade.Security.Name, out var pairName) ? pairName : trade.Security.Name},
                    {"rate", FormattableString.Invariant($"{price}")},
                    {"amount", FormattableString.Invariant($"{trade.Qty}")}
                },
                true, param.Key, param.Secret);

            dynamic resultBuy = JsonConvert.DeserializeObject(result);
            // Returns the orderNumber field of the exchange reply as the order identifier.
            return resultBuy.orderNumber;
        }

        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            // Sends the order's direction, price and quantity along with a fixed commission value.
            // The reply is not read.
            SendRequest(EnumApiMethod.CancelUserOrder, "CancelUserOrder", new NameValueCollection()
            {
                {"command", "CancelUserOrder"},
                {"currencyPair", _pairNames.TryGetValue(trade.Security.Name, out var pairName) ? pairName : trade.Security.Name},
                {"commission", "0.001"},
                {"type", trade.Direction},
                {"price", FormattableString.Invariant($"{trade.Price}")},
                {"amount", FormattableString.Invariant($"{trade.Qty}")}
            }, true, param.Key, param.Secret);
        }

        public List<Orders> GetCancelOrders(string key, string secret, int limit)
        {
            var orders = new List<Orders>();

            var resp = SendRequest(EnumApiMethod.CancelOrder, string.Empty, null, true, key, secret);

            return orders;
        }

        public List<Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            var orders = new List<Orders>();

            var resp = SendRequest(EnumApiMethod.MyTrade, "MyTrade",
                new NameValueCollection
                {
                    {"command", "MyTrade"},
                    {"currencyPair", symbol}
                }, true, key, secret);

            return orders;
        }

        public List<Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
            var deals = new List<Deal>();

            // Deals are fetched only for this fixed list of 14 pairs, one signed request per pair.
            List<string> listInstruments = new List<string>
            {
                "BTC_ETH",
                "BTC_XVC",
                "BTC_GNT",
                "XMP_BTC",
                "BTC_NXT",
                "BTC_NEO",
                "BTC_BCH",
                "BTC_CLAM",
                "BTC_ETC",
                "ETH_ZEC",
                "BTC_LSK",
                "USDT_BCH",
                "BTC_POT",
                "BTC_MAID",
            };

            lock (LockTransaction)
            {
                foreach (var symbol in listInstruments)
                {
                    var resp = SendRequest(EnumApiMethod.MyTrade, "MyTrade",
                        new NameValueCollection
                        {
                            {"command", "MyTrade"},
                            {"currencyPair", $"{symbol}"}
                        }, true, key, secret);

                    var result = (JArray) JsonConvert.DeserializeObject(resp);


                    foreach (var trade in result)
                    {
                        var deal = new Deal();

                        dynamic json = trade;

                        // The class code is looked up from the part before the underscore. For
                        // example, "BTC_ETH" uses "BTC".
                        var secs = GetSecurity(symbol, Databox.Instance.GetClassCode(symbol.Split('_')[0]));

                        deal.Symbol = symbol;

                        // When the security is not yet known, it is registered under the portfolio
                        // instrument and this trade is skipped. Later trades for the same pair
                        // then find the new security.
                        if (secs == null)
                        {
                            secs = Databox.Instance.AddNewSecurity(
                                Databox.Instance.GetClassCode(symbol.Split('_')[0]),
                                symbol, DataProviderPoloniex.Instance.Portfolio.Instrument);
                            continue;
                        }

                        deal.Operation = (Operation) Enum.Parse(typeof(Operation), (string) json.type);

                        deal.Commission = Convert.ToDouble(json.fee);
                        deal.Account = key;
                        deal.IdDeal = (long) json.tradeID;
                        deal.ParrentId = (long) json.orderNumber;
                        deal.Qty = Convert.ToInt64(json.amount);
                        deal.Security = secs;
                        // Keeps the trade time twice: as text in day.month.year form and as a
                        // DateTime.
                        deal.TimeDeal = ((DateTime) json.date).ToString("dd.MM.yyyy HH:mm:ss");
                        deal.Price = Convert.ToDouble(json.rate);

                        deal.Comment = (string) json.category;
                        deal.Time = (DateTime) json.date;


                        deals.Add(deal);
                    }
                }
            }

            return deals;
        }

        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            var listPosition = new List<SecPosition>();

            var balances = SendRequest(EnumApiMethod.CompleteBalances, "CompleteBalances",
                new NameValueCollection
                {
                    {"account", "all"}
                }, true, pubKey, secKey);

            SendRequest(EnumApiMethod.OpenOrder, "OpenOrder", new NameValueCollection
            {
                {"command", "OpenOrder"}
            }, true, pubKey, secKey);

            return listPosition;
        }
        
        /// <summary>
        /// Retries only on WebException, sleeping _exchange.Pause between attempts, for up to
        /// _exchange.Retries extra attempts. It returns null once those attempts are used up or
        /// when the response has no stream. Other exceptions reach the caller.
        /// </summary>
        public string SendRequest(EnumApiMethod httpMethod, string endpoint,
            NameValueCollection values = null, bool needAuth = false, string pubKey = "", string secKey = "")
        {
            int errorCount = 0;

            while (true)
            {
                try
                {
                    // With no form values, the endpoint name becomes the command query parameter.
                    // Otherwise the command is expected inside the values.
                    var webRequest = values == null
                        ? (HttpWebRequest) WebRequest.Create($"{_exchange.UrlTrade}?command={endpoint}")
                        : (HttpWebRequest) WebRequest.Create($"{_exchange.UrlTrade}?");

                    webRequest.Method = "POST";

                    webRequest.Headers["ContentType"] = "application/x-www-form-urlencoded";

                    string postData = null;
                    if (values != null)
                    {
                        // Joins every key and each of its values as key=value pairs separated by
                        // &. For example, {command: Buy, currencyPair: BTC_ETH} becomes
                        // "command=Buy&currencyPair=BTC_ETH". The values are written as they are,
                        // without URL encoding.
                        postData = String.Join("&", values.AllKeys.Select(key =>
                            String.Join("&", values.GetValues(key).Select(value => 
                                $"{key}={value}"))));
                    }

                    var data = postData;

                    byte[] outBytes = Encoding.UTF8.GetBytes(data ?? string.Empty);
                    webRequest.ContentType = "application/x-www-form-urlencoded";
                    // Signing must happen before GetRequestStream, because HttpWebRequest does not
                    // allow headers to change once the request stream has been obtained.
                    if (needAuth)
                    {
                        DoSign(webRequest, data, pubKey, secKey);
                    }

                    webRequest.ContentLength = outBytes.Length;

                    using (Stream stream = webRequest.GetRequestStream())
                    {
                        stream.Write(outBytes, 0, outBytes.Length);
                    }

                    var resp = (HttpWebResponse) webRequest.GetResponse();
                    var stream1 = resp.GetResponseStream();
                    if (stream1 == null) return null;
                    StreamReader sr = new StreamReader(stream1);
                    return sr.ReadToEnd();
                }
                catch (WebException webEx)

                {
                    if (errorCount < _exchange.Retries)
                    {
                        errorCount++;
                        Thread.Sleep(_exchange.Pause);
                        continue;
                    }

                    break;
                }
            }

            return null;
        }


        /// <summary>
        /// Computes HMAC-SHA512, keyed with the ASCII bytes of the secret, over "nonce=N&amp;"
        /// followed by the data. It sends the lowercase hex digest in the Sign header and the
        /// public key in the Key header. When data is null, the signed text ends with "&amp;".
        /// </summary>
        public void DoSign(WebRequest wr, string data, string pubKey, string secKey)
        {
            byte[] keyByte = Encoding.ASCII.GetBytes(secKey);
            HMACSHA512 hmacsha512 = new HMACSHA512(keyByte);

            var nonce = GenerateNonce();
            data = $"nonce={nonce}&{data}";

            byte[] messageBytes = Encoding.ASCII.GetBytes(data);
            byte[] hashmessage = hmacsha512.ComputeHash(messageBytes);
            string result = ByteArrayToString(hashmessage);

            wr.Headers["Key"] = pubKey;
            wr.Headers["Sign"] = result;
        }


        /// <summary>
        /// Writes each byte as two lowercase hex digits, so the output is twice the input length.
        /// For example, the bytes 0x0A and 0xFF give "0aff".
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (var b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
        
        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {
        }
        
        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return null;
        }
    }
}
