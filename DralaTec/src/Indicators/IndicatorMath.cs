using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.BaseClass;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Виды скользящих средних
    /// </summary>
    public enum EnumTypeMa
    {
        Sma,
        Ema,
        Smma,
        Lwma,
    }

    /// <summary>
    /// Имена линий индикаторов
    /// </summary>
    public static class Str
    {
        public const string histogram = "Histogram";
        public const string signalAO = "SignalAO";
        public const string Signal = "Signal";
        public const string Main = "Main";
        public const string Up = "Up";
        public const string Down = "Down";
    }

    /// <summary>
    /// Скользящие средние по ряду. Значения, для которых данных еще не хватает, равны NaN.
    /// </summary>
    public static class Ma
    {
        public static List<double> Calculate2(List<double> series, int period, EnumTypeMa type)
        {
            // The result always has the same length as the input. Positions with too little data
            // stay NaN.
            var res = Enumerable.Repeat(double.NaN, series.Count).ToList();
            // A period below 1 yields all NaN instead of dividing by zero.
            if (period < 1)
                return res;
            // Расчет начинается с первого значения ряда, не равного NaN
            var first = series.FindIndex(v => !double.IsNaN(v));
            // If the series is all NaN, or has fewer than period values after the first non-NaN
            // one, the result is all NaN.
            if (first < 0 || series.Count - first < period)
                return res;
            // First filled index. For example, first = 2 and period = 3 give start = 4, seeded
            // with the mean of series[2..4].
            var start = first + period - 1;
            var seed = 0.0;
            for (var i = first; i <= start; i++)
                seed += series[i];
            seed /= period;

            switch (type)
            {
                case EnumTypeMa.Sma:
                    res[start] = seed;
                    for (var i = start + 1; i < series.Count; i++)
                        res[i] = res[i - 1] + (series[i] - series[i - period]) / period;
                    break;
                case EnumTypeMa.Ema:
                case EnumTypeMa.Smma:
                    // Ema сглаживает с коэффициентом 2/(n+1), Smma (Уайлдер) - с 1/n
                    var k = type == EnumTypeMa.Ema ? 2.0 / (period + 1) : 1.0 / period;
                    res[start] = seed;
                    for (var i = start + 1; i < series.Count; i++)
                        res[i] = res[i - 1] + (series[i] - res[i - 1]) * k;
                    break;
                case EnumTypeMa.Lwma:
                    // The sum of weights 1..period. The newest value gets weight period. For 1,2,3
                    // with period 3: (3*3 + 2*2 + 1*1) / 6 = 14/6 ≈ 2.33.
                    var weights = period * (period + 1) / 2.0;
                    for (var i = start; i < series.Count; i++)
                    {
                        var sum = 0.0;
                        for (var j = 0; j < period; j++)
                            sum += series[i - j] * (period - j);
                        res[i] = sum / weights;
                    }
                    break;
            }
            return res;
        }

        /// <summary>
        /// Средняя по методу расчета индикатора
        /// </summary>
        public static List<double> Average(List<double> series, int period, ParamIndicators.EnumMethodCalcultaion method)
        {
            switch (method)
            {
                case ParamIndicators.EnumMethodCalcultaion.Exponential:
                    return Calculate2(series, period, EnumTypeMa.Ema);
                case ParamIndicators.EnumMethodCalcultaion.Smoothed:
                    return Calculate2(series, period, EnumTypeMa.Smma);
                case ParamIndicators.EnumMethodCalcultaion.LinearWeighted:
                    return Calculate2(series, period, EnumTypeMa.Lwma);
                // Any method not listed above, including the simple one, falls back to Sma.
                default:
                    return Calculate2(series, period, EnumTypeMa.Sma);
            }
        }

        /// <summary>
        /// Истинный диапазон свечи: наибольшее из high-low, |high-close[-1]|, |low-close[-1]|
        /// </summary>
        public static List<double> TrueRange(ICandlesSeries seriesPrice)
        {
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            // The first candle has no previous close, so its range is just high - low. The three
            // series are assumed to be equally long.
            return high.Select((h, i) => i == 0
                ? h - low[i]
                : Math.Max(h - low[i], Math.Max(Math.Abs(h - close[i - 1]), Math.Abs(low[i] - close[i - 1])))).ToList();
        }

        /// <summary>
        /// Линия накопления/распределения: сумма ((C-L)-(H-C))/(H-L)*V
        /// </summary>
        public static List<double> AccumulationDistribution(ICandlesSeries seriesPrice)
        {
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            var volume = EtsHelper.GetVolume(seriesPrice);
            var res = new List<double>(close.Count);
            var sum = 0.0;
            for (var i = 0; i < close.Count; i++)
            {
                var range = high[i] - low[i];
                // A candle with zero range adds nothing, which avoids dividing by zero. The
                // running sum still carries forward. For example, H=10, L=6, C=9, V=100 adds (3 -
                // 1) / 4 * 100 = 50.
                if (range > 0)
                    sum += ((close[i] - low[i]) - (high[i] - close[i])) / range * volume[i];
                res.Add(sum);
            }
            return res;
        }

        /// <summary>
        /// Разность двух рядов (NaN, если одно из значений NaN)
        /// </summary>
        public static List<double> Minus(List<double> first, List<double> second)
        {
            // The result has the length of first, so second must be at least as long.
            return first.Select((v, i) => v - second[i]).ToList();
        }

        /// <summary>
        /// Ряд, сдвинутый на shift свечей вперед: свеча i показывает значение свечи i - shift
        /// (NaN, где такой свечи нет)
        /// </summary>
        public static List<double> Shift(List<double> series, int shift)
        {
            // For example, with shift 2, res[0] and res[1] are NaN and res[2] = series[0]. A
            // negative shift moves values back and leaves NaN at the end.
            return series.Select((v, i) => i - shift >= 0 && i - shift < series.Count ? series[i - shift] : double.NaN).ToList();
        }

        public static List<double> Highest(List<double> series, int period)
        {
            return Window(series, period, w => w.Max());
        }

        public static List<double> Lowest(List<double> series, int period)
        {
            return Window(series, period, w => w.Min());
        }

        static List<double> Window(List<double> series, int period, Func<IEnumerable<double>, double> func)
        {
            var res = Enumerable.Repeat(double.NaN, series.Count).ToList();
            // The first period - 1 entries stay NaN. Each window is enumerated again, so the cost
            // is count * period.
            for (var i = period - 1; i < series.Count; i++)
                res[i] = func(series.Skip(i - period + 1).Take(period));
            return res;
        }
    }

    /// <summary>
    /// Индекс относительной бодрости (RVI): взвешенные за 4 бара (1-2-2-1) изменения
    /// close-open, отнесенные к диапазонам high-low, усредненные за период
    /// </summary>
    public static class Rvi
    {
        public static List<double> Calculate(ICandlesSeries seriesPrice, int period)
        {
            var open = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Open);
            var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
            var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
            var close = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Close);
            var count = close.Count;
            var move = Enumerable.Repeat(double.NaN, count).ToList();
            var range = Enumerable.Repeat(double.NaN, count).ToList();
            // Each value needs three previous candles, so indices 0..2 stay NaN. The weights
            // 1+2+2+1 sum to 6.
            for (var i = 3; i < count; i++)
            {
                move[i] = ((close[i] - open[i]) + 2 * (close[i - 1] - open[i - 1]) + 2 * (close[i - 2] - open[i - 2]) + (close[i - 3] - open[i - 3])) / 6;
                range[i] = ((high[i] - low[i]) + 2 * (high[i - 1] - low[i - 1]) + 2 * (high[i - 2] - low[i - 2]) + (high[i - 3] - low[i - 3])) / 6;
            }
            // Calculate2 skips the leading NaNs, so with period 10 the first value appears at
            // index 12.
            var num = Ma.Calculate2(move, period, EnumTypeMa.Sma);
            var den = Ma.Calculate2(range, period, EnumTypeMa.Sma);
            // A zero denominator gives 0 instead of infinity or NaN. A NaN denominator still gives
            // NaN.
            return num.Select((v, i) => den[i] == 0 ? 0 : v / den[i]).ToList();
        }
    }
}
