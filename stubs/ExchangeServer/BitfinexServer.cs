// Bitfinex's API stand-in: the symbols at the address itself and /ticker/{prefixes} (rows of the
// pairs that begin with the given two letters, under "r"); the v1 authenticated POSTs carry their
// request as Base64 JSON in X-BFX-PAYLOAD, signed in X-BFX-SIGNATURE (HMAC-SHA384 of the
// payload) with the key in X-BFX-APIKEY; refusals are 400 with message.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ExchangeServer
{
    public class BitfinexServer : LocalExchange
    {
        protected override string Error(string message) => new JObject { ["message"] = message }.ToString();

        private static JObject ToJson(Order o) => new JObject
        {
            ["id"] = long.Parse(o.Id), ["symbol"] = o.Symbol.ToLower(), ["exchange"] = "bitfinex", ["price"] = Text(o.Price),
            ["side"] = o.IsBuy ? "buy" : "sell", ["type"] = o.IsMarket ? "exchange market" : "exchange limit",
            ["timestamp"] = Text(Seconds(o.Time)), ["is_live"] = o.IsActive, ["is_cancelled"] = o.IsCancelled,
            ["original_amount"] = Text(o.Quantity), ["remaining_amount"] = Text(o.Remaining), ["executed_amount"] = Text(o.Filled),
            ["order_id"] = long.Parse(o.Id)
        };

        protected override string Answer(ExchangeRequest request)
        {
            if (request.Method == "GET" && request.Route == "/")
                return new JArray(Market.Tickers.Select(t => t.Symbol.ToLower())).ToString();
            if (request.Method == "GET" && request.Route.StartsWith("/ticker/"))
            {
                // Volume is 0 and the daily high and low are the ask and bid here, unlike
                // Bitfinex, which reports the day's figures.
                var prefixes = request.Route.Substring("/ticker/".Length).Split('_');
                return new JObject
                {
                    ["r"] = new JArray(Market.Tickers.Where(t => prefixes.Any(p => t.Symbol.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                        .Select(t => new JArray("t" + t.Symbol.ToUpper(), t.Bid, 1, t.Ask, 1, 0, 0, t.Last, 0, t.Ask, t.Bid)))
                }.ToString();
            }
            if (request.Method != "POST")
                return null;

            var payload = request.Headers["X-BFX-PAYLOAD"] ?? "";
            var account = Signed(request.Headers["X-BFX-APIKEY"], a => request.Headers["X-BFX-SIGNATURE"] == Hex(new HMACSHA384(), a.Secret, payload));
            var values = new ExchangeRequest { Path = "/", Body = Encoding.UTF8.GetString(Convert.FromBase64String(payload)) }.Params;
            if (values["request"] != request.Route)
                throw new ExchangeError("Request does not match the payload");
            switch (values["request"])
            {
                case "/v1/balances":
                    // Available equals the amount here, unlike Bitfinex, which leaves out funds
                    // held by open orders.
                    return new JArray(account.Balances.Select(b => new JObject
                    {
                        ["type"] = "exchange", ["currency"] = b.Key.ToLower(), ["amount"] = Text(b.Value), ["available"] = Text(b.Value)
                    })).ToString();
                case "/v1/order/new":
                    var type = values["type"] ?? "";
                    return ToJson(Market.Place(account, values["symbol"], values["side"] == "buy", Number(values["amount"]),
                        type.EndsWith("market") ? 0 : Number(values["price"]), type.EndsWith("market"))).ToString();
                case "/v1/order/cancel":
                    return ToJson(Market.Cancel(account, values["order_id"])).ToString();
                case "/v1/orders":
                    return new JArray(Market.OrdersOf(account).Where(o => o.IsActive).Select(ToJson)).ToString();
                case "/v1/mytrades":
                    return new JArray(Market.TradesOf(account).Where(t => string.Equals(t.Order.Symbol, values["symbol"], StringComparison.OrdinalIgnoreCase))
                        .Select(t => new JObject
                        {
                            ["price"] = Text(t.Price), ["amount"] = Text(t.Quantity), ["timestamp"] = Text(Seconds(t.Time)), ["exchange"] = "bitfinex",
                            ["type"] = t.Order.IsBuy ? "Buy" : "Sell", ["tid"] = long.Parse(t.Id), ["order_id"] = long.Parse(t.Order.Id)
                        })).ToString();
                case "/v1/withdraw":
                    var currency = Market.Tickers.SelectMany(t => new[] { t.Base, t.Quote }).FirstOrDefault(c => Method(c) == values["withdraw_type"])
                                   ?? throw new ExchangeError("Unknown withdraw_type " + values["withdraw_type"]);
                    var withdrawal = Market.Withdraw(account, currency, Number(values["amount"]), values["address"], values["payment_id"]);
                    return new JArray(new JObject { ["status"] = "success", ["message"] = "Your withdrawal request has been successfully submitted.", ["withdrawal_id"] = long.Parse(withdrawal.Id) }).ToString();
                case "/v1/deposit/new":
                    var asset = Market.Tickers.SelectMany(t => new[] { t.Base, t.Quote }).First(c => Method(c) == values["method"]);
                    return new JObject { ["result"] = "success", ["method"] = values["method"], ["currency"] = asset, ["address"] = Market.DepositAddress(account, asset) }.ToString();
            }
            return null;
        }

        /// <summary>
        /// The name of a currency's withdrawal and deposit method
        /// </summary>
        private static string Method(string currency)
        {
            switch (currency.ToUpper())
            {
                case "BTC": return "bitcoin";
                case "LTC": return "litecoin";
                case "ETH": return "ethereum";
                default: return currency.ToLower();
            }
        }
    }
}
