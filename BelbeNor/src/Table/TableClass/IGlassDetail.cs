namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Класс для связки объёмов исполнений с ценой строки на стакане.
    /// </summary>
    public interface IGlassDetail
    {
        /// <summary>
        /// Признак айсберга
        /// </summary>
        bool IsIsberg { get; }

        /// <summary>
        /// Объем покупок
        /// </summary>
        double VolBuy { get; }

        /// <summary>
        /// Объем продаж
        /// </summary>
        double VolSell { get; }
    }
}
