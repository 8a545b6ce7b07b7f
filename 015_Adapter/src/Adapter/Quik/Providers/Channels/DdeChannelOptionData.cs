using Adapter.Model.Tables;
using Adapter.Quik.Providers.XlDde;
using System.Collections.ObjectModel;

namespace Adapter.Quik.Providers.Channels
{
    /// <summary>
    /// Channel for option market data, which is collected into an observable list for display.
    /// </summary>
    class DdeChannelOptionData : XlDdeChannel
    {
        /// <summary>
        /// ObservableCollection raises change notifications, so bound WPF views refresh as rows are
        /// added.
        /// </summary>
        private ObservableCollection<OptionDataModel> _observableCollection;
        private object _staticQuik;

        public DdeChannelOptionData(QuikClass staticQuik)
        {
        }

        protected override void ProcessTable(XlTable xt, string topic)
        {
        }

        public override void Disconnected(bool isConnected)
        {
        }

        /// <summary>
        /// Adds one option row to the displayed list.
        /// </summary>
        public void AddOptionDataModel(OptionDataModel dl)
        {
        }
    }
}
