using System;
using System.IO;
using System.Linq;
using System.Threading;
using Adapter;
using Adapter.CryptoMarket.CryptoExmo;
using BelbeNor.Table;
using Adapter.Model.CryptoProxy;
using ExchangeServer;
using Xunit;

namespace Tests.TerminalZenravoTests
{
    public class CryptoProxyTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temp folder as PathSave, so saved proxy files never mix
        /// between tests. Dispose deletes the folder.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ProxiesAndTheExchangesTheyServeAreSavedAndReadBackAtTheNextStart()
        {
            var all = new AllTerminals(null) { PathSave = _dir };
            using (var exchange = new ExmoServer(EndPoints.UserInfo, EndPoints.NewOrder, EndPoints.CancelOrder, EndPoints.UserOpenOrders,
                EndPoints.UserTrades, EndPoints.Withdraw, EndPoints.DepositAdress))
            {
                // This quote is the connector's only instrument. It becomes the single BTC_USD
                // entry of the tested exchange.
                exchange.Market.Quote("BTC_USD", "BTC", "USD", 589, 592);
                var exmo = (ExmoClass)all.GetOrCreateTerminal("Exmo");
                exmo.ListTerminalInfo.Add(new TerminalRow { TypeTerminal = "Exmo", Path = exchange.Url, AccountsPairs = { new AccountsPair { Account = "pub", ClientCode = "sec" } } });
                exmo.Connect();
                // Waits up to 10 s for that one instrument. The result is not checked here; the
                // ListExchange assertions fail instead.
                SpinWait.SpinUntil(() => exmo.GetTableCurrentParam().Count == 1, 10000);
                exmo.Disconnect();
            }
            // окно прокси: два добавлены, первый изменен, второй удален; перед тестом прокси - биржи коннекторов
            var first = new CryptoProxySetting { Name = "p1", Ip = "10.0.0.1", Port = "8080", TypeIp = "Http" };
            all.CryptoProxySettings.Add(first);
            all.CryptoProxySettings.Add(new CryptoProxySetting { Name = "p2", Ip = "10.0.0.2", Port = "8080", TypeIp = "Socks5" });
            // The port is edited after Add. The saved file must carry "3128", so edits made
            // through the list item are what get saved.
            first.Port = "3128";
            all.CryptoProxySettings.RemoveAt(1);
            // ListExchange is rebuilt from the connectors, so it runs after the Exmo connection
            // has its instrument.
            all.UpdateListExchange();
            var tested = Assert.Single(all.ListExchange);
            Assert.Equal(("Exmo", "BTC_USD", true), (tested.ExchangeCryptoCode, tested.AvalibleInstrumentsByClassCode.Single().Name, tested.AvalibleInstrumentsByClassCode.Single().IsChecked));
            all.SaveCryptoProxy();

            // A fresh AllTerminals over the same folder stands for the next program start.
            var next = new AllTerminals(null) { PathSave = _dir };
            next.LoadCryptoProxy();

            Assert.Equal(("p1", "10.0.0.1", "3128", "Http"), next.CryptoProxySettings.Select(p => (p.Name, p.Ip, p.Port, p.TypeIp)).Single());
            Assert.Equal(("Exmo", true), next.ListExchange.Select(e => (e.Exhange, e.Use)).Single());
        }
    }
}
