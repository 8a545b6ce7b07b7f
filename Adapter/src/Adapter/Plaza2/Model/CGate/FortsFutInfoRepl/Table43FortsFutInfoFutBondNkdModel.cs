/*
 * Holds one replicated row keyed by BondId and Date that carries an Nkd amount and an IsCupon
 * flag, as a bindable object whose setters each raise a change notification. Parse builds rows
 * from a live message. The constructor builds them from a field list converted with
 * FieldMessage.ToMessage. Both run SetValue, which reads seven columns by position and then stamps
 * ServerTime.
 */
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// НКД
    /// </summary>
    public class Table43FortsFutInfoFutBondNkdModel : BelbeNor.ViewModelBase
    {
        #region Поля
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int32 _bondId;
        private DateTime _date;
        private Double _nkd;
        private Int32 _isCupon;
        #endregion
        public Int64 ReplId { get { return _replId; } set { _replId = value; OnPropertyChanged("ReplId"); } }
        public Int64 ReplRev { get { return _replRev; } set { _replRev = value; OnPropertyChanged("ReplRev"); } }
        public Int64 ReplAct { get { return _replAct; } set { _replAct = value; OnPropertyChanged("ReplAct"); } }
        public Int32 BondId { get { return _bondId; } set { _bondId = value; OnPropertyChanged("BondId"); } }
        public DateTime Date { get { return _date; } set { _date = value; OnPropertyChanged("Date"); } }
        public Double Nkd { get { return _nkd; } set { _nkd = value; OnPropertyChanged("Nkd"); } }
        /// <summary>
        /// IsCupon keeps the raw Int32 from the message rather than a bool, so whatever integer
        /// arrives is preserved.
        /// </summary>
        public Int32 IsCupon { get { return _isCupon; } set { _isCupon = value; OnPropertyChanged("IsCupon"); } }

        /// <summary> Время сервера, когда пришла запись </summary>
        public DateTime ServerTime { get; set; }

        public Table43FortsFutInfoFutBondNkdModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table43FortsFutInfoFutBondNkdModel(List<FieldMessage> fields)
        {
            // ToMessage builds the message from the same list whose names SetValue then reads.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table43FortsFutInfoFutBondNkdModel Parse(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            var item = new Table43FortsFutInfoFutBondNkdModel();
            item.SetValue(mes, fieldsName);
            return item;
        }

        private void SetValue(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // This needs at least seven entries in schema order; for instance, fieldsName[4] must
            // name a time column, because it is read into Date with GetTime.
            ReplId = mes.GetI64(fieldsName[0]._name);
            ReplRev = mes.GetI64(fieldsName[1]._name);
            ReplAct = mes.GetI64(fieldsName[2]._name);
            BondId = mes.GetInt(fieldsName[3]._name);
            Date = mes.GetTime(fieldsName[4]._name);
            Nkd = mes.GetDouble(fieldsName[5]._name);
            IsCupon = mes.GetInt(fieldsName[6]._name);

            // This comes after ReplId is set, because the timestamp lookup takes that id and the
            // runtime type.
            ServerTime = Adapter.GetCurrentTime(this.ReplId, this.GetType());
        }
    }
}
