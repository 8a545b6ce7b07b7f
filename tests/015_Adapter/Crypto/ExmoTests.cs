using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.CryptoMarket.CryptoExmo;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using BelbeNor.Table;
using BelbeNor.Terminals;
using ExchangeServer;
using Newtonsoft.Json.Linq;
using Xunit;

public class ExmoTests
{
    static ExmoClass Exmo(LocalExchange exchange)
    {
        var exmo = new ExmoClass();
        exmo.ListTerminalInfo.Add(new TerminalRow { TypeTerminal = "Exmo", Path = exchange.Url + "/v1/", AccountsPairs = { new AccountsPair { Account = "pub", ClientCode = "sec" } } });
        return exmo;
    }

    static string Sign(string secret, string body)
    {
        using (var hmac = new HMACSHA512(Encoding.UTF8.GetBytes(secret)))
            return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(body)).Select(b => b.ToString("x2")));
    }

    [Fact]
    public void ConnectReadsTickersAndBalancesIntoTables()
    {
        using (var exchange = new LocalExchange(r => r.Method == "GET"
                   ? "{\"BTC_USD\":{\"buy_price\":\"589.06\",\"sell_price\":\"592\",\"last_trade\":\"591.2\",\"high\":\"602\",\"low\":\"584.5\",\"updated\":1470250973}}"
                   : "{\"uid\":1,\"server_date\":1470250973,\"balances\":{\"BTC\":\"0.5\",\"USD\":\"12.25\"},\"reserved\":{\"BTC\":\"0\",\"USD\":\"0\"}}"))
        {
            var exmo = Exmo(exchange);
            Assert.True(exmo.Connect());
            SpinWait.SpinUntil(() => exmo.GetTablePositionShares().Count == 2, 10000);
            exmo.Disconnect();

            Assert.Equal("/v1/ticker", exchange.Received[0].Path);
            var btc = exmo.GetSecurity("BTC_USD", "");
            Assert.Equal(589.06, btc.Bid);
            Assert.Equal(592, btc.Offer);
            var usd = exmo.GetTablePositionShares().Single(p => p.Symbol == "USD");
            Assert.Equal(12.25, usd.Balance);
            Assert.Equal("pub", usd.Account);
            Assert.Equal("Exmo", usd.NameSymbol);
            Assert.Equal("Exmo", exmo.ListTerminalInfo[0].AccountsPairs[0].TypeClass);
            Assert.Empty(exmo.GetTableOrders());
        }
    }

    [Fact]
    public void OrderIsSentSignedAndARefusedOneIsNotKept()
    {
        using (var exchange = new LocalExchange(r => r.Body.Contains("ETH_USD")
                   ? "{\"result\":false,\"error\":\"50277: Insufficient funds\",\"order_id\":0}"
                   : "{\"result\":true,\"error\":\"\",\"order_id\":123456}"))
        {
            var exmo = Exmo(exchange);
            string message = null;
            exmo.OnTerminalMessage += (s, e) => message = e.Message;
            var param = new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = ConfigTermins.Limit,
                Account = "pub", ClientCode = "sec", Symbol = "BTC_USD", Operation = 'B', Price = 590.5, Quantity = 0.01
            };

            Assert.Equal("123456", exmo.TransactionOrder(param, null));
            var request = exchange.Received.Single();
            Assert.Equal("pub", request.Headers["Key"]);
            Assert.Equal(Sign("sec", request.Body), request.Headers["Sign"]);
            var body = JObject.Parse(request.Body);
            Assert.Equal(new[] { "BTC_USD", "0.01", "590.5", "buy" },
                new[] { "pair", "quantity", "price", "type" }.Select(k => (string)body[k]));
            Assert.Equal("123456", exmo.GetTableOrders().Single().Number);

            param.Symbol = "ETH_USD";
            Assert.Null(exmo.TransactionOrder(param, null));
            Assert.Single(exmo.GetTableOrders());
            Assert.Equal("Exmo 50277: Insufficient funds", message);
        }
    }

    [Fact]
    public void WithdrawalThroughTheCryptoAdaptersIsSignedAndARefusalIsFalse()
    {
        using (var exchange = new LocalExchange(r => r.Body.Contains("\"XRP\"")
                   ? "{\"result\":false,\"error\":\"50054: Insufficient funds\"}"
                   : "{\"result\":true,\"error\":\"\",\"task_id\":\"467756\"}"))
        {
            var all = new AllTerminals(null);
            all.AddTerminal(new TerminalRow { TypeTerminal = "Exmo", Path = exchange.Url + "/v1/", AccountsPairs = { new AccountsPair { Account = "pub", ClientCode = "sec" } } });
            // так модуль ребалансировки выводит средства: адаптер криптобиржи как IProxyTest
            var adapter = (IProxyTest)all.CryptoAdapters.Single();
            var model = new CryptoWithdrawModel { PubKey = "pub", SecKey = "sec", AssetCoin = "BTC", Amount = 0.25m, Adress = "1Addr", AdressName = "memo" };

            Assert.True(adapter.Withdraw(model));
            var request = exchange.Received.Single();
            Assert.Equal(Sign("sec", request.Body), request.Headers["Sign"]);
            var body = JObject.Parse(request.Body);
            Assert.Equal(new[] { "0.25", "BTC", "1Addr", "memo" },
                new[] { "amount", "currency", "address", "invoice" }.Select(k => (string)body[k]));

            model.AssetCoin = "XRP";
            Assert.False(adapter.Withdraw(model));
        }
    }
}
