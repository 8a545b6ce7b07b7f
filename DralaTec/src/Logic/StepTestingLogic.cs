/*
 * Compresses a chart's candles into the instrument's larger timeframe and finds where a chosen
 * date falls in the compressed series, for step-by-step testing. The class is reached through one
 * shared instance. CompressTo picks a source list on a FinInfoInstrument and passes it to the
 * static Compress, which feeds every candle into a new CandlesSeries and records which big candle
 * each one landed in. CompressTo then stores the series, its candle list, the index map and the
 * count back on the same instrument. GetBigTimeFrame checks both series, locates a date in each,
 * prepares the instrument's BigFrameTest dictionary and writes the results to debug output.
 */
using DralaTec.Data;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;

namespace DralaTec.Logic
{
    public class StepTestingLogic
    {
        private static StepTestingLogic _instance;

        /// <summary>
        /// Логика пошагового теста, одна на программу
        /// </summary>
        public static object GetInstance(object chartSetting, object actions, object storages, object robot, object terminals)
        {
            // The first call creates the instance, and every later call returns that same object.
            return _instance ?? (_instance = new StepTestingLogic());
        }

        public void CompressTo(FinInfoInstrument tf, bool isMain)
        {
            // Свечи основного ряда (или ряда пошагового теста) сжимаются в таймфрейм инструмента
            if (tf.TimeFrame == null)
                return;
            // The main series or the step-test series is chosen by isMain, and Candles.Candles is
            // used only when the chosen list is null.
            var source = (isMain ? tf.CandlesItemsSource : tf.CandlesItemsSourceByStep) ?? tf.Candles?.Candles;
            if (source == null)
                return;
            var bigIndexes = new List<int>();
            var series = Compress(source, tf.TimeFrame.Period, tf.TimeFrame.Type, bigIndexes);
            var compress = series.Candles;
            tf.CandlesItemsCompress = compress;
            tf.CandlesCompress = series;
            tf.ListCandleBigFrameToSmall = bigIndexes;
            // The last date is updated only for a non-empty result, so an empty compression keeps
            // the earlier value.
            tf.CountAddCompress = compress.Count;
            if (compress.Count > 0)
                tf.LasDateTimeCountAddCompress = compress[compress.Count - 1].DateTime;
        }

        /// <summary>
        /// Сжатие свечей в больший таймфрейм: период period вида type. Возвращает ряд больших
        /// свечей; в bigIndexes для каждой исходной свечи записывается номер большой свечи.
        /// </summary>
        public static CandlesSeries Compress(List<CandleModel> source, int period, string type, List<int> bigIndexes)
        {
            var series = new CandlesSeries();
            series.UpdateIstoricalCandles(period, type, 0);
            // The list is cleared so no indexes from an earlier call remain, and a null list just
            // skips the mapping.
            bigIndexes?.Clear();
            foreach (var candle in source)
            {
                series.Add(candle);
                // After each Add, this records Count - 1, the last big candle at that moment; if
                // three source candles leave two big candles, the third maps to 1.
                bigIndexes?.Add(series.Count - 1);
            }
            return series;
        }

        private void ClaterCompress(FinInfoInstrument fin, ClasterCandleModel candle, ClasterCandleModel claster, bool add = false)
        {
        }

        public void GetBigTimeFrame(CandlesSeries candles, CandlesSeries candlesCompress, DateTime dateTime, int sourceCount, FinInfoInstrument fin)
        {
            // Each null or empty series stops the method with an exception before any lookup runs.
            if (candles == null)
            {
                throw new Exception("candles == null");
            }

            if (candles.Candles == null)
            {
                throw new Exception("candles.Candles == null");
            }

            if (candles.Candles.Count() == 0)
            {
                throw new Exception("candles.Candles.Count() == 0");
            }


            if (candlesCompress == null)
            {
                throw new Exception("candlesCompress == null");
            }

            if (candlesCompress.Candles == null)
            {
                throw new Exception("candlesCompress.Candles == null");
            }

            if (candlesCompress.Candles.Count() == 0)
            {
                throw new Exception("candlesCompress.Candles.Count() == 0");
            }
            DateTime dt;
            try
            {
                // Only the day part is compared, so this takes the latest candle on or before
                // dateTime's day. An empty result gives default(DateTime), which is thrown and
                // handled by the catch.
                dt = (from c in candles.Candles
                      where c.DateTime.Date <= dateTime.Date
                      orderby c.DateTime
                      select c.DateTime).LastOrDefault();
                if (dt == default(DateTime))
                {
                    throw new Exception("dt == null");
                }
            }
            catch (Exception)
            {
                // Here the fallback takes the earliest candle on or after the day. With candles on
                // days 3 and 5 and a request for day 2, dt becomes day 3.
                dt = (from c in candles.Candles
                      where c.DateTime.Date >= dateTime.Date
                      orderby c.DateTime
                      select c.DateTime).FirstOrDefault();
            }


            // This works out the size of equal parts of at most about 5000: 12000 gives 2 parts
            // and 6000, 3000 gives 1 part and 3000, and 0 gives 0.
            var candlesCount = sourceCount / 5000;
            candlesCount = candlesCount == 0 ? 1 : candlesCount;
            candlesCount = sourceCount / candlesCount;

            // This takes the first compressed candle at or after dt, with its position found by
            // IndexOf, or null if there is none.
            var refreshIndex = (from d in candlesCompress.Candles
                                where d.DateTime >= dt
                                orderby d.DateTime
                                select new BigIndex { Index1d = dt, Index1h = d.DateTime, Inex1hIndex = candlesCompress.Candles.IndexOf(d) }).FirstOrDefault();

            Debug.WriteLine($"refreshIndex = {refreshIndex}");

            var sourceCandle = (from d in candles.Candles
                                where d.DateTime <= dt
                                orderby d.DateTime descending
                                select d).FirstOrDefault();

            // If no candle is at or before dt, the last candle in list order is used.
            sourceCandle = sourceCandle == null ? candles.Candles.LastOrDefault() : sourceCandle;

            if (sourceCandle == null)
            {
                throw new Exception("sourceCandle == null");
            }

            var minDate = (from s in candles.Candles
                           orderby s.DateTime
                           select s.DateTime).FirstOrDefault();

            if (fin.BigFrameTest == null)
            {
                // The dictionary is created once and kept on the instrument for later calls.
                fin.BigFrameTest = new System.Collections.Concurrent.ConcurrentDictionary<DateTime, BigIndex>();
            }

            Debug.WriteLine($"count={fin.BigFrameTest.Count}, index={refreshIndex.Inex1hIndex}, min={minDate}, dt={dt}, {refreshIndex.Index1h}");
        }
    }
}
