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
    /// Индикатор силы быков (Bulls Power)
    /// </summary>
    [Serializable]
    public class IndiBullsPower : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiBullsPower() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiBullsPower(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            // Defaults for the single calculation line: the maximum of the closes over 13 candles,
            // drawn as a normal red line.
            ShortName = "IndiBullsPower";
            SeparateWindow = true;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 13) { Minimum = 1, Maximum = 300, Increment = 1 },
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
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            // Bulls power as coded is the high minus the maximum close of the last Period candles.
            // For example, a high of 102 against a 13-candle maximum close of 100 gives 2. The first
            // Period - 1 candles have no value (NaN).
            SetSeriesByIndex(0, Ma.Minus(high, Ma.Highest(close, GetIntParam("Period"))));
        }
        #endregion 
    }
}
