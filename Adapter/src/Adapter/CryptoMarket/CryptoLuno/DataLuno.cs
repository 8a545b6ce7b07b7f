using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using Newtonsoft.Json.Linq;

namespace Adapter.CryptoMarket.CryptoLuno
{
    /// <summary>
    /// Запросы к REST Luno (/api/1): котировки, остатки, заявки, сделки, вывод средств. Приватные
    /// запросы - с базовой авторизацией ключом счета (Account - идентификатор ключа, ClientCode -
    /// секрет), параметры POST - в теле формы.
    /// </summary>
    public class DataLuno : RequestCryptoAsync
    {
        private readonly LunoClass _exchange;

        public DataLuno(LunoClass exchange)
        {
            _exchange = exchange;
        }

        private static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Ответ биржи; null - ошибка, ее текст в Error
        /// </summary>
        private JObject Request(string method, string path, NameValueCollection values = null, string pubKey = null, string secKey = null)
        {
            // The form is built once. GET puts it in the query string and POST in the body.
            var form = values == null ? "" : string.Join("&", values.AllKeys.Select(k => k + "=" + HttpUtility.UrlEncode(values[k])));
            var request = WebRequest.Create(_exchange.UrlApi + path + (method == "GET" && form != "" ? "?" + form : ""));
            request.Method = method;
            if (pubKey != null)
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(pubKey + ":" + secKey));
            byte[] bytes = null;
            // Only POST sends a body; an empty form gives a zero-length body.
            if (method == "POST")
            {
                request.ContentType = "application/x-www-form-urlencoded";
                bytes = Encoding.UTF8.GetBytes(form);
            }
            var text = ReadAnswer(request, bytes);
            if (text == null)
                return null;
            // The answer must be a JSON object, or Parse throws. Any "error" field marks a
            // failure.
            var answer = JObject.Parse(text);
            Error = (string)answer["error"];
            return Error == null ? answer : null;
        }

        /// <summary>
        /// Timestamps come in milliseconds and are divided by 1000.0 into seconds.
        /// </summary>
        private static DateTime Time(JToken milliseconds) => UnixTimeStampToDateTime((long)milliseconds / 1000.0);

        public List<ISecurity> GetTickers()
        {
            return Request("GET", "/api/1/tickers")?["tickers"].Select(t => (ISecurity)new BelbeNor.Table.TableClass.Security
            {
                Seccode = (string)t["pair"], ShortName = (string)t["pair"], ClassCode = _exchange.NameExchange, Bid = (double)t["bid"],
                Offer = (double)t["ask"], LastPrice = (double)t["last_trade"], TimeLastChange = Time(t["timestamp"]), IsTrade = true, IsCrypto = true
            }).ToList();
        }

        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            return Request("GET", "/api/1/balance", null, pubKey, secKey)?["balance"].Select(b => new SecPosition
            {
                Symbol = (string)b["asset"], NameSymbol = _exchange.NameExchange, Account = pubKey, ClientCode = secKey,
                Balance = (double)b["balance"], LastTimeUpdate = DateTime.Now
            }).ToList();
        }

        /// <summary>
        /// Активные (PENDING) заявки счета
        /// </summary>
        public List<Orders> GetActiveOrders(string pubKey, string secKey)
        {
            var answer = Request("GET", "/api/1/listorders", new NameValueCollection { { "state", "PENDING" } }, pubKey, secKey);
            // PENDING is both requested and filtered again. A missing "orders" gives an empty
            // list. Balance is limit_volume minus base, e.g. 2.0 - 0.5 = 1.5.
            return answer == null ? null : (answer["orders"] ?? new JArray()).Where(o => (string)o["state"] == "PENDING").Select(o => new Orders
            {
                Number = (string)o["order_id"], Account = pubKey, ClientCode = secKey, ClassCode = _exchange.NameExchange, Symbol = (string)o["pair"],
                Operation = (string)o["type"] == "BID" ? ConfigTermins.Buy : ConfigTermins.Sell, Price = (double)o["limit_price"],
                Quantity = (double)o["limit_volume"], Balance = (double)o["limit_volume"] - (double)o["base"], Status = ConfigTermins.Active,
                Time = Time(o["creation_timestamp"])
            }).ToList();
        }

        public List<Deal> GetUserDeals(string pubKey, string secKey, string pair)
        {
            // NumberTrade comes from the trade's sequence number. Volume is price times volume,
            // e.g. 100 × 0.2 = 20.
            return Request("GET", "/api/1/listtrades", new NameValueCollection { { "pair", pair } }, pubKey, secKey)?["trades"].Select(t => new Deal
            {
                NumberTrade = (string)t["sequence"], Order = (string)t["order_id"], Account = pubKey, ClientCode = secKey,
                ClassCode = _exchange.NameExchange, Symbol = (string)t["pair"], Operation = (bool)t["is_buy"] ? ConfigTermins.Buy : ConfigTermins.Sell,
                Price = (double)t["price"], Quantity = (double)t["volume"], Volume = (double)t["price"] * (double)t["volume"], DateTrade = Time(t["timestamp"])
            }).ToList();
        }

        /// <summary>
        /// Новая заявка (рыночная покупка - на сумму объема по цене заявки); номер заявки на бирже
        /// </summary>
        public string PostNewOrder(ParamOfTransactionModel param)
        {
            var buy = param.Operation == 'B';
            // A market buy is sized in the counter currency as Quantity × Price, e.g. 0.1 × 30000
            // = 3000. A market sell is sized in the base currency as Quantity. Limit orders use
            // BID or ASK.
            var answer = param.IsMarketOrder == ConfigTermins.Market
                ? Request("POST", "/api/1/marketorder", new NameValueCollection
                {
                    { "pair", param.Symbol }, { "type", buy ? "BUY" : "SELL" },
                    { buy ? "counter_volume" : "base_volume", Text(buy ? param.Quantity * param.Price : param.Quantity) }
                }, param.Account, param.ClientCode)
                : Request("POST", "/api/1/postorder", new NameValueCollection
                {
                    { "pair", param.Symbol }, { "type", buy ? "BID" : "ASK" }, { "volume", Text(param.Quantity) }, { "price", Text(param.Price) }
                }, param.Account, param.ClientCode);
            return (string)answer?["order_id"];
        }

        public bool CancelOrder(ParamOfTransactionModel param)
        {
            // Cancellation is a POST to stoporder; true only without an error.
            return Request("POST", "/api/1/stoporder", new NameValueCollection { { "order_id", param.OrderNumberForKill } }, param.Account, param.ClientCode) != null;
        }

        /// <summary>
        /// Вывод средств на адрес (AdressName - тег получателя)
        /// </summary>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            var values = new NameValueCollection
            {
                { "amount", withdrawModel.Amount.ToString(CultureInfo.InvariantCulture) }, { "currency", withdrawModel.AssetCoin },
                { "address", withdrawModel.Adress }
            };
            // destination_tag is sent only when a recipient tag is set.
            if (!string.IsNullOrEmpty(withdrawModel.AdressName))
                values.Add("destination_tag", withdrawModel.AdressName);
            return Request("POST", "/api/1/send", values, withdrawModel.PubKey, withdrawModel.SecKey) != null;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            var answer = Request("GET", "/api/1/funding_address", new NameValueCollection { { "asset", withdrawModel.AssetCoin } },
                withdrawModel.PubKey, withdrawModel.SecKey);
            // On error Adress keeps its previous value.
            if (answer != null)
                withdrawModel.Adress = (string)answer["address"];
        }
    }
}
