using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Индикаторы, которые задают параметры списком ParamAddVar и выводят точки линий по времени
    /// свечей (IndiAdx, IndiStochastic): их параметры, линии и ряды свечей источника
    /// </summary>
    public partial class AbstractIndicators
    {
        /// <summary>
        /// Индикатор на графике цены или в отдельной панели (то же, что Separated)
        /// </summary>
        [XmlIgnore]
        public ParamIndicators.EnumIndicators Indicators
        {
            get { return Separated ? ParamIndicators.EnumIndicators.IndicatorNotOnPrice : ParamIndicators.EnumIndicators.IndicatorOnPrice; }
            set { Separated = value == ParamIndicators.EnumIndicators.IndicatorNotOnPrice; }
        }

        /// <summary>
        /// Наименьшее число свечей для расчета, идентификатор, полное (то же, что Description) и
        /// краткое (то же, что ShortName) имя индикатора
        /// </summary>
        public int MinBar { get; set; }

        public string NameGUID { get; set; }

        [XmlIgnore]
        public string NameIndicator { get => Description; set => Description = value; }

        [XmlIgnore]
        public string IndicatorShortName { get => ShortName; set => ShortName = value; }

        /// <summary>
        /// Параметры индикатора; GenerateSetting передает их в LineParam каждой линии
        /// </summary>
        [XmlIgnore]
        public ParamVarList ParamAddVar { get; } = new ParamVarList();

        protected void GenerateSetting()
        {
            foreach (var line in LinesOut)
                line.LineParam = new List<SettingLineParam>(ParamAddVar);
        }

        /// <summary>
        /// Линия индикатора и ее выходной ряд точек
        /// </summary>
        protected void SetIndicatorLine(string name, ParamIndicators.CandleElementType element, Color color, int width, CfgBelbeNor.EnumTypeLine typeLine)
        {
            var line = CreateLine(name, color, typeLine);
            line.Width = width;
            (LinesOut ?? (LinesOut = new List<SettingLines>())).Add(line);
            (Outputes ?? (Outputes = new List<OutputValues>())).Add(new OutputValues(name));
        }

        /// <summary>
        /// Имя, под которым линия index показывается в настройках
        /// </summary>
        protected void DefaultColoredIndicatorLine(int index, string name)
        {
            LinesOut[index].NameLineForControl = name;
        }

        protected void ChangeColorIndicatorLine(int index, Color color)
        {
            LinesOut[index].ColorLine = color;
            LinesOut[index].ArgbLine = color.ToArgb();
        }

        protected Color GetColorParam(string name)
        {
            return ParamAddVar.Find(p => p.NameParam == name).ColorLine;
        }

        /// <summary>
        /// Число рассчитанных точек, промежуточные значения линий, бар начала расчета и номер
        /// набора настроек
        /// </summary>
        protected int CountCalculatedElements { get; set; }

        protected List<List<double?>> IndicatorLineTmp { get; set; }

        protected int StartIndex { get; set; }

        protected int CurrentIndexSetting { get; set; }

        /// <summary>
        /// Ряды свечей источника (CandlesSourceQutation), номер 0 - последняя свеча
        /// </summary>
        internal SeriesPriceView SeriesTimeFrame => new SeriesPriceView(CandlesSourceQutation);

        protected AbstractIndicators Inst => this;

        protected List<SeriesPriceView> SeriesPrice => new List<SeriesPriceView> { SeriesTimeFrame };

        protected SeriesPriceView Series { get; set; }

        protected static double MaxValue(double first, double second)
        {
            return Math.Max(first, second);
        }

        /// <summary>
        /// Очистить выходной ряд линии index; его значения - ряд PriceSeries линии, который читают скрипты
        /// </summary>
        protected void ClearLine(int index)
        {
            LinesOut[index].PriceSeries = Outputes[index].Values;
            Outputes[index].Times.Clear();
            Outputes[index].Values.Clear();
        }

        /// <summary>
        /// Точка линии index на время свечи time
        /// </summary>
        protected void IndicatorOnChartAddPoint(double value, int index, DateTime time, Color color)
        {
            Outputes[index].Times.Add(time);
            Outputes[index].Values.Add(value);
        }

        /// <summary>
        /// Средняя значений series с номера start до последнего по методу method
        /// </summary>
        protected static double Value3(ParamIndicators.EnumMethodCalcultaion method, int start, List<double> series)
        {
            var window = series.Skip(start).ToList();
            return Ma.Average(window, window.Count, method).Last();
        }
    }

    /// <summary>
    /// Параметры индикатора с видом каждого параметра
    /// </summary>
    public class ParamVarList : List<SettingLineParam>
    {
        public void Add(ParamIndicators.LineSettingType lineSetting, SettingLineParam param)
        {
            param.LineSetting = lineSetting;
            Add(param);
        }
    }

    /// <summary>
    /// Цены и время свечей ряда, номер 0 - последняя свеча
    /// </summary>
    public class SeriesPriceView
    {
        private readonly ICandlesSeries _candles;

        public SeriesPriceView(ICandlesSeries candles)
        {
            _candles = candles;
        }

        public ReverseSeries<double> PriceOpen => new ReverseSeries<double>(_candles.Open);

        public ReverseSeries<double> PriceHigh => new ReverseSeries<double>(_candles.High);

        public ReverseSeries<double> PriceLow => new ReverseSeries<double>(_candles.Low);

        public ReverseSeries<double> PriceClose => new ReverseSeries<double>(_candles.Close);

        public ReverseSeries<double> Price => PriceClose;

        public ReverseSeries<DateTime> TimeStart => new ReverseSeries<DateTime>(_candles.DateTimeCandle);
    }

    /// <summary>
    /// Ряд в обратном порядке без копирования
    /// </summary>
    public class ReverseSeries<T>
    {
        private readonly List<T> _source;

        public ReverseSeries(List<T> source)
        {
            _source = source;
        }

        public int Count => _source.Count;

        public T this[int index] => _source[_source.Count - 1 - index];
    }
}
