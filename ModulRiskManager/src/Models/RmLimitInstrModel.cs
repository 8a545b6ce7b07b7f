/*
 * Holds one row of per-instrument settings as bindable properties: a symbol, a TypeTorg value,
 * short and long integer limits, and two parallel groups of rule fields (Notice and Alert), each
 * with a text, an integer decrease value and a common text. Every setter follows the same pattern:
 * it compares the incoming value with the backing field and, only when they differ, stores it and
 * calls RaisePropertyChanged from ViewModelBase with a lambda that names the property. No property
 * reads another, so they may be set in any order.
 */
using BelbeNor;

namespace ModulRiskManager.Models
{
    public class RmLimitInstrModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields start at their defaults, null for strings and 0 for ints, until a setter
        /// or initializer assigns them.
        /// </summary>
        private string _symbol;
        private string _typeTorg;
        private int _limitShort;
        private int _limitLong;
        private string _ruleNotice;
        private int _ruleNoticeDecreaseLimit;
        private string _ruleNoticeCommon;
        private string _ruleAlert;
        private int _ruleAlertDecreaseLimit;
        private string _ruleAlertCommon;

        public string Symbol
        {
            get { return _symbol; }
            set
            {
                // String != compares contents ordinally, so reassigning equal text raises nothing,
                // while null and an empty string count as different and do raise a change.
                if (_symbol != value)
                {
                    _symbol = value;
                    RaisePropertyChanged(() => Symbol);
                }
            }
        }

        public string TypeTorg
        {
            get { return _typeTorg; }
            set
            {
                if (_typeTorg != value)
                {
                    _typeTorg = value;
                    RaisePropertyChanged(() => TypeTorg);
                }
            }
        }

        public int LimitShort
        {
            get { return _limitShort; }
            set
            {
                // Plain int comparison: setting 0 on a new instance raises no change because 0 is
                // already the default.
                if (_limitShort != value)
                {
                    _limitShort = value;
                    RaisePropertyChanged(() => LimitShort);
                }
            }
        }

        public int LimitLong
        {
            get { return _limitLong; }
            set
            {
                if (_limitLong != value)
                {
                    _limitLong = value;
                    RaisePropertyChanged(() => LimitLong);
                }
            }
        }

        public string RuleNotice
        {
            get { return _ruleNotice; }
            set
            {
                if (_ruleNotice != value)
                {
                    _ruleNotice = value;
                    RaisePropertyChanged(() => RuleNotice);
                }
            }
        }

        /// <summary>
        /// Mirrors RuleAlertDecreaseLimit for the Notice group; the setter stores any int, negative
        /// values included, with no range check.
        /// </summary>
        public int RuleNoticeDecreaseLimit
        {
            get { return _ruleNoticeDecreaseLimit; }
            set
            {
                if (_ruleNoticeDecreaseLimit != value)
                {
                    _ruleNoticeDecreaseLimit = value;
                    RaisePropertyChanged(() => RuleNoticeDecreaseLimit);
                }
            }
        }

        public string RuleNoticeCommon
        {
            get { return _ruleNoticeCommon; }
            set
            {
                if (_ruleNoticeCommon != value)
                {
                    _ruleNoticeCommon = value;
                    RaisePropertyChanged(() => RuleNoticeCommon);
                }
            }
        }

        public string RuleAlert
        {
            get { return _ruleAlert; }
            set
            {
                if (_ruleAlert != value)
                {
                    _ruleAlert = value;
                    RaisePropertyChanged(() => RuleAlert);
                }
            }
        }

        public int RuleAlertDecreaseLimit
        {
            get { return _ruleAlertDecreaseLimit; }
            set
            {
                if (_ruleAlertDecreaseLimit != value)
                {
                    _ruleAlertDecreaseLimit = value;
                    RaisePropertyChanged(() => RuleAlertDecreaseLimit);
                }
            }
        }

        public string RuleAlertCommon
        {
            get { return _ruleAlertCommon; }
            set
            {
                if (_ruleAlertCommon != value)
                {
                    _ruleAlertCommon = value;
                    RaisePropertyChanged(() => RuleAlertCommon);
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default, so a freshly built row has null texts and zero limits
        /// until populated.
        /// </summary>
        public RmLimitInstrModel()
        {
        }
    }
}
