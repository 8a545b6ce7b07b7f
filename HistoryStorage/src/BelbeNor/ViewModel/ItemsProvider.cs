using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BelbeNor.ViewModel.DataSourcesVm
{
    /// <summary>
    /// Набор однотипных элементов хранилища
    /// </summary>
    public class ItemsProvider<T>
    {
        public ItemsProvider()
            : this(new ObservableCollection<T>())
        {
        }

        public ItemsProvider(ObservableCollection<T> items)
        {
            AllItemsBehavior = items;
        }

        public ObservableCollection<T> AllItemsBehavior { get; }
    }
}

namespace BelbeNor.ViewModel
{
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}

namespace HistoryStorage.ViewModel
{
    // A namespace exists only while it holds a type.
    internal static class NamespaceMarker { }
}
