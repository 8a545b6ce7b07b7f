/*
 * Holds the settings for how a violation is handled as bindable properties. Each setter stores the
 * new value and calls the base class's RaisePropertyChanged with the property name only when the
 * value actually differs, so assigning the same value again raises nothing.
 */
using System;
using System.Runtime.CompilerServices;
using BelbeNor;
using BelbeNor.Config;

namespace ModulRiskManager.Models
{
    /// <summary>
    /// Until a setter runs, the fields keep their language defaults: false for the flags, zero for
    /// the numbers and null for the action string.
    /// </summary>
    public class RmViolationModel : ViewModelBase
    {
        private bool _isRun;
        private int _numberViolation;
        private string _actionVioaltion;
        private int _pausa;
        private double _decreaseLimit;
        private int _periodDecreaseLimit;
        private bool _closePos;

        public bool IsRun
        {
            get { return _isRun; }
            set
            {
                // The early return keeps bound views from being notified, and their handlers from
                // running again, when nothing changed.
                if (_isRun == value) return;
                _isRun = value;
                RaisePropertyChanged(nameof(IsRun));
            }
        }

        public int NumberViolation
        {
            get { return _numberViolation; }
            set
            {
                if (_numberViolation == value) return;
                _numberViolation = value;
                RaisePropertyChanged(nameof(NumberViolation));
            }
        }

        public string ActionVioaltion
        {
            get { return _actionVioaltion; }
            set
            {
                // string.Equals compares ordinally and treats two nulls as equal, so assigning
                // null while the field is still null raises no notification.
                if (string.Equals(_actionVioaltion, value))
                    return;
                _actionVioaltion = value;
                RaisePropertyChanged(nameof(ActionVioaltion));
            }
        }

        public int Pausa
        {
            get { return _pausa; }
            set
            {
                if(_pausa == value) return;
                _pausa = value;
                RaisePropertyChanged(nameof(Pausa));
            }
        }

        public double DecreaseLimit
        {
            get { return _decreaseLimit; }
            set
            {
                // Values within CfgBelbeNor.MyEpsilon of the stored one count as equal, so tiny
                // rounding differences raise no notification; exact double comparison would fire
                // on every recomputed value.
                if (!(Math.Abs(_decreaseLimit - value) > CfgBelbeNor.MyEpsilon)) return;
                // A NaN value never gets here, because the difference is NaN and the > test is
                // false. A value differing by less than the epsilon also stops early, so the old
                // number is kept.
                _decreaseLimit = value;
                RaisePropertyChanged(nameof(DecreaseLimit));
            }
        }

        public int PeriodDecreaseLimit
        {
            get { return _periodDecreaseLimit; }
            set
            {
                if (_periodDecreaseLimit == value) return;
                _periodDecreaseLimit = value;
                RaisePropertyChanged(nameof(PeriodDecreaseLimit));
            }
        }

        public bool ClosePos
        {
            get { return _closePos; }
            set
            {
                if (_closePos == value) return;
                _closePos = value; 
                RaisePropertyChanged(nameof(ClosePos));
            }
        }

        #region Конструкторы
        /// <summary>
        /// The constructor sets nothing itself; the attribute only keeps the JIT from inlining it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RmViolationModel()
        {
        }

        #endregion
    }
}
