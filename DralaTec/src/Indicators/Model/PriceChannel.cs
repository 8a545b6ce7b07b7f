/*
 * Computes a price channel as two lines: an upper line from the highest high and a lower line from
 * the lowest low over a look-back of "Period" candles. Init declares one integer parameter,
 * "Period" (default 20, allowed 1 to 300), and two line settings. Calculation reads that parameter
 * and fills the series by position, so the order of the lines in Init decides which one each
 * series feeds.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [System.Serializable]
    public class PriceChannel : AbstractIndicators, ISerializable
    {
        #region Constructors

        public PriceChannel()
        {
        }

        public override void Init()
        {
            ShortName = "PC";
            SeparateWindow = false;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 20) { Minimum = 1, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("Up")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Green,
                },
                new SettingLineParam("Down")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Red,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Границы канала: наибольший максимум и наименьший минимум за период
            var period = GetIntParam("Period");
            // Series index 0 is the first line declared in Init, "Up". With Period 3 and highs 5,
            // 7, 6, the value is 7.
            SetSeriesByIndex(0, Ma.Highest(ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High), period));
            // Series index 1 is "Down". With Period 3 and lows 4, 2, 3, the value is 2.
            SetSeriesByIndex(1, Ma.Lowest(ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low), period));
        }

        // Serialization constructor
        public PriceChannel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
