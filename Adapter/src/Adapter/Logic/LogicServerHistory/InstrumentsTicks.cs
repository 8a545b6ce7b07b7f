using System.Collections.Generic;
using BelbeNor.Table;

namespace Adapter.Logic.LogicServerHistory
{
    /// <summary>
    /// Подписка на тики по инструменту (все сделки рынка или нет) и инструменты подписки
    /// </summary>
    public class InstrumentsTicks
    {
        public ISecurity Sec { get; set; }

        public bool isAllTick { get; set; }

        /// <summary>
        /// Номер последней полученной сделки
        /// </summary>
        public long LastTick { get; set; }

        public List<InstrumentsTicks> SecList { get; set; } = new List<InstrumentsTicks>();

        /// <summary>
        /// Инструмент в команде подписки на тики коннектора: с какой сделки слать тики
        /// </summary>
        public string GetTicksCommand(bool isAllTick)
        {
            return "<security><board>" + Sec.ClassCode + "</board><seccode>" + Sec.Seccode + "</seccode><tradeno>"
                + LastTick + "</tradeno></security>";
        }
    }
}
