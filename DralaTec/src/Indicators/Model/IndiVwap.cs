/*
 * Computes a volume-weighted average price over the last period candles, or over every candle so
 * far when the period is 0 or less. Calculation keeps running sums of price times volume and of
 * volume. It adds each new candle and subtracts the one that leaves the window, so each step takes
 * constant time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Class VWAP
    /// </summary>
    [Serializable]
    public class IndiVwap: AbstractIndicators
    {
        #region ConstructorMethod
        public IndiVwap() => Init();
        #endregion

        public override void Init()
        {
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineVwap", TextName = "Line VWAP",
                Line = new LineIndi {TypeLine = CfgBelbeNor.EnumTypeLine.Line, Color = Color.Red, Width = 1}
            });

            var setting = new Setting {Name = "Period", Text = "Period", TypeSetting = EnumTypeSetting.Int, IntValue = 21};
            SettingParam.Add(setting);

            setting = new Setting();
            setting.Name = "PriceSeries";
            setting.Text = "Price series";
            setting.TypeSetting = EnumTypeSetting.ListValue;
            setting.ListValue = ParamIndicators.GetPriceList();
            setting.SelectedValue = ParamIndicators.EnumPriceSeries.Close;
            SettingParam.Add(setting);
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            if (SettingLinesParam?.Find(f => f.Name == "LineVwap")?.Line == null)
                return;

            // A missing Period gives 0, which turns the result into a cumulative average from the
            // first candle.
            var period = Convert.ToInt32(SettingParam.Find(f => f.Name == "Period")?.IntValue);
            var typePriceSeries =
                (ParamIndicators.EnumPriceSeries?) SettingParam.Find(f => f.Name == "PriceSeries")?.SelectedValue;

            if (Outputes == null)
            {
                Outputes = new List<OutputValues>();
                Outputes.Add(new OutputValues("VWAP"));
            }

            // Each candle's terms are kept so that the term leaving the window can be subtracted
            // later.
            var prPrVoList = new List<double>();
            var voList = new List<double>();
            double prPrVo0 = 0, vo0 = 0;
            var outVwap = Outputes.Find(f => f.NameOutput == "VWAP");

            for (int i = 0; i < seriesPrice.Candles.Count; i++)
            {
                var av = new AverageValue(seriesPrice.Candles[i]);
                var typePrice = av.GetEnumPriceSeries((ParamIndicators.EnumPriceSeries) typePriceSeries);

                var vo = av.AvPriceSeries(ParamIndicators.EnumPriceSeries.Volume);
                var prPrVo = vo * typePrice;

                prPrVoList.Add(prPrVo);
                voList.Add(vo);
                prPrVo0 += prPrVo;
                vo0 += vo;

                // Once i reaches period, candle i - period is removed, leaving candles i - period
                // + 1 to i. With period 2 and candles (price 10, volume 100), (12, 300), (11, 0):
                // at i 1 the sums are 4600 and 400, giving 11.5; at i 2 candle 0 is dropped,
                // giving 3600 / 300 = 12.
                if (period > 0 && i >= period)
                {
                    prPrVo0 -= prPrVoList[i - period];
                    vo0 -= voList[i - period];
                }

                // When the window's volume sums to zero, the candle's own price is used instead of
                // dividing by zero.
                double vwap = vo0 == 0 ? typePrice : prPrVo0 / vo0;

                SetValuePrice(seriesPrice.Candles[i].DateTime, outVwap, vwap, i);
            }
        }

        #region SerializationMethod

        /// <summary>
        /// Специальный конструктор для десериализации
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public IndiVwap(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
