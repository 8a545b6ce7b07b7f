/*
 * Computes the five Ichimoku series for every candle of a price series. Init registers five line
 * styles and five settings. Calculation reads the Tenkan, Kijun and Senkou Span B windows by name.
 * For each candle it writes the close as Chikou Span, plus three midpoints of the MaxPriceCandle
 * and MinPriceCandle values and the mean of two of them, each at that candle's own time and index.
 * Calculation addresses its outputs by position, so their creation order must match the indexes it
 * writes to.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Class Ichimoku 
    /// </summary>
    [Serializable]
    public class IndiIchimoku : AbstractIndicators
    {
        #region ConstructorMethod

        /// <summary>
        /// Only this constructor calls Init; the deserialization constructor below leaves the line
        /// and setting lists to the base class.
        /// </summary>
        public IndiIchimoku() => Init();

        #endregion

        /// <summary>
        /// Init only appends, so a second call would add duplicate entries, and every lookup by
        /// name uses List.Find, which returns the first match.
        /// </summary>
        public override void Init()
        {
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineChikouSpan", TextName = "Сhikou Span",
                Line = SetLine(ColorLine(Color.Red, 1))
            });
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineKijunSen", TextName = "Kijun Sen",
                Line = SetLine(ColorLine(Color.Blue, 2))
            });
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineSenkouSpanA", TextName = "Senkou Span A",
                Line = SetLine(ColorLine(Color.Green, 1))
            });

            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineSenkouSpanB", TextName = "Senkou Span B",
                Line = SetLine(ColorLine(Color.Navy, 1))
            });

            // Tenkan Sen uses the parameterless SetLine, which gives a solid red line of width 1.
            SettingLinesParam.Add(new SettingLineParam
            {
                Name = "LineTenkanSen", TextName = "Tenkan Sen",
                Line = SetLine()
            });

            // Default windows, in candles: Tenkan 9, Kijun 26, Senkou Span B 52. The Senkou Span A
            // setting holds 26.
            var setting = SetSetting("TenkanSen", "Tenkan Sen", 9);
            SettingParam.Add(setting);

            setting = SetSetting("KijunSen", "Kijun Sen", 26);
            SettingParam.Add(setting);

            setting = SetSetting("SenkouSpanA", "Senkou Span A", 26);
            SettingParam.Add(setting);

            setting = SetSetting("SenkouSpanB", "Senkou Span B", 52);
            SettingParam.Add(setting);

            setting = SetSetting("PriceSeries", "Price series", ParamIndicators.EnumPriceSeries.Close);
            SettingParam.Add(setting);
        }

        /// <summary>
        /// Builds a list-valued setting that offers the choices from ParamIndicators.GetPriceList,
        /// with the given series preselected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Setting SetSetting(string name, string text, ParamIndicators.EnumPriceSeries priceSeries)
        {
            var setting = new Setting();
            setting.Name = name;
            setting.Text = text;
            setting.TypeSetting = EnumTypeSetting.ListValue;
            setting.ListValue = ParamIndicators.GetPriceList();
            setting.SelectedValue = priceSeries;
            return setting;
        }

        /// <summary>
        /// Builds an integer setting holding a window length in candles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Setting SetSetting(string name, string text, int value)
        {
            return new Setting
            {
                Name = name, Text = text, TypeSetting = EnumTypeSetting.Int, IntValue = value
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private LineIndi SetLine() =>
            new LineIndi {TypeLine = CfgBelbeNor.EnumTypeLine.Line, Color = Color.Red, Width = 1};

        /// <summary>
        /// Returns the very instance it receives, so each line entry holds the object built by
        /// ColorLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LineIndi SetLine(LineIndi line)
        {
            LineIndi lineS;
            lineS = line;
            return lineS;
        }

        /// <summary>
        /// Builds a solid line in the given colour; the width is a byte, so it cannot exceed 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LineIndi ColorLine(Color color, byte width)
        {
            var line = new LineIndi();
            line.TypeLine = CfgBelbeNor.EnumTypeLine.Line;
            line.Color = color;
            line.Width = width;
            return line;
        }

        /// <summary>
        /// Returns the IntValue of the first setting with that name; when none matches, the null
        /// result reaches Convert.ToInt32 as a null object, which yields 0.
        /// </summary>
        private int SetParamValue(string name) =>
            Convert.ToInt32(SettingParam.Find(f => f.Name == name)?.IntValue);

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Returns without output when the Chikou Span entry or its Line is missing; the other
            // four line entries are not checked.
            if (SettingLinesParam?.Find(f => f.Name == "LineChikouSpan")?.Line == null)
                return;

            // Outputes is created once and kept on the instance, so later calls write into the
            // same five series, and the indexes 0 to 4 below rely on this order.
            if (Outputes == null)
            {
                Outputes = new List<OutputValues>();
                Outputes.Add(new OutputValues("Chikou Span"));
                Outputes.Add(new OutputValues("Kijun Sen"));
                Outputes.Add(new OutputValues("Senkou Span A"));
                Outputes.Add(new OutputValues("Senkou Span B"));
                Outputes.Add(new OutputValues("Tenkan Sen"));
            }

            // Both windows are read once before the loop, while SenkouSpanB is looked up twice for
            // every candle.
            int bigPeriod = SetParamValue("KijunSen");
            int smallPeriod = SetParamValue("TenkanSen");

            for (int i = 0; i < seriesPrice.Candles.Count; i++)
            {
                // Tenkan Sen is half the sum of the MaxPriceCandle and MinPriceCandle values for
                // the smallPeriod window at candle i; a maximum of 110 and a minimum of 100 give
                // 105.
                double tsen = (AverageValue.MaxPriceCandle(seriesPrice.Candles, i, smallPeriod) +
                             AverageValue.MinPriceCandle(seriesPrice.Candles, i, smallPeriod)) * 0.5;

                double ksen = (AverageValue.MaxPriceCandle(seriesPrice.Candles, i, bigPeriod) +
                             AverageValue.MinPriceCandle(seriesPrice.Candles, i, bigPeriod)) * 0.5;

                // Senkou Span A is the mean of the two lines above, so Tenkan 104 and Kijun 106
                // give 105.
                double sspA = (ksen + tsen) * 0.5;

                // This is the midpoint over the window taken from the "SenkouSpanB" setting.
                double sspB = (AverageValue.MaxPriceCandle(seriesPrice.Candles, i, SetParamValue("SenkouSpanB")) + 
                             AverageValue.MinPriceCandle(seriesPrice.Candles, i, SetParamValue("SenkouSpanB"))) * 0.5;

                // Chikou Span is the close of candle i, stored at index i like the other four
                // values.
                double chsp = seriesPrice.Candles[i].Close;

                SetValuePrice(seriesPrice.Candles[i].DateTime, Outputes[0], chsp, i);
                SetValuePrice(seriesPrice.Candles[i].DateTime, Outputes[1], ksen, i);
                SetValuePrice(seriesPrice.Candles[i].DateTime, Outputes[2], sspA, i);
                SetValuePrice(seriesPrice.Candles[i].DateTime, Outputes[3], sspB, i);
                SetValuePrice(seriesPrice.Candles[i].DateTime, Outputes[4], tsen, i);
            }
        }

        #region SerializationMethod

        /// <summary>
        /// Специальный конструктор для десериализации
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public IndiIchimoku(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
