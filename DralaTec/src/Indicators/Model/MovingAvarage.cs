using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;


namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор простой скользящей средней
    /// </summary>
    [Serializable]
    public class MovingAvarage : AbstractIndicators, ISerializable
    {
        public MovingAvarage()
        {
        }

        /// <summary>
        /// Метод инициализации параметров индикатора
        /// </summary>
        public override void Init()
        {
            ShortName = "MA";
            // False here, unlike TRIX and %R, which set it to true.
            SeparateWindow = false;
            Parameters = new List<IndicatorParam>
            {
                new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 1, Maximum = 300, Increment = 1 },
                new IndicatorParam("Method", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumMethodCalcultaion.Simple)
                {
                    ListItem = new VectorSystem<ListItemParametrsCombobox>(typeof(ParamIndicators.EnumMethodCalcultaion))
                },
                new IndicatorParam("Price", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumPriceSeries.Close)
                {
                    ListItem = new VectorSystem<ListItemParametrsCombobox>(typeof(ParamIndicators.EnumPriceSeries))
                },
            };
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("MA")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
            });
        }

        /// <summary>
        /// вычисления индикатора
        /// </summary>
        /// <param name="seriesPrice"></param>
        /// <param name="settingIndicators"></param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // The strings "Price", "Period" and "Method" must match the names declared in Init
            // exactly, or the lookups will not find these parameters.
            var price = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, GetParam<ParamIndicators.EnumPriceSeries>("Price"));
            // Changing the period, method or source only changes what Ma.Average receives. The
            // output always goes to line index 0.
            SetSeriesByIndex(0, Ma.Average(price, GetIntParam("Period"), GetParam<ParamIndicators.EnumMethodCalcultaion>("Method")));
        }

        #region Serialize

        /// <summary>
        /// The serialization runtime calls this constructor when restoring the object, and the base
        /// constructor restores its state.
        /// </summary>
        public MovingAvarage(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        #endregion
    }
}
