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

namespace Adapter.CryptoMarket.CryptoBinance
{
    /// <summary>
    /// Запросы к REST Binance по путям EndPoints: котировки, остатки, заявки, сделки, вывод средств.
    /// Параметры идут в строке запроса; приватные запросы несут ключ в X-MBX-APIKEY и подпись
    /// HMAC-SHA256 строки запроса секретным ключом (ключи счета: Account - публичный, ClientCode -
    /// секретный).
    /// </summary>
    public class DataBinance : RequestCryptoAsync
    {
        private readonly BinanceClass _exchange;

        public DataBinance(BinanceClass exchange)
        {
            _exchange = exchange;
        }

        private static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Ответ биржи; null - ошибка, ее текст в Error
        /// </summary>
        private JToken Request(string method, string endpoint, NameValueCollection values = null, string pubKey = null, string secKey = null)
        {
            // Parameters keep the insertion order of values and each value is URL-encoded. The
            // signature below is computed over this exact text, so what is signed and what is sent
            // must stay byte for byte the same. With no values the query is empty.
            var query = values == null ? "" : string.Join("&", values.AllKeys.Select(k => k + "=" + HttpUtility.UrlEncode(values[k])));
            if (pubKey != null)
            {
                // The timestamp goes after the caller's parameters, and the signature is appended
                // last so it covers everything before it, timestamp included. With no parameters
                // the query starts with "timestamp=" and has no leading '&'.
                query += (query == "" ? "" : "&") + "timestamp=" + GetCurrentUnixTimestampMillis();
                // When pubKey is given, secKey must not be null, since Encoding.GetBytes throws on
                // a null string.
                query += "&signature=" + Utils.ByteArrayToHexString(Utils.CreateHMACSHA256(Encoding.UTF8.GetBytes(secKey), Encoding.UTF8.GetBytes(query)));
            }
            // Leading slashes are trimmed from the endpoint so that only the slash added here
            // joins it to UrlApi.
            var request = WebRequest.Create(_exchange.UrlApi + "/" + Utils.UrlPath(endpoint.TrimStart('/')) + (query == "" ? "" : "?" + query));
            request.Method = method;
            // Non-GET requests carry all parameters in the query string, so POST and DELETE go out
            // with an explicit empty body.
            if (method != "GET")
                request.ContentLength = 0;
            if (pubKey != null)
                request.Headers["X-MBX-APIKEY"] = pubKey;
            var text = ReadAnswer(request);
            if (text == null)
                return null;
            var answer = JToken.Parse(text);
            // Only a JSON object with "code" or with "success": false counts as an error; an array
            // answer never does. Error is reset to null on success, so it always describes the
            // latest call.
            Error = answer is JObject error && (error["code"] != null || (bool?)error["success"] == false) ? (string)error["msg"] : null;
            return Error == null ? answer : null;
        }

        /// <summary>
        /// Лучшие цены пар
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            // A null answer gives a null list, not an empty one. TimeLastChange is the local time
            // of receipt, not an exchange time.
            return Request("GET", EndPoints.OrderBookTicker)?.Select(t => (ISecurity)new BelbeNor.Table.TableClass.Security
            {
                Seccode = (string)t["symbol"], ShortName = (string)t["symbol"], ClassCode = _exchange.NameExchange,
                Bid = (double)t["bidPrice"], Offer = (double)t["askPrice"], TimeLastChange = DateTime.Now, IsTrade = true, IsCrypto = true
            }).ToList();
        }

        /// <summary>
        /// Остатки счета по валютам
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            // Balance is free plus locked, e.g. free 1.5 and locked 0.5 give 2.0.
            return Request("GET", EndPoints.AccountInformation, null, pubKey, secKey)?["balances"].Select(b => new SecPosition
            {
                Symbol = (string)b["asset"], NameSymbol = _exchange.NameExchange, Account = pubKey, ClientCode = secKey,
                Balance = (double)b["free"] + (double)b["locked"], LastTimeUpdate = DateTime.Now
            }).ToList();
        }

        /// <summary>
        /// Активные заявки счета
        /// </summary>
        public List<Orders> GetActiveOrders(string pubKey, string secKey)
        {
            // Balance is the unfilled rest, e.g. origQty 10 minus executedQty 4 gives 6. "time" is
            // in milliseconds and is divided by 1000.0 to give seconds with a fraction.
            return Request("GET", EndPoints.CurrentOpenOrders, null, pubKey, secKey)?.Select(o => new Orders
            {
                Number = (string)o["orderId"], Account = pubKey, ClientCode = secKey, ClassCode = _exchange.NameExchange,
                Symbol = (string)o["symbol"], Operation = (string)o["side"] == "BUY" ? ConfigTermins.Buy : ConfigTermins.Sell,
                Price = (double)o["price"], Quantity = (double)o["origQty"], Balance = (double)o["origQty"] - (double)o["executedQty"],
                Status = ConfigTermins.Active, Time = UnixTimeStampToDateTime((long)o["time"] / 1000.0)
            }).ToList();
        }

        /// <summary>
        /// Сделки счета по паре
        /// </summary>
        public List<Deal> GetUserDeals(string pubKey, string secKey, string symbol)
        {
            // Trades are requested for one symbol per call. Volume is price times qty, e.g. 0.5 ×
            // 100 = 50.
            return Request("GET", EndPoints.TradeList, new NameValueCollection { { "symbol", symbol } }, pubKey, secKey)?.Select(t => new Deal
            {
                NumberTrade = (string)t["id"], Order = (string)t["orderId"], Account = pubKey, ClientCode = secKey,
                ClassCode = _exchange.NameExchange, Symbol = (string)t["symbol"], Operation = (bool)t["isBuyer"] ? ConfigTermins.Buy : ConfigTermins.Sell,
                Price = (double)t["price"], Quantity = (double)t["qty"], Volume = (double)t["price"] * (double)t["qty"],
                DateTrade = UnixTimeStampToDateTime((long)t["time"] / 1000.0)
            }).ToList();
        }

        /// <summary>
        /// Новая заявка; номер заявки на бирже
        /// </summary>
        public string PostNewOrder(ParamOfTransactionModel param)
        {
            // Operation 'B' maps to BUY and any other character to SELL. Numbers use the invariant
            // culture so the decimal separator is always '.'.
            var values = new NameValueCollection
            {
                { "symbol", param.Symbol }, { "side", param.Operation == 'B' ? "BUY" : "SELL" },
                { "type", param.IsMarketOrder == ConfigTermins.Market ? "MARKET" : "LIMIT" }, { "quantity", Text(param.Quantity) }
            };
            // Only limit orders carry timeInForce and price; a market order is sent without them.
            if (param.IsMarketOrder != ConfigTermins.Market)
            {
                values.Add("timeInForce", "GTC");
                values.Add("price", Text(param.Price));
            }
            // Returns null when the request failed; the reason is in Error.
            return (string)Request("POST", EndPoints.NewOrder, values, param.Account, param.ClientCode)?["orderId"];
        }

        /// <summary>
        /// Returns true only when the exchange answered without an error.
        /// </summary>
        public bool CancelOrder(ParamOfTransactionModel param)
        {
            return Request("DELETE", EndPoints.CancelOrder, new NameValueCollection
            {
                { "symbol", param.Symbol }, { "orderId", param.OrderNumberForKill }
            }, param.Account, param.ClientCode) != null;
        }

        /// <summary>
        /// Вывод средств на адрес (AdressName - тег получателя)
        /// </summary>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            var values = new NameValueCollection
            {
                { "asset", withdrawModel.AssetCoin }, { "address", withdrawModel.Adress },
                { "amount", withdrawModel.Amount.ToString(CultureInfo.InvariantCulture) }
            };
            // addressTag is sent only when a recipient tag is set.
            if (!string.IsNullOrEmpty(withdrawModel.AdressName))
                values.Add("addressTag", withdrawModel.AdressName);
            return Request("POST", EndPoints.Withdraw, values, withdrawModel.PubKey, withdrawModel.SecKey) != null;
        }

        /// <summary>
        /// Адрес кошелька счета для валюты вывода
        /// </summary>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            // On error Adress keeps its previous value.
            var answer = Request("GET", EndPoints.DepositAdress, new NameValueCollection { { "asset", withdrawModel.AssetCoin } },
                withdrawModel.PubKey, withdrawModel.SecKey);
            if (answer != null)
                withdrawModel.Adress = (string)answer["address"];
        }
    }
}
