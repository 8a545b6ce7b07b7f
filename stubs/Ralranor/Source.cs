// Stand-in for the Ralranor script library: only the members CompressFromScript calls.
using System;
using System.Collections.Generic;

namespace Ralranor.Source
{
    public static class ScriptExecutor
    {
        /// <summary>
        /// Folder where scripts keep their candle series files.
        /// </summary>
        public static string WorkingDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>
    /// Times of a candle; Date is the day of the first one, or DateTime.MinValue when empty.
    /// </summary>
    [Serializable]
    public class TimeSeries : List<DateTime>
    {
        public DateTime Date
        {
            get { return Count == 0 ? DateTime.MinValue : this[0].Date; }
        }
    }

    /// <summary>
    /// A candle as a script sees it: each value is a series.
    /// </summary>
    [Serializable]
    public class CandleItem
    {
        public TimeSeries Time { get; } = new TimeSeries();
        public TimeSeries LowTime { get; } = new TimeSeries();
        public TimeSeries HighTime { get; } = new TimeSeries();
        public TimeSeries CloseTime { get; } = new TimeSeries();
        public TimeSeries OpenTime { get; } = new TimeSeries();
        public List<float> Low { get; } = new List<float>();
        public List<float> High { get; } = new List<float>();
        public List<float> Open { get; } = new List<float>();
        public List<float> Close { get; } = new List<float>();
        public List<long> Volume { get; } = new List<long>();
        public List<int> Spread { get; } = new List<int>();
        public List<int> TickVolume { get; } = new List<int>();
        public List<int> RealVolume { get; } = new List<int>();
        public List<int> Source { get; } = new List<int>();
    }
}
