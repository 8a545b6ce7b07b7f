// Exmo's REST API stand-in: public "ticker"; private requests are POSTs signed with the headers
// Key and Sign (HMAC-SHA512 of the body) and answer "result": false with the error when refused.
// The terminal keeps the paths of the private requests hidden, so the stand-in takes them from
// whoever starts it (the program's own names for them).
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace ExchangeServer
{
    public class ExmoServer : LocalExchange
    {
        private readonly string _userInfo, _orderCreate, _orderCancel, _openOrders, _userTrades, _withdraw, _depositAddress;

        public ExmoServer(string userInfo, string orderCreate, string orderCancel, string openOrders, string userTrades,
            string withdraw, string depositAddress)
        {
            _userInfo = userInfo;
            _orderCreate = orderCreate;
            _orderCancel = orderCancel;
            _openOrders = openOrders;
            _userTrades = userTrades;
            _withdraw = withdraw;
            _depositAddress = depositAddress;
        }

        protected override int ErrorStatus => 200;

        protected override string Error(string message) => new JObject { ["result"] = false, ["error"] = message }.ToString();

        protected override string Answer(ExchangeRequest request)
        {
            // High and low are the ask and bid here, unlike Exmo, which reports the day's range;
            // volumes are left out.
            if (request.Is("GET", "/ticker"))
                return new JObject(Market.Tickers.Select(t => new JProperty(t.Symbol, new JObject
                {
                    ["buy_price"] = Text(t.Bid), ["sell_price"] = Text(t.Ask), ["last_trade"] = Text(t.Last),
                    ["high"] = Text(t.Ask), ["low"] = Text(t.Bid), ["updated"] = Seconds(t.Time)
                }))).ToString();
            if (request.Method != "POST")
                return null;

            var account = Signed(request.Headers["Key"], a => request.Headers["Sign"] == Hex(new HMACSHA512(), a.Secret, request.Body));
            var values = request.Params;
            // Reserved is always empty here, unlike Exmo, which lists funds held by open orders.
            if (request.Is("POST", _userInfo))
                return new JObject
                {
                    ["uid"] = 1, ["server_date"] = Seconds(System.DateTime.UtcNow),
                    ["balances"] = new JObject(account.Balances.Select(b => new JProperty(b.Key, Text(b.Value)))),
                    ["reserved"] = new JObject()
                }.ToString();
            if (request.Is("POST", _orderCreate))
            {
                var type = values["type"];
                var order = Market.Place(account, values["pair"], type.EndsWith("buy"), Number(values["quantity"]),
                    Number(values["price"]), type.StartsWith("market_"));
                return new JObject { ["result"] = true, ["error"] = "", ["order_id"] = long.Parse(order.Id) }.ToString();
            }
            if (request.Is("POST", _orderCancel))
            {
                Market.Cancel(account, values["order_id"]);
                return new JObject { ["result"] = true, ["error"] = "" }.ToString();
            }
            if (request.Is("POST", _openOrders))
                return new JObject(Market.OrdersOf(account).Where(o => o.IsActive).GroupBy(o => o.Symbol).Select(g => new JProperty(g.Key,
                    new JArray(g.Select(o => new JObject
                    {
                        ["order_id"] = o.Id, ["created"] = Seconds(o.Time), ["type"] = o.IsBuy ? "buy" : "sell", ["pair"] = o.Symbol,
                        ["price"] = Text(o.Price), ["quantity"] = Text(o.Remaining), ["amount"] = Text(o.Remaining * o.Price)
                    }))))).ToString();
            if (request.Is("POST", _userTrades))
            {
                var pairs = (values["pair"] ?? "").Split(',');
                return new JObject(Market.TradesOf(account).Where(t => pairs.Contains(t.Order.Symbol)).GroupBy(t => t.Order.Symbol)
                    .Select(g => new JProperty(g.Key, new JArray(g.Select(t => new JObject
                    {
                        ["trade_id"] = long.Parse(t.Id), ["date"] = Seconds(t.Time), ["type"] = t.Order.IsBuy ? "buy" : "sell",
                        ["pair"] = t.Order.Symbol, ["order_id"] = long.Parse(t.Order.Id), ["quantity"] = Text(t.Quantity),
                        ["price"] = Text(t.Price), ["amount"] = Text(t.Quantity * t.Price)
                    }))))).ToString();
            }
            if (request.Is("POST", _withdraw))
            {
                var withdrawal = Market.Withdraw(account, values["currency"], Number(values["amount"]), values["address"], values["invoice"]);
                return new JObject { ["result"] = true, ["error"] = "", ["task_id"] = withdrawal.Id }.ToString();
            }
            if (request.Is("POST", _depositAddress))
                return new JObject(Market.Tickers.SelectMany(t => new[] { t.Base, t.Quote }).Distinct()
                    .Select(c => new JProperty(c, Market.DepositAddress(account, c)))).ToString();
            return null;
        }
    }
}
