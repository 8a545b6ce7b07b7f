/*
 * Holds one replicated per-date row for a bond with Nominal, FaceValue, CouponNominal and an
 * IsNominal flag, as a bindable object whose setters each raise a change notification. Parse fills
 * a fresh instance from a live message. The field-list constructor converts the list with
 * FieldMessage.ToMessage first. Both call SetValue, which reads nine columns by position and then
 * stamps ServerTime.
 */
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Номиналы
    /// </summary>
    public class Table44FortsFutInfoFutBondNominalModel : BelbeNor.ViewModelBase
    {
        #region Поля
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int32 _bondId;
        private DateTime _date;
        private Double _nominal;
        /// <summary>
        /// Nominal, FaceValue and CouponNominal are separate doubles read from consecutive columns,
        /// and nothing here derives one from another.
        /// </summary>
        private Double _faceValue;
        private Double _couponNominal;
        private Int32 _isNominal;
        #endregion
        public Int64 ReplId { get { return _replId; } set { _replId = value; OnPropertyChanged("ReplId"); } }
        public Int64 ReplRev { get { return _replRev; } set { _replRev = value; OnPropertyChanged("ReplRev"); } }
        public Int64 ReplAct { get { return _replAct; } set { _replAct = value; OnPropertyChanged("ReplAct"); } }
        public Int32 BondId { get { return _bondId; } set { _bondId = value; OnPropertyChanged("BondId"); } }
        public DateTime Date { get { return _date; } set { _date = value; OnPropertyChanged("Date"); } }
        public Double Nominal { get { return _nominal; } set { _nominal = value; OnPropertyChanged("Nominal"); } }
        public Double FaceValue { get { return _faceValue; } set { _faceValue = value; OnPropertyChanged("FaceValue"); } }
        public Double CouponNominal { get { return _couponNominal; } set { _couponNominal = value; OnPropertyChanged("CouponNominal"); } }
        public Int32 IsNominal { get { return _isNominal; } set { _isNominal = value; OnPropertyChanged("IsNominal"); } }

        /// <summary> Время сервера, когда пришла запись </summary>
        public DateTime ServerTime { get; set; }

        public Table44FortsFutInfoFutBondNominalModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table44FortsFutInfoFutBondNominalModel(List<FieldMessage> fields)
        {
            // Values and names both come from this one list, which must therefore follow the
            // column order SetValue uses.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table44FortsFutInfoFutBondNominalModel Parse(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            var item = new Table44FortsFutInfoFutBondNominalModel();
            item.SetValue(mes, fieldsName);
            return item;
        }

        private void SetValue(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // This needs at least nine entries in schema order. Indices 5, 6 and 7 all go through
            // GetDouble, so a list misordered among them would not fail. Instead it would put,
            // say, the face value into Nominal.
            ReplId = mes.GetI64(fieldsName[0]._name);
            ReplRev = mes.GetI64(fieldsName[1]._name);
            ReplAct = mes.GetI64(fieldsName[2]._name);
            BondId = mes.GetInt(fieldsName[3]._name);
            Date = mes.GetTime(fieldsName[4]._name);
            Nominal = mes.GetDouble(fieldsName[5]._name);
            FaceValue = mes.GetDouble(fieldsName[6]._name);
            CouponNominal = mes.GetDouble(fieldsName[7]._name);
            IsNominal = mes.GetInt(fieldsName[8]._name);

            // This comes after ReplId so GetCurrentTime gets this row's id. Unlike every other
            // property, ServerTime raises no notification.
            ServerTime = Adapter.GetCurrentTime(this.ReplId, this.GetType());
        }
    }
}
