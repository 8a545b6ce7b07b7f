using System;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Quik.Model.Tables
{
    /// <summary>
    /// Сделка из таблицы сделок QUIK
    /// </summary>
    public class DealModel : ViewModelBase, IDeals
    {
        /// <summary>
        /// Volume holds the deal's VALUE column; it is set separately from Price and Quantity.
        /// </summary>
        public DateTime DateTrade { get; set; }
        public string Order { get; set; }
        public string NumberTrade { get; set; }
        public string ClassCode { get; set; }
        public string Symbol { get; set; }
        public string Operation { get; set; }
        public string Account { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; }
        public string Comment { get; set; }
        public string ClientCode { get; set; }
        public double Volume { get; set; }
    }
}
