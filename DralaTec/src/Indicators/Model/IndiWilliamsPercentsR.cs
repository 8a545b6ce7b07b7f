using System;
using System.Collections.Generic;
using System.Drawing;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using System.Runtime.Serialization;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор "Вильяме R"
    /// </summary>
    [Serializable]
    public class IndiWilliamsPercentsR : AbstractIndicators, ISerializable
    {
        public IndiWilliamsPercentsR()
        {
        }

        /// <summary>
        /// Метод инициализации параметров индикатора
        /// </summary>
        public override void Init()
        {
            ShortName = "%R";
            SeparateWindow = true;
            // Calculation reads this parameter by the name "Period", so renaming it here breaks
            // the lookup. The allowed range is 1..300, with a default of 14.
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 1, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("WPR")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
            });
        }

        /// <summary>
        /// вычисления индикатора
        /// </summary>
        /// <param name="seriesPrice"></param>
        /// <param name="settingIndicators"></param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // %R = (максимум за период - close) / (максимум - минимум) * -100
            var period = GetIntParam("Period");
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            var highest = Ma.Highest(ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High), period);
            var lowest = Ma.Lowest(ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low), period);
            var wpr = new List<double>();
            // The loop runs over close indices, so highest and lowest must have at least as many
            // entries as close.
            for (var i = 0; i < close.Count; i++)
                wpr.Add(highest[i] - lowest[i] == 0 ? 0 : (highest[i] - close[i]) / (highest[i] - lowest[i]) * -100);
            SetSeriesByIndex(0, wpr);
        }

        #region Serialize

        /// <summary>
        /// The serialization runtime calls this constructor when restoring the object, and the base
        /// constructor restores all state.
        /// </summary>
        public IndiWilliamsPercentsR(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion
    }
}
