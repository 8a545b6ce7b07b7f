using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiPivot : AbstractIndicators, ISerializable
    {
        public IndiPivot()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "Pivot";
            SeparateWindow = false;
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("Pivot")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
                new SettingLineParam("R1")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Green,
                },
                new SettingLineParam("S1")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Red,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Уровни разворота по предыдущей свече: P = (H + L + C) / 3, R1 = 2P - L, S1 = 2P - H
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            // Bar 0 has no previous candle, so all three lines start with NaN and stay aligned
            // with the prices.
            var pivot = new List<double> { double.NaN };
            var r1 = new List<double> { double.NaN };
            var s1 = new List<double> { double.NaN };
            for (var i = 1; i < close.Count; i++)
            {
                // Levels at bar i use only bar i - 1, so they do not change while bar i forms. H
                // 110, L 100, C 105 give P 105, R1 110, S1 100.
                var p = (high[i - 1] + low[i - 1] + close[i - 1]) / 3;
                pivot.Add(p);
                r1.Add(2 * p - low[i - 1]);
                s1.Add(2 * p - high[i - 1]);
            }
            // Indices 0, 1 and 2 must follow the order of the lines in Init.
            SetSeriesByIndex(0, pivot);
            SetSeriesByIndex(1, r1);
            SetSeriesByIndex(2, s1);
        }

        public IndiPivot(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
