using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOrdlogRepl
{
    /// <summary>
    /// Полный журнал мультиврный заявок срочного рынка
    /// </summary>
    public class Table15FortsOrdlogMultilegOrdersLogModel : BelbeNor.ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Replication bookkeeping values come first, kept apart from the order's own data fields
        /// below.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;

        private long _idOrd;
        private int _sessId;
        private int _isinId;
        private int _amount;
        private int _amountRest;
        private long _idDeal;
        /// <summary>
        /// Xstatus is a 64-bit value kept next to the 32-bit Status, so the two cannot share a
        /// type.
        /// </summary>
        private long _xstatus;
        private int _status;
        private double _price;
        private DateTime _moment;
        private int _dir;
        private int _action;
        private double _dealPrice;
        private double _ratePrice;
        private double _swapPrice;

        #endregion Поля

        #region Свойства

        /// <summary>
        /// The properties are auto-implemented and do not read or write the underscore fields
        /// above.
        /// </summary>
        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public long IdOrd { get; set; }

        public int SessId { get; set; }

        public int IsinId { get; set; }

        public int Amount { get; set; }

        public int AmountRest { get; set; }

        public long IdDeal { get; set; }

        public long Xstatus { get; set; }

        public int Status { get; set; }

        public double Price { get; set; }

        public DateTime Moment { get; set; }

        public int Dir { get; set; }

        public int Action { get; set; }

        public double DealPrice { get; set; }

        public double RatePrice { get; set; }

        public double SwapPrice { get; set; }

        #endregion Свойства

        /// <summary>
        /// Получить сообщение
        /// </summary>       
        public static Table15FortsOrdlogMultilegOrdersLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            return null;
        }

        #region Приватные методы

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
        }

        #endregion Приватные методы
    }
}
