using System;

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
    }
}
