/*
 * Connects the trading adapter to an exchange's public and private HTTP API. It converts pair
 * names between underscore and slash forms, pulls instruments, trading restrictions, recent trades
 * and order books, and writes them into the securities, tick history and order book objects held
 * by the exchange. Requests go straight through HttpClient when Rest is null, otherwise through
 * CryProxyCli, blocking on each reply. Each raw reply goes to a matching Update* parser, and
 * Update sends tagged replies ("GetTicks", "GetOrderBook", "ConnectionAlive" and so on) to the
 * same parsers. Private calls read the key and secret from the transaction parameters and are
 * signed by DoSign, whose nonce counter is static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Adapter.Common;
using Adapter.CryptoMarket.CryptoExmo;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.Model;
using Adapter.Model.Api;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using Exception = System.Exception;

namespace Adapter.CryptoMarket.CryptoLivecoin
{
    public class DataLivecoin : CryptoApiClient
    {
        public List<LoadHisrotyTick> DataLoadHisrotyTicks { get; set; }
        /// <summary>
        /// The exchange passed to the constructor; each Tick is created with it, and SetTime writes
        /// its _timeMiddleBetweenMessages.
        /// </summary>
        private LivecoinClass _exchange;
        private string _classCode;
        private string _publicApiUrl;
        /// <summary>
        /// Set by GetTiks to the security name in slash form, e.g. "ETH_BTC" becomes "ETH/BTC".
        /// </summary>
        public string _instr;
        private List<LoadHisrotyTick> _historyTicks;

        public DataLivecoin(LivecoinClass exchange)
        {
            _exchange = exchange;
            _classCode = "LIVECOIN";
            _publicApiUrl = "https://api.livecoin.net/";
        }

        /// <summary>
        /// Replace swaps every underscore, so a name with two underscores gets two slashes.
        /// </summary>
        public override string ToSymbol(string pair)
        {
            //то есть нужно привести формат input к формату output
            // input: "BTC_USD"
            // output: "BTC/USD"
            return pair.Replace("_", "/");
        }

        public override string ToPair(string symbol)
        {
            //то есть нужно привести формат input к формату output
            // input: "BTC/USD"
            // output: "BTC_USD"
            return symbol.Replace("/", "_") ;
        }
        /// <summary>
        /// Drops the first seven characters and the last one of the reply before parsing, so for a
        /// 20-character reply characters 7 to 18 are parsed; a reply shorter than eight characters
        /// makes Substring throw. Each entry becomes a security keyed by its id and named by
        /// base_symbol.
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            var ns = new List<ISecurity>();
            var _instruments = _Exchange.Connectivity.HttpClient.GetStringAsync(_publicApiUrl + "public/instruments?reference_symbol").Result;
            var entityParsed = _instruments.Substring(7, _instruments.Length - 8);
            dynamic ci = JsonConvert.DeserializeObject(entityParsed );
            foreach( var i in ci )
            {
                var ss = _Exchange.CreateSecurity(_classCode, i.id.ToString(), i.base_symbol.ToString() );
                // Overwrites the class code given to CreateSecurity, so the security carries
                // "Ccoins" rather than _classCode.
                ss.CLASS_CODE = "Ccoins";
                ss.Decimals = Convert.ToInt32( i.pricePrecision );
                ss.ShortName = i.base_symbol.ToString();
                ss.Code = i.base_symbol.ToString();
                ss.Type = "Crypto";
                ss.UnderlyingSecurity = i.base_symbol.ToString();
                ns.Add(ss);
            }

            return ns;
        }

        public void UpdateSecuritiesInfo(LoadHisrotyTick pair,  bool useProxy)
        {

            // CheckDifTime returns true, so this guard does not stop the call.
            if (!CheckDifTime())
                return;
            var pairName = ToPair( pair.Symbol );
            // The proxy is used only when Rest is set and useProxy is true; every other case goes
            // through HttpClient.
            var resp = Rest!= null && useProxy ? _Exchange.Connectivity.CryProxyCli.SetRequest(_publicApiUrl + "/public/restriction/all", "GET", "","","") : _Exchange.Connectivity.HttpClient.GetStringAsync($"{_publicApiUrl}/public/restriction/all").Result;
            if (resp == null)
                return;
            UpdateSecuritiesInfoM(resp, pair );
        }

        /// <summary>
        /// Only the first restriction of each entry is compared, against pair.Symbol in slash form.
        /// The loop stops at the first match, and no match leaves the pair unchanged. Also reached
        /// from Update under the "GetSecurities" tag.
        /// </summary>
        public void UpdateSecuritiesInfoM(string resp, LoadHisrotyTick pair)
        {
            if (resp == null)
                return;

            var seep = Convert.ToDecimal(pair.Security.Step);
            dynamic restrictions = JsonConvert.DeserializeObject(resp);
            foreach (var vp in restrictions)
            {
                if (vp.restrictions[0].currencyPair.Value == pair.Symbol.Replace("_", "/"))
                {
                    pair.MinPricePrecision = Convert.ToDecimal(vp.restrictions[0].minLimitQuantity);
                    pair.MaxPricePrecision = Convert.ToDecimal(vp.restrictions[0].maxLimitPrice);
                    // Example: minLimitQuantity 0.01 and maxLimitPrice 100 give step 99.99; with
                    // Security.Step 0.5 the first check does not fire, and the second sets Step to
                    // 99.99.
                    var step = pair.MaxPricePrecision - pair.MinPricePrecision;

                    if (seep > 0 && step > 0 )
                    {
                        if (seep > step )
                            pair.Security.Step = Convert.ToDouble(step);
                    }

                    if (step != 0)
                        pair.Security.Step = Convert.ToDouble(step);
                    break;
                }
            }
        }

        /// <summary>
        /// Records the gap to the previous update time only when the new time is later. After more
        /// than 30 gaps it derives the average interval from the seconds-and-milliseconds part of
        /// the latest time, drops the oldest gap and scales the result by 0.9.
        /// </summary>
        private void SetTime(DateTime date)
        {
            var timeBefore = _lastTimeUpdate;
            _lastTimeUpdate = date;
            if ( timeBefore > DateTime.MinValue && timeBefore != date)
            {
                if (timeBefore < _lastTimeUpdate)
                {
                    var itemTimespan = date - timeBefore;
                    _difTimeList.Add(itemTimespan.TotalMilliseconds);
                    if (_difTimeList.Count > 30)
                    {
                        // Example: an update at second 12, millisecond 500 gives 12500; with 31
                        // gaps, 12500 / 31 is 403 in integer division, and 403 * 0.9 = 362.7 is
                        // cast to 362.
                        var latsUpdate = _lastTimeUpdate.Second * 1000 + _lastTimeUpdate.Millisecond;
                        _exchange._timeMiddleBetweenMessages =  (latsUpdate / _difTimeList.Count);
                        _difTimeList.RemoveAt(0);

                        _exchange._timeMiddleBetweenMessages = (int)(_exchange._timeMiddleBetweenMessages * 0.9);
                    }
                }
            }
        }

        /// <summary>
        /// serverTime is read as seconds since the Unix epoch in UTC and then converted to local
        /// time.
        /// </summary>
        public void GetServerTime()
        {
            var result1 = DateTime.Now;

            var resp = _Exchange.Connectivity.HttpClient.GetStringAsync(_publicApiUrl + "exchange/server-time").Result;

            dynamic r = JsonConvert.DeserializeObject(resp);
            result1 = new DateTime(1970, 1, 1, 0, 0, 0, 0, new System.Globalization.GregorianCalendar(), DateTimeKind.Utc);
            result1 = result1.AddSeconds(r.serverTime).ToLocalTime();
        }
        public bool CheckDifTime()
        {
            return true;
        }

        private double nonce;
        private DateTime _lastTimeUpdate;
        private List<double> _difTimeList = new List<double>();
        private int Deep;
        /// <summary>
        /// Fetches recent trades for pair.Symbol and passes them to UpdateTick.
        /// </summary>
        public void GetTiks(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            if (!CheckDifTime())
                return;

            _instr = pair.Security.Name.Replace("_", "/");

            var method = "recenttrades";
            var param = "&currencyPair=" + pair.Symbol;

            if (Rest == null)
            {
                var resp = _Exchange.Connectivity.HttpClient.GetStringAsync($"{_publicApiUrl}exchange/{method}?{param}").Result;
                UpdateTick(resp, pair);
            }
            else
            {
                string resp = useProxy
                  ? _Exchange.Connectivity.CryProxyCli.SetRequest(_publicApiUrl + $"exchange/{method}?{param}", "GET", "","method","GetTicks")
                  : _Exchange.Connectivity.HttpClient.GetStringAsync($"{_publicApiUrl}exchange/{method}?{param}").Result;

                // In this branch a reply containing "<" is treated as non-JSON and requested again
                // through CryProxyCli before parsing.
                if (resp.Contains("<"))
                    resp = _Exchange.Connectivity.CryProxyCli.SetRequest(_publicApiUrl + $"exchange/{method}?{param}", "GET", "","method","GetTicks");
                UpdateTick(resp, pair);
            }
        }


        /// <summary>
        /// An empty or unparsable reply returns before any tick is touched. Otherwise each trade
        /// that is new by both id and time is turned into a Tick and pushed into the pair's
        /// history.
        /// </summary>
        private void UpdateTick(string resp, LoadHisrotyTick pair)
        {
            if (resp == null || resp.Trim() == "")
                return;
            dynamic trades;
            try
            {
                trades = JsonConvert.DeserializeObject(resp);
            }
            catch 
            {
                return;
            }

            var ticks = pair.GetNeedTickToUpdate();
            // The cutoff is the time of the newest tick the pair still needs to update, or
            // TimeInstallPrice when that list is empty.
            var timeLastTick = ticks.Count > 0 ? ticks[ticks.Count - 1].Date : pair.ParametrsChange.TimeInstallPrice;


            foreach (var tick in trades)
            {
                // Only trade ids above the last stored id pass, so trades the pair already has are
                // skipped.
                if (Convert.ToInt64(tick.id) > pair.GetLastTicksId())
                {
                    var trade = new Tick(_exchange);

                    DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
                    // timestamp is read as milliseconds since the Unix epoch in UTC.
                    dtDateTime = dtDateTime.AddMilliseconds(((double)tick.timestamp));
                    var date = dtDateTime;
                    // The Id comes from the date's 100-nanosecond ticks, so two trades in the same
                    // millisecond get the same Id.
                    trade.Id = Convert.ToInt64(date.Ticks.ToString());
                    trade.Date = date;
                    // A trade must be strictly later than the cutoff and no earlier than
                    // TimeInstallPrice.
                    if (trade.Date <= timeLastTick || trade.Date < pair.ParametrsChange.TimeInstallPrice)
                        continue;
                    trade.Volume = tick.quantity;
                    trade.Price = tick.price;
                    // The side is stored opposite to the feed's type: "buy" in any letter case
                    // becomes "Sell", anything else becomes "Buy".
                    trade.BuySell = tick.type.ToLower() == "buy" ? "Sell" : "Buy";
                    pair.UpdateTicks(trade, true, nameof(DataLivecoin));
                }
            }

            // Uses the cutoff computed before the loop, not the time of the trades just added.
            SetTime(timeLastTick);
        }
        /// <summary>
        /// The query uses pair.Name, asks for ungrouped prices and fixes the depth at 30.
        /// </summary>
        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            if (!CheckDifTime())
                return;

            var param = $"?currencyPair={pair.Name}&groupByPrice=false&depth=30";
            var _method = "public/exchange/order_book";

            {
                if (Rest == null)
                    UpdateOrderBook(_Exchange.Connectivity.HttpClient.GetStringAsync(_publicApiUrl + _method+ param).Result, ToPair(pair.Name), DateTime.Now);
                else
                {
                    string resp = useProxy
                      ? _Exchange.Connectivity.CryProxyCli.SetRequest(_publicApiUrl + _method+ param, "GET", "","method","GetOrderBook")
                      : _Exchange.Connectivity.HttpClient.GetStringAsync(_publicApiUrl + _method+ param).Result;

                    // As in GetTiks, a reply containing "<" is fetched again through the proxy.
                    if (resp.Contains("<"))
                        resp = _Exchange.Connectivity.CryProxyCli.SetRequest(_publicApiUrl +  _method+ param, "GET", "","method","GetOrderBook");

                    UpdateOrderBook(resp, ToPair(pair.Name), DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Rebuilds the book for pair from one snapshot. A reply that fails to parse returns early
        /// and leaves the previous book as it was. Every level is stamped with curTime.
        /// </summary>
        public void UpdateOrderBook(string resp, string pair, DateTime curTime)
        {
            if (resp == null || resp.Trim() == "")
                return;

            dynamic orderBook;
            try
            {
                orderBook = JsonConvert.DeserializeObject(resp);
            }
            catch 
            {
                return;
            }

            var book = _Exchange.GetOrderBook(pair) as OrderBook;
            // Both sides are cleared before refilling, so the book holds only levels from this
            // snapshot.
            book.Bids.Clear();
            book.Offers.Clear();
            

            foreach (var ask in orderBook.asks)
            {
                var qty = ask.quantity;
                var price = ask.price;

                // Zero-quantity levels are skipped on both sides.
                if (qty == 0)
                    continue;
                var od = new ConnectorOrderBook(book);
                od.Quantity = Convert.ToDouble(qty);
                od.Price = Convert.ToDouble(price);
                od.Side = "Offer";
                od.Time = curTime;
                book.AddOrder(od);
            }
            foreach (var ask in orderBook.bids)
            {
                var qty = ask.quantity;
                var price = ask.price;

                if (qty == 0)
                    continue;
                var od = new ConnectorOrderBook(book);
                od.Quantity = Convert.ToDouble(qty);
                od.Price = Convert.ToDouble(price);
                od.Side = "Bid";
                od.Time = curTime;
                book.AddOrder(od);
            }
        }
        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
            //no data
        }

        /// <summary>
        /// Новый ордер
        /// </summary>
        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            var part = "/3/order/create";
            // Sends half of trade.Qty as the quantity, formatted with invariant culture. The price
            // always has two decimals, so 1234.567 becomes "1234.57".
            string query = "quantity=" + FormattableString.Invariant($"{trade.Qty/2}") + "&price=" + string.Format(CultureInfo.InvariantCulture, "{0:F2}", trade.Price);
            // The secret comes from "DataKeyOfUser" and the key from "SecondKeyOfUser"; DoSign
            // receives them in that role order.
            var secret = param.GetParam("DataKeyOfUser") as string;
            var key = param.GetParam("SecondKeyOfUser") as string;



            if (this.Rest == null)
            {
                var request0 = (System.Net.HttpWebRequest) WebRequest.Create(_publicApiUrl + part);
                request0.Method = "POST";
                // DoSign must run before the body is written: it prepends the nonce to query by
                // ref and adds the Sign header. The empty endpoint means the signature covers only
                // the parameters.
                DoSign(ref request0, ref query, "", key, secret);
                request0.ContentType = "application/x-www-form-urlencoded";
                using (var writer0 = new System.IO.StreamWriter(request0.GetRequestStream()))
                    writer0.Write(query);
                using (var response0 = request0.GetResponse())
                using (var reader0 = new System.IO.StreamReader(response0.GetResponseStream()))
                    return reader0.ReadToEnd();
            }

            // With Rest set, the unsigned query and both keys go to the proxy under the
            // "PostOrder" tag, and its reply string is returned.
            return this.Connectivity.CryProxyCli.SetRequest(_publicApiUrl + part, "POST", query,"method","PostOrder", "", key, secret);
        }

        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            var query = string.Format("id={0}", trade.NumberMarket);
            var part = "/exchange/cancellimit";
            // A cancel request is sent only when Rest is set and the trade's connector name
            // contains "Crypto"; otherwise the method does nothing.
            if (this.Rest != null && trade.ConnectorName.Contains("Crypto"))
            {
                var secret = param.GetParam("DataKeyOfUser") as string;
                var key = param.GetParam("SecondKeyOfUser") as string;
                var stringResult = this.Connectivity.CryProxyCli.SetRequest(_publicApiUrl + part, "POST", query,"method", "TransOrderUserCancel", "", key, secret);
            }
        }

        public List<Orders> GetCancelOrders(string key, string secret, int limit)
        {
            return null;
        }

        public List<Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            return new List<Orders>();
        }


        /// <summary>
        /// Converts the pair to underscore form, fetches the user's trades through the proxy and
        /// publishes them through UpdateUserDeal; the method itself returns null.
        /// </summary>
        public List<Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
             string symbol = symbols.Replace("/", "_");
            var method = "exchange/trades";
            string param = "currencyPair=" + symbol;
            var resp = Connectivity.CryProxyCli.SetRequest(_publicApiUrl + method+"?"+param, "GET", "","method", "Transactions", "", key, secret);
            UpdateUserDeal(resp);

           return null;
        }
        private void UpdateUserDeal(string resp)
        {
            if (resp == null || resp.Trim() == "")
                return;
            dynamic trades;
            try
            {
                trades = JsonConvert.DeserializeObject(resp);
            }
            catch
            {
                return;
            }
            foreach (var tradesItem in trades)
            {
                var deal = new MyTrade();
                DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
                dtDateTime = dtDateTime.AddMilliseconds(((double)tradesItem.timestamp));

                
                deal.Time = dtDateTime;

                // A nonzero clientOrderId is used directly. When it is zero, the parent number
                // comes from the first listTrade entry whose NumberMarket parses to that value, or
                // null when there is none; a non-numeric NumberMarket makes long.Parse throw.
                deal.NumberOrderParent = (long)tradesItem.clientOrderId != 0 ? tradesItem.clientOrderId.ToString()
                       : _Exchange.listTrade.FirstOrDefault(val => long.Parse(val.Order.NumberMarket) == (long)tradesItem.clientOrderId)
                           ?.NumberUser.ToString();
                deal.Volume = (double)tradesItem.quantity;
                deal.Price = (double)tradesItem.price;
                // Here the side maps directly: exactly "buy" gives "Buy", anything else gives
                // "Sell".
                deal.Side = (string)tradesItem.type == "buy" ? "Buy" : "Sell";
                _Exchange.EventMyTradeUpdate(deal);
            }
        }
        /// <summary>
        /// Always returns an empty list. With Rest set it sends an "auth" request under the
        /// "ConnectionAlive" tag, the same name Update switches on to build balance positions.
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            List<SecPosition> positions = new List<SecPosition>();
            string query = "auth";
            if (this.Rest != null)
            {
                var stringResult =
                    this.Connectivity.CryProxyCli.SetRequest(_publicApiUrl + query, "POST", query, "method",
                        "ConnectionAlive");
            }

            return positions;


        }

        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return new WithdrawExmoModel();
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {

        }
        /// <summary>
        /// Does nothing when pubKey is null. Otherwise parameters is rewritten for the caller, e.g.
        /// "quantity=1&amp;price=2.00" becomes "nonce=N&amp;quantity=1&amp;price=2.00", and this
        /// string is what the caller must then send.
        /// </summary>
        public override void DoSign(ref HttpWebRequest wr, ref string parameters, string endpoint, string pubKey, string secKey)
        {
            if (pubKey != null)
            {

                // The nonce is built from the Unix time in milliseconds times 1000, and never
                // falls below the last nonce used plus one.
                var nonce = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() * 1000, _nounce);
                // _nounce is static, so the nonce keeps rising across all instances in the
                // process, even when two calls fall in the same millisecond.
                _nounce = nonce + 1;

                parameters = $"nonce={nonce}&" + (parameters ?? "");
                // The HMAC-SHA256 is keyed with secKey over the endpoint followed by the
                // parameters, and is sent Base64-encoded in the "Sign" header.
                wr.Headers.Add("Sign", Convert.ToBase64String(new System.Security.Cryptography.HMACSHA256(System.Text.Encoding.UTF8.GetBytes(secKey))
                    .ComputeHash(System.Text.Encoding.UTF8.GetBytes(endpoint + parameters))));
            }
        }


        static long _nounce = 0;
        /// <summary>
        /// Sends a reply to the parser named by typeRequest; "GetHistoricalData" reuses UpdateTick,
        /// and unknown tags are ignored.
        /// </summary>
        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {
            switch (typeRequest)
            {
                case ("GetTicks"):
                {
                    UpdateTick(result, history);
                    break;
                }
                case ("GetSecurities"):
                {
                    UpdateSecuritiesInfoM(result, history);
                    break;
                }
                case ("GetOrderBook"):
                {
                    UpdateOrderBook(result, history.Name, curTime);
                    break;
                }
                case ("GetHistoricalData"):
                {
                    UpdateTick(result, history);
                    break;
                }

                case ("ConnectionAlive"):
                {
                    // A "[]" reply creates no positions.
                    if (result != "[]")
                    {
                        // As in GetTickers, the first seven characters and the last one are
                        // stripped before parsing.
                        var b = result.Substring(7, result.Length - 8);

                        dynamic be = JsonConvert.DeserializeObject(b);

                        var _trader = this.Connectivity.AccountInfo;
                        // Equity becomes a "Client Money" / "Limit Currency" position with equal
                        // current and begin values. It is raised through
                        // SecurityBalanceConnectionEvent before its parameters are force-updated.
                        var posLimitCur = new Position(this._Exchange);
                        posLimitCur.ClientCode = _trader;
                        posLimitCur.Asset = "Client Money";
                        posLimitCur.SecurityCode = "Limit Currency";
                        posLimitCur.CurrentPosition =
                            Convert.ToDouble(be.equity);
                        posLimitCur.BeginPosition = Convert.ToDouble(be.equity);
                        SecurityBalanceConnectionEvent(posLimitCur);
                        posLimitCur.ForcingUpdateAllParameters();

                        // Each currency except BCH becomes a position whose current and begin
                        // values are both its available amount.
                        foreach (var cc in be.currency)
                        {
                            if (cc.currency.ToString() == "BCH")
                                continue;
                            var pos = new Position(this._Exchange);
                            pos.ClientCode = _trader;
                            pos.Asset = _trader;
                            pos.SecurityCode = cc.currency.ToString();
                            pos.CurrentPosition = Convert.ToDouble(cc.available);
                            pos.BeginPosition = Convert.ToDouble(cc.available);
                            SecurityBalanceConnectionEvent(pos);
                            pos.ForcingUpdateAllParameters();
                        }

                        break;
                    }

                    break;
                }
            }
        }
    }
}
