/*
 * Pulls public market data from a REST v1 exchange API, parses the JSON with Newtonsoft and writes
 * quote updates into a pair's History table. Each public fetch builds a URL from the base address
 * and a symbol made by ToSymbol, calls the inherited ExecuteRequest, and hands the body to a
 * parser; Update sends an already fetched body to the same parsers by request type. Fetch methods
 * catch and log errors through MainWindow.LogWrite, so callers get no exception. A three-slot
 * window of time differences is shifted by SetTime and cleared by GetServerTime after 30 idle
 * seconds. Trading and account members return null or leave their arguments unchanged.
 */
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DralaTec;
using DralaTec.Model.CryptoBot;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.EtsTerminalData;
using BelbeNor.Table;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Adapter.CryptoMarket.CryptoOkex
{
    public class DataOkex : CryptoApiClient
    {
        private OkexClass _exchange;
        private string _classCode;
        private string _publicApiUrl;
        private string _privateApiUrl;
        public string _instr;
        public List<TableClass.LoadHisrotyTick> DataLoadHisrotyTicks { get; set; }
        private List<TableClass.LoadHisrotyTick> aim;
        private  double nonce;
        /// <summary>
        /// Moment of the last SetTime call, or construction time until then; GetServerTime measures
        /// staleness from it.
        /// </summary>
        private DateTime _lastTimeUpdate;
        /// <summary>
        /// Three most recent local-time-minus-given-time gaps in milliseconds, oldest first; starts
        /// as all zeros.
        /// </summary>
        private List<double> _difTimeList;
        private int Deep;
        public DataOkex(OkexClass exchange)
        {
            _exchange = exchange;
            //из за проксирования
            _publicApiUrl = "https://okex.com/api/v1";
            _privateApiUrl = "https://okex.com/api/v1";
            _lastTimeUpdate = DateTime.Now;
            _difTimeList = new List<double>() { 0, 0, 0 };
            Deep = 1000;
        }

        private static long _nounce;
        /// <summary>
        /// Joins the first two underscore parts, so "eth_btc" gives "ethbtc"; later parts are
        /// dropped, and a name without an underscore throws IndexOutOfRangeException.
        /// </summary>
        private string ToSymbol(string pair)
        {
            var quote = pair.Split('_')[0];
            var bs = pair.Split('_')[1];
            return quote + bs;
        }

        /// <summary>
        /// Returns the symbol unchanged.
        /// </summary>
        private string ToPair(string symbol)
        {
            return symbol;
        }

        public List<ISecurity> GetTickers()
        {
            var list = new List<ISecurity>();
            try
            {

                // Always passes true as the last argument and reads the "data" array of the reply.
                var resp = ExecuteRequest(_publicApiUrl + "/tickers", "", "GET", true);

                var tickers = JsonConvert.DeserializeObject<JObject>(resp)["data"] as dynamic;

                foreach (var t in tickers)
                {
                    // Each entry's pair field gets the "EXMO_" prefix to form the SecCode.
                    var tick = new Security
                    {
                        SecCode = "EXMO_" + ToPair(t.pair.ToString()),

                    };
                    list.Add(tick);
                }
            }
            catch (Exception exception)
            {
                MainWindow.LogWrite(exception.Message);
            }
            // If parsing fails partway, the entries added before the exception are still returned.
            return list;
        }

        public void UpdateSecuritiesInfo(TableClass.LoadHisrotyTick pair,bool useProxy)
        {
            try
            {
                
                // For pair "eth_btc" this requests the public URL plus "/ticker/ethbtc".
                var resp = ExecuteRequest(_publicApiUrl + "/ticker/" + ToSymbol(pair.NameShares), "", "GET", useProxy);

                UpdateSecuritiesInfoM(resp, pair);

            }
            catch (Exception exception)
            {
                MainWindow.LogWrite(exception.Message);
            }
        }

        public void UpdateSecuritiesInfoM(string resp, TableClass.LoadHisrotyTick pair)
        {
            // This parse is outside the try below: malformed JSON propagates to the caller's
            // catch, while a missing "ticker" key gives null and fails inside the try, where it is
            // discarded.
            var info = JsonConvert.DeserializeObject<JObject>(resp)["ticker"] as dynamic;
            try
            {
                // The reply's sell field becomes BestAsk and buy becomes BestBid; the dynamic
                // values are converted at run time.
                var updated = new FormattedTick()
                {
                    LastPrice = info.last,
                    BestAsk = info.sell,
                    BestBid = info.buy,
                    Security_exchange_id = pair.NameShares,
                };
                pair.History.UpdateTable(updated);
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Shifts the window left, so [a, b, c] becomes [b, c, d], with d the milliseconds from
        /// date to now.
        /// </summary>
        private void SetTime(DateTime date)
        {
            _lastTimeUpdate = date;
            _difTimeList[0] = _difTimeList[1];
            _difTimeList[1] = _difTimeList[2];
            _difTimeList[2] = DateTime.Now.Subtract(date).TotalMilliseconds;
        }

        /// <summary>
        /// Only clears the window once more than 30 seconds have passed since the last SetTime; it
        /// makes no request and does not move _lastTimeUpdate.
        /// </summary>
        public void GetServerTime()
        {
            if (DateTime.Now.Subtract(_lastTimeUpdate).TotalSeconds > 30)
                _difTimeList = new List<double>() { 0, 0, 0 };
        }
        /// <summary>
        /// Returns true regardless of the stored differences.
        /// </summary>
        public bool CheckDifTime()
        {
            return true;
        }
        public void GetTiks(TableClass.LoadHisrotyTick pair, int deep, bool useProxy)
        {
            try
            {
                
                // The trades reply goes to UpdateTick, whose body is empty, so pair is left
                // unchanged.
                var resp = ExecuteRequest(_publicApiUrl + "/trades/" + ToSymbol(pair.NameShares), "", "GET", useProxy);

                UpdateTick(resp, pair);

            }
            catch (Exception exception)
            {
                MainWindow.LogWrite(exception.Message);
            }
        }

        private void UpdateTick(string resp, TableClass.LoadHisrotyTick pair)
        {
        }

        public void GetOrderBook(TableClass.LoadHisrotyTick pair, int deep, bool useProxy)
        {
            try
            {
                
                // The depth size is fixed at 150 in the query string.
                var resp = ExecuteRequest(_publicApiUrl + "/depth/" + ToSymbol(pair.NameShares) + "?size=150", "", "GET", useProxy);

                // The book is stamped with local time taken after the response arrives.
                UpdateOrderBook(resp, pair.NameShares, DateTime.Now);

            }
            catch (Exception exception)
            {
                MainWindow.LogWrite(exception.Message);
            }
        }

        public void UpdateOrderBook(string resp, string pair, DateTime curTime)
        {
        }

        public void GetHistoricalData(TableClass.LoadHisrotyTick pair, int deep)
        {
            //нет такой ссылки
        }
        /// <summary>
        /// Returns null, so callers must check the result before using it.
        /// </summary>
        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            return null;
        }

        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
        }

        public List<TableClass.Orders> GetCancelOrders(string key, string secret, int limit)
        {
            return null;
        }

        public List<TableClass.Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            return null;
        }

        public List<TableClass.Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
            return null;

        }

        public List<TableClass.SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            return null;
        }

        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return null;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
        }

        /// <summary>
        /// Leaves the request and parameters unchanged.
        /// </summary>
        public override void DoSign(ref HttpWebRequest wr, ref string parameters, string endpoint, string pubKey, string secKey)
        {
        }

        public static string CreateMD5(string input)
        {
            // Use input string to calculate MD5 hash
            MD5 md5 = MD5.Create();
            // ASCII encoding turns each non-ASCII character into '?' before hashing.
            byte[] inputBytes = Encoding.ASCII.GetBytes(input);
            byte[] hashBytes = md5.ComputeHash(inputBytes);

            // Convert the byte array to hexadecimal string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // "X2" gives two uppercase hex digits per byte, byte 10 becoming "0A", so the
                // 16-byte digest yields 32 characters.
                sb.Append(hashBytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        public override void Update(string typeRequest, TableClass.LoadHisrotyTick history, string result, DateTime curTime)
        {
            // Exceptions here are discarded without logging, unlike in the fetch methods.
            try
            {
                // Both checks are exact, case-sensitive comparisons; any other typeRequest does
                // nothing.
                if (typeRequest == "ticks")
                {
                    UpdateTick(result, history);
                }
                if (typeRequest == "info")
                {
                    UpdateSecuritiesInfoM(result, history);
                }
            }
            catch (Exception exception)
            {

            }
        }
    }
}
