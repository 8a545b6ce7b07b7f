using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiCci : AbstractIndicators, ISerializable
    {
        public IndiCci()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "CCI";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 20) { Minimum = 0, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("CCI")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
            });
        }

        /// <summary>
        /// The deviation loop reads the period bars ending at i, so it must use the same Period as
        /// the SMA.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // (типичная цена - ее SMA) / (0.015 * среднее отклонение от SMA)
            var period = GetIntParam("Period");
            var typical = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Typical);
            var sma = Ma.Calculate2(typical, period, EnumTypeMa.Sma);
            var cci = new List<double>();
            for (var i = 0; i < typical.Count; i++)
            {
                // Bars without an SMA stay NaN so the output keeps the same length and indices as
                // the prices.
                if (double.IsNaN(sma[i]))
                {
                    cci.Add(double.NaN);
                    continue;
                }
                // The loop reaches back to i - period + 1, so it relies on sma[i] being NaN until
                // that index is at least 0. Deviation is measured from the SMA at bar i, not from
                // each bar's own SMA.
                var deviation = 0.0;
                for (var j = i - period + 1; j <= i; j++)
                    deviation += Math.Abs(typical[j] - sma[i]);
                deviation /= period;
                // A flat window gives zero deviation, so 0 is written instead of dividing.
                // Example: typical 110, SMA 100, deviation 5 gives 10 / 0.075 ≈ 133.3.
                cci.Add(deviation == 0 ? 0 : (typical[i] - sma[i]) / (0.015 * deviation));
            }
            SetSeriesByIndex(0, cci);
        }

        public IndiCci(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
