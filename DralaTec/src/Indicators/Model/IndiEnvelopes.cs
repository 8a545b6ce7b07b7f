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
    /// Индикатор Envelopes (Конверт)
    /// </summary>
    [Serializable]
    public class IndiEnvelopes : AbstractIndicators, ISerializable
    {
        #region Private variables
        #endregion

        #region Public variables

        #endregion


        #region Constructor
        /// <summary>
        /// Конструктор 
        /// </summary>
        public IndiEnvelopes() { }

        /// <summary>
        /// Конструктор десериализации
        /// </summary>
        public IndiEnvelopes(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region methods

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        public override void Init()
        {
            // Добавляем расчетную линию индикатора.
            // Defaults for the moving average: close price, period 10. The three envelope lines
            // are produced from this one setting.
            ShortName = "IndiEnvelopes";
            SeparateWindow = false;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 10) { Minimum = 1, Maximum = 300, Increment = 1 },
                new IndicatorParam("Method", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumMethodCalcultaion.Simple)
                {
                    ListItem = new VectorSystem<ListItemParametrsCombobox>(typeof(ParamIndicators.EnumMethodCalcultaion))
                },
                new IndicatorParam("Price", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumPriceSeries.Close)
                {
                    ListItem = new VectorSystem<ListItemParametrsCombobox>(typeof(ParamIndicators.EnumPriceSeries))
                },
                // Shift is limited to -2 to 2: the average of candle i is drawn at candle i + Shift.
                new IndicatorParam("Shift", IndicatorParam.ValueType.Integer, 0) { Minimum = -2, Maximum = 2, Increment = 1 },
                // Deviation is in percent, from 0.01 to 30 with a default of 2, and sets how far the
                // bands lie from the average.
                new IndicatorParam("Deviations", IndicatorParam.ValueType.Double, 2.0) { Minimum = 0.01, Maximum = 30, Increment = 0.01 },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("EnveTop") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.NORMAL, ClrLine = Color.Red },
                new SettingLineParam("Up") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.UP, ClrLine = Color.Red },
                new SettingLineParam("Down") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.DOWN, ClrLine = Color.Red },
            });
        }

        /// <summary>
        /// Вычисление 
        /// </summary>
        /// <param name="seriesPrice"> исходные данные (свечи цены) </param>
        /// <param name="settingIndicators"> массив настроек вычисления индикатора </param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            #region Receiving settings

            double deviations = GetParam<double>("Deviations");
            int shift = GetIntParam("Shift");
            #endregion

            var price = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, GetParam<ParamIndicators.EnumPriceSeries>("Price"));
            var average = Ma.Average(price, GetIntParam("Period"), GetParam<ParamIndicators.EnumMethodCalcultaion>("Method"));
            // установка значения МА: candle i shows the average of candle i - shift
            var ma = Ma.Shift(average, shift);
            SetSeriesByIndex(0, ma);
            // Upper band is the MA times (1 + d/100). An MA of 100 with d = 2 gives 102.
            SetSeriesByIndex(1, ma.ConvertAll(v => v * (1 + deviations / 100)));
            // Lower band is the MA times (1 - d/100). An MA of 100 with d = 2 gives 98,
            // and the bands stay symmetric in percent.
            SetSeriesByIndex(2, ma.ConvertAll(v => v * (1 - deviations / 100)));
        }
        #endregion 
    }
}
