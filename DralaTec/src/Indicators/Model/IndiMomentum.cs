using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiMomentum : AbstractIndicators, ISerializable
    {
        public IndiMomentum()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "Momentum";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 0, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("Momentum")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
            });
        }

        /// <summary>
        /// The result is a difference in price units, not a ratio.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Изменение цены закрытия за период
            var period = GetIntParam("Period");
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            var res = new List<double>();
            for (var i = 0; i < close.Count; i++)
                res.Add(i < period ? double.NaN : close[i] - close[i - period]);
            SetSeriesByIndex(0, res);
        }

        public IndiMomentum(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
