using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BelbeNor;

namespace Adapter.Model
{
    /// <summary>
    /// Observable list of terminals for WPF binding.
    /// </summary>
    public class QuikItems : ObservableCollection<QuikItem>
    {
        public QuikItems()
        {
            // Runs DispatcherHelper.Init before items are added.
            DispatcherHelper.Init();
        }
    }
}
