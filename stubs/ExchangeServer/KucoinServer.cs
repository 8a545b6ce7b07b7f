// KuCoin's v1 REST API stand-in: private requests carry KC-API-KEY, KC-API-TIMESTAMP and
// KC-API-SIGNATURE (Base64 of the hex HMAC-SHA256 of timestamp, method, path and, for GET, the
// query); answers are {"success":true,"code":"200000","data":...}, refusals success false.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ExchangeServer
{
    public class KucoinServer : LocalExchange
    {
        protected override string Error(string message) => new JObject { ["success"] = false, ["code"] = "ERROR", ["msg"] = message }.ToString();

        private static string Ok(JToken data) => new JObject { ["success"] = true, ["code"] = "200000", ["data"] = data }.ToString();

        private static JArray Levels(System.Collections.Generic.IEnumerable<Order> orders, bool descending)
        {
            var levels = orders.GroupBy(o => o.Price).Select(g => new JArray(g.Key, g.Sum(o => o.Remaining)));
            return new JArray(descending ? levels.OrderByDescending(l => (decimal)l[0]) : levels.OrderBy(l => (decimal)l[0]));
        }

        protected override string Answer(ExchangeRequest request)
        {
            if (request.Is("GET", "/v1/open/currencies"))
                return new JObject { ["server_time"] = Seconds(DateTime.UtcNow) }.ToString();
            if (request.Is("GET", "/v1/market/open/symbols"))
                return Ok(new JArray(Market.Tickers.Select(t => new JObject
                {
                    ["symbol"] = t.Symbol, ["coinType"] = t.Base, ["coinTypePair"] = t.Quote, ["trading"] = true, ["buy"] = t.Bid, ["sell"] = t.Ask,
                    ["lastDealPrice"] = t.Last, ["feeRate"] = 0.001, ["datetime"] = Milliseconds(t.Time)
                })));
            var values = request.Params;
            if (request.Is("GET", "/v1/open/orders"))
            {
                var book = Market.Orders.Where(o => o.IsActive && !o.IsMarket && o.Symbol == Market.Pair(values["symbol"]).Symbol).ToList();
                return Ok(new JObject { ["SELL"] = Levels(book.Where(o => !o.IsBuy), false), ["BUY"] = Levels(book.Where(o => o.IsBuy), true) });
            }

            var query = request.Method == "GET" && request.Query != "" ? "?" + request.Query : "";
            var account = Signed(request.Headers["KC-API-KEY"], a =>
            {
                var hex = Hex(new HMACSHA256(), a.Secret, request.Headers["KC-API-TIMESTAMP"] + request.Method + request.Route + query);
                return request.Headers["KC-API-SIGNATURE"] == Convert.ToBase64String(Encoding.UTF8.GetBytes(hex));
            });
            // freezeBalance is fixed at 0 here, unlike KuCoin, which reports funds held by open
            // orders.
            if (request.Is("GET", "/v1/account/balances"))
                return Ok(new JArray(account.Balances.Select(b => new JObject { ["coinType"] = b.Key, ["balance"] = b.Value, ["freezeBalance"] = 0 })));
            if (request.Is("POST", "/v1/order"))
                return Ok(new JObject
                {
                    ["orderOid"] = Market.Place(account, values["symbol"], values["type"] == "BUY", Number(values["amount"]), Number(values["price"]), false).Id
                });
            if (request.Is("POST", "/v1/cancel-order"))
            {
                Market.Cancel(account, values["orderOid"]);
                return Ok(null);
            }
            if (request.Is("GET", "/v1/order/active"))
                return Ok(new JArray(Market.OrdersOf(account).Where(o => o.IsActive && o.Symbol == values["symbol"]).Select(o => new JObject
                {
                    ["oid"] = o.Id, ["type"] = o.IsBuy ? "BUY" : "SELL", ["price"] = o.Price, ["pendingAmount"] = o.Remaining,
                    ["dealAmount"] = o.Filled, ["createdAt"] = Milliseconds(o.Time)
                })));
            if (request.Is("GET", "/v1/order/dealt"))
                return Ok(new JObject
                {
                    ["datas"] = new JArray(Market.TradesOf(account).Where(t => t.Order.Symbol == values["symbol"]).Select(t => new JObject
                    {
                        ["oid"] = t.Id, ["orderOid"] = t.Order.Id, ["direction"] = t.Order.IsBuy ? "BUY" : "SELL", ["dealPrice"] = t.Price,
                        ["amount"] = t.Quantity, ["createdAt"] = Milliseconds(t.Time)
                    }))
                });
            var coin = request.Route.Split('/').Reverse().Skip(2).FirstOrDefault();
            if (request.Is("POST", "/withdraw/apply"))
            {
                Market.Withdraw(account, coin, Number(values["amount"]), values["address"], values["memo"]);
                return Ok(null);
            }
            if (request.Is("GET", "/wallet/address"))
                return Ok(new JObject { ["coinType"] = coin, ["address"] = Market.DepositAddress(account, coin) });
            return null;
        }
    }
}
