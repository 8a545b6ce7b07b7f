using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralranor.Source;

namespace BelbeNor.Models.TimeFrameTransformModel
{
    /// <summary>
    /// Таймфрейм: период и тип (CfgBelbeNor.TypeTimeFrame*), например 5 и "Minutes".
    /// </summary>
    [Serializable]
    public class TimeFrameItem : ViewModelBase
    {
        private int _period;
        private string _type;

        public int Period
        {
            get { return _period; }
            set { Set(ref _period, value); }
        }

        public string Type
        {
            get { return _type; }
            set { Set(ref _type, value); }
        }

        /// <summary>
        /// Инструмент таймфрейма
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Период и тип в имени файла ряда свечей: символ, Value и StepPeriod
        /// </summary>
        public int Value => Period;

        public string StepPeriod => Type;

        /// <summary>
        /// Свечи ряда, прочитанные для скрипта
        /// </summary>
        [XmlIgnore]
        public List<CandleItem> CandelFrItems { get; } = new List<CandleItem>();
    }
}
