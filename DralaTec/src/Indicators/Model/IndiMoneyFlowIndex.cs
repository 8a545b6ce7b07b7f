/*
 * Computes a Money Flow Index over a sliding window of candles, together with two constant guide
 * series at 80 and 20. Init registers three lines, a period of 21 and the price series.
 * Calculation derives a price and a price-times-volume flow for each candle. It then sums the
 * flows of rising and of falling steps inside the window and turns their ratio into the index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Class MFI
    /// Money Flow Index (MFI)
    /// </summary>
    [Serializable]
    public class IndiMoneyFlowIndex : AbstractIndicators
    {
        #region ConstructorMethod

        /// <summary>
        /// Only this constructor calls Init; the deserialization constructor leaves the lists to
        /// the base class.
        /// </summary>
        public IndiMoneyFlowIndex() => Init();
        
        #endregion

        public override void Init()
        {
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineMfi", TextName = "Line MFI",
                Line = new LineIndi {TypeLine = CfgBelbeNor.EnumTypeLine.Line, Color = Color.Red, Width = 1}
            });
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineMin", TextName = "Line Min 20",
                Line = new LineIndi { TypeLine = CfgBelbeNor.EnumTypeLine.Line, Color = Color.Red, Width = 1 }
            });
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineMax", TextName = "Line Max 80",
                Line = new LineIndi { TypeLine = CfgBelbeNor.EnumTypeLine.Line, Color = Color.Red, Width = 1 }
            });

            var setting = new Setting
            {
                Name = "Period", Text = "Period", TypeSetting = EnumTypeSetting.Int,
                IntValue = 21
            };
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
            if (SettingLinesParam?.Find(f => f.Name == "LineMfi")?.Line == null)
                return;

            // A missing Period gives 0, and with a period of 0 or less the window loop never runs,
            // so every value is 100.
            var period = Convert.ToInt32(SettingParam.Find(f => f.Name == "Period")?.IntValue);
            // If no PriceSeries setting exists this is null, and the cast to the non-nullable enum
            // inside the loop then throws InvalidOperationException.
            var typePriceSeries =
                (ParamIndicators.EnumPriceSeries?) SettingParam.Find(f => f.Name == "PriceSeries")?.SelectedValue;

            if (Outputes == null)
            {
                Outputes = new List<OutputValues>();
                Outputes.Add(new OutputValues("MFI"));
                Outputes.Add(new OutputValues("Max 80"));
                Outputes.Add(new OutputValues("Min 20"));
            }

            // These lists hold one entry per candle, so the window loop can compare each price
            // with the one before it.
            var typePrices = new List<double>();
            var moneyFlows = new List<double>();
            var outMfi = Outputes.Find(f => f.NameOutput == "MFI");

            for (int i = 0; i < seriesPrice.Candles.Count; i++)
            {
                var av = new AverageValue(seriesPrice.Candles[i]);
                var typePrice = av.GetEnumPriceSeries((ParamIndicators.EnumPriceSeries) typePriceSeries);

                typePrices.Add(typePrice);
                moneyFlows.Add(typePrice * av.AvPriceSeries(ParamIndicators.EnumPriceSeries.Volume));

                double pmFlow = 0, nmFlow = 0;
                // The window covers up to period steps ending at i, starting at 1 at the earliest
                // so that j - 1 stays valid; with period 21 and i 30, j runs from 10 to 30. Steps
                // with equal prices count in neither sum.
                for (int j = Math.Max(1, i - period + 1); j <= i; j++)
                {
                    if (typePrices[j] > typePrices[j - 1])
                        pmFlow += moneyFlows[j];
                    else if (typePrices[j] < typePrices[j - 1])
                        nmFlow += moneyFlows[j];
                }

                // With no falling flow, including candle 0 where the window is empty, the value is
                // 100; otherwise pmFlow 300 and nmFlow 100 give 100 - 100 / 4 = 75.
                var mfi = nmFlow == 0 ? 100.0 : 100.0 - 100.0 / (1.0 + pmFlow / nmFlow);

                SetValuePrice(seriesPrice.Candles[i].DateTime, outMfi, mfi, i);
                // The guide series are filled by position: index 1, named "Max 80", gets 80 and
                // index 2, named "Min 20", gets 20, while the MFI series is found by name.
                SetValuePrice(seriesPrice.Candles[i].DateTime, Outputes[1], 80.0, i);
                SetValuePrice(seriesPrice.Candles[i].DateTime, Outputes[2], 20.0, i);
            }
        }

        #region SerializationMethod

        /// <summary>
        /// Специальный конструктор для десериализации
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public IndiMoneyFlowIndex(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
