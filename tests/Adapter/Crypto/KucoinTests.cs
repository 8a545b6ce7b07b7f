using System;
using System.Linq;
using Adapter;
using ExchangeServer;
using Xunit;
using Security = BelbeNor.Table.TableClass.Security;

public class KucoinTests
{
    [Fact]
    public void ConnectReadsServerTimeAndPairsWithTheirBidAndOfferFromTheSettingsAddress()
    {
        using (var exchange = new KucoinServer())
        {
            exchange.Market.Quote("BTC-USDT", "BTC", "USDT", 6500.5m, 6501m);
            var terminal = new AllTerminals(null)
                .AddTerminal(new TerminalRow { TypeTerminal = "Kucoin", Path = exchange.Url });

            // Disconnecting before the asserts shows that the data read on connect stays available
            // afterwards.
            Assert.True(terminal.Connect());
            terminal.Disconnect();

            // Connect requests currencies first and symbols second, in that order.
            Assert.Equal(new[] { "/v1/open/currencies", "/v1/market/open/symbols" }, exchange.Received.Take(2).Select(r => r.Path));
            var pair = (Security)terminal.GetTableCurrentParam().Single();
            Assert.Equal("BTC-USDT", pair.Seccode);
            Assert.Equal((6500.5, 6501.0), (pair.Bid, pair.Offer));
            // Server time must lie within one minute of local UTC.
            Assert.InRange((terminal.GetServerTime() - DateTime.UtcNow).TotalMinutes, -1, 1);
        }
    }
}
