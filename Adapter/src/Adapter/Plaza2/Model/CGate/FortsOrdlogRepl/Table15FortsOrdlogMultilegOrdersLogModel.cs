/*
 * Represents one row of the multileg order log and fills it from a CGate stream message by column
 * name. The list constructor and Parse both delegate to SetValue, which reads every recognised
 * column at the index carried by its descriptor and leaves the rest at their defaults. Besides the
 * single-leg columns, it also maps the replication header (replID, replRev, replAct), xstatus, and
 * the rate and swap prices.
 */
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

        private long _replId;
        private long _replRev;
        private long _replAct;

        private long _idOrd;
        private int _sessId;
        private int _isinId;
        private int _amount;
        private int _amountRest;
        private long _idDeal;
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
        /// Every numeric property starts at zero and Moment at DateTime.MinValue; Parse fills this
        /// instance afterwards.
        /// </summary>
        public Table15FortsOrdlogMultilegOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table15FortsOrdlogMultilegOrdersLogModel(List<FieldMessage> fields)
        {
            // FieldMessage.ToMessage turns the descriptor list into a message, and the same list
            // is then used as the map of names to indexes when reading it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Получить сообщение
        /// </summary>       
        public static Table15FortsOrdlogMultilegOrdersLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Columns absent from fieldsName leave the matching properties at the defaults of this
            // new row.
            var row = new Table15FortsOrdlogMultilegOrdersLogModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        #region Приватные методы

        /// <summary>
        /// Loops over the descriptors in the given order and sets one property per recognised name.
        /// An empty list sets nothing, and a duplicated name overwrites the earlier value. Example:
        /// a descriptor with Name "swap_price" and Index 17 assigns SwapPrice from
        /// mes.GetDouble(17).
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                // Matching is exact and case-sensitive: "replID" is spelled with a capital ID,
                // unlike "replRev" and "replAct", so a descriptor named "replId" would be ignored.
                switch (field.Name)
                {
                    case "replID":
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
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
                    // xstatus is read with GetLong into a 64-bit property, whereas status just
                    // below is read with GetInt into an int.
                    case "xstatus":
                        Xstatus = mes.GetLong(field.Index);
                        break;
                    case "status":
                        Status = mes.GetInt(field.Index);
                        break;
                    case "price":
                        Price = mes.GetDouble(field.Index);
                        break;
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
                    // rate_price and swap_price use the same double getter as price and
                    // deal_price.
                    case "rate_price":
                        RatePrice = mes.GetDouble(field.Index);
                        break;
                    case "swap_price":
                        SwapPrice = mes.GetDouble(field.Index);
                        break;
                }
            }
        }

        #endregion Приватные методы
    }
}
