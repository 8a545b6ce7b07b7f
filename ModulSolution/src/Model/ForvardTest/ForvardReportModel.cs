using System.Collections.ObjectModel;

namespace ModulSolution.Model.ForvardTest
{
    /// <summary>
    /// Отчет форвардного теста по периоду: результаты оптимизации периода и система, выбранная для
    /// следующего (форвардного) периода
    /// </summary>
    public class ForvardReportModel
    {
        public ObservableCollection<ReportOptimModel> Reports { get; set; } = new ObservableCollection<ReportOptimModel>();

        public ReportOptimModel ReportOptimModel { get; set; }
    }
}
