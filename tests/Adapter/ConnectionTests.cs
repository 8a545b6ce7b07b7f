using System.Collections.Generic;
using Adapter;
using Adapter.FixFastMmvb;
using Adapter.TransaqConnector.Model;
using Xunit;

namespace Tests.AdapterTests
{
    public class ConnectionTests
    {
        [Fact]
        public void OnlyAConnectionWithAConnectorConnects_AndOnlyTheOnesThatAskConnectAtStart()
        {
            // Built before any terminal is created, so that Connect has a connector to reach.
            TxmlConnectorStandIn.Build();
            var all = new AllTerminals(null);
            var manual = new TrConItem { Name = "manual", Login = "user" };
            // An item that is not in the terminal list is refused, even though it has a login.
            Assert.False(all.Connect(manual));

            all.AddTerminal(manual);
            // AutoConnect skips items whose IsAutoConnect is false, so this call must leave the
            // manual item disconnected.
            all.AutoConnect();
            Assert.False(manual.IsConnect);

            manual.IsAutoConnect = true;
            all.AutoConnect();
            Assert.True(manual.IsConnect);
            all.Disconnect(manual);
            Assert.False(manual.IsConnect);
        }

        [Fact]
        public void FixFastConnectReadsTheChannelsFromTheProgramFolder_AndReportsAMissingFile()
        {
            var messages = new List<string>();
            var all = new AllTerminals(null);
            all.OnSomething += messages.Add;
            all.AddTerminal(new TerminalRow { Name = "fast", TypeTerminal = FixFastMmvb.NameFixFast });
            var fixFast = (FixFastMmvb)all.GetTerminal(FixFastMmvb.NameFixFast, null, null);

            // No network config file is in the program folder, so Connect fails and reports the
            // file name with the "FixFast: " prefix.
            Assert.False(fixFast.Connect());
            Assert.False(fixFast.IsConnect);
            Assert.Contains(messages, m => m.StartsWith("FixFast: ") && m.Contains(FixFastMmvb.NetworkConfigFile));
        }
    }
}
