using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiRsiQuik : AbstractIndicators, ISerializable
    {
        public IndiRsiQuik()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "RSI";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 0, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("RSI")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // RSI = 100 - 100 / (1 + средний рост / среднее падение), средние сглажены по Уайлдеру
            var period = GetIntParam("Period");
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            // Bar 0 has no change, so it is NaN in both series and their lengths match close.
            var gain = new List<double> { double.NaN };
            var loss = new List<double> { double.NaN };
            for (var i = 1; i < close.Count; i++)
            {
                gain.Add(Math.Max(close[i] - close[i - 1], 0));
                loss.Add(Math.Max(close[i - 1] - close[i], 0));
            }
            // Both averages use the same Period and SMMA so their bars line up.
            var avgGain = Ma.Calculate2(gain, period, EnumTypeMa.Smma);
            var avgLoss = Ma.Calculate2(loss, period, EnumTypeMa.Smma);
            var rsi = new List<double>();
            for (var i = 0; i < close.Count; i++)
                rsi.Add(avgLoss[i] == 0 ? (double.IsNaN(avgGain[i]) ? double.NaN : 100) : 100 - 100 / (1 + avgGain[i] / avgLoss[i]));
            SetSeriesByIndex(0, rsi);
        }

        public IndiRsiQuik(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
