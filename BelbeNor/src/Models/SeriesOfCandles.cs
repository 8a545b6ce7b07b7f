using System;

namespace BelbeNor.Models
{
    /// <summary>
    /// Ряд свечей для записи в файл истории и чтения из него
    /// </summary>
    public class SeriesOfCandles
    {
        /// <summary>
        /// Defaults to an empty array, so a new series has zero candles rather than null.
        /// </summary>
        public ServerTime[] Candles { get; set; } = new ServerTime[0];
    }

    /// <summary>
    /// Свеча файла истории: цены, объем, открытый интерес, число заявок и спред; у кластера -
    /// его высота в тиках и длительность
    /// </summary>
    public class ServerTime
    {
        public DateTime Date { get; set; }
        public decimal Open { get; set; }
        public decimal High { get; set; }
        public decimal Low { get; set; }
        public decimal Close { get; set; }
        public int Volume { get; set; }
        public decimal Value { get; set; }
        public int ClasterHigh { get; set; }
        public int ClasterTime { get; set; }
        public long Oi { get; set; }
        public int BidCount { get; set; }
        public int AskCount { get; set; }
        public decimal Spread { get; set; }

        /// <summary>
        /// Тик: цена, последняя цена, объем и число сделок
        /// </summary>
        public ServerTime(DateTime date, decimal price, decimal close, int volume, int count, long oi, int bidCount, int askCount, decimal spread)
            : this(date, price, Math.Max(price, close), Math.Min(price, close), close, volume, count, oi, bidCount, askCount, spread)
        {
        }

        /// <summary>
        /// Tick with cluster fields. As in the plain tick form, High and Low are the larger and
        /// smaller of price and close, and the deal count goes into Value. Price 101 and close 100
        /// give High 101 and Low 100.
        /// </summary>
        public ServerTime(DateTime date, decimal price, decimal close, int volume, int count, int clasterHigh, int clasterTime, long oi, int bidCount, int askCount, decimal spread)
            : this(date, price, close, volume, count, oi, bidCount, askCount, spread)
        {
            // Set after the chained constructor, which leaves both at 0.
            ClasterHigh = clasterHigh;
            ClasterTime = clasterTime;
        }

        /// <summary>
        /// Full candle; ClasterHigh and ClasterTime stay 0 here.
        /// </summary>
        public ServerTime(DateTime date, decimal open, decimal high, decimal low, decimal close, int volume, decimal value, long oi, int bidCount, int askCount, decimal spread)
        {
            Date = date;
            Open = open;
            High = high;
            Low = low;
            Close = close;
            Volume = volume;
            Value = value;
            Oi = oi;
            BidCount = bidCount;
            AskCount = askCount;
            Spread = spread;
        }

        public ServerTime(DateTime date, decimal open, decimal high, decimal low, decimal close, int volume, decimal value, int clasterHigh, int clasterTime, long oi, int bidCount, int askCount, decimal spread)
            : this(date, open, high, low, close, volume, value, oi, bidCount, askCount, spread)
        {
            ClasterHigh = clasterHigh;
            ClasterTime = clasterTime;
        }
    }
}
