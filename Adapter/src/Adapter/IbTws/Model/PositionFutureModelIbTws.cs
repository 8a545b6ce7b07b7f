using BelbeNor.Table;

namespace Adapter.IbTws.Model
{
    /// <summary>
    /// Позиция, маржа фьюча
    /// </summary>
    class PositionFutureModelIbTws : BelbeNor.ViewModelBase, IPositionFutures
    {
        /// <summary>
        /// Код клиента
        /// </summary>
        public string ClientCode { get; private set; }
        /// <summary>
        /// Бумага
        /// </summary>
        public string Symbol { get; private set; }
        /// <summary>
        /// Входящий остаток
        /// </summary>
        public double EnterEmptyPos { get; private set; }
        /// <summary>
        /// Количество конрактов
        /// </summary>
        public double CurrentLongPos { get; private set; }
        /// <summary>
        /// Количество контрактов короткая позиция
        /// </summary>
        public double CurrentShortPos { get; private set; }
        /// <summary>
        /// Исходящий остаток
        /// </summary>
        public double Balance { get; private set; }
        /// <summary>
        /// активная покупка
        /// </summary>
        public double ActiveBuy { get; private set; }
        /// <summary>
        /// Активная продажа
        /// </summary>
        public double ActiveSell { get; private set; }
        /// <summary>
        /// Вариационная маржа
        /// </summary>
        public double VariableMarga { get; private set; }
        /// <summary>
        /// All properties have private setters and this constructor assigns none, so within this
        /// class an instance keeps null strings and zero quantities and margin.
        /// </summary>
        public PositionFutureModelIbTws()
        {

        }
    }
}
