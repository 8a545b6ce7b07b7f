using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Свеча истории от поставщика данных.
    /// </summary>
    public class Candle
    {
        public DateTime Date { get; set; }

        public double Open { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Close { get; set; }

        public double Volume { get; set; }

        /// <summary>
        /// Открытый интерес
        /// </summary>
        public double Oi { get; set; }
    }
}
