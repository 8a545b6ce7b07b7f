/*
 * Holds storage settings as bindable properties and stores them through .NET custom serialization.
 * They cover a general save mode and bar multiple, and a switch to per-timeframe settings, with a
 * save mode and multiple for each of eleven timeframes from 1 minute to a month. They also cover
 * tick, quote and order-log retention flags with day periods, database connection details, CSV
 * export options, and Plaza-2 order-log recovery markers. Every setter writes its field and calls
 * OnPropertyChanged with its name only when the value changes. GetObjectData writes all properties
 * under string keys, and the serialization constructor reads the same keys back through the
 * setters, so the two key lists must stay in step.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace BelbeNor.CommonSettings.Storages
{
    /// <summary>
    /// Настройки для хранилища (database/RAM)
    /// </summary>
    [Serializable]
    public class StoragesSettingModel : ViewModelBase, ISerializable
    {
        #region Поля

        /// <summary>
        /// The recovery revision ids are long and the session id is int, and each is serialized and
        /// read back with that exact type. Changing a field's type therefore also means changing
        /// the matching GetValue type and cast in the constructor.
        /// </summary>
        private long _lastRevIdPlaza2OrdersLog;
        private int _sessIdPlaza2OrdersLog;
        /// <summary>
        /// The heartbeat revision is kept apart from the order-log revision above. Each has its own
        /// property and serialization key, and neither setter touches the other.
        /// </summary>
        private long _lastRevIdPlaza2ORdersLogHeartBeat;

        /// <summary>
        /// Save modes are strings, not numbers, even though the property comments list codes 0, 1
        /// and 2. The setters accept any text, including null, and nothing here checks it against
        /// those codes.
        /// </summary>
        private string _saveDataTypeAll;
        /// <summary>
        /// The shared bar multiple is an int with no range check, so 0 and negative values are
        /// stored as given.
        /// </summary>
        private int _dataSaveVolAll;

        /// <summary>
        /// This flag chooses between the shared pair above and the per-timeframe pairs below. The
        /// class only stores the flag and keeps both sets of values whatever its state.
        /// </summary>
        private bool _isIndividualSave;

        /// <summary>
        /// Each timeframe pairs a string save mode with an int bar multiple. All pairs start as
        /// null and 0 after the parameterless constructor and are serialized pair by pair.
        /// </summary>
        private string _saveDataType1Minute;
        private int _dataSaveVol1Minute;

        private string _saveDataType5Minute;
        private int _dataSaveVol5Minute;

        private string _saveDataType10Minute;
        private int _dataSaveVol10Minute;

        private string _saveDataType15Minute;
        private int _dataSaveVol15Minute;

        private string _saveDataType30Minute;
        private int _dataSaveVol30Minute;

        private string _saveDataType60Minute;
        private int _dataSaveVol60Minute;

        private string _saveDataType120Minute;
        private int _dataSaveVol120Minute;

        private string _saveDataType240Minute;
        private int _dataSaveVol240Minute;

        private string _saveDataTypeDay;
        private int _dataSaveVolDay;

        private string _saveDataTypeWeek;
        private int _dataSaveVolWeek;

        private string _saveDataTypeMonth;
        private int _dataSaveVolMonth;

        /// <summary>
        /// _isSaveTicks and _isNotSaveTicsk are two independent fields. No setter here updates one
        /// when the other changes, so any combination of the two can be stored and serialized,
        /// including both true or both false.
        /// </summary>
        private bool _isSaveTicks;
        private bool _isNotSaveTicsk;
        /// <summary>
        /// The retention periods for ticks, quotes and order logs are plain ints counted in days,
        /// per their property comments. No setter checks them, so 0 or negative values are kept as
        /// given.
        /// </summary>
        private int _periodSaveTicksDays;

        /// <summary>
        /// The quote flag and its period are independent: a period is stored and serialized even
        /// while the flag is false.
        /// </summary>
        private bool _isSaveQoutes;
        private int _periodSaveQoutesDays;

        /// <summary>
        /// The order-log flag and period follow the same pattern. The period field has no "Days"
        /// suffix, unlike the other two periods.
        /// </summary>
        private bool _isSaveOrdersLog;
        private int _periodSaveOrdersLog;

        /// <summary>
        /// The connection settings start as false and null. The class only stores them; nothing
        /// here opens, tests or closes a connection when they change.
        /// </summary>
        private bool _isUseDb;
        private bool _isOnlyRead;
        /// <summary>
        /// The history path is a plain string with no check that the folder exists or that the path
        /// is well formed.
        /// </summary>
        private string _pathSaveHistoryStorage;
        private string _nameServer;
        private string _nameDb;
        private string _login;
        private string _password;

        /// <summary>
        /// This is a Plaza-2 value kept as an int under its own serialization key, stored without
        /// any range check.
        /// </summary>
        private int _numberLifePlaza2OrdersLog;

        /// <summary>
        /// The CSV path is independent of the history storage path above; the two are separate
        /// fields and keys.
        /// </summary>
        private string _pathSaveCsv;
        /// <summary>
        /// The two CSV flags are separate from the tick and order-log storage flags above, and no
        /// setter links them.
        /// </summary>
        private bool _isSaveTicksCsv;
        private bool _isSaveOrdersLogPlaza2Csv;

        /// <summary>
        /// This is the count of trailing day candles, stored as given, including zero or negative
        /// values.
        /// </summary>
        private int _countRewriteDayCandle;

        #endregion

        #region Свойства

        /// <summary>
        /// Если true -> только чтение из данных из БД, иначе запись и чтение
        /// </summary>
        public bool IsOnlyRead
        {
            get
            {
                return this._isOnlyRead;
            }
            set
            {
                // The early return on an equal value means repeated assignments of the same value
                // raise no notification. Only a real change reaches OnPropertyChanged.
                if (value == this._isOnlyRead) return;
                this._isOnlyRead = value;
                OnPropertyChanged("IsOnlyRead");
            }
        }

        /// <summary>
        ///Тип сохранения общих данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataTypeAll
        {
            get
            {
                return this._saveDataTypeAll;
            }
            set
            {
                // Strings use value equality here, so assigning an equal string held in a
                // different instance raises no notification. Assigning null over a non-null value,
                // or the reverse, counts as a change and notifies.
                if (value == this._saveDataTypeAll) return;
                this._saveDataTypeAll = value;
                OnPropertyChanged("SaveDataTypeAll");
            }
        }

        /// <summary>
        /// Колличество баров данного типа, кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVolAll
        {
            get
            {
                return this._dataSaveVolAll;
            }
            set
            {
                // Any int is accepted, including 0 and negatives. The guard compares only against
                // the current value, so setting 5 twice notifies once.
                if (value == this._dataSaveVolAll) return;
                this._dataSaveVolAll = value;
                OnPropertyChanged("DataSaveVolAll");
            }
        }

        /// <summary>
        /// Если true -> сохранение индивидуальных инструментов в зависимости от настроек по инструментам (+ доп. предопределённые), 
        /// если false -> сохранение по общим настройкам (DataSaveTypeAll). 
        /// </summary>
        public bool IsIndividualSave
        {
            get
            {
                return this._isIndividualSave;
            }
            set
            {
                if (value == this._isIndividualSave) return;
                // Toggling this flag notifies only for IsIndividualSave itself. No other property
                // is recalculated or notified when it changes.
                this._isIndividualSave = value;
                OnPropertyChanged("IsIndividualSave");
            }
        }

        #region Параметры сохранения хранилища инструмента
        /// <summary>
        ///Тип сохранения для 1 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType1Minute
        {
            get
            {
                return this._saveDataType1Minute;
            }
            set
            {
                if (value == this._saveDataType1Minute) return;
                // Each timeframe's save mode follows the same string rule as SaveDataTypeAll: any
                // text or null is stored, and only a differing value notifies.
                this._saveDataType1Minute = value;
                OnPropertyChanged("SaveDataType1Minute");
            }
        }

        /// <summary>
        /// Колличество 1 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol1Minute
        {
            get
            {
                return this._dataSaveVol1Minute;
            }
            set
            {
                if (value == this._dataSaveVol1Minute) return;
                // Each timeframe's multiple follows the same int rule: no range check, and a
                // notification only when the value differs.
                this._dataSaveVol1Minute = value;
                OnPropertyChanged("DataSaveVol1Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для 5 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType5Minute
        {
            get
            {
                return this._saveDataType5Minute;
            }
            set
            {
                if (value == this._saveDataType5Minute) return;
                this._saveDataType5Minute = value;
                OnPropertyChanged("SaveDataType5Minute");
            }
        }

        /// <summary>
        /// Колличество 5 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol5Minute
        {
            get
            {
                return this._dataSaveVol5Minute;
            }
            set
            {
                if (value == this._dataSaveVol5Minute) return;
                this._dataSaveVol5Minute = value;
                OnPropertyChanged("DataSaveVol5Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для 10 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType10Minute
        {
            get
            {
                return this._saveDataType10Minute;
            }
            set
            {
                if (value == this._saveDataType10Minute) return;
                this._saveDataType10Minute = value;
                OnPropertyChanged("SaveDataType10Minute");
            }
        }

        /// <summary>
        /// Колличество 10 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol10Minute
        {
            get
            {
                return this._dataSaveVol10Minute;
            }
            set
            {
                if (value == this._dataSaveVol10Minute) return;
                this._dataSaveVol10Minute = value;
                OnPropertyChanged("DataSaveVol10Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для 15 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType15Minute
        {
            get
            {
                return this._saveDataType15Minute;
            }
            set
            {
                if (value == this._saveDataType15Minute) return;
                this._saveDataType15Minute = value;
                OnPropertyChanged("SaveDataType15Minute");
            }
        }

        /// <summary>
        /// Колличество 15 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol15Minute
        {
            get
            {
                return this._dataSaveVol15Minute;
            }
            set
            {
                if (value == this._dataSaveVol15Minute) return;
                this._dataSaveVol15Minute = value;
                OnPropertyChanged("DataSaveVol15Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для 30 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType30Minute
        {
            get
            {
                return this._saveDataType30Minute;
            }
            set
            {
                if (value == this._saveDataType30Minute) return;
                this._saveDataType30Minute = value;
                OnPropertyChanged("SaveDataType30Minute");
            }
        }

        /// <summary>
        /// Колличество 30 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol30Minute
        {
            get
            {
                return this._dataSaveVol30Minute;
            }
            set
            {
                if (value == this._dataSaveVol30Minute) return;
                this._dataSaveVol30Minute = value;
                OnPropertyChanged("DataSaveVol30Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для 60 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType60Minute
        {
            get
            {
                return this._saveDataType60Minute;
            }
            set
            {
                if (value == this._saveDataType60Minute) return;
                this._saveDataType60Minute = value;
                OnPropertyChanged("SaveDataType60Minute");
            }
        }

        /// <summary>
        /// Колличество 60 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol60Minute
        {
            get
            {
                return this._dataSaveVol60Minute;
            }
            set
            {
                if (value == this._dataSaveVol60Minute) return;
                this._dataSaveVol60Minute = value;
                OnPropertyChanged("DataSaveVol60Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для 120 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType120Minute
        {
            get
            {
                return this._saveDataType120Minute;
            }
            set
            {
                if (value == this._saveDataType120Minute) return;
                this._saveDataType120Minute = value;
                OnPropertyChanged("SaveDataType120Minute");
            }
        }

        /// <summary>
        /// Колличество 120 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol120Minute
        {
            get
            {
                return this._dataSaveVol120Minute;
            }
            set
            {
                if (value == this._dataSaveVol120Minute) return;
                this._dataSaveVol120Minute = value;
                OnPropertyChanged("DataSaveVol120Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для 240 минутных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataType240Minute
        {
            get
            {
                return this._saveDataType240Minute;
            }
            set
            {
                if (value == this._saveDataType240Minute) return;
                this._saveDataType240Minute = value;
                OnPropertyChanged("SaveDataType240Minute");
            }
        }

        /// <summary>
        /// Колличество 240 минутных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVol240Minute
        {
            get
            {
                return this._dataSaveVol240Minute;
            }
            set
            {
                if (value == this._dataSaveVol240Minute) return;
                this._dataSaveVol240Minute = value;
                OnPropertyChanged("DataSaveVol240Minute");
            }
        }

        /// <summary>
        ///Тип сохранения для дневных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataTypeDay
        {
            get
            {
                return this._saveDataTypeDay;
            }
            set
            {
                if (value == this._saveDataTypeDay) return;
                // The day, week and month pairs follow the same pattern as the minute timeframes
                // and are serialized directly after the 240-minute pair.
                this._saveDataTypeDay = value;
                OnPropertyChanged("SaveDataTypeDay");
            }
        }

        /// <summary>
        /// Колличество дневных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVolDay
        {
            get
            {
                return this._dataSaveVolDay;
            }
            set
            {
                if (value == this._dataSaveVolDay) return;
                this._dataSaveVolDay = value;
                OnPropertyChanged("DataSaveVolDay");
            }
        }

        /// <summary>
        ///Тип сохранения для недельных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataTypeWeek
        {
            get
            {
                return this._saveDataTypeWeek;
            }
            set
            {
                if (value == this._saveDataTypeWeek) return;
                this._saveDataTypeWeek = value;
                OnPropertyChanged("SaveDataTypeWeek");
            }
        }

        /// <summary>
        /// Колличество недельных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVolWeek
        {
            get
            {
                return this._dataSaveVolWeek;
            }
            set
            {
                if (value == this._dataSaveVolWeek) return;
                this._dataSaveVolWeek = value;
                OnPropertyChanged("DataSaveVolWeek");
            }
        }

        /// <summary>
        ///Тип сохранения для Месячных данных
        /// 0 - без сохранения 
        /// 1 - сохранение в БД 
        /// 2 - в файл 
        /// Операция +
        /// </summary>
        public string SaveDataTypeMonth
        {
            get
            {
                return this._saveDataTypeMonth;
            }
            set
            {
                if (value == this._saveDataTypeMonth) return;
                this._saveDataTypeMonth = value;
                OnPropertyChanged("SaveDataTypeMonth");
            }
        }

        /// <summary>
        /// Колличество месячных баров кратное которым выполняется сохранение. 
        /// </summary>
        public int DataSaveVolMonth
        {
            get
            {
                return this._dataSaveVolMonth;
            }
            set
            {
                if (value == this._dataSaveVolMonth) return;
                this._dataSaveVolMonth = value;
                OnPropertyChanged("DataSaveVolMonth");
            }
        }
        #endregion

        #region Сохранение тиков и котировок
        /// <summary>
        /// Если true -> не сохранять тики в хранилище.
        /// </summary>
        public bool IsNotSaveTicsk
        {
            get
            {
                return this._isNotSaveTicsk;
            }
            set
            {
                if (value == this._isNotSaveTicsk) return;
                // Setting this flag leaves IsSaveTicks untouched, so a caller that needs both
                // flags to agree must set each of them.
                this._isNotSaveTicsk = value;
                OnPropertyChanged("IsNotSaveTicsk");
            }
        }
        /// <summary>
        /// Если true -> сохранять тики в хранилище, иначе нет.
        /// </summary>
        public bool IsSaveTicks
        {
            get
            {
                return this._isSaveTicks;
            }
            set
            {
                if (value == this._isSaveTicks) return;
                // Setting IsSaveTicks likewise leaves IsNotSaveTicsk as it was.
                this._isSaveTicks = value;
                OnPropertyChanged("IsSaveTicks");
            }
        }
        /// <summary>
        /// Период хранения тиков в хранилище, в днях.
        /// </summary>
        public int PeriodSaveTicksDays
        {
            get
            {
                return this._periodSaveTicksDays;
            }
            set
            {
                if (value == this._periodSaveTicksDays) return;
                // The period is stored even when tick saving is off, and it survives serialization
                // unchanged.
                this._periodSaveTicksDays = value;
                OnPropertyChanged("PeriodSaveTicksDays");
            }
        }
        /// <summary>
        /// Если true -> сохранять котировки в хранилище, иначе нет.
        /// </summary>
        public bool IsSaveQoutes
        {
            get
            {
                return this._isSaveQoutes;
            }
            set
            {
                if (value == this._isSaveQoutes) return;
                // This notifies only for IsSaveQoutes; PeriodSaveQoutesDays keeps its value
                // whatever the flag.
                this._isSaveQoutes = value;
                OnPropertyChanged("IsSaveQoutes");
            }
        }
        /// <summary>
        /// Период хранения котировок в хранилище, в днях.
        /// </summary>
        public int PeriodSaveQoutesDays
        {
            get
            {
                return this._periodSaveQoutesDays;
            }
            set
            {
                if (value == this._periodSaveQoutesDays) return;
                this._periodSaveQoutesDays = value;
                OnPropertyChanged("PeriodSaveQoutesDays");
            }
        }
        /// <summary>
        /// Если true -> сохранять ордера и их хронологию, иначе нет.
        /// </summary>
        public bool IsSaveOrdersLog
        {
            get
            {
                return this._isSaveOrdersLog;
            }
            set
            {
                if (value == this._isSaveOrdersLog) return;
                // The order-log flag has no effect here on the Plaza-2 or CSV order-log options;
                // each is its own field.
                this._isSaveOrdersLog = value;
                OnPropertyChanged("IsSaveOrdersLog");
            }
        }
        /// <summary>
        /// Период хранения ордеров и их хронологии, в днях.
        /// </summary>
        public int PeriodSaveOrdersLog
        {
            get
            {
                return this._periodSaveOrdersLog;
            }
            set
            {
                if (value == this._periodSaveOrdersLog) return;
                this._periodSaveOrdersLog = value;
                OnPropertyChanged("PeriodSaveOrdersLog");
            }
        }
        #endregion

        #region Подключение к БД
        /// <summary>
        /// Если true -> использовать подключение к БД, false - использовать в памяти.
        /// </summary>
        public bool IsUseDb
        {
            get
            {
                return this._isUseDb;
            }
            set
            {
                if (value == this._isUseDb) return;
                // Switching this flag only records the choice. Server, database name and
                // credentials keep their values whether it is true or false.
                this._isUseDb = value;
                OnPropertyChanged("IsUseDb");
            }
        }
        /// <summary>
        /// Имя базы данных на сервере
        /// </summary>
        public string NameDb
        {
            get
            {
                return this._nameDb;
            }
            set
            {
                if (value == this._nameDb) return;
                // The database name, server name, login and password are stored exactly as given,
                // with no trimming and no empty-string check.
                this._nameDb = value;
                OnPropertyChanged("NameDb");
            }
        }

        /// <summary>
        /// Имя сервера для подключения к БД.
        /// </summary>
        public string NameServer
        {
            get
            {
                return this._nameServer;
            }
            set
            {
                if (value == this._nameServer) return;
                this._nameServer = value;
                OnPropertyChanged("NameServer");
            }
        }
        /// <summary>
        /// Путь к файлам истории
        /// </summary>
        public string PathSaveHistoryStorage
        {
            get
            {
                return this._pathSaveHistoryStorage;
            }
            set
            {
                if (value == this._pathSaveHistoryStorage) return;
                // The path is stored as is; null and empty strings are accepted.
                this._pathSaveHistoryStorage = value;
                OnPropertyChanged("PathSaveHistoryStorage");
            }
        }
        /// <summary>
        /// Логин для подключения к БД.
        /// </summary>
        public string Login
        {
            get
            {
                return this._login;
            }
            set
            {
                if (value == this._login) return;
                this._login = value;
                OnPropertyChanged("Login");
            }
        }
        /// <summary>
        /// Пароль для подключения к БД.
        /// </summary>
        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                if (value == this._password) return;
                this._password = value;
                OnPropertyChanged("Password");
            }
        }
        #endregion

        #region Доп. настроки Plaza-2._.
        /// <summary>
        /// Время жизни Тиков в хранилище
        /// </summary>
        public int NumberLifePlaza2OrdersLog
        {
            get
            {
                return this._numberLifePlaza2OrdersLog;
            }
            set
            {
                if (value == this._numberLifePlaza2OrdersLog) return;
                this._numberLifePlaza2OrdersLog = value;
                OnPropertyChanged("NumberLifePlaza2OrdersLog");
            }
        }
        #endregion

        #region Доп. насройки для СВВ.._.
        /// <summary>
        /// Путь для сохранения Csv по тикам
        /// </summary>
        public string PathSaveCsv
        {
            get
            {
                return this._pathSaveCsv;
            }
            set
            {
                // The CSV path is stored without validation, and changing it does not alter the
                // CSV flags below.
                if (value == this._pathSaveCsv) return;
                this._pathSaveCsv = value;
                OnPropertyChanged("PathSaveCsv");
            }
        }
        /// <summary>
        /// Сохранять ли тики в файл?
        /// </summary>
        public bool IsSaveTicksCsv
        {
            get
            {
                return this._isSaveTicksCsv;
            }
            set
            {
                if (value == this._isSaveTicksCsv) return;
                this._isSaveTicksCsv = value;
                OnPropertyChanged("IsSaveTicksCsv");
            }
        }
        /// <summary>
        /// Сохранять ли ОрдерЛоги в фаил?
        /// </summary>
        public bool IsSaveOrdersLogPlaza2Csv
        {
            get
            {
                return this._isSaveOrdersLogPlaza2Csv;
            }
            set
            {
                if (value == this._isSaveOrdersLogPlaza2Csv) return;
                this._isSaveOrdersLogPlaza2Csv = value;
                OnPropertyChanged("IsSaveOrdersLogPlaza2Csv");
            }
        }

        /// <summary>
        /// Сколько последних дневных свечей перезаписывать
        /// </summary>
        public int CountRewriteDayCandle
        {
            get
            {
                return this._countRewriteDayCandle;
            }
            set
            {
                if (value == this._countRewriteDayCandle) return;
                // A change notifies only when the new count differs, for example going from 0 to
                // 3.
                this._countRewriteDayCandle = value;
                OnPropertyChanged("CountRewriteDayCandle");
            }
        }
        #endregion

        #region Для Recovery
        /// <summary>
        /// RevId сообщения, до которого достигнуто понимание состояния торговой системы. 
        /// Параметр LastKnownRevId используется запросом на Пересылку[Recovery]. 
        /// LastKnownRevId должен иметь значение на 1 больше последнего принятого RevId 
        /// из сообщений OrdersLog, либо  0  в случае отсутствия таковых.
        /// </summary>
        public long LastRevIdPlaza2OrdersLog
        {
            get
            {
                return this._lastRevIdPlaza2OrdersLog;
            }
            set
            {
                // The setter stores the revision as given. The +1 and zero rule in the summary is
                // not applied here, so the caller supplies the value already in that form.
                if (value == this._lastRevIdPlaza2OrdersLog) return;
                this._lastRevIdPlaza2OrdersLog = value;
                OnPropertyChanged("LastRevIdPlaza2OrdersLog");
            }
        }

        /// <summary>
        /// SessID предыдущей сессии от текущиего приложения
        /// </summary>
        public int SessIdPlaza2OrdersLog
        {
            get
            {
                return this._sessIdPlaza2OrdersLog;
            }
            set
            {
                // The session id is stored as given; the class does not compare it with any other
                // session value.
                if (value == this._sessIdPlaza2OrdersLog) return;
                this._sessIdPlaza2OrdersLog = value;
                OnPropertyChanged("SessIdPlaza2OrdersLog");
            }
        }

        /// <summary>
        /// LastRevId последнего HeartBeat
        /// </summary>
        public long LastRevIdPlaza2ORdersLogHeartBeat
        {
            get
            {
                return this._lastRevIdPlaza2ORdersLogHeartBeat;
            }
            set
            {
                // This is a long compared by value: writing the same revision again raises no
                // notification.
                if (value == this._lastRevIdPlaza2ORdersLogHeartBeat) return;
                this._lastRevIdPlaza2ORdersLogHeartBeat = value;
                OnPropertyChanged("LastRevIdPlaza2ORdersLogHeartBeat");
            }
        }
        #endregion
        #endregion

        #region Ctor
        /// <summary>
        /// Leaves every field at its default: strings null, ints and longs 0, bools false. So
        /// IsUseDb is false and no save mode is set until values are assigned or deserialized.
        /// </summary>
        public StoragesSettingModel()
        {
        }

        /// <summary>
        /// Ctor с сериализацией
        /// </summary>
        public StoragesSettingModel(SerializationInfo info, StreamingContext context)
        {
            // Each value goes through its setter, so any value that differs from its field default
            // calls OnPropertyChanged during construction. For example, a stored DataSaveVolAll of
            // 5 differs from 0 and notifies, while a stored IsOnlyRead of false equals the default
            // and returns early.
            IsOnlyRead = (bool)info.GetValue("IsOnlyRead", typeof(bool));

            // A string stored as null casts back to null without error. Every key written by
            // GetObjectData must be present, or GetValue throws SerializationException and the
            // object is not created.
            SaveDataTypeAll = (string)info.GetValue("SaveDataTypeAll", typeof(string));
            DataSaveVolAll = (int)info.GetValue("DataSaveVolAll", typeof(int));

            IsIndividualSave = (bool)info.GetValue("IsIndividualSave", typeof(bool));

            SaveDataType1Minute = (string)info.GetValue("SaveDataType1Minute", typeof(string));
            DataSaveVol1Minute = (int)info.GetValue("DataSaveVol1Minute", typeof(int));

            SaveDataType5Minute = (string)info.GetValue("SaveDataType5Minute", typeof(string));
            DataSaveVol5Minute = (int)info.GetValue("DataSaveVol5Minute", typeof(int));

            SaveDataType10Minute = (string)info.GetValue("SaveDataType10Minute", typeof(string));
            DataSaveVol10Minute = (int)info.GetValue("DataSaveVol10Minute", typeof(int));

            SaveDataType15Minute = (string)info.GetValue("SaveDataType15Minute", typeof(string));
            DataSaveVol15Minute = (int)info.GetValue("DataSaveVol15Minute", typeof(int));

            SaveDataType30Minute = (string)info.GetValue("SaveDataType30Minute", typeof(string));
            DataSaveVol30Minute = (int)info.GetValue("DataSaveVol30Minute", typeof(int));

            SaveDataType60Minute = (string)info.GetValue("SaveDataType60Minute", typeof(string));
            DataSaveVol60Minute = (int)info.GetValue("DataSaveVol60Minute", typeof(int));

            SaveDataType120Minute = (string)info.GetValue("SaveDataType120Minute", typeof(string));
            DataSaveVol120Minute = (int)info.GetValue("DataSaveVol120Minute", typeof(int));

            SaveDataType240Minute = (string)info.GetValue("SaveDataType240Minute", typeof(string));
            DataSaveVol240Minute = (int)info.GetValue("DataSaveVol240Minute", typeof(int));

            SaveDataTypeDay = (string)info.GetValue("SaveDataTypeDay", typeof(string));
            DataSaveVolDay = (int)info.GetValue("DataSaveVolDay", typeof(int));

            SaveDataTypeWeek = (string)info.GetValue("SaveDataTypeWeek", typeof(string));
            DataSaveVolWeek = (int)info.GetValue("DataSaveVolWeek", typeof(int));

            SaveDataTypeMonth = (string)info.GetValue("SaveDataTypeMonth", typeof(string));
            DataSaveVolMonth = (int)info.GetValue("DataSaveVolMonth", typeof(int));

            // Both tick flags are read independently, so whatever pair was saved is restored as it
            // was.
            IsSaveTicks = (bool)info.GetValue("IsSaveTicks", typeof(bool));
            IsNotSaveTicsk = (bool)info.GetValue("IsNotSaveTicsk", typeof(bool));
            PeriodSaveTicksDays = (int)info.GetValue("PeriodSaveTicksDays", typeof(int));

            IsSaveQoutes = (bool)info.GetValue("IsSaveQoutes", typeof(bool));
            PeriodSaveQoutesDays = (int)info.GetValue("PeriodSaveQoutesDays", typeof(int));

            IsSaveOrdersLog = (bool)info.GetValue("IsSaveOrdersLog", typeof(bool));
            PeriodSaveOrdersLog = (int)info.GetValue("PeriodSaveOrdersLog", typeof(int));

            // IsUseDb is read before the connection details, but the setters do not depend on each
            // other, so the read order here has no effect on the result.
            IsUseDb = (bool)info.GetValue("IsUseDb", typeof(bool));
            NameServer = (string)info.GetValue("NameServer", typeof(string));
            NameDb = (string)info.GetValue("NameDb", typeof(string));
            PathSaveHistoryStorage = (string)info.GetValue("PathSaveHistoryStorage", typeof(string));
            Login = (string)info.GetValue("Login", typeof(string));
            Password = (string)info.GetValue("Password", typeof(string));

            NumberLifePlaza2OrdersLog = (int)info.GetValue("NumberLifePlaza2OrdersLog", typeof(int));

            PathSaveCsv = (string)info.GetValue("PathSaveCsv", typeof(string));
            IsSaveTicksCsv = (bool)info.GetValue("IsSaveTicksCsv", typeof(bool));
            IsSaveOrdersLogPlaza2Csv = (bool)info.GetValue("IsSaveOrdersLogPlaza2Csv", typeof(bool));
            CountRewriteDayCandle = (int)info.GetValue("CountRewriteDayCandle", typeof(int));

            // The recovery values are read with their long or int types. The cast must match the
            // type passed to GetValue, or unboxing fails with InvalidCastException.
            LastRevIdPlaza2OrdersLog = (long)info.GetValue("LastRevIdPlaza2OrdersLog", typeof(long));
            SessIdPlaza2OrdersLog = (int)info.GetValue("SessIdPlaza2OrdersLog", typeof(int));
            LastRevIdPlaza2ORdersLogHeartBeat = (long)info.GetValue("LastRevIdPlaza2ORdersLogHeartBeat", typeof(long));
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Заполняет SerializationInfo значениями свойств объекта для сериализации.
        /// </summary>
        /// <param name="info">Параметры объекта, который сериализуется</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes every property under the key the serialization constructor reads. A new
            // property needs both an AddValue here and a GetValue there, or it is lost on save or
            // makes loading fail.
            info.AddValue("IsOnlyRead", IsOnlyRead);

            // A null save mode is written as null and comes back as null.
            info.AddValue("SaveDataTypeAll", SaveDataTypeAll);
            info.AddValue("DataSaveVolAll", DataSaveVolAll);

            info.AddValue("IsIndividualSave", IsIndividualSave);

            info.AddValue("SaveDataType1Minute", SaveDataType1Minute);
            info.AddValue("DataSaveVol1Minute", DataSaveVol1Minute);

            info.AddValue("SaveDataType5Minute", SaveDataType5Minute);
            info.AddValue("DataSaveVol5Minute", DataSaveVol5Minute);

            info.AddValue("SaveDataType10Minute", SaveDataType10Minute);
            info.AddValue("DataSaveVol10Minute", DataSaveVol10Minute);

            info.AddValue("SaveDataType15Minute", SaveDataType15Minute);
            info.AddValue("DataSaveVol15Minute", DataSaveVol15Minute);

            info.AddValue("SaveDataType30Minute", SaveDataType30Minute);
            info.AddValue("DataSaveVol30Minute", DataSaveVol30Minute);

            info.AddValue("SaveDataType60Minute", SaveDataType60Minute);
            info.AddValue("DataSaveVol60Minute", DataSaveVol60Minute);

            info.AddValue("SaveDataType120Minute", SaveDataType120Minute);
            info.AddValue("DataSaveVol120Minute", DataSaveVol120Minute);

            info.AddValue("SaveDataType240Minute", SaveDataType240Minute);
            info.AddValue("DataSaveVol240Minute", DataSaveVol240Minute);

            info.AddValue("SaveDataTypeDay", SaveDataTypeDay);
            info.AddValue("DataSaveVolDay", DataSaveVolDay);

            info.AddValue("SaveDataTypeWeek", SaveDataTypeWeek);
            info.AddValue("DataSaveVolWeek", DataSaveVolWeek);

            info.AddValue("SaveDataTypeMonth", SaveDataTypeMonth);
            info.AddValue("DataSaveVolMonth", DataSaveVolMonth);

            // Both tick flags are written whether they agree or not, so their stored pair survives
            // a round trip unchanged.
            info.AddValue("IsSaveTicks", IsSaveTicks);
            info.AddValue("IsNotSaveTicsk", IsNotSaveTicsk);
            info.AddValue("PeriodSaveTicksDays", PeriodSaveTicksDays);

            info.AddValue("IsSaveQoutes", IsSaveQoutes);
            info.AddValue("PeriodSaveQoutesDays", PeriodSaveQoutesDays);

            info.AddValue("IsSaveOrdersLog", IsSaveOrdersLog);
            info.AddValue("PeriodSaveOrdersLog", PeriodSaveOrdersLog);

            info.AddValue("IsUseDb", IsUseDb);
            info.AddValue("NameServer", NameServer);
            info.AddValue("NameDb", NameDb);
            info.AddValue("PathSaveHistoryStorage", PathSaveHistoryStorage);
            info.AddValue("Login", Login);
            info.AddValue("Password", Password);

            info.AddValue("NumberLifePlaza2OrdersLog", NumberLifePlaza2OrdersLog);

            info.AddValue("PathSaveCsv", PathSaveCsv);
            info.AddValue("IsSaveTicksCsv", IsSaveTicksCsv);
            info.AddValue("IsSaveOrdersLogPlaza2Csv", IsSaveOrdersLogPlaza2Csv);
            info.AddValue("CountRewriteDayCandle", CountRewriteDayCandle);

            // The recovery markers are written last. AddValue order does not matter for reading,
            // since SerializationInfo looks values up by name, not by position.
            info.AddValue("LastRevIdPlaza2OrdersLog", LastRevIdPlaza2OrdersLog);
            info.AddValue("SessIdPlaza2OrdersLog", SessIdPlaza2OrdersLog);
            info.AddValue("LastRevIdPlaza2ORdersLogHeartBeat", LastRevIdPlaza2ORdersLogHeartBeat);
        }
        #endregion
    }
}
