using Adapter.Model.Tables;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels
{
    /// <summary>
    /// Channel for the share account money limits table, received as an XlTable over the DDE link.
    /// </summary>
    class DdeChannelLimitMoneyShares : XlDdeChannel
    {
        private object _staticQuik;
        public DdeChannelLimitMoneyShares(QuikClass staticQuik)
        {
        }

        /// <summary>
        /// Receives each incoming share limits table together with the topic it arrived on.
        /// </summary>
        protected override void ProcessTable(XlTable xt, string topic)
        {
        }

        public override void Disconnected(bool isConnected)
        {
        }
    }
}
