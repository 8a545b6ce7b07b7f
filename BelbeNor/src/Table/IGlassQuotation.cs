namespace BelbeNor.Table
{
    /// <summary>
    /// One order book row: buy and sell quantities at one price.
    /// </summary>
    public interface IGlassQuotation
    {
        /// <summary>
        /// Размер лота на покупку
        /// </summary>
        double BuyQty { get; }
        /// <summary>
        /// Размер лота на продажу
        /// </summary>
        double SellQty { get; }
        /// <summary>
        /// Цена в строке стакана
        /// </summary>
        double Price { get; }
    }
}
