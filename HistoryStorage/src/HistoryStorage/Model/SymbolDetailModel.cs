using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using HistoryStorage.Qsh.Reader;
using DralaTec.Data;
using BelbeNor;
using BelbeNor.Models;

namespace HistoryStorage.Model
{
    /// <summary>
    /// Детальная информация о финансовом инструменте
    /// </summary>
    [Serializable]
    public class SymbolDetailModel : ViewModelBase, ISerializable, ISymbolDetailModel
    {
        #region Период и подробный анализ конвертированных данных

        public string BeginPeriod { get; set; }

        public string EndPeriod { get; set; }

        public bool OpenParam { get; set; }

        public bool OpenParamShow { get; set; }

        public bool CloseParam { get; set; }

        public bool CloseParamShow { get; set; }

        public string FilterRootKey { get; set; }

        public int PathPosition { get; set; }

        public bool FilterCheckedRootKeys { get; set; }

        #endregion

        #region Protected members
        /// <summary>
        /// Datasource
        /// </summary>
        private DataSourceItemModel _dataSourceModel;

        /// <summary>
        /// XmlIgnore keeps this property out of XmlSerializer output, so after an XML round trip it
        /// holds its default until set again.
        /// </summary>
        [XmlIgnore]
        public DataSourceItemModel DataSourceModel
        {
            get { return _dataSourceModel; }
            set 
            { 
                _dataSourceModel = value;
                // The string passed to OnPropertyChanged must match the property name exactly, or
                // bound WPF views will not refresh. The same rule applies to every setter in this
                // class.
                OnPropertyChanged("DataSourceModel");
            }
        }

        /// <summary>
        /// Инструмент хранение Qsh
        /// </summary>
        private Security _securityQsh;

        /// <summary>
        /// Инструмент хранение Qsh
        /// </summary>
        [XmlIgnore]
        public Security SecurityQsh
        {
            get { return _securityQsh; }
            set
            {
                _securityQsh = value;
                OnPropertyChanged("SecurityQsh");
            }
        }

        /// <summary>
        /// Конвертирован
        /// </summary>
        /// <remarks>
        /// Признак обозначает, что инструмент конвертирован
        /// </remarks>
        private bool _isConvert = true;

        /// <summary>
        /// Конвертирован
        /// </summary>
        [XmlIgnore]
        public bool IsConvert
        {
            // The backing field starts as true, so a newly constructed instance reports itself as
            // converted until something sets it to false. Being XmlIgnore, the flag also returns
            // to true after XML deserialization.
            get
            {
                return _isConvert;
            }

            set
            {
                _isConvert = value;
                OnPropertyChanged("IsConvert");
            }
        }

        /// <summary>
        /// Progress
        /// </summary>
        /// <remarks>
        /// Прогресс конвертации временных рамок
        /// </remarks>
        private string _progress;

        /// <summary>
        /// Прогресс
        /// </summary>
        [XmlIgnore]
        public string Progress
        {
            // Progress is text rather than a number and is not saved to XML, so it only reflects
            // the conversion running in the current session.
            get
            {
                return _progress;
            }

            set
            {
                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Комиссия
        /// </summary>
        private double _comission;

        /// <summary>
        /// Комиссия
        /// </summary>
        /// <remarks>
        /// Комиссия, может быть задана в процентах или абсолютном выражении
        /// </remarks>
        public double Comission
        {
            // The unit of this value depends on IsPercnetsComission: when true it is a percent,
            // when false an absolute amount.
            get
            {
                return _comission;
            }

            set
            {
                _comission = value;
                OnPropertyChanged("Comission");
            }
        }

        /// <summary>
        /// Котировка
        /// </summary>
        /// <remarks>
        /// Котировка на минимальный шаг цены
        /// </remarks>
        private int _qoutation;

        /// <summary>
        /// Котировка
        /// </summary>
        public int Qoutation
        {
            get
            {
                return _qoutation;
            }

            set
            {
                _qoutation = value;
                OnPropertyChanged("Qoutation");
            }
        }

        /// <summary>
        /// Формат даннных
        /// </summary>
        /// <remarks>
        /// Формат, в котором хранятся минутные бары.
        /// Поддерживаются MetaTrader 4 (MT4) и txt
        /// </remarks>
        private string _typeFormat;

        /// <summary>
        /// Формат даннных
        /// </summary>
        /// <remarks>
        /// Формат, в котором хранятся минутные бары.
        /// Поддерживаются MetaTrader 4 (MT4) и txt
        /// </remarks>
        public string TypeFormat
        {
            get
            {
                return _typeFormat;
            }

            set
            {
                _typeFormat = value;
                OnPropertyChanged("TypeFormat");
            }
        }

        /// <summary>
        /// Name Place Storages
        /// </summary>
        private string _namePlaceStorages;

        /// <summary>
        /// Name Place Storages
        /// </summary>
        public string NamePlaceStorages
        {
            get
            {
                return _namePlaceStorages;
            }

            set
            {
                _namePlaceStorages = value;
                OnPropertyChanged("NamePlaceStorages");
            }
        }

        /// <summary>
        /// Type Instrument
        /// </summary>
        private string _typeInstrument;

        /// <summary>
        /// Type Instrument
        /// </summary>
        public string TypeInstrument
        {
            get
            {
                return _typeInstrument;
            }

            set
            {
                _typeInstrument = value;
                OnPropertyChanged("TypeInstrument");
            }
        }

        /// <summary>
        /// Краткое название инструмента
        /// </summary>
        private string _shortName;

        /// <summary>
        /// Краткое название инструмента
        /// </summary>
        public string ShortName
        {
            get
            {
                return _shortName;
            }

            set
            {
                _shortName = value;
                OnPropertyChanged("ShortName");
            }
        }

        /// <summary>
        /// Код инструмента
        /// </summary>
        private string _symbol;

        /// <summary>
        /// Код инструмента
        /// </summary>
        public string Symbol
        {
            get
            {
                return _symbol;
            }

            set
            {
                _symbol = value;
                OnPropertyChanged("Symbol");
            }
        }

        /// <summary>
        /// Класс тикера
        /// </summary>
        private string _classCode;

        /// <summary>
        /// Класс тикера
        /// </summary>
        public string ClassCode
        {
            get
            {
                return _classCode;
            }

            set
            {
                _classCode = value;
                OnPropertyChanged("ClassCode");
            }
        }

        /// <summary>
        /// Минимальный шаг цены
        /// </summary>
        private double _minStep;

        /// <summary>
        /// Минимальный шаг цены
        /// </summary>
        public double MinStep
        {
            // The minimum price step. Qoutation holds the quote for one such step.
            get
            {
                return _minStep;
            }

            set
            {
                _minStep = value;
                OnPropertyChanged("MinStep");
            }
        }

        /// <summary>
        /// Стоимость пункта
        /// </summary>
        private double _pointCost;

        /// <summary>
        /// Стоимость пункта
        /// </summary>
        public double PointCost
        {
            get
            {
                return _pointCost;
            }

            set
            {
                _pointCost = value;
                OnPropertyChanged("PointCost");
            }
        }

        /// <summary>
        /// Размер лота
        /// </summary>
        private double _lotSize;

        /// <summary>
        /// Размер лота
        /// </summary>
        public double LotSize
        {
            get
            {
                return _lotSize;
            }

            set
            {
                _lotSize = value;
                OnPropertyChanged("LotSize");
            }
        }

        /// <summary>
        /// Точность цены
        /// </summary>
        private int _accuracy;

        /// <summary>
        /// Точность цены
        /// </summary>
        public int Accuracy
        {
            get
            {
                return _accuracy;
            }

            set
            {
                _accuracy = value;
                OnPropertyChanged("Accuracy");
            }
        }

        /// <summary>
        /// ГО покупки
        /// </summary>
        private double _goBuy;

        /// <summary>
        /// ГО покупки
        /// </summary>
        public double GoBuy
        {
            get
            {
                return _goBuy;
            }

            set
            {
                _goBuy = value;
                OnPropertyChanged("GoBuy");
            }
        }

        /// <summary>
        /// ГО продажи
        /// </summary>
        private double _goSell;

        /// <summary>
        /// ГО продажи
        /// </summary>
        public double GoSell
        {
            get
            {
                return _goSell;
            }

            set
            {
                _goSell = value;
                OnPropertyChanged("GoSell");
            }
        }

        /// <summary>
        /// ГО для тестирования
        /// </summary>
        private double _goForTest;

        /// <summary>
        /// ГО для тестирования
        /// </summary>
        public double GoForTest
        {
            get
            {
                return _goForTest;
            }

            set
            {
                _goForTest = value;
                OnPropertyChanged("GoForTest");
            }
        }

        /// <summary>
        /// Дата создания
        /// </summary>
        private DateTime _dateCreate;

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime DateCreate
        {
            get
            {
                return _dateCreate;
            }

            set
            {
                _dateCreate = value;
                OnPropertyChanged("DateCreate");
            }
        }

        /// <summary>
        /// Дата начала свечи
        /// </summary>
        private DateTime _dateStartCandle;

        /// <summary>
        /// Дата начала свечи
        /// </summary>
        public DateTime DateStartCandle
        {
            get
            {
                return _dateStartCandle;
            }

            set
            {
                _dateStartCandle = value;
                OnPropertyChanged("DateStartCandle");
            }
        }

        /// <summary>
        /// Дата окончания свечи
        /// </summary>
        private DateTime _endStartCandle;

        /// <summary>
        /// Дата окончания свечи
        /// </summary>
        public DateTime EndStartCandle
        {
            get
            {
                return _endStartCandle;
            }

            set
            {
                _endStartCandle = value;
                OnPropertyChanged("EndStartCandle");
            }
        }

        /// <summary>
        /// Кол-во свечей
        /// </summary>
        private int _countCandle;

        /// <summary>
        /// Кол-во свечей
        /// </summary>
        public int CountCandle
        {
            get
            {
                return _countCandle;
            }

            set
            {
                _countCandle = value;
                OnPropertyChanged("CountCandle");
            }
        }

        /// <summary>
        /// Комиссия в процентах
        /// </summary>
        /// <remarks>
        /// Если тру- то комиссия в процентах, фолс- абсолютная величина
        /// </remarks>
        private bool _isPercnetsComission;

        /// <summary>
        /// Комиссия в процентах
        /// </summary>
        /// <remarks>
        /// Если тру- то комиссия в процентах, фолс- абсолютная величина
        /// </remarks>
        public bool IsPercnetsComission
        {
            get
            {
                return _isPercnetsComission;
            }

            set
            {
                _isPercnetsComission = value;
                OnPropertyChanged("IsPercnetsComission");
            }
        }

        /// <summary>
        /// Slipping
        /// </summary>
        /// <remarks>
        /// Проскальзывание, кол-во пакетов в условиях "незамедлительного исполнения или отмены"
        /// </remarks>
        private int _slipping;

        /// <summary>
        /// Slipping
        /// </summary>
        /// <remarks>
        /// Проскальзывание, кол-во пакетов в условиях "незамедлительного исполнения или отмены"
        /// </remarks>
        public int Slipping
        {
            get
            {
                return _slipping;
            }

            // A count of packets under immediate-or-cancel execution, stored as a whole number.
            set
            {
                _slipping = value;
                OnPropertyChanged("Slipping");
            }
        }
        #endregion

        #region Описание инструмента для роботов (список бумаг ModulSolution.Config.History)
        public string NameRobots { get; set; }
        public double MinSpread { get; set; }
        public int DecimalPart { get { return Accuracy; } set { Accuracy = value; } }
        public double SizePunkt { get { return MinStep; } set { MinStep = value; } }
        public double EconomicInPunkt { get { return PointCost; } set { PointCost = value; } }
        public int MinSize { get; set; }
        public int MaxSize { get; set; }
        public int SizeStep { get; set; }
        public string Comment { get; set; }
        public int ShoulderCost { get; set; }
        public string Security { get { return Symbol; } set { Symbol = value; } }
        public string Class { get { return ClassCode; } set { ClassCode = value; } }
        #endregion

        #region Public member

        public SymbolDetailModel()
        {
        }

        protected SymbolDetailModel(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Copies every persisted setting plus DataSourceModel from the given instrument into this
        /// one. SecurityQsh, IsConvert and Progress are not copied, so this instance keeps its own
        /// values for them. Each assignment goes through the property setter, so a PropertyChanged
        /// notification is raised per field even when the value is unchanged. A null argument
        /// throws NullReferenceException on the first line.
        /// </summary>
        public void Copy(SymbolDetailModel symbol)
        {
            Accuracy = symbol.Accuracy;
            Qoutation = symbol.Qoutation;
            PointCost = symbol.PointCost;

            ClassCode = symbol.ClassCode;
            GoBuy = symbol.GoBuy;
            GoSell = symbol.GoSell;
            GoForTest = symbol.GoForTest;
            LotSize = symbol.LotSize;
            MinStep = symbol.MinStep;
            ShortName = symbol.ShortName;
            Symbol = symbol.Symbol;
            TypeInstrument = symbol.TypeInstrument;

            Comission = symbol.Comission;
            // DataSourceModel is marked XmlIgnore, yet Copy still carries it over.
            DataSourceModel = symbol.DataSourceModel;

            // The creation date, candle span and candle count describe the stored history. They
            // are copied as one group so the target reports the same range as the source.
            DateCreate = symbol.DateCreate;
            DateStartCandle = symbol.DateStartCandle;
            EndStartCandle = symbol.EndStartCandle;
            CountCandle = symbol.CountCandle;

            NamePlaceStorages = symbol.NamePlaceStorages;
            TypeFormat = symbol.TypeFormat;

            // IsPercnetsComission decides how Comission is read, as a percentage or an absolute
            // amount. Keep the two copied together so the pair stays consistent.
            IsPercnetsComission = symbol.IsPercnetsComission;
            Slipping = symbol.Slipping;
        }

        #endregion
    }
}
