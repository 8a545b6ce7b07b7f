/*
 * Runs the forward test on a background worker and manages the parameter grid, the best-result
 * table and the list of robots. Each worker pass builds parameter combinations and moves the time
 * iterator, starts the test, polls until every robot has finished, and then closes the series,
 * until the iterator reaches the end time or the stop flag is set. Progress code 101 delivers a
 * finished report that updates the best values for net profit, profit factor and recovery factor.
 * Other codes are plain percentages. The completion handler builds the report unless an error
 * ended the run. Grid and menu handlers edit the parameter list and the shared robot list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using ModulSolution.Helpers;
using ModulSolution.Logic;
using ModulSolution.Logic.TestingPortfelForvard;
using ModulSolution.Model;
using ModulSolution.Model.ForvardTest;
using StyleAndControls.Controls;

namespace ModulSolution.View.ForvardTest
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Model;
    using ViewModel;

    public partial class ForvardTesting
    {
        /// <summary>
        /// запуск воркера
        /// </summary>
        private void Work(object sender, DoWorkEventArgs e)
        {
            // The outer loop runs one forward step per pass until the time iterator reaches
            // EndTimeTest or the worker is cancelled. The stop flag is polled separately, because
            // the stop button sets that flag and does not call CancelAsync.
            try
            {
                while (LogicOptimizManag.DateTimeIterator < LogicOptimizManag.EndTimeTest &&
                       !woker.CancellationPending)
                {
                    //создаем все комбинации оптимизации для каждого робота 
                    this.CombinationForvard();

                    // запускаем оптимизацию
                    if (this._logicTest.TrueToLaunch)
                        this._logicTest.DoTest(_portfelRobotmodel);

                    // цикл ждет, когда потоки выполнятся
                    while (this._logicTest.LogicrobotTestHistory.RbotsForCalculationCount >
                           this._logicTest.LogicrobotTestHistory.RobotsCalculateComplete)
                    {
                        // если нажали кнопку стоп - процент и воркер обнулится 
                        if (LogicOptimizManag.StopAll)
                        {
                            // Setting Cancel makes RunWorkerCompleted see Cancelled as true.
                            e.Cancel = true;
                            // This break leaves only the waiting loop; the check after the loop
                            // then leaves the outer loop.
                            break;
                        }

                        // Polls every 10 ms until the finished-robot count catches up with the
                        // number of robots sent for calculation.
                        Thread.Sleep(10);
                    }

                    if (LogicOptimizManag.StopAll) break;

                    // The stop flag passed here is false, because a raised flag has already left
                    // the loop.
                    this._logicTest.CompleteTestSeries(LogicOptimizManag.StopAll);
                    LogicOptimizManag.SensetiveCounter =
                        this._logicTest.LogicrobotTestHistory.WBrm.ListRobots[0].SensetiveCounter;

                    // In changing-time mode the current iterator position is saved, and
                    // CombinationForvard restores it on the next pass, so the same window is
                    // tested again instead of moving forward.
                    if (LogicOptimizManag.IsChangingTime && !LogicOptimizManag.StopAll)
                    {
                        LogicOptimizManag.OldDateTimeIterator = LogicOptimizManag.DateTimeIterator;
                        LogicOptimizManag.toChange = false;
                        LogicOptimizManag.SensetiveCounter = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception ends the worker; it is logged and rethrown, so the completion
                // handler receives it in e.Error.
                LogicOptimizManag.Logger.Info("Work -  " + ex.Message + " - " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Временно: заполняем параметры этапов(не реализовано в интерфейсе)
        /// </summary>
        private void CombinationForvard()
        {
            // Only parameters marked for optimization contribute value lists, and only the first
            // three lists enter the combinations. With fewer than two marked parameters,
            // listOfValues[1] throws, and the exception is logged and rethrown to the worker.
            try
            {
                #region список текущих параметров

                var paramCrosses = _paramOptimizationModels.Where(z => z.Optimization == true);

                var listOfValues = new List<List<double>>();

                //перебор текущих параметров
                foreach (var param in paramCrosses)
                {
                    // собираем все значения параметра в лист
                    listOfValues.Add(LogicOptimizManag.GetValueOptim(param.MinValue, param.MaxValue, param.Step));
                }

                //приращения Дельты
                var delta = (DateTime.Now - LogicOptimizManag.StartTimeOtpim).TotalMinutes/LogicOptimizManag.CountIter;

                // возвращаем декартово произведение
                var combCrosses =
                    Combination.CartesianProduct(listOfValues[0], listOfValues[1])
                        .Select(item => Combination.MergeArrays(item)).ToList();

                if (listOfValues.Count > 2)
                    combCrosses = Combination.CartesianProduct(combCrosses.ToArray(), listOfValues[2])
                        .Select(item => Combination.MergeArrays(item)).ToList();

                //полчаем все комбинации этих параметров.

                if (LogicOptimizManag.IsChangingTime)
                {
                    // Changing-time mode uses a fixed part of 0.1 and goes back to the saved
                    // iterator position instead of moving forward.
                    LogicOptimizManag.PartTest = 0.1;
                    LogicOptimizManag.DateTimeIterator = LogicOptimizManag.OldDateTimeIterator;
                    LogicOptimizManag.SensetiveCounter = 0;
                }
                else
                {
                    //равномерно три части - промежутки 
                    LogicOptimizManag.PartTest = delta/3;
                    //приближаем дату к концу периода истории
                    LogicOptimizManag.DateTimeIterator = LogicOptimizManag.DateTimeIterator.AddMinutes(delta);
                    LogicOptimizManag.SensetiveCounter = 0;

                    // Integer division groups passes in threes: CountPart 4 gives part 4/3 + 1 = 2
                    // and variant 4 - 1 = 3.
                    String title = "Идет Форвардное тестирование.  " + "Часть " + ((LogicOptimizManag.CountPart/3) + 1).ToString() +
                                   " Вариант " + (LogicOptimizManag.CountPart - LogicOptimizManag.CountPart/3) + " из 2";

                    LogicOptimizManag.WindowTitle = title;
                }

                // Counted on both branches, so passes in changing-time mode also advance the title
                // numbering.
                LogicOptimizManag.CountPart += 1;

                #endregion

                // кладем все в роботы одного группового
                this._logicTest.FillSettingsRobot(this._logicTest.CalendarForan, _portfelRobotmodel.ForvardBrm, combCrosses);
            }
            catch (Exception ex)
            {
                LogicOptimizManag.Logger.Info("DoWorkCombination -  " + ex.Message + " - " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// полное заполнение 
        /// </summary>
        private void RunWokerCompleteWork(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker exception returns early, so no report is built and the title keeps the
            // error text.
            if (e.Error != null)
            {
                LogicOptimizManag.Logger.Info("Форвардное тестирование прервано ошибкой: " + e.Error.Message);
                LogicOptimizManag.WindowTitle = "Форвардное тестирование прервано ошибкой";
                this.TxblTimeTest.Visibility = Visibility.Hidden;
                return;
            }

            // A cancelled run still goes on to build the report from the results gathered so far.
            if (e.Cancelled)
            {
                LogicOptimizManag.Logger.Info("RANok  !!! Отмена тестирования");
                LogicOptimizManag.WindowTitle = "Форвардное тестирование отменено пользователем";
                this.TxblTimeTest.Visibility = Visibility.Hidden;
            }
            else
            {
                this.TxblTimeTest.Visibility = Visibility.Hidden;
            }
            // тут заполним результат теста
            // выведем лучшие результаты на 3 таблицы
            LogicOptimizManag.WindowTitle = "Формирование отчета ";

            // заполняем коллекию результатов
            this._reportOptimModelList = LogicOptimizManag.ReportOptimList;

            
            // Counts values only for parameters marked for optimization: MaxValue 10 and Step 2
            // gives 6.
            _countOptim = _paramOptimizationModels.Where(item => item.Optimization).Aggregate(0, (current, item) => current + (int)(item.MaxValue / item.Step) + 1);

            this.ReportOptim.LoadData(this._reportOptimModelList, _countOptim);

            if (LogicOptimizManag.IsCheckNextOptPnl)
            {
                LogicOptimizManag.Logger.Info("Форвардное тестирование");
                LogicOptimizManag.Logger.Info(Math.Round((DateTime.Now - LogicOptimizManag.StartOptimiz).TotalMinutes, 2) + " мин. Форвардное тестирование");
                LogicOptimizManag.IsCheckNextOptPnl = false;
            }

            // Replaces the interim "building report" title once the report is loaded.
            LogicOptimizManag.WindowTitle = "Форвардное Тестирование выполнено";
        }

        /// <summary>
        /// в коллекции сделок поступает новая сделка
        /// </summary>
        private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Code 101 with a UserState carries a finished ForvardReportModel; any other code is a
            // plain percentage for the test logic.
            if (e.UserState != null && e.ProgressPercentage == 101)
            {
                var result = (ForvardReportModel)e.UserState;
                // Every finished result is kept, whether or not it improves a best value.
                this._reportForvardResult.Add(result);

                #region отобразим лучшие 3 результата для каждой метрики

                var bestNP = new BestResultForvardModel();
                var bestSR = new BestResultForvardModel();

                if (e.ProgressPercentage == 101)
                {
                    LogicOptimizManag.Logger.Warn("res \t" + result.Result + "\n RES  NP: " + result.NetProfit +
                                                  " PF: " + result.ProfitFactor + " DD: " + result.DrawDown + "%" +
                                                  " RF: " + result.RecoveryFactor + " LC: " + result.ListParamsOptim.
                                                  LastOrDefault());
                }

                #region формируем лучший результат

                // The first result creates three entries keyed by NumberParametr: 1 for net
                // profit, 2 for profit factor and 3 for recovery factor, each holding the last
                // optimized parameter of that result.
                if (this._bestForvardResult.Count == 0)
                {
                    this._bestForvardResult.Add(
                        new BestResultForvardModel(result.NetProfit, result.ListParamsOptim.LastOrDefault(), 1));
                    this._bestForvardResult.Add(
                        new BestResultForvardModel(result.ProfitFactor, result.ListParamsOptim.LastOrDefault(), 2));
                    this._bestForvardResult.Add(
                        new BestResultForvardModel(result.RecoveryFactor, result.ListParamsOptim.LastOrDefault(), 3));

                    // Each call names the column set shown for one metric.
                    this.UcForvardBestResult.LoadData(this._bestForvardResult, "NetProfitMax");
                    this.UcForvardBestResult.LoadData(this._bestForvardResult, "ProfitFactorMax");
                    this.UcForvardBestResult.LoadData(this._bestForvardResult, "RecoveryFactorMax");
                }
                else
                {
                    // Первый запуск - поэтому проверяем 8 первых результатов - всех метрик
                    if (this._bestForvardResult.Count < 9)
                    {
                        if (this._bestForvardResult.Count <= 3)
                        {
                            // SingleOrDefault throws if two entries share a number, and a missing
                            // entry leaves null, so one entry per metric is expected.
                            bestNP = this._bestForvardResult.SingleOrDefault(item => item.NumberParametr == 1);

                            if (bestNP.Result < result.NetProfit)
                            {
                                // запишим новый результат
                                bestNP.Result = result.NetProfit;
                                bestNP.Params = result.ListParamsOptim.LastOrDefault();
                            }

                            bestSR = this._bestForvardResult.SingleOrDefault(item => item.NumberParametr == 2);

                            if (bestSR.Result < result.ProfitFactor)
                            {
                                // запишим новый результат
                                bestSR.Result = result.ProfitFactor;
                                bestSR.Params = result.ListParamsOptim.LastOrDefault();
                            }
                        }

                        if (this._bestForvardResult.Count <= 9)
                        {
                            var bestRecov = this._bestForvardResult.SingleOrDefault(item => item.NumberParametr == 3);

                            if (bestRecov.Result < result.RecoveryFactor)
                            {
                                // запишим новый результат
                                bestRecov.Result = result.RecoveryFactor;
                                bestRecov.Params = result.ListParamsOptim.LastOrDefault();
                            }
                        }
                    }
                    else
                    {
                        // найдем минимум из 4 результатов - и его переопределим
                        bestNP = this._bestForvardResult.Where(item => item.NumberParametr == 1).Min(x => x);

                        if (bestNP.Result < result.NetProfit)
                        {
                            // запишим новый результат
                            bestNP.Result = result.NetProfit;
                            bestNP.Params = result.ListParamsOptim.LastOrDefault();

                        }

                        bestSR = this._bestForvardResult.Where(item => item.NumberParametr == 2).Min(x => x);

                        if (bestSR.Result < result.ProfitFactor)
                        {
                            // запишим новый результат
                            bestSR.Result = result.ProfitFactor;
                            bestSR.Params = result.ListParamsOptim.LastOrDefault();
                        }

                        var bestRecov = this._bestForvardResult.Where(item => item.NumberParametr == 3).Min(x => x);

                        if (bestRecov.Result < result.RecoveryFactor)
                        {
                            // запишим новый результат
                            bestRecov.Result = result.RecoveryFactor;
                            bestRecov.Params = result.ListParamsOptim.LastOrDefault();
                        }
                    }

                    // The table is reloaded with keys built from the current best values only when
                    // more than six entries exist.
                    var countAll = this._bestForvardResult.Count();

                    if (countAll > 6)
                    {
                        this.UcForvardBestResult.LoadData(this._bestForvardResult, bestNP.Result + "Max");
                        this.UcForvardBestResult.LoadData(this._bestForvardResult, bestSR.Result + "Max");
                    }
                }
                #endregion

                #endregion
            }

            // если оптимизация идет - обновляем данные в таблицах
            else if (e.ProgressPercentage != 101)
            {
                // Plain percentages are stored for the test logic and written to debug output.
                this._logicTest.LogicrobotTestHistory.PercentageRobots = e.ProgressPercentage;
                Debug.WriteLine("Процент теста : " + e.ProgressPercentage);
            }
        }

        /// <summary>
        /// получим из грида список роботов
        /// </summary>
        public void CalcLogicSelected()
        {
            // Builds the robot list from the grid robots and recreates the test logic with the
            // first robot's TraderInfo and the same worker, so the list must not be empty.
            this._forvardBrmList = this._logicSelected.GetListForvardBrmRoobots(this._dataRobots.Robots);
            this._logicTest = new LogicTestHistory(this._forvardBrmList[0].ForvardBrm.TraderInfo, this.woker);
        }

        /// <summary>
        /// передаем новые параметры из отчета и таблицы стопов  
        /// </summary>
        /// <param name="typeStop"></param>
        /// <param name="isUseTrallingStop"></param>
        /// <param name="isHoldClosePos"></param>
        private void StopOrdersForRobot_OnChangeParamStop(string typeStop, bool isUseTrallingStop, bool isHoldClosePos)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }
        #region оптимизация робота
        #region работа с параметрами

        /// <summary>
        /// удаляем ненужный параметр
        /// </summary>
        private void RemoveFromParamOptim(string name)
        {
            // Copies the grid collection into the working list, removes entries whose NameRu
            // matches, then rebuilds the observable collection and rebinds the grid. The next
            // CheckAddParam therefore sees the reduced list.
            this._listParamOptim = _paramOptimizationModels.ToList();

            if (this._listParamOptim.Any())
            {
                if (this._listParamOptim != null)
                {
                    for (var i = 0; i < this._listParamOptim.Count; i++)
                    {
                        if (this._listParamOptim[i].NameRu == name)
                        {
                            this._listParamOptim.RemoveAt(i);
                        }
                    }
                }

                // A new collection is bound instead of editing the old one, so the grid picks up
                // the change through ItemsSource.
                this._paramOptimizationModels = new ObservableCollection<ParamOptimizationModel>(this._listParamOptim);

                this.DtgdOptimization.ItemsSource = this._paramOptimizationModels;
            }

           
        }

        /// <summary>
        /// проверка - добавлен ли  в таблицу данный параметр оптимизации - для соритровки
        /// </summary>
        private bool CheckAddParam(string name)
        {
            // The list is created on the first call, so that call always returns false;
            // CreateOrChangeParamOptimization depends on this before its first Add.
            if (this._listParamOptim == null)
            {
                this._listParamOptim = new List<ParamOptimizationModel>();
            }
            else
            {
                if (this._listParamOptim.Any(item => item.NameRu == name))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// создаем или изменяем параметры оптимизации
        /// </summary>
        private void CreateOrChangeParamOptimization()
        {
            // Scans every MyDitgitTexBox under the page and turns underscores in its name into
            // spaces, so "Stop_Loss" becomes "Stop Loss". Only names not yet in the list get a new
            // entry, seeded with the box's minimum as both Min and Start, its step and maximum,
            // and optimization off. Entries already in the list keep their edited values.
            var listparametrs = new List<ParamOptimizationModel>();

            var txtboxes = this.GetLogicalChildCollection<MyDitgitTexBox>(this);

            foreach (var item in txtboxes)
            {
                // собираем список параметров
                var name = item.Name.Replace("_", " ");

                if (!this.CheckAddParam(name))
                {
                    var param = new ParamOptimizationModel
                    {
                        NameRu = name,
                        MinValue = (double?)item.MinVal,
                        StartValue = (double?)item.MinVal,
                        Step = (double?)item.Step,
                        MaxValue = (double?)item.MaxVal,
                        Optimization = false
                    };

                    this._listParamOptim.Add(param);
                }
            }

            listparametrs.AddRange(this._listParamOptim);

            // обновим каждый раз грид

            this._paramOptimizationModels = new ObservableCollection<ParamOptimizationModel>(listparametrs);

            this.DtgdOptimization.ItemsSource = this._paramOptimizationModels;
        }

        #endregion

        /// <summary>
        /// по нажатию таб - проверь столз - если поменялся - то тоже перезапиши в коллекцию
        /// </summary>
        private void DtgdOptimization_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Recounts values over every grid parameter, marked or not, with the same MaxValue /
            // Step + 1 rule.
            this._countOptim = 0;
            var data = ((DataGrid)sender).Items;

            foreach (var item in this._paramOptimizationModels)
            {
                this._countOptim += (int)(item.MaxValue / item.Step) + 1;
            }
        }

        /// <summary>
        /// выбираем параметры для оптимизации  
        /// </summary>
        private void ChbxUseParamForOptim_OnClick(object sender, RoutedEventArgs e)
        {
            // Unchecking removes the parameter whose NameRu equals the checkbox tooltip, so the
            // tooltip must hold that name; both branches then recount.
            if (((CheckBox)sender).IsChecked == true)
            {
                this.CountOptim();
            }
            else
            {
                this.RemoveFromParamOptim(((CheckBox)sender).ToolTip.ToString());

                this.CountOptim();
               
            }
        }

        /// <summary>
        /// сколько комбинаций
        /// </summary>
        private void CountOptim()
        {
            // Unlike the count at completion, this covers every row, including parameters not
            // marked for optimization.
            this._countOptim = 0;

            foreach (var item in this._paramOptimizationModels)
            {
                this._countOptim += (int)(item.MaxValue / item.Step) + 1;
            }
        }

        /// <summary>
        /// Берем ввод из ячеек
        /// </summary>
        private void DtgdOptimization_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // если кнопка добавить доступна и у нас меняется значение ячейки в таблице
            if (this.ButtonAddRow.IsEnabled && sender.GetType().Name == "DataGrid")
            {
                // Copies edited cells back by position into _paramOptimizationModels. The grid
                // source must not hold more items than that collection, or the indexer throws.
                var data = ((DataGrid)sender).ItemsSource;

                if (data == null)
                    return;

                var numb = 0;

                foreach (var item in data)
                {
                    this._paramOptimizationModels[numb].MinValue = ((ParamOptimizationModel)item).MinValue;
                    this._paramOptimizationModels[numb].MaxValue = ((ParamOptimizationModel)item).MaxValue;
                    this._paramOptimizationModels[numb].Step = ((ParamOptimizationModel)item).Step;
                    this._paramOptimizationModels[numb].StartValue = ((ParamOptimizationModel)item).StartValue;
                    numb++;
                }
            }
        }
        #endregion

        /// <summary>
        /// добавление строчек в коллекцию ответов запуска форвардного тестирования
        /// </summary>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            // Play is enabled on every click; the robot is added, and the add button disabled,
            // only once a robot has been marked as loaded. Disabling the button also stops the
            // cell copy-back on focus loss.
            this.BtnPlay.IsEnabled = true;

            if (this._isLoad)
            {
                this.AddRobot();
                this.ButtonAddRow.IsEnabled = false;
            }
        }

        /// <summary>
        /// скопировать строку 
        /// </summary>
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            // Re-enables the add button, which also turns the cell copy-back on focus loss on
            // again.
            this.ButtonAddRow.IsEnabled = true;
        }

        /// <summary>
        /// кнопка еще раз загрузить
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// добавляем данный набор в грид 
        /// </summary>
        private void AddRobot()
        {
            // отображаем данные в гриде  - определяем загружен ли робот
            if (_portfelRobotmodel == null)
            {
                // With no current robot, the first global forward robot is used; First throws if
                // that list is empty.
                this._forvardBrmList = GlobalData.ForvardBrm;
                this._portfelRobotmodel = GlobalData.ForvardBrm.First();
            }

            if (_portfelRobotmodel.ForvardBrm == null)
            {
                MessageBox.Show("Робот не загружен. Для запуска воркера необходимо загруззить робота");
                return;
            }

            // newRow is the same object as the current robot, so the changes below apply to the
            // entry in the global list.
            var newRow = _portfelRobotmodel;

            // The robot gets a fresh report collection, and its history range is set from
            // StartTimeOtpim to EndTimeTest.
            newRow.ForvardBrm.ReportMyReportViews=new ObservableCollection<ReportMyReportView>();
            newRow.ForvardBrm.MinDataHistory = (DateTime)LogicOptimizManag.StartTimeOtpim;

            newRow.ForvardBrm.MaxDataHistory = (DateTime)LogicOptimizManag.EndTimeTest;

            // Only a TraderInfoGit receives the play, start and end times; other TraderInfo types
            // are left as they are.
            var trDi = _portfelRobotmodel.ForvardBrm.TraderInfo as TraderInfoGit;

            if (trDi != null)
            {
                trDi.TimePlay = LogicOptimizManag.EndTimeTest;
                trDi.StartTimeCalculate = (DateTime)LogicOptimizManag.StartTimeOtpim;
                trDi.EndTimeTest = LogicOptimizManag.EndTimeTest;
                newRow.ForvardBrm.TraderInfo = trDi;
            }


            this.DtgdRobot.ItemsSource = this._forvardBrmList;

            // отображаем в гриде все выбранные и записанные для оптимизации параметры
            this.CreateOrChangeParamOptimization();

            this.LtplResultOptim.IsActive = true;
            this.LtplResultOptim.IsSelected = true;

            // Marks the start time used by the elapsed-minute logs.
            LogicOptimizManag.StartOptimiz = DateTime.Now;
            LogicOptimizManag.Logger.Warn("Click - StartForwardTest  - " + LogicOptimizManag.StartOptimiz);
            LogicOptimizManag.Logger.Info("Форвардное тестирование");
        }

        /// <summary>
        /// выбор из выбаданного спмска папку, а из нее имя стратегии
        /// </summary>
        private void CmbxDirectory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // One chosen directory fills the strategy list. Otherwise the list is cleared through
            // ItemsSource when bound, because WPF throws if Items is changed while ItemsSource is
            // in use.
            if (e.AddedItems.Count == 1)
            {
                var nPtr = (ComboBoxItem)e.AddedItems[0];

                if (nPtr != null)
                {
                    this.CmbxNamesStratetgy.ItemsSource = QuikHelper.GetRobotsByDirectories(nPtr.Content.ToString());
                    return;
                }
            }

            if (this.CmbxNamesStratetgy.ItemsSource != null)
                this.CmbxNamesStratetgy.ItemsSource = null;
            else
                this.CmbxNamesStratetgy.Items.Clear();
        }

        /// <summary>
        /// передаем путь и стратегию и имя файла .set в список
        /// по ним загружаем робота
        /// </summary>
        private void CmbxNamesStratetgy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Needs a ComboBoxItem selected in the directory combo; the loaded robot is appended
            // to the page's robot list and the grid is rebound.
            if (e.AddedItems.Count != 1) return;

            var dir = ((ComboBoxItem)this.CmbxDirectory.SelectedItem).Content.ToString();

            var str = ((ComboBoxItem)e.AddedItems[0]).Content.ToString();

            if (!string.IsNullOrEmpty(dir))
            {
                _dataRobots.Robots.Add(QuikHelper.GetRobot(dir, str));
                DtgdRobot.ItemsSource = _dataRobots.Robots;
            }
        }

        #region конекстное меню

        /// <summary>
        ///редактировать 
        /// </summary>
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            EditRobot(_portfelRobotmodel);
        }

        /// <summary>
        /// редактируем робота
        /// </summary>
        private void EditRobot(PortfelTestRobotlAndScanerModel portfel)
        {
            // When the robot has a marker, its files are reloaded by directory and file name, and
            // the RobotsAdvisorSettings XML is applied to the current robot field rather than to
            // the parameter; the menu handler passes that field. The grid is then filled from a
            // new, empty Feed_MyModel.
            if (portfel != null)
            {
                Model.Feed_MyModel forwardModel = new Model.Feed_MyModel();
                if (portfel.ForvardBrm.MarkerWcfBrmRobot != null)
                {
                    // The as cast yields null for any other marker type.
                    var markad = portfel.ForvardBrm.MarkerWcfBrmRobot as MarkersGitBrmRobot;


                    var files = QuikHelper.GetRobot(markad.Directory, markad.FileName);

                    // если все нормально - разархивировалось
                    if (files != null)
                    {
                        XmlDocument content;

                        files.FileSet(out content);

                        // формируем массив из робота
                        var sr = content.ReadInnerXml("RobotsAdvisorSettings");

                        // через нее кладем в роботов
                        if (!String.IsNullOrEmpty(sr))
                            LogicOptimizManag.CreateMasterRobotFromFile(_portfelRobotmodel.ForvardBrm as IRobot, sr);
                    }
                }

                LogicOptimizManag.Logger.Info("Форвардное тестирование");

                //описываем в таблицу данными по потфелю
                new Feed_MyControlLogic().LoadStringDataGrid(forwardModel, portfel.ForvardBrm as IRobot, SettingsShort.All);
            }
            else
            {
                MessageBox.Show("Нет выбранного робота", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }

        /// <summary>
        /// скопировать робота
        /// </summary>
        private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
        {
            CopyRobot(_portfelRobotmodel);
        }

        /// <summary>
        /// копируем робота
        /// </summary>
        private void CopyRobot(PortfelTestRobotlAndScanerModel portfel)
        {
            if (portfel != null)
            {

                // добавим вторую
                var portfelTestRobotlAndScanerModel = new PortfelTestRobotlAndScanerModel();
                // The copy gets its own ForvardBrm from CopyInterface, with "_Копия" added to the
                // name, and is appended to the global list shown in the grid.
                portfelTestRobotlAndScanerModel.ForvardBrm =
                    LogicOptimizManag.CopyInterface<WcfBrmRobot>(portfel.ForvardBrm);
                portfelTestRobotlAndScanerModel.ForvardBrm.Name += "_Копия";
                GlobalData.ForvardBrm.Add(portfelTestRobotlAndScanerModel);

                DtgdRobot.ItemsSource = GlobalData.ForvardBrm;
            }
            else
            {
                MessageBox.Show("Нет выбранного робота", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// удалить робота 
        /// </summary>
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            DelRobot(_portfelRobotmodel);
        }

        /// <summary>
        /// удаляем робота
        /// </summary>
        private void DelRobot(PortfelTestRobotlAndScanerModel portfel)
        {
            try
            {
                // After removal the last remaining robot becomes current. If the list is now
                // empty, Last throws and the empty catch absorbs it, leaving the current robot and
                // the grid binding unchanged.
                if (portfel != null)
                {
                    GlobalData.ForvardBrm.Remove(portfel);

                    this._portfelRobotmodel = GlobalData.ForvardBrm.Last();

                    DtgdRobot.ItemsSource = GlobalData.ForvardBrm;
                }
                else
                {
                    MessageBox.Show("Нет выбранного робота", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

        /// <summary>
        /// добавить робота
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Play is disabled. Clearing the loaded flag means the next click shows the message
            // until OpenForvardSetting marks a robot as loaded again.
            this.BtnPlay.IsEnabled = false;

            if (this._isLoad)
            {
                this.AddRobot();
                this._isLoad = false;
            }
            else
            {
                MessageBox.Show(
                        "Еще не был загружен ни один робот для теста. Для запуска воркера необходимо выбрать робота.");
            }
        }

        /// <summary>
        /// скопировать робота
        /// </summary>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            this.CopyRobot(this._portfelRobotmodel);
        }

        /// <summary>
        /// открытие настроек 
        /// </summary>
        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The warning appears only when a robot row exists without a ForvardBrm; a null row or
            // a loaded robot opens the settings.
            if (this._portfelRobotmodel != null && this._portfelRobotmodel.ForvardBrm == null)
            {
                MessageBox.Show("Для начала необходимо выбрать робота для оптимизации");

            }
            else
            {
                this.OpenForvardSetting();
            }
        }

        
    }
}
