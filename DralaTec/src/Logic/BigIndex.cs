using System;
using BelbeNor.Models.TimeFrameTransformModel;

namespace DralaTec.Logic
{
    /// <summary>
    /// Соответствие дневной свечи и первой свечи большего таймфрейма с её номером в ряду
    /// </summary>
    public class BigIndex
    {
        public DateTime Index1d { get; set; }

        public DateTime Index1h { get; set; }

        public int Inex1hIndex { get; set; }
    }

    /// <summary>
    /// Кластерная свеча (свеча с объемами по ценам)
    /// </summary>
    public class ClasterCandleModel : CandleModel
    {
    }
}
