using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Adapter.Config;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Security = BelbeNor.Table.TableClass.Security;

namespace Adapter.CryptoMarket.CryptoExmo
{
    /// <summary>
    /// Класс работы с REST-ом Exmo: котировки, баланс, заявки и вывод средств.
    /// Приватные запросы подписываются ключами счета (Account - публичный, ClientCode - секретный).
    /// </summary>
    public class DataExmo : CryptoApiClient
    {
        private readonly ExmoClass _exchange;

        /// <summary>
        /// Nonce приватных запросов, растет от запроса к запросу
        /// </summary>
        private static long _nonce = Helpers.GetTimestamp();

        public DataExmo(ExmoClass exchange)
        {
            _exchange = exchange;
        }

        /// <summary>
        /// Interlocked makes every read unique and larger than the previous one across threads.
        /// Each read consumes a value, so read it once per request.
        /// </summary>
        private string Nonce => Interlocked.Increment(ref _nonce).ToString(CultureInfo.InvariantCulture);

        private static string ToText(double value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Котировки всех пар
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            // A public request with no signing; no answer gives null.
            var resp = SendRequest(EnumApiMethod.GET, _exchange.UrlApi, "ticker");
            if (resp == null) return null;

            // The answer is an object keyed by pair name; each property becomes one security.
            return JObject.Parse(resp).Properties().Select(pair => (ISecurity)new Security
            {
                Seccode = pair.Name,
                ShortName = pair.Name,
                ClassCode = _exchange.NameExchange,
                Bid = (double)pair.Value["buy_price"],
                Offer = (double)pair.Value["sell_price"],
                LastPrice = (double)pair.Value["last_trade"],
                MaxPrice = (double)pair.Value["high"],
                MinPrice = (double)pair.Value["low"],
                TimeLastChange = Utils.ToDateTimeFromSec((long)pair.Value["updated"]),
                IsTrade = true,
                IsCrypto = true
            }).ToList();
        }

        /// <summary>
        /// Остатки счета по валютам
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            var resp = SendRequest(EnumApiMethod.POST, _exchange.UrlApi, EndPoints.UserInfo,
                new NameValueCollection { { "nonce", Nonce } }, true, pubKey, secKey);
            // ResponseWithError also sets Error, so a null return leaves the reason there.
            if (ResponseWithError(resp)) return null;

            var info = JsonConvert.DeserializeObject<Info>(resp);
            // balances must be a JSON object of currency to amount, or the cast throws.
            return ((JObject)info.balances).Properties().Select(b => new SecPosition
            {
                Symbol = b.Name,
                NameSymbol = _exchange.NameExchange,
                Account = pubKey,
                ClientCode = secKey,
                Balance = (double)b.Value,
                LastTimeUpdate = DateTime.Now
            }).ToList();
        }

        /// <summary>
        /// Активные заявки счета
        /// </summary>
        public List<Orders> GetActiveOrders(string pubKey, string secKey)
        {
            var resp = SendRequest(EnumApiMethod.POST, _exchange.UrlApi, EndPoints.UserOpenOrders,
                new NameValueCollection { { "nonce", Nonce } }, true, pubKey, secKey);
            if (ResponseWithError(resp)) return null;

            // The answer is keyed by pair, and each value is an array of orders that is flattened
            // into one list. Any type ending in "buy" counts as a buy. Balance is the full
            // quantity.
            return JObject.Parse(resp).Properties().SelectMany(pair => pair.Value.Children<JObject>()).Select(o => new Orders
            {
                Number = (string)o["order_id"],
                Account = pubKey,
                ClientCode = secKey,
                ClassCode = _exchange.NameExchange,
                Symbol = (string)o["pair"],
                Operation = ((string)o["type"]).EndsWith("buy") ? ConfigTermins.Buy : ConfigTermins.Sell,
                Price = (double)o["price"],
                Quantity = (double)o["quantity"],
                Balance = (double)o["quantity"],
                Status = ConfigTermins.Active,
                Time = Utils.ToDateTimeFromSec((long)o["created"])
            }).ToList();
        }

        /// <summary>
        /// Сделки счета по парам
        /// </summary>
        public List<Deal> GetUserTrades(string pubKey, string secKey, IEnumerable<string> pairs)
        {
            // Pairs are joined with commas and at most 100 trades are requested. An empty pairs
            // list sends an empty pair value.
            var resp = SendRequest(EnumApiMethod.POST, _exchange.UrlApi, EndPoints.UserTrades,
                new NameValueCollection { { "nonce", Nonce }, { "pair", string.Join(",", pairs) }, { "limit", "100" } }, true, pubKey, secKey);
            if (ResponseWithError(resp)) return null;

            return JObject.Parse(resp).Properties().SelectMany(pair => pair.Value.Children<JObject>()).Select(t => new Deal
            {
                NumberTrade = (string)t["trade_id"],
                Order = (string)t["order_id"],
                Account = pubKey,
                ClientCode = secKey,
                ClassCode = _exchange.NameExchange,
                Symbol = (string)t["pair"],
                Operation = (string)t["type"] == "buy" ? ConfigTermins.Buy : ConfigTermins.Sell,
                Price = (double)t["price"],
                Quantity = (double)t["quantity"],
                Volume = (double)t["amount"],
                DateTrade = Utils.ToDateTimeFromSec((long)t["date"])
            }).ToList();
        }

        /// <summary>
        /// Новая заявка; возвращает номер заявки на бирже
        /// </summary>
        public string PostNewOrder(ParamOfTransactionModel param)
        {
            // Market orders prefix the side, e.g. "market_buy". Price is sent for market orders
            // too.
            var type = param.Operation == 'B' ? "buy" : "sell";
            if (param.IsMarketOrder == ConfigTermins.Market)
                type = "market_" + type;

            var resp = SendRequest(EnumApiMethod.POST, _exchange.UrlApi, EndPoints.NewOrder, new NameValueCollection
            {
                { "nonce", Nonce },
                { "pair", param.Symbol },
                { "quantity", ToText(param.Quantity) },
                { "price", ToText(param.Price) },
                { "type", type }
            }, true, param.Account, param.ClientCode);
            if (ResponseWithError(resp)) return null;

            // Returns null when order_id is absent.
            return (string)JObject.Parse(resp)["order_id"];
        }

        public bool CancelUserOrder(string orderId, string pubKey, string secKey)
        {
            var resp = SendRequest(EnumApiMethod.POST, _exchange.UrlApi, EndPoints.CancelOrder,
                new NameValueCollection { { "nonce", Nonce }, { "order_id", orderId } }, true, pubKey, secKey);
            return !ResponseWithError(resp);
        }

        /// <summary>
        /// Вывод средств на адрес (AdressName - тег получателя)
        /// </summary>
        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            var values = new NameValueCollection
            {
                { "nonce", Nonce },
                { "amount", withdrawModel.Amount.ToString(CultureInfo.InvariantCulture) },
                { "currency", withdrawModel.AssetCoin },
                { "address", withdrawModel.Adress }
            };
            if (!string.IsNullOrEmpty(withdrawModel.AdressName))
                values.Add("invoice", withdrawModel.AdressName);

            var resp = SendRequest(EnumApiMethod.POST, _exchange.UrlApi, EndPoints.Withdraw, values, true,
                withdrawModel.PubKey, withdrawModel.SecKey);
            // No answer gives a model carrying Error instead of null. Any answer, "result": false
            // included, is deserialized as is.
            if (resp == null) return new WithdrawExmoModel { error = Error };

            return JsonConvert.DeserializeObject<WithdrawExmoModel>(resp);
        }

        /// <summary>
        /// Адрес кошелька счета для валюты вывода
        /// </summary>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            var resp = SendRequest(EnumApiMethod.POST, _exchange.UrlApi, EndPoints.DepositAdress,
                new NameValueCollection { { "nonce", Nonce } }, true, withdrawModel.PubKey, withdrawModel.SecKey);
            if (ResponseWithError(resp)) return;

            // The answer is keyed by currency; a missing currency leaves Adress null.
            withdrawModel.Adress = (string)JObject.Parse(resp)[withdrawModel.AssetCoin];
        }

        /// <summary>
        /// Подпись: HMAC-SHA512 тела запроса секретным ключом, заголовки Key и Sign
        /// </summary>
        public override void DoSign(ref HttpWebRequest wr, ref string parameters, string endpoint, string pubKey, string secKey)
        {
            // The signature is the hex HMAC-SHA512 of parameters exactly as they will be sent, so
            // parameters must not change after signing.
            wr.Headers["Key"] = pubKey;
            wr.Headers["Sign"] = Utils.ByteArrayToHexString(
                Utils.CreateHMACSHA512(Encoding.UTF8.GetBytes(secKey), Encoding.UTF8.GetBytes(parameters)));
        }

        /// <summary>
        /// Ошибка: нет ответа или "result": false
        /// </summary>
        public override bool ResponseWithError(object res)
        {
            Error = GetError(res);
            return Error != null;
        }

        public override string GetError(object res)
        {
            // No answer counts as an error whose text names the exchange.
            if (res == null) return "Нет ответа от " + _exchange.NameExchange;
            var json = JToken.Parse((string)res) as JObject;
            // Answers without "result", arrays included, count as success; only "result": false is
            // an error. A non-JSON answer throws in Parse.
            if (json?["result"] == null || (bool)json["result"]) return null;
            return (string)json["error"];
        }
    }
}
