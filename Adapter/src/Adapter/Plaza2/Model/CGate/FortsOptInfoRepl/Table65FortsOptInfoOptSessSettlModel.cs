/*
 * Turns one replicated stream record into a bindable model of nine properties: replica
 * identifiers, session, clearing date, instrument, volatility and theoretical price. The
 * list-based constructor and the static Parse both fill it through SetValue, which reads message
 * columns in the order of the field list. Each setter stores a value and calls OnPropertyChanged
 * only when the value differs from the stored one.
 */
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptInfoRepl
{
    public class Table65FortsOptInfoOptSessSettlModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _sessId;
        private DateTime _dateClr;
        private string _isin;
        private int _isinId;
        private double _volat;
        private double _theorPrice;
        public long ReplId
        {
            get => _replId;

            set
            {
                if (_replId == value)
                    return;

                _replId = value;
                OnPropertyChanged(nameof(ReplId));
            }
        }
        public long ReplRev
        {
            get => _replRev;

            set
            {
                if (_replRev == value)
                    return;

                _replRev = value;
                OnPropertyChanged(nameof(ReplRev));
            }
        }
        public long ReplAct
        {
            get => _replAct;

            set
            {
                if (_replAct == value)
                    return;

                _replAct = value;
                OnPropertyChanged(nameof(ReplAct));
            }
        }
        public int SessId
        {
            get => _sessId;

            set
            {
                if (_sessId == value)
                    return;

                _sessId = value;
                OnPropertyChanged(nameof(SessId));
            }
        }
        public DateTime DateClr
        {
            get => _dateClr;

            set
            {
                if (_dateClr == value)
                    return;

                _dateClr = value;
                OnPropertyChanged(nameof(DateClr));
            }
        }
        public string Isin
        {
            get => _isin;

            set
            {
                if (_isin == value)
                    return;

                _isin = value;
                OnPropertyChanged(nameof(Isin));
            }
        }
        public int IsinId
        {
            get => _isinId;

            set
            {
                if (_isinId == value)
                    return;

                _isinId = value;
                OnPropertyChanged(nameof(IsinId));
            }
        }
        public double Volat
        {
            get => _volat;

            set
            {
                // The difference is below double.Epsilon only when it is exactly zero, so any
                // change notifies, however tiny. NaN always notifies because the subtraction
                // yields NaN and the comparison is false.
                if (Math.Abs(_volat - value) < double.Epsilon)
                    return;

                _volat = value;
                OnPropertyChanged(nameof(Volat));
            }
        }
        public double TheorPrice
        {
            get => _theorPrice;

            set
            {
                // This is the same exact-equality test as Volat: setting 12.5 over 12.5 returns
                // early, while 12.5000001 over 12.5 notifies.
                if (Math.Abs(_theorPrice - value) < double.Epsilon)
                    return;

                _theorPrice = value;
                OnPropertyChanged(nameof(TheorPrice));
            }
        }

        /// <summary>
        /// Fields start at 0, DateTime.MinValue and null, so Parse fills them through the setters
        /// and only non-default values notify.
        /// </summary>
        public Table65FortsOptInfoOptSessSettlModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table65FortsOptInfoOptSessSettlModel(List<FieldMessage> fields)
        {
            // The same list is passed to ToMessage and then reused as the column map, so its entry
            // order decides both.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table65FortsOptInfoOptSessSettlModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var r = new Table65FortsOptInfoOptSessSettlModel();
            r.SetValue(mes, fieldsName);
            return r;
        }
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            int index;
            // The position in fieldsName fixes the target property: entry 0 is ReplId and entry 8
            // is TheorPrice. Each entry's IndexField.FieldIndex picks the message column.
            // Assigning index inside the test keeps the bound check and the lookup on the same
            // number.
            ReplId = fieldsName.Count > (index = 0) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            ReplRev = fieldsName.Count > (index = 1) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            ReplAct = fieldsName.Count > (index = 2) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // Each cast must match the stored column type: SessId is read as int, while the three
            // replica fields before it are read as long.
            SessId = fieldsName.Count > (index = 3) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // A shorter list leaves the remaining properties at their defaults. With Count 5,
            // ReplId through DateClr are read, Isin becomes null, and IsinId, Volat and TheorPrice
            // become 0.
            DateClr = fieldsName.Count > (index = 4) ? (DateTime)mes[fieldsName[index].IndexField.FieldIndex] : DateTime.MinValue;
            Isin = fieldsName.Count > (index = 5) ? (string)mes[fieldsName[index].IndexField.FieldIndex] : null;
            IsinId = fieldsName.Count > (index = 6) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            Volat = fieldsName.Count > (index = 7) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            TheorPrice = fieldsName.Count > (index = 8) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
        }
    }
}
