using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Adapter.CryptoMarket.CryptoBitmex
{
    /// <summary>
    /// Запросы к REST BitMEX (/api/v1): котировки инструментов, остатки, заявки, исполнения, вывод
    /// средств. Приватные запросы несут api-key, api-expires и api-signature (HMAC-SHA256 метода,
    /// пути с запросом, срока и тела секретным ключом; ключи счета: Account - публичный,
    /// ClientCode - секретный).
    /// </summary>
    public class DataBitmex : RequestCryptoAsync
    {
        private readonly BitmexClass _exchange;

        public DataBitmex(BitmexClass exchange)
        {
            _exchange = exchange;
        }

        /// <summary>
        /// Ответ биржи; null - ошибка, ее текст в Error
        /// </summary>
        private JToken Request(string method, string path, JObject body = null, string pubKey = null, string secKey = null)
        {
            // path may already contain a query string; it is then included in the signed
            // PathAndQuery.
            var url = _exchange.UrlApi + path;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            var text = body?.ToString(Formatting.None) ?? "";
            if (pubKey != null)
            {
                // Expiry is the timestamp divided by 1000 plus 60, e.g. 5000123 gives 5000 + 60 =
                // 5060.
                var expires = (Helpers.GetTimestamp() / 1000 + 60).ToString();
                request.Headers["api-key"] = pubKey;
                request.Headers["api-expires"] = expires;
                // The signature covers method, path with query, expires and the body text in that
                // order. The same text is sent as the body, so the two must not diverge.
                request.Headers["api-signature"] = Utils.ByteArrayToHexString(Utils.CreateHMACSHA256(Encoding.UTF8.GetBytes(secKey),
                    Encoding.UTF8.GetBytes(method + new Uri(url).PathAndQuery + expires + text)));
            }
            byte[] bytes = null;
            // An empty body sends no content type and passes null bytes.
            if (text != "")
            {
                request.ContentType = "application/json";
                bytes = Encoding.UTF8.GetBytes(text);
            }
            text = ReadAnswer(request, bytes);
            if (text == null)
                return null;
            var answer = JToken.Parse(text);
            // An error object carries its text in error.message; any other answer is a success and
            // resets Error.
            Error = answer is JObject error && error["error"] != null ? (string)error["error"]["message"] : null;
            return Error == null ? answer : null;
        }

        /// <summary>
        /// Any side other than "Buy", null included, maps to Sell.
        /// </summary>
        private static string Operation(JToken side) => (string)side == "Buy" ? ConfigTermins.Buy : ConfigTermins.Sell;

        /// <summary>
        /// Котировки торгуемых инструментов
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            return Request("GET", "/api/v1/instrument/active")?.Select(t => (ISecurity)new BelbeNor.Table.TableClass.Security
            {
                Seccode = (string)t["symbol"], ShortName = (string)t["symbol"], ClassCode = _exchange.NameExchange,
                Bid = (double?)t["bidPrice"] ?? 0, Offer = (double?)t["askPrice"] ?? 0, LastPrice = (double?)t["lastPrice"] ?? 0,
                TimeLastChange = DateTime.Now, IsTrade = true, IsCrypto = true
            }).ToList();
        }

        /// <summary>
        /// Остатки счета по валютам
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            return Request("GET", "/api/v1/user/margin?currency=all", null, pubKey, secKey)?.Select(m => new SecPosition
            {
                Symbol = (string)m["currency"], NameSymbol = _exchange.NameExchange, Account = pubKey, ClientCode = secKey,
                Balance = (double)m["walletBalance"], LastTimeUpdate = DateTime.Now
            }).ToList();
        }

        /// <summary>
        /// Активные заявки счета (из его заявок)
        /// </summary>
        public List<Orders> GetActiveOrders(string pubKey, string secKey)
        {
            // Only New and PartiallyFilled orders are kept. Price can be null and becomes 0. The
            // timestamp is parsed as a date by Json.NET.
            return Request("GET", "/api/v1/order", null, pubKey, secKey)?
                .Where(o => (string)o["ordStatus"] == "New" || (string)o["ordStatus"] == "PartiallyFilled").Select(o => new Orders
                {
                    Number = (string)o["orderID"], Account = pubKey, ClientCode = secKey, ClassCode = _exchange.NameExchange,
                    Symbol = (string)o["symbol"], Operation = Operation(o["side"]), Price = (double?)o["price"] ?? 0,
                    Quantity = (double)o["orderQty"], Balance = (double)o["leavesQty"], Status = ConfigTermins.Active,
                    Time = (DateTime)o["timestamp"]
                }).ToList();
        }

        /// <summary>
        /// Исполнения заявок счета
        /// </summary>
        public List<Deal> GetUserDeals(string pubKey, string secKey)
        {
            // Volume is lastPx times lastQty, e.g. 200 × 3 = 600.
            return Request("GET", "/api/v1/execution/tradeHistory", null, pubKey, secKey)?.Select(t => new Deal
            {
                NumberTrade = (string)t["execID"], Order = (string)t["orderID"], Account = pubKey, ClientCode = secKey,
                ClassCode = _exchange.NameExchange, Symbol = (string)t["symbol"], Operation = Operation(t["side"]),
                Price = (double)t["lastPx"], Quantity = (double)t["lastQty"], Volume = (double)t["lastPx"] * (double)t["lastQty"],
                DateTrade = (DateTime)t["timestamp"]
            }).ToList();
        }

        /// <summary>
        /// Новая заявка; номер заявки на бирже
        /// </summary>
        public string PostNewOrder(ParamOfTransactionModel param)
        {
            // orderQty and price go as JSON numbers, not strings. Operation 'B' gives Buy and
            // anything else Sell.
            var order = new JObject
            {
                ["symbol"] = param.Symbol, ["side"] = param.Operation == 'B' ? "Buy" : "Sell", ["orderQty"] = param.Quantity,
                ["ordType"] = param.IsMarketOrder == ConfigTermins.Market ? "Market" : "Limit"
            };
            if (param.IsMarketOrder != ConfigTermins.Market)
                order["price"] = param.Price;
            return (string)Request("POST", "/api/v1/order", order, param.Account, param.ClientCode)?["orderID"];
        }

        public bool CancelOrder(ParamOfTransactionModel param)
        {
            // Cancellation is a DELETE with the order id in a JSON body.
            return Request("DELETE", "/api/v1/order", new JObject { ["orderID"] = param.OrderNumberForKill }, param.Account, param.ClientCode) != null;
        }

        /// <summary>
        /// Вывод средств на адрес
        /// </summary>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return Request("POST", "/api/v1/user/requestWithdrawal", new JObject
            {
                ["currency"] = withdrawModel.AssetCoin, ["amount"] = withdrawModel.Amount, ["address"] = withdrawModel.Adress
            }, withdrawModel.PubKey, withdrawModel.SecKey) != null;
        }

        /// <summary>
        /// Адрес кошелька счета для валюты вывода
        /// </summary>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            // The answer is a bare JSON string, so the whole token is the address. AssetCoin is
            // appended without URL encoding.
            var answer = Request("GET", "/api/v1/user/depositAddress?currency=" + withdrawModel.AssetCoin, null, withdrawModel.PubKey, withdrawModel.SecKey);
            if (answer != null)
                withdrawModel.Adress = (string)answer;
        }
    }
}
