/*
 * Grid of forward-optimization results. Clicking a row runs the in-sample test for that row's
 * parameters if it has not been run yet, fills the statistics panes and opens a chart window
 * comparing forward, in-sample and total equity. CreateSource has to run before any handler,
 * because it stores the ForvardTesting host and the settings they use, adds one column per forward
 * parameter and binds the rows. The click handler turns each deal list into day offsets keyed by
 * accumulated profit and hands them to ReportModel, whose lines and tables drive the charts. A
 * menu item reruns the selected row on the host and selects its equity curve.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ModulSolution.BackTestingService;
using ModulSolution.Model;
using ModulSolution.Model.ForvardTest;
using ModulSolution.Model.OptimizationTrailing;
using ModulSolution.OptimizationService.TS_MT;
using ModulSolution.View.HistoryTest;
using DralaTec;
using DralaTec.NewResultModel;
using DralaTec.UserTimeFrameModule;
using BelbeNor;
using BelbeNor.CommonSettings;

namespace ModulSolution.View.ForvardTest
{
    public partial class UcForvardOptimizationResult : UserControl
    {
        #region Поля

        /// <summary>
        /// Supplies IdAccountSpots for the CreateChilds calls; assigned by CreateSource.
        /// </summary>
        private MainSettingsModel _main;

        /// <summary>
        /// Host that runs child tests and holds CurrentBackTestingModel and the equity chart;
        /// assigned by CreateSource.
        /// </summary>
        private ForvardTesting _uc;

        #endregion

        #region Конструктор

        public UcForvardOptimizationResult()
        {
            InitializeComponent();
        }
        #endregion
        #region Методы

        public void CreateSource(ForvardTesting uc, MainSettingsModel main,
            ObservableCollection<ForvardReportModel> reportList, List<ParamOptimizationModel> list, DralaTec.Model.BaseRobotModel brm)
        {
            _uc = uc;
            _main = main;

            // Adds one bound text column per forward parameter name, after any columns already in
            // the grid.
            foreach (string parameter in brm.GetForvardParameterList())
            {
                AddColumn(parameter, parameter);
            }

            DtgdReportOptimization.ItemsSource = reportList;
        }

        private void AddColumn(string name, string param)
        {
            var column = new DataGridTextColumn
            {
                Header = name,
                Binding = new Binding(param),
                ClipboardContentBinding = new Binding(param)
            };

            DtgdReportOptimization.Columns.Add(column);
        }

        /// <summary>
        /// Like AddColumn, but it adds the column to the detail grid.
        /// </summary>
        private void AddColumnDetail(string name, string param)
        {
            var column = new DataGridTextColumn
            {
                Header = name,
                Binding = new Binding(param),
                ClipboardContentBinding = new Binding(param)
            };

            DtgdDetail.Columns.Add(column);
        }
        private void DtgdReportOptimization_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Returns early unless the click lands on a data row.
            var item = ItemsControl.ContainerFromElement(DtgdReportOptimization, e.OriginalSource as DependencyObject) as DataGridRow;

            if (item == null || DtgdReportOptimization.SelectedIndex<0 )
                return;

            var report = (ForvardReportModel)DtgdReportOptimization.SelectedItems[0];
            if (report == null)
                return;

            // An unrun row is tested through CreateChilds, and the resulting model is kept on the
            // row so the next click reuses it instead of rerunning.
            if (report.TestingModel == null)
            {
                int id = _uc.CreateChilds(report, report.HistoryName, report.PointsFrom, report.PointsBefore, report.TypeMoney, _main.IdAccountSpots, 0);

                ChildModel child = null;
                int i = 0;
                // Finds the child whose ChildId matches the returned id and writes it back into
                // the same slot.
                foreach (var ch in _uc.CurrentBackTestingModel.OneHistoryTestingResults.ChildModels)
                {
                    if (ch.ChildId == id)
                    {
                        child = ch;
                        break;
                    }
                    i++;
                }

                _uc.CurrentBackTestingModel.OneHistoryTestingResults.ChildModels[i] = child;
                report.TestingModel = _uc.CurrentBackTestingModel;
            }


            ucStatTest.CreateSource(report.TestingModel.StatisticsPeople, report.TestingModel.StatisticsPersonAccountPoints);


            ucStatForvard.CreateSource(report.ForvardModel.StatisticsPeople, report.ForvardModel.StatisticsPersonAccountPoints);

            DtgdPersonalDeals.ItemsSource = report.TestingModel.StatisticsPeople;

            DtgdPersonalDealsForvard.ItemsSource = report.ForvardModel.StatisticsPeople;

            // The detail grid loses its columns on every row click.
            DtgdDetail.Columns.Clear();

            OptimizationResultModel testingModel = report.TestingModel;


            ReportModel reportModel;



            var message = testingModel.MessageForvard;

            // q is the absolute forward profit per overnight-position day, falling back to 10000
            // when there are no such days; for example, 300 over 12 days gives 25.
            var q = message.OvernightPositionDays > 0 ? Math.Abs(message.DealsProfit / message.OvernightPositionDays) : 10000;


            // Accumulated profit value to day offset: the first deal's value starts at 0, and each
            // newly seen value starts at the last list entry plus its deal's days since the first
            // deal.
            var profitChageDictionaryF = new Dictionary<double, int>();

            var periodArrayF = new List<int>();

            // DealsSale may be empty; its first entry is read only when it holds a deal.
            DateTime dateChangeF = report.ForvardModel.DealsSale.Any() ? report.ForvardModel.DealsSale[0].Period : DateTime.MinValue;
            if (report.ForvardModel.DealsSale.Any())
                profitChageDictionaryF.Add(report.ForvardModel.DealsSale[0].ProfitAccumulation, 0);

            // With no forward deals this loop does not run, and periodArrayF stays empty.
            foreach (var deal in report.ForvardModel.DealsSale)
            {

                if (!profitChageDictionaryF.ContainsKey(deal.ProfitAccumulation))
                {
                    int period = 0;
                    if (periodArrayF.Count > 0) period = periodArrayF[periodArrayF.Count - 1];
                    profitChageDictionaryF.Add(deal.ProfitAccumulation, period + deal.Period.Subtract(dateChangeF).Days);
                }

                // For example, deals on days 0, 3 and 4 with accumulations 50, 80 and 80 give
                // offsets {50:0, 80:3} and the list 0, 6, 7.
                periodArrayF.Add((profitChageDictionaryF[deal.ProfitAccumulation] + deal.Period.Subtract(dateChangeF).Days));
            }

             reportModel = new ReportModel(report.ForvardModel.startPeriodForvard, report.ForvardModel.DealsSale, message.DealsProfit, Math.Abs(q), periodArrayF);


            



            var profitChageDictionary = new Dictionary<double, int>();

            var periodArray = new List<int>();

             // The in-sample deal list must not be empty; dateChangeF is reassigned to its first
             // deal's date.
             dateChangeF = testingModel.DealsSale[0].Period;
            profitChageDictionary.Add(testingModel.DealsSale[0].ProfitAccumulation, 0);

            foreach (var deal in testingModel.DealsSale)
            {

                if (!profitChageDictionary.ContainsKey(deal.ProfitAccumulation))
                {
                    int period = 0;
                    if (periodArray.Count > 0) period = periodArray[periodArray.Count - 1];
                    profitChageDictionary.Add(deal.ProfitAccumulation, period + deal.Period.Subtract(dateChangeF).Days);
                }

                periodArray.Add((profitChageDictionary[deal.ProfitAccumulation] + deal.Period.Subtract(dateChangeF).Days));
            }



            // Profit and overnight days come straight from testingModel here, not from a message.
            var reportModelT = new ReportModel(testingModel.StartPeriod, testingModel.DealsSale, testingModel.ProfitLoss, Math.Abs(testingModel.OvernightPositionDays > 0 ? testingModel.ProfitLoss / testingModel.OvernightPositionDays : 10000), periodArray);





            // The total section repeats the in-sample offsets over the same deals but takes its
            // profit figure from MessageTotal.
            message = report.TestingModel.MessageTotal;

            var q2 = message.OvernightPositionDays > 0 ? Math.Abs(message.DealsProfit / message.OvernightPositionDays) : 10000;


            var profitChageDictionaryT = new Dictionary<double, int>();

            var periodArrayT = new List<int>();

            DateTime dateChangeT = report.TestingModel.DealsSale[0].Period;
            profitChageDictionaryT.Add(report.TestingModel.DealsSale[0].ProfitAccumulation, 0);

            foreach (var deal in report.TestingModel.DealsSale)
            {
              
                if (!profitChageDictionaryT.ContainsKey(deal.ProfitAccumulation))
                {
                    int period = 0;
                    if (periodArrayT.Count > 0) period = periodArrayT[periodArrayT.Count - 1];
                    profitChageDictionaryT.Add(deal.ProfitAccumulation, period + deal.Period.Subtract(dateChangeT).Days);
                }

                periodArrayT.Add((profitChageDictionaryT[deal.ProfitAccumulation] + deal.Period.Subtract(dateChangeT).Days));
            }

         


            var reportModel1 = new ReportModel(report.TestingModel.StartPeriod, report.TestingModel.DealsSale, message.DealsProfit, Math.Abs(q2), periodArrayT);

            // Only this model gets CreateReportResult before its Line and Disp are read.
            reportModel1.CreateReportResult();

           




            ChartResultViewer chartResultViewer = new ChartResultViewer();








         
            // The total model fills the Test and TestDisp series, and the forward model fills F
            // and FDisp.
            for (int i = 0; i < reportModel1.Line.Count; i++)
                chartResultViewer.Chart.Series["Test"].Points.Add(reportModel1.Line[i]);
            for (int i = 0; i < reportModel1.Disp.Count; i++)
                chartResultViewer.Chart.Series["TestDisp"].Points.Add(reportModel1.Disp[i]);

            for (int i = 0; i < reportModel.Line.Count; i++)
                chartResultViewer.Chart.Series["F"].Points.Add(reportModel.Line[i]);
            for (int i = 0; i < reportModel.Disp.Count; i++)
                chartResultViewer.Chart.Series["FDisp"].Points.Add(reportModel.Disp[i]);
            
            // The in-sample and forward DtieResult tables each feed a pair of charts.
            chartResultViewer.Chart1.DataSource = reportModelT.DtieResult;
            chartResultViewer.Chart2.DataSource = reportModelT.DtieResult;

            chartResultViewer.Chart1F.DataSource = reportModel.DtieResult;
            chartResultViewer.Chart2F.DataSource = reportModel.DtieResult;

            // Shows the number of days between the in-sample start and the forward start.
            chartResultViewer.TotalDay.Text = "За 100% периода- " + report.ForvardModel.startPeriodForvard.Subtract(testingModel.StartPeriod).Days.ToString() + " дней";

            DetailPortfolioTesting detaiPortfolioTestingWindow = new DetailPortfolioTesting(chartResultViewer);
            detaiPortfolioTestingWindow.ShowDialog();

        

            
          
        }

        private void DtgdDetail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


            if (DtgdDetail.SelectedIndex < 0 || DtgdDetail.SelectedItems.Count <= 0) return;
            var report = (BackTestingDealModel)DtgdDetail.SelectedItems[0];
            if (report == null) return;
            DetailTestingDeals detailTestingResultWindow = new DetailTestingDeals(_uc, report);
            // Opens a modal detail window for the first selected deal, passing the host view.
            detailTestingResultWindow.ShowDialog();

        }

        #endregion

        private void MnitApplayNewSetting_OnClick(object sender, RoutedEventArgs e)
        {
            // Reruns the selected row on every call, without caching it as the row click does.
            if (DtgdReportOptimization.SelectedItems.Count <= 0)
                return;

            var report = (ForvardReportModel)DtgdReportOptimization.SelectedItems[0];
            if (report == null)
                return;
            // Runs the row's parameters, retitles the host chart's first title and highlights the
            // new child's equity.
            int id = _uc.CreateChilds(report, report.HistoryName, report.PointsFrom, report.PointsBefore, report.TypeMoney, _main.IdAccountSpots, 0);
            _uc.AxeChart.Titles[0].Text = "Выбранный робот - " + report.RobotName + ", Параметр №" + report.Id;
            _uc.SetSelectedChildEquity(id);
        }

        private void MnitChangeSetting_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
