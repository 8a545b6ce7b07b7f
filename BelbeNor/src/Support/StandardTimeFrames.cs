using System.Collections.Generic;
using BelbeNor.Config;

namespace BelbeNor.Support
{
    /// <summary>
    /// Стандартные таймфреймы: тип таймфрейма робота - стандартный таймфрейм - его имя в окнах
    /// </summary>
    public static class StandardTimeFrames
    {
        /// <summary>
        /// This is the inverse of DescribingTimeFramesDictionary. Add or remove a timeframe in
        /// both, or an indexer lookup in one direction throws KeyNotFoundException. Duplicate keys
        /// make the type initializer throw, so the CfgBelbeNor constants used here must all differ.
        /// </summary>
        public static readonly Dictionary<string, string> DescribingTimeFramesDictionary2StdTi = new Dictionary<string, string>
        {
            { CfgBelbeNor.TypeTimeFrameTicks, "T" },
            { CfgBelbeNor.TypeTimeFrameSeconds, "S" },
            { CfgBelbeNor.TypeTimeFrameMinutes, "M" },
            { "Hours", "H" },
            { CfgBelbeNor.TypeTimeFrameDays, "D" },
            { CfgBelbeNor.TypeTimeFrameWeek, "W" },
            { CfgBelbeNor.TypeTimeFrameMonth, "MN" }
        };

        /// <summary>
        /// "Hours" is a literal here and in the other map, so keep its spelling identical in both.
        /// </summary>
        public static readonly Dictionary<string, string> DescribingTimeFramesDictionary = new Dictionary<string, string>
        {
            { "T", CfgBelbeNor.TypeTimeFrameTicks },
            { "S", CfgBelbeNor.TypeTimeFrameSeconds },
            { "M", CfgBelbeNor.TypeTimeFrameMinutes },
            { "H", "Hours" },
            { "D", CfgBelbeNor.TypeTimeFrameDays },
            { "W", CfgBelbeNor.TypeTimeFrameWeek },
            { "MN", CfgBelbeNor.TypeTimeFrameMonth }
        };
    }
}
