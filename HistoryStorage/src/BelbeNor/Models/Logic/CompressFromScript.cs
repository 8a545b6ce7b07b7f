/*
 * Loads a time frame's candle history from a binary file of fixed-size records. Then, for long
 * histories, it clears the value lists of candles that share the last candle's date, while that
 * date is on or after 1 January 2000. CompressToStepTest first calls GetCandelItemSeries with
 * source 0, which appends one CandleItem per record to the TimeFrameItem's CandelFrItems, and only
 * then checks the count. That list, changed in place, is the only state the two methods share.
 */
using System;
using System.Linq;
using System.Windows;
using BelbeNor.Models;
using System.IO;
using Microsoft.Win32;
using Ralranor.Source;

namespace BelbeNor.Models.Logic
{
    public class CompressFromScript
    {
        public void CompressToStepTest(TimeFrameTransformModel.TimeFrameItem tf) 
        {
           
            GetCandelItemSeries(tf, 0);
            // The check is strict: a 7,600,000-byte file gives exactly 100000 records and is left
            // as read, while one more 76-byte record makes 100001 and starts the loop.
            if (tf.CandelFrItems.Count > 100000)
            {
                // Convert.ToDateTime parses the cutoff with the current culture's date format, and
                // only the date part is compared, so a last candle at any hour on the cutoff day
                // still enters the loop.
                while (tf.CandelFrItems.Last().Time.Date >= Convert.ToDateTime("01.01.2000"))
                {
                   DateTime date = tf.CandelFrItems.Last().Time.Date;
                    // Each pass finds the first candle whose date matches the last candle's date
                    // and clears all of its value lists. Every field is cleared, so that candle
                    // stays in the list with empty data. Time is cleared last: the candle is found
                    // by its time, so each lookup before it finds this same candle.
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().Source.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().LowTime.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().HighTime.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().CloseTime.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().OpenTime.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().Low.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().High.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().Open.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().Close.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().Volume.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().Spread.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().TickVolume.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().RealVolume.Clear();
                    tf.CandelFrItems.Where(x => x.Time.Date == date).First().Time.Clear();
                }

            }

        }


  /// <summary>
  /// Reads the file whose name is the symbol, Value and StepPeriod joined without separators plus
  /// .bin, in the script working directory; FileMode.Open throws if it is missing. Candles are
  /// appended, so items already in the list stay and a second call holds every record twice.
  /// </summary>
  public static void GetCandelItemSeries(TimeFrameTransformModel.TimeFrameItem itemFrame, int source)
        {
            string path = ScriptExecutor.WorkingDirectory;
            string symbol = itemFrame.Symbol;
            using (FileStream fs = new FileStream(System.IO.Path.Combine(path, symbol + itemFrame.Value + itemFrame.StepPeriod) + ".bin", FileMode.Open))
            using (BinaryReader br = new BinaryReader(fs))
            {
                //Day for cycle
                // One record is 5 times of 8 bytes, 4 prices of 4, a volume of 8 and 3 counters of 4: 76 bytes.
                int countDay = (int)fs.Length / 76;
                // Bytes past the last full record are never read: an 800-byte file gives 10
                // records and leaves 40 bytes unread.
                for (int day = 0; day < countDay; day++)
                {
                    if (day % 10000 == 0)
                    {
                        GC.Collect();
                    }
                    CandleItem candleRead = new CandleItem();

                    // These reads must follow the record layout in order, since one out of place
                    // shifts every later value in this record and all after it; times are stored
                    // as raw ticks.
                    candleRead.Time.Add(new DateTime(br.ReadInt64()));
                    candleRead.LowTime.Add(new DateTime(br.ReadInt64()));
                    candleRead.HighTime.Add(new DateTime(br.ReadInt64()));
                    candleRead.CloseTime.Add(new DateTime(br.ReadInt64()));
                    candleRead.OpenTime.Add(new DateTime(br.ReadInt64()));

                    candleRead.Low.Add(br.ReadSingle());
                    candleRead.High.Add(br.ReadSingle());
                    candleRead.Open.Add(br.ReadSingle());
                    candleRead.Close.Add(br.ReadSingle());

                    candleRead.Volume.Add(br.ReadInt64());
                    candleRead.Spread.Add(br.ReadInt32());
                    candleRead.TickVolume.Add(br.ReadInt32());
                    candleRead.RealVolume.Add(br.ReadInt32());

                    candleRead.Source.Add(source);
                    itemFrame.CandelFrItems.Add(candleRead);

                }
            
            }
        }
    }
}
