using System;
using System.Collections.Generic;
using System.Drawing;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using System.Runtime.Serialization;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор тритка (TRIX)
    /// </summary>
    [Serializable]
    public class IndiTrix : AbstractIndicators, ISerializable
    {
        public IndiTrix()
        {
        }

        /// <summary>
        /// Метод инициализации параметров индикатора
        /// </summary>
        public override void Init()
        {
            ShortName = "TRIX";
            SeparateWindow = true;
            // Calculation looks this parameter up by the name "Period", so the two strings must
            // match. The value is limited to 1..300 and defaults to 14.
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 1, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("Trix")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Red,
                },
            });
        }

        /// <summary>
        /// Вычисления индикатора
        /// </summary>
        /// <param name="seriesPrice"></param>
        /// <param name="settingIndicators"></param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Процентное изменение тройной экспоненциальной средней цены закрытия
            var period = GetIntParam("Period");
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            // Each Ma.Calculate2 call takes the previous call's output. The close series therefore
            // passes through three times with the same period and EMA type.
            var ema3 = Ma.Calculate2(Ma.Calculate2(Ma.Calculate2(close, period, EnumTypeMa.Ema), period, EnumTypeMa.Ema), period, EnumTypeMa.Ema);
            // The first slot is NaN because bar 0 has no previous value. This keeps trix the same
            // length as ema3 and aligned bar for bar.
            var trix = new List<double> { double.NaN };
            for (var i = 1; i < ema3.Count; i++)
                trix.Add((ema3[i] - ema3[i - 1]) / ema3[i - 1] * 100);
            SetSeriesByIndex(0, trix);
        }

        #region Serialize

        /// <summary>
        /// The serialization runtime calls this constructor when restoring the object, and the base
        /// constructor restores its state.
        /// </summary>
        public IndiTrix(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        #endregion
    }
}
