using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiParabolicSar : AbstractIndicators, ISerializable
    {
        public IndiParabolicSar()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "SAR";
            SeparateWindow = false;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Step", IndicatorParam.ValueType.Double, 0.02) { Minimum = 0.001, Maximum = 1, Increment = 0.001 },
                new IndicatorParam("Maximum", IndicatorParam.ValueType.Double, 0.2) { Minimum = 0.001, Maximum = 1, Increment = 0.001 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("SAR")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Dots,
                    ClrLine = Color.Blue,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Параболическая система: стоп следует за экстремумом с растущим ускорением
            var step = GetParam<double>("Step");
            var maximum = GetParam<double>("Maximum");
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
            // Bar 0 gets NaN and the stop starts at bar 1, so there is one value per bar.
            var sar = new List<double> { double.NaN };
            // Fewer than two bars leave only that NaN because the direction needs bars 0 and 1.
            if (high.Count < 2)
            {
                SetSeriesByIndex(0, sar);
                return;
            }
            // Initial direction comes from the first two highs. A long start puts the stop at the
            // low of bar 0, a short start at its high.
            var isLong = high[1] >= high[0];
            var point = isLong ? low[0] : high[0];
            var extreme = isLong ? high[1] : low[1];
            var factor = step;
            for (var i = 1; i < high.Count; i++)
            {
                // Bar 1 uses the starting stop as is. From bar 2 on, the stop moves toward the
                // extreme by factor. Point 100, extreme 110, factor 0.02 give 100.2.
                if (i > 1)
                    point += factor * (extreme - point);
                // The crossing is tested against the stop already moved for this bar.
                if (isLong && low[i] < point || !isLong && high[i] > point)
                {
                    // Разворот: стоп переносится на экстремум прошлого движения
                    isLong = !isLong;
                    point = extreme;
                    extreme = isLong ? high[i] : low[i];
                    factor = step;
                }
                else if (isLong && high[i] > extreme || !isLong && low[i] < extreme)
                {
                    extreme = isLong ? high[i] : low[i];
                    // Each new extreme adds Step up to Maximum. With the defaults, 0.02 reaches
                    // the 0.2 cap after nine increases.
                    factor = Math.Min(factor + step, maximum);
                }
                sar.Add(point);
            }
            SetSeriesByIndex(0, sar);
        }

        public IndiParabolicSar(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
