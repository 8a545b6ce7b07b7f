using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeNor.Models.TimeFrameTransformModel
{
    /// <summary>
    /// Свечи истории, полученные от коннектора по одному инструменту и таймфрейму.
    /// </summary>
    [Serializable]
    [XmlRoot("candles")]
    public class Candles
    {
        public Candles()
        {
            Candle = new List<CandleModel>();
        }

        public Candles(int capacity)
        {
            Candle = new List<CandleModel>(capacity);
        }

        /// <summary>
        /// isLoaded - история получена
        /// </summary>
        public Candles(bool isLoaded) : this()
        {
            IsLoaded = isLoaded;
        }

        [XmlIgnore]
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Код периода коннектора
        /// </summary>
        [XmlAttribute]
        public string period { get; set; }

        /// <summary>
        /// Инструмент
        /// </summary>
        [XmlAttribute("seccode")]
        public string Security { get; set; }

        [XmlIgnore]
        public int TimeFrame { get; set; }

        [XmlIgnore]
        public int IntervalTimeFrame { get; set; }

        [XmlIgnore]
        public string TypeTimeFrame { get; set; }

        /// <summary>
        /// Подписка, через которую приходят свечи
        /// </summary>
        [XmlIgnore]
        public object Stream { get; set; }

        [XmlIgnore]
        public List<CandleModel> Candle { get; set; }
    }
}
