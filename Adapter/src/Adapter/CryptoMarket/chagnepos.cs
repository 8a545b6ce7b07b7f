using System.Collections.Generic;

namespace Adapter.CryptoMarket
{
    /// <summary>
    /// The backing fields are initialised but never used, because every property returns a constant
    /// and ignores assignments.
    /// </summary>
    public class ChagnePos
    {
        /// <summary>
        /// Активные ордера
        /// </summary>
        private List<BelbeNor.Table.IOrders> _activeOrders = new List<BelbeNor.Table.IOrders>();  
        /// <summary>
        /// Баланс после операции
        /// </summary>
        double _lastBalance = 0;
        /// <summary>
        /// Дополнительный прием для особых случаем, при котором NT не может быть с полной уверенностью установит по ответу от сервера адекватный баланс счета.
        /// </summary>
        bool _updateAfterSendOrder = true;
        /// <summary>
        /// Позиция
        /// </summary>
        BelbeNor.Table.IPositionShares _position;

        /// <summary>
        /// Устанавливает и возвращает активные ордера
        /// </summary>
        public List<BelbeNor.Table.IOrders> ActiveOrders { get { return null; } set { } }
        /// <summary>
        /// Устанавливает и возвращает баланс после операции
        /// </summary>
        public double LastBalance { get { return 0; } set { } }
        /// <summary>
        /// Устанавливает и возвращает признак необходимости актуализации баланса
        /// </summary>
        public bool UpdateAfterSendOrder { get { return true; } set { } }
        /// <summary>
        /// Устанавливает и возвращает позицию
        /// </summary>
        public BelbeNor.Table.IPositionShares Position { get { return null; } set { } }
    }
}
