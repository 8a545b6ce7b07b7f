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
    /// Индикатор силы медведей (Bears Power)
    /// </summary>
    [Serializable]
    public class IndiBearsPower : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiBearsPower() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiBearsPower(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            // Defaults for the single calculation line: the minimum of the closes over 13 candles,
            // drawn as a normal red line.
            ShortName = "IndiBearsPower";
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
            // Bears power as coded is the close minus the minimum close of the last Period candles,
            // so it is zero or positive. For example, a close of 105 against a 13-candle minimum of
            // 100 gives 5. The first Period - 1 candles have no value (NaN).
            SetSeriesByIndex(0, Ma.Minus(close, Ma.Lowest(close, GetIntParam("Period"))));
        }
        #endregion 
    }
}
