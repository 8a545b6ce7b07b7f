using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Adapter.Model.Tables;
using Adapter.Quik.Model.Tables;
using BelbeNor.Table;

namespace Adapter.Quik.Providers.EtsBase.Entities
{
    /// <summary>
    /// Таблицы подключения QUIK, в которые каналы DDE кладут строки (колонка - значение)
    /// </summary>
    internal class EtsContext
    {
        /// <summary>
        /// All three tables share the same QuikClass, which owns the underlying data lists.
        /// </summary>
        public EtsContext(QuikClass quik)
        {
            Quik = quik;
            OrderList = new OrderEntities(quik);
            PositionFuturesList = new PositionFuturesEntities(quik);
            PortfelList = new PortfelEntities(quik);
        }

        public QuikClass Quik { get; }

        public OrderEntities OrderList { get; }

        public PositionFuturesEntities PositionFuturesList { get; }

        public PortfelEntities PortfelList { get; }

        /// <summary>
        /// A missing key gives null.
        /// </summary>
        internal static string Text(IDictionary<string, dynamic> row, string key)
        {
            return row.TryGetValue(key, out var value) ? Convert.ToString((object)value, CultureInfo.InvariantCulture) : null;
        }

        /// <summary>
        /// A missing key gives 0, same as a real zero. Strings use invariant culture, so "1.5"
        /// gives 1.5. A comma is treated as a thousands separator, so "1,5" gives 15. Non-numeric
        /// text throws FormatException.
        /// </summary>
        internal static double Number(IDictionary<string, dynamic> row, string key)
        {
            return row.TryGetValue(key, out var value) ? Convert.ToDouble((object)value, CultureInfo.InvariantCulture) : 0;
        }
    }

    internal class OrderEntities
    {
        private readonly QuikClass _quik;

        public OrderEntities(QuikClass quik)
        {
            _quik = quik;
        }

        /// <summary>
        /// Each row becomes an order that is added to OrdersList without a duplicate check, so
        /// repeating a row adds the same order again.
        /// </summary>
        public List<IOrders> AddAll(List<IDictionary<string, dynamic>> rows)
        {
            // ToList runs the projection once, so the orders added and the orders returned are the
            // same instances.
            var orders = rows.Select(row => (IOrders)new OrderModel
            {
                Number = EtsContext.Text(row, "OrderId"),
                Id = EtsContext.Text(row, "TransId"),
                Symbol = EtsContext.Text(row, "Ticker"),
                Status = EtsContext.Text(row, "Status"),
                Operation = EtsContext.Text(row, "OrderType"),
                Price = EtsContext.Number(row, "Price"),
                Quantity = EtsContext.Number(row, "Quantity"),
                Balance = EtsContext.Number(row, "Balance"),
                Comment = EtsContext.Text(row, "Comment"),
                ClientCode = EtsContext.Text(row, "ClientCode")
            }).ToList();
            foreach (var order in orders)
                _quik.AddOrder(_quik.Data.OrdersList, order);
            return orders;
        }
    }

    internal class PositionFuturesEntities
    {
        private readonly QuikClass _quik;

        public PositionFuturesEntities(QuikClass quik)
        {
            _quik = quik;
        }

        /// <summary>
        /// Позиция по инструменту (новая, если ее еще нет)
        /// </summary>
        public PositionFuturesEntity FindBy(string Ticker)
        {
            // Exact, case-sensitive ticker match. OfType skips entries of other IPositions types.
            var position = _quik.Data.PositionFuturesList.OfType<PositionFuturesModel>().FirstOrDefault(p => p.Symbol == Ticker);
            // A new position holds only Symbol until AddAll fills it.
            if (position == null)
                _quik.AddPositionFuture(_quik.Data.PositionFuturesList, position = new PositionFuturesModel { Symbol = Ticker });
            // Each call returns a new wrapper over the same model.
            return new PositionFuturesEntity(position);
        }
    }

    internal class PositionFuturesEntity
    {
        private readonly PositionFuturesModel _position;

        public PositionFuturesEntity(PositionFuturesModel position)
        {
            _position = position;
        }

        /// <summary>
        /// Rows overwrite one another, so only the last row's values remain. An empty list changes
        /// nothing.
        /// </summary>
        public void AddAll(List<IDictionary<string, dynamic>> rows)
        {
            foreach (var row in rows)
            {
                var net = EtsContext.Number(row, "Net");
                _position.Company = EtsContext.Text(row, "Firm_Id");
                _position.EnterEmptyPos = EtsContext.Number(row, "Position");
                _position.Balance = net;
                // Net is split into the two sides: net 5 gives long 5, short 0; net -3 gives long
                // 0, short 3.
                _position.CurrentLongPos = Math.Max(net, 0);
                _position.CurrentShortPos = Math.Max(-net, 0);
                _position.VariableMarga = EtsContext.Number(row, "VarMargin");
                _position.EffectPricePos = EtsContext.Number(row, "Avr_Posn_Price");
            }
        }
    }

    internal class PortfelEntities
    {
        /// <summary>
        /// One entity per firm, created on first lookup and kept for the life of this object.
        /// </summary>
        private readonly Dictionary<string, PortfelEntity> _portfels = new Dictionary<string, PortfelEntity>();
        private readonly QuikClass _quik;

        public PortfelEntities(QuikClass quik)
        {
            _quik = quik;
        }

        /// <summary>
        /// Keys are case-sensitive. A null firm_Id throws ArgumentNullException from Dictionary.
        /// </summary>
        public PortfelEntity FindBy(string firm_Id)
        {
            if (!_portfels.TryGetValue(firm_Id, out var portfel))
                _portfels.Add(firm_Id, portfel = new PortfelEntity(firm_Id));
            return portfel;
        }
    }

    internal class PortfelEntity
    {
        private readonly PortfelModel _portfel;
        /// <summary>
        /// Stays false until AddMoneyShare returns true in SendToTrader.
        /// </summary>
        private bool _isAdded;

        public PortfelEntity(string firm)
        {
            _portfel = new PortfelModel { Firm = firm };
        }

        /// <summary>
        /// Обновляет портфель; false - портфель еще не передан трейдеру
        /// </summary>
        public bool AddAll(List<IDictionary<string, dynamic>> rows)
        {
            // Rows overwrite one another, so only the last row's values remain.
            foreach (var row in rows)
            {
                _portfel.OpenBalance = EtsContext.Number(row, "Open_Balance");
                _portfel.Balance = EtsContext.Number(row, "Balance");
                _portfel.CurrentSredstva = EtsContext.Number(row, "Net");
                _portfel.VariableMarg = EtsContext.Number(row, "VarMargin");
                _portfel.ProfitLoss = EtsContext.Number(row, "PL");
            }
            return _isAdded;
        }

        /// <summary>
        /// Передает портфель в таблицу денежных лимитов трейдера
        /// </summary>
        public void SendToTrader(QuikClass trader)
        {
            // Stores whatever AddMoneyShare returns, so a later call can set it back to false.
            _isAdded = trader.AddMoneyShare(trader.Data.LimitMoneySharesList, _portfel);
        }
    }
}
