using System.Collections.Generic;
using Adapter;
using Adapter.Config;
using Adapter.Model.CryptoProxy;
using ExchangeServer;
using Xunit;
using ExmoEndPoints = Adapter.CryptoMarket.CryptoExmo.EndPoints;

// Запросы к криптобирже, которые не дошли до нее
public class CryptoTests
{
    [Fact]
    public void WithdrawalFromAnExchangeThatDoesNotAnswer_ReportsWhy()
    {
        string deadUrl;
        using (var dead = new ExmoServer(ExmoEndPoints.UserInfo, ExmoEndPoints.NewOrder, ExmoEndPoints.CancelOrder,
                   ExmoEndPoints.UserOpenOrders, ExmoEndPoints.UserTrades, ExmoEndPoints.Withdraw, ExmoEndPoints.DepositAdress))
            deadUrl = dead.Url;
        var messages = new List<string>();
        var all = new AllTerminals(null);
        all.OnSomething += messages.Add;
        var terminal = all.AddTerminal(new TerminalRow { TypeTerminal = "Exmo", Path = deadUrl });

        Assert.False(((IProxyTest)terminal).Withdraw(new CryptoWithdrawModel
        {
            PubKey = "pub", SecKey = "sec", AssetCoin = "BTC", Amount = 0.25m, Adress = "addr1"
        }));
        var message = Assert.Single(messages, m => m.Contains("Withdraw: "));
        Assert.NotEmpty(message.Substring(message.IndexOf("Withdraw: ") + "Withdraw: ".Length).Trim());
    }
}
