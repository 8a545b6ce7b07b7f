using System;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using BelbeNor.Table;
using BelbeNor.Terminals;
using ExchangeServer;
using Xunit;
using Security = BelbeNor.Table.TableClass.Security;

public class KucoinTests
{
    [Fact]
    public void ConnectReadsServerTimeAndPairsFromTheSettingsAddress()
    {
        var serverTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
        using (var exchange = new LocalExchange(r => r.Path.StartsWith("/v1/open/currencies")
                   ? "{\"server_time\":" + serverTime + "}"
                   : "{\"success\":true,\"code\":\"200000\",\"data\":[{\"symbol\":\"BTC-USDT\",\"coinTypePair\":\"USDT\",\"buy\":6500.5,\"feeRate\":0.001,\"lastDealPrice\":6501}]}"))
        {
            var terminal = new AllTerminals(null)
                .AddTerminal(new TerminalRow { TypeTerminal = "Kucoin", Path = exchange.Url });

            Assert.True(terminal.Connect());

            Assert.Equal(new[] { "/v1/open/currencies", "/v1/market/open/symbols" }, exchange.Received.Select(r => r.Path));
            var pair = (Security)terminal.GetTableCurrentParam().Single();
            Assert.Equal("BTC-USDT", pair.Seccode);
            Assert.Equal(6500.5, pair.MinStepPrice);
            Assert.InRange((terminal.GetServerTime() - DateTime.UtcNow).TotalMinutes, 59, 61);
        }
    }

    [Fact]
    public void AnExchangeErrorLeavesTheConnectorDisconnected()
    {
        using (var exchange = new LocalExchange(r => r.Path.StartsWith("/v1/open/currencies")
                   ? "{\"server_time\":0}"
                   : "{\"success\":false,\"code\":\"400100\",\"msg\":\"invalid\"}"))
        {
            var terminal = new AllTerminals(null)
                .AddTerminal(new TerminalRow { TypeTerminal = "Kucoin", Path = exchange.Url });

            Assert.False(terminal.Connect());
            Assert.Empty(terminal.GetTableCurrentParam());
        }
    }
}
