/*
 * Connects the trading adapter to a crypto exchange's HTTP API in two ways: public reads of ticker
 * and trade data, and private v1 requests signed with the user's key pair for orders, trades,
 * balances and withdrawals. GetTickers builds the tracked pairs from the comma-separated security
 * filter in the settings and stores them in cps. UpdateSecuritiesInfo then fetches one ticker
 * reply and writes buy and sell prices into the first three entries, so GetTickers must run first.
 * Private calls build a request object and post it through SendRequest2, directly or via
 * SendRequest. PostNewOrder, CancelUserOrder and Withdraw then pass the raw reply to Answered,
 * which puts any exchange error message into Error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using DralaTec.Model.OrderAndStopOrderModels;
using TableClass = BelbeNor.Table.TableClass;
using BelbeNor;
using BelbeNor.Table;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Collections.Specialized;
using System.Text;
using System.Security.Cryptography;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.Model;
using Adapter.Model.CryptoProxy;


namespace Adapter.CryptoMarket.CryptoYobit
{
    public class DataBitfinex : RequestCryptoAsync
    {
        /// <summary>
        /// Source of the host address, the settings with the security filter, the class table, the
        /// log sink and the number format used when parsing deal volumes.
        /// </summary>
        private BitfinexClass _exchange;
        /// <summary>
        /// Built as the exchange code plus an underscore, for example "XYZ" gives "XYZ_". It is
        /// both the key into GetClasses and the prefix stripped from filter entries.
        /// </summary>
        private string _classCode;
        /// <summary>
        /// Pair list shared between GetTickers, which replaces it, and UpdateSecuritiesInfo and
        /// UpdateSecuritiesInfoM, which read it by position.
        /// </summary>
        private List<TableClass.LoadHisrotyTick> cps;

        /// <summary>
        /// Per-instance counter used by PostNewOrder, CancelUserOrder, GetAccountInfo and Withdraw.
        /// Because of the post-increment, the first request sends "0" and each later call sends one
        /// more.
        /// </summary>
        private int nonce = 0;

        private int Deep;
        /// <summary>
        /// Static counter shared by every instance, used by GetCancelOrders, GetActiveOrders and
        /// GetUserDeals. It runs separately from the instance nonce field.
        /// </summary>
        private static long _nounce;

        /// <summary>
        /// Set to the same list object as cps, so later changes to the entries' prices are visible
        /// through it.
        /// </summary>
        public List<TableClass.LoadHisrotyTick> DataLoadHisrotyTicks { get; set; }

        public DataBitfinex(BitfinexClass exchange)
        {
            _exchange = exchange;
            // string plus char concatenation yields a string here, not a numeric sum.
            _classCode = exchange.Code + '_';
        }

        #region Методы общие

        /// <summary>
        /// Метод получения тикеров.
        /// </summary>
        public List<ISecurity> GetTickers()
        {

            // This request is outside the try block, so a network failure here propagates to the
            // caller instead of being logged.
            var symbols = HTTP_Request(_exchange.Host.Data, "", false);
            List<ISecurity> securities = new List<ISecurity>();
            try
            {
				// The filter is split on commas only, with no trimming, so "A, B" yields a second
				// entry " B" with a leading space.
				var p = _exchange.GlobalSettingsClass.CurrentSettings().SecFilter.Split(',');

                cps = new List<TableClass.LoadHisrotyTick>();


                cps.Clear();

				// Each filter entry becomes a SecFilter with only Code set.
				var codesFilter = p.Select(size => new SecFilter() { Code = size }).AsEnumerable();
                

                foreach (var item in codesFilter)
                {
                    string code = item.Code;
                    // Name, when non-empty, takes precedence over Code as the source of the pair
                    // code.
                    if (item.Name.IsNotEmpty())
                        code = item.Name;
                    // Strips the class prefix and the slash: with prefix "XYZ_", the entry
                    // "XYZ_BTC/USD" becomes "BTCUSD". Entries that end up empty are skipped.
                    code = code.Replace(_classCode, "");
                    code = code.Replace("/", "");
                    if (code.IsEmpty()) continue;

                    TableClass.LoadHisrotyTick history = new TableClass.LoadHisrotyTick(_exchange);
                    history.Connected = true;
                    // The class is looked up by the prefix key, so GetClasses must already hold an
                    // entry for it or the indexer throws inside the try.
                    history.Class = _exchange.GetClasses[_classCode];
                    history.Code = code;

                    cps.Add(history);
                }

                symbols = symbols.ToLower();

                // Fills BuyPrice and SellPrice on the entries in cps before their securities are
                // collected.
                UpdateSecuritiesInfo(symbols, true);
                DataLoadHisrotyTicks = cps;
                foreach (var history in cps)
                {
                    // Securities are added only after the loop over cps, so an exception anywhere
                    // earlier in the try leaves the returned list empty, with the message logged
                    // through AddText.
                    securities.Add(history.Security);
                }
            }
            catch (Exception ex)
            {
                _exchange.AddText(">>EXCEPTION: " + ex.Message);
            }

            return securities;
        }



        public void UpdateSecuritiesInfo(String symbols, Boolean useProxy)
        {

            // Pair codes are taken in the same order as cps, the order of the filter entries.
            var namePair = (
                 from p in cps
                 select p.Code).ToList();
            var pairsString = "";
            // Only the first two characters of each code are appended, each followed by "_". Codes
            // "BTCUSD" and "ETHUSD" give "BT_ET_". Every code therefore needs at least two
            // characters.
            foreach (var item in namePair)
            {
                pairsString += item[0].ToString();
                pairsString += item[1].ToString();
                pairsString += "_";
            }
            // Drops the trailing underscore: "BT_ET_" becomes "BT_ET". With no pairs the string is
            // empty, and a length of -1 makes Substring throw.
            pairsString = pairsString.Substring(0, pairsString.Length - 1);
            // A single request fetches all the pairs at host/ticker/<list>. An empty reply leaves
            // the prices unchanged.
            string res = HTTP_Request(_exchange.Host.Data + "/ticker/" + pairsString, "", false);
            if (res.IsNotEmpty())
                UpdateSecuritiesInfoM(res);
        }
        private void UpdateSecuritiesInfoM(string res)
        {
            // The ticker reply is read through an object whose "r" member carries the array of rows.
            // Its text is then parsed a second time as a JArray of rows.
            var jres = new { r = (object)"" };
            List<Tuple<int, string, string>> prices = new List<Tuple<int, string, string>>();
            // Only the shape of the anonymous object matters: it tells Json.NET to bind the member
            // "r".
            jres = JsonConvert.DeserializeAnonymousType(res, jres);
            JArray ssJson = new JArray();
            // The cast requires "r" to hold a JSON array; any other value throws
            // InvalidCastException.
            ssJson = (JArray)JsonConvert.DeserializeObject(jres.r.ToString());
            foreach (JArray token in ssJson)
            {
                // Each ticker row is matched against one of the first three pairs only, so at
                // least three pairs must be loaded or indexing cps throws. The symbol is compared
                // after dropping its "t" prefix.
                if (cps[2].Code.Replace("_", "").Replace("/", "") == token[0].ToString().Replace("t", ""))
                {
                    // Element 1 of the row becomes the buy price and element 3 the sell price. The
                    // second tuple item, the precision of element 3, is carried along but not read
                    // when the prices are applied.
                    prices.Add(Tuple.Create(0, GenFuncsCrypto.GetPrecision((double)token[3]).ToString(), token[1].ToString()));
                    prices.Add(Tuple.Create(1, GenFuncsCrypto.GetPrecision((double)token[3]).ToString(), token[3].ToString()));
                }
                else if (cps[1].Code == token[0].ToString().Replace("t", ""))
                {
                    prices.Add(Tuple.Create(2, GenFuncsCrypto.GetPrecision((double)token[3]).ToString(), token[1].ToString()));
                    prices.Add(Tuple.Create(3, GenFuncsCrypto.GetPrecision((double)token[3]).ToString(), token[3].ToString()));
                }
                else if (cps[0].Code == token[0].ToString().Replace("t", ""))
                {
                    prices.Add(Tuple.Create(4, GenFuncsCrypto.GetPrecision((double)token[3]).ToString(), token[1].ToString()));
                    prices.Add(Tuple.Create(5, GenFuncsCrypto.GetPrecision((double)token[3]).ToString(), token[3].ToString()));
                }
            }
            // Slots 0 and 1 go to cps[2], slots 2 and 3 to cps[1], and slots 4 and 5 to cps[0]. If
            // a pair appears in several rows, the last row wins.
            foreach (var t in prices)
            {
                switch (t.Item1)
                {
                    case 0:
                        // double.Parse uses the current culture on text produced by
                        // JToken.ToString.
                        cps[2].BuyPrice = double.Parse(t.Item3);
                        break;
                    case 1:
                        cps[2].SellPrice = double.Parse(t.Item3);
                        break;
                    case 2:
                        cps[1].BuyPrice = double.Parse(t.Item3);
                        break;
                    case 3:
                        cps[1].SellPrice = double.Parse(t.Item3);
                        break;
                    case 4:
                        cps[0].BuyPrice = double.Parse(t.Item3);
                        break;
                    case 5:
                        cps[0].SellPrice = double.Parse(t.Item3);
                        break;
                }
            }
        }

        /// <summary>
        /// Метод получения буфера тиков;
        /// </summary>
        /// <param name="pair">Торговая пара.</param>
        /// <param name="deep">Количество тиков.</param>
        public void GetTiks(TableClass.LoadHisrotyTick pair, int deep, Boolean useProxy)
        {
            // The depth is capped at 10000, so a request for 25000 sends "limit_trades=10000",
            // while 500 is sent as is.
            string strDeep = deep > 10000 ? "10000" : deep.ToString();

            // Builds the path host/trades/<code>?limit_trades=N. The keys and data arguments play
            // no part in this public request.
            string response = RequestExecute(pair.Code, "trades", EnumApiMethod.GET, "", false, "", "", "limit_trades=" + strDeep);
        }        

        /// <summary>
        /// Метод обновления тиков.
        /// </summary>
        /// <param name="resp">Ответный ответ метода получения буфера тиков.</param>
        /// <param name="pair">Торговая пара.</param>
        private void UpdateTick(string resp, TableClass.LoadHisrotyTick pair)
        {
            var jObject = JsonConvert.DeserializeObject<JArray>(resp);
            for (int i = 0; i < jObject.Count; i++)
            {
                // The trade id is the de-duplication key. Ticks already stored under that id are
                // skipped, so loading an overlapping buffer again does not add duplicates.
                var id = (int)jObject[i][(int)TableClass.TickInfoYobit.tid];
                if (pair._ticks.ContainsKey(id))
                    continue;

                double value = (double)jObject[i][(int)TableClass.TickInfoYobit.price];
                // The amount is truncated to a whole number, so 0.75 becomes a volume of 0.
                long vol = (long)((double)jObject[i][(int)TableClass.TickInfoYobit.amount]);
                DateTime time = (DateTime)jObject[i][(int)TableClass.TickInfoYobit.timestamp];
                // The time series and the _ticks store are updated together for each new id, which
                // keeps them in step.
                pair.TimeSeries.Add(time, value, vol, 0, 0);

                pair._ticks.Add(id, value, vol, time);
            }

        }
        #endregion

        #region Методы загрузки данных


        #region Получение книги заявок

        /// <summary>
        /// Метод получения книги заявок.
        /// </summary>
        /// <param name="pair">Торговая пара.</param>
        /// <param name="deep">Глубина стакана.</param>
        public void GetOrderBook(TableClass.LoadHisrotyTick pair, int deep, Boolean useProxy)
        {
        }
        

        /// <summary>
        /// метод обновления книги заявок.
        /// </summary>
        /// <param name="resp">Ответ сервера.</param>
        /// <param name="pair">Торговая пара.</param>
        /// <param name="curTime">Время обновления.</param>
        public void UpdateOrderBook(string resp, string pair, DateTime curTime)
        {
        }
        #endregion
        #region Получение исторической информации

        /// <summary>
        /// Получение исторической информации.
        /// </summary>
        /// <param name="pair">Торговая пара.</param>
        /// <param name="deep">Глубина загрузки.</param>
        public void GetHistoricalData(TableClass.LoadHisrotyTick pair, int deep)
        {

        }
        #endregion
        #endregion

        #region Ответ от сервера после выполнения запроса.
        /// <summary>
        /// GET запрос url с параметрами data
        /// </summary>
        private static string HTTP_Request(string url, string data, bool useProxy)
        {
            // "?" and the query are appended only when data is non-empty. The reader owns the
            // response stream, so disposing it closes the stream.
            using (var sr = new StreamReader(WebRequest.Create(data.IsEmpty() ? url : url + "?" + data).GetResponse().GetResponseStream()))
                return sr.ReadToEnd();
        }

        /// <summary>
        /// Публичный запрос метода method пары pair: адрес/method/pair?query
        /// </summary>
        private string RequestExecute(string pair, string method, EnumApiMethod httpMethod, string data, bool useProxy,
            string pubKey, string secKey, string query)
        {
            // URL shape is host/method/pair with an optional "?query". The HTTP verb is the enum
            // member's name, for example "GET".
            var req = WebRequest.Create(_exchange.Host.Data + "/" + method + "/" + pair + (query.IsEmpty() ? "" : "?" + query));
            req.Method = httpMethod.ToString();
            using (var sr = new StreamReader(req.GetResponse().GetResponseStream()))
                return sr.ReadToEnd();
        }

        public static string GET(string Url, string Data)
        {
            // "?" is always appended, so an empty Data gives a URL ending in "?".
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url + "?" + Data);
            req.Method = "GET";
            using (StreamReader sr = new StreamReader(req.GetResponse().GetResponseStream()))
            {
                return sr.ReadToEnd();
            }
        }
        #endregion

        /// <summary>
        /// Метод обработки поступающих данных
        /// </summary>
        /// <param name="typeRequest">Тип запроса</param>
        /// <param name="history">Историческая запись.</param>
        /// <param name="result">Результат запроса.</param>
        /// <param name="curTime">Текущее время.</param>
        public override void Update(string typeRequest, TableClass.LoadHisrotyTick history, string result, DateTime curTime)
        {
            
        }

        /// <summary>
        /// Новая заявка на бирже (пара - код без "/"); номер заявки, null - ошибка в Error
        /// </summary>
        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            // Only the operation code 'B' means buy; every other value sells.
            var side = param.Operation == 'B' ? OrderSide.Buy : OrderSide.Sell;
            var type = param.IsMarketOrder == Config.ConfigTermins.Market ? OrderType.ExchangeMarket : OrderType.ExchangeLimit;
            // The side goes in as its name ("Buy" or "Sell") because EnumHelper keys the sides by
            // string, while the order type goes in as the enum value it is keyed by. The symbol is
            // sent in lower case.
            NewOrderRequest cmd = new NewOrderRequest(nonce++.ToString(), param.Symbol.ToLower(), param.Quantity, param.Price, side.ToString(), type);
            string res = SendRequest(EnumApiMethod.POST, cmd, needAuth: true, pubKey: param.UserID, secKey: param.UserSecondKey);
            // On success the order id is read from the "order_id" field of the reply. On failure
            // null is returned and the exchange's message is left in Error.
            return Answered(res) ? (string)JObject.Parse(res)["order_id"] : null;
        }

        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            // An explicit order number to cancel takes precedence over the trade's open number.
            // CancelOrderRequest parses it as a long, so non-numeric text throws FormatException.
            CancelOrderRequest cmd = new CancelOrderRequest(nonce++.ToString(), param.OrderNumberForKill ?? trade.OpenNubmer);
            string res = SendRequest(EnumApiMethod.POST, cmd, needAuth: true, pubKey: param.UserID, secKey: param.UserSecondKey);
            // Nothing is returned. The outcome is visible only through Error, which is null when
            // the cancel was accepted.
            Answered(res);
        }

        /// <summary>
        /// Ответ без ошибки; текст ошибки биржи - в Error
        /// </summary>
        private bool Answered(string res)
        {
            // Empty text gives a fixed "no answer" message. A JSON object with a "message" member
            // reports that message. Arrays and objects without "message" count as success, so
            // {"message":"x"} fails and [] passes. Invalid JSON makes JToken.Parse throw.
            var json = res.IsEmpty() ? null : JToken.Parse(res);
            Error = json == null ? "Нет ответа от Bitfinex" : json is JObject error && error["message"] != null ? (string)error["message"] : null;
            return Error == null;
        }

        public List<TableClass.Orders> GetCancelOrders(String key, String secret, int limit)
        {
            // Built as a plain GenericRequest_v1 carrying only the path and nonce. The path
            // doubles as the URL in SendRequest.
            string res = SendRequest(EnumApiMethod.POST, new GenericRequest_v1() { request = "/v1/orders/hist", nonce = (_nounce++).ToString() }, needAuth: true, pubKey: key, secKey: secret);

            try
            {
                // Any reply that does not bind to the order list, such as an error object, is
                // caught and null is returned.
                return JsonConvert.DeserializeObject<List<TableClass.Orders>>(res.ToString());
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public List<TableClass.Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            string res = SendRequest(EnumApiMethod.POST, new GenericRequest_v1() { request = "/v1/orders", nonce = (_nounce++).ToString() }, needAuth: true, pubKey: key, secKey: secret);

            try
            {
                // The reply is read dynamically as an array of order objects. Numeric fields
                // arrive as strings, which is why they are parsed with the invariant culture.
                dynamic types = JsonConvert.DeserializeObject(res);


                List<TableClass.Orders> response = new List<TableClass.Orders>();
                foreach (var val in types)
                {
                    TableClass.Orders rec = new TableClass.Orders()
                    {
                        Price = double.Parse(val["price"].Value, System.Globalization.CultureInfo.InvariantCulture),
                        PriceType = "CRYPTO",
                        Time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)((double)val["timestamp"])),
                        Number = val["id"].Value.ToString(),
                        Symbol = ((string)val["symbol"].Value).ToUpper(),
                        Account = key,
                        ClientCode = secret,
                        Cancel = false,
                        NonTrade = false,
                        Status = bool.Parse(val["is_live"].Value.ToString()) ? Config.ConfigTermins.Active : Config.ConfigTermins.Cancel,
                        ClassCode = "CRYPTO",
                        Quantity = double.Parse(val["original_amount"].Value, System.Globalization.CultureInfo.InvariantCulture),
                        Balance = double.Parse(val["remaining_amount"].Value, System.Globalization.CultureInfo.InvariantCulture),
                        Operation = val["side"].Value.ToString() == "buy" ? Config.ConfigTermins.Buy : Config.ConfigTermins.Sell,
                        Agreement = "",
                        OrgCode = "CRYPTO",
                    };

                    response.Add(rec);
                }

                return response;
            }
            catch (Exception ex)
            {
                // One bad row discards the whole list: the method returns null, not a partial
                // result.
                return null;
            }
        }

        public List<TableClass.Deal> GetUserDeals(String key, String secret, string symbols, int limit)
        {
            symbols = symbols.ToLower();
            // Characters 0-2 and 4-6 are kept, dropping the separator: "BTC/USD" becomes "btcusd".
            // The input needs at least seven characters or Substring throws.
            string req = symbols.Substring(0, 3) + symbols.Substring(4, 3);

            // Sent with an anonymous request object straight to SendRequest2, because the symbol
            // field is not part of GenericRequest_v1.
            string res = SendRequest2(new { request = "/v1/mytrades", nonce = (_nounce++).ToString(), symbol = req }, "POST", "/v1/mytrades", key, secret);

            try
            {
                dynamic types = JsonConvert.DeserializeObject(res);
                List<TableClass.Deal> response = new List<TableClass.Deal>();
                foreach (var val in types)
                {
                    // Rows whose "exchange" field is not exactly "bitfinex" are skipped and do not
                    // count toward the limit.
                    if (val["exchange"].Value != "bitfinex")
                        continue;
                    DateTime time = UnixTimeStampToDateTime(double.Parse(val["timestamp"].Value, System.Globalization.CultureInfo.InvariantCulture));
                    TableClass.Deal rec = new TableClass.Deal()
                    {
                        Price = double.Parse(val["price"].Value, System.Globalization.CultureInfo.InvariantCulture),
                        Symbol = req.ToUpper(),
                        Account = key,
                        ClientCode = secret,
                        Order = val["order_id"].Value.ToString(),
                        NumberTrade = val["tid"].Value.ToString(),
                        Quantity = double.Parse(val["amount"].Value, System.Globalization.CultureInfo.InvariantCulture),
                        NonTrade = val["type"].Value != "Exchange Limit",
                        OpenTransId = int.Parse(val["order_id"].Value.ToString()),
                        Operation = val["type"].Value == "Buy"
                            ? "B"
                            : "S",
                        OrganizationCode = (key.Length > 12 && key[12] == '0') ? "DC0016600" : "DC0016612",
                        ClassCode = "CRYPTO",
                        DateTrade = time,
                        Date = time.Date,
                        NumTrans = int.Parse(val["tid"].Value.ToString()),
                        Volume = double.Parse(val["amount"].Value.ToString().Replace(".", _exchange._nfi.NumberDecimalSeparator)),
                    };

                    response.Add(rec);
                    // The check runs after each add, so limit 10 stops at 9 deals. A limit of 1 or
                    // less still returns the first deal.
                    if (response.Count + 1 >= limit)
                        break;
                }
                return response;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public List<TableClass.SecPosition> GetAccountInfo(String pubKey, String secKey)
        {
            var balansts = SendRequest(EnumApiMethod.POST, new BalancesRequest(nonce++.ToString()), needAuth: true, pubKey: pubKey, secKey: secKey );

            List<TableClass.SecPosition> response = new List<TableClass.SecPosition>();
            try
            {
                // The raw reply is wrapped as {"r": ...} so it can be read through the same
                // anonymous "r" shape as the ticker reply. It must be an array of objects for the
                // cast and loop to succeed.
                var resp = "{\"r\":" + balansts + "}";
                var jres = new { r = (object)"" };
                jres = JsonConvert.DeserializeAnonymousType(resp, jres);
                JArray ssJson = new JArray();
                ssJson = (JArray)JsonConvert.DeserializeObject(jres.r.ToString());
                foreach (JObject token in ssJson)
                {
                    // Rows whose currency is "usd" are skipped. Every other row is recorded under
                    // its currency with its amount as the balance.
                    if ((string)token["currency"] == "usd")
                    {
                        continue;
                    }
                    TableClass.SecPosition sp = new TableClass.SecPosition();
                    // The amount field is converted by Json.NET, so a string value such as "1.5"
                    // is accepted.
                    sp.Balance = (double)token["amount"];
                    sp.Symbol = ((string)token["currency"]).ToUpper();
                    sp.NameSymbol = _exchange.NameExchange;
                    sp.Account = pubKey;
                    sp.ClientCode = secKey;
                    // The update time is local time, not UTC.
                    sp.LastTimeUpdate = DateTime.Now;
                    sp.Skey = pubKey;
                    response.Add(sp);
                }
                return response;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The lookup table is filled once by the static constructor from Get(): the exchange's names
        /// of the order sides and types.
        /// </summary>
        public class EnumHelper
        {
            /// <summary>
            /// Keys are mixed. Order sides are stored as their names ("Buy", "Sell"), while order
            /// types are stored as boxed enum values, which compare by value as dictionary keys.
            /// </summary>
            private static Dictionary<object, string> enumStr;

            private static Dictionary<object, string> Get()
            {
                Dictionary<object, string> dictionary = new Dictionary<object, string>();
                dictionary.Add(OrderSide.Buy.ToString(), "buy");
                dictionary.Add(OrderSide.Sell.ToString(), "sell");
                dictionary.Add(OrderType.MarginMarket, "market");
                dictionary.Add(OrderType.MarginLimit, "limit");
                dictionary.Add(OrderType.MarginStop, "stop");
                dictionary.Add(OrderType.MarginTrailingStop, "trailing-stop");
                dictionary.Add(OrderType.ExchangeMarket, "exchange market");
                dictionary.Add(OrderType.ExchangeLimit, "exchange limit");
                return dictionary;
            }

            /// <summary>
            /// The response is null whenever the item is not in the table.
            /// </summary>
            public static string EnumToStr(object enumItem)
            {
                string response;
                bool result = enumStr.TryGetValue(enumItem, out response);
                // Passing OrderSide.Buy itself, rather than its name, finds no entry, because the
                // side keys are strings.
                return response;
            }


            /// <summary>
            /// The static constructor runs once, before the first EnumToStr call, so the table is
            /// always filled before lookup.
            /// </summary>
            static EnumHelper()
            {
				EnumHelper.enumStr = EnumHelper.Get();
            }
        }

        /// <summary>
        /// Writes each byte as two lowercase hex digits, so {0x0A, 0xFF} gives "0aff". The 48-byte
        /// HMAC-SHA384 hash becomes 96 characters. A null array gives an empty string.
        /// </summary>
        private string GetHexString(byte[] bytes)
        {
            string hexString = string.Empty;
            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    strB.Append(bytes[i].ToString("x2"));
                }
                hexString = strB.ToString();
            }
            return hexString;
        }

        public enum OrderSide
        {
            Buy,
            Sell
        }

        public enum OrderExchange
        {
            Bitfinex,
            Bitstamp,
            All
        }

        public enum OrderType
        {
            MarginMarket,
            MarginLimit,
            MarginStop,
            MarginTrailingStop,
            ExchangeMarket,
            ExchangeLimit
        }

        public string SendRequest(EnumApiMethod httpMethod, GenericRequest_v1 request, NameValueCollection values = null, Boolean needAuth = false, String pubKey = "", String secKey = "")
        {

            // The request's own path is passed as the URL path, so the path signed in the body and
            // the path requested always match. The values and needAuth arguments are not
            // forwarded.
            return SendRequest2(request, httpMethod.ToString(), request.request, pubKey, secKey);

        }

        /// <summary>
        /// Запрос v1 с подписью: запрос в JSON, его Base64 в X-BFX-PAYLOAD, HMAC-SHA384 от него
        /// секретным ключом в X-BFX-SIGNATURE; ответ биржи (и с ошибкой) текстом
        /// </summary>
        private string SendRequest2(object request, string httpMethod, string apiMethod, string pubKey = "", string secKey = "")
        {
            // The body is the plain JSON. The payload header carries the same JSON in Base64, and
            // the signature is computed over that Base64 text, not over the JSON.
            var json = JsonConvert.SerializeObject(request);
            var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
            var req = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(_exchange.Host.Data), apiMethod));
            req.Method = httpMethod;
            req.ContentType = "application/json";
            req.Headers["X-BFX-APIKEY"] = pubKey;
            req.Headers["X-BFX-PAYLOAD"] = payload;
            // The secret key's UTF-8 bytes form the HMAC key. An empty secret still produces a
            // signature, but one computed with an empty key.
            using (var hmac = new HMACSHA384(Encoding.UTF8.GetBytes(secKey)))
                req.Headers["X-BFX-SIGNATURE"] = GetHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(payload)));
            var body = Encoding.UTF8.GetBytes(json);
            // The headers must be set before the request stream is opened, and the body must be
            // written before GetResponse sends the request.
            using (var stream = req.GetRequestStream())
                stream.Write(body, 0, body.Length);
            try
            {
                using (var sr = new StreamReader(req.GetResponse().GetResponseStream()))
                    return sr.ReadToEnd();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (var sr = new StreamReader(ex.Response.GetResponseStream()))
                    return sr.ReadToEnd();
            }
        }

        public class NewOrderRequest : GenericRequest_v1
        {
            public NewOrderRequest(string nonce, string symbol, double amount, double price, string side, OrderType type)
            {
                this.request = "/v1/order/new";
                this.nonce = nonce;
                this.symbol = symbol;
                // The invariant culture keeps the decimal point, so 0.5 is sent as "0.5" whatever
                // the machine's locale.
                this.amount = amount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                this.price = price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                this.exchange = exchange;
                // A side name or type with no table entry gives null, which is serialized as a
                // JSON null.
                this.side = EnumHelper.EnumToStr(side);
                this.type = EnumHelper.EnumToStr(type);
            }
            public string symbol;
            public string amount;
            public string price;
            public string exchange;
            public string side;
            public string type;

        }


        public class CancelOrderRequest : GenericRequest_v1
        {
            public CancelOrderRequest(string nonce, string order_id)
            {
                this.request = "/v1/order/cancel";
                this.nonce = nonce;
                // Stored as a number, so the JSON carries order_id without quotes.
                this.order_id = long.Parse(order_id);
            }
            public long order_id;
        }

        public class OrdersRequest
        {
        }

        public class TradesRequest
        {
            public string limit;
        }

        /// <summary>
        /// Every public field is serialized as JSON, so an unset options list is sent as
        /// "options":null.
        /// </summary>
        public class GenericRequest_v1
        {
            public string request;
            public string nonce;
            public ArrayList options;
        }

        public class BalancesRequest : GenericRequest_v1
        {
            public BalancesRequest(string nonce)
            {
                this.request = "/v1/balances";
                this.nonce = nonce;
            }
        }

        public class WithdrawlRequest : GenericRequest_v1
        {
            public WithdrawlRequest(string nonce, string coinName, decimal amount, string address,
                                    string addressName = null)
            {
                this.request = "/v1/withdraw";
                this.nonce = nonce;
                // Unknown coin codes map to an empty string: "btc" gives "bitcoin", while "xyz"
                // gives "".
                this.withdraw_type = ConvertCoinToName(coinName);
                // Withdrawals are always taken from the "exchange" wallet.
                this.walletselected = "exchange";
                this.amount = amount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                this.address = address;
                // With no address name, payment_id is sent as an empty string rather than null.
                this.payment_id = addressName ?? "";
            }

            public string withdraw_type;
            public string walletselected;
            public string amount;
            public string address;
            public string payment_id;

            private string ConvertCoinToName(string coin)
            {
                switch (coin)
                {
                    case "btc":
                        return "bitcoin";
                    case "ltc":
                        return "litecoin";
                    case "eth":
                        return "ethereum";
                    case "etc":
                        return "ethereumc";
                    case "zec":
                        return "zcash";
                    case "xmr":
                        return "monero";
                    case "dash":
                        return "dash";
                    case "xprm":
                        return "ripple";
                    case "eos":
                        return "eos";
                    case "san":
                        return "santiment";
                    case "omg":
                        return "omisego";
                    case "bch":
                        return "bcash";
                    case "dsk":
                        return "datask";
                    case "avt":
                        return "aventus";
                    default:
                        return "";
                }
            }
        }

        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // The coin code is looked up in lower case; the address name goes as payment_id.
            var res = SendRequest(EnumApiMethod.POST,
                                  new WithdrawlRequest(nonce++.ToString(), withdrawModel.AssetCoin.ToLower(), withdrawModel.Amount,
                                                       withdrawModel.Adress, withdrawModel.AdressName), needAuth: true,
                                  pubKey: withdrawModel.PubKey, secKey: withdrawModel.SecKey);


            // The withdrawal is made when the exchange answers "success"; the raw response goes
            // into result_str, and its message into error otherwise.
            var ok = Answered(res) && (string)JToken.Parse(res).First?["status"] == "success";
            // If Answered failed, its Error text is used. If it passed but the status is not
            // "success", Error is null and the message is read from the first token of the reply
            // instead.
            var result = new WithdrawExmoModel
            {
                result = ok,
                error = ok ? null : Error ?? (string)JToken.Parse(res).First?["message"],
                result_str = res
            };

            return result;
        }

        /// <summary>
        /// Property names match the JSON keys so Json.NET can bind these objects directly.
        /// </summary>
        public class SymbolDetails
        {
            public string pair { get; set; }
            public long price_precision { get; set; }
            public double initial_margin { get; set; }
            public double minimal_margin { get; set; }
            public double maximum_order_size { get; set; }
            public double minimum_order_size { get; set; }
            public string expiration { get; set; }
        }

        public class Bids
        {
            public double price { get; set; }
            public double amount { get; set; }
            public string timestamp { get; set; }
        }

        public class Asks
        {
            public double price { get; set; }
            public double amount { get; set; }
            public string timestamp { get; set; }
        }

        /// <summary>
        ///Книга заявок
        /// </summary>
        public class OrderBook
        {
            public Bids[] bids { get; set; }
            public Asks[] asks { get; set; }
        }

        /// <summary>
        /// Unlike UpdateSymbolInfo, this timestamp is a long, so it binds only whole-number values.
        /// </summary>
        public class Trades
        {
            public long timestamp { get; set; }
            public long tid { get; set; }
            public double price { get; set; }
            public double amount { get; set; }
            public string exchange { get; set; }
            public string type { get; set; }
        }

        public class UpdateSymbolInfo
        {
            public double mid { get; set; }
            public double bid { get; set; }
            public double ask { get; set; }
            public double last_price { get; set; }
            public double low { get; set; }
            public double high { get; set; }
            public double volume { get; set; }
            public double timestamp { get; set; }
        }
    }
}
