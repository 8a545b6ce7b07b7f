using System;
using System.Collections.ObjectModel;

namespace BelbeNor.Table
{
    /// <summary>
    /// Стакан инструмента: котировки и время последнего обновления.
    /// </summary>
    public class Glass : IGlass
    {
        public ObservableCollection<IGlassQuotation> QuotationsFull { get; set; } = new ObservableCollection<IGlassQuotation>();

        public DateTime LasTimeUpdateUtc { get; set; }
    }
}
