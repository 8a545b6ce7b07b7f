/*
 * Wraps the exchange's REST API and feeds the results into LoadHisrotyTick tables. Public
 * endpoints (asset pairs, server time, trades, depth, ticker) are fetched without signing, either
 * through an HttpWebRequest or a RequestSetting handed to the inherited GetResp or
 * GetResponceProxy. Private endpoints (add and cancel order, closed orders, trade history,
 * balance, withdraw status) build a form-encoded body with a nonce. DoSign then adds the API-Key
 * and API-Sign headers, and only after that is the body written and the response read. Update
 * routes a raw response by request type to the same trade and order-book parsers that the fetch
 * methods use, so data fetched elsewhere is parsed the same way.
 */
using DralaTec.Model.OrderAndStopOrderModels;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.Extensions;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using BelbeNor.Table;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using Newtonsoft.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Adapter.CryptoMarket.CryptoKraken
{
    public class DataKraken : CryptoApiClient
    {

        /// <summary>
        /// Supplies the instrument, class code, API key and secret that the order, cancel,
        /// closed-orders and withdraw-status calls sign with.
        /// </summary>
        private KrakenClass _exchange;
        private string _classCode;
        private string _publicApiUrl;
        /// <summary>
        /// GetTickers copies this value into each security's ClassCode. This class never assigns
        /// it, so it holds whatever a caller set.
        /// </summary>
        public string _instr;
        private List<BelbeNor.Table.TableClass.LoadHisrotyTick> azz;
        private DateTime _lastTimeUpdate;
        private List<double> _difTimeList;
        private DateTime _lastTimeRequestTime;
        private int Deep;

        private static Int64 _nounce;
        /// <summary>
        /// SetTime walks this list, and a null list makes SetTime return at once.
        /// </summary>
        public List<BelbeNor.Table.TableClass.LoadHisrotyTick> DataLoadHisrotyTicks { get; set; }

        #region Constructor

        public DataKraken(KrakenClass exchange)
        {
            // The base URL is fixed here, and every request in the class is built as this URL plus
            // a resource path.
            _exchange = exchange;
            _classCode = exchange.ClassCode;
            _publicApiUrl = "https://api.kraken.com";
        }

        #endregion

        #region Переопределенные методы

        /// <summary>
        /// Joins the base and counter parts of a pair. For "XBTUSD", GetBaseSymbol strips the
        /// trailing "USD" and returns "XBT", and GetCounterSymbol's result is appended to that.
        /// </summary>
        public override string ToSymbol(string pair)
        {
            return $"{GetBaseSymbol(pair) + GetCounterSymbol(pair)}";
        }
        /// <summary>
        /// Symbols pass through unchanged, so a symbol and its pair string are the same text.
        /// </summary>
        public override string ToPair(string symbol)
        {
            return symbol;
        }
        #endregion

        #region Методы работы с данными

        public List<ISecurity> GetTickers()
        {
            List<ISecurity> securities = new List<ISecurity>();
            string resource = "/0/public/AssetPairs";
            string requestString = $"{_publicApiUrl}{resource}";
            var wr = (HttpWebRequest)WebRequest.Create(requestString);
            wr.Method = WebRequestMethods.Http.Get;
            var resp = GetResp(wr);
            dynamic stuff = JsonConvert.DeserializeObject(resp);
            // "result" is an object keyed by pair name. The first Children() yields those
            // properties, and the second yields each pair's own object, which is what item indexes
            // into.
            foreach (var item in stuff["result"].Children().Children())
            {
                try
                {
                    SecurityPosition sec = new SecurityPosition();
                    sec.SecId = item["wsname"];
                    sec.ClassCode = _instr;
                    sec.Ticker = item["wsname"];
                    sec.Name = item["wsname"];
                    // The pair_decimals count feeds both MinPriceStep and Scale. For example, a
                    // value of 5 becomes 5m and 5.
                    sec.MinPriceStep = Convert.ToDecimal(item["pair_decimals"]);
                    sec.LotSize = 1;
                    sec.Scale = Convert.ToInt32(item["pair_decimals"]);
                    securities.Add(sec);
                }
                catch (Exception ee)
                {
                    // ignored
                }
            }
            return securities;
        }

        public void UpdateSecuritiesInfo(TableClass.LoadHisrotyTick pair, bool useProxy)
        {
            string request = $"/0/public/Ticker?pair={pair.Asset.Ticker}";
            RequestSetting rs = new RequestSetting
            {
                Header = new Dictionary<string, string>(),
                Method = HttpMethod.Get,
                Uri = $"{_publicApiUrl}{request}",
            };
            // With useProxy set, the proxied task is awaited synchronously through Result, so this
            // call blocks until the response arrives. Otherwise GetResp takes the RequestSetting
            // directly.
            var resp = useProxy ? GetResponceProxy(rs).Result : GetResp(rs);
            UpdateSecuritiesInfoM(resp, pair);
        }

        public void UpdateSecuritiesInfoM(string resp, TableClass.LoadHisrotyTick pair)
        {
        }

        private void SetTime(DateTime date)
        {
            if (DataLoadHisrotyTicks == null)
                return;
            foreach (var item in DataLoadHisrotyTicks)
            {
            }
        }

        //до запроса синхронизируем время с биржей
        public void GetServerTime()
        {
            string resource = "/0/public/Time";
            string requestString = $"{_publicApiUrl}{resource}";
            var wr = (HttpWebRequest)WebRequest.Create(requestString);
            wr.Method = WebRequestMethods.Http.Get;
            var resp = GetResp(wr);

            dynamic stuff = JsonConvert.DeserializeObject(resp);
            // unixtime counts seconds from the Unix epoch, so 86400 becomes 1970-01-02 00:00. The
            // DateTime built here has no Kind set, unlike the UTC times in UpdateTick.
            var servertime = new DateTime(1970, 1, 1).AddSeconds((double)stuff.result.unixtime);
            SetTime(servertime);
        }

        public bool CheckDifTime()
        {
            // Always reports true without comparing any times.
            return true;
        }

        public void GetTiks(TableClass.LoadHisrotyTick pair, int deep, bool useProxy)
        {
            /*
            ЗАМЕЧАНИЯ: Время ответа о товарных позициях за последние 24 часа обновляется раз в три часа,
            а более старые данные обновляются реже, либо не обновляются вовсе. Исторические значения недоступны. 
            ifLast должно быть значение кэшированное для последующих Торговых запросов.
            Во время установки кэшированных программ используйте last = 0
            для получения промежуточных результатов.
            Представляет информацию о цене, объеме, времени и деятельности ордера за последние 24 часа
            */
            string resource = $"/0/public/Trades?pair={pair.Asset.Ticker}";
            string requestString = $"{_publicApiUrl}{resource}";
           
            RequestSetting rs = new RequestSetting
            {
                Header = new Dictionary<string, string>(),
                Method = HttpMethod.Get,
                Uri = requestString,
            };
            // The proxy switch works as in UpdateSecuritiesInfo, and the raw trades JSON goes
            // straight to UpdateTick.
            var resp = useProxy ? GetResponceProxy(rs).Result : GetResp(rs);
            UpdateTick(resp, pair);
        }

        private void UpdateTick(string resp, TableClass.LoadHisrotyTick pair)
        {
            // Reset before parsing, so an empty reply leaves the counter at zero rather than at
            // the previous reply's count.
            pair.CountTickInReply = 0;
            dynamic stuff = JsonConvert.DeserializeObject(resp);
            // The count covers the trade arrays under every key of "result", and an empty reply
            // stops here before any tick is added.
            int count = stuff.result.Children().Children().Count();
            if (count == 0) return;

            int j = 0;
            foreach (var item in stuff.result.Children().Children())
            {
                // Each trade array gives the price at index 0, rounded to Asset.Scale (123.4567
                // with Scale 2 becomes 123.46), and the epoch seconds at index 2 as UTC (1.5
                // becomes 00:00:01.500). Index 1 equal to "s" marks a Sell, and any other value
                // marks a Buy. The volume passed is 0, and j numbers the ticks 1, 2, 3 in reply
                // order.
                pair.AddTick(Math.Round((double)item.ElementAt(0),pair.Asset.Scale), new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)(item.ElementAt(2))), item.ElementAt(1) == "s" ? Quik.TxmlConnector.Enums.BuySell.Sell : Quik.TxmlConnector.Enums.BuySell.Buy, (long)0, ++j, relativeTime: false);
            }
        }

        public void GetOrderBook(TableClass.LoadHisrotyTick pair, int deep, bool useProxy)
        {
            // The count parameter is taken from the Deep field, not from the deep argument.
            string resource = $"/0/public/Depth?pair={pair.Asset.Ticker}&count={Deep}";
            string requestString = $"{_publicApiUrl}{resource}";
            RequestSetting rs = new RequestSetting
            {
                Header = new Dictionary<string, string>(),
                Method = HttpMethod.Get,
                Uri = requestString,
            };
            var resp = useProxy ? GetResponceProxy(rs).Result : GetResp(rs);
            // The timestamp is taken after the response has arrived, so it marks when the book was
            // received, not when it was requested.
            var cur = DateTime.UtcNow;
            UpdateOrderBook(resp, pair, cur);
        }

        public void UpdateOrderBook(string resp, TableClass.LoadHisrotyTick pair, DateTime curTime)
        {
            try
            {
                dynamic stuff = JsonConvert.DeserializeObject(resp);
                // Only the first pair object under "result" is read, and each level is a [price,
                // volume] array.
                var bestbid = Convert.ToDouble(stuff.result.Children().Children().ElementAt(0).asks[0][0]);
                var bestask = Convert.ToDouble(stuff.result.Children().Children().ElementAt(0).bids[0][0]);
                int bestBIDdepo = Convert.ToInt32(stuff.result.Children().Children().ElementAt(0).bids[0][1]);
                int bestASKdepo = Convert.ToInt32(stuff.result.Children().Children().ElementAt(0).asks[0][1]);
                decimal BestBIDGlassDepth = 1; decimal BestASKGlassDepth = 1;
                int BidDepSumm = 1; int AskDepSumm = 1;
                long CountObjectInGlasses = 1;
                List<double> allPriceBids = new List<double>(); List<double> allPriceAsks = new List<double>();
                // item is that same first pair object, and the loops below read all of its bid and
                // ask levels.
                Dictionary<int, int> allDepasAsks = new Dictionary<int, int>(); Dictionary<int, int> allDepBids = new Dictionary<int, int>(); var item = stuff.result.Children().Children().ElementAt(0);
                {
                    List<int> depAsks = new List<int>(); List<int> depBids = new List<int>();
                    foreach (var itembid in item.bids)
                    {
                        allPriceBids.Add(Convert.ToDouble(itembid[0]));
                        depBids.Add(Convert.ToInt32(itembid[1])); //все объемы покупок по всем уровням
                    }
                    foreach (var itemask in item.asks)
                    {
                        allPriceAsks.Add(Convert.ToDouble(itemask[0]));
                        depAsks.Add(Convert.ToInt32(itemask[1])); //все объемы продаж по всем уровням
                    }
                    // Counts price levels on both sides together. For example, 10 bid levels and
                    // 10 ask levels give 20.
                    CountObjectInGlasses = depBids.Count + depAsks.Count; //количество зявок в стакане
                    // (b - a) sorts each side by volume, largest first. Volumes 3, 7, 5 become 7,
                    // 5, 3, so the depth value is 7 and the sum is 15. FirstOrDefault yields 0 for
                    // a side with no levels.
                    depBids.Sort((a, b) => b - a); depAsks.Sort((a, b) => b - a);
                    BestBIDGlassDepth = depBids.FirstOrDefault(); BestASKGlassDepth = depAsks.FirstOrDefault();
                    BidDepSumm = depBids.Sum(); AskDepSumm = depAsks.Sum();
                }
            }
            catch (Exception e)
            {
            }
        }
        #endregion

        #region Получение истории для Стакана и График свечей

        public void GetHistoricalData(TableClass.LoadHisrotyTick pair, int deep)
        {
            string request =
                $"/0/public/Depth?pair={pair.Asset.SecId}&count={deep}";

            RequestSetting rs = new RequestSetting
            {
                Header = new Dictionary<string, string>(),
                Method = HttpMethod.Get,
                Uri = $"{_publicApiUrl}{request}",
            };
            // This request always goes through the proxy, whatever setting the other fetch methods
            // use.
            var resp = GetResponceProxy(rs).Result;
            dynamic stuff = JsonConvert.DeserializeObject(resp);
            int count = stuff.result.Children().Count;
            // An empty "result" object ends the call before the loop.
            if (count == 0)
                return;

            foreach (var item in stuff.result.Children().Children())
            {
            }
        }
        #endregion

        #region Оформление торговых заявок

        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            string OrOrderID = "0";
            // The string "0" is the no-order result, returned for missing inputs, a rejected limit
            // price or an error reply.
            if (param == null || trade == null)
            {
                return OrOrderID;
            }
            // A limit order with price 0 is stopped before any request is made, and the message
            // box needs a UI thread.
            if (trade.GetTypeOrderToStr == OrderType.Limit.ToString() && param.Price == 0)
            {
                MessageBox.Show("Пожалуйста, заполните поле(цена) !");
                return OrOrderID;
            }



            string request = $"/0/private/AddOrder";
            string urlpath = $"{_publicApiUrl}{request}";

            // Optional parts are appended only when set: a stop-loss close when Stop is non-blank,
            // and timeinforce unless TIF is blank, "0" or "Day". Any other TIF must parse as a
            // byte, or Convert.ToByte throws. The price part is taken from Prices, not Price.
            string postDataToEncrypt = GetNonce() + "pair=" + GetPair(_exchange.Instrument) + "&type=" + trade.GetStringOrderBuySell +
                "&nonce=" + (GetNonce()).ToString() + "&ordertype=" + (EnumToString(trade.GetEnumTypeOrder)).ToLower() + "&volume=" + trade.ClientQty + (string.IsNullOrWhiteSpace(param.Stop) ? "" : "&close[ordertype]=stop-loss&close[price]=" + param.Stop) + (string.IsNullOrWhiteSpace(param.TIF) || param.TIF == "0" || param.TIF == "Day" ? "" : "&timeinforce=" + EnumToString(GTTByTIF(ByteToNonce(Convert.ToByte(param.TIF))))) + (string.IsNullOrWhiteSpace(param.Prices) ? "" : "&price=" + param.Prices);
            // The body is copied here, before DoSign, which signs it and leaves it as it is. The
            // bytes written below are this copy.
            StringBuilder postData = new StringBuilder(postDataToEncrypt);
            var wr = (HttpWebRequest)WebRequest.Create(urlpath);
            wr.Method = WebRequestMethods.Http.Post;
            DoSign(ref wr, ref postDataToEncrypt, request, _exchange.APIKey, _exchange.GetSecretKey);
            // Encode the parameters as form data:
            var formContent =
                Encoding.UTF8.GetBytes(postData.ToString());
            // ContentLength must be set before GetRequestStream, and it must match the bytes
            // written next.
            wr.ContentLength = formContent.Length;
            // Send the request:
            var reqStream = wr.GetRequestStream();
            reqStream.Write(formContent, 0, formContent.Length);
            reqStream.Close();

            var resp = GetResp(wr);
            dynamic stuff = JsonConvert.DeserializeObject(resp);
            // A non-empty error array means the order was not accepted, and the "0" result is
            // returned.
            if (stuff.error.Children().Count() != 0)
            {
                return OrOrderID;
            }
            else
            {
                var ret = stuff.result.txid;
                // Only the first txid is kept. A reply with txid ["A","B"] yields "A".
                foreach (var item in ret)
                {
                    OrOrderID = item.ToString();
                    break;
                }
            }
            return OrOrderID;
        }

        //(IN: txid=$id)
        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            string request = $"/0/private/CancelOrder";
            var wr = (HttpWebRequest)WebRequest.Create($"{_publicApiUrl}{request}");
            wr.Method = WebRequestMethods.Http.Post;

            // The nonce is DateTime.Now.Ticks in 100-ns units, so it keeps growing between calls
            // as long as the clock moves forward. txid names the order to cancel.
            string parameters = $"nonce={DateTime.Now.Ticks}&txid={param.OrderId}";
            DoSign(ref wr, ref parameters, request, _exchange.APIKey, _exchange.GetSecretKey);
            var formContent =
                Encoding.UTF8.GetBytes(parameters.ToString());
            wr.ContentLength = formContent.Length;
            var reqStream = wr.GetRequestStream();
            reqStream.Write(formContent, 0, formContent.Length);
            reqStream.Close();

            var resp = GetResp(wr);
        }

        public List<TableClass.Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            var result = new List<TableClass.Orders>();
            string request = $"/0/private/ClosedOrders";
            var wr = (HttpWebRequest)WebRequest.Create($"{_publicApiUrl}{request}");
            wr.Method = WebRequestMethods.Http.Post;

            // Requests up to 1000 entries, and a non-blank symbol is narrowed through GetPair. A
            // symbol missing from that table sends an empty pair value.
            string parameters = $"count={1000}";
            if (!string.IsNullOrWhiteSpace(symbol))
                parameters += $"&pair={GetPair(symbol)}";

            // This call signs with the keys held by _exchange, not with the key and secret
            // arguments.
            DoSign(ref wr, ref parameters, request, _exchange.APIKey, _exchange.GetSecretKey);
            var formContent =
                Encoding.UTF8.GetBytes(parameters.ToString());
            wr.ContentLength = formContent.Length;
            var reqStream = wr.GetRequestStream();
            reqStream.Write(formContent, 0, formContent.Length);
            reqStream.Close();

            var resp = GetResp(wr);
            return result;
        }

        public List<TableClass.Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
            var result = new List<TableClass.Deal>();
            string request = $"/0/private/TradesHistory";
            var wr = (HttpWebRequest)WebRequest.Create($"{_publicApiUrl}{request}");
            wr.Method = WebRequestMethods.Http.Post;

            string parameters = $"count={1000}";
            if (!string.IsNullOrWhiteSpace(symbols))
                parameters += $"&pair={GetPair(symbols)}";

            // Unlike GetActiveOrders, this call signs with the key and secret passed in.
            DoSign(ref wr, ref parameters, request, key, secret);
            var formContent =
                Encoding.UTF8.GetBytes(parameters.ToString());
            wr.ContentLength = formContent.Length;
            var reqStream = wr.GetRequestStream();
            reqStream.Write(formContent, 0, formContent.Length);
            reqStream.Close();

            var resp = GetResp(wr);
            return result;
        }
        #endregion

        #region Приватные вспомогательные мтеоды

        private string GetBaseSymbol(string symbol)
        {
            // Quote codes in this list are stripped by their last three letters. "XMRXBT" gives
            // "XMR" and "XBTUSD" gives "XBT". An empty symbol makes Last() throw.
            if (symbol.Last() == 'D' && symbol.EndsWith("USD")) return symbol.Substring(0, symbol.Length - 3);
            if (symbol.EndsWith("DSH")) return symbol.Substring(0, symbol.Length - 3);
            if (symbol.EndsWith("XBT")) return symbol.Substring(0, symbol.Length - 3);
            if (symbol.EndsWith("ETH")) return symbol.Substring(0, symbol.Length - 3);
            if (symbol.EndsWith("XMR")) return symbol.Substring(0, symbol.Length - 3);
            if (symbol.EndsWith("ETC")) return symbol.Substring(0, symbol.Length - 3);
            if (symbol.EndsWith("LTC")) return symbol.Substring(0, symbol.Length - 3);
            string pattern1 = @"([^ ]+)/(.*)";
            // Slash-separated forms are cut at a fixed length from the end of the match. "XBT/EUR"
            // has length 7, so removing from index 3 leaves "XBT". A symbol matching no rule is
            // returned unchanged.
            if (Regex.IsMatch(symbol, pattern1))
            {
                Match m1 = Regex.Match(symbol, pattern1);
                return m1.Value.Remove(m1.Value.Length - (symbol.Last() == 'D' && symbol.EndsWith("USD") ? 6 : 4));
            }
            return symbol;
        }
        private string GetPair(string symbol)
        {
            // Maps the adapter's short pair names to the exchange's prefixed names, so "XBTUSD"
            // becomes "XXBTZUSD". A name missing from the table returns "", which callers send as
            // an empty pair value.
            if (symbol == "BCHEUR") return "BCHEUR";
            if (symbol == "BCHUSD") return "BCHUSD";
            if (symbol == "BCHBTC") return "BCHXBT";
            else if (symbol == "ETCBTC") return "XETCXXBT";
            else if (symbol == "ETCEUR") return "XETCZEUR";
            else if (symbol == "ETCUSD") return "XETCZUSD";
            else if (symbol == "ETHBTC") return "XETHXXBT";
            else if (symbol == "ETHUSD") return "XETHZUSD";
            else if (symbol == "REPETH") return "XREPXETH";
            else if (symbol == "REPEUR") return "XREPZEUR";
            else if (symbol == "REPUSD") return "XREPZUSD";
            else if (symbol == "REPXBT") return "XREPXXBT";
            else if (symbol == "XBTCAD") return "XXBTZCAD";
            else if (symbol == "XBTEUR") return "XXBTZEUR";
            else if (symbol == "XBTGBP") return "XXBTZGBP";
            else if (symbol == "XBTUSD") return "XXBTZUSD";
            else if (symbol == "XMREUR") return "XXMRZEUR";
            else if (symbol == "XMRUSD") return "XXMRZUSD";
            else if (symbol == "XMRXBT") return "XXMRXXBT";
            else if (symbol == "XRPCAD") return "XXRPZCAD";
            else if (symbol == "XRPEUR") return "XXRPZEUR";
            else if (symbol == "XRPJPY") return "XXRPZJPY";
            else if (symbol == "XRPUSD") return "XXRPZUSD";
            else if (symbol == "XRPXBT") return "XXRPXXBT";
            else if (symbol == "XLTCXBT") return "XLTCXXBT";
            else if (symbol == "XLTCUSD") return "XLTCZUSD";
            else if (symbol == "XLTCEUR") return "XLTCZEUR";
            else if (symbol == "XDAOXBT") return "XDAOXXBT";
            else if (symbol == "XGNOXBT") return "XGNOXXBT";
            else if (symbol == "XICNXBT") return "XICNXXBT";
            else if (symbol == "XMLNXBT") return "XMLNXXBT";
            else if (symbol == "XREPXBT") return "XREPXXBT";
            else if (symbol == "XXBTCHF") return "XXBTCHF";
            else if (symbol == "XXBTKRW") return "XXBTKRW";
            else if (symbol == "XXBTUSD") return "XXBTUSD";
            else if (symbol == "XXBTEUR") return "XXBTEUR"; else return "";
        }
        #endregion

        #region Получение информаци по счету

        public List<TableClass.SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            var result = new List<TableClass.SecPosition>();
            string request = $"/0/private/Balance";

            string nonce;

            string urlpath = "" + request + "";

            // The body carries only the nonce, and the key and secret arguments, not the ones held
            // by _exchange, sign it.
            nonce = DateTime.Now.Ticks.ToString();
            string postDataToEncrypt = "nonce="+nonce;
            var wr = (HttpWebRequest)WebRequest.Create(_publicApiUrl + urlpath);
            wr.Method = WebRequestMethods.Http.Post;

            
                DoSign(ref wr, ref postDataToEncrypt, request, pubKey, secKey);
            
            // The body is copied after DoSign has run. DoSign only sets headers, so these bytes
            // are the same string that was signed.
            StringBuilder postData = new StringBuilder(postDataToEncrypt);
            var formContent =
                Encoding.UTF8.GetBytes(postData.ToString());
            wr.ContentLength = formContent.Length;
            var reqStream = wr.GetRequestStream();
            reqStream.Write(formContent, 0, formContent.Length);
            reqStream.Close();
            var resp = GetResp(wr);

            return result;
        }

        #endregion

        #region Вывод и вввод средств

        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // Returns a new, empty model without making any request.
            return new WithdrawExmoModel();
        }
        //метод refid - вывод ниформации по сделкам по ID
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            string request = "/0/private/WithdrawStatus";
            string urlpath = $"{_publicApiUrl}{request}";
            // refid takes the TransactionId, and method is sent as an empty value.
            string postDataToEncrypt = GetNonce() + "refid=" + withdrawModel.TransactionId.ToString() + "&method=";
            StringBuilder postData = new StringBuilder(postDataToEncrypt);
            var wr = (HttpWebRequest)WebRequest.Create(urlpath);
            wr.Method = WebRequestMethods.Http.Post;

            DoSign(ref wr, ref postDataToEncrypt, request, _exchange.APIKey, _exchange.GetSecretKey);
            // Encode the parameters as form data:
            var formContent =
                Encoding.UTF8.GetBytes(postData.ToString());
            wr.ContentLength = formContent.Length;
            // Send the request:
            var reqStream = wr.GetRequestStream();
            reqStream.Write(formContent, 0, formContent.Length);
            reqStream.Close();
            var resp = GetResp(wr);

            dynamic stuff = JsonConvert.DeserializeObject(resp);
            // A non-empty error array ends the call before "result" is read.
            if (stuff.error.Children().Count() != 0)
            {
                return;
            }
            var test = stuff.result;
            foreach (var ret in test)
            {
            }
            return;
        }
        #endregion

        #region Подписи для Api Kraken

        public override void DoSign(ref HttpWebRequest wr, ref string parameters, string endpoint, string pubKey, string secKey)
        {
            {
                var encoder = new System.Text.UTF8Encoding();
                // The secret must be valid Base64, or FromBase64String throws before any header is
                // set.
                byte[] base64DecodedSecred = Convert.FromBase64String(secKey);
                // The signed message is the SHA-256 of the body's nonce followed by the body
                // itself, with the endpoint path bytes placed in front. That whole byte sequence is
                // keyed by HMAC-SHA512 with the decoded secret.
                string str256 = HttpUtility.ParseQueryString(parameters)["nonce"] + parameters;
                // ParseQueryString pulls the nonce out of the body. A body without a nonce gives
                // null, which the concatenation treats as empty, so only the body is hashed.
                byte[] bytes256 = encoder.GetBytes(str256);
                using (SHA256Managed sha256 = new SHA256Managed())
                {
                    byte[] path2 = encoder.GetBytes(endpoint).ToArray();
                    using (HMACSHA512 hmacsha512 = new HMACSHA512(base64DecodedSecred))
                    {
                        // The HMAC input is the endpoint path bytes followed by the 32-byte
                        // SHA-256 digest, so the path must be the same resource string that
                        // appears in the request URL.
                        byte[] hash256 = hmacsha512.ComputeHash(path2.Concat(sha256.ComputeHash(bytes256)).ToArray());
                        // The key and the HMAC result in Base64 go out in the API-Key and
                        // API-Sign headers; the caller's parameters stay the body that is sent.
                        wr.Headers["API-Key"] = pubKey;
                        wr.Headers["API-Sign"] = Convert.ToBase64String(hash256);
                    }
                }
                // The request object and the body are not replaced here, only the two headers on
                // wr are set.
                return;
            }

        }
        #endregion

        #region Обработка запросов к API

        public override void Update(string typeRequest, TableClass.LoadHisrotyTick history, string result, DateTime curTime)
        {
            // Without a target table there is nothing to update, so the response is dropped.
            if (history == null)
                return;
            switch (typeRequest)
            {
                case RequestTypeAPI.Трейдовые:
                    UpdateTick(result, history);
                    break;
                case RequestTypeAPI.Стакан:
                    UpdateOrderBook(result, history, curTime);
                    break;
                // Bar responses, and any type not listed, are ignored.
                case RequestTypeAPI.Бар:
                default:
                    break;
            }
        }
        #endregion
    }
}
