/*
 * A plain data holder for a single trade, satisfying the ITick interface with settable properties.
 */
using System;
using BelbeNor.Table;

namespace Adapter.SuppliesData.IqFeed.Model
{
    internal class Tick : ITick
    {
        public long TradeNum { get; set; }
        public DateTime TradeDateTime { get; set; }
        public string Seccode { get; set; }
        public string ClassCode { get; set; }
        public double Price { get; set; }
        public double Qty { get; set; }
        public double Volume { get; set; }
        public char BuySell { get; set; }
        public int Oi { get; set; }
    }
}
