/*
 * Pulls the instrument list from the Deribit public REST API and turns each JSON entry into an
 * Instrument, either all entries or only those matching a currency and kind. Account, order and
 * cancel calls all go through SendRequest with a public and secret key pair, and build their
 * results only when it returns a non-null response. Failures in the instrument fetch are reported
 * through SystemEvents.OnError and never reach the caller, which simply gets an empty list. A
 * static counter under a static lock feeds the Nonce property, so nonce values are shared by every
 * instance of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Http;
using Adapter.CryptoMarket.CryptoBinance.Enums;
using Adapter.CryptoMarket.Utilities;
using Adapter.Model;
using Newtonsoft.Json.Linq;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Models;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using System.Collections.Specialized;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Adapter.CryptoMarket.CryptoDerebit
{
    class DataDerebit : RequestCryptoAsync
    {
        private DerebitClass _exchange;
        private string _classCode;
        private List<LoadHisrotyTick> cdb;
        private string responsTmp;
        private DateTime _epoch;
        /// <summary>
        /// Shared by all instances and only read or changed inside the lock on _lock, so concurrent
        /// Nonce reads never see the same counter value.
        /// </summary>
        private static int _nonce = 0;
        private static readonly object _lock = new object();

        public List<LoadHisrotyTick> DataLoadHisrotyTicks { get; set; }

        /// <summary>
        /// A null exchange returns at once, leaving _exchange, _classCode and _epoch at their
        /// defaults; GetAccountInfo then throws when it reads _exchange, if it gets a response.
        /// </summary>
        public DataDerebit(DerebitClass exchange)
        {
            if (exchange == null)
            {
                return;
            }

            this._exchange = exchange;
            _classCode = "DEREBIT";
            // Unix epoch with DateTimeKind.Unspecified, for turning epoch-based timestamps into
            // DateTime values.
            _epoch = new DateTime(1970, 1, 1);
        }

        /// <summary>
        /// Fetches every instrument the endpoint lists, with no filtering; a null response stream
        /// or any exception both end in an empty list, so callers cannot tell "no instruments" from
        /// "request failed".
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            var url_api = $"https://deribit.com/api/v1/public/getinstruments";
            try
            {
                var myHttpWebResponse = HttpGet(url_api);
                var responseArray = myHttpWebResponse.GetResponseStream();
                string text;
                if (responseArray != null)
                {
                    var myStreamReader = new System.IO.StreamReader(responseArray);
                    text = myStreamReader.ReadToEnd();
                    myStreamReader.Close();

                    // The dynamic JSON lets each entry's fields be read by name below; a field
                    // absent from an entry comes back as null rather than throwing, until it is
                    // converted.
                    dynamic json = JsonConvert.DeserializeObject(text);
                    List<ISecurity> securitylist = new List<ISecurity>();
                    foreach (dynamic avalibleInstruments in json)
                    {
                        var quotedCurrency = avalibleInstruments.quotedCurrency;
                        var instrumentName = avalibleInstruments.instrumentName;
                        var expiryDate = avalibleInstruments.expiryDate;
                        var posSize = avalibleInstruments.posSize;
                        var minTradeAmount = avalibleInstruments.minTradeAmount;
                        var item = new Instrument();
                        item.Symbol = quotedCurrency;
                        item.Name = instrumentName;
                        item.DecimalsInName = posSize;
                        // Start date and time are fixed to zero, while both the end date and end
                        // time take the raw expiryDate value.
                        item.DatBegin = 000000;
                        item.DatEnd = expiryDate;
                        item.TimBegin = 000000;
                        item.TimEnd = expiryDate;
                        item.MinPriceIncrement = 0;
                        item.LoadHistory = false;
                        // minTradeAmount is converted to int through the dynamic JSON value, so a
                        // fractional minimum is not kept here; its text form is kept unchanged in
                        // inBase.
                        item.lotsize = (int) minTradeAmount;
                        item.inBase = minTradeAmount.ToString();
                        item.stepPrice = 0;
                        item.priceStep = 0;
                        item.gotSec = true;
                        item.strike = 0;
                        item.take = true;
                        securitylist.Add(item);
                    }

                    return securitylist;
                }
            }
            catch (Exception e)
            {
                // Only the message is carried into the new exception, so the original stack trace
                // and exception type do not reach the error handler.
                SystemEvents.OnError(new Exception(e.Message));
            }
            return new List<ISecurity>();
        }

        /// <summary>
        /// Same fetch and mapping as the parameterless overload, but entries whose quotedCurrency
        /// differs from currency, or whose kind differs from type, are skipped before any
        /// Instrument is built.
        /// </summary>
        public List<ISecurity> GetTickers(string currency, string type)
        {
            var url_api = $"https://deribit.com/api/v1/public/getinstruments";
            try
            {
                var myHttpWebResponse = HttpGet(url_api);
                var responseArray = myHttpWebResponse.GetResponseStream();
                string text;
                if (responseArray != null)
                {
                    var myStreamReader = new System.IO.StreamReader(responseArray);
                    text = myStreamReader.ReadToEnd();
                    myStreamReader.Close();

                    dynamic json = JsonConvert.DeserializeObject(text);
                    List<ISecurity> securitylist = new List<ISecurity>();
                    foreach (dynamic avalibleInstruments in json)
                    {
                        var quotedCurrency = avalibleInstruments.quotedCurrency;
                        if (quotedCurrency != currency) continue;
                        var kind = avalibleInstruments.kind;
                        if (kind != type) continue;
                        var instrumentName = avalibleInstruments.instrumentName;
                        var expiryDate = avalibleInstruments.expiryDate;
                        var posSize = avalibleInstruments.posSize;
                        var minTradeAmount = avalibleInstruments.minTradeAmount;
                        var item = new Instrument();
                        item.Symbol = quotedCurrency;
                        item.Name = instrumentName;
                        item.DecimalsInName = posSize;
                        item.DatBegin = 000000;
                        item.DatEnd = expiryDate;
                        item.TimBegin = 000000;
                        item.TimEnd = expiryDate;
                        item.MinPriceIncrement = 0;
                        item.LoadHistory = false;
                        item.lotsize = (int) minTradeAmount;
                        item.inBase = minTradeAmount.ToString();
                        item.stepPrice = 0;
                        item.priceStep = 0;
                        item.gotSec = true;
                        item.strike = 0;
                        item.take = true;
                        securitylist.Add(item);
                    }

                    return securitylist;
                }
            }
            catch (Exception e)
            {
                SystemEvents.OnError(new Exception(e.Message));
            }
            return new List<ISecurity>();
        }

        public TimeFrameTransformModel.Candles GetHistoricalDataToDl(AvalibleInstrumentsModel symbol,
            string timeFrame,
            DateTime dateStart, DateTime dateEnd)
        {
            return new TimeFrameTransformModel.Candles {Values = null};
        }

        public void GetHistoricalData(LoadHisrotyTick pair)
        {
        }

        private void UpdateHistory(LoadHisrotyTick pair, string resp, string typeTimeFrame, int timeFrame)
        {
        }

        /// <summary>
        /// Always adds "?" between Url and Data, so an empty Data still gives a URL ending in "?";
        /// surrounding whitespace is trimmed from the response body.
        /// </summary>
        private string GET(string Url, string Data)
        {
            WebRequest req = WebRequest.Create(Url + "?" + Data);
            WebResponse resp = req.GetResponse();
            StreamReader sr = new StreamReader(resp.GetResponseStream());
            return sr.ReadToEnd().Trim();
        }

        /// <summary>
        /// Yields at most one entry: a fixed BTC FortsMoney record, tagged with the exchange's
        /// class code and trading account id, built only when SendRequest returns a non-null value.
        /// </summary>
        public List<FortsMoney> GetAccountInfo(string pubKey, string secKey)
        {
            dynamic json = SendRequest(ApiMethod.POST, "", pubKey, secKey);
            List<FortsMoney> fortsMoneyList = new List<FortsMoney>();
            if (json != null)
            {
                FortsMoney te = new FortsMoney
                {
                    money_denom = 1,
                    currentvalue = 1,
                    status = "status",
                    money_asset = "BTC",
                    saldo = 0,
                    portfolio_id = _exchange._classCode,
                    money_pos_asset = "BTC",
                    firm_id = _exchange._trdAccId,
                    client = "balances",
                    security_nominal_value = 0
                };
                fortsMoneyList.Add(te);
            }
            return fortsMoneyList;
        }

        /// <summary>
        /// Clears the Position list and returns that same list object, so every caller holds a
        /// reference to one shared list that the next call empties again.
        /// </summary>
        public List<FortsPosition> GetBalance(string pubKey, string secKey)
        {
            dynamic json = SendRequest(ApiMethod.POST, "", pubKey, secKey);

            Position.Clear();

            return Position;
        }

        /// <summary>
        /// Sends a POST and then a GET; the GET carries the pair and, only when orderId has a
        /// value, the order id as text.
        /// </summary>
        public List<Orders> GetAllOrders(string pubKey, string secKey, string symbol, long? orderId = null,
            int limit = 500,
            long recvWindow = 50000)
        {
            dynamic json = SendRequest(ApiMethod.POST, "", pubKey, secKey);
            var parameters = new NameValueCollection { };
            parameters["pair"] = symbol;
            if (orderId != null) parameters["orderId"] = orderId.Value.ToString();

            json = SendRequest(ApiMethod.GET, "", pubKey, secKey, parameters);

            return null;
        }

        public List<Orders> GetAllHistoryOrders(string pubKey, string secKey, string symbol, long? orderId = null,
            int limit = 500,
            long recvWindow = 50000)
        {
            dynamic json = SendRequest(ApiMethod.POST, "", pubKey, secKey);
            var parameters = new NameValueCollection {};
            parameters["pair"] = symbol;

            json = SendRequest(ApiMethod.GET, "", pubKey, secKey, parameters);

            return null;
        }

        /// <summary>
        /// Maps status text to code strings by exact, case-sensitive match: "canceled", "unfilled"
        /// and "EXPIRED" all give "51", while "expired" in lower case falls through to "101", as
        /// does any other unknown value.
        /// </summary>
        public string GetStatus(string status)
        {
            if (status == "open") return "47";
            if (status == "canceled") return "51";
            if (status == "closed") return "2";
            if (status == "unfilled") return "51";
            if (status == "partial-filled") return "50";
            if (status == "EXPIRED") return "51";

            return "101";
        }

        public IEnumerable<Deal> GetTradeList(string pubKey, string secKey, string symbol, long id)
        {
            return null;
        }

        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param,
            OrderType orderType = OrderType.LIMIT,
            TimeInForce timeInForce = TimeInForce.GTC, double icebergQty = 0d, long recvWindow = 50000)
        {
            return null;
        }

        /// <summary>
        /// Issues a DELETE to the order endpoint with the trade's order number, and records a
        /// cancel entry only when the response is non-null.
        /// </summary>
        public void CancelOrder(TradesOpen trade, ParamOfTransactionModel param, string idKill)
        {
            string endpoint = "/api/v1/order";
            var parameters = new NameValueCollection
            {
                {"market_type", "REGULAR"},
                {"order_id", trade.OrderNo.ToString()}
            };

            dynamic json = new JObject();

            json = SendRequest(ApiMethod.DELETE, endpoint, param.Public, param.Private, parameters);

            if (json != null)
            {
                // Status "51" is the same code GetStatus gives for a canceled order, so cancel
                // records and mapped statuses agree.
                var listCancelOrders = new ListCancelOrders
                {
                    Code = trade.IdMessage,
                    transactionID = idKill,
                    SecCode = trade.SecCode,
                    OrderNo = trade.OrderNo,
                    Status = "51",
                    AccruedInt = 0
                };
                // The Contains check keeps an entry out when the list already holds one judged
                // equal by ListCancelOrders' own equality.
                if (!ListCancelOrdersList.Contains(listCancelOrders)) ListCancelOrdersList.Add(listCancelOrders);
            }
        }

        public string SendRequest(ApiMethod httpMethod, string endpoint, string pubKey, string secKey,
            NameValueCollection values = null)
        {
            return null;
        }

        /// <summary>
        /// Relies on NameValueCollection.Get joining repeated values with commas: after
        /// Add("s","x") and Add("s","y"), the value "x,y" is stored as the array {"x","y"} when
        /// handleMultipleValuesPerKey is set, while a single "x" stays a plain string.
        /// </summary>
        private static Dictionary<string, dynamic> NvcToDictionary(NameValueCollection nvc,
            bool handleMultipleValuesPerKey)
        {
            var result = new Dictionary<string, dynamic>();
            foreach (string key in nvc.Keys)
            {
                var val = nvc.Get(key);

                if (handleMultipleValuesPerKey)
                {
                    // A key whose value is null makes Split throw here, so callers passing true
                    // must give every key a value.
                    string[] vals = val.Split(',');
                    if (vals.Length > 1)
                        result.Add(key, vals);
                    else
                        result.Add(key, vals.First());
                }
                else
                    result.Add(key, val);
            }


            return result;
        }

        /// <summary>
        /// Writes each byte as two lower-case hex digits, so {0x0A, 0xFF} becomes "0aff"; the
        /// builder is sized at two characters per byte up front, and a null array throws.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        private string Nonce
        {
            get
            {
                lock (_lock)
                {
                    // At int.MaxValue the counter is returned unchanged and no longer increments;
                    // otherwise the result is the counter plus the current UTC millisecond and
                    // hour, then the counter is incremented. With counter 5, millisecond 250 and
                    // hour 13 the result is "268" and the counter becomes 6. The two UtcNow reads
                    // are separate, so they can fall on either side of a clock tick.
                    return _nonce == int.MaxValue
                        ? Convert.ToString(_nonce, 10)
                        : Convert.ToString((_nonce++) + DateTime.UtcNow.Millisecond + DateTime.UtcNow.Hour, 10);
                }
            }
        }

        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {
        }
    }
}
