using System;
using System.Collections.Generic;
using HistoryStorage.Model;
using DralaTec.Model.Statistics;

namespace ModulSolution.Model
{
    /// <summary>
    /// Result row for one optimization run. There is no constructor, so numeric figures start at
    /// zero and every reference member at null until whoever fills the row assigns it.
    /// </summary>
    public class ReportOptimModel
    {
        private SelectedSystemModel _selectSystem;
        #region Паблик пропы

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
        /// <summary>
        /// Коэффициент Шарпа
        /// </summary>
        public double KoefSharp { get; set; }
        /// <summary>
        /// Номер лица для принятия решения
        /// </summary>
        public int NumberOptim { get; set; }

        /// <summary>
        /// Папка сохраненного прохода (Portfel.txt и BaseHistoryTrading.zip)
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Neither list is created here, so callers must assign Value and NormaValues before
        /// enumerating or adding to them.
        /// </summary>
        public List<double> Value { get; set; }

        public List<NormaModel> NormaValues { get; set; }

        public SymbolDetailModel SymbolDetail { get; set; }

        public string Symbol { get; set; }

        public string ClassCode { get; set; }

        public Statistic StatisticsHistory { get; set; }

        public Statistic StatisticsReal { get; set; }

        /// <summary>
        /// All four dates default to DateTime.MinValue, and nothing here checks that a start
        /// precedes its end.
        /// </summary>
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public DateTime StartReal { get; set; }

        public DateTime EndReal { get; set; }

        public double RrDd { get; set; }

        public double Ratio { get; set; }

        /// <summary>
        /// Plain wrapper over _selectSystem with no validation. Like the other properties, it
        /// raises no change notification when reassigned.
        /// </summary>
        public SelectedSystemModel SelectSystem
        {
            get { return _selectSystem; }
            set { _selectSystem = value; }
        }

        #endregion
    }
}
