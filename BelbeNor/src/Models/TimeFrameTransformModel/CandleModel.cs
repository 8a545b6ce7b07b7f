using System;

namespace BelbeNor.Models.TimeFrameTransformModel
{
    /// <summary>
    /// Свеча (или тик, у которого все четыре цены равны цене сделки).
    /// </summary>
    [Serializable]
    public class CandleModel
    {
        /// <summary>
        /// Время начала свечи
        /// </summary>
        public DateTime DateTime { get; set; }

        public double Open { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Close { get; set; }

        public double Volume { get; set; }

        public int Vol { get; set; }

        /// <summary>
        /// Период таймфрейма, из которого прочитана свеча
        /// </summary>
        public int Timeframe { get; set; }

        /// <summary>
        /// Цены свечи, прочитанной из файла (CfgStorages.GetRowdata): те же Open, High, Low и Close,
        /// которые читают тест и графики
        /// </summary>
        public double OpenBid { get { return Open; } set { Open = value; } }

        public double MaxBid { get { return High; } set { High = value; } }

        public double MinBid { get { return Low; } set { Low = value; } }

        public double CloseBid { get { return Close; } set { Close = value; } }

        /// <summary>
        /// Биржевое время тика
        /// </summary>
        public DateTime TimeMarketTick { get; set; }

        /// <summary>
        /// Время добавления тика
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// Поля строки файла, из которой прочитана свеча
        /// </summary>
        public string[] DataStringArray { get; set; }
    }
}
