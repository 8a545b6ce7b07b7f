/*
 * Defines the base for chart indicators. The XmlInclude list lets an indicator stored under this
 * base type keep its concrete type in XML, and ISerializable stores eight identifying settings. A
 * typical run calls PreInit with a pane number, which builds the name, loads the candle series
 * through RefreshSeries and then runs the overridable Init to set line styles. GetPriceSeries then
 * passes either the loaded candles or a caller's decompressed candles, with line settings, to
 * AddBufPriceSeriesAfterDecompress. Calculation and Init are virtual hooks, and the base
 * Calculation does nothing.
 */
using System;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Indicators.Model;
using DralaTec.Model.Interfaces;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace DralaTec.Indicators
{
    [Serializable]
    [XmlInclude(typeof(IndiRvi))]
    [XmlInclude(typeof(IndiPivot))]
    [XmlInclude(typeof(IndiMoneyFlowIndex))]
    [XmlInclude(typeof(IndiVwap))]
    [XmlInclude(typeof(IndiMomentum))]
    [XmlInclude(typeof(IndiIchimoku))]
    [XmlInclude(typeof(IndiAtr))]
    [XmlInclude(typeof(MovingAvarage))]
    [XmlInclude(typeof(IndiMacd))]
    [XmlInclude(typeof(IndiCci))]
    [XmlInclude(typeof(IndiWilliamsPercentsR))]
    [XmlInclude(typeof(IndiRsiQuik))]
    [XmlInclude(typeof(IndiFractalsDotted))]
    [XmlInclude(typeof(PriceChannel))]
    [XmlInclude(typeof(IndiFractals))]
    [XmlInclude(typeof(IndiParabolicSar))]
    [XmlInclude(typeof(IndiAd))]
    [XmlInclude(typeof(IndiChaikinOscillator))]
    [XmlInclude(typeof(IndiDiPlus))]
    [XmlInclude(typeof(IndiVolume))]
    [XmlInclude(typeof(IndiCumulVolume))]
    [XmlInclude(typeof(IndiOsma))]
    [XmlInclude(typeof(IndiVolBuySell))]
    [XmlInclude(typeof(IndiAc))]
    [XmlInclude(typeof(IndiTrix))]
    [XmlInclude(typeof(IndiAo))]
    [XmlInclude(typeof(IndiAdx))]
    [XmlInclude(typeof(IndiStochastic))]
    [XmlInclude(typeof(IndiBollingerBands))]
    [XmlInclude(typeof(IndiBearsPower))]
    [XmlInclude(typeof(IndiBullsPower))]
    [XmlInclude(typeof(IndiChaikinVolatility))]
    [XmlInclude(typeof(IndiEnvelopes))]
    [XmlInclude(typeof(Alligator))]
    [XmlInclude(typeof(IndiAdx2))]
    [XmlInclude(typeof(IndiAma))]
    public partial class AbstractIndicators : ISerializable
    {
        /// <summary>
        /// необходимо задать стиль индикатора. При полилинии необходимо задать стиль первой линии. 
        /// Стиль линий при полилинии задаётся по порядку
        /// Класс стиля линии позволяет определить:
        /// Значение линии, которое можно в дальнейшем использовать при расчете
        /// Цвет линии
        /// Стиль линии
        /// На какой панели (паллете) отрисовывать данный индикатор
        /// </summary>
        private bool _isCalcFromScript = true;
        private string _anchorToControl;
        private string _nameForControl;
        private string _name;
        private string _addName;
        private int _interval;
        private string _typeInterval;
        private string _symbol;
        private string _classCode;
        private int _plotPane;
        private int _sizePane;
        /// <summary>
        /// Instrument passed to the broker request in RefreshSeries; it is excluded from XML and
        /// from GetObjectData, so it has to be set again after loading.
        /// </summary>
        private IFinInfoInstrument _finInfo;
        private List<SettingLines> _lineIndicatorsQutation;
        /// <summary>
        /// Replaced as a whole by Init; it has no XmlIgnore, so XmlSerializer writes it, but
        /// GetObjectData and the copy constructor leave it out.
        /// </summary>
        private List<SettingLines> _linesIndicators;
        /// <summary>
        /// Starts true, and PreInit clears it before loading data.
        /// </summary>
        private bool _isInitialization = true;
        /// <summary>
        /// Filled only on the non-decompress path of GetPriceSeries, with a copy of the caller's
        /// settings.
        /// </summary>
        [XmlIgnore] public List<SettingLines> LineIndicatorsQutation { get => _lineIndicatorsQutation; set => _lineIndicatorsQutation = value; }

        /// <summary>
        /// признак расчёта из скрипта или индикатора
        /// </summary>
        public bool IsCalcFromScript { get => _isCalcFromScript; set => _isCalcFromScript = value; }
        /// <summary>
        /// SizePane, AddName and IsCalcFromScript are not written by GetObjectData or copied by the
        /// copy constructor, so they return to their defaults on those paths.
        /// </summary>
        public int SizePane { get => _sizePane; set => _sizePane = value; }        
        public int PlotPane { get => _plotPane; set => _plotPane = value; }        
        public string AddName { get => _addName; set => _addName = value; }
        public string Name { get => _name; set => _name = value; }
        public int Interval { get => _interval; set => _interval = value; }
        public string TypeInterval { get => _typeInterval; set => _typeInterval = value; }
        public string Symbol { get => _symbol; set => _symbol = value; }
        public string ClassCode
        {
            get => _classCode;
            set => _classCode = value;
        }
        [XmlIgnore] public IFinInfoInstrument FinInfo { get => _finInfo; set => _finInfo = value; }
        /// <summary>
        /// Set by RefreshSeries and null when the broker request returns null.
        /// </summary>
        [XmlIgnore] public CandlesSeries CandlesSourceQutation { get; set; }
        public List<SettingLines> LinesIndicators { get => _linesIndicators; set => _linesIndicators = value; }
        public string AnchorToControl { get => _anchorToControl; set => _anchorToControl = value; }
        public string NameForControl { get => _nameForControl; set => _nameForControl = value; }
        [XmlIgnore] private bool IsInitialization { get => _isInitialization; set => _isInitialization = value; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild the derived indicators
        /// listed above.
        /// </summary>
        public AbstractIndicators()
        {
        }
        /// <summary>
        /// Признак предварительной инициализации. Предварительная инициализация состоит в 
        /// установках данных по индикатору и запуске расчёта. График при этом не отображается
        /// </summary>
        public void PreInit(int plotPane)
        {
            this.PlotPane = plotPane;
            // The pane number becomes the name suffix: pane 2 gives AddName "-2", and for an
            // IndiMacd instance Name becomes "IndiMacd-2".
            this.AddName = "-" + plotPane;
            this.IsInitialization = false;
            this.Name = this.GetType().Name + AddName;
            // Series loading comes before Init; FinInfo, Interval, ClassCode and TypeInterval must
            // already be set, because the request reads them.
            RefreshSeries();
            // Init is virtual, so the derived class's line styles overwrite LinesIndicators here.
            this.Init();
        }
        /// <summary>
        /// получение серии исходных данных из QUIK
        /// </summary>
        public void RefreshSeries()
        {
            // The start point is DateTime.MinValue converted by DateToTicks, and the result
            // replaces any earlier series, even with null.
            CandlesSourceQutation = BrokerDataRequest.GetIntervalOver(FinInfo, Interval, 0, 0, ClassCode, TypeInterval, BrokerDataRequest.DateToTicks(DateTime.MinValue), true);
            // The colour is set only when both the series and its candle list exist.
            if ((CandlesSourceQutation != null) && (CandlesSourceQutation.Candles != null))
                CandlesSourceQutation.TrendColor = System.Drawing.Color.Black;
            return;
        }
        /// <summary>
        /// получение исходных данных для расчёта 
        /// </summary>
        /// <param name="seriesCandleDecompress"></param>
        /// <param name="settingIndicators"></param>
        /// <param name="isDecompress"></param>
        /// <param name="candleCount"></param>
        public void GetPriceSeries(List<CandleModel> seriesCandleDecompress, List<SettingLines> settingIndicators, bool isDecompress, int candleCount)
        {
            // The flag picks the data source: false uses the series loaded by RefreshSeries, and
            // true uses the candles the caller passes in.
            if(isDecompress==false)
            {
                // The List constructor copies the caller's list, so later changes to it do not
                // reach LineIndicatorsQutation; a null settingIndicators throws
                // ArgumentNullException here.
                LineIndicatorsQutation = new List<SettingLines>(settingIndicators);
                // This branch reads CandlesSourceQutation.Candles directly, so the calculation is
                // skipped when RefreshSeries or PreInit has loaded no series or no candle list;
                // seriesCandleDecompress is ignored here.
                if (CandlesSourceQutation?.Candles == null)
                    return;
                AddBufPriceSeriesAfterDecompress(CandlesSourceQutation.Candles, LineIndicatorsQutation,isDecompress,candleCount);
            }
            else
            {
                // The caller's candles and settings are passed on as they are, with no copy or
                // null check, and LineIndicatorsQutation keeps its earlier value.
                AddBufPriceSeriesAfterDecompress(seriesCandleDecompress, settingIndicators, isDecompress, candleCount);
            }
        }        
        /// <summary>
        /// расчёт индикатора
        /// </summary>
        /// <param name="seriesPrice"></param>
        /// <param name="settingIndicators"></param>
        public virtual void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators = null)
        {
            // Derived indicators override this, and calling the base version has no effect.
            return;
        }
        /// <summary>
        /// настройте цвета и стиля для каждой серии каждого класса
        /// </summary>
        public virtual void Init()
        {
            // The default is one solid dark-goldenrod line; indicators with more lines override
            // Init and give one entry per line, in order.
            var lineSetting = new List<SettingLines>()
            {
                new SettingLines
                {
                    ColorLine = System.Drawing.Color.DarkGoldenrod,
                    TypeLine = BelbeNor.Config.CfgBelbeNor.EnumTypeLine.SolidLine
                },
            };

            LinesIndicators = lineSetting;

            return; 
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each key written here must match the key read in the deserialization constructor, or
            // loading fails.
            info.AddValue("AnchorToControl", AnchorToControl);
                        
            info.AddValue("NameForControl", NameForControl);
            info.AddValue("Name", Name);
            info.AddValue("PlotPane", PlotPane);            
            info.AddValue("Interval", Interval);
            info.AddValue("TypeInterval", TypeInterval);
            info.AddValue("Symbol", Symbol);
            info.AddValue("ClassCode", ClassCode);
        }
        /// <summary>
        /// конструктор должен быть в каждом классе индикаторов
        /// </summary>
        /// <param name="abstr"></param>
        public AbstractIndicators(AbstractIndicators abstr)
        {
            // Copies the same eight settings as GetObjectData; line styles, FinInfo and the candle
            // series are not copied, so a copy has none until PreInit or Init runs.
            this.AnchorToControl = abstr.AnchorToControl;

            this.NameForControl = abstr.NameForControl;
            this.Name = abstr.Name;
            this.PlotPane = abstr.PlotPane;
            this.Interval = abstr.Interval;
            this.TypeInterval = abstr.TypeInterval;
            this.Symbol = abstr.Symbol;
            this.ClassCode = abstr.ClassCode;
        }
        /// <summary>
        /// конструктор для сериализации
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public AbstractIndicators(SerializationInfo info, StreamingContext context)
        {
            // SerializationInfo.GetValue throws SerializationException when a key is missing, so
            // data without these eight keys cannot be loaded.
            AnchorToControl = (string)info.GetValue("AnchorToControl", typeof(string));
            
            NameForControl = (string)info.GetValue("NameForControl", typeof(string));            
            Name = (string)info.GetValue("Name", typeof(string));            
            PlotPane = (int)info.GetValue("PlotPane", typeof(int));            
            Interval = (int)info.GetValue("Interval", typeof(int));            
            TypeInterval = (string)info.GetValue("TypeInterval", typeof(string));            
            Symbol = (string)info.GetValue("Symbol", typeof(String));            
            ClassCode = (String)info.GetValue("ClassCode", typeof(string));            
            return;
        }
    }
}
