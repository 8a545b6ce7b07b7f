using System;
namespace DralaTec.Model.Statistics
{
    /// <summary>
    /// Plain holder for statistics collected while a strategy runs. Unlike the other models here it
    /// raises no change notifications, so a bound view will not refresh when these values change.
    /// On a new instance every counter and amount is zero.
    /// </summary>
    public class StatisticTmpParam
    {

        /// <summary>
        /// Момент начала торгового дня
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Текущее количество сделок за подряд выигрывающих
        /// </summary>
        public int CurProfitSeriesDeal { get; set; }
        /// <summary>
        /// Текущее количество сделок за подряд проигрывающих
        /// </summary>
        public int CurLossSeriesDeal { get; set; }
        /// <summary>
        /// Количество денег, потраченных на выигрышные сделки
        /// </summary>
        public double ProfitPriceQty { get; set; }
        /// <summary>
        /// Количество денег, потраченных на проигрышные сделки
        /// </summary>
        public double LossPriceQty { get; set; }
        /// <summary>
        /// Максимальная прибыль, полученная за одну сделку в деньгах
        /// </summary>
        public double MaxProfit { get; set; }
        /// <summary>
        /// Максмиальная прибыль, полученно за одну сделку в процентах от вложенного количества денег
        /// </summary>
        public double MaxProfitPercents { get; set; }
        /// <summary>
        /// Наибольший убыток в процентах за сделку
        /// </summary>
        public double EquityProfitPercents { get; set; }


    }
}
