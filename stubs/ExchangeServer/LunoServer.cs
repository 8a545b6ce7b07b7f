// Luno's REST API stand-in (/api/1): private requests use HTTP basic authentication with the key
// id and secret; refusals are 400 with error and error_code. A stopped or filled order is
// COMPLETE; base is its filled volume.
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ExchangeServer
{
    public class LunoServer : LocalExchange
    {
        protected override string Error(string message) => new JObject { ["error"] = message, ["error_code"] = "ErrInvalidArguments" }.ToString();

        protected override string Answer(ExchangeRequest request)
        {
            if (request.Is("GET", "/api/1/tickers"))
                return new JObject
                {
                    ["tickers"] = new JArray(Market.Tickers.Select(t => new JObject
                    {
                        ["pair"] = t.Symbol, ["bid"] = Text(t.Bid), ["ask"] = Text(t.Ask), ["last_trade"] = Text(t.Last), ["timestamp"] = Milliseconds(t.Time)
                    }))
                }.ToString();

            var basic = (request.Headers["Authorization"] ?? "").Replace("Basic ", "");
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(basic)).Split(':');
            var account = Signed(pair[0], a => pair.Length == 2 && pair[1] == a.Secret);
            var values = request.Params;
            // Reserved is fixed at "0" here, unlike Luno, which reports funds held by open orders.
            if (request.Is("GET", "/api/1/balance"))
                return new JObject
                {
                    ["balance"] = new JArray(account.Balances.Select(b => new JObject
                    {
                        ["account_id"] = account.Key + b.Key, ["asset"] = b.Key, ["balance"] = Text(b.Value), ["reserved"] = "0"
                    }))
                }.ToString();
            if (request.Is("GET", "/api/1/listorders"))
                return new JObject
                {
                    ["orders"] = new JArray(Market.OrdersOf(account).Select(o => new JObject
                    {
                        ["order_id"] = o.Id, ["creation_timestamp"] = Milliseconds(o.Time), ["type"] = o.IsBuy ? "BID" : "ASK",
                        ["state"] = o.IsActive ? "PENDING" : "COMPLETE", ["limit_price"] = Text(o.Price), ["limit_volume"] = Text(o.Quantity),
                        ["base"] = Text(o.Filled), ["pair"] = o.Symbol
                    }))
                }.ToString();
            if (request.Is("GET", "/api/1/listtrades"))
                return new JObject
                {
                    ["trades"] = new JArray(Market.TradesOf(account).Where(t => t.Order.Symbol == values["pair"]).Select(t => new JObject
                    {
                        ["pair"] = t.Order.Symbol, ["sequence"] = long.Parse(t.Id), ["order_id"] = t.Order.Id, ["type"] = t.Order.IsBuy ? "BID" : "ASK",
                        ["timestamp"] = Milliseconds(t.Time), ["price"] = Text(t.Price), ["volume"] = Text(t.Quantity), ["is_buy"] = t.Order.IsBuy
                    }))
                }.ToString();
            if (request.Is("POST", "/api/1/postorder"))
                return new JObject
                {
                    ["order_id"] = Market.Place(account, values["pair"], values["type"] == "BID", Number(values["volume"]), Number(values["price"]), false).Id
                }.ToString();
            // A buy spends counter_volume at the current ask, so 100 at an ask of 20 buys 5,
            // unlike Luno, which fills against the order book.
            if (request.Is("POST", "/api/1/marketorder"))
                return new JObject
                {
                    ["order_id"] = Market.Place(account, values["pair"], values["type"] == "BUY", values["type"] == "BUY"
                        ? Number(values["counter_volume"]) / Market.Pair(values["pair"]).Ask : Number(values["base_volume"]), 0, true).Id
                }.ToString();
            if (request.Is("POST", "/api/1/stoporder"))
            {
                Market.Cancel(account, values["order_id"]);
                return new JObject { ["success"] = true }.ToString();
            }
            if (request.Is("POST", "/api/1/send"))
                return new JObject
                {
                    ["success"] = true,
                    ["withdrawal_id"] = Market.Withdraw(account, values["currency"], Number(values["amount"]), values["address"], values["destination_tag"]).Id
                }.ToString();
            if (request.Is("GET", "/api/1/funding_address"))
                return new JObject { ["asset"] = values["asset"], ["address"] = Market.DepositAddress(account, values["asset"]) }.ToString();
            return null;
        }
    }
}
