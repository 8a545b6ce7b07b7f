using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// ATR indicator drawn in its own window with one output line, which Calculation fills at index
    /// 0.
    /// </summary>
    [Serializable]
    public class IndiAtr : AbstractIndicators, ISerializable
    {
        public IndiAtr()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "ATR";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 0, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("ATR")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
            });
        }

        /// <summary>
        /// Index 0 must stay in step with the single line declared in Init. The true range per bar
        /// is smoothed with an SMMA over Period.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Средний истинный диапазон (сглаживание Уайлдера)
            SetSeriesByIndex(0, Ma.Calculate2(Ma.TrueRange(seriesPrice), GetIntParam("Period"), EnumTypeMa.Smma));
        }

        /// <summary>
        /// Deserialization constructor required by ISerializable; it adds nothing beyond the base
        /// constructor.
        /// </summary>
        public IndiAtr(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
