/*
 * Serializable drop-down item that carries a candle series id alongside its base data.
 */
using System;

namespace ConstructorLib.Logic
{
    [Serializable]
    public class CandleSeriesDropDownList : BaseDropDownList
    {
        public string CandleId { get; set; }
    }
}
