/*
 * Grid of best forward-test results. A row click runs or reuses the in-sample test for that row's
 * parameter set, then opens a window that charts its in-sample, forward and total equity.
 * CreateSource must be called first, because it stores the ForvardTesting host and the settings
 * that every handler dereferences, then adds one column per forward parameter and binds the rows.
 * For each of three deal lists, the click handler builds a list of day offsets and passes it with
 * profit figures into a ReportModel, whose lines and tables feed the chart viewer. A context-menu
 * item reruns the selected set on the host and highlights its equity curve.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ModulSolution.BackTestingService;
using ModulSolution.Model;
using ModulSolution.OptimizationService.TS_MT;
using ModulSolution.View.HistoryTest;
using DralaTec;
using DralaTec.NewResultModel;
using DralaTec.UserTimeFrameModule;
using BelbeNor;
using BelbeNor.CommonSettings;

namespace ModulSolution.View.ForvardTest
{
    public partial class UcForvardBestResult : UserControl
    {
        #region Поля

        /// <summary>
        /// Settings whose IdAccountSpots goes into every CreateChilds call; assigned by
        /// CreateSource.
        /// </summary>
        private MainSettingsModel _main;

        /// <summary>
        /// Host view that runs child tests and owns the current back-testing model and the equity
        /// chart; assigned by CreateSource.
        /// </summary>
        private ForvardTesting _uc;

        #endregion

        #region Конструктор

        public UcForvardBestResult()
        {
            InitializeComponent();
        }
        #endregion
        #region Методы

        public void CreateSource(ForvardTesting uc, MainSettingsModel main,
            ObservableCollection<BestResultForvardModel> reportList, List<ParamOptimizationModel> list, DralaTec.Model.BaseRobotModel brm)
        {
            _uc = uc;
            _main = main;

            // Adds one text column per forward parameter name, bound to the row property of the
            // same name and appended after any existing columns.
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
        /// Binds through the row's Main object, so a param X reads row.Main.X.
        /// </summary>
        private void AddColumnMain(string name, string param)
        {
            var column = new DataGridTextColumn
            {
                Header = name,
                Binding = new Binding("Main." + param),
                ClipboardContentBinding = new Binding("Main." + param)
            };

            DtgdReportOptimization.Columns.Add(column);
        }

        /// <summary>
        /// Same as AddColumnMain, but the path goes through the row's OnlyMain object.
        /// </summary>
        private void AddColumnOnlyMain(string name, string param)
        {
            var column = new DataGridTextColumn
            {
                Header = name,
                Binding = new Binding("OnlyMain." + param),
                ClipboardContentBinding = new Binding("OnlyMain." + param)
            };

            DtgdReportOptimization.Columns.Add(column);
        }

        private void DtgdReportOptimization_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Maps the clicked element to its row, so clicks outside any row return early.
            var item = ItemsControl.ContainerFromElement(DtgdReportOptimization, e.OriginalSource as DependencyObject) as DataGridRow;

            if (item == null || DtgdReportOptimization.SelectedIndex<0 )
                return;

            var report = (BestResultForvardModel)DtgdReportOptimization.SelectedItems[0];
            if (report == null)
                return;

            // A null TestingModel means this set has not been run yet. CreateChilds runs it and
            // returns a child id, the child is found in the host's current results, and the host's
            // model is stored on the row so later clicks skip the rerun.
            if (report.Main.TestingModel == null)
            {
                int id = _uc.CreateChilds(report.Main, report.Main.HistoryName, report.Main.PointsFrom, report.Main.PointsBefore, report.Main.TypeMoney, _main.IdAccountSpots, 0);

                ChildModel child = null;
                int i = 0;
                // Linear search by ChildId; i stops at the matching child's index, and that child
                // is written back to the same slot.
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
                report.Main.TestingModel = _uc.CurrentBackTestingModel;
            }


            // The statistics panes put the in-sample and forward results side by side.
            ucStatTest.CreateSource(report.Main.TestingModel.StatisticsPeople, report.Main.TestingModel.StatisticsPersonAccountPoints);


            ucStatForvard.CreateSource(report.Main.ForvardModel.StatisticsPeople, report.Main.ForvardModel.StatisticsPersonAccountPoints);

            DtgdPersonalDeals.ItemsSource = report.Main.TestingModel.StatisticsPeople;

            DtgdPersonalDealsForvard.ItemsSource = report.Main.ForvardModel.StatisticsPeople;

            DtgdDetail.Columns.Clear();

            OptimizationResultModel testingModel = report.Main.TestingModel;


            ReportModel reportModel;



            var message = testingModel.MessageForvard;

            var q = message.OvernightPositionDays > 0 ? Math.Abs(message.DealsProfit / message.OvernightPositionDays) : 10000;


            // Maps each distinct ProfitAccumulation value to a day offset. The first deal's value
            // gets 0, and a value first seen later gets the last appended entry plus that deal's
            // days since the first deal.
            var profitChageDictionaryF = new Dictionary<double, int>();

            var periodArrayF = new List<int>();

            // DealsSale must hold at least one deal, because its first entry sets the day origin.
            DateTime dateChangeF = report.Main.ForvardModel.DealsSale[0].Period;
            profitChageDictionaryF.Add(report.Main.ForvardModel.DealsSale[0].ProfitAccumulation, 0);

            foreach (var deal in report.Main.ForvardModel.DealsSale)
            {

                if (!profitChageDictionaryF.ContainsKey(deal.ProfitAccumulation))
                {
                    int period = 0;
                    if (periodArrayF.Count > 0) period = periodArrayF[periodArrayF.Count - 1];
                    profitChageDictionaryF.Add(deal.ProfitAccumulation, period + deal.Period.Subtract(dateChangeF).Days);
                }

                // Each deal appends its value's offset plus its own days since the first deal. For
                // example, deals on days 0, 2 and 5 with accumulations 100, 100 and 150 give
                // offsets {100:0, 150:7} and the list 0, 2, 12.
                periodArrayF.Add((profitChageDictionaryF[deal.ProfitAccumulation] + deal.Period.Subtract(dateChangeF).Days));
            }

             reportModel = new ReportModel(report.Main.ForvardModel.startPeriodForvard, report.Main.ForvardModel.DealsSale, message.DealsProfit, Math.Abs(q), periodArrayF);


            



            // In-sample section: the same offset scheme runs over testingModel.DealsSale, with
            // dateChangeF reused as its day origin.
            var profitChageDictionary = new Dictionary<double, int>();

            var periodArray = new List<int>();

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



            // This model takes profit and overnight days from testingModel itself rather than from
            // a message, with the same 10000 fallback.
            var reportModelT = new ReportModel(testingModel.StartPeriod, testingModel.DealsSale, testingModel.ProfitLoss, Math.Abs(testingModel.OvernightPositionDays > 0 ? testingModel.ProfitLoss / testingModel.OvernightPositionDays : 10000), periodArray);





            // Total section: the profit now comes from MessageTotal, while the offsets run over
            // the same in-sample deals again and so give the same list as the in-sample section.
            message = report.Main.TestingModel.MessageTotal;

            var q2 = message.OvernightPositionDays > 0 ? Math.Abs(message.DealsProfit / message.OvernightPositionDays) : 10000;


            var profitChageDictionaryT = new Dictionary<double, int>();

            var periodArrayT = new List<int>();

            DateTime dateChangeT = report.Main.TestingModel.DealsSale[0].Period;
            profitChageDictionaryT.Add(report.Main.TestingModel.DealsSale[0].ProfitAccumulation, 0);

            foreach (var deal in report.Main.TestingModel.DealsSale)
            {
              
                if (!profitChageDictionaryT.ContainsKey(deal.ProfitAccumulation))
                {
                    int period = 0;
                    if (periodArrayT.Count > 0) period = periodArrayT[periodArrayT.Count - 1];
                    profitChageDictionaryT.Add(deal.ProfitAccumulation, period + deal.Period.Subtract(dateChangeT).Days);
                }

                periodArrayT.Add((profitChageDictionaryT[deal.ProfitAccumulation] + deal.Period.Subtract(dateChangeT).Days));
            }

         


            var reportModel1 = new ReportModel(report.Main.TestingModel.StartPeriod, report.Main.TestingModel.DealsSale, message.DealsProfit, Math.Abs(q2), periodArrayT);

            // CreateReportResult is called only on this model before its Line and Disp are read
            // below.
            reportModel1.CreateReportResult();

           




            ChartResultViewer chartResultViewer = new ChartResultViewer();








         
            // Series Test and TestDisp get the total model's points, and F and FDisp get the
            // forward model's points; ChartResultViewer must define all four series names.
            for (int i = 0; i < reportModel1.Line.Count; i++)
                chartResultViewer.Chart.Series["Test"].Points.Add(reportModel1.Line[i]);
            for (int i = 0; i < reportModel1.Disp.Count; i++)
                chartResultViewer.Chart.Series["TestDisp"].Points.Add(reportModel1.Disp[i]);

            for (int i = 0; i < reportModel.Line.Count; i++)
                chartResultViewer.Chart.Series["F"].Points.Add(reportModel.Line[i]);
            for (int i = 0; i < reportModel.Disp.Count; i++)
                chartResultViewer.Chart.Series["FDisp"].Points.Add(reportModel.Disp[i]);
            
            chartResultViewer.Chart1.DataSource = reportModelT.DtieResult;
            chartResultViewer.Chart2.DataSource = reportModelT.DtieResult;

            chartResultViewer.Chart1F.DataSource = reportModel.DtieResult;
            chartResultViewer.Chart2F.DataSource = reportModel.DtieResult;

            // The day count from the in-sample start to the forward start is shown as the full
            // period length.
            chartResultViewer.TotalDay.Text = "За 100% периода- " + report.Main.ForvardModel.startPeriodForvard.Subtract(testingModel.StartPeriod).Days.ToString() + " дней";

            DetailPortfolioTesting detaiPortfolioTestingWindow = new DetailPortfolioTesting(chartResultViewer);
            detaiPortfolioTestingWindow.ShowDialog();

        

            
          
        }

        private void DtgdDetail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


            if (DtgdDetail.SelectedIndex < 0 || DtgdDetail.SelectedItems.Count <= 0) return;
            // Opens a modal window for the first selected deal, passing the host view along with
            // it.
            var report = (BackTestingDealModel)DtgdDetail.SelectedItems[0];
            if (report == null) return;
            DetailTestingDeals detailTestingResultWindow = new DetailTestingDeals(_uc, report);
            detailTestingResultWindow.ShowDialog();

        }

        #endregion

        private void MnitApplayNewSetting_OnClick(object sender, RoutedEventArgs e)
        {
            // Unlike the row click, this calls CreateChilds every time and stores nothing on the
            // row.
            if (DtgdReportOptimization.SelectedItems.Count <= 0)
                return;

            var report = (BestResultForvardModel)DtgdReportOptimization.SelectedItems[0];
            if (report == null)
                return;
            int id = _uc.CreateChilds(report.Main, report.Main.HistoryName, report.Main.PointsFrom, report.Main.PointsBefore, report.Main.TypeMoney, _main.IdAccountSpots, 0);
            // Relabels the host chart's first title with the robot name and the set's Id, then
            // highlights the equity of the child just created; the chart must already have at
            // least one title.
            _uc.AxeChart.Titles[0].Text = "Выбранный робот - " + report.Main.RobotName + ", Параметр №" + report.Main.Id;
            _uc.SetSelectedChildEquity(id);
        }

        private void MnitChangeSetting_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
