using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using BelbeNor.Table;
using BelbeNor.Terminals;
using ExchangeServer;
using Xunit;
using Security = BelbeNor.Table.TableClass.Security;

public class BitfinexTests
{
    [Fact]
    public void ConnectReadsTheFilterPairsAndTheirPricesFromTheSettingsAddress()
    {
        using (var exchange = new LocalExchange(r => r.Path.StartsWith("/ticker/")
                   ? "{\"r\":[[\"tLTCUSD\",80.5,10,80.7,12],[\"tBTCUSD\",6500.5,1,6501.25,2],[\"tETHUSD\",300.1,5,300.3,4]]}"
                   : "[\"btcusd\",\"ethusd\",\"ltcusd\"]"))
        {
            var terminal = new AllTerminals(null)
                .AddTerminal(new TerminalRow { TypeTerminal = "Bitfinex", Path = exchange.Url });

            Assert.True(terminal.Connect());

            Assert.Equal(new[] { "/", "/ticker/BT_ET_LT" }, exchange.Received.Select(r => r.Path));
            var pairs = terminal.GetTableCurrentParam().Cast<Security>().ToList();
            Assert.Equal(new[] { "BTCUSD", "ETHUSD", "LTCUSD" }, pairs.Select(p => p.Seccode));
            Assert.Equal(new[] { 6500.5, 300.1, 80.5 }, pairs.Select(p => p.Bid));
            Assert.Equal(new[] { 6501.25, 300.3, 80.7 }, pairs.Select(p => p.Offer));
        }
    }

    [Fact]
    public void ABadTickerAnswerLeavesTheConnectorDisconnected()
    {
        using (var exchange = new LocalExchange(r => r.Path.StartsWith("/ticker/") ? "{\"error\":\"ERR_RATE_LIMIT\"}" : "[]"))
        {
            var terminal = new AllTerminals(null)
                .AddTerminal(new TerminalRow { TypeTerminal = "Bitfinex", Path = exchange.Url });

            Assert.False(terminal.Connect());
            Assert.Empty(terminal.GetTableCurrentParam());
        }
    }
}
