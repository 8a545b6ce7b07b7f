/*
 * Holds one replicated row that pairs an IsinId with a BondId and a conversion coefficient, as a
 * bindable object whose setters each raise a change notification. Parse and the field-list
 * constructor both lead into SetValue. SetValue reads six columns by position and then stamps
 * ServerTime from the row's ReplId.
 */
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Выпуск облигации связан с выпуском ценной бумаги
    /// </summary>
    public class Table42FortsFutInfoFutBondIsinModel : BelbeNor.ViewModelBase
    {
        #region Поля
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int32 _isinId;
        private Int32 _bondId;
        private Double _coeffConversion;
        #endregion
        public Int64 ReplId { get { return _replId; } set { _replId = value; OnPropertyChanged("ReplId"); } }
        public Int64 ReplRev { get { return _replRev; } set { _replRev = value; OnPropertyChanged("ReplRev"); } }
        public Int64 ReplAct { get { return _replAct; } set { _replAct = value; OnPropertyChanged("ReplAct"); } }
        public Int32 IsinId { get { return _isinId; } set { _isinId = value; OnPropertyChanged("IsinId"); } }
        public Int32 BondId { get { return _bondId; } set { _bondId = value; OnPropertyChanged("BondId"); } }
        public Double CoeffConversion { get { return _coeffConversion; } set { _coeffConversion = value; OnPropertyChanged("CoeffConversion"); } }

        /// <summary> Время сервера, когда пришла запись </summary>
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// Parse uses this constructor, and all values stay at zero until SetValue runs.
        /// </summary>
        public Table42FortsFutInfoFutBondIsinModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table42FortsFutInfoFutBondIsinModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table42FortsFutInfoFutBondIsinModel Parse(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            var item = new Table42FortsFutInfoFutBondIsinModel();
            item.SetValue(mes, fieldsName);
            return item;
        }

        private void SetValue(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // fieldsName must hold at least six entries in schema order. Index 3 feeds IsinId and
            // index 4 feeds BondId. Both are read with GetInt, so swapping those two entries would
            // exchange the ids without any error.
            ReplId = mes.GetI64(fieldsName[0]._name);
            ReplRev = mes.GetI64(fieldsName[1]._name);
            ReplAct = mes.GetI64(fieldsName[2]._name);
            IsinId = mes.GetInt(fieldsName[3]._name);
            BondId = mes.GetInt(fieldsName[4]._name);
            CoeffConversion = mes.GetDouble(fieldsName[5]._name);

            // This must follow the ReplId read, because GetCurrentTime is given that value
            // together with the runtime type.
            ServerTime = Adapter.GetCurrentTime(this.ReplId, this.GetType());
        }
    }
}
