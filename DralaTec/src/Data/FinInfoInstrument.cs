/*
 * Keeps the per-instrument state: instrument and account codes, order book lists, candle series in
 * source, compressed, decompressed and step-by-step form, scanner tables, commission values and
 * glass-update times. Most members are plain properties over private fields. The TimeFrame setter
 * asks the current Candles series to rebuild its history for the new period, type and seconds
 * since its last glass update. CurStepCandle and NextStepCandle re-read TimeFrames on every read,
 * and GetNumberCandleBigFrame maps a small-frame bar to a larger-frame candle through
 * ListCandleBigFrameToSmall. ClearOnlySeries empties the series in place, and ClearSeries runs it
 * first and then drops the references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.ModelsForRobots;
using DralaTec.ScanerModel;
using BelbeNor.BaseClass;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Trading;
using BelbeNor.Models;
using BelbeNor.Models.CandleVol;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using BelbeNor;

namespace DralaTec.Data
{
    /// <summary>
    /// XmlSerializer writes the public fields and the public read/write properties that lack
    /// XmlIgnore; everything marked XmlIgnore is runtime state that loading does not restore. The
    /// setters only assign their backing fields and call nothing in ViewModelBase, so none of them
    /// raises change notification.
    /// </summary>
    public class FinInfoInstrument : ViewModelBase, IFinInfoInstrument
    {
        /// <summary>
        /// NewHigh and NewLow are runtime values only; nothing in this class reads or writes them,
        /// and XmlIgnore keeps them out of saved data.
        /// </summary>
        [XmlIgnore] public double NewHigh { get; set; }

        [XmlIgnore] public double NewLow { get; set; }


        /// <summary>
        /// Starts as an empty list, so callers can add to it right after construction; XmlIgnore
        /// keeps its entries out of the serialized instrument.
        /// </summary>
        [XmlIgnore] public List<GlassSaveModel> GlassSaveM = new List<GlassSaveModel>();

        private TimeFrameItem _timeFrame;


        /// <summary>
        /// Created with each instance. As a public field without XmlIgnore it is included by
        /// XmlSerializer when the instrument is saved.
        /// </summary>
        public GlassSettingModel GlassSetting = new GlassSettingModel();

        private IHorizonalVols _horizontalVolume;
        /// <summary>
        /// The three glass timestamps start as default(DateTime), which is DateTime.MinValue, so an
        /// instrument whose glass was never updated reports that value.
        /// </summary>
        private DateTime _lastTimeUpdateGlass = default(DateTime);
        private DateTime _sendTimeUpdateGlass = default(DateTime);
        private DateTime _answerTimeUpdateGlass = default(DateTime);
        private string _account;
        private string _clientCode;
        /// <summary>
        /// _idTimeFrame and _idIndex back LastCandleSync and LastIndexSync, while
        /// _lastUpdateCandleId and _lastUpdateIndexId back LastUpdateCandleSync and
        /// LastUpdateIndexSync; the two pairs are independent and nothing here copies one into the
        /// other.
        /// </summary>
        private int _idTimeFrame;
        private int _idIndex;
        private int _lastUpdateCandleId;
        private int _lastUpdateIndexId;
        private double _lastPriceQuotation;
        private double _goForTest;

        private string
            _seccode;

        private string _classCode;

        private int _qoutation;

        #region ISeries

        /// <summary>
        /// The TimeFrame setter reads this series to rebuild its history, and both clear methods
        /// act on it.
        /// </summary>
        private ICandlesSeries _candles;


        /// <summary>
        /// "Стакан" - список заявок на покупку
        /// </summary>
        private List<IGlassQuotation> _quotationsBuy;

        /// <summary>
        /// "Стакан" - список заявок на продажу
        /// </summary>
        private List<IGlassQuotation> _quotationsSell;


        /// <summary>
        /// "Стакан"
        /// </summary>
        private ObservableCollection<IGlassQuotation> _glassFull;


        private List<GlassQuotation> _quotationsBuyFull;
        private List<GlassQuotation> _quotationsSellFull;


        private ObservableCollection<GlassQuotation> _glassFullShort;


        private ICandlesSeries _candlesSource;
        private ICandlesSeries _candlesDecompress;


        private List<CandleModel> _candlesItemsDecompress;
        private List<CandleModel> _candlesItemsSource;


        private ICandlesSeries _candlesCompress;

        private ICandlesSeries _candlesSourceByStep;


        private List<CandleModel> _candlesItemsCompress;

        private List<CandleModel> _candlesItemsSourceByStep;
        /// <summary>
        /// Source of CurStepCandle and NextStepCandle; while it is null those getters fall back to
        /// the cached _curStepCandleValue and _nextStepCandleValue.
        /// </summary>
        private TimeFrameInstruments _timeFrames;
        private CandleModel _curStepCandleValue;
        private CandleModel _nextStepCandleValue;
        private int _curTickCompress;
        private int _curTickSource;

        private int _periodTimeFrameSource;
        private int _periodTimeFrameDecompress;

        private string _typeTimeFrameSource;
        private string _typeTimeFrameDecompress;

        private List<ScanerParamModel> _scanerParamList;
        private List<RowTableScaner> _scanerRowTable;
        private List<RowTableScaner> _scanerRowTable2;
        private List<RowTableScaner> _scanerRowTable3;
        private List<RowTableScaner> _scanerRowTable4;
        private List<RowTableScaner> _scanerRowTable5;
        private List<RowTableScaner> _scanerRowTable6;
        private List<RowTableScaner> _scanerRowTable7;
        private List<RowTableScaner> _scanerRowTable8;
        private ScanerColChartModel _scanerColChartModel1;
        private ScanerColChartModel _scanerColChartModel2;
        private ScanerColChartModel _scanerColChartModel3;
        private ScanerColChartModel _scanerColChartModel4;
        private int _indexRowForScanerTable;
        private int _indexRowForScanerTable2;
        private int _indexRowForScanerTable3;
        private int _indexRowForScanerTable4;


        private int _indexPrevRowForScanerTable1;
        private int _indexPrevRowForScanerTable2;
        private int _indexPrevRowForScanerTable3;
        private int _indexPrevRowForScanerTable4;
        private bool _isSelected;


        public List<CandleModel> _allTrades;


        private DateTime timeStartData;
        private DateTime timeEndData;


        private int _count;
        private DateTime _lasDateTime;
        private int _countCompress;
        private DateTime _lasDateTimeCompress;

        /// <summary>
        /// Indexed by small-frame bar number; each element is the larger-frame candle number that
        /// GetNumberCandleBigFrame reads and shifts.
        /// </summary>
        private List<int> _istCandleBigFrameToSmall;
        private ISecurity _security;
        private IQuik _quik;
        private int _slippage;
        private double _comissOnContractLot;
        private int _accuracyComissOnContractLot;
        private bool _isPersentComiission;
        private string _addComission;


        #endregion

        #region Xml Serializbale

        /// <summary>
        ///     Смотрит есть ли 2-ой тайм-фрейм
        /// </summary>
        [XmlIgnore]
        public bool IsSecondTimeFrame { get; set; } = true;

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs to create instances; TimeFrame stays
        /// null, so no history refresh runs.
        /// </summary>
        public FinInfoInstrument()
        {
        }

        /// <summary>
        /// Финансовая информация по таймфрейму инструмента
        /// </summary>
        public FinInfoInstrument(TimeFrameItem timeFrame)
        {
            // Goes through the TimeFrame setter, but Candles is still null in a new instance, so
            // only the field is stored and the refresh is skipped.
            TimeFrame = timeFrame;
        }

        /// <summary>
        /// Свечи для записи в файл истории
        /// </summary>
        [XmlIgnore]
        public BelbeNor.Models.SeriesOfCandles SeriesOfCandles { get; set; }

        /// <summary>
        ///     Установка времени фрейма
        /// </summary>
        [XmlIgnore]
        public TimeFrameItem TimeFrame
        {
            get { return _timeFrame; }
            set
            {
                // Stored before the try block, so the new time frame stays in place even if the
                // history refresh below throws.
                _timeFrame = value;
                try
                {
                    // Candles is read once here and this local is what the refresh call below
                    // uses.
                    ICandlesSeries istoricalCandles = Candles;

                    double countValue = 0;
                    if (value != null)
                    {
                        if (Candles != null)
                        {
                            // Seconds since the series last recorded a glass update. Example: a
                            // last update 90.7 seconds ago gives 90.7 here, and the int cast below
                            // passes 90.
                            var tempCount = (DateTime.Now - Candles.LastUpdateGlassTimeLocal).TotalSeconds;
                            // A negative difference, a last update stamped later than the local
                            // clock, leaves countValue at 0, so the refresh never receives a
                            // negative count.
                            if (tempCount >= 0)
                            {
                                countValue = tempCount;
                            }
                        }
                        else
                        {
                            // A time frame is given but no Candles exist yet, as in a new
                            // instance; countValue stays 0 and the refresh below is skipped.
                            Debug.WriteLine("", "null");
                        }
                    }


                    // Both a series and a non-null time frame are required; assigning null, as
                    // ClearSeries does, only stores null.
                    if (istoricalCandles != null && value != null)
                    {
                        // The cast drops the fractional seconds, truncating toward zero.
                        istoricalCandles.UpdateIstoricalCandles(value.Period, value.Type, (int) (countValue));
                    }
                }
                catch (Exception e)
                {
                    // Any exception from reading Candles or from the refresh is written to the
                    // debug output and swallowed, so setting TimeFrame never throws to the caller.
                    Debug.WriteLine("Ошибка при установки TimeFrame" + e);
                }
            }
        }

        /// <summary>
        ///     Горизональные объемы свечи (для гистограммного объема)
        /// </summary>
        [XmlIgnore]
        public IHorizonalVols HorizontalVolume
        {
            get { return _horizontalVolume; }
            set { _horizontalVolume = value; }
        }

        #endregion

        #region NotSerializable

        /// <summary>
        ///     Последнее обновление стакана
        /// </summary>
        public DateTime LastTimeUpdateGlassUtc
        {
            get { return _lastTimeUpdateGlass; }
            set { _lastTimeUpdateGlass = value; }
        }


        /// <summary>
        ///     Последнее ВРЕМЯ ОТПРАВКИ на обновления стакана (с учетом локального времени)
        /// </summary>
        public DateTime SendTimeUpdateGlassLocal
        {
            get { return _sendTimeUpdateGlass; }
            set { _sendTimeUpdateGlass = value; }
        }


        /// <summary>
        ///     Последнее ВРЕМЯ ОБНОВЛЕНИЯ стакана (с учетом локального времени)
        /// </summary>
        public DateTime AnswerTimeUpdateGlassLocal
        {
            get { return _answerTimeUpdateGlass; }
            set { _answerTimeUpdateGlass = value; }
        }

        public string Account
        {
            get { return _account; }
            set
            {
                // Null is ignored, so once set the account can be changed but not cleared to null;
                // empty strings are still stored.
                if (value != null) _account = value;
            }
        }

        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                // Same rule as Account: assigning null keeps the previous client code.
                if (value != null) _clientCode = value;
            }
        }

        /// <summary>
        ///     Последняя свеча, по которой был обновлен стакан (синхронизирует значение от IStorageInstrument)
        /// </summary>
        public int LastCandleSync
        {
            get { return _idTimeFrame; }
            set { _idTimeFrame = value; }
        }

        /// <summary>
        ///     Последний индекс свечи, которая обновлялась (синхронизирует значение от IStorageInstrument)
        /// </summary>
        public int LastIndexSync
        {
            get { return _idIndex; }
            set { _idIndex = value; }
        }

        /// <summary>
        ///     Последняя свеча, по которой был обновлен стакан
        /// </summary>
        public int LastUpdateCandleSync
        {
            get { return _lastUpdateCandleId; }
            set { _lastUpdateCandleId = value; }
        }

        /// <summary>
        ///     Последний индекс свечи, которая обновлялась
        /// </summary>
        public int LastUpdateIndexSync
        {
            get { return _lastUpdateIndexId; }
            set { _lastUpdateIndexId = value; }
        }

        /// <summary>
        ///     Последняя цена, которая была или пришла
        /// </summary>
        public double LastPriceQoutation
        {
            get { return _lastPriceQuotation; }
            set { _lastPriceQuotation = value; }
        }

        public double GoForTest
        {
            get { return _goForTest; }
            set { _goForTest = value; }
        }

        #endregion

        #region ISerie

        [XmlIgnore]
        public TimeFrameInstruments TimeFrames
        {
            get { return _timeFrames; }
            set { _timeFrames = value; }
        }


        /// <summary>
        /// Reading this with TimeFrames null throws inside the try; the catch writes to the debug
        /// output and the previously cached candle is returned.
        /// </summary>
        [XmlIgnore]
        private CandleModel _curStepCandle
        {
            get
            {
                try
                {
                    _curStepCandleValue = TimeFrames.CurStepCandle;
                }
                catch
                {
                    Debug.WriteLine("ERRPR");
                }

                return _curStepCandleValue;
            }


            set { _curStepCandleValue = value; }
        }


        [XmlIgnore]
        public CandleModel CurStepCandle
        {
            // Every read refreshes the cache from TimeFrames. Without TimeFrames (a new or cleared
            // instrument) the cached candle is returned, as the private _curStepCandle does.
            get
            {
                if (TimeFrames != null)
                    _curStepCandleValue = TimeFrames.CurStepCandle;
                return _curStepCandleValue;
            }
            // This writes only the cached field. The next read with TimeFrames set overwrites it
            // with TimeFrames.CurStepCandle, so the assigned value is visible only until then.
            set { _curStepCandleValue = value; }
        }

        [XmlIgnore]
        private CandleModel _nextStepCandle
        {
            get
            {
                // TimeFrames must be set before this is read, since it is dereferenced here
                // without the null check that NextStepCandle has.
                _nextStepCandleValue = TimeFrames.NextStepCandle;
                return _nextStepCandleValue;
            }
            set { _nextStepCandleValue = value; }
        }

        [XmlIgnore]
        public CandleModel NextStepCandle
        {
            // Every read refreshes the cache from TimeFrames; without TimeFrames (a new or cleared
            // instrument) the cache is returned. A value set through the setter lasts only until
            // the next read with TimeFrames set.
            get
            {
                if (TimeFrames != null)
                    _nextStepCandleValue = TimeFrames.NextStepCandle;
                return _nextStepCandleValue;
            }
            set { _nextStepCandleValue = value; }
        }

        /// <summary>
        ///     Сжатый тик
        /// </summary>
        public int CurTickCompress
        {
            get { return _curTickCompress; }
            set { _curTickCompress = value; }
        }

        /// <summary>
        ///     Исходный тик
        /// </summary>
        public int CurTickSource
        {
            get { return _curTickSource; }
            set { _curTickSource = value; }
        }

        /// <summary>
        /// Row indexes for scanner tables 1 to 4 are plain stored values and, lacking XmlIgnore,
        /// are saved with the instrument.
        /// </summary>
        public int IndexRowForScanerTable1
        {
            get { return _indexRowForScanerTable; }
            set { _indexRowForScanerTable = value; }
        }

        public int IndexRowForScanerTable2
        {
            get { return _indexRowForScanerTable2; }
            set { _indexRowForScanerTable2 = value; }
        }

        public int IndexRowForScanerTable3
        {
            get { return _indexRowForScanerTable3; }
            set { _indexRowForScanerTable3 = value; }
        }

        public int IndexRowForScanerTable4
        {
            get { return _indexRowForScanerTable4; }
            set { _indexRowForScanerTable4 = value; }
        }


        /// <summary>
        /// Previous-row counterparts of IndexRowForScanerTable1 to 4; they are stored separately
        /// and never derived from the current indexes in this class.
        /// </summary>
        public int IndexPrevRowForScanerTable1
        {
            get { return _indexPrevRowForScanerTable1; }
            set { _indexPrevRowForScanerTable1 = value; }
        }

        public int IndexPrevRowForScanerTable2
        {
            get { return _indexPrevRowForScanerTable2; }
            set { _indexPrevRowForScanerTable2 = value; }
        }

        public int IndexPrevRowForScanerTable3
        {
            get { return _indexPrevRowForScanerTable3; }
            set { _indexPrevRowForScanerTable3 = value; }
        }

        public int IndexPrevRowForScanerTable4
        {
            get { return _indexPrevRowForScanerTable4; }
            set { _indexPrevRowForScanerTable4 = value; }
        }


        /// <summary>
        /// The lower-case member name is also the XML element name XmlSerializer uses by default,
        /// so renaming it changes the saved format.
        /// </summary>
        public bool isSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public DateTime TimeStartData
        {
            get { return timeStartData; }
            set { timeStartData = value; }
        }

        public DateTime TimeEndData
        {
            get { return timeEndData; }
            set { timeEndData = value; }
        }

        /// <summary>
        /// CountAdd with LasDateTimeCountAdd and CountAddCompress with LasDateTimeCountAddCompress
        /// are stored pairs; this class never increments the counts or updates the times itself.
        /// </summary>
        public int CountAdd
        {
            get { return _count; }
            set { _count = value; }
        }

        public DateTime LasDateTimeCountAdd
        {
            get { return _lasDateTime; }
            set { _lasDateTime = value; }
        }

        public int CountAddCompress
        {
            get { return _countCompress; }
            set { _countCompress = value; }
        }

        public DateTime LasDateTimeCountAddCompress
        {
            get { return _lasDateTimeCompress; }
            set { _lasDateTimeCompress = value; }
        }

        /// <summary>
        ///     Список свечек исходных (многие свечи компрессные входят в подмножество сжатых свечей)
        /// </summary>
        [XmlIgnore]
        public List<CandleModel> AllTrades
        {
            // Returns the public field _allTrades, so code that writes the field directly and code
            // using this property share one list.
            get { return _allTrades; }
            set { _allTrades = value; }
        }

        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList
        {
            get { return _scanerParamList; }
            set { _scanerParamList = value; }
        }


        /// <summary>
        ///     Сканер для информационной таблицы тип М
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> ScanerRowTable
        {
            get { return _scanerRowTable; }
            set { _scanerRowTable = value; }
        }

        /// <summary>
        ///     Сканер для информационной таблицы тип B
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> ScanerRowTable2
        {
            get { return _scanerRowTable2; }
            set { _scanerRowTable2 = value; }
        }

        /// <summary>
        ///     Сканер для информационной таблицы тип C
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> ScanerRowTable3
        {
            get { return _scanerRowTable3; }
            set { _scanerRowTable3 = value; }
        }


        /// <summary>
        ///     Сканер для информационной таблицы тип D
        /// </summary>
        [XmlIgnore]
        public string Mfc { get { return ClassCode; } }
        /// <summary>
        /// Sec returns Seccode, so it is upper-cased or null, and Mfc above returns ClassCode; with
        /// only getters, neither is written by XmlSerializer.
        /// </summary>
        public string Sec { get { return Seccode; } }
        [XmlIgnore]
        public string StratMFC { get; set; }
        [XmlIgnore]
        public int Tf { get; set; }
        [XmlIgnore]
        public ICandlesSeries CollectionCandles { get; set; }
        /// <summary>
        /// TableScanerRow to TableScanerRow4 return the same list objects as ScanerRowTable to
        /// ScanerRowTable4, so edits through either name are shared, and assigning a new list to
        /// the backing property changes what the alias returns.
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> TableScanerRow { get { return ScanerRowTable; } }
        [XmlIgnore]
        public List<RowTableScaner> TableScanerRow2 { get { return ScanerRowTable2; } }
        [XmlIgnore]
        public List<RowTableScaner> TableScanerRow3 { get { return ScanerRowTable3; } }
        [XmlIgnore]
        public List<RowTableScaner> TableScanerRow4 { get { return ScanerRowTable4; } }

        /// <summary>
        /// No XmlIgnore applies here, because the attribute on the line above belongs to
        /// TableScanerRow4; XmlSerializer therefore includes this list.
        /// </summary>
        public List<RowTableScaner> ScanerRowTable4
        {
            get { return _scanerRowTable4; }
            set { _scanerRowTable4 = value; }
        }


        /// <summary>
        ///     Сканер для информационной таблицы тип d
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> ScanerRowTable5
        {
            get { return _scanerRowTable5; }
            set { _scanerRowTable5 = value; }
        }

        /// <summary>
        ///     Сканер для информационной таблицы тип E
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> ScanerRowTable6
        {
            get { return _scanerRowTable6; }
            set { _scanerRowTable6 = value; }
        }

        /// <summary>
        ///     Сканер для информационной таблицы тип F
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> ScanerRowTable7
        {
            get { return _scanerRowTable7; }
            set { _scanerRowTable7 = value; }
        }

        /// <summary>
        ///     Сканер для информационной таблицы тип G
        /// </summary>
        [XmlIgnore]
        public List<RowTableScaner> ScanerRowTable8
        {
            get { return _scanerRowTable8; }
            set { _scanerRowTable8 = value; }
        }

        /// <summary>
        /// Filled by other code; GetNumberCandleBigFrame returns -1 while it is null or too short
        /// for the requested bar. ClearOnlySeries empties it in place, and ClearSeries then sets it
        /// to null.
        /// </summary>
        [XmlIgnore]
        public List<int> ListCandleBigFrameToSmall
        {
            get { return _istCandleBigFrameToSmall; }
            set { _istCandleBigFrameToSmall = value; }
        }

        /// <summary>
        ///     Список сжатых для тиков свечек
        /// </summary>
        [XmlIgnore]
        public ICandlesSeries CandlesCompress
        {
            get { return _candlesCompress; }
            set { _candlesCompress = value; }
        }

        [XmlIgnore]
        public ICandlesSeries CandlesSourceByStep
        {
            get { return _candlesSourceByStep; }
            set { _candlesSourceByStep = value; }
        }

        [XmlIgnore]
        public List<CandleModel> CandlesItemsCompress
        {
            get { return _candlesItemsCompress; }
            set { _candlesItemsCompress = value; }
        }

        [XmlIgnore]
        public List<CandleModel> CandlesItemsSourceByStep
        {
            get { return _candlesItemsSourceByStep; }
            set { _candlesItemsSourceByStep = value; }
        }

        [XmlIgnore]
        public ISecurity Security
        {
            get { return _security; }
            set { _security = value; }
        }

        #region    Comission

        /// <summary>
        ///     Параметры Quik-терминала для данного инструмента
        /// </summary>
        [XmlIgnore]
        public IQuik QuikParam
        {
            get { return _quik; }
            set { _quik = value; }
        }

        /// <summary>
        ///     Проскальзывание обязательное тоже должно быть целочисленным
        /// </summary>
        [XmlIgnore]
        public int Slippage
        {
            get { return _slippage; }
            set { _slippage = value; }
        }

        /// <summary>
        /// These commission values are plain runtime fields; the Comission object further down is
        /// separate, and no code in this class derives one from the other.
        /// </summary>
        [XmlIgnore]
        public double ComissOnContractLot
        {
            get { return _comissOnContractLot; }
            set { _comissOnContractLot = value; }
        }


        [XmlIgnore]
        public int AccuracyComissOnContractLot
        {
            get { return _accuracyComissOnContractLot; }
            set { _accuracyComissOnContractLot = value; }
        }


        [XmlIgnore]
        public bool IsPercentComis
        {
            get { return _isPersentComiission; }
            set { _isPersentComiission = value; }
        }

        [XmlIgnore]
        public string AddComission
        {
            get { return _addComission; }
            set { _addComission = value; }
        }

        #endregion

        public int Qoutation
        {
            get { return _qoutation; }
            set { _qoutation = value; }
        }

        /// <summary>
        /// Period and type of the source and decompressed frames are only stored; the TimeFrame
        /// setter does not read them and takes period and type from the TimeFrameItem instead.
        /// </summary>
        public int PeriodTimeFrameSource
        {
            get { return _periodTimeFrameSource; }
            set { _periodTimeFrameSource = value; }
        }

        public int PeriodTimeFrameDecompress
        {
            get { return _periodTimeFrameDecompress; }
            set { _periodTimeFrameDecompress = value; }
        }

        public string TypeTimeFrameSource
        {
            get { return _typeTimeFrameSource; }
            set { _typeTimeFrameSource = value; }
        }

        public string TypeTimeFrameDecompress
        {
            get { return _typeTimeFrameDecompress; }
            set { _typeTimeFrameDecompress = value; }
        }

        /// <summary>
        ///     Таблица покупки
        /// </summary>
        [XmlIgnore]
        public List<IGlassQuotation> QuotationsBuy
        {
            get { return _quotationsBuy; }
            set { _quotationsBuy = value; }
        }

        /// <summary>
        ///     Таблица продажи
        /// </summary>
        [XmlIgnore]
        public List<IGlassQuotation> QuotationsSell
        {
            get { return _quotationsSell; }
            set { _quotationsSell = value; }
        }

        /// <summary>
        ///     Полный список стакана
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<IGlassQuotation> GlassFull
        {
            // ObservableCollection raises CollectionChanged for edits made to this same instance,
            // so a bound view follows them; assigning a new collection through this setter raises
            // no notification.
            get { return _glassFull; }
            set { _glassFull = value; }
        }

        /// <summary>
        ///     для теста
        /// </summary>
        public ObservableCollection<GlassQuotation> GlassFullShort
        {
            // GlassFullShort, QuotationsBuyFull and QuotationsSellFull carry no XmlIgnore, so
            // their GlassQuotation entries are written with the instrument.
            get { return _glassFullShort; }
            set { _glassFullShort = value; }
        }

        /// <summary>
        ///     для теста
        /// </summary>
        public List<GlassQuotation> QuotationsBuyFull
        {
            get { return _quotationsBuyFull; }
            set { _quotationsBuyFull = value; }
        }

        /// <summary>
        ///     для теста
        /// </summary>
        public List<GlassQuotation> QuotationsSellFull
        {
            get { return _quotationsSellFull; }
            set { _quotationsSellFull = value; }
        }

        /// <summary>
        ///     Текущие свечи и расчетные свечи (не сжатые!)
        /// </summary>
        [XmlIgnore]
        public List<CandleModel> CandlesItemsSource
        {
            get { return _candlesItemsSource; }
            set { _candlesItemsSource = value; }
        }

        /// <summary>
        ///     Список декомпрессных свечек
        /// </summary>
        [XmlIgnore]
        public List<CandleModel> CandlesItemsDecompress
        {
            get { return _candlesItemsDecompress; }
            set { _candlesItemsDecompress = value; }
        }

        /// <summary>
        ///     Интерфейс компрессных свечек
        /// </summary>
        [XmlIgnore]
        public ICandlesSeries Candles
        {
            get { return _candles; }
            set { _candles = value; }
        }

        /// <summary>
        ///     Интерфейс текущих свечей
        /// </summary>
        [XmlIgnore]
        public ICandlesSeries CandlesSource
        {
            get { return _candlesSource; }
            set { _candlesSource = value; }
        }


        /// <summary>
        ///     Интерфейс декомпрессных свечек
        /// </summary>
        [XmlIgnore]
        public ICandlesSeries CandlesDecompress
        {
            get { return _candlesDecompress; }
            set { _candlesDecompress = value; }
        }

        /// <summary>
        ///     Код инструмента
        /// </summary>
        public string Seccode
        {
            // The getter upper-cases again and returns null while no code has been set, so callers
            // must handle null.
            get { return _seccode?.ToUpper(); }
            set
            {
                // Null is ignored and any other value is stored upper-cased with the current
                // culture, e.g. "sber" becomes "SBER"; the setter also runs during XML load, so
                // loaded codes are upper-case too.
                if (value != null) _seccode = value.ToUpper();
            }
        }

        /// <summary>
        ///     Код площадки
        /// </summary>
        public string ClassCode
        {
            get { return _classCode; }
            set
            {
                // Null is ignored but, unlike Seccode, the class code keeps its case as given.
                if (value != null) _classCode = value;
            }
        }

        public string TypeInstrument { get; set; } = "";

        public ScanerColChartModel ScanerColChartModel1
        {
            // ScanerColChartModel1 to 4 have no XmlIgnore and are written with the instrument.
            get { return _scanerColChartModel1; }
            set { _scanerColChartModel1 = value; }
        }

        public ScanerColChartModel ScanerColChartModel2
        {
            get { return _scanerColChartModel2; }
            set { _scanerColChartModel2 = value; }
        }

        public ScanerColChartModel ScanerColChartModel3
        {
            get { return _scanerColChartModel3; }
            set { _scanerColChartModel3 = value; }
        }

        public ScanerColChartModel ScanerColChartModel4
        {
            get { return _scanerColChartModel4; }
            set { _scanerColChartModel4 = value; }
        }

        #endregion

        /// <summary>
        /// Соответствие дней и свечей большего таймфрейма при пошаговом тесте (StepTestingLogic)
        /// </summary>
        [XmlIgnore]
        public System.Collections.Concurrent.ConcurrentDictionary<DateTime, Logic.BigIndex> BigFrameTest { get; set; }

        /// <summary>
        /// Returns -1 when the map is missing or bar lies outside it, and otherwise a value of 0 or
        /// more, so -1 means no mapping while 0 may be a shift clamped at the first candle.
        /// Example: map[5] = 2 gives 1 for shift 1 and 0 for shift 3, since 2 - 3 = -1 is clamped;
        /// a negative shift moves forward, giving 4 for shift -2.
        /// </summary>
        public int GetNumberCandleBigFrame(int bar, int shift)
        {
            int number = -1;
            // Номер свечи большего таймфрейма, в которую вошла свеча bar, сдвинутый на shift свечей назад
            if (ListCandleBigFrameToSmall != null && bar >= 0 && bar < ListCandleBigFrameToSmall.Count)
                number = Math.Max(ListCandleBigFrameToSmall[bar] - shift, 0);

            return number;
        }


        /// <summary>
        /// Номер сжатой свечи (CandlesCompress), в которую вошла свеча bar, сдвинутый на shift свечей назад
        /// </summary>
        public int GetNumberCandleBigFrameCompress(int bar, int shift)
        {
            int number = -1;
            // Uses the same ListCandleBigFrameToSmall map, so results, including -1 for a missing
            // map or out-of-range bar, are identical to GetNumberCandleBigFrame.
            number = GetNumberCandleBigFrame(bar, shift);

            return number;
        }

        /// <summary>
        /// Full reset: containers are first emptied in place through ClearOnlySeries, so any other
        /// holder of the same list or series sees it empty, and only then are this instance's
        /// references released.
        /// </summary>
        public void ClearSeries()
        {
            ClearOnlySeries();
            Candles = null;
            Candles?.Dispose();
            CandlesSource = null;
            CandlesSourceByStep?.Dispose();
            CandlesCompress = null;
            // Goes through the TimeFrame setter; with null it only stores null and requests no
            // history refresh.
            TimeFrame = null;
            AllTrades = null;
            ListCandleBigFrameToSmall = null;
            CandlesItemsSourceByStep = null;
            CandlesItemsDecompress = null;
            CandlesItemsDecompress = null;
            CandlesSourceByStep?.Dispose();
            TimeFrames?.ClearCandleSeries();
            TimeFrames = null;
        }


        /// <summary>
        /// Private auto-property created with a ComissionSettingModel, so Comission returns an
        /// object from construction until a caller assigns another one or null; XmlIgnore on
        /// Comission keeps it out of saved data.
        /// </summary>
        private IComissionSettingModel _comission { get; set; } = new ComissionSettingModel();

        [XmlIgnore]
        public IComissionSettingModel Comission
        {
            get { return _comission; }
            set { _comission = value; }
        }

        public void SetComissionOnConatract(BaseRobotModel brm, MainSettingsModel mainSettings)
        {
        }

        /// <summary>
        /// Empties each candle container in place and keeps the objects, so the same instances can
        /// be refilled; every call is null-conditional, so members never assigned are skipped.
        /// BigFrameTest, Security, QuikParam, the scanner tables and the glass lists are not
        /// touched.
        /// </summary>
        public void ClearOnlySeries()
        {
            Candles?.Clear();
            // Clear and ClearIstoricalCandles are separate calls on the series, so its historical
            // candles are cleared as well as the current ones.
            Candles?.ClearIstoricalCandles();
            CandlesSource?.Clear();
            CandlesSourceByStep?.Clear();
            CandlesCompress?.Clear();
            CandlesItemsSource?.Clear();
            AllTrades?.Clear();
            ListCandleBigFrameToSmall?.Clear();
            CandlesItemsSourceByStep?.Clear();
            CandlesItemsDecompress?.Clear();
            CandlesItemsDecompress?.Clear();
            CandlesSourceByStep?.Clear();
            // Asks TimeFrames to clear its candle series while the TimeFrames object itself stays
            // assigned, so CurStepCandle and NextStepCandle still read from it afterwards.
            TimeFrames?.ClearCandleSeries();
        }
    }
}
