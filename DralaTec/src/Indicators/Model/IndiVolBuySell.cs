using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Two histograms: index 0 is buy volume and index 1 is sell volume.
    /// </summary>
    [Serializable]
    public class IndiVolBuySell : AbstractIndicators, ISerializable
    {
        public IndiVolBuySell()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "VolBuySell";
            SeparateWindow = true;
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("VolBuy")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
                    ClrLine = Color.Green,
                },
                new SettingLineParam("VolSell")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
                    ClrLine = Color.Red,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Объем свечей роста считается покупками, свечей падения - продажами
            var open = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Open);
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            var volume = EtsHelper.GetVolume(seriesPrice);
            var buy = new List<double>();
            var sell = new List<double>();
            // The loop runs over the volume count and indexes open and close, so all three series
            // must have the same length.
            for (var i = 0; i < volume.Count; i++)
            {
                // Close equal to open counts as buying. Each bar's volume goes wholly to one line
                // and the other line gets 0.
                buy.Add(close[i] >= open[i] ? volume[i] : 0);
                sell.Add(close[i] < open[i] ? volume[i] : 0);
            }
            SetSeriesByIndex(0, buy);
            SetSeriesByIndex(1, sell);
        }

        public IndiVolBuySell(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
