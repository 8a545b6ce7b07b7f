using System;
using System.Collections.Generic;
using System.Drawing;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace BelbeNor.Models.TimeFrameTransformModel
{
    /// <summary>
    /// Ряд свечей: хранит добавленные (исторические) свечи и собирает из них свечи
    /// заданного таймфрейма. Пока таймфрейм не задан, каждая свеча идёт в ряд как есть.
    /// </summary>
    public class CandlesSeries : ICandlesSeries
    {
        /// <summary>
        /// Raw candles as added, kept so UpdateIstoricalCandles can rebuild the series for another
        /// timeframe.
        /// </summary>
        private readonly List<CandleModel> _istoricalCandles = new List<CandleModel>();
        private int _period;
        private string _type;
        /// <summary>
        /// Number of added candles merged into the last built candle; a tick timeframe closes a
        /// candle when this reaches _period.
        /// </summary>
        private int _countInLast;

        public List<CandleModel> Candles { get; } = new List<CandleModel>();

        public int Count => Candles.Count;

        public List<DateTime> DateTimeCandle { get; } = new List<DateTime>();

        public List<double> OpenSeries { get; } = new List<double>();

        public List<double> HighSeries { get; } = new List<double>();

        public List<double> LowSeries { get; } = new List<double>();

        public List<double> CloseSeries { get; } = new List<double>();

        public List<double> Open => OpenSeries;

        public List<double> High => HighSeries;

        public List<double> Low => LowSeries;

        public List<double> Close => CloseSeries;

        public List<double> Median { get; } = new List<double>();

        public List<double> Typical { get; } = new List<double>();

        public DateTime LastUpdateGlassTimeLocal { get; set; }

        /// <summary>
        /// Цвет тренда для отрисовки
        /// </summary>
        public Color TrendColor { get; set; }

        public void Add(CandleModel candle)
        {
            _istoricalCandles.Add(candle);
            AddToSeries(candle);
        }

        /// <summary>
        /// Собрать свечи заново из исторических, например 1-минутные в 5-минутные.
        /// </summary>
        public void UpdateIstoricalCandles(int period, string type, int secondsFromUpdate)
        {
            _period = period;
            _type = type;
            // Clear leaves _istoricalCandles intact. _period and _type are set first so the replay
            // groups by the new timeframe.
            Clear();
            foreach (var candle in _istoricalCandles)
                AddToSeries(candle);
        }

        /// <summary>
        /// The built series stays; only the next rebuild comes out empty.
        /// </summary>
        public void ClearIstoricalCandles()
        {
            _istoricalCandles.Clear();
        }

        public void Clear()
        {
            Candles.Clear();
            DateTimeCandle.Clear();
            OpenSeries.Clear();
            HighSeries.Clear();
            LowSeries.Clear();
            CloseSeries.Clear();
            Median.Clear();
            Typical.Clear();
            _countInLast = 0;
        }

        /// <summary>
        /// Свечи ряда для записи в файл истории
        /// </summary>
        public SeriesOfCandles GetSeriesOfCandles()
        {
            var candles = new ServerTime[Candles.Count];
            for (var i = 0; i < candles.Length; i++)
            {
                var c = Candles[i];
                // Volume is truncated to int. Value, open interest, counts and spread are written
                // as 0.
                candles[i] = new ServerTime(c.DateTime, (decimal)c.Open, (decimal)c.High, (decimal)c.Low, (decimal)c.Close, (int)c.Volume, 0, 0, 0, 0, 0);
            }
            return new SeriesOfCandles { Candles = candles };
        }

        public object Clone()
        {
            // The copy replays the same historical candles, so it rebuilds with the same
            // timeframe. Those CandleModel objects are shared with this series, while its built
            // candles are new.
            var copy = new CandlesSeries
            {
                _period = _period,
                _type = _type,
                LastUpdateGlassTimeLocal = LastUpdateGlassTimeLocal,
                TrendColor = TrendColor
            };
            foreach (var candle in _istoricalCandles)
                copy.Add(candle);
            return copy;
        }

        public void Dispose()
        {
            Clear();
            ClearIstoricalCandles();
        }

        private void AddToSeries(CandleModel candle)
        {
            var start = GetCandleStart(candle.DateTime);
            var last = Candles.Count - 1;
            // In tick mode the last candle takes up to _period added candles: with _period 3 the
            // fourth starts a new one, and _period 0 gives each its own candle. Otherwise merging
            // needs compression and the same start as the last candle, so an earlier time out of
            // order opens a new candle.
            var isSameCandle = last >= 0 && (_type == CfgBelbeNor.TypeTimeFrameTicks
                ? _countInLast < _period
                : IsCompress() && DateTimeCandle[last] == start);

            if (!isSameCandle)
            {
                // A new object rather than the added one, so merging into it never changes the
                // candles kept for rebuilding.
                Candles.Add(new CandleModel
                {
                    DateTime = start,
                    Open = candle.Open,
                    High = candle.High,
                    Low = candle.Low,
                    Close = candle.Close,
                    Volume = candle.Volume,
                    Timeframe = _period
                });
                DateTimeCandle.Add(start);
                OpenSeries.Add(candle.Open);
                // Placeholders; the shared code below fills them for both branches.
                HighSeries.Add(0);
                LowSeries.Add(0);
                CloseSeries.Add(0);
                Median.Add(0);
                Typical.Add(0);
                // Becomes 1 after the increment below.
                _countInLast = 0;
                last++;
            }
            else
            {
                var item = Candles[last];
                item.High = Math.Max(item.High, candle.High);
                item.Low = Math.Min(item.Low, candle.Low);
                item.Close = candle.Close;
                item.Volume += candle.Volume;
            }

            _countInLast++;
            var current = Candles[last];
            HighSeries[last] = current.High;
            LowSeries[last] = current.Low;
            CloseSeries[last] = current.Close;
            // High 10, Low 8 and Close 9.5 give Median 9 and Typical 9.1667.
            Median[last] = (current.High + current.Low) / 2;
            Typical[last] = (current.High + current.Low + current.Close) / 3;
        }

        private bool IsCompress()
        {
            // Requiring _period > 0 here keeps the divisions in GetCandleStart from dividing by
            // zero.
            return _period > 0 && _type != null && _type != CfgBelbeNor.TypeTimeFrameNotUse;
        }

        /// <summary>
        /// Начало свечи таймфрейма, в которую попадает время time.
        /// </summary>
        private DateTime GetCandleStart(DateTime time)
        {
            if (!IsCompress()) return time;

            if (_type == CfgBelbeNor.TypeTimeFrameSeconds)
                return time.Date.AddSeconds((int)time.TimeOfDay.TotalSeconds / _period * _period);
            if (_type == CfgBelbeNor.TypeTimeFrameMinutes)
                return time.Date.AddMinutes((int)time.TimeOfDay.TotalMinutes / _period * _period);
            if (_type == CfgBelbeNor.TypeTimeFrameDays)
                return time.Date.AddDays(-(time.Date.Ticks / TimeSpan.TicksPerDay % _period));
            if (_type == CfgBelbeNor.TypeTimeFrameWeek)
            {
                // Steps back to Monday; Sunday has DayOfWeek 0 and goes back 6 days.
                var monday = time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
                // Groups of _period weeks counted from DateTime.MinValue.
                return monday.AddDays(-(monday.Ticks / TimeSpan.TicksPerDay / 7 % _period * 7));
            }
            if (_type == CfgBelbeNor.TypeTimeFrameMonth)
            {
                // Months counted from year 0: May 2024 with _period 3 gives index 24291, which is
                // 1 April 2024, so _period 3 yields calendar quarters.
                var month = (time.Year * 12 + time.Month - 1) / _period * _period;
                return new DateTime(month / 12, month % 12 + 1, 1);
            }

            // The tick type and unknown types keep the candle's own time.
            return time;
        }
    }
}
