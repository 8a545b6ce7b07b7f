using DralaTec.Data;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table.CandleVol;
using System;
using System.Diagnostics;
using System.Linq;

namespace DralaTec.Logic
{
    public class StepTestingLogic
    {
        public void CompressTo(FinInfoInstrument tf, bool isMain)
        {
        }

        private void ClaterCompress(FinInfoInstrument fin, ClasterCandleModel candle, ClasterCandleModel claster, bool add = false)
        {
        }

        /// <summary>
        /// Both series must be non-null and non-empty, otherwise an exception is thrown before any
        /// lookup.
        /// </summary>
        public void GetBigTimeFrame(CandlesSeries candles, CandlesSeries candlesCompress, DateTime dateTime, int sourceCount, FinInfoInstrument fin)
        {
            if (candles == null)
            {
                throw new Exception("candles == null");
            }

            if (candles.Series == null)
            {
                throw new Exception("candles.Series == null");
            }

            if (candles.Series.Count() == 0)
            {
                throw new Exception("candles.Series.Count() == 0");
            }


            if (candlesCompress == null)
            {
                throw new Exception("candlesCompress == null");
            }

            if (candlesCompress.Series == null)
            {
                throw new Exception("candlesCompress.Series == null");
            }

            if (candlesCompress.Series.Count() == 0)
            {
                throw new Exception("candlesCompress.Series.Count() == 0");
            }
            DateTime dt;
            try
            {
                // Picks the last candle time whose date is on or before the requested date;
                // comparison is by date only, so any candle later that same day still qualifies.
                dt = (from c in candles.Series
                      where c.time.Date <= dateTime.Date
                      orderby c.time
                      select c.time).LastOrDefault();
                // No earlier candle yields default(DateTime); throwing here routes to the fallback
                // below, which takes the first candle on or after the date instead.
                if (dt == default(DateTime))
                {
                    throw new Exception("dt == null");
                }
            }
            catch (Exception)
            {
                var dt2 = (from c in candles.Series
                           where c.time.Date >= dateTime.Date
                           orderby c.time
                           select c.time).FirstOrDefault();


                dt = dt2;
            }


            // Divides sourceCount into chunks of at most about 5000, e.g. 12000 gives
            // 12000/5000=2, then 12000/2=6000; below 5000 the divisor becomes 1 and the result
            // equals sourceCount.
            var candlesCount = sourceCount / 5000;
            candlesCount = candlesCount == 0 ? 1 : candlesCount;
            candlesCount = sourceCount / candlesCount;

            // First compressed candle at or after dt, with its position in the compressed series.
            var refreshIndex = (from d in candlesCompress.Series
                                where d.time >= dt
                                orderby d.time
                                select new BigIndex { Index1d = dt, Index1h = d.time, Inex1hIndex = candlesCompress.Series.IndexOf(d) }).FirstOrDefault();

            Debug.WriteLine($"refreshIndex = {refreshIndex}");

            var sourceCandle = (from d in candles.Series
                                where d.time <= dt
                                orderby d.time descending
                                select d).FirstOrDefault();

            // When no candle precedes dt, the series' last element is used.
            sourceCandle = sourceCandle == null ? candles.Series.LastOrDefault() : sourceCandle;

            if (sourceCandle == null)
            {
                throw new Exception("sourceCandle == null");
            }

            var minDate = (from s in candles.Series
                           orderby s.time
                           select s.time).FirstOrDefault();

            // The dictionary is created on first use and kept on fin for later calls.
            if (fin.BigFrameTest == null)
            {
                fin.BigFrameTest = new System.Collections.Concurrent.ConcurrentDictionary<DateTime, BigIndex>();
            }

            Debug.WriteLine($"count={fin.BigFrameTest.Count}, index={refreshIndex.Inex1hIndex}, min={minDate}, dt={dt}, {refreshIndex.Index1h}");
        }
    }
}
