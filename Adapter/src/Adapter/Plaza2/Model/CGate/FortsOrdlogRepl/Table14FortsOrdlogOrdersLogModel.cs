/*
 * Represents one row of the full order log and fills it from a CGate stream message by matching
 * column names to properties. Both the list constructor and Parse funnel into SetValue, which
 * reads each recognised column at the position its descriptor gives. ClassCode and Symbol are
 * never assigned by SetValue, so they remain null until the caller sets them after construction.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor.Table;

namespace Adapter.Plaza2.Model.CGate.FortsOrdlogRepl
{
    /// <summary>
    /// Полный журнал заявок срочного рынка
    /// </summary>
    public class Table14FortsOrdlogOrdersLogModel : BelbeNor.ViewModelBase, IOrdersLog
    {
        #region Поля

        private long _replRev;

        private long _idOrd;
        private int _sessId;
        private int _isinId;
        private int _amount;
        private int _amountRest;
        private long _idDeal;
        private int _status;
        private double _price;
        private DateTime _moment;
        private int _dir;
        private int _action;
        private double _dealPrice;
        private string _classCode;
        private string _symbol;

        #endregion Поля

        #region Свойства

        public long ReplRev { get; set; }

        public long IdOrd { get; set; }

        public int SessId { get; set; }

        public int IsinId { get; set; }

        public int Amount { get; set; }

        public int AmountRest { get; set; }

        public long IdDeal { get; set; }

        public int Status { get; set; }

        public double Price { get; set; }

        public DateTime Moment { get; set; }

        public int Dir { get; set; }

        public int Action { get; set; }

        public double DealPrice { get; set; }

        #endregion Свойства

        /// <summary>
        /// Код класса
        /// </summary>
        public string ClassCode { get; set; }
        /// <summary>
        /// Код бумаги
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Leaves numeric properties at zero, Moment at DateTime.MinValue and the strings at null;
        /// Parse starts from this state.
        /// </summary>
        public Table14FortsOrdlogOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table14FortsOrdlogOrdersLogModel(List<FieldMessage> fields)
        {
            // The descriptor list is converted to a message with FieldMessage.ToMessage, and the
            // same list then supplies the names and indexes used to read it back.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Получить сообщение
        /// </summary>       
        public static Table14FortsOrdlogOrdersLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Properties whose column names do not appear in fieldsName keep the defaults of this
            // fresh instance.
            var row = new Table14FortsOrdlogOrdersLogModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        #region Приватные методы

        /// <summary>
        /// Walks the descriptors in list order. An empty list leaves the row untouched, and a name
        /// listed twice is read twice, with the later value kept. Example: a descriptor named
        /// "amount_rest" with Index 5 sets AmountRest from mes.GetInt(5).
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                // String matching is exact and case-sensitive, and names without a case are
                // skipped without error, so extra columns in the message are ignored.
                switch (field.Name)
                {
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "id_ord":
                        IdOrd = mes.GetLong(field.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt(field.Index);
                        break;
                    case "amount_rest":
                        AmountRest = mes.GetInt(field.Index);
                        break;
                    case "id_deal":
                        IdDeal = mes.GetLong(field.Index);
                        break;
                    case "status":
                        Status = mes.GetInt(field.Index);
                        break;
                    case "price":
                        Price = mes.GetDouble(field.Index);
                        break;
                    // The timestamp column goes through GetTime rather than a numeric getter, so
                    // Moment receives a DateTime directly.
                    case "moment":
                        Moment = mes.GetTime(field.Index);
                        break;
                    case "dir":
                        Dir = mes.GetInt(field.Index);
                        break;
                    case "action":
                        Action = mes.GetInt(field.Index);
                        break;
                    case "deal_price":
                        DealPrice = mes.GetDouble(field.Index);
                        break;
                }
            }
        }

        #endregion Приватные методы
    }
}
