using System;
using System.Collections.ObjectModel;

namespace BelbeNor.Table
{
    /// <summary>
    /// Order book whose rows sit in an observable collection, so bound views see changes.
    /// </summary>
    public interface IGlass
    {
        /// <summary>
        /// Список всех строк стакана
        /// </summary>
        ObservableCollection<IGlassQuotation> QuotationsFull { get; }
        /// <summary>
        /// Время последнего обновление стакана
        /// </summary>
        DateTime LasTimeUpdateUtc { get; }
    }
}
