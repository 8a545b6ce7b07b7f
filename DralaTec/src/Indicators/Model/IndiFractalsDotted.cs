using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Overlay on the price chart with two dot lines: index 0 is Up and index 1 is Down.
    /// </summary>
    [Serializable]
    public class IndiFractalsDotted : AbstractIndicators, ISerializable
    {
        public IndiFractalsDotted()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "FractalsDotted";
            SeparateWindow = false;
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("Up")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Dots,
                    ClrLine = Color.Green,
                },
                new SettingLineParam("Down")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Dots,
                    ClrLine = Color.Red,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Уровни последних подтвержденных фракталов, продленные точками до следующего фрактала
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
            var up = new List<double>();
            var down = new List<double>();
            // NaN until the first fractal is confirmed, so nothing is drawn before it.
            double lastUp = double.NaN, lastDown = double.NaN;
            for (var i = 0; i < high.Count; i++)
            {
                // Фрактал на баре i - 2 подтверждается двумя следующими барами
                var f = i - 2;
                if (f >= 2)
                {
                    // The comparisons are strict, so a neighbour with an equal high or low means
                    // no fractal.
                    if (high[f] > high[f - 1] && high[f] > high[f - 2] && high[f] > high[f + 1] && high[f] > high[f + 2])
                        lastUp = high[f];
                    if (low[f] < low[f - 1] && low[f] < low[f - 2] && low[f] < low[f + 1] && low[f] < low[f + 2])
                        lastDown = low[f];
                }
                // The last level repeats on every bar until a newer fractal replaces it. The
                // earliest level appears at bar 4, two bars after the fractal bar.
                up.Add(lastUp);
                down.Add(lastDown);
            }
            SetSeriesByIndex(0, up);
            SetSeriesByIndex(1, down);
        }

        public IndiFractalsDotted(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
