/*
 * Defines an oscillator plotted as one red line in a separate window, computed from the
 * accumulation/distribution series of the candles. Init declares two integer periods, FastLen
 * defaulting to 3 and SlowLen to 10, each bounded 1..300. Calculation reads them back by those
 * names. The same ad series feeds both averages, so it is computed only once. Deserialization is
 * left to the base constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiChaikinOscillator : AbstractIndicators, ISerializable
    {
        #region Constructor

        public IndiChaikinOscillator()
        {
            SetTooltip();
        }

        #endregion
        #region Public methods

        public override void Init()
        {
            ShortName = "Chaikin";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("FastLen", IndicatorParam.ValueType.Integer, 3) { Minimum = 1, Maximum = 300, Increment = 1 },
                new IndicatorParam("SlowLen", IndicatorParam.ValueType.Integer, 10) { Minimum = 1, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("Chaikin")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Red,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Разность быстрой и медленной EMA линии накопления/распределения
            var ad = Ma.AccumulationDistribution(seriesPrice);
            // With the defaults, the 10-period EMA of ad is passed as the second argument and the
            // 3-period EMA as the first. The result lands in index 0, the only line declared in
            // Init.
            SetSeriesByIndex(0, Ma.Minus(Ma.Calculate2(ad, GetIntParam("FastLen"), EnumTypeMa.Ema), Ma.Calculate2(ad, GetIntParam("SlowLen"), EnumTypeMa.Ema)));
        }

        #endregion
        #region Constructors

        // Конструктор вызывается при восстановлении параметров (настроек) индикатора.
        // В конструктор надо включить строку :base(info.context).
        public IndiChaikinOscillator(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
