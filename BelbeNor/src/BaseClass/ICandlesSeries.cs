using System;
using System.Collections.Generic;
using BelbeNor.Models.TimeFrameTransformModel;

namespace BelbeNor.BaseClass
{
    /// <summary>
    /// Ряд свечей инструмента и его ценовые ряды; индекс 0 - самая старая свеча.
    /// </summary>
    public interface ICandlesSeries : ICloneable, IDisposable
    {
        /// <summary>
        /// Свечи текущего таймфрейма
        /// </summary>
        List<CandleModel> Candles { get; }

        int Count { get; }

        List<DateTime> DateTimeCandle { get; }

        List<double> OpenSeries { get; }

        List<double> HighSeries { get; }

        List<double> LowSeries { get; }

        List<double> CloseSeries { get; }

        List<double> Open { get; }

        List<double> High { get; }

        List<double> Low { get; }

        List<double> Close { get; }

        /// <summary>
        /// (High + Low) / 2
        /// </summary>
        List<double> Median { get; }

        /// <summary>
        /// (High + Low + Close) / 3
        /// </summary>
        List<double> Typical { get; }

        /// <summary>
        /// Локальное время последнего обновления стакана
        /// </summary>
        DateTime LastUpdateGlassTimeLocal { get; }

        /// <summary>
        /// Перестроить свечи из исторических под таймфрейм period/type
        /// </summary>
        void UpdateIstoricalCandles(int period, string type, int secondsFromUpdate);

        void ClearIstoricalCandles();

        void Add(CandleModel candle);

        void Clear();
    }
}
