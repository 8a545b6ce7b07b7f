// Binance's REST API stand-in: signed requests carry the key in X-MBX-APIKEY and end their query
// with signature (HMAC-SHA256 of the query before it); refusals are 400 with code and msg.
// The terminal keeps its request paths hidden, so the stand-in takes them from whoever starts it
// (the program's own names for them); new and cancelled orders share one path (POST/DELETE).
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace ExchangeServer
{
    public class BinanceServer : LocalExchange
    {
        private readonly string _bookTicker, _account, _openOrders, _myTrades, _order, _withdraw, _depositAddress;

        public BinanceServer(string bookTicker, string account, string openOrders, string myTrades, string order,
            string withdraw, string depositAddress)
        {
            _bookTicker = bookTicker;
            _account = account;
            _openOrders = openOrders;
            _myTrades = myTrades;
            _order = order;
            _withdraw = withdraw;
            _depositAddress = depositAddress;
        }

        /// <summary>
        /// Every refusal carries code -2010, unlike Binance, whose code varies with the cause.
        /// </summary>
        protected override string Error(string message) => new JObject { ["code"] = -2010, ["msg"] = message }.ToString();

        private static JObject ToJson(Order o) => new JObject
        {
            ["symbol"] = o.Symbol, ["orderId"] = long.Parse(o.Id), ["price"] = Text(o.Price), ["origQty"] = Text(o.Quantity),
            ["executedQty"] = Text(o.Filled), ["status"] = o.IsCancelled ? "CANCELED" : o.IsActive ? "NEW" : "FILLED",
            ["type"] = o.IsMarket ? "MARKET" : "LIMIT", ["side"] = o.IsBuy ? "BUY" : "SELL", ["time"] = Milliseconds(o.Time)
        };

        protected override string Answer(ExchangeRequest request)
        {
            // Quantities are fixed at 1 here, unlike Binance, which gives the sizes at the best
            // bid and ask.
            if (request.Is("GET", _bookTicker))
                return new JArray(Market.Tickers.Select(t => new JObject
                {
                    ["symbol"] = t.Symbol, ["bidPrice"] = Text(t.Bid), ["bidQty"] = "1", ["askPrice"] = Text(t.Ask), ["askQty"] = "1"
                })).ToString();

            var query = request.Query;
            var signed = query.Contains("&signature=") ? query.Substring(0, query.LastIndexOf("&signature=")) : query;
            var account = Signed(request.Headers["X-MBX-APIKEY"], a => request.Params["signature"] == Hex(new HMACSHA256(), a.Secret, signed));
            var values = request.Params;
            if (request.Is("GET", _account))
                return new JObject
                {
                    ["balances"] = new JArray(account.Balances.Select(b => new JObject { ["asset"] = b.Key, ["free"] = Text(b.Value), ["locked"] = "0" }))
                }.ToString();
            if (request.Is("GET", _openOrders))
                return new JArray(Market.OrdersOf(account).Where(o => o.IsActive).Select(ToJson)).ToString();
            if (request.Is("GET", _myTrades))
                return new JArray(Market.TradesOf(account).Where(t => t.Order.Symbol == values["symbol"]).Select(t => new JObject
                {
                    ["symbol"] = t.Order.Symbol, ["id"] = long.Parse(t.Id), ["orderId"] = long.Parse(t.Order.Id), ["price"] = Text(t.Price),
                    ["qty"] = Text(t.Quantity), ["time"] = Milliseconds(t.Time), ["isBuyer"] = t.Order.IsBuy
                })).ToString();
            if (request.Is("POST", _order))
                return ToJson(Market.Place(account, values["symbol"], values["side"] == "BUY", Number(values["quantity"]),
                    values["type"] == "MARKET" ? 0 : Number(values["price"]), values["type"] == "MARKET")).ToString();
            if (request.Is("DELETE", _order))
                return ToJson(Market.Cancel(account, values["orderId"])).ToString();
            if (request.Is("POST", _withdraw))
            {
                var withdrawal = Market.Withdraw(account, values["asset"], Number(values["amount"]), values["address"], values["addressTag"]);
                return new JObject { ["msg"] = "success", ["success"] = true, ["id"] = withdrawal.Id }.ToString();
            }
            if (request.Is("GET", _depositAddress))
                return new JObject
                {
                    ["address"] = Market.DepositAddress(account, values["asset"]), ["addressTag"] = "", ["asset"] = values["asset"], ["success"] = true
                }.ToString();
            return null;
        }
    }
}
