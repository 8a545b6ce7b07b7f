/*
 * Holds the settings, data sets and storage-file details of one candle data source as one
 * bindable, serializable model. Most wrapped properties raise OnPropertyChanged from ViewModelBase
 * so bound views refresh, but the auto-properties and IndexDate/IndexTime raise nothing. The
 * constructor taking a root key and Storages finds the first stored source listing that key and
 * copies its data-set state, sharing its lists by reference. GetTimeFrameCandles and Decompress
 * both pick the entry of TimeFrameListTest at a position found in ListRootKeys, so those two lists
 * must be kept in the same order. XmlIgnore keeps loaded candles, test time frames and the candle
 * series out of XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;
using BelbeNor;
using BelbeNor.Models;
using TimeFrameTransformModel = BelbeNor.Models.TimeFrameTransformModel;


namespace HistoryStorage.Model
{
    /// <summary>
    /// Serializable model with change notification; the wizard, data-set and storage-file regions
    /// below add members that sit beside the file-parsing settings.
    /// </summary>
    [Serializable]
    public class DataSourceItemModel : ViewModelBase,ISerializable
    {
        private string _name;
        private string _typeCandle;
        private string _dataSource;
        private string _nameFolderWithDataAscii;
        private string _nameFolderWithData;
        private string _formatFile;
        private string _directionDate;
        private bool _timeStartCandle;
        private int _countFilesInFolder;
        private List<int> _indexDate;
        private List<int> _indexTime;
        private List<string> _nameFilesInFolderList;
        private ObservableCollection<SymbolDetailModel> _symbolDetails;
        /// <summary>
        /// Candles loaded for the source as a list of lists, kept only in memory; Dispose sets it
        /// back to null.
        /// </summary>
        private List<List<TimeFrameTransformModel.CandleModel>> _istCandleModel;

        private string _interval;
        private int _period;
        private ObservableCollection<string> _fieldFormatList;
        private string _fieldSeparator;
        private string _decimalSeparator;
        private string _dateFormat;
        private string _timeFormat;

        private int _ignoreRowStratFile;
        private int _ignoreRowEndFile;

        #region Properties

        /// <summary>
        /// Excluded from XML, so a model read back from XML has this at null until candles are
        /// loaded again.
        /// </summary>
        [XmlIgnore]
        public List<List<TimeFrameTransformModel.CandleModel>> ListCandleModel
        {
            get { return _istCandleModel; }
            set { _istCandleModel = value; }
        }

        /// <summary>
        /// Unlike most setters here, this one raises no change notification, so a view bound to
        /// IndexDate does not see a new list being assigned.
        /// </summary>
        public List<int> IndexDate
        {
            get { return _indexDate; }
            set { _indexDate = value; }
            
        }

        /// <summary>
        /// Like IndexDate, reassigning this list raises no change notification.
        /// </summary>
        public List<int> IndexTime
        {
            get { return _indexTime; }
            set { _indexTime = value; }
            
        }

        public bool TimeStartCandle
        {
            get { return _timeStartCandle; }
            set { _timeStartCandle = value; OnPropertyChanged();}

        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(); }
        }

        public string TypeCandle
        {
            get { return _typeCandle; }
            set { _typeCandle = value; OnPropertyChanged(); }
        }

        public string DirectionDate
        {
            get { return _directionDate; }
            set { _directionDate = value; OnPropertyChanged(); }
        }

        public string DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; OnPropertyChanged(); }
        }


        public string NameFolderWithDataAscii
        {
            get { return _nameFolderWithDataAscii; }
            set { _nameFolderWithDataAscii = value; OnPropertyChanged(); }
        }

        public string NameFolderWithData
        {
            get { return _nameFolderWithData; }
            set { _nameFolderWithData = value; OnPropertyChanged(); }
        }

        public string FormatFile
        {
            get { return _formatFile; }
            set { _formatFile = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Stored apart from NameFilesInFolderList; nothing in this class keeps the count equal to
        /// that list's length.
        /// </summary>
        public int CountFilesInFolder
        {
            get { return _countFilesInFolder; }
            set { _countFilesInFolder = value; OnPropertyChanged(); }
        }

        public List<string> NameFilesInFolderList
        {
            get { return _nameFilesInFolderList; }
            set { _nameFilesInFolderList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Assigning a new collection raises PropertyChanged, while adding or removing items is
        /// reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<SymbolDetailModel> SymbolDetails
        {
            get { return _symbolDetails; }
            set { _symbolDetails = value; OnPropertyChanged(); }
        }


        public string Interval
        {
            get { return _interval; }
            set { _interval = value; OnPropertyChanged(); }
        }

        public int Period
        {
            get { return _period; }
            set { _period = value; OnPropertyChanged(); }
        }

        public ObservableCollection<string> FieldFormatList
        {
            get { return _fieldFormatList; }
            set { _fieldFormatList = value; OnPropertyChanged(); }
        }

        public string FieldSeparator
        {
            get { return _fieldSeparator; }
            set { _fieldSeparator = value; OnPropertyChanged(); }
        }

        public string DecimalSeparator
        {
            get { return _decimalSeparator; }
            set { _decimalSeparator = value; OnPropertyChanged(); }
        }

        public string DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; OnPropertyChanged(); }
        }

        public string TimeFormat
        {
            get { return _timeFormat; }
            set { _timeFormat = value; OnPropertyChanged(); }
        }

        public int IgnoreRowStratFile
        {
            get { return _ignoreRowStratFile; }
            set { _ignoreRowStratFile = value; OnPropertyChanged(); }
        }

        public int IgnoreRowEndFile
        {
            get { return _ignoreRowEndFile; }
            set { _ignoreRowEndFile = value; OnPropertyChanged(); }
        }

        #endregion

        #region Wizard

        private TypeDataSourceItem _typeDataSourceItem;
        /// <summary>
        /// Starts as an empty string rather than null, as do _type and _socketColumns, so code
        /// reading them before the wizard runs gets "" instead of null.
        /// </summary>
        private string _pathDataSource = "";
        private string _pathToData;
        private string _path;
        private string _fullPath;
        private string _type = "";
        private int _sourceType;
        private List<string> _files;
        private string _socketColumns = "";
        /// <summary>
        /// Default field separator is a semicolon; with it, field indexes 0, 1 and 2 give
        /// SocketColumns "0;1;2;".
        /// </summary>
        private string _separatorFields = ";";
        private string _formatDate;
        private string _formatTime;
        private int _timeFrame;
        private EnumTypeFileFormat _typeFileFormat;
        private EnumTypeWebResource _typeOfLoadedData;
        private EnumTypeData _typeOfData;
        private EnumTypeInterval _typeInterval;

        /// <summary>
        /// Format of a candle file, found from its first line.
        /// </summary>
        public enum EnumTypeFileFormat
        {
            /// <summary>
            /// First member, value 0, so a new model reads as TypeMetaTrader4 until the format is
            /// found from the file.
            /// </summary>
            TypeMetaTrader4,
            TypeTimeStamp
        }

        /// <summary>
        /// Interval type, in the order of the interval combo box.
        /// </summary>
        public enum EnumTypeInterval
        {
            /// <summary>
            /// Members take the values 0 to 4 in combo box order, so selected index 2 casts to Day
            /// and index 4 to Month.
            /// </summary>
            Minute,
            Hour,
            Day,
            Week,
            Month
        }

        public TypeDataSourceItem TypeDataSourceItem
        {
            get { return _typeDataSourceItem; }
            set { _typeDataSourceItem = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Candle file read by the wizard.
        /// </summary>
        public string PathDataSource
        {
            get { return _pathDataSource; }
            set { _pathDataSource = value; OnPropertyChanged(); }
        }

        public string PathToData
        {
            get { return _pathToData; }
            set { _pathToData = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Folder of the data files; Files lists the files found there with the mask Type.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; OnPropertyChanged(); }
        }

        public string FullPath
        {
            get { return _fullPath; }
            set { _fullPath = value; OnPropertyChanged(); }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged(); }
        }

        public int SourceType
        {
            get { return _sourceType; }
            set { _sourceType = value; OnPropertyChanged(); }
        }

        public List<string> Files
        {
            get { return _files; }
            set { _files = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Field indexes of the file row, each followed by the first character of SeparatorFields.
        /// </summary>
        public string SocketColumns
        {
            get { return _socketColumns; }
            set { _socketColumns = value; OnPropertyChanged(); }
        }

        public string SeparatorFields
        {
            get { return _separatorFields; }
            set { _separatorFields = value; OnPropertyChanged(); }
        }

        public string FormatDate
        {
            get { return _formatDate; }
            set { _formatDate = value; OnPropertyChanged(); }
        }

        public string FormatTime
        {
            get { return _formatTime; }
            set { _formatTime = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Index of the time frame in ETimeFrame.
        /// </summary>
        public int TimeFrame
        {
            get { return _timeFrame; }
            set { _timeFrame = value; OnPropertyChanged(); }
        }

        public EnumTypeFileFormat TypeFileFormat
        {
            get { return _typeFileFormat; }
            set { _typeFileFormat = value; OnPropertyChanged(); }
        }

        public EnumTypeWebResource TypeOfLoadedData
        {
            get { return _typeOfLoadedData; }
            set { _typeOfLoadedData = value; OnPropertyChanged(); }
        }

        public EnumTypeData TypeOfData
        {
            get { return _typeOfData; }
            set { _typeOfData = value; OnPropertyChanged(); }
        }

        public EnumTypeInterval TypeInterval
        {
            get { return _typeInterval; }
            set { _typeInterval = value; OnPropertyChanged(); }
        }

        #region Наборы данных источника (корневые ключи) и конвертация

        /// <summary>
        /// Корневые ключи источника: пути его наборов данных
        /// </summary>
        public List<string> ListRootKeys { get; set; } = new List<string>();

        /// <summary>
        /// Номер выбранного набора в ListRootKeys
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Ключ нового набора
        /// </summary>
        public string New { get; set; }

        /// <summary>
        /// Части ключа таймфрейма набора
        /// </summary>
        public List<string> KeyTimeFrame { get; set; } = new List<string>();

        /// <summary>
        /// Наборы старых файлов записаны без шага цены
        /// </summary>
        public bool WithStep { get; set; } = true;

        /// <summary>
        /// Symbol and the descriptive values below are filled by the root-key constructor from the
        /// matching stored source.
        /// </summary>
        public string Symbol { get; set; }

        public string TfShortDescription { get; set; }

        public string DescriptionDataSource { get; set; }

        /// <summary>
        /// Тип свечей набора: 1 - свечи, 2 - стики, 3 - тики
        /// </summary>
        public int TypeShortDescriptionCode { get; set; }

        public int PeriodTimeFrame { get; set; }

        public double PriceStep { get; set; }

        public TimeFrameTransformModel.TimeFrameItem FilterExecutingSecurities { get; set; }

        /// <summary>
        /// Таймфреймы тестов по наборам (по номеру в ListRootKeys)
        /// </summary>
        [XmlIgnore]
        public List<TimeFrameTestItem> TimeFrameListTest { get; set; } = new List<TimeFrameTestItem>();

        /// <summary>
        /// Fallback candles: GetTimeFrameCandles returns this series when the selected set has no
        /// test entry.
        /// </summary>
        [XmlIgnore]
        public SeriesOfCandles SeriesOfCandles { get; set; }

        public string HistoryDataSetName { get; set; }

        public string FilterTypeDataSource { get; set; }

        public bool FilterCheckedRootKeys { get; set; }

        public string FilterRootKey { get; set; }

        public int PathPosition { get; set; }

        public int PositionRootKey { get; set; }

        /// <summary>
        /// Starts empty; the root-key constructor replaces it with the found source's own list.
        /// </summary>
        public List<RadioSetTypeDataSource> RadioSetTypeDataSourceList { get; set; } = new List<RadioSetTypeDataSource>();

        /// <summary>
        /// Свечи выбранного набора
        /// </summary>
        public SeriesOfCandles GetTimeFrameCandles()
        {
            // Index must not be negative, because only the upper bound is checked; an Index past
            // the end of TimeFrameListTest picks no entry.
            var test = Index < TimeFrameListTest.Count ? TimeFrameListTest[Index] : null;
            // With no entry, or a null one, the stored series is returned, or an empty new series
            // when that is null too, so this branch never returns null.
            if (test == null)
                return SeriesOfCandles ?? new SeriesOfCandles();
            // A fresh CandlesSeries is filled with the entry's candles in list order and then
            // turned into a SeriesOfCandles.
            var series = new TimeFrameTransformModel.CandlesSeries();
            test.Candles.ForEach(series.Add);
            return series.GetSeriesOfCandles();
        }

        /// <summary>
        /// Перенести свечи набора New в источник model
        /// </summary>
        public void Decompress(DataSourceItemModel model)
        {
            // IndexOf gives -1 when New is not among the root keys.
            var index = ListRootKeys.IndexOf(New);
            // Example: keys {a, b, c}, New = b and two test entries give index 1, so model
            // receives only TimeFrameListTest[1]; New = c gives index 2, which is past the end, so
            // model receives an empty list. As the receiving list holds at most one entry,
            // model.Index must be 0 for model.GetTimeFrameCandles to return it.
            model.TimeFrameListTest = index >= 0 && index < TimeFrameListTest.Count
                ? new List<TimeFrameTestItem> { TimeFrameListTest[index] }
                : new List<TimeFrameTestItem>();
            // The series is handed over whether or not a test entry was found.
            model.SeriesOfCandles = SeriesOfCandles;
        }

        #endregion

        #region Файл хранилища истории

        /// <summary>
        /// Путь к файлу хранилища (*.dump)
        /// </summary>
        public string Link { get; set; }

        public string Category { get; set; }

        public int AllRecordCount { get; set; }

        public int MaxDaysRecord { get; set; }

        public DateTime LastRecord { get; set; }

        public int DocType { get; set; }

        public bool DoWeDeleteOldRecords { get; set; }

        public int SecBetweenRecords { get; set; }

        /// <summary>
        /// Сценарий, к которому относится файл
        /// </summary>
        public BelbeNor.Models.Model.ScenariesModel Scenaries { get; set; }

        #endregion

        /// <summary>
        /// Drops the candles loaded into the model.
        /// </summary>
        public void Dispose()
        {
            // Only the candle lists are dropped; settings, root keys and test time frames stay, so
            // the model remains usable.
            ListCandleModel = null;
        }

        #endregion

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; fields keep their initial
        /// values, such as ";" for the field separator and empty lists for the root keys.
        /// </summary>
        public DataSourceItemModel()
        {
        }

        /// <summary>
        /// Источник набора rootKey: данные источника хранилища, где есть этот набор
        /// </summary>
        public DataSourceItemModel(string rootKey, Storages storages)
        {
            // When several stored sources list the same key, the first one in SourceData wins.
            var source = storages.SourceData.FirstOrDefault(s => s.ListRootKeys.Contains(rootKey));
            New = rootKey;
            // Key not found in any source: the model describes just this key and keeps defaults
            // elsewhere, with Index 0 pointing at it. rootKey must not be null here, since it is
            // split.
            if (source == null)
            {
                ListRootKeys = new List<string> { rootKey };
                // Splits the key on backslashes, so "A\B\C" gives the parts A, B and C.
                KeyTimeFrame = rootKey.Split('\\').ToList();
                return;
            }
            // ListRootKeys, TimeFrameListTest and RadioSetTypeDataSourceList are taken by
            // reference, so adding a key or test entry through this model also changes the stored
            // source.
            ListRootKeys = source.ListRootKeys;
            // Never -1 here, because the source was chosen for containing rootKey.
            Index = ListRootKeys.IndexOf(rootKey);
            KeyTimeFrame = source.KeyTimeFrame;
            WithStep = source.WithStep;
            Symbol = source.Symbol;
            Period = source.Period;
            PeriodTimeFrame = source.PeriodTimeFrame;
            PriceStep = source.PriceStep;
            TfShortDescription = source.TfShortDescription;
            DescriptionDataSource = source.DescriptionDataSource;
            TypeShortDescriptionCode = source.TypeShortDescriptionCode;
            FilterExecutingSecurities = source.FilterExecutingSecurities;
            TimeFrameListTest = source.TimeFrameListTest;
            SeriesOfCandles = source.SeriesOfCandles;
            FilterRootKey = source.FilterRootKey;
            PositionRootKey = source.PositionRootKey;
            RadioSetTypeDataSourceList = source.RadioSetTypeDataSourceList;
        }

        public DataSourceItemModel(SerializationInfo info, StreamingContext context)
        {
        }

        #region public method

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
        #endregion
    }
}
