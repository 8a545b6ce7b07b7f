using System;

namespace Adapter.Model
{
    /// <summary>
    /// Тик из хранилища истории в БД
    /// </summary>
    public class Tick
    {
        public DateTime Time { get; set; }
        public double Bid { get; set; }
        public double BidSize { get; set; }
        public double Ask { get; set; }
        public double AskSize { get; set; }
        public double Last { get; set; }
    }
}
