using System.Collections.ObjectModel;
using Adapter.Model;

namespace Adapter
{
    /// <summary>
    /// Настройки подключений адаптера
    /// </summary>
    public static class StaticAdapter
    {
        /// <summary>
        /// One shared instance for the whole process. The property has no setter, so callers change
        /// its contents, not the reference.
        /// </summary>
        public static AdapterSettings Settings { get; } = new AdapterSettings();
    }

    public class AdapterSettings
    {
        /// <summary>
        /// Подключения QUIK
        /// </summary>
        public ObservableCollection<QuikItem> Quik { get; set; } = new ObservableCollection<QuikItem>();
    }
}
