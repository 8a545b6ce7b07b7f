namespace ModulSolution.Model
{
    /// <summary>
    /// Summary row for one portfolio of several robots. It carries the same figures as
    /// ReportOptimModel except the Sharpe ratio and the symbol, period and statistics members.
    /// CountRobots and NumberRobots are set independently, and nothing here keeps the count equal
    /// to the numbers listed. With no constructor, every figure starts at zero and NumberRobots at
    /// null.
    /// </summary>
    public class ReportOptimPortfelModel
    {
        #region Паблик пропы
        /// <summary>
        /// Номер лица для принятия решения
        /// </summary>
        public int NumberOptim { get; set; }
        /// <summary>
        /// Количество роботов
        /// </summary>
        public int CountRobots { get; set; }
        /// <summary>
        /// Номера  роботов {0 1 3..}
        /// </summary>
        public string NumberRobots { get; set; }
        /// <summary>
        /// Счистая прибыль/убыток в %
        /// </summary>
        public double YearProfitLossPercent { get; set; }
        /// <summary>
        /// Прибыль/убыток
        /// </summary>
        public double ProfitLoss { get; set; }
        /// <summary>
        /// Прибыль/убыток в %
        /// </summary>
        public double ProfitLossPercent { get; set; }
        /// <summary>
        /// Кол-во сделок
        /// </summary>
        public int CountDeals { get; set; }
        /// <summary>
        /// Средняя прибыль/убыток в сделке,пп
        /// </summary>
        public double AvgProfitLoss { get; set; }
        /// <summary>
        ///  Средняя прибыль/убыток в сделке,%
        /// </summary>
        public double AvgProfitLossPercent { get; set; }
        /// <summary>
        /// Кол-во прибыльных сделок
        /// </summary>
        public int CountProfitDeals { get; set; }
        /// <summary>
        /// Кол-во прибыльных сделок  в %
        /// </summary>
        public double CountProfitDealsPercent { get; set; }
        /// <summary>
        /// MaxDD
        /// </summary>
        public double MaxDd { get; set; }
        /// <summary>
        /// MaxDD , %
        /// </summary>
        public double MaxDdPercent { get; set; }
        /// <summary>
        /// ProftiFactor
        /// </summary>
        public double ProftiFactor { get; set; }
        /// <summary>
        /// Фактор Восстановления
        /// </summary>
        public double FactorRecovery { get; set; }
        /// <summary>
        /// Коэффициент выйгрыша
        /// </summary>
        public double KoefWinning { get; set; }
        #endregion

    }
}
