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
        private YobitClass _exchange;
        private string _classCode;
        /// <summary>
        /// Static, so the nonce counter and its lock are shared by every DataYobit instance in the
        /// process.
        /// </summary>
        private static int _nonce = 0;
        private static readonly object _lock = new object();
        /// <summary>
        /// The initial capacity of 100 only pre-sizes the list and does not cap how many entries it
        /// can hold.
        /// </summary>
        List<double> _difTimeList = new List<double>(100);
        DateTime _lastUpdateDateTime;

        public List<LoadHisrotyTick> DataLoadHisrotyTicks { get; set; } = new List<LoadHisrotyTick>();
        private int Deep = 0;

        private string tapi = "https://yobit.net/tapi/";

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
            return Math.Abs((DateTime.Now - time).TotalMinutes) <= 1;
        }

        #region Securities

        public List<ISecurity> GetTickers()
        {
            try
            {
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetTickers ERROR:--" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Property names are lower-case on purpose, so Newtonsoft.Json can map the JSON fields by
        /// name.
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
            /// <summary>
            /// Typed as object, so any JSON shape deserializes here without failing.
            /// </summary>
            public object pairs { get; set; }
        }

        public void UpdateSecuritiesInfo(string symbols, bool useProxy)
        {
            // Fetching and parsing are kept apart, so UpdateSecuritiesInfoM can take a response
            // string from any source.
            var resp = GET(_exchange.UrlExchangeInfo, "");
            UpdateSecuritiesInfoM(resp);


        }

        public void UpdateSecuritiesInfoM(string resp)
        {
            try
            {

            }
            catch (Exception error)
            {
            }
        }


        #endregion

        #region Time

        public void SetServerTime(DateTime time)
        {
            try
            {
                // With local trading time the given time is taken as is, except in demo mode,
                // where DemoTimeDiff is subtracted. For example, a 12:00 time with a 2-hour
                // difference becomes 10:00.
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
                    // If the given time fails CheckDifDateTime, the local clock is used instead,
                    // so LastServerTime is always assigned.
                    LastServerTime = DateTime.Now;
                }
            }
            catch (Exception error)
            {
            }
        }

        /// <summary>
        /// Returns true when the day of LastServerTime differs from that of the last update, or
        /// when 10 seconds or more have passed since it. An unset _lastUpdateDateTime is
        /// DateTime.MinValue, so its date differs and the first check returns true.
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




        public static string GET(string Url, string Data)
        {
            // The query string is appended only when Data is non-empty, so GET(url, "") requests
            // the bare URL with no trailing "?".
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url + (string.IsNullOrEmpty(Data) ? "" : "?" + Data));

            try
            {
                req.Method = "GET";
                // Timeout is in milliseconds: 100000 is 100 seconds, and the calling thread blocks
                // for up to that long.
                req.Timeout = 100000;
                using (System.IO.StreamReader sr = new System.IO.StreamReader(req.GetResponse().GetResponseStream()))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (System.Net.WebException wex)
            {
                // With no response object (DNS failure, refused connection, timeout) an empty
                // string is returned; callers must treat "" as "nothing received", not as valid
                // data.
                if (wex.Response == null)
                    return "";
                // When the server did answer with an error status, its body is returned like a
                // normal result, so callers cannot tell success from failure by the return value
                // alone.
                using (StreamReader r = new StreamReader(wex.Response.GetResponseStream()))
                {
                    return r.ReadToEnd();
                }
            }
        }

        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {

        }



        public string PostOrder(TradesOpen trade, ParamOfTransactionModel param)
        {

            return "";
        }


        public void OrderCancel(TradesOpen trade, ParamOfTransactionModel param)
        {

        }

        public List<Orders> GetActiveOrders(string key, string secret, string pair)
        {
            List<Orders> list_trades = new List<Orders>();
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

            /// <summary>
            /// Kept as a string, so the raw value is stored without being converted to a date.
            /// </summary>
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


        public List<Deal> GetUserDeals(string key, string secret, string pair)
        {
            List<Deal> deals = new List<Deal>();

            return deals;
        }



        public List<SecPosition> GetAccountInfo(string pubKey, string secKey, long recvWindow = 10000)
        {
            return null;
        }


        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {

            return true;
        }


        private string CallMethod(string pubKey, string secKey, string methodname, Dictionary<string, string> param = null)
        {
            return null;
        }

    }


}
