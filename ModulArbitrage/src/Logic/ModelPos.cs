namespace ModulArbitrage.Logic
{
    using System;
    using System.Collections.Generic;

    using ModulArbitrage.Models;

    using DralaTec.Data;
    using DralaTec.Model.Interfaces;

    /// <summary>
    /// Position state for one instrument of the pair, adding timing and volume fields to the base
    /// instrument model.
    /// </summary>
    public class ModelPos : NewArbiInstrModel
    {
        public DateTime LastTimeCheck { get; set; } // Время, когда было последнее проверка цен
        public double CurOpenPosMarket { get; set; } // Текущая открытая позиция
        public double CurClosePosMarket { get; set; } // Текущая закрытая позиция
        /// <summary>
        /// Ratio between the two legs' volumes used when opening, so both sides stay proportional.
        /// </summary>
        public double KoefvolOpenMarket { get; set; } // Коэфициент пропорционального соотношения при открытии
        public IList<IPosition> Pos { get; set; }
        public FinInfoInstrument FinInfo { get; set; }
        
    }
}
