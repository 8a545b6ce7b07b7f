/*
 * Defines an indicator drawn in its own window as a green histogram, built by differencing moving
 * averages of the median price series twice. Init declares three integer periods, each limited to
 * 1..300, and a single output line. Calculation reads the periods back by name and writes the
 * result into series index 0. The serialization constructor leaves restoring settings to the base
 * class.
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
    public class IndiAc : AbstractIndicators, ISerializable
    {
        #region Constructor

        public IndiAc()
        {
            SetTooltip();
        }

        #endregion
        #region Public methods

        public override void Init()
        {
            ShortName = "AC";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("FastLen", IndicatorParam.ValueType.Integer, 5) { Minimum = 1, Maximum = 300, Increment = 1 },
                new IndicatorParam("SlowLen", IndicatorParam.ValueType.Integer, 34) { Minimum = 1, Maximum = 300, Increment = 1 },
                new IndicatorParam("SignalLen", IndicatorParam.ValueType.Integer, 5) { Minimum = 1, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("AC")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
                    ClrLine = Color.Green,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // AC = AO - SMA(AO, SignalLen), AO = SMA(median, FastLen) - SMA(median, SlowLen)
            var median = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Median);
            // The names passed to GetIntParam must match those declared in Init. With the
            // defaults, ao is the 5-bar SMA of the median minus the 34-bar SMA.
            var ao = Ma.Minus(Ma.Calculate2(median, GetIntParam("FastLen"), EnumTypeMa.Sma), Ma.Calculate2(median, GetIntParam("SlowLen"), EnumTypeMa.Sma));
            // Index 0 is the only line declared in Init. The signal average of ao spans SignalLen
            // bars, 5 by default, before it is subtracted from ao.
            SetSeriesByIndex(0, Ma.Minus(ao, Ma.Calculate2(ao, GetIntParam("SignalLen"), EnumTypeMa.Sma)));
        }

        #endregion
        #region Constructors

        // Конструктор вызывается при восстановлении параметров (настроек) индикатора.
        // В конструктор надо включить строку :base(info.context).
        public IndiAc(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
