using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using System.Drawing;
using BelbeNor.Config;

namespace DralaTec.Indicators
{
    public enum EnumTypeSetting
    {
        Int,
        ListValue,
    }

    /// <summary>
    /// Настройка индикатора: целое значение или выбор из списка
    /// </summary>
    public class Setting
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public EnumTypeSetting TypeSetting { get; set; }

        public int IntValue { get; set; }

        public List<object> ListValue { get; set; }

        public object SelectedValue { get; set; }
    }

    /// <summary>
    /// Вид выходной линии индикатора
    /// </summary>
    public class LineIndi
    {
        public CfgBelbeNor.EnumTypeLine TypeLine { get; set; }

        public Color Color { get; set; }

        public int Width { get; set; }
    }

    /// <summary>
    /// Выходной ряд индикатора: значения по номерам свечей и их время
    /// </summary>
    public class OutputValues
    {
        public OutputValues(string name)
        {
            NameOutput = name;
        }

        public string NameOutput { get; set; }

        /// <summary>
        /// Both lists are created once and cannot be replaced. Fill them in place.
        /// </summary>
        public List<DateTime> Times { get; } = new List<DateTime>();

        public List<double> Values { get; } = new List<double>();
    }

    /// <summary>
    /// Цены свечи по виду ряда
    /// </summary>
    public class AverageValue
    {
        private readonly CandleModel _candle;

        public AverageValue(CandleModel candle)
        {
            _candle = candle;
        }

        public double GetEnumPriceSeries(ParamIndicators.EnumPriceSeries type)
        {
            switch (type)
            {
                case ParamIndicators.EnumPriceSeries.Open: return _candle.Open;
                case ParamIndicators.EnumPriceSeries.High: return _candle.High;
                case ParamIndicators.EnumPriceSeries.Low: return _candle.Low;
                // For example, H=12 and L=8 give a median of 10, and with C=10 the typical price
                // is also 10.
                case ParamIndicators.EnumPriceSeries.Median: return (_candle.High + _candle.Low) / 2;
                case ParamIndicators.EnumPriceSeries.Typical: return (_candle.High + _candle.Low + _candle.Close) / 3;
                case ParamIndicators.EnumPriceSeries.Volume: return _candle.Volume;
                // Close and any other kind not listed above return the close price.
                default: return _candle.Close;
            }
        }

        public double AvPriceSeries(ParamIndicators.EnumPriceSeries type)
        {
            // Gives the same result as GetEnumPriceSeries.
            return GetEnumPriceSeries(type);
        }

        /// <summary>
        /// Наибольший максимум свечей за period свечей до index включительно
        /// </summary>
        public static double MaxPriceCandle(List<CandleModel> candles, int index, int period)
        {
            // The window is clipped at the start of the list. For example, index 2 with period 5
            // covers candles 0..2. An empty window, such as a negative index, makes Max throw
            // InvalidOperationException.
            return candles.Skip(Math.Max(0, index - period + 1)).Take(Math.Min(period, index + 1)).Max(c => c.High);
        }

        public static double MinPriceCandle(List<CandleModel> candles, int index, int period)
        {
            // The clipping and empty-window rules are the same as in MaxPriceCandle, but this
            // takes the lowest low.
            return candles.Skip(Math.Max(0, index - period + 1)).Take(Math.Min(period, index + 1)).Min(c => c.Low);
        }
    }
}
