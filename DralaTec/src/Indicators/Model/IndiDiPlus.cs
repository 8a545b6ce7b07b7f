using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiDiPlus : AbstractIndicators, ISerializable
    {
        public IndiDiPlus()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "+DI";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 0, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("DiPlus")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Green,
                },
            });
        }

        /// <summary>
        /// dm and tr must come out the same length because tr is indexed by dm's count.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // +DI = 100 * сглаженное +DM / сглаженный истинный диапазон
            var period = GetIntParam("Period");
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
            // Bar 0 has no previous bar, so its +DM is 0 and dmPlus keeps the length of the
            // prices.
            var dmPlus = new List<double> { 0 };
            for (var i = 1; i < high.Count; i++)
            {
                var up = high[i] - high[i - 1];
                var down = low[i - 1] - low[i];
                // Only a positive up move larger than the down move counts. High 105 from 102 and
                // low 99 from 100 give up 3, down 1, so +DM is 3.
                dmPlus.Add(up > down && up > 0 ? up : 0);
            }
            var dm = Ma.Calculate2(dmPlus, period, EnumTypeMa.Smma);
            // Both series use the same Period and SMMA so the ratio compares like windows.
            var tr = Ma.Calculate2(Ma.TrueRange(seriesPrice), period, EnumTypeMa.Smma);
            var res = new List<double>();
            for (var i = 0; i < dm.Count; i++)
                res.Add(tr[i] == 0 ? 0 : 100 * dm[i] / tr[i]);
            SetSeriesByIndex(0, res);
        }

        public IndiDiPlus(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
