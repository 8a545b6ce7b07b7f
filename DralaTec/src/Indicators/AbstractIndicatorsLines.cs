using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BelbeNor.Models.TimeFrameTransformModel;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Как индикатор считается по рядам
    /// </summary>
    public enum EnumTypeCalculate
    {
        OneRunWithAllSeries,
        EveryCandle,
    }

    /// <summary>
    /// Линии индикатора: описание (имя, период, вид) и рассчитанные значения
    /// </summary>
    public partial class AbstractIndicators
    {
        public string ShortName { get; set; }

        public string NameParams { get; set; }

        /// <summary>
        /// Индикатор выводится в отдельной панели графика
        /// </summary>
        public bool Separated { get; set; }

        public EnumTypeCalculate TypeCalculate { get; set; }

        /// <summary>
        /// Выходные линии индикатора (те же, что LinesIndicators)
        /// </summary>
        [XmlIgnore]
        public List<SettingLines> LinesOut
        {
            get { return LinesIndicators; }
            set { LinesIndicators = value; }
        }

        public string Description { get; set; }

        [XmlIgnore]
        public bool SeparateWindow
        {
            get { return Separated; }
            set { Separated = value; }
        }

        /// <summary>
        /// Логарифмическая шкала панели индикатора
        /// </summary>
        public bool IsLog { get; set; }

        [XmlIgnore]
        public List<DescriptorParamSideGUI> ParametersSide { get; set; }

        [XmlIgnore]
        public List<IndicatorParam> Parameters { get; set; }

        /// <summary>
        /// Выходные линии индикатора по их описаниям
        /// </summary>
        public void SetLines(List<SettingLineParam> lines)
        {
            LinesOut = lines.Select(p => new SettingLines
            {
                NameLine = p.Name,
                NameLineForControl = p.Name,
                TypeLine = p.TypeLine,
                ColorLine = p.ClrLine,
                ArgbLine = p.ClrLine.ToArgb(),
                Width = p.WidthLine,
                Visible = p.isShowLine ? "true" : "false",
                TypePriceSeries = ParamIndicators.EnumPriceSeries.Close,
                MethodCalculation = ParamIndicators.EnumMethodCalcultaion.Line,
                LineParam = new List<SettingLineParam> { p },
            }).ToList();
        }

        /// <summary>
        /// Подсказка индикатора на графике - имя его класса
        /// </summary>
        protected void SetTooltip()
        {
            Description = GetType().Name;
        }

        /// <summary>
        /// Значение параметра индикатора
        /// </summary>
        protected T GetParam<T>(string name)
        {
            var value = Parameters.Find(p => p.Name == name).Value;
            return typeof(T).IsEnum ? (T)value : (T)System.Convert.ChangeType(value, typeof(T));
        }

        protected int GetIntParam(string name)
        {
            return GetParam<int>(name);
        }

        /// <summary>
        /// Исходные ряды линий по свечам: цена вида линии за candleCount свечей (все при 0);
        /// при распаковке ряд пишется в PriceSeriesDecompress, иначе в PriceSeriesSource
        /// </summary>
        void AddBufPriceSeriesAfterDecompress(List<CandleModel> candles, List<SettingLines> settingIndicators, bool isDecompress, int candleCount)
        {
            var source = candleCount > 0 ? candles.Take(candleCount).ToList() : candles;
            foreach (var line in settingIndicators)
            {
                var series = source.Select(c => GetCandlePrice(c, line.TypePriceSeries)).ToList();
                if (isDecompress)
                    line.PriceSeriesDecompress = series;
                else
                    line.PriceSeriesSource = series;
            }
        }

        static double GetCandlePrice(CandleModel candle, ParamIndicators.EnumPriceSeries type)
        {
            switch (type)
            {
                case ParamIndicators.EnumPriceSeries.Open: return candle.Open;
                case ParamIndicators.EnumPriceSeries.High: return candle.High;
                case ParamIndicators.EnumPriceSeries.Low: return candle.Low;
                case ParamIndicators.EnumPriceSeries.Median: return (candle.High + candle.Low) / 2;
                case ParamIndicators.EnumPriceSeries.Typical: return (candle.High + candle.Low + candle.Close) / 3;
                default: return candle.Close;
            }
        }

        /// <summary>
        /// Описания выходных линий, настройки и выходные ряды индикаторов с рядами Outputes
        /// </summary>
        [XmlIgnore]
        public List<SettingLineParam> SettingLinesParam { get; set; } = new List<SettingLineParam>();

        [XmlIgnore]
        public List<Setting> SettingParam { get; set; } = new List<Setting>();

        [XmlIgnore]
        public List<OutputValues> Outputes { get; set; }

        /// <summary>
        /// Записать значение выходного ряда для свечи с номером index
        /// </summary>
        protected void SetValuePrice(System.DateTime time, OutputValues output, double value, int index)
        {
            while (output.Values.Count <= index)
            {
                output.Values.Add(double.NaN);
                output.Times.Add(default(System.DateTime));
            }
            output.Values[index] = value;
            output.Times[index] = time;
        }

        /// <summary>
        /// Записать рассчитанный ряд в линию с номером index
        /// </summary>
        public void SetSeriesByIndex(int index, List<double> series)
        {
            LinesOut[index].PriceSeries = series;
        }

        /// <summary>
        /// Линия с именем name: из переданных настроек, иначе из линий индикатора
        /// </summary>
        protected SettingLines GetLine(List<SettingLines> settingIndicators, string name)
        {
            return settingIndicators?.Find(a => a.NameLine == name) ?? LinesOut?.Find(a => a.NameLine == name);
        }

        /// <summary>
        /// Период линии name (первый параметр линии)
        /// </summary>
        protected int GetPeriod(List<SettingLines> settingIndicators, string name)
        {
            return GetLine(settingIndicators, name).LineParam[0].Period;
        }

        /// <summary>
        /// Линия индикатора с одним параметром-периодом
        /// </summary>
        protected static SettingLines CreateLine(string name, System.Drawing.Color color, BelbeNor.Config.CfgBelbeNor.EnumTypeLine typeLine, params int[] periods)
        {
            return new SettingLines
            {
                NameLine = name,
                NameLineForControl = name,
                ColorLine = color,
                ArgbLine = color.ToArgb(),
                TypeLine = typeLine,
                Width = 1,
                Visible = "true",
                TypePriceSeries = ParamIndicators.EnumPriceSeries.Close,
                MethodCalculation = ParamIndicators.EnumMethodCalcultaion.Line,
                LineParam = periods.Select(p => new SettingLineParam { Name = "Period", Period = p }).ToList(),
            };
        }
    }
}
