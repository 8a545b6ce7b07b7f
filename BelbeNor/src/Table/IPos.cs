namespace BelbeNor.Table
{
    /// <summary>
    /// Base position view: symbol, client code and balance. IPositionShares extends it.
    /// </summary>
    public interface IPos
    {
        /// <summary>
        /// Код контракта или инструмента Si-12.15
        /// </summary>
        string Symbol { get; }

        /// <summary>
        /// Торговый счет
        /// </summary>
        string ClientCode { get; }

        /// <summary>
        /// Текущий остаток - текущее сальдо
        /// </summary>
        double Balance { get; }
    }
}
