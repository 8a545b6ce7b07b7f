/*
 * Holds one session-contents row as 32 properties. Each property stores a new value and calls
 * OnPropertyChanged with its own name only when that value differs from the one already held. A
 * row is filled in one of two ways: Parse takes a received StreamDataMessage plus an ordered field
 * list, and the list constructor first turns the field list into a message through
 * FieldMessage.ToMessage. Both paths end in SetValue, which reads each property's value from the
 * message at the field index named by the matching list entry. Because SetValue assigns through
 * the public setters, a property notifies only when the value it reads differs from what the
 * property already holds.
 */
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptInfoRepl
{
    /// <summary>
    /// Change-notifying record for one instrument's session contents, filled from a received stream
    /// message by field position so screens can bind to it.
    /// </summary>
    public class Table64FortsOptInfoOptSessContentsModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields start at the language defaults (0, null, DateTime.MinValue). SetValue
        /// writes the same values for positions beyond the end of the field list, so an unfilled
        /// record and one filled from a short list look alike.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _sessId;
        private int _isinId;
        private string _isin;
        private string _shortIsin;
        private string _name;
        private string _codeVcb;
        private int _futIsinId;
        private int _isLimited;
        private double _limitUp;
        private double _limitDown;
        private double _oldKotir;
        private double _bgoC;
        private double _bgoNc;
        private int _europe;
        private int _put;
        private double _strike;
        private int _roundto;
        private double _minStep;
        private int _lotVolume;
        private double _stepPrice;
        private DateTime _dPg;
        private DateTime _dExecBeg;
        private DateTime _dExecEnd;
        private int _signs;
        private double _lastClQuote;
        private double _bgoBuy;
        private int _baseIsinId;
        private DateTime _dStart;
        private double _exchPay;
        /// <summary>
        /// Every property follows the same pattern: compare, return early when equal, store, then
        /// notify. The store comes before OnPropertyChanged so that a handler reading the property
        /// during the notification sees the new value.
        /// </summary>
        public long ReplId
        {
            get => _replId;

            set
            {
                // Integer comparison is exact, so assigning 7 over a stored 7 returns here without
                // notifying.
                if (_replId == value)
                    return;

                _replId = value;
                // nameof ties the notified name to the property itself, so renaming the property
                // also renames the notification.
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
        public string Isin
        {
            get => _isin;

            set
            {
                // String comparison is by value, so assigning an equal but distinct string raises
                // no notification; null to null also counts as unchanged.
                if (_isin == value)
                    return;

                _isin = value;
                OnPropertyChanged(nameof(Isin));
            }
        }
        public string ShortIsin
        {
            get => _shortIsin;

            set
            {
                if (_shortIsin == value)
                    return;

                _shortIsin = value;
                OnPropertyChanged(nameof(ShortIsin));
            }
        }
        public string Name
        {
            get => _name;

            set
            {
                if (_name == value)
                    return;

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string CodeVcb
        {
            get => _codeVcb;

            set
            {
                if (_codeVcb == value)
                    return;

                _codeVcb = value;
                OnPropertyChanged(nameof(CodeVcb));
            }
        }
        public int FutIsinId
        {
            get => _futIsinId;

            set
            {
                if (_futIsinId == value)
                    return;

                _futIsinId = value;
                OnPropertyChanged(nameof(FutIsinId));
            }
        }
        public int IsLimited
        {
            get => _isLimited;

            set
            {
                if (_isLimited == value)
                    return;

                _isLimited = value;
                OnPropertyChanged(nameof(IsLimited));
            }
        }
        public double LimitUp
        {
            get => _limitUp;

            set
            {
                // Doubles count as unchanged only when exactly equal, since double.Epsilon is the
                // smallest positive double; any real difference, however small, raises a
                // notification.
                if (Math.Abs(_limitUp - value) < double.Epsilon)
                    return;

                _limitUp = value;
                OnPropertyChanged(nameof(LimitUp));
            }
        }
        public double LimitDown
        {
            get => _limitDown;

            set
            {
                // NaN never compares less than double.Epsilon, so assigning NaN notifies every
                // time, even when the field already holds NaN. Assigning the same infinity behaves
                // the same way, because infinity minus infinity is NaN.
                if (Math.Abs(_limitDown - value) < double.Epsilon)
                    return;

                _limitDown = value;
                OnPropertyChanged(nameof(LimitDown));
            }
        }
        public double OldKotir
        {
            get => _oldKotir;

            set
            {
                if (Math.Abs(_oldKotir - value) < double.Epsilon)
                    return;

                _oldKotir = value;
                OnPropertyChanged(nameof(OldKotir));
            }
        }
        public double BgoC
        {
            get => _bgoC;

            set
            {
                if (Math.Abs(_bgoC - value) < double.Epsilon)
                    return;

                _bgoC = value;
                OnPropertyChanged(nameof(BgoC));
            }
        }
        public double BgoNc
        {
            get => _bgoNc;

            set
            {
                if (Math.Abs(_bgoNc - value) < double.Epsilon)
                    return;

                _bgoNc = value;
                OnPropertyChanged(nameof(BgoNc));
            }
        }
        public int Europe
        {
            get => _europe;

            set
            {
                if (_europe == value)
                    return;

                _europe = value;
                OnPropertyChanged(nameof(Europe));
            }
        }
        public int Put
        {
            get => _put;

            set
            {
                if (_put == value)
                    return;

                _put = value;
                OnPropertyChanged(nameof(Put));
            }
        }
        public double Strike
        {
            get => _strike;

            set
            {
                // 0.0 and -0.0 differ by zero, so switching a strike between them passes this
                // check and raises no notification.
                if (Math.Abs(_strike - value) < double.Epsilon)
                    return;

                _strike = value;
                OnPropertyChanged(nameof(Strike));
            }
        }
        /// <summary>
        /// Roundto is only stored here; nothing in this class applies it to the price fields, so
        /// prices keep whatever precision the message carries.
        /// </summary>
        public int Roundto
        {
            get => _roundto;

            set
            {
                if (_roundto == value)
                    return;

                _roundto = value;
                OnPropertyChanged(nameof(Roundto));
            }
        }
        public double MinStep
        {
            get => _minStep;

            set
            {
                if (Math.Abs(_minStep - value) < double.Epsilon)
                    return;

                _minStep = value;
                OnPropertyChanged(nameof(MinStep));
            }
        }
        public int LotVolume
        {
            get => _lotVolume;

            set
            {
                if (_lotVolume == value)
                    return;

                _lotVolume = value;
                OnPropertyChanged(nameof(LotVolume));
            }
        }
        public double StepPrice
        {
            get => _stepPrice;

            set
            {
                if (Math.Abs(_stepPrice - value) < double.Epsilon)
                    return;

                _stepPrice = value;
                OnPropertyChanged(nameof(StepPrice));
            }
        }
        /// <summary>
        /// DateTime equality compares ticks only and ignores Kind, so a UTC and a local value with
        /// the same ticks count as unchanged.
        /// </summary>
        public DateTime DPg
        {
            get => _dPg;

            set
            {
                // On a new instance both the stored value and an absent date are
                // DateTime.MinValue, so filling a record with an absent date raises no DPg
                // notification.
                if (_dPg == value)
                    return;

                _dPg = value;
                OnPropertyChanged(nameof(DPg));
            }
        }
        public DateTime DExecBeg
        {
            get => _dExecBeg;

            set
            {
                if (_dExecBeg == value)
                    return;

                _dExecBeg = value;
                OnPropertyChanged(nameof(DExecBeg));
            }
        }
        public DateTime DExecEnd
        {
            get => _dExecEnd;

            set
            {
                if (_dExecEnd == value)
                    return;

                _dExecEnd = value;
                OnPropertyChanged(nameof(DExecEnd));
            }
        }
        public int Signs
        {
            get => _signs;

            set
            {
                if (_signs == value)
                    return;

                _signs = value;
                OnPropertyChanged(nameof(Signs));
            }
        }
        public double LastClQuote
        {
            get => _lastClQuote;

            set
            {
                if (Math.Abs(_lastClQuote - value) < double.Epsilon)
                    return;

                _lastClQuote = value;
                OnPropertyChanged(nameof(LastClQuote));
            }
        }
        public double BgoBuy
        {
            get => _bgoBuy;

            set
            {
                if (Math.Abs(_bgoBuy - value) < double.Epsilon)
                    return;

                _bgoBuy = value;
                OnPropertyChanged(nameof(BgoBuy));
            }
        }
        public int BaseIsinId
        {
            get => _baseIsinId;

            set
            {
                if (_baseIsinId == value)
                    return;

                _baseIsinId = value;
                OnPropertyChanged(nameof(BaseIsinId));
            }
        }
        public DateTime DStart
        {
            get => _dStart;

            set
            {
                if (_dStart == value)
                    return;

                _dStart = value;
                OnPropertyChanged(nameof(DStart));
            }
        }
        public double ExchPay
        {
            get => _exchPay;

            set
            {
                if (Math.Abs(_exchPay - value) < double.Epsilon)
                    return;

                _exchPay = value;
                OnPropertyChanged(nameof(ExchPay));
            }
        }

        /// <summary>
        /// Leaves every property at its default and raises no notifications; Parse uses it and then
        /// fills the instance through SetValue.
        /// </summary>
        public Table64FortsOptInfoOptSessContentsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table64FortsOptInfoOptSessContentsModel(List<FieldMessage> fields)
        {
            // The list is passed both to FieldMessage.ToMessage, whose result supplies the values,
            // and to SetValue, where the order of its entries decides which property each entry
            // fills.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a fresh record from one message; the setters raise change notifications even
        /// here, but no one is subscribed yet on a new instance.
        /// </summary>
        public static Table64FortsOptInfoOptSessContentsModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var r = new Table64FortsOptInfoOptSessContentsModel();
            // SetValue finishes before the instance is returned, so the caller gets a fully
            // assigned record; if a cast inside SetValue throws, the exception leaves Parse and no
            // record is returned.
            r.SetValue(mes, fieldsName);
            return r;
        }
        /// <summary>
        /// Slot N of fieldsName always maps to property N in this exact order, so the field list
        /// must be built in the same order or values land in the wrong properties.
        /// </summary>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Each line assigns index inside the condition, so the bound check and the lookup
            // share one number; copying a line without changing both the assigned value and the
            // target property shifts every later mapping.
            int index;
            // A list shorter than 32 entries leaves the remaining properties at their defaults (0,
            // null or DateTime.MinValue) instead of throwing; for example, a list of 5 fills
            // ReplId through IsinId only.
            ReplId = fieldsName.Count > (index = 0) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // fieldsName[index] picks a list entry, and that entry's IndexField.FieldIndex, not
            // index itself, selects the message slot. List position and message position can
            // therefore differ: entry 1 may point to message field 4, for example.
            ReplRev = fieldsName.Count > (index = 1) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            ReplAct = fieldsName.Count > (index = 2) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // An int field that arrives as a boxed long, or as null, makes this unbox throw rather
            // than fall back to 0. The 0 fallback applies only when the list is too short to reach
            // this position.
            SessId = fieldsName.Count > (index = 3) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // index is 0-based while Count is a length, so the check Count > 4 means the list
            // needs at least 5 entries before IsinId is read.
            IsinId = fieldsName.Count > (index = 4) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // The string cast passes a null message value through unchanged, so Isin may be null
            // either from the message or from a short field list.
            Isin = fieldsName.Count > (index = 5) ? (string)mes[fieldsName[index].IndexField.FieldIndex] : null;
            ShortIsin = fieldsName.Count > (index = 6) ? (string)mes[fieldsName[index].IndexField.FieldIndex] : null;
            Name = fieldsName.Count > (index = 7) ? (string)mes[fieldsName[index].IndexField.FieldIndex] : null;
            CodeVcb = fieldsName.Count > (index = 8) ? (string)mes[fieldsName[index].IndexField.FieldIndex] : null;
            FutIsinId = fieldsName.Count > (index = 9) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            IsLimited = fieldsName.Count > (index = 10) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // Unboxing casts must match the boxed type exactly; a field delivered as float or
            // decimal instead of double throws InvalidCastException rather than converting.
            LimitUp = fieldsName.Count > (index = 11) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            LimitDown = fieldsName.Count > (index = 12) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            OldKotir = fieldsName.Count > (index = 13) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            BgoC = fieldsName.Count > (index = 14) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            BgoNc = fieldsName.Count > (index = 15) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // Europe is kept as the raw int read from the message; no conversion to bool happens
            // here, so any value, not only 0 or 1, is stored as is.
            Europe = fieldsName.Count > (index = 16) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // Put, like Europe, keeps the raw int from the message, so a consumer must interpret
            // its value itself.
            Put = fieldsName.Count > (index = 17) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            Strike = fieldsName.Count > (index = 18) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            Roundto = fieldsName.Count > (index = 19) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            MinStep = fieldsName.Count > (index = 20) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            LotVolume = fieldsName.Count > (index = 21) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            StepPrice = fieldsName.Count > (index = 22) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // DateTime.MinValue marks an absent field here, so consumers cannot tell a missing
            // date from a real minimum date.
            DPg = fieldsName.Count > (index = 23) ? (DateTime)mes[fieldsName[index].IndexField.FieldIndex] : DateTime.MinValue;
            // DExecBeg and DExecEnd are read independently, and nothing here checks that the begin
            // date comes before the end date.
            DExecBeg = fieldsName.Count > (index = 24) ? (DateTime)mes[fieldsName[index].IndexField.FieldIndex] : DateTime.MinValue;
            DExecEnd = fieldsName.Count > (index = 25) ? (DateTime)mes[fieldsName[index].IndexField.FieldIndex] : DateTime.MinValue;
            // Signs stores the whole int read from the message; no separate parts are extracted
            // from it in this class.
            Signs = fieldsName.Count > (index = 26) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            LastClQuote = fieldsName.Count > (index = 27) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            BgoBuy = fieldsName.Count > (index = 28) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            BaseIsinId = fieldsName.Count > (index = 29) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // DStart sits at position 30, after the non-date fields at positions 26 to 29, so the
            // dates are not contiguous in the list. Reordering the list to group the dates would
            // shift BaseIsinId and ExchPay onto the wrong values.
            DStart = fieldsName.Count > (index = 30) ? (DateTime)mes[fieldsName[index].IndexField.FieldIndex] : DateTime.MinValue;
            // ExchPay at position 31 is the last mapping, so the list needs at least 32 entries to
            // fill every property. Entries past position 31 are never read.
            ExchPay = fieldsName.Count > (index = 31) ? (double)mes[fieldsName[index].IndexField.FieldIndex] : 0;
        }
    }
}
