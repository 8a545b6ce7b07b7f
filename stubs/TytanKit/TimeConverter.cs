// Stand-in for TytanKit.Lib.TimeConverter, an outside library no registry serves. The crypto
// connectors (Adapter.CryptoMarket.Utils) only turn a count of milliseconds or seconds into ticks.
using System;

namespace TytanKit.Lib
{
    public static class TimeConverter
    {
        public static long FromUnitToTicks(long value, bool isMilliseconds)
        {
            return value * (isMilliseconds ? TimeSpan.TicksPerMillisecond : TimeSpan.TicksPerSecond);
        }
    }
}
