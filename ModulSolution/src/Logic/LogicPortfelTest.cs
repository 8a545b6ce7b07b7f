/*
 * Runs a portfolio test over the robots marked as selected. StartPortfelTest initializes the
 * shared test parameters and collects the selected robots. It then brackets the run with
 * LogicTestHistory start and stop, computing statistics in between through CalcStatistic, and
 * finally exposes the report's robot list as RobotsPortfel. Optimization results are appended to
 * PortfelOptim with sequential numbers. The constructor must run first, because it creates the
 * collections and the parameter object that every later call reads.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;

using Adapter.Logic;

using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;

using HistoryStorage.Model;

using BelbeNor.Models;

using DralaTec.Model;
namespace ModulSolution.Logic
{
    public class LogicPortfelTest
    {
        public ObservableCollection<PortfelTestRobotlAndScanerModel> RobotsPortfel;
        public ObservableCollection<ReportOptimPortfelModel> PortfelOptim;
        
        private  StatisticLogik _statLogic;
        private  StatisticLogik _statLogicOptim;

        private LogicTestHistory _logicTestHistory;

        /// <summary>
        /// Created once in the constructor and reused by every run; Init overwrites its settings
        /// each start, and the history object gets this same instance.
        /// </summary>
        private LogicTestParam _logicPortfelTest ;

        /// <summary>
        /// Запуск теста Портфеля роботов
        /// </summary>
        /// <param name="woker"></param>
        public void StartPortfelTest(
            Adapter.AllTerminals allTerminals, 
            DataRobots dataRobots, 
            Storages storageItem, 
            PeriodTestModel periodTest, 
            BackgroundWorker woker
            )
        {
            // Must come before the history is started, since LogicTestHistory takes this object as
            // its testParam.
            _logicPortfelTest
                .Init( 
                    storageItem, 
                    periodTest, 
                    woker, 
                    dataRobots );
            var produce = allTerminals.Produce;

            _statLogic = new StatisticLogik();

           
            //создаем списки с роботами которых будем тестировать
            List<BaseRobotModel> PorfelRobots = new List<BaseRobotModel>();

            foreach (var model in dataRobots.ModelRobot)
            {
                // Only robots explicitly flagged as selected join the portfolio; an empty
                // selection still runs with a count of zero.
                if (model.Selected == true)
                {
                    PorfelRobots.Add(model);
                }
            }

            _logicTestHistory=new LogicTestHistory();

            // Because the history shares this instance, setting CountRobots through it also
            // changes _logicPortfelTest.
            _logicTestHistory.testParam = _logicPortfelTest;
            _logicTestHistory.TypeTest = TypeTest.Portfel_optimization;
            _logicTestHistory.testParam.CountRobots = PorfelRobots.Count;
            _logicTestHistory.StartTest(PorfelRobots, storageItem);


            // Инициализация отчета
            ReportPortfelModel repotPortfel = new ReportPortfelModel();

            // Computed between StartTest and StopTest so the statistic can be attached to the
            // history before it is stopped.
            CalcStatistic(PorfelRobots, _statLogic);

            _logicTestHistory.Statistic = _statLogic.Statistic;

            _logicTestHistory.StopTest();

            // The report keeps the same statistic object as the history, not a separate copy;
            // afterwards RobotsPortfel is replaced by the report's collection.
            repotPortfel.ReportStatistics = _statLogic.Statistic;



            // report
            RobotsPortfel = repotPortfel.RobotsAndScaners;
        }
        /// <summary>
        /// Добавление результата оптимизации
        /// </summary>
        /// <param name="report">результат оптимизации</param>
        public void AddOptimResult(ReportOptimPortfelModel report)
        {
            // The number is the list size before adding, so reports are numbered 0, 1, 2 in
            // arrival order.
            report.NumberReport = PortfelOptim.Count;
            PortfelOptim.Add(report);
        }

        /// <summary>
        /// Подсчет статистики
        /// </summary>
        /// <param name="porfelRobots">список роботов участвующих в портфеле</param>
        /// <param name="statLogic">логика статистики</param>
        /// <param name="report">ссылка на оптимизационный отчет</param>
        private void CalcStatistic(List<BaseRobotModel> porfelRobots, StatisticLogik statLogic,ReportOptimPortfelModel report=null)
        {

            // ToList passes a fresh list built from the parameter time series.
            statLogic.Execute(porfelRobots, _logicPortfelTest.ListTime.ToList());

            var ListClosePriceForBench = _logicTestHistory.testParam.GeneralIncomList;

            // Appends every benchmark value from the shared parameters to the statistic's bench
            // points.
            for (int i = 0; i < ListClosePriceForBench.Count; i++)
            {
                statLogic.Statistic.ListIsBenchPoint.Add(ListClosePriceForBench[i]);
            }
            
            // Relative win rate is (WinRate - start) / (end - start): start 100, end 110, WinRate
            // 130 gives 30 / 10 = 3.
            var resultA = statLogic.Statistic.Benchmark1End-statLogic.Statistic.Benchmark1Start;

            // A flat benchmark would divide by zero, so the span becomes 1: start = end = 100,
            // WinRate 105 gives 5.
            if (resultA == 0)
                resultA = 1;
            var resultB = (statLogic.Statistic.WinRate - statLogic.Statistic.Benchmark1Start);

            statLogic.Statistic.RateRelWinRate = (resultB) / resultA;

            // The report is optional; the portfolio test passes none and only fills the shared
            // statistic.
            if (report != null)
            {
                report.Statistic = statLogic.Statistic;
            }
        }

        /// <summary>
        /// Остановка теста
        /// </summary>
        public void StopTest()
        {
        }


        /// <summary>
        /// Старт оптимизации
        /// </summary>
        public void StartOptmization()
        {
        }


        /// <summary>
        /// конструктор
        /// </summary>
        public LogicPortfelTest()
        {
            RobotsPortfel = new ObservableCollection<PortfelTestRobotlAndScanerModel>();
            PortfelOptim = new ObservableCollection<ReportOptimPortfelModel>();
            _logicPortfelTest=new LogicTestParam();
        }
    }
}
