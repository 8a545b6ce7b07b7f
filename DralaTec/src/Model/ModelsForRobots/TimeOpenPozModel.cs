/*
 * Holds one time rule as a bindable model, where each property setter stores its value and then
 * raises a change notification under the property's name. SetTradeDays turns the seven weekday
 * flags into the DayTorg text, but only when it is called. GetObjectData and the SerializationInfo
 * constructor make a round trip over nineteen named values, so any name added, removed or renamed
 * must change in both. is_24_7_model is an auto property that raises no notification and is left
 * out of that round trip, so this path does not save it and a loaded rule has it false.
 */
using System;
using System.Runtime.Serialization;
using DralaTec.Model.ModelsForRobots;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
    /// <summary>
    /// One time rule for a single action, such as Close, OpenLong or OpenShort, with a window,
    /// weekday flags and order handling options.
    /// </summary>
    [Serializable]
    public class TimeOpenPozModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Free text with no check here; TimeTradeModel fills it with "Close", "OpenLong" or
        /// "OpenShort", and any other string is stored as given.
        /// </summary>
        private string _typeAction;
        private bool _isUse;
        private bool _check;
        /// <summary>
        /// Nothing here compares the start with the end, so a window whose end is earlier than its
        /// start is kept as entered.
        /// </summary>
        private DateTime _timeStart;
        private DateTime _timeEnd;
        private bool _isClosePoz;
        /// <summary>
        /// The open and close variants are independent flags, and setting one never changes the
        /// other.
        /// </summary>
        private bool _isKillOrdersForOpen;
        private bool _isKillOrdersForClose;

        private int _timeBeforeEnd;
        private bool _isMarket;
        /// <summary>
        /// A new rule holds the enum's zero value until this is set.
        /// </summary>
        private TypeActionAfterTimeTrade _typeActionAfterTimeTrade;

        // Только в эти дни будет разрешена торговля
        private bool _isTorgMonday;
        private bool _isTorgTuesday;
        private bool _isTorgWednesday;
        private bool _isTorgThursday;
        private bool _isTorgFriday;
        private bool _isTorgSaturday;
        private bool _isTorgSunday;

        /// <summary>
        /// Set only by SetTradeDays or by loading, so changing a weekday flag alone leaves it stale
        /// until SetTradeDays runs.
        /// </summary>
        private string _dayTorg;

        /// <summary>
        /// The public setter lets a caller write text that disagrees with the weekday flags; the
        /// next SetTradeDays call replaces it.
        /// </summary>
        public string DayTorg
        {
            get { return _dayTorg; }
            set
            {
                _dayTorg = value;
                // The literal must stay equal to the property name, because renaming the property
                // does not change this string and a bound view would then miss the update.
                OnPropertyChanged("DayTorg");
            }
        }

        /// <summary>
        /// Setting a day flag does not rebuild DayTorg, so callers change the days first and call
        /// SetTradeDays afterwards.
        /// </summary>
        public bool IsTorgSunday
        {
            get { return _isTorgSunday; }
            set
            {
                // No equality check comes first, so assigning the same value again still raises a
                // notification.
                _isTorgSunday = value;
                OnPropertyChanged("IsTorgSunday");
            }
        }

        public bool IsTorgSaturday
        {
            get { return _isTorgSaturday; }
            set
            {
                _isTorgSaturday = value;
                OnPropertyChanged("IsTorgSaturday");
            }
        }

        public bool IsTorgFriday
        {
            get { return _isTorgFriday; }
            set
            {
                _isTorgFriday = value;
                OnPropertyChanged("IsTorgFriday");
            }
        }

        public bool IsTorgThursday
        {
            get { return _isTorgThursday; }
            set
            {
                _isTorgThursday = value;
                OnPropertyChanged("IsTorgThursday");
            }
        }

        public bool IsTorgWednesday
        {
            get { return _isTorgWednesday; }
            set
            {
                _isTorgWednesday = value;
                OnPropertyChanged("IsTorgWednesday");
            }
        }

        public bool IsTorgTuesday
        {
            get { return _isTorgTuesday; }
            set
            {
                _isTorgTuesday = value;
                OnPropertyChanged("IsTorgTuesday");
            }
        }

        public bool IsTorgMonday
        {
            get { return _isTorgMonday; }
            set
            {
                _isTorgMonday = value;
                OnPropertyChanged("IsTorgMonday");
            }
        }

        /// <summary>
        /// Торговля круглосуточно, без выходных (24/7)
        /// </summary>
        public bool is_24_7_model { get; set; }

        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                _isUse = value;
                OnPropertyChanged("IsUse");
            }
        }

        public string TypeAction
        {
            get { return _typeAction; }
            set
            {
                _typeAction = value;
                OnPropertyChanged("TypeAction");
            }
        }


        public bool Check
        {
            get { return _check; }
            set
            {
                _check = value;
                OnPropertyChanged("Check");
            }

        }

        public DateTime TimeStart
        {
            get { return _timeStart; }
            set
            {
                _timeStart = value;
                OnPropertyChanged("TimeStart");
            }
        }

        public DateTime TimeEnd
        {
            get { return _timeEnd; }
            set
            {
                _timeEnd = value;
                OnPropertyChanged("TimeEnd");
            }
        }

        /// <summary>
        /// TimeTradeModel sets this only on its Close entry, but the flag is independent of
        /// TypeAction, so the two can be set to disagree.
        /// </summary>
        public bool IsClosePoz
        {
            get { return _isClosePoz; }
            set
            {
                _isClosePoz = value;
                OnPropertyChanged("IsClosePoz");
            }
        }

        public bool IsKillOrdersForClose
        {
            get { return _isKillOrdersForClose; }
            set
            {
                _isKillOrdersForClose = value;
                OnPropertyChanged("IsKillOrdersForClose");
            }
        }

        public bool IsKillOrdersForOpen
        {
            get { return _isKillOrdersForOpen; }
            set
            {
                _isKillOrdersForOpen = value;
                OnPropertyChanged("IsKillOrdersForOpen");
            }
        }

        /// <summary>
        /// Stored as an int with no unit or range check in this class.
        /// </summary>
        public int TimeBeforeEnd
        {
            get { return _timeBeforeEnd; }
            set 
            { 
                _timeBeforeEnd = value;
                OnPropertyChanged("TimeBeforeEnd");
            }
        }

        public bool IsMarket
        {
            get { return _isMarket; }
            set 
            { 
                _isMarket = value;
                OnPropertyChanged("IsMarket");
            }
        }

        /// <summary>
        /// Действие по окончании диапазона (окно диапазона времени)
        /// </summary>
        public TypeActionAfterTimeTrade TypeActionAfterTimeTrade
        {
            get { return _typeActionAfterTimeTrade; }
            set
            {
                _typeActionAfterTimeTrade = value;
                OnPropertyChanged("TypeActionAfterTimeTrade");
            }
        }

        /// <summary>
        /// Builds a space-separated list of the enabled days in Monday to Sunday order, each
        /// followed by a space. Monday and Friday give "Monday Friday " with a trailing space; no
        /// days gives an empty string.
        /// </summary>
        public void SetTradeDays()
        {
            // Starts empty, so with no flag set the result is an empty string, not null.
            string days = string.Empty;
            // Each check appends the day name and its space, so the order of these lines fixes the
            // order in the text; Tuesday and Sunday give "Tuesday Sunday ".
            if (IsTorgMonday == true) { days += "Monday "; }
            if (IsTorgTuesday == true) { days += "Tuesday "; }
            if (IsTorgWednesday == true) { days += "Wednesday "; }
            if (IsTorgThursday == true) { days += "Thursday "; }
            if (IsTorgFriday == true) { days += "Friday "; }
            if (IsTorgSaturday == true) { days += "Saturday "; }
            if (IsTorgSunday == true) { days += "Sunday "; }
            // Assigned once at the end through the property, so the view gets one notification for
            // the finished string rather than one per day.
            DayTorg = days;
        }

        /// <summary>
        /// Writes every name the reading constructor below requests.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null TypeAction is written as null and comes back as null through the
            // constructor's string cast.
            info.AddValue("TypeAction", TypeAction);
            info.AddValue("IsUse", IsUse);
            info.AddValue("Check", Check);
            // Both times go in with whatever value they hold, which is DateTime.MinValue for a
            // rule that was never edited.
            info.AddValue("TimeStart", TimeStart);
            info.AddValue("TimeEnd", TimeEnd);
            info.AddValue("IsClosePoz", IsClosePoz);
            info.AddValue("IsKillOrdersForClose", IsKillOrdersForClose);
            info.AddValue("IsKillOrdersForOpen", IsKillOrdersForOpen);
            info.AddValue("TimeBeforeEnd", TimeBeforeEnd);
            info.AddValue("IsMarket", IsMarket);
            // The enum goes in as its own type and the reading constructor casts it back with the
            // same type, so both sides must keep using this enum.
            info.AddValue("TypeActionAfterTimeTrade", TypeActionAfterTimeTrade);
            info.AddValue("IsTorgMonday", IsTorgMonday);
            info.AddValue("IsTorgTuesday", IsTorgTuesday);
            info.AddValue("IsTorgWednesday", IsTorgWednesday);
            info.AddValue("IsTorgThursday", IsTorgThursday);
            info.AddValue("IsTorgFriday", IsTorgFriday);
            info.AddValue("IsTorgSaturday", IsTorgSaturday);
            info.AddValue("IsTorgSunday", IsTorgSunday);
            // DayTorg is written as it stands, not rebuilt from the flags, so a stale string is
            // saved unchanged.
            info.AddValue("DayTorg", DayTorg);
        }

        /// <summary>
        /// All flags start false and the times start at DateTime.MinValue, so a new rule allows no
        /// weekday.
        /// </summary>
        public TimeOpenPozModel()
        {
        }

        // Загрузка для последующего сохранения
        public TimeOpenPozModel(SerializationInfo info, StreamingContext context)
        {
            // A null info returns before any setter runs, leaving the defaults described on the
            // parameterless constructor.
            if (info == null)
            {
                return;
            }

            // Every name must be present in info or GetValue throws. Check is read here but
            // TimeTradeModel.Copy does not carry it over.
            this.TypeAction = (string)info.GetValue("TypeAction", typeof(string));
            this.IsUse = (bool)info.GetValue("IsUse", typeof(bool));
            this.Check = (bool)info.GetValue("Check", typeof(bool));
            // These setters run during loading, so each one raises its change notification while
            // the object is still being built.
            this.TimeStart = (DateTime)info.GetValue("TimeStart", typeof(DateTime));
            this.TimeEnd = (DateTime)info.GetValue("TimeEnd", typeof(DateTime));
            this.IsClosePoz = (bool)info.GetValue("IsClosePoz", typeof(bool));
            this.IsKillOrdersForClose = (bool)info.GetValue("IsKillOrdersForClose", typeof(bool));
            this.IsKillOrdersForOpen = (bool)info.GetValue("IsKillOrdersForOpen", typeof(bool));
            this.TimeBeforeEnd = (int)info.GetValue("TimeBeforeEnd", typeof(int));
            this.IsMarket = (bool)info.GetValue("IsMarket", typeof(bool));
            this.TypeActionAfterTimeTrade = (TypeActionAfterTimeTrade)info.GetValue("TypeActionAfterTimeTrade", typeof(TypeActionAfterTimeTrade));
            // Day flags are loaded one by one and SetTradeDays is not called, so DayTorg below
            // comes only from the stored text.
            this.IsTorgMonday = (bool)info.GetValue("IsTorgMonday", typeof(bool));
            this.IsTorgTuesday = (bool)info.GetValue("IsTorgTuesday", typeof(bool));
            this.IsTorgWednesday = (bool)info.GetValue("IsTorgWednesday", typeof(bool));
            this.IsTorgThursday = (bool)info.GetValue("IsTorgThursday", typeof(bool));
            this.IsTorgFriday = (bool)info.GetValue("IsTorgFriday", typeof(bool));
            this.IsTorgSaturday = (bool)info.GetValue("IsTorgSaturday", typeof(bool));
            this.IsTorgSunday = (bool)info.GetValue("IsTorgSunday", typeof(bool));
            // A saved null or stale DayTorg is kept as read, even when it disagrees with the flags
            // just loaded.
            this.DayTorg = (string)info.GetValue("DayTorg", typeof(string));

        }


    }
}
