using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Обезличенная сделка
    /// </summary>
    public interface ITick
    {
        long TradeNum { get; }
        DateTime TradeDateTime { get; }
        string Seccode { get; }
        string ClassCode { get; }
        double Price { get; }
        double Qty { get; }
        int Oi { get; }
        double Volume { get; }
        /// <summary>
        /// BuySell is a single char, not a string, so compare it with char literals.
        /// </summary>
        char BuySell { get; }
    }
}
