// Yobit's API stand-in: public /api/3/info and /api/3/ticker/{pairs}; the trade API is POST
// /tapi/ with the method and nonce in the form body, signed with the headers Key and Sign
// (HMAC-SHA512 of the body); answers are {"success":1,"return":...} or {"success":0,"error":...}.
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace ExchangeServer
{
    public class YobitServer : LocalExchange
    {
        protected override int ErrorStatus => 200;

        protected override string Error(string message) => new JObject { ["success"] = 0, ["error"] = message }.ToString();

        private static string Ok(JToken result) => new JObject { ["success"] = 1, ["return"] = result }.ToString();

        private JObject Funds(Account account) => new JObject(account.Balances.Select(b => new JProperty(b.Key.ToLower(), b.Value)));

        protected override string Answer(ExchangeRequest request)
        {
            if (request.Is("GET", "/api/3/info"))
                return new JObject
                {
                    ["server_time"] = Seconds(System.DateTime.UtcNow),
                    ["pairs"] = new JObject(Market.Tickers.Select(t => new JProperty(t.Symbol.ToLower(), new JObject
                    {
                        ["decimal_places"] = 8, ["min_price"] = 0, ["max_price"] = 0, ["min_amount"] = 0, ["hidden"] = 0, ["fee"] = 0.2
                    })))
                }.ToString();
            if (request.Method == "GET" && request.Route.Contains("/api/3/ticker/"))
            {
                var pairs = request.Route.Substring(request.Route.LastIndexOf('/') + 1).Split('-');
                // High and low come from the current ask and bid here, and both volumes are fixed
                // at 0. Yobit's ticker reports the day's range and traded volumes instead.
                return new JObject(pairs.Select(p => Market.Pair(p)).Select(t => new JProperty(t.Symbol.ToLower(), new JObject
                {
                    ["high"] = t.Ask, ["low"] = t.Bid, ["avg"] = (t.Bid + t.Ask) / 2, ["vol"] = 0, ["vol_cur"] = 0, ["last"] = t.Last,
                    ["buy"] = t.Bid, ["sell"] = t.Ask, ["updated"] = Seconds(t.Time)
                }))).ToString();
            }
            if (!request.Is("POST", "/tapi"))
                return null;

            var account = Signed(request.Headers["Key"], a => request.Headers["Sign"] == Hex(new HMACSHA512(), a.Secret, request.Body));
            var values = request.Params;
            switch (values["method"])
            {
                case "getInfo":
                    return Ok(new JObject { ["funds"] = Funds(account), ["funds_incl_orders"] = Funds(account), ["server_time"] = Seconds(System.DateTime.UtcNow) });
                case "Trade":
                    var order = Market.Place(account, values["pair"], values["type"] == "buy", Number(values["amount"]), Number(values["rate"]), false);
                    return Ok(new JObject { ["received"] = order.Filled, ["remains"] = order.Remaining, ["order_id"] = long.Parse(order.Id), ["funds"] = Funds(account) });
                case "ActiveOrders":
                    return Ok(new JObject(Market.OrdersOf(account).Where(o => o.IsActive && o.Symbol == Market.Pair(values["pair"]).Symbol)
                        .Select(o => new JProperty(o.Id, new JObject
                        {
                            ["pair"] = o.Symbol.ToLower(), ["type"] = o.IsBuy ? "buy" : "sell", ["amount"] = o.Remaining, ["rate"] = o.Price,
                            ["timestamp_created"] = Seconds(o.Time), ["status"] = 0
                        }))));
                case "CancelOrder":
                    return Ok(new JObject { ["order_id"] = long.Parse(Market.Cancel(account, values["order_id"]).Id), ["funds"] = Funds(account) });
                case "TradeHistory":
                    return Ok(new JObject(Market.TradesOf(account).Where(t => t.Order.Symbol == Market.Pair(values["pair"]).Symbol)
                        .Select(t => new JProperty(t.Id, new JObject
                        {
                            ["pair"] = t.Order.Symbol.ToLower(), ["type"] = t.Order.IsBuy ? "buy" : "sell", ["amount"] = t.Quantity, ["rate"] = t.Price,
                            ["order_id"] = t.Order.Id, ["is_your_order"] = 1, ["timestamp"] = Seconds(t.Time)
                        }))));
                case "WithdrawCoinsToAddress":
                    Market.Withdraw(account, values["coinName"], Number(values["amount"]), values["address"], null);
                    return Ok(new JObject { ["server_time"] = Seconds(System.DateTime.UtcNow) });
                case "GetDepositAddress":
                    return Ok(new JObject { ["address"] = Market.DepositAddress(account, values["coinName"]) });
            }
            throw new ExchangeError("Invalid method " + values["method"]);
        }
    }
}
