using System;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Logic;
using DralaTec.Model.Interfaces;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Запрос исходного ряда индикатора: свечи инструмента, сжатые в интервал индикатора
    /// </summary>
    public static class BrokerDataRequest
    {
        public static long DateToTicks(DateTime date)
        {
            return date.Ticks;
        }

        /// <summary>
        /// Свечи инструмента начиная с fromTicks в интервале interval вида typeInterval.
        /// start свечей пропускается; count больше нуля ограничивает число свечей (последние при isLast).
        /// </summary>
        public static CandlesSeries GetIntervalOver(IFinInfoInstrument finInfo, int interval, int start, int count, string classCode, string typeInterval, long fromTicks, bool isLast)
        {
            var candles = finInfo?.Candles?.Candles;
            if (candles == null)
                return null;
            var source = candles.Where(c => c.DateTime.Ticks >= fromTicks).Skip(start).ToList();
            var compress = string.IsNullOrEmpty(typeInterval) ? source : StepTestingLogic.Compress(source, interval, typeInterval, null).Candles;
            if (count > 0)
                compress = isLast ? compress.Skip(Math.Max(0, compress.Count - count)).ToList() : compress.Take(count).ToList();
            var series = new CandlesSeries();
            foreach (var candle in compress)
                series.Add(candle);
            return series;
        }
    }
}
