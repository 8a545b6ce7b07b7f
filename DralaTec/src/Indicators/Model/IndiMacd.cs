using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Two outputs: index 0 is MACD as a histogram and index 1 is the signal line. The order must
    /// match Init.
    /// </summary>
    [Serializable]
    public class IndiMacd : AbstractIndicators, ISerializable
    {
        public IndiMacd()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "MACD";
            SeparateWindow = true;
            // Swapping FastLen and SlowLen flips the sign of both lines.
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("FastLen", IndicatorParam.ValueType.Integer, 12) { Minimum = 0, Maximum = 300, Increment = 1 },
                new IndicatorParam("SlowLen", IndicatorParam.ValueType.Integer, 26) { Minimum = 0, Maximum = 300, Increment = 1 },
                new IndicatorParam("SignalLen", IndicatorParam.ValueType.Integer, 9) { Minimum = 0, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("MACD")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
                    ClrLine = Color.Blue,
                },
                new SettingLineParam("Signal")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Red,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // MACD = EMA(close, FastLen) - EMA(close, SlowLen), сигнальная линия - его SMA за SignalLen
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            // Ma.Minus pairs the fast and slow EMA bar by bar. EMA 101.5 and EMA 100.0 give 1.5.
            var macd = Ma.Minus(Ma.Calculate2(close, GetIntParam("FastLen"), EnumTypeMa.Ema), Ma.Calculate2(close, GetIntParam("SlowLen"), EnumTypeMa.Ema));
            SetSeriesByIndex(0, macd);
            // The signal is a simple average over SignalLen of the MACD series itself, not of
            // prices and not an EMA.
            SetSeriesByIndex(1, Ma.Calculate2(macd, GetIntParam("SignalLen"), EnumTypeMa.Sma));
        }

        public IndiMacd(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
