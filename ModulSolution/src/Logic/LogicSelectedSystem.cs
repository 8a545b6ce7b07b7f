/*
 * Marks the most profitable optimization reports with places 1, 2, … by profit. This is done over
 * a whole list, separately for each Start–End period, or inside each forward-test entry. For
 * forward tests, the place-1 report is also stored on the entry.
 */
using System.Collections.ObjectModel;
using System.Linq;
using HistoryStorage.Model;

using ModulSolution.Model;
using ModulSolution.Model.ForvardTest;

using DralaTec.Model;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Выбор систем из результатов оптимизации: countOptim лучших по прибыли получают место 1, 2, ...
    /// </summary>
    public class LogicSelectedSystem
    {
        private int roundTo;

        public void Execute(DataRobots dataRobots,
                            ObservableCollection<ReportOptimModel> reports,
                            int countOptim)
        {
            var place = 1;
            // Sorting is descending by ProfitLoss and stable, so equal profits keep their
            // collection order; with countOptim 3, profits 5, 9, 7, 9 give places 1 and 2 to the
            // two 9s, then 3 to the 7. A countOptim of zero or less marks nothing, and reports
            // outside the top keep their previous SelectSystem.
            foreach (var report in reports.OrderByDescending(r => r.ProfitLoss).Take(countOptim))
                report.SelectSystem = new SelectedSystemModel { Place = place++ };
        }

        /// <summary>
        /// Выбор в каждом периоде оптимизации (Start - End) отдельно
        /// </summary>
        public void ExecuteForvard(DataRobots dataRobots,
                                    ObservableCollection<ReportOptimModel> reports,
                                    int countOptim)
        {
            // The anonymous key compares Start and End by value, so reports sharing both dates are
            // ranked together; the new collection holds the same report objects, so places land on
            // the originals.
            foreach (var period in reports.GroupBy(r => new { r.Start, r.End }))
                Execute(dataRobots, new ObservableCollection<ReportOptimModel>(period), countOptim);
        }

        /// <summary>
        /// Форвардный тест: в каждом периоде - лучшая система его оптимизации
        /// </summary>
        public void ExecuteForvard(DataRobots dataRobots,
                                   ObservableCollection<ForvardReportModel> reports,
                                   int countOptim)
        {
            foreach (var forvard in reports)
            {
                Execute(dataRobots, forvard.Reports, countOptim);
                // Gives null when Reports has no entry with place 1, for example when it is empty.
                forvard.ReportOptimModel = forvard.Reports.FirstOrDefault(r => r.SelectSystem?.Place == 1);
            }
        }
    }
}
