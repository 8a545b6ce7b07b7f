/*
 * Observable collection of QuikItem entries, with a List property for reading or replacing the
 * whole contents at once.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BelbeNor;

namespace Adapter.Model
{
    public class QuikItems : ObservableCollection<QuikItem>
    {
        public QuikItems()
        {
            DispatcherHelper.Init();
        }

        /// <summary>
        /// Подключения списком (при записи заменяют содержимое)
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<QuikItem> List
        {
            // Each read returns a new snapshot copy, so adding to or removing from it leaves this
            // collection unchanged.
            get { return new ObservableCollection<QuikItem>(this); }
            set
            {
                // The collection is cleared before the loop runs, so a null value leaves it empty
                // and then throws.
                Clear();
                foreach (var item in value)
                    Add(item);
            }
        }
    }
}
