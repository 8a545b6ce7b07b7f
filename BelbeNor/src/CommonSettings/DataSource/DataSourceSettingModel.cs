/*
 * Keeps the settings of a data source export as bindable properties and saves and restores them
 * through custom ISerializable serialization. These cover the save folder, the field, date and
 * time formats, the file type, the separator and the refresh schedule. Every setter assigns its
 * field and then passes the property's name to OnPropertyChanged from ViewModelBase, without
 * comparing the old and new values. GetObjectData writes a version entry followed by ten named
 * values. The serialization constructor reads that version first and then the same ten keys, so
 * both lists must change together.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace BelbeNor.CommonSettings.DataSource
{
    /// <summary>
    /// Serializable together with ISerializable makes formatters call GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor instead of copying the private fields
    /// directly.
    /// </summary>
    [Serializable]
    public class DataSourceSettingModel : ViewModelBase, ISerializable
    {
        #region Fields

        private string _pathSave;

        private string _formatField; // Тип файла с данными в виде C, G, Z

        private string _formatDate; // Формат даты D6.M6.Y24 = 26.04.2016 и ERTS это DMY => D-день M-месяц Y-год

        private string _formatTime; // Формат времени H2.m2.S2 = 10:03:29 H-часы(2-значени) m-минуты(2знач.) S-Секунды(2)

        private string _fieldSeparator; // Строка разделения полей

        private string _typeFile;

        /// <summary>
        /// The interval, the day and the null-candle flag are all kept as text, and nothing here
        /// parses or range-checks them, so whatever reads them must convert and validate them.
        /// </summary>
        private string _intervalRefresh;

        private string _dayRefresh;

        private string _isSaveNullCandle;

        /// <summary>
        /// This is the only non-string setting; it is written with the DateTime overload of
        /// AddValue and unboxed on load.
        /// </summary>
        private DateTime _timeRefresh;

        // Директопия сохранения
        public string PathSave
        {
            get { return _pathSave; }
            set
            {
                _pathSave = value;
                OnPropertyChanged("PathSave");
            }
        }

        // Тип файла с данными в виде C, G, Z
        public string FormatField
        {
            get { return _formatField; }
            set
            {
                _formatField = value;
                OnPropertyChanged("FormatField");
            }
        }

        // Формат даты D6.M6.Y24 = 26.04.2016 и ERTS это DMY => D-день M-месяц Y-год
        public string FormatDate
        {
            get { return _formatDate; }
            set
            {
                _formatDate = value;
                OnPropertyChanged("FormatDate");
            }
        }

        // Формат времени H2.m2.S2 = 10:03:29 H-часы(2-значени) m-минуты(2знач.) S-Секунды(2) PICounter 00:3:29
        public string FormatTime
        {
            get { return _formatTime; }
            set
            {
                _formatTime = value;
                OnPropertyChanged("FormatTime");
            }
        }

        // Тип экспортируемого файла
        public string TypeFile
        {
            get { return _typeFile; }
            set
            {
                _typeFile = value;
                OnPropertyChanged("TypeFile");
            }
        }


        /// <summary>
        /// Kept as a string rather than a char, so a separator longer than one character can be
        /// stored.
        /// </summary>
        public string FieldSeparator
        {
            get { return _fieldSeparator; }
            set
            {
                _fieldSeparator = value;
                OnPropertyChanged("FieldSeparator");
            }
        }

        // Интервал обновления в секундах.
        public string IntervalRefresh
        {
            get { return _intervalRefresh; }
            set
            {
                _intervalRefresh = value;
                OnPropertyChanged("IntervalRefresh");
            }
        }

        // День обновления истории.
        public string DayRefresh
        {
            get { return _dayRefresh; }
            set
            {
                _dayRefresh = value;
                OnPropertyChanged("DayRefresh");
            }
        }

        // Бар с нулевым объемом торгов сохранять или нет.
        public string IsSaveNullCandle
        {
            get { return _isSaveNullCandle; }
            set
            {
                _isSaveNullCandle = value;
                OnPropertyChanged("IsSaveNullCandle");
            }
        }

        // Время обновления истории.
        public DateTime TimeRefresh
        {
            get { return _timeRefresh; }
            set
            {
                _timeRefresh = value;
                OnPropertyChanged("TimeRefresh");
            }
        }

        #endregion Properties and indexers

        #region Constructors and destructors

        public DataSourceSettingModel()
        {
        }

        /// <summary>
        /// Keys are read by name, so their order within the stream does not matter, but each must
        /// exist. A stream missing any one of the eleven entries makes GetValue throw
        /// SerializationException, and loading fails.
        /// </summary>
        public DataSourceSettingModel(SerializationInfo info, StreamingContext context)
        {
#pragma warning disable 168
            var v = (int)info.GetValue(@"_ver", typeof(int));
#pragma warning restore 168
            // Assigning through the properties rather than the fields means ten change
            // notifications fire while the object is being restored.
            PathSave = (string)info.GetValue(@"PathSave", typeof(string));
            FormatField = (string)info.GetValue(@"FormatField", typeof(string));
            FormatDate = (string)info.GetValue(@"FormatDate", typeof(string));
            FormatTime = (string)info.GetValue(@"FormatTime", typeof(string));
            TypeFile = (string)info.GetValue(@"TypeFile", typeof(string));
            FieldSeparator = (string)info.GetValue(@"FieldSeparator", typeof(string));
            IntervalRefresh = (string)info?.GetValue(@"IntervalRefresh", typeof(string));
            DayRefresh = (string)info?.GetValue(@"DayRefresh", typeof(string));
            IsSaveNullCandle = (string)info?.GetValue(@"IsSaveNullCandle", typeof(string));
            TimeRefresh = (DateTime)info?.GetValue(@"TimeRefresh", typeof(DateTime));
        }

        #endregion Constructors and destructors

        #region Public methods

        /// <summary>
        /// The attribute demands SerializationFormatter permission from callers of this method
        /// under code access security.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info writes nothing and returns without error instead of throwing.
            if (info != null)
            {
                // The version entry is written first with the value 1. For example, a saved object
                // carries _ver = 1 plus ten settings, eleven entries in all, which is exactly what
                // the constructor expects to read.
                info.AddValue(@"_ver", 1);
                info.AddValue(@"PathSave", PathSave);
                info.AddValue(@"FormatField", FormatField);
                info.AddValue(@"FormatDate", FormatDate);
                info.AddValue(@"FormatTime", FormatTime);
                info.AddValue(@"TypeFile", TypeFile);
                info.AddValue(@"FieldSeparator", FieldSeparator);
                info.AddValue(@"IntervalRefresh", IntervalRefresh);
                info.AddValue(@"DayRefresh", DayRefresh);
                info.AddValue(@"IsSaveNullCandle", IsSaveNullCandle);
                info.AddValue(@"TimeRefresh", TimeRefresh);
            }
        }

        #endregion Public methods
    }
}
