// BitMEX's REST API stand-in (/api/v1): private requests carry api-key, api-expires and
// api-signature (HMAC-SHA256 of method, path with query, expires and body); refusals are 400
// with error.message.
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace ExchangeServer
{
    public class BitmexServer : LocalExchange
    {
        protected override string Error(string message) => new JObject { ["error"] = new JObject { ["message"] = message, ["name"] = "HTTPError" } }.ToString();

        private static JObject ToJson(Order o) => new JObject
        {
            ["orderID"] = o.Id, ["symbol"] = o.Symbol, ["side"] = o.IsBuy ? "Buy" : "Sell", ["orderQty"] = o.Quantity, ["price"] = o.Price,
            ["leavesQty"] = o.Remaining, ["cumQty"] = o.Filled, ["ordType"] = o.IsMarket ? "Market" : "Limit", ["timestamp"] = o.Time,
            ["ordStatus"] = o.IsCancelled ? "Canceled" : o.IsActive ? (o.Filled > 0 ? "PartiallyFilled" : "New") : "Filled"
        };

        protected override string Answer(ExchangeRequest request)
        {
            if (request.Is("GET", "/api/v1/instrument/active"))
                return new JArray(Market.Tickers.Select(t => new JObject
                {
                    ["symbol"] = t.Symbol, ["underlying"] = t.Base, ["quoteCurrency"] = t.Quote, ["bidPrice"] = t.Bid, ["askPrice"] = t.Ask,
                    ["lastPrice"] = t.Last, ["timestamp"] = t.Time
                })).ToString();

            var account = Signed(request.Headers["api-key"], a => request.Headers["api-signature"] ==
                Hex(new HMACSHA256(), a.Secret, request.Method + request.Path + request.Headers["api-expires"] + request.Body));
            var values = request.Params;
            if (request.Is("GET", "/api/v1/user/margin"))
                return new JArray(account.Balances.Select(b => new JObject { ["currency"] = b.Key, ["walletBalance"] = b.Value })).ToString();
            // Filter and count parameters are ignored here, unlike BitMEX, which applies them.
            if (request.Is("GET", "/api/v1/order"))
                return new JArray(Market.OrdersOf(account).Select(ToJson)).ToString();
            if (request.Is("GET", "/api/v1/execution/tradeHistory"))
                return new JArray(Market.TradesOf(account).Select(t => new JObject
                {
                    ["execID"] = t.Id, ["orderID"] = t.Order.Id, ["symbol"] = t.Order.Symbol, ["side"] = t.Order.IsBuy ? "Buy" : "Sell",
                    ["lastQty"] = t.Quantity, ["lastPx"] = t.Price, ["timestamp"] = t.Time
                })).ToString();
            if (request.Is("POST", "/api/v1/order"))
                return ToJson(Market.Place(account, values["symbol"], values["side"] == "Buy", Number(values["orderQty"]),
                    values["ordType"] == "Market" ? 0 : Number(values["price"]), values["ordType"] == "Market")).ToString();
            if (request.Is("DELETE", "/api/v1/order"))
                return new JArray(ToJson(Market.Cancel(account, values["orderID"]))).ToString();
            if (request.Is("POST", "/api/v1/user/requestWithdrawal"))
            {
                var withdrawal = Market.Withdraw(account, values["currency"], Number(values["amount"]), values["address"], null);
                return new JObject
                {
                    ["transactID"] = withdrawal.Id, ["currency"] = withdrawal.Currency, ["amount"] = withdrawal.Amount,
                    ["address"] = withdrawal.Address, ["transactStatus"] = "Pending"
                }.ToString();
            }
            if (request.Is("GET", "/api/v1/user/depositAddress"))
                return new JValue(Market.DepositAddress(account, values["currency"])).ToString(Newtonsoft.Json.Formatting.None);
            return null;
        }
    }
}
