using System.Collections.ObjectModel;
using HistoryStorage.Model;

using ModulSolution.Model;
using ModulSolution.Model.ForvardTest;

using DralaTec.Model;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Entry points for picking systems from optimisation or forward-test reports; the bodies are
    /// empty, so the calls change nothing.
    /// </summary>
    public class LogicSelectedSystem
    {
        private int roundTo;

        public void Execute(DataRobots dataRobots,
                            ObservableCollection<ReportOptimModel> reports,
                            int countOptim)
        {
        }

        public void ExecuteForvard(DataRobots dataRobots,
                                    ObservableCollection<ReportOptimModel> reports,
                                    int countOptim)
        {
        }

        /// <summary>
        /// Overload taking forward-test reports instead of optimisation reports.
        /// </summary>
        public void ExecuteForvard(DataRobots dataRobots,
                                   ObservableCollection<ForvardReportModel> reports,
                                   int countOptim)
        {
        }
    }
}
