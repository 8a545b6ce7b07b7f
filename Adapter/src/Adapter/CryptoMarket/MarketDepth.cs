using System;
using System.Collections.Generic;
using BelbeNor.Table;

namespace Adapter.CryptoMarket
{
    /// <summary>
    /// Стакан пары криптобиржи
    /// </summary>
    public class MarketDepth
    {
        public string SecutityName { get; set; }

        public DateTime Time { get; set; }

        public List<MarketDepthLevel> Asks { get; } = new List<MarketDepthLevel>();

        public List<MarketDepthLevel> Bids { get; } = new List<MarketDepthLevel>();
    }

    /// <summary>
    /// One price level with the ask-side and bid-side sizes at that price.
    /// </summary>
    public class MarketDepthLevel
    {
        public decimal Price { get; set; }

        public decimal Ask { get; set; }

        public decimal Bid { get; set; }
    }

    /// <summary>
    /// Тик пары криптобиржи
    /// </summary>
    public class Tick : ITick
    {
        public DateTime Time { get; set; }

        public decimal Price { get; set; }

        public string SecurityName { get; set; }

        public decimal Volume { get; set; }

        public string Period { get; set; }

        public int Interval { get; set; }

        /// <summary>
        /// ITick members that have no source in this class return fixed values: trade number 0, no
        /// class code, quantity 0, open interest 0 and a blank side.
        /// </summary>
        long ITick.TradeNum => 0;
        DateTime ITick.TradeDateTime => Time;
        string ITick.Seccode => SecurityName;
        string ITick.ClassCode => null;
        /// <summary>
        /// The decimal to double conversion can lose digits beyond double precision.
        /// </summary>
        double ITick.Price => (double)Price;
        double ITick.Qty => 0;
        int ITick.Oi => 0;
        double ITick.Volume => (double)Volume;
        char ITick.BuySell => ' ';
    }
}
