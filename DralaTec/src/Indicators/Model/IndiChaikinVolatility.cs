using System;
using System.Collections.Generic;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор волатильности Чайкина (Chaikin Volatility)
    /// </summary>
    [Serializable]
    public class IndiChaikinVolatility : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiChaikinVolatility() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiChaikinVolatility(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            // Period 10 sets the window for the highest high and lowest low of each candle's range.
            // Period_a is a second window, 1 to 300 and 10 by default, used for the min and max
            // taken over the smoothed range.
            ShortName = "IndiChaikinVolatility";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 10) { Minimum = 1, Maximum = 300, Increment = 1 },
                new IndicatorParam("Period_a", IndicatorParam.ValueType.Integer, 10) { Minimum = 1, Maximum = 300, Increment = 1 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("main") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.NORMAL, ClrLine = Color.Red },
            });
        }

        /// <summary>
        /// Вычисление 
        /// </summary>
        /// <param name="seriesPrice"> исходные данные (свечи цены) </param>
        /// <param name="settingIndicators"> массив настроек вычисления индикатора </param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            var period = GetIntParam("Period");
            var iperiod_a = GetIntParam("Period_a");
            // The min window is one candle longer than the max window. With Period_a 10, the min
            // spans 11 candles and the max spans 10.
            int iperiod_a1 = iperiod_a + 1;
            // The EMA length is twice (Period + Period_a). With the defaults 10 and 10 this gives
            // 40.
            int lperiod = period + iperiod_a + period + iperiod_a;

            // The range of candle i is the highest high minus the lowest low over Period
            // candles. A high of 110 and a low of 100 give 10.
            var dli = Ma.Minus(Ma.Highest(ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High), period),
                Ma.Lowest(ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low), period));
            // The EMA of the ranges is the source of the min and max below.
            var average = Ma.Calculate2(dli, lperiod, EnumTypeMa.Ema);
            // The output is the spread of the smoothed range over the recent window, so it is
            // never negative.
            SetSeriesByIndex(0, Ma.Minus(Ma.Highest(average, iperiod_a), Ma.Lowest(average, iperiod_a1)));
        }
        #endregion 
    }
}
