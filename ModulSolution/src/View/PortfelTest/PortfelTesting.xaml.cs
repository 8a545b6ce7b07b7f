using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ModulSolution.Model;
using ModulSolution.Model.BotAndTools;
using ModulSolution.Model.GlobalModel;
using ModulSolution.Model.LogData;
using ModulSolution.ViewModel;
using BelbeNor.Models;
using ModulSolution.Logic.Ets;
using ModulSolution.Logic.ThreadsEventHandler;
using ModulSolution.Logic.TestingPortfelForvard;
using ModulSolution.Logic.Validation;
using StyleAndControls.Windows;
using Adapter;
using StyleAndControls.Controls;
using StyleAndControls.Windows.MessageBox;

namespace ModulSolution.View.PortfelTest
{
    public partial class PortfelTesting
    {
        /// <summary>
        /// Shared model for the whole window: the robot list bound to the grid, the per-run
        /// TestRobots, ReportsDany, the dates and period, and the IsRun/IsSet flags that both UI
        /// handlers and the background Work loop read and write.
        /// </summary>
        private DataRobots _dataRobots;        
        /// <summary>
        /// Runs Work on a pool thread and raises ProgressChanged and RunWorkerCompleted back on the
        /// UI thread; the loop inside Work stops through the IsRun/IsSet flags, and no
        /// CancellationPending check is made.
        /// </summary>
        private BackgroundWorker woker;
        /// <summary>
        /// Instrument builder, recreated on every StartTest and on each one-step setup; Work later
        /// sets its NeedBars from the largest MaxBars among the symbols.
        /// </summary>
        private CreateInstr _symbols;
        /// <summary>
        /// Measures run time; its Elapsed value is passed as the user state of every ReportProgress
        /// call from Work.
        /// </summary>
        private Stopwatch _sWatch;
        private bool IsEditing;

        /// <summary>
        /// Receives the shared model and stored deals, trims the robot list, binds the grid, draws
        /// the initial statistics and charts, and wires the worker events; no test starts here.
        /// </summary>
        public PortfelTesting(AllTerminals allTerminals, DataRobots dataRobots, Storages StorageItem)
        {
            InitializeComponent();

            _dataRobots = dataRobots;

            #region Ograniczenie listy do 18 robotów

            // Keeps at most 18 robots by removing from the end down to index 18; with 20 robots,
            // indices 19 and then 18 are removed, leaving 18.
            if (_dataRobots.PortfelTestRobotlAndScanerModel.Count > 18)
            {
                for (var i = _dataRobots.PortfelTestRobotlAndScanerModel.Count - 1; i >= 18; i--)
                    _dataRobots.PortfelTestRobotlAndScanerModel.Remove(_dataRobots.PortfelTestRobotlAndScanerModel[i]);
            }


            #endregion

            // The grid shows the model collection itself, so every later Add, Remove, RemoveAt or
            // Move on that collection is what the user sees as rows.
            DtgdRobot.ItemsSource = _dataRobots.PortfelTestRobotlAndScanerModel;

            // Initial statistics come from the stored deals passed in, and the equity and drawdown
            // charts come from whatever ReportsDany already holds.
            ucStat2.DealsTest(StorageItem);
            ucStat2.IsOkno = false;
            ChartEuqity.EkwitTest(_dataRobots.ReportsDany);
            ChartDrowDawn.DrowDownTest(_dataRobots.ReportsDany);

            _sWatch = new Stopwatch();
            woker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            // The optimization start/stop buttons and the portfolio label stay hidden until
            // CountOptim finds usable min/max robot bounds.
            BtnStartOpimtzation.Visibility = Visibility.Hidden;
            BtnStopOpimtzation.Visibility = Visibility.Hidden;
            TxbxCountOptim.Text = "";
            TxbxCountOptim.Visibility = Visibility.Hidden;

            // Work runs on the worker thread; RunWokerCompleteWork and
            // BackgroundWorker1_ProgressChanged run on the UI thread after it.
            woker.DoWork += Work;
            woker.RunWorkerCompleted += RunWokerCompleteWork;
            woker.ProgressChanged += BackgroundWorker1_ProgressChanged;
            DtgdRobot.SelectionChanged += DtgdRobot_SelectionChanged;

            // Cells cannot be edited in place; robots change only through the buttons, menu items,
            // checkboxes and drag-and-drop below.
            DtgdRobot.IsReadOnly = true;

        }
        
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox's DataContext is the robot of its row, so the cast assumes the checkbox
            // sits inside a robot row.
            var checkbox = ((CheckBox)sender);
            var robot = (PortfelTestRobotlAndScanerModel)checkbox.DataContext;

            // A null IsChecked, as a three-state checkbox can report, counts as not in use.
            robot.Isuse = checkbox.IsChecked != null && (bool)checkbox.IsChecked;
        }

        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click anywhere on the grid creates a new robot through the model, the same
            // action as the Add button and the Edit menu item.
            _dataRobots.CreateNewRobot();
        }

        private void BtnAddRobot_Click(object sender, RoutedEventArgs e)
        {
            _dataRobots.CreateNewRobot();
        }

        /// <summary>
        /// Ustawiam numera porzątkowe dla robotów
        /// </summary>
        private void SetNumber()
        {
            // Gives each robot an Id equal to its position, starting at 0; StartTest's
            // optimization path matches robots by Id against list indices, so this must run after
            // every delete or move.
            int i = 0;
            foreach (var n in _dataRobots.PortfelTestRobotlAndScanerModel)
            {
                n.Id = i++;
            }
        }
        private void BtnCopyRobot_Click(object sender, RoutedEventArgs e)
        {
            // The selected index is kept so the same row can be reselected after the copy is
            // appended.
            var index = DtgdRobot.SelectedIndex;

            // Nothing happens on an empty list or with no selected row.
            if (_dataRobots.PortfelTestRobotlAndScanerModel.Count == 0 || index < 0) return;

            var rt = _dataRobots.PortfelTestRobotlAndScanerModel[DtgdRobot.SelectedIndex];
            // The copy goes to the end of the list, and Kopia is given the current Count, which is
            // the index the copy will take.
            _dataRobots.PortfelTestRobotlAndScanerModel.Add(rt.Kopia(_dataRobots.PortfelTestRobotlAndScanerModel.Count));

            DtgdRobot.SelectedIndex = index;
        }

        private void BtnDeleteRobot_Click(object sender, RoutedEventArgs e)
        {
            // Runs the removal loop once per selected row; each pass disposes and removes whatever
            // row is SelectedIndex at that moment, since the grid moves the selection as rows
            // disappear.
            if (DtgdRobot.Items.Count <= 0) return;
            var selected = DtgdRobot.SelectedItems.Count;

            if (selected > 0)
            {
                for (int i = selected; i > 0; i--)
                {
                    if (DtgdRobot.SelectedIndex > -1)
                        _dataRobots.PortfelTestRobotlAndScanerModel[DtgdRobot.SelectedIndex].Dispose();
                    _dataRobots.PortfelTestRobotlAndScanerModel.RemoveAt(DtgdRobot.SelectedIndex);
                }

                #region Zmień aktywny wiersz i Zaznaczenie wierszy

                // After deleting, the last remaining row becomes the selection; if the list is now
                // empty, SelectedIndex is left as the grid set it.
                if (_dataRobots.PortfelTestRobotlAndScanerModel.Count != 0)
                    DtgdRobot.SelectedIndex = _dataRobots.PortfelTestRobotlAndScanerModel.Count - 1;

                // The row container can be null when the row has not been generated, for example
                // when it is scrolled out of view, and the empty catch swallows the resulting
                // failure.
                DataGridRow rowItem =
                    (DataGridRow)DtgdRobot.ItemContainerGenerator.ContainerFromIndex(DtgdRobot.SelectedIndex);

                try
                {
                    rowItem.IsSelected = true;
                }
                catch { }
                #endregion

                #region Zmień numerację
                // Deleting shifts positions, so the Ids are renumbered to match the indices again.
                SetNumber();
                #endregion
            }
            else
            {
                // Shown when rows exist but none is selected.
                MessageBoxWindow m = new MessageBoxWindow("Предупреждение", "Выберете индекс который хотите удалить", "OK", null);
                m.ShowDialog();
            }
        }

        private void BtnUseRobot_Click(object sender, RoutedEventArgs e)
        {
            // Marks only the selected robot as in use; with no selection nothing changes.
            var robot = (PortfelTestRobotlAndScanerModel)DtgdRobot.SelectedItem;
            if (robot == null) return;
            robot.Isuse = true;
        }

        private void BtnUnableRobot_Click(object sender, RoutedEventArgs e)
        {
            // Clears the in-use flag of the selected robot; with no selection nothing changes.
            var robot = (PortfelTestRobotlAndScanerModel)DtgdRobot.SelectedItem;
            if (robot == null) return;
            robot.Isuse = false;
        }

        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            // The context-menu delete reuses the button handler, including its warning when
            // nothing is selected.
            BtnDeleteRobot_Click(sender, e);
        }

        private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
        {
            // The context-menu copy reuses the button handler and its guards.
            BtnCopyRobot_Click(sender, e);
        }

        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            // Editing from the menu goes through the same CreateNewRobot call as adding.
            _dataRobots.CreateNewRobot();
        }

        private void DtgdRobot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Запустить теcтирование
        /// </summary>
        private void BtnPlay_OnClick(object sender, RoutedEventArgs e)
        {
            // Sets IsRun before StartTest, makes sure a test period exists, then hands off; any
            // exception from the setup, such as a non-numeric period text, is logged and shown.
            try
            {
                _dataRobots.IsRun = true;

                TxbxPeriodTest.IsEnabled = false;
                ProgressBarTesting.IsEnabled = true;
                ProgressBarTesting.IsIndeterminate = false;

                _dataRobots.ProcentValue = 0;
                ProgressBarTesting.EditValue = 0;

                #region Если не указано значениe преиода тестироания устанавливаем базовые значения
                // An empty period box triggers the model's own period calculation, and the result
                // is written back into the box so StartTest can read it.
                if (String.IsNullOrWhiteSpace(TxbxPeriodTest.Text))
                {
                    _dataRobots.PeriodTestAndOptimization(false);
                    TxbxPeriodTest.Text = _dataRobots.PeriodTests.ToString();
                }
                else if (_dataRobots.PeriodTests == 0 || _dataRobots.StratCount == 0)
                {
                    // The text is present but the model has no period or strategy count, so the
                    // model recomputes them and the box keeps its text.
                    _dataRobots.PeriodTestAndOptimization(false);
                }
                #endregion

                StartTest(false, null);

            }
            catch (Exception exception)
            {
                ExceptionsLogData.SetException(exception, "PortfelTesting", "BtnPlay_OnClick");
                MessageBoxWindow m = new MessageBoxWindow("Ошибка", exception.Message, "OK", null);
                m.ShowDialog();
            }
        }

        /// <summary>
        /// Discription: Метод запуска процесса тестирования
        /// </summary>
        /// <param name="isOptim">Находится ли портфель в стадии процеса тестирования</param>
        /// <param name="numberRobots"></param>
        private void StartTest(bool isOptim, List<int> numberRobots)
        {
            // With isOptim false this does the full setup (date checks, data loading, period, one
            // test robot per in-use row); with isOptim true it keeps the loaded data and builds
            // test robots only for in-use rows whose Id is in numberRobots.
            var portfel = _dataRobots.PortfelTestRobotlAndScanerModel;

            // находится ли портфель в состоянии оптимизации
            if (!isOptim)
            {
                var dateStart = _dataRobots.StartDate;
                var dateEnd = _dataRobots.EndDate;
                DateTime dateStartDT;
                DateTime dateEndDT;

                // On invalid dates CheckValidationDate returns false and the test is not started.
                if (!(ValidationClass.CheckValidationDate(out dateStartDT, 
                    out dateEndDT, dateStart, dateEnd, "PortfelTesting", "StartTest")))
                {
                    return;
                };

                #region Запускаем новую отслеживаемую загрузку данных во время тестирование
                // Data is loaded only when the end date is not in the future; a later end date
                // shows a notice and stops the start.
                if (dateEndDT <= DateTime.Now)
                {
                    _dataRobots.LoadingData();
                }
                else
                {
                    MessageBoxWindow m =
                        new MessageBoxWindow("Информация",
                            "Конечная дата необходима до сегодняшней, при тестировании. ", "OK", null);
                    m.ShowDialog();
                    return;
                }
                #endregion

                #region Устанавливаем период тестирования
                // если не установлен период или изменилась дата, или изменилась валюта во время тестирования
                if (_dataRobots.PeriodTests == 0)
                {
                    _dataRobots.PeriodTestAndOptimization(false);
                    TxbxPeriodTest.Text = _dataRobots.PeriodTests.ToString();
                }
                else
                {
                    _dataRobots.PeriodTests = Convert.ToInt32(TxbxPeriodTest.Text);
                }

                // Both calls take the validated start date, not the raw StartDate value.
                _dataRobots.ShedulerFixDay(_dataRobots, dateStartDT);
                _dataRobots.SetInfo(_dataRobots.FileUds, dateStartDT);
                #endregion

                #region Назначаем новых (? старых?) роботов для теста. 
                //Каждый робот записывается в отдельную очередь с уникальными ф-циями Ответа и с уникальными ящиками

                // Проверяем список результатов тестирования -> если !=0 очищаем старый список 
                // -> присваем новый тестовый список 
                //-> Назначаем очереди на выполнения каждому роботу
                foreach (var item in _dataRobots.TestRobots)
                {
                    item.Dispose();
                }
                _dataRobots.TestRobots.Clear();
                foreach (PortfelTestRobotlAndScanerModel rt in portfel)
                {
                    // Only rows flagged in use become test robots, and each one takes the model's
                    // current Speed.
                    if (rt.Isuse == true)
                    {
                        var tr = new TestRobotOneCurrency(rt);
                        _dataRobots.TestRobots.Add(tr);
                        tr.RobotTest.SpedSetting = _dataRobots.Speed;
                    }
                }

                // With no robot in use, the UI is put back to its idle state and IsRun is cleared
                // before returning, so the worker is never started.
                if (_dataRobots.TestRobots.Count == 0)
                {
                    MessageBoxWindow m =
                       new MessageBoxWindow("Ошибка", "Нет роботов для тестирования", "OK", null);
                    m.ShowDialog();
                    _dataRobots.IsRun = false;
                    BtnPlay.IsEnabled = true;
                    TxbxPeriodTest.IsEnabled = true;
                    ProgressBarTesting.IsEnabled = false;
                    return;
                }
                #endregion
            }
            else
            {
                #region назначаем оптимизацию 
                // Each optimization pass clears the previous results and reports before building
                // its subset.
                _dataRobots.VarTestBotAndRezult.Clear();


                if (_dataRobots.ReportsDany != null)
                    _dataRobots.ReportsDany.Clear();

                foreach (var item in _dataRobots.TestRobots)
                {
                    item.Dispose();
                }
                _dataRobots.TestRobots.Clear();


                foreach (PortfelTestRobotlAndScanerModel rt in portfel)
                {
                    // Skips rows that are not in use or whose Id is not in numberRobots; since
                    // SetNumber keeps Id equal to position, numberRobots holds list positions.
                    if (rt.Isuse != true || !numberRobots.Contains(rt.Id)) continue;
                    _dataRobots.TestRobots.Add(new TestRobotOneCurrency(rt));
                    // One empty report is added per test robot, so ReportsDany stays indexed in
                    // step with TestRobots.
                    _dataRobots.ReportsDany.Add(new ReportsDany());
                }
                #endregion
            }

            // IsSet is the second condition of Work's outer loop; together with IsRun it lets the
            // loop run.
            _dataRobots.IsSet = true;
            _symbols = new CreateInstr();// Создание списка торгуемых пар

            _sWatch.Start();
            // Green marks a running test; RunWokerCompleteWork sets it back to gray.
            BtnTesting.Background = Brushes.Green;


            #region Устанавливаем лимиты дней тестирования
            // Every test robot is reset and given the start date and period as its day limits
            // before the worker starts.
            int y = 0;
            foreach (var item in _dataRobots.TestRobots)
            {
                // Each test robot takes the in-use flag of the robot it was built from.
                item.IsUse = item.RobotTest.Isuse == true;

                // если запускается после завершения процесса тестирования резетим результаты прежнего теста
                item.RobotTest.Reset(1);

                //Преиод тестиования выбираем -> Лимиты для CurrentDate, разнца между датами В днях
                item.StartWork(_dataRobots.StartDate, _dataRobots.PeriodTests);
                y++;
            }
            #endregion

            #region Выбираем необходимые инструменты тестирования
            // Builds one entry per distinct Securiti and Period pair: an exact duplicate is
            // skipped, a robot of a period that already has an "All" entry is skipped, and an
            // "All" robot replaces the first existing entry of its period. Example: A(EURUSD,M5),
            // B(EURUSD,M5), C(All,M5) gives [A], then B is skipped, then C replaces A, giving [C].
            // With [A(EURUSD,M5), D(GBPUSD,M5)], C replaces only A, giving [D, C].
            List<PortfelTestRobotlAndScanerModel> symbol = new List<PortfelTestRobotlAndScanerModel>();
            foreach (var rt in _dataRobots.TestRobots)
            {
                if (symbol.Count == 0)
                {
                    symbol.Add(rt.RobotTest);
                }
                else
                {
                    #region Проверяем не дублирует ли робота выбранный массив
                    bool isRobot = true;
                    foreach (var item in symbol)
                    {
                        // A match needs both the same security and the same period; the same
                        // security on another period counts as a new instrument.
                        if (item.RobotConfiguration.Securiti == rt.RobotTest.RobotConfiguration.Securiti &&
                            item.RobotConfiguration.Period == rt.RobotTest.RobotConfiguration.Period)
                        {
                            isRobot = false;
                            break;
                        }
                    }
                    #endregion

                    if (isRobot)
                    {
                        #region Проверяем не равен ли отбор всем инструментам
                        bool isFuture = false;

                        foreach (var item in symbol)
                        {
                            if (item.RobotConfiguration.Period == rt.RobotTest.RobotConfiguration.Period &&
                               item.RobotConfiguration.Securiti == "All")
                            {
                                isFuture = true;
                                break;
                            }
                            else if (item.RobotConfiguration.Period == rt.RobotTest.RobotConfiguration.Period &&
                                rt.RobotTest.RobotConfiguration.Securiti == "All")
                            {
                                // The break right after Remove and Add is required: continuing a
                                // foreach over a List that was just changed would throw
                                // InvalidOperationException.
                                symbol.Remove(item);
                                symbol.Add(rt.RobotTest);
                                isFuture = true;
                                break;
                            }
                        }

                        #endregion

                        // Neither an "All" entry of the same period nor a replacement happened, so
                        // the robot adds its own instrument.
                        if (isFuture == false)
                        {
                            symbol.Add(rt.RobotTest);
                        }
                    }
                }
            }
            #endregion

            #region Создаем список валют и необходимых комманд

            // получаем инструменты тестирования
            _symbols.SendSymbolListNow(symbol);

            // Собираем список какие инструменты необходимо получить для теста и если они определены 
            //добавляем в очередь команд
            _symbols.AddToZadanie(_dataRobots.SymbolsModels);

            #endregion

            #region
            // Restarts the stopwatch for the worker and sets the starting progress to (60 −
            // MaxDays) × Count/Count + IdentifSymbols/AllSecurities × 60, where Count/Count is 1
            // for a non-empty list. Example: MaxDays 20, IdentifSymbols 5, AllSecurities 10 gives
            // 40 × 1 + 0.5 × 60 = 70.
            _sWatch.Restart();
            ProgressBarTesting.EditValue = (60 - _dataRobots.SymbolsModels.MaxDays()) *
                                           ((double)_dataRobots.PortfelTestRobotlAndScanerModel.Count /
                                            _dataRobots.PortfelTestRobotlAndScanerModel.Count) +
                                           (double)_dataRobots.SymbolsModels.IdentifSymbols / GlobalVariables.AllSecurities * 60.0;
            // RunWorkerAsync throws InvalidOperationException on a busy worker, so it is called
            // only when idle; StartOptimization waits for IsBusy to clear before each StartTest
            // for this reason.
            if (!woker.IsBusy)
            {
                woker.RunWorkerAsync();  // вызывается метод DoWork внутри Background worker
            }
            #endregion
        }

        /// <summary>
        /// Discription: Приостанавливаем процесс тестирования
        /// </summary>
        private void BtnStop_OnClick(object sender, RoutedEventArgs e)
        {
            // Clearing IsRun ends Work's outer loop at its next check; the inner loop for "All"
            // robots reads only EndTestDateIsCurent and a failed step, so it runs on until one of
            // those ends it.
            _dataRobots.IsRun = false;
            BtnOptimization.IsEnabled = true;
            BtnPlay.IsEnabled = true;
            TxbxPeriodTest.IsEnabled = true;
            BtnStartOpimtzation.Visibility = Visibility.Hidden;
            BtnStopOpimtzation.Visibility = Visibility.Hidden;
            TxbxCountOptim.Text = "";
            TxbxCountOptim.Visibility = Visibility.Hidden;
            // Chart redraw failures are swallowed so the stop still leaves the UI in its idle
            // state.
            try
            {
                ChartEuqity.EkwitTest(_dataRobots.ReportsDany);
                ChartDrowDawn.DrowDownTest(_dataRobots.ReportsDany);
            }
            catch { }
        }

        ///// <summary>
        ///// Discription: Settings working period
        ///// </summary>
        private void BtnPeriodTests_OnClick(object sender, RoutedEventArgs e)
        {
            // Recomputes the period from validated dates only; invalid dates leave both the model
            // and the box unchanged.
            var dateStart = _dataRobots.StartDate;
            var dateEnd = _dataRobots.EndDate;
            DateTime dateStartDT;
            DateTime dateEndDT;
            
            if (!(ValidationClass.CheckValidationDate(out dateStartDT,
                out dateEndDT, dateStart, dateEnd, "PortfelTesting", "StartTest"))) return;
            
            // The period comes from MyCalculationPeriodTest over the two dates, and the result
            // replaces whatever the user had typed.
            _dataRobots.PeriodTests = _dataRobots.MyCalculationPeriodTest(dateStartDT, dateEndDT);

            TxbxPeriodTest.Text = _dataRobots.PeriodTests.ToString();
        }
        /// <summary>
        /// Discription: Запуск тестирования роботов
        /// </summary>
        private void Work(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so UI controls are reached only through Dispatcher.Invoke
            // and ReportProgress. countDay counts outer passes, and protsent holds the last day
            // count seen for the progress step.
            _dataRobots.IsRun = true;
            int countDay = 0;
            int stepProgressBar = 0;
            int protsent = _dataRobots.PeriodTests;

            // Each pass recomputes NeedBars, steps the robots, then reports countDay; the loop
            // ends when any code clears IsSet or IsRun.
            while (_dataRobots.IsSet && _dataRobots.IsRun)
            {
                _sWatch.Start();

                uint max = 0;

                #region Определяем количество символьных инструментов, для того чтобы определиться сколько данных нам нужно
                // NeedBars becomes the largest MaxBars over all symbols, so the builder fetches
                // enough bars for the most demanding one; with no symbols it is 0.
                foreach (BaseSymbol t in _dataRobots.SymbolsModels.Symbols)
                {
                    if (t.DataPeriodList.IdentifyDataPeriod.MaxBars > max) max = t.DataPeriodList.IdentifyDataPeriod.MaxBars;
                }
                _symbols.NeedBars = (int)max;
                #endregion

                #region Выполняем работу робота

                 bool isFerst = false;

                // If any test robot trades "All" securities, only TestRobots[0] is driven, by the
                // inner loop below; otherwise every robot is stepped once per pass.
                foreach (var t in _dataRobots.TestRobots)
                {
                    if (t.RobotTest.RobotConfiguration.Securiti == "All")
                    {
                        isFerst = true;
                        break;
                    }
                }
                if (!isFerst)
                {
                    // Robots are stepped from the last index to the first.
                    for (var i = _dataRobots.TestRobots.Count - 1; i >= 0; i--)
                    {
                        // Every robot's Work runs once per pass. A failed call clears IsSet and
                        // ends DoWork.
                        if (!_dataRobots.TestRobots[i].Work())
                        {
                            // Returning here skips this pass's progress report; DoWork ends and
                            // RunWorkerCompleted fires.
                            _dataRobots.IsSet = false; 
                            return;
                        }
                    }
                }
                else
                {
                    // A failed first step clears IsSet, which ends the outer loop at its next
                    // check.
                    if (!_dataRobots.TestRobots[0].Work())
                        _dataRobots.IsSet = false;
                    else
                    {
                        // Steps the first robot until its test date reaches the end; a failed step
                        // clears IsSet and breaks out, which also ends the outer loop.
                        while (!_dataRobots.TestRobots[0].EndTestDateIsCurent)
                        {
                            // Speed is 1, 10 or 100 from the speed combo box, so progress is only
                            // reported for the slow and normal settings.
                            if (_dataRobots.Speed < 100) // нужно для коректного отображение процесса тестирования
                            {
                                // Progress advances only when the robot's day count changes, one
                                // step per new day.
                                if (protsent != _dataRobots.TestRobots[0].CalculateTheNumberOfDays)
                                {
                                    // The progress bar belongs to the UI thread, so its Maximum is
                                    // read through Dispatcher.Invoke; the step is integer
                                    // division, for example Maximum 300 and PeriodTests 60 give 5
                                    // per day, and a zero period would divide by zero.
                                    stepProgressBar = (int)Dispatcher.Invoke(() => ProgressBarTesting.Maximum) / (_dataRobots.PeriodTests);
                                    _dataRobots.ProcentValue = stepProgressBar + _dataRobots.ProcentValue;
                                    _sWatch.Stop();
                                    // ReportProgress takes an int, so ProcentValue is truncated
                                    // here, and the elapsed time goes along as the user state.
                                    woker.ReportProgress((int)_dataRobots.ProcentValue, _sWatch.Elapsed);
                                    protsent = _dataRobots.TestRobots[0].CalculateTheNumberOfDays;
                                }
                            }

                            if (!_dataRobots.TestRobots[0].Work())
                            {
                                _dataRobots.IsSet = false;
                                break;
                            }
                        }
                    }
                }
                #endregion

                #region Информируем о количестве рабочих дней.
                // The pass number is written straight to the bar through the dispatcher, then
                // reported with the elapsed time.
                countDay++;
                Dispatcher.Invoke(() => ProgressBarTesting.EditValue = countDay);
                _sWatch.Stop();
                woker.ReportProgress(countDay, _sWatch.Elapsed);
                #endregion
            }
        }

        /// <summary>
        /// Runs on the UI thread once Work returns and assumes at least one test robot exists,
        /// since TestRobots[0] is read first.
        /// </summary>
        private void RunWokerCompleteWork(Object sender, RunWorkerCompletedEventArgs e)
        {
            // получаем отчет по проведенному тестированию
            ProgressBarTesting.EditValue = _dataRobots.MaxProtsent();
            ucStat2.DealsTest(_dataRobots.TestRobots[0].RobotTest.RobotDeals);


            ucStat2.IsOkno = false;
            // Calls WorkTest(true) on each robot in order and stops at the first one that returns
            // false.
            for (int i = 0; i < _dataRobots.TestRobots.Count; i++)
            {
                if (!_dataRobots.TestRobots[i].RobotTest.WorkTest(true))
                {
                    break;
                }
            }

            ChartEuqity.EkwitTest(_dataRobots.ReportsDany);
            ChartDrowDawn.DrowDownTest(_dataRobots.ReportsDany);


            #region убираем запуск и устанавливаем паузу
            // A disabled optimization button marks optimization mode: the start-optimization
            // button is shown and the handler returns before any of the cleanup below, leaving
            // IsRun and IsSet as they are.
            if (BtnOptimization.IsEnabled == false)
            {
                BtnStartOpimtzation.Visibility = Visibility.Visible;
                BtnStartOpimtzation.IsEnabled = true;
                BtnStopOpimtzation.IsEnabled = false;
                return;
            }

            // Normal end of a test: both flags are cleared, the stopwatch stops, the indicator
            // turns gray and the start controls are enabled again.
            _dataRobots.IsSet = false;
            _dataRobots.IsRun = false;
            BtnOptimization.IsEnabled = true;
            _sWatch.Stop();
            BtnTesting.Background = Brushes.Gray;
            BtnPlay.IsEnabled = true;
            TxbxPeriodTest.IsEnabled = true;
            #endregion

            #region Отчет во время тестирования
            // ReportsDany is indexed in step with TestRobots. It needs at least as many entries as
            // there are robots, so a missing entry is added here.
            for (int i = 0; i < _dataRobots.TestRobots.Count; i++)
            {
                if (_dataRobots.ReportsDany.Count <= i)
                    _dataRobots.ReportsDany.Add(new ReportsDany());
                _dataRobots.ReportsDany[i].ReportLogDatasList =
                    _dataRobots.TestRobots[i].RobotTest.RLogData.ReportLogDatasList;
                _dataRobots.ReportsDany[i].ObjOptim = _dataRobots.TestRobots[i].RobotTest.RLogData.ObjOptim[0];
                _dataRobots.ReportsDany[i].ReportColectionOneSecond =
                    _dataRobots.TestRobots[i].RobotTest.RLogData.ReportColectionOneSecond;
                _dataRobots.ReportsDany[i].ProfitFactor = _dataRobots.TestRobots[i].ProfitPositionInPrice;
                _dataRobots.ReportsDany[i].ProsadkaFactor = _dataRobots.TestRobots[i].DreadDawnPositionInPrice;
            }
            #endregion

            #region Синхроризация завершения тестирования, задержка 20 секунд, для полной обработки приходящих сделок.
            // This sleep runs on the UI thread, so the window does not respond for the full 20
            // seconds.
            Thread.Sleep(20000);
            #region обнуляем сделки

            // The reports copied in the loop above are cleared again here.
            if (_dataRobots.ReportsDany != null)
                _dataRobots.ReportsDany.Clear();
            #endregion

            var count = 0;
            var countDeals = 0;

            // Each symbol's minute and five-minute data are cleared and marked with Reset "Да", so
            // the next run reloads them.
            foreach (BaseSymbol t in _dataRobots.SymbolsModels.Symbols)
            {
                t.DataMinutesPeriod.Clear();
                t.DataMinutesPeriod.Reset = "Да";
                t.DataFiveMinutesPeriod.Clear();
                t.DataFiveMinutesPeriod.Reset = "Да";
                t.DataFiveMinutesPeriod.Clear();
                t.DataFiveMinutesPeriod.Reset = "Да";
                t.DataFiveMinutesPeriod.Clear();
                t.DataFiveMinutesPeriod.Reset = "Да";
                t.DataFiveMinutesPeriod.Clear();
                t.DataFiveMinutesPeriod.Reset = "Да";
            }

            // Each robot's deal counts are summed, then its configuration and deals are disposed,
            // its queues cleared, the pending-command flag reset and deferred commands released.
            _dataRobots.VarTestBotAndRezult.Clear();

            foreach (var t in _dataRobots.TestRobots)
            {
                count += t.RobotTest.RobotDeals.CountDeals;

                countDeals += t.RobotTest.RobotDeals.CountDealsProfit;

                t.RobotTest.RobotConfiguration.Dispose();
                //Обнуляем текущие сделки, для того чтобы не появлялись в новом тестировании

                t.RobotTest.RobotDeals.Dispose();

                // обнуляем очереди
                t.RobotService.ClearAllQuery();

                //ExistUnconfirmedCommand -> бит для проверки не находится ли отправленный ордер в ожидании ответ сервера
                t.RobotService.GetterAnswerOnServerCommand.ExistUnconfirmedCommand = false;

                // Обнуляем команды что находятся в ShelfPackages при возобновлении процесса тестирования
                t.RobotService.ReliseAllDeffered();

            }

            // IndexNonProfitableDeals is reset to 0, so the drawdown analysis below starts from
            // the first test robot.
            _dataRobots.IsSet = false;
            _dataRobots.IsRun = false;
            _dataRobots.IndexNonProfitableDeals = 0;

            #endregion

            // series is passed to ProgramDealSearch, and its X is then used as the deal index from
            // which deals are deleted.
            var series = new SeriesLine(0, 0);

            var reports = new List<ConcurrentBag<SeriesLine>>();

            for (int i = 0; i < _dataRobots.TestRobots.Count; i++)
            {
                // One drawdown table per robot, indexed like TestRobots.
                reports.Add(ModelNonProfitableReports.MaxDrawdown(_dataRobots.TestRobots[i].RobotTest.RobotDeals.AllDeals)
                                    .ReportTableNonProsadka);
            }

            #region Удаление Не Доходных сделок
            List<double> listValueProsadak = new List<double>();

            // Takes the drawdown values of robot 0's table; an empty table gives a maximum of 0.
            listValueProsadak.AddRange(from t in reports[_dataRobots.IndexNonProfitableDeals]
                                       select t.Value);
            var maxProsadka = listValueProsadak.Count != 0 ? listValueProsadak.Max() : 0;

            // ProgramDealSearch returns the index of the robot to trim; deals are deleted from
            // series.X onward only when drawdown values exist and that index is not negative.
            _dataRobots.IndexNonProfitableDeals =
                _dataRobots.ProgramDealSearch(_dataRobots.TestRobots[_dataRobots.IndexNonProfitableDeals].RobotTest.RobotDeals.AllDeals,
                    maxProsadka, series);

            if (listValueProsadak.Count != 0 && _dataRobots.IndexNonProfitableDeals >= 0)
            {
                //Find dael Index
                _dataRobots.TestRobots[_dataRobots.IndexNonProfitableDeals].RobotTest.RobotDeals.DeliteAllDealsSinceIndex(series.X);
            }
            #endregion

            #region Проверяем дельность сделок
            

            // A GetDoughnut value of 0.7 or more on the chosen robot's deals triggers a warning
            // that the deposit may be lost.
            if (ModelNonProfitableReports.GetDoughnut(_dataRobots.TestRobots[_dataRobots.IndexNonProfitableDeals].RobotTest.RobotDeals.AllDeals) >= 0.7)
            {
                MessageBoxWindow m = new MessageBoxWindow("Внимание!", "Робот не являеться надежным! Имеется вероятность полной потери Депозита! ", "OK", null);
                m.ShowDialog();
            }

            // The statistics panel shows the chosen robot's deals, then saves one statistics entry
            // per test robot index.
            ucStat2.DealsTest(_dataRobots.TestRobots[_dataRobots.IndexNonProfitableDeals].RobotTest.RobotDeals);

            for (int j = 0; j < _dataRobots.TestRobots.Count; j++)
            {
                ucStat2.SaveStatisticOneCurrency(j);
            }
            #endregion

            // A new test robot wrapping the chosen robot's RobotTest is appended, so it is the
            // last element; it receives the same series.X trim and is what LoadingReport reads.
            _dataRobots.TestRobots.Add(new TestRobotOneCurrency(_dataRobots.TestRobots[_dataRobots.IndexNonProfitableDeals].RobotTest));

            #region Редактирование сделок после процесса тестирования

            // Записиваем последний отчет, в котором остаються выбитым значения после обработки сверх доходных сделок.
            ucStat2.SaveStatistic(0, true);

            _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotTest.RobotDeals.DeliteAllDealsSinceIndex(series.X);

            // Заполняем отчет с пустыми значениями после обработки сделок
            _dataRobots.VarTestBotAndRezult.Clear();

            // VarTestBotAndRezult is left with a single collector over the current robot list;
            // LoadingReport replaces that last entry.
            var collector = new CtorCollector(_dataRobots.PortfelTestRobotlAndScanerModel);
            _dataRobots.VarTestBotAndRezult.Add(collector);

            _dataRobots.DeliteTestRobot();
            #endregion

            LoadingReport();
        }

        /// <summary>
        /// Creating report after testing robots
        /// </summary>
        public void LoadingReport()
        {
            // Replaces the last result with a fresh collector over the robot list, so
            // VarTestBotAndRezult must not be empty here; RemoveAt(-1) would throw.
            _dataRobots.VarTestBotAndRezult.RemoveAt(_dataRobots.VarTestBotAndRezult.Count - 1);
            _dataRobots.VarTestBotAndRezult.Add(new CtorCollector(_dataRobots.PortfelTestRobotlAndScanerModel));
            // ListAlgoritms is reused if it exists and created otherwise, then holds one entry.
            if (_dataRobots.ListAlgoritms != null)
            {
                _dataRobots.ListAlgoritms.Clear();
            }
            else
            {
                _dataRobots.ListAlgoritms = new List<ColectionAlgoritms>();
            }
            // The entry takes the last test robot's first ListTtsBots item and portfolio name, so
            // TestRobots must be non-empty; the list is cleared right after, without disposing its
            // robots.
            _dataRobots.ListAlgoritms.Add(new ColectionAlgoritms(
                _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotService.ListTtsBots[0],
                _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotTest.NamePortfel));
            // обнуляем роботов
            _dataRobots.TestRobots.Clear();
        }

        // Обновление данных тестирования
        private void BackgroundWorker1_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            // Reads no value from e; it changes the bar only while EditValue is a double and fewer
            // than 10 robots are listed.
            if (ProgressBarTesting.EditValue is double)
            {
                // нужно для коректного отображение процесса тестирования
                //Шагаем 60 раз, 60 дней. Разделяем на количество инструментов, потому что жадет пока прогрузиться вся база по одному инструменту
                //затем добавляем число времени по оптимизации
                if (_dataRobots.PortfelTestRobotlAndScanerModel.Count < 10)
                {
                    // While Maximum is at or below IdentifSymbols/AllSecurities × 60, EditValue is
                    // set to (60 − MaxDays) × 1 × ((100 − SecondOptimizePortfel/2)/100) +
                    // IdentifSymbols/(AllSecurities × 2) × 60. Example: MaxDays 20,
                    // SecondOptimizePortfel 40, IdentifSymbols 5, AllSecurities 10 gives 40 × 0.8
                    // + 15 = 47.
                    if ((double)ProgressBarTesting.Maximum <=
                        (double)_dataRobots.SymbolsModels.IdentifSymbols / GlobalVariables.AllSecurities * 60.0)
                    {
                        ProgressBarTesting.EditValue = (60 - _dataRobots.SymbolsModels.MaxDays()) *
                                                       ((double)_dataRobots.PortfelTestRobotlAndScanerModel.Count /
                                                        _dataRobots.PortfelTestRobotlAndScanerModel.Count) *
                                                       ((100.0 - GlobalVariablePaths.
                                                                     SecondOptimizePortfel
                                                           / 2.0) / 100.0) +
                                      (double)
                                      _dataRobots.SymbolsModels.IdentifSymbols / ( GlobalVariables.AllSecurities * 2.0) * 60.0;
                        return;
                    }
                    // Past that threshold, each report nudges the bar forward by 0.01.
                    ProgressBarTesting.EditValue = (double)ProgressBarTesting.EditValue + 0.01;
                }
            }
        }

        /// <summary>
        /// When the panel unloads, every test robot is disposed and both the robot and report lists
        /// are emptied.
        /// </summary>
        private void DocumentPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            BtnTesting.Background = Brushes.Gray;
            BtnPlay.IsEnabled = true;
            foreach (var item in _dataRobots.TestRobots)
            {
                item.Dispose();
            }
            _dataRobots.TestRobots.Clear();

            _dataRobots.ReportsDany.Clear();
        }
        /// <summary>
        /// Discription: One step testing robots
        /// </summary>
        private void BtnOneStep_Click(object sender, RoutedEventArgs e)
        {
            // An enabled Play button starts a fresh one-step session: new test robots are built
            // and only the last in-use robot is set up and started; the step itself happens in the
            // second try block.
            if (BtnPlay.IsEnabled == true)
            {
                try
                {
                    // IsRun is cleared and then set again, and IsSet is set, so later clicks pass
                    // the IsSet check below.
                    _dataRobots.IsRun = false;
                    TxbxPeriodTest.IsEnabled = false;
                    _dataRobots.IsRun = true;
                    _dataRobots.IsSet = true;
                    _symbols = new CreateInstr();
                    if (_dataRobots.ReportsDany != null) _dataRobots.ReportsDany.Clear();

                    List<PortfelTestRobotlAndScanerModel> symbol = new List<PortfelTestRobotlAndScanerModel>();

                    #region Назначаем новых (? старых?) роботов для теста
                    foreach (var item in _dataRobots.TestRobots)
                    {
                        item.Dispose();
                    }
                    _dataRobots.TestRobots.Clear();
                    foreach (PortfelTestRobotlAndScanerModel rt in _dataRobots.PortfelTestRobotlAndScanerModel)
                    {
                        if (rt.Isuse == true)
                        {
                            _dataRobots.TestRobots.Add(new TestRobotOneCurrency(rt));
                        }
                    }

                    // The last in-use robot is the only one stepped; with no robot in use this
                    // index is -1, and the catch below logs and shows the exception.
                    TestRobotOneCurrency pans = _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1];
                    // Connects the robot service's notifications, commands, position swaps,
                    // collector changes and new deals to the matching handlers on RobotTest so
                    // they reach it while stepping.
                    pans.RobotService.NotificationServiceEvents += pans.RobotTest.OnNotificationResivedEvent;
                    pans.RobotService.NotificationServiceEvents += pans.RobotTest.OnNotificationSendedEvent;
                    pans.RobotService.NewCommandCompleted += pans.RobotTest.OnNewCommandEvent;
                    pans.RobotService.SwapCloseShortAndOpenLong += pans.RobotTest.OnSwapCloseShortAndOpenLong;
                    pans.RobotService.SwapCloseLongAndOpenShort += pans.RobotTest.OnSwapCloseLongAndOpenShort;
                    pans.RobotService.TotalCollector += pans.RobotTest.OnTotalCollectorDealsChanged;
                    pans.RobotService.TotalCollectorAddDealsInCollector +=
                        pans.RobotTest.OnTotalCollectorAddPositionInCollector;
                    pans.RobotService.TotalCollectorSynchronizeOpenPosition +=
                        pans.RobotTest.OnTotalCollectorSynchronizeOpenPosition;
                    pans.RobotService.OpenNewDeal += pans.RobotTest.OnOpenNewDeal;

                    #region Проверяем не равен ли отбор всем инструментам
                    // symbol was created empty just above, so this loop body never runs and the
                    // robot is added by the isFuture check below.
                    bool isFuture = false;
                    foreach (var item in symbol)
                    {
                        if (item.RobotConfiguration.Period == _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotTest.RobotConfiguration.Period &&
                           item.RobotConfiguration.Securiti == "All")
                        {
                            isFuture = true;
                            break;
                        }
                        else if (item.RobotConfiguration.Period == _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotTest.RobotConfiguration.Period &&
                            _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotTest.RobotConfiguration.Securiti == "All")
                        {
                            symbol.Remove(item);
                            symbol.Add(_dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotTest);
                            isFuture = true;
                            break;
                        }
                    }

                    #endregion

                    if (isFuture == false)
                    {
                        symbol.Add(_dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].RobotTest);
                    }

                    #endregion


                    #region Создаем список валют и комманд
                    _symbols.SendSymbolListNow(symbol);
                    _symbols.AddToZadanie(_dataRobots.SymbolsModels);
                    // A missing period is computed and shown; the scheduler and info use the
                    // model's StartDate directly, without the CheckValidationDate call that
                    // StartTest makes.
                    if (_dataRobots.PeriodTests == 0)
                    {
                        _dataRobots.PeriodTestAndOptimization(false);
                        TxbxPeriodTest.Text = _dataRobots.PeriodTests.ToString();
                    }
                    _dataRobots.ShedulerFixDay(_dataRobots, _dataRobots.StartDate);
                    _dataRobots.SetInfo(_dataRobots.FileUds, _dataRobots.StartDate);

                    #endregion
                    BtnStop.IsEnabled = true;

                    // Every test robot's candle manager gets the symbol models, even though only
                    // the last robot is started.
                    foreach (var item in _dataRobots.TestRobots)
                    {
                        item.RobotService.CandleManager.SetSecuritiInCandle(_dataRobots.SymbolsModels);
                    }

                    // Only the last robot gets its start date and period limits.
                    _dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].StartWork(_dataRobots.StartDate, _dataRobots.PeriodTests);
                }
                catch (Exception exception)
                {
                    ExceptionsLogData.SetException(exception, "PortfelTesting", "BtnOneStep_Click");
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", exception.Message, "OK", null);
                    m.ShowDialog();
                }

            }
            try
            {
                // Each click runs one WorkTest(true) on the last robot; a false result ends the
                // session, clears IsSet and recomputes the period through
                // PeriodTestAndOptimization(true).
                if (_dataRobots.IsSet == true)
                {
                    if (!_dataRobots.TestRobots[_dataRobots.TestRobots.Count - 1].WorkTest(true))
                    {
                        _dataRobots.IsSet = false;

                        BtnStop.IsEnabled = false;
                        MessageBoxWindow m = new MessageBoxWindow("Примечание", "Testing is finished ", "OK", null);
                        m.ShowDialog();
                        _dataRobots.PeriodTestAndOptimization(true);
                    }
                }
                else return;
            }
            catch (Exception exception)
            {
                ExceptionsLogData.SetException(exception, "PortfelTesting", "BtnOneStep_Click");
                MessageBoxWindow m = new MessageBoxWindow("Ошибка", exception.Message, "OK", null);
                m.ShowDialog();
            }
        }



        /// <summary>
        /// Maps the chosen text to Speed 1, 10 or 100 and copies it to each test robot; because the
        /// mapping sits inside the loop, Speed is not changed when TestRobots is empty, and unknown
        /// text leaves it unchanged.
        /// </summary>
        private void CmbxSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            if (comboBox.SelectedItem == null) return;

            foreach (var item in _dataRobots.TestRobots)
            {
                switch (Convert.ToString(((ComboBoxItem)comboBox.SelectedItem).Content))
                {
                    case "Медленно":
                        _dataRobots.Speed = 1;
                        break;
                    case "Нормально":
                        _dataRobots.Speed = 10;
                        break;
                    case "Быстро":
                        _dataRobots.Speed = 100;
                        break;
                }
                if (item != null)
                {
                    item.Speed = _dataRobots.Speed;
                }
            }
        }

        /// <summary>
        /// Clearing IsRun ends the current Work loop; the optimization loop itself does not read
        /// IsRun, and Work sets IsRun to true again when a later pass starts the worker.
        /// </summary>
        private void BtnStopOpimtzation_Click(object sender, RoutedEventArgs e)
        {
            _dataRobots.IsRun = false;
            BtnStopOpimtzation.IsEnabled = false;
        }


        /// <summary>
        ///  Запуск оптимизацию Портфеля
        /// </summary>
        private void BtnStartOpimtzation_Click(object sender, RoutedEventArgs e)
        {
            // IsRun guards against starting a second optimization while one is running;
            // StartOptimization is async void and continues after this handler returns.
            if (!_dataRobots.IsRun)
            {
                _dataRobots.IsRun = true;
                BtnStartOpimtzation.IsEnabled = false;
                BtnStopOpimtzation.IsEnabled = true;
                StartOptimization();
            }
        }

        /// <summary>
        /// Discription: опимизация робота
        /// </summary>
        private async void StartOptimization()
        {
            // Validates the bounds, then tests portfolios built from the first minrob, minrob+1, …
            // up to maxrob robots in list order, each through StartTest(true), and finally shows
            // one table row per VarTestBotAndRezult entry.
            DateTime dateStartDT;
            DateTime dateEndDT;

            int minrob;
            int maxrob;

            try
            {
                #region Получаем границы периода тестирования

                var dateStart = _dataRobots.StartDate;
                var dateEnd = _dataRobots.EndDate;    

                var minRob = TxbxCountRobotMin.Text;
                var maxRob = TxbxCountRobotMax.Text;

                // The checks run in order and each failure shows a message and returns: invalid
                // dates, an empty list, an empty minimum, a minimum not below the robot count or
                // below 1, an empty maximum, and a maximum not above the minimum. With 5 robots,
                // min 2 and max 4 pass, while min 5 fails.
                if (!(ValidationClass.CheckValidationDate(out dateStartDT,
                out dateEndDT, dateStart, dateEnd, "PortfelTesting", "StartOptimantion"))) return;

                if (_dataRobots.PortfelTestRobotlAndScanerModel.Count < 1)
                {
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", "Нет роботов !!!", "OK", null);
                    m.ShowDialog();
                    return;
                }
                if (String.IsNullOrWhiteSpace(minRob))
                {
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", "Границы тестирования от и до необходимо обозначить!", "OK", null);
                    m.ShowDialog();
                    return;
                }
                // Convert.ToInt32 throws on non-numeric text; the catch below logs it, shows it
                // and returns.
                minrob = Convert.ToInt32(TxbxCountRobotMin.Text);
                if (minrob >= _dataRobots.PortfelTestRobotlAndScanerModel.Count)
                {
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", "Нет смысла делать портфель из одного робота. Введите минимальное значение роботов большее.", "OK", null);
                    m.ShowDialog();
                    return;
                }
                if (minrob < 1)
                {
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", "Нет смысла делать портфель из одного робота. Введите минимальное значение роботов большее.", "OK", null);
                    m.ShowDialog();
                    return;
                }
                if (String.IsNullOrEmpty(maxRob))
                {
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", "Границы тестирования от и до необходимо обозначить!", "OK", null);
                    m.ShowDialog();
                    return;
                }
                maxrob = Convert.ToInt32(TxbxCountRobotMax.Text);
                if (maxrob <= minrob)
                {
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", "Максимальное число роботов не может быть меньше минимального!", "OK", null);
                    m.ShowDialog();
                    return;
                }
                #endregion

                // Reset before the passes: progress at zero, period recomputed from the validated
                // dates, old results cleared and old test robots disposed.
                _dataRobots.IsRun = true;

                ProgressBarTesting.IsEnabled = true;
                _dataRobots.IsSet = true;
                _dataRobots.ProcentValue = 0;
                ProgressBarTesting.EditValue = 0;

                _dataRobots.PeriodTests = _dataRobots.MyCalculationPeriodTest(dateStartDT, dateEndDT);

                _dataRobots.VarTestBotAndRezult.Clear();

                _sWatch.Start();

                foreach (var item in _dataRobots.TestRobots)
                {
                    item.Dispose();
                }
                _dataRobots.TestRobots.Clear();

                if (_dataRobots.ReportsDany != null)
                    _dataRobots.ReportsDany.Clear();
            }
            catch (Exception exception)
            {
                ExceptionsLogData.SetException(exception, "PortfelTesting", "StartOptimization");
                MessageBoxWindow m = new MessageBoxWindow("Ошибка", exception.Message, "OK", null);
                m.ShowDialog();
                return;
            }

            uint numberOptim1;
            uint numberOptim2;

            var portfel = _dataRobots.PortfelTestRobotlAndScanerModel;
            // maxTest is raised by one before each test and lowered by one after it, so it stays
            // equal to minrob across passes. minrob therefore keeps its value, and the loop tests
            // only portfolios of minrob to maxrob robots.
            int maxTest = minrob;

            var numberRobots = new List<int>();
            // Grows numberRobots by one index per step and runs a pass once it holds minrob
            // entries. Example: 5 robots, min 2, max 4 gives passes for [0,1], [0,1,2] and
            // [0,1,2,3], then stops when i reaches 4.
            for (uint i = 0; i < portfel.Count && i < maxrob; i++)
            {
                if (maxrob == minrob) break;

                numberRobots.Add((int)i);
                if (numberRobots.Count < minrob) continue;
                maxTest++;

                uint max;
                // Draws random report collectors until max is at least StartOptimizePortfel and
                // max + StartOptimizePortfel × PeriodTests / 2 + numberOptim1 + numberOptim2 does
                // not exceed PeriodTests.
                do
                {
                    max = _dataRobots.SetRandomReportCtor(portfel, numberRobots);


                    #region Время работы оптимизации робота портфеля

                    // numberOptim1 is (60 − MaxDays) × Count / 8 and numberOptim2 is
                    // IdentifSymbols × 60 / AllSecurities × 7; with MaxDays 20, 8 robots, 5 of 10
                    // securities, these are 40 and 210.
                    numberOptim1 = (60 - _dataRobots.SymbolsModels.MaxDays()) * (uint)_dataRobots.PortfelTestRobotlAndScanerModel.Count / 8;
                    numberOptim2 = (uint)(_dataRobots.SymbolsModels.IdentifSymbols * 60.0 / ((double)GlobalVariables.AllSecurities) * (8.0 - 1));
                    // The stored symbol models are cleared on every draw.
                    _dataRobots.AddressStorageSymbols.ClearStorageSymbolModels();
                    #endregion

                } while (max < GlobalVariablePaths.StartOptimizePortfel || max + GlobalVariablePaths.StartOptimizePortfel * _dataRobots.PeriodTests / 2 + (numberOptim1 + numberOptim2) > _dataRobots.PeriodTests);

                // The label shows how many robots the coming pass uses.
                TxbxCountOptim.Text = string.Format("Портфель из {0} робот ", numberRobots.Count);

                while (woker.IsBusy) await Task.Delay(100);
                // The await above yields to the UI thread, so the previous pass's
                // RunWorkerCompleted can run before this StartTest starts the worker again.
                StartTest(true, numberRobots);

                maxTest--;
                minrob = maxTest;
            }
            // After the last pass the buttons go back to idle, and the report is built only once
            // the final worker run has completed.
            BtnStopOpimtzation.IsEnabled = false;
            BtnStartOpimtzation.IsEnabled = true;

            while (woker.IsBusy) await Task.Delay(100);
            LoadingReport();

            // Each row shows a result's robot list and its profit, absolute drawdown, profit
            // factor, profitability and improvement figures, rounded to two decimals; the row
            // number is the result's index, which the double-click handler uses.
            DataTable dt = new DataTable();
            dt.Clear();
            dt.Columns.Add("Номер портфеля");
            dt.Columns.Add("Список роботов");
            dt.Columns.Add("Прибыль");
            dt.Columns.Add("Просадка абсолютный показатель");
            dt.Columns.Add("Коэффициент Профит фактор");
            dt.Columns.Add("Прибыльность портфеля");
            dt.Columns.Add("Улучшение прибыли");
            dt.Columns.Add("Улучшение просадки");

            for (int i = 0; i < _dataRobots.VarTestBotAndRezult.Count; i++)
            {
                DataRow row = dt.NewRow();
                    row["Номер портфеля"] = i;
                    row["Список роботов"] = _dataRobots.VarTestBotAndRezult[i].NumberRobots;
                    row["Прибыль"] = Math.Round(_dataRobots.VarTestBotAndRezult[i].Profit, 2);
                    row["Просадка абсолютный показатель"] = Math.Round(_dataRobots.VarTestBotAndRezult[i].DreadDown.Value, 2);
                    row["Коэффициент Профит фактор"] = Math.Round(_dataRobots.VarTestBotAndRezult[i].FactorProfit, 2);
                    row["Прибыльность портфеля"] = Math.Round(_dataRobots.VarTestBotAndRezult[i].PortfolioProfitability, 2);
                    row["Улучшение прибыли"] = Math.Round(_dataRobots.VarTestBotAndRezult[i].ProfitImprovements, 2);
                    row["Улучшение просадки"] = Math.Round(_dataRobots.VarTestBotAndRezult[i].DecreaseInDecrease, 2);
                
                dt.Rows.Add(row);
            }
            // The grid binds to the table's DefaultView.
            DtgdReportOptimization.ItemsSource = dt.DefaultView;
            TxbxCountOptim.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Устанавливаем начало оптимизации
        /// </summary>
        private void CountOptim()
        {
            // Previews the optimization from the min/max boxes: it checks the in-use robot count,
            // repeats the random-collector search once per expected portfolio, and adds each
            // estimate to ProgressBarTesting.Maximum; it runs again on every keystroke and
            // checkbox change.
            try
            {
                if (String.IsNullOrWhiteSpace(TxbxCountRobotMax.Text)) return;

                int countportfel = 0;
                int countrobot = 0;
                int minrob = -1;
                int maxrob = Convert.ToInt32(TxbxCountRobotMax.Text);

                // An unparsable minimum leaves minrob at -1, which is treated as a single
                // portfolio.
                try
                {
                    minrob = Convert.ToInt32(TxbxCountRobotMin.Text);
                }
                catch { }

                foreach (PortfelTestRobotlAndScanerModel item in _dataRobots.PortfelTestRobotlAndScanerModel)
                {
                    if (item.Isuse == true)
                        countrobot++;
                }

                // With no robot in use, the optimization buttons are hidden and an error is shown.
                if (countrobot < 1)
                {
                    BtnStartOpimtzation.Visibility = Visibility.Hidden;
                    BtnStopOpimtzation.Visibility = Visibility.Hidden;
                    TxbxCountOptim.Text = "";
                    MessageBoxWindow m = new MessageBoxWindow("Ошибка", "Нет роботов !!!", "OK", null);
                    m.ShowDialog();
                    return;
                }
                else
                {
                    if (minrob < 0)
                        countportfel = 1;
                    else
                    {
                        // A minimum not below the in-use count hides the buttons without a
                        // message.
                        if (minrob >= countrobot)
                        {
                            BtnStartOpimtzation.Visibility = Visibility.Hidden;
                            BtnStopOpimtzation.Visibility = Visibility.Hidden;
                            return;
                        }
                        else
                        {
                            // countportfel ends as maxrob − minrob, or 0 when the maximum is not
                            // larger; min 2 and max 5 give 3.
                            while (maxrob > minrob)
                            {
                                countportfel++;
                                maxrob--;
                            }
                        }
                    }


                    uint numberOptim1;
                    uint numberOptim2;

                    var portfel = _dataRobots.PortfelTestRobotlAndScanerModel;
                    var numberRobots = new List<int>();

                    for (uint count = 0; count < countportfel; count++)
                    {
                        // numberRobots is never cleared, so it keeps growing across portfolios by
                        // the in-use indices of each pass.
                        for (uint i = 0; i < portfel.Count; i++)
                        {
                            if (portfel[(int)i].Isuse == false) continue;

                            numberRobots.Add((int)i);

                            uint max;
                            do
                            {
                                max = _dataRobots.SetRandomReportCtor(portfel, numberRobots);

                                #region Время работы оптимизации робота портфеля

                                // Every draw adds 2 × PeriodTests + StartOptimizePortfel and then
                                // numberOptim1 + numberOptim2 to Maximum, so Maximum grows by the
                                // total number of draws.
                                ProgressBarTesting.Maximum = ProgressBarTesting.Maximum + 2 * _dataRobots.PeriodTests + GlobalVariablePaths.StartOptimizePortfel;

                                numberOptim1 = (60 - _dataRobots.SymbolsModels.MaxDays()) * (uint)_dataRobots.PortfelTestRobotlAndScanerModel.Count / 8;

                                numberOptim2 = (uint)(_dataRobots.SymbolsModels.IdentifSymbols * 60.0 / ((double)GlobalVariables.AllSecurities) * (8.0 - 1));

                                ProgressBarTesting.Maximum = ProgressBarTesting.Maximum + numberOptim1 + numberOptim2;

                                _dataRobots.AddressStorageSymbols.ClearStorageSymbolModels();

                                #endregion

                            } while (max < GlobalVariablePaths.StartOptimizePortfel || max + GlobalVariablePaths.StartOptimizePortfel * _dataRobots.PeriodTests / 2 + (numberOptim1 + numberOptim2) > _dataRobots.PeriodTests);

                            countrobot--;
                        }
                    }


                }
                // The buttons become visible only after the whole preview succeeds; an exception
                // skips this, and the catch logs and shows it.
                BtnStartOpimtzation.IsEnabled = true;
                BtnStopOpimtzation.IsEnabled = false;
                BtnStartOpimtzation.Visibility = Visibility.Visible;
                BtnStopOpimtzation.Visibility = Visibility.Visible;

            }
            catch (Exception exception)
            {
                ExceptionsLogData.SetException(exception, "PortfelTesting", "CountOptim");
                MessageBoxWindow m = new MessageBoxWindow("Ошибка", exception.Message, "OK", null);
                m.ShowDialog();
            }
        }
        /// <summary>
        /// Устанавливаем максимальное Количество роботров
        /// </summary>
        private void TxbxCountRobotMax_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Resets Maximum to (60 − MaxDays) × robot count + AllSecurities × 2 before CountOptim
            // adds to it; MaxDays 20, 5 robots and 10 securities give 220.
            ProgressBarTesting.Maximum = (60 - _dataRobots.SymbolsModels.MaxDays()) * _dataRobots.PortfelTestRobotlAndScanerModel.Count + GlobalVariables.AllSecurities * 2;
            CountOptim();
        }
        /// <summary>
        /// Устанавливаем минимальное Количество роботров
        /// </summary>
        private void TxbxCountRobotMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same reset of Maximum and preview as for the maximum box.
            ProgressBarTesting.Maximum = (60 - _dataRobots.SymbolsModels.MaxDays()) * _dataRobots.PortfelTestRobotlAndScanerModel.Count + GlobalVariables.AllSecurities * 2;
            CountOptim();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Same reset of Maximum and preview, run when a robot checkbox changes.
            ProgressBarTesting.Maximum = (60 - _dataRobots.SymbolsModels.MaxDays()) *
                _dataRobots.PortfelTestRobotlAndScanerModel.Count + GlobalVariables.AllSecurities * 2;
            CountOptim();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same reset of Maximum and preview as the checked handler.
            ProgressBarTesting.Maximum = (60 - _dataRobots.SymbolsModels.MaxDays()) *
                _dataRobots.PortfelTestRobotlAndScanerModel.Count + GlobalVariables.AllSecurities * 2;
            CountOptim();
        }
        /// <summary>
        /// Выбираем конктерный отчет оптимизации роботов
        /// </summary>
        private void DtgdReportOptimization_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The button states are switched before the IsRun check, so they change even when a
            // running test makes this return.
            if (DtgdReportOptimization.SelectedIndex < 0) return;

            BtnStopOpimtzation.IsEnabled = true;
            BtnStartOpimtzation.IsEnabled = false;
            if (_dataRobots.IsRun) return;
            try
            {
                // The chosen result's collection replaces the model's robot list, and the grid is
                // rebound to it.
                _dataRobots.PortfelTestRobotlAndScanerModel =
                    _dataRobots.VarTestBotAndRezult[DtgdReportOptimization.SelectedIndex].Collection;



                DtgdRobot.ItemsSource = _dataRobots.PortfelTestRobotlAndScanerModel;
                ucStat2.DealsTest(_dataRobots.VarTestBotAndRezult[DtgdReportOptimization.SelectedIndex].Deals);
                HyperlinkChartModel hyper;
                // Row 0 shows only the portfolio curves; other rows first redraw the per-robot
                // charts with IsOkno true. Both branches read ReportsDany[0] and ListAlgoritms[0],
                // so empty lists end in the catch.
                if (DtgdReportOptimization.SelectedIndex == 0)
                {
                    ucStat2.IsOkno = false;
                    ucStat2.WorkTest();
                    hyper = new HyperlinkChartModel("Портфеля", "Портфеля",
                        _dataRobots.ReportsDany[0].ReportLogDatasList[0],
                        _dataRobots.ReportsDany[0].ReportLogDatasList,
                        new ConcurrentDictionary<int, EtsSeriesPoint>(), _dataRobots.ListAlgoritms[0]);

                    ChartEuqity.DrowPortfel("Портфелья", hyper);
                    ChartDrowDawn.DrowPortfel("Портфелья", hyper);
                }
                else
                {
                    ucStat2.IsOkno = true;
                    ucStat2.WorkTest();
                    ChartEuqity.EkwitTest(_dataRobots.ReportsDany);
                    ChartDrowDawn.DrowDownTest(_dataRobots.ReportsDany);


                    hyper = new HyperlinkChartModel("Портфеля", "Портфеля",
                        _dataRobots.ReportsDany[0].ReportLogDatasList[0],
                        _dataRobots.ReportsDany[0].ReportLogDatasList,
                        new ConcurrentDictionary<int, EtsSeriesPoint>(), _dataRobots.ListAlgoritms[0]);
                    ChartEuqity.DrowPortfel("Портфелья", hyper);
                    ChartDrowDawn.DrowPortfel("Портфелья", hyper);
                }
            }
            catch (Exception exception)
            {
                ExceptionsLogData.SetException(exception, "PortfelTesting", "DtgdReportOptimization_OnMouseDoubleClick");
                MessageBoxWindow m = new MessageBoxWindow("Ошибка", exception.Message, "OK", null);
                m.ShowDialog();
            }
        }

        #region Перетаскивание робота в списке
        /// <summary>
        /// This DependencyProperty we can use to check the current state.
        /// </summary>
        public static readonly DependencyProperty DraggedItemProperty = DependencyProperty.Register(
            "DraggedItem", typeof(PortfelTestRobotlAndScanerModel), typeof(PortfelTesting));

        /// <summary>
        /// Element dragable.
        /// </summary>
        public PortfelTestRobotlAndScanerModel DraggedItem
        {
            // Backed by the DraggedItemProperty dependency property; null when no drag is in
            // progress.
            get { return (PortfelTestRobotlAndScanerModel)GetValue(DraggedItemProperty); }
            set { SetValue(DraggedItemProperty, value); }
        }

        /// <summary>
        /// Set drag
        /// </summary>
        public bool IsDragging
        {
            // Derived from DraggedItem; setting false clears it, and setting true does nothing.
            get { return DraggedItem != null; }
            set { if (!value) DraggedItem = null; }
        }

        /// <summary>
        /// Param di for drag and drop
        /// </summary>
        private bool di;
        /// <summary>
        /// The adorner now drawn for the drag, kept so the next move or ResetDragDrop can remove
        /// it.
        /// </summary>
        private AdornerControl _dragAdorner;
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A drag can start only when a row is already selected.
            if (DtgdRobot.SelectedIndex == -1) return;
            // Climbs the visual tree from the clicked element to the nearest cell or column
            // header; a click on neither starts nothing.
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            // iteratively traverse the visual tree
            while ((dep != null) &&
                   !(dep is DataGridCell) &&
                   !(dep is DataGridColumnHeader))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            if (dep == null)
                return;

            // A cell click climbs further to its row and takes that row's robot as the dragged
            // item; a header click still sets di but leaves DraggedItem unchanged.
            if (dep is DataGridCell)
            {
                // navigate further up the tree
                while ((dep != null) && !(dep is DataGridRow))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }

                var row = dep as DataGridRow;
                if (row != null) DraggedItem = (PortfelTestRobotlAndScanerModel)row.DataContext;
            }

            di = true;

            // OnMouseMove is subscribed only for the drag and unsubscribed in ResetDragDrop.
            MouseMove += OnMouseMove;
        }
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Needs a current cell and a dragged item; both early returns leave the drag state as
            // it is.
            if (ReferenceEquals(DtgdRobot.CurrentCell.Item, null)) return;

            var draggedItem = DraggedItem;
            if (draggedItem == null) return;
            var i = 0;
            // Finds the dragged robot's position by reference, moves it to the selected index, and
            // renumbers Ids so they match positions again.
            foreach (var item in DtgdRobot.Items)
            {
                if (ReferenceEquals(item, draggedItem))
                {
                    _dataRobots.PortfelTestRobotlAndScanerModel.Move(i, DtgdRobot.SelectedIndex);
                    SetNumber();
                    ResetDragDrop();
                    return;
                }
                i = i + 1;
            }
            ResetDragDrop();
        }
        private void ResetDragDrop()
        {
            // Ends the drag: unsubscribes the move handler, clears di and DraggedItem, and removes
            // the adorner if one is shown.
            MouseMove -= OnMouseMove;
            di = false;
            DraggedItem = null;
            if (_dragAdorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null) layer.Remove(_dragAdorner);
                _dragAdorner = null;
            }
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Mouse moves over an empty grid, or not over a cell or header, do nothing.
                if (DtgdRobot.Items.Count == 0) return;

                #region Check Position
                // The position is taken relative to the window root, which the adorner offsets
                // below use.
                Point position = e.GetPosition(null);

                DependencyObject dep = (DependencyObject)e.OriginalSource;

                // iteratively traverse the visual tree
                while ((dep != null) &&
                       !(dep is DataGridCell) &&
                       !(dep is DataGridColumnHeader))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }
                if (dep == null)
                    return;

                #region
                if (di)
                {
                    #region create element for drag and drop
                    // The preview is drawn only while di is set and a robot is being dragged.
                    PortfelTestRobotlAndScanerModel robot = DraggedItem;

                    if (robot != null && IsDragging)
                    {
                        #region Текст в строке при перетаскивании
                        //text
                        StackPanel newStackPanel = new StackPanel();

                        TextBlock newTextBlock = new TextBlock();
                        // The floating text is the grid's SelectedValue as text, drawn in
                        // near-white with the Style1TextBlock style.
                        newTextBlock.Text = this.DtgdRobot.SelectedValue.ToString();
                        newTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 250, 250));

                        Style style = (Style)TryFindResource("Style1TextBlock");
                        newTextBlock.Style = style;
                        newStackPanel.Children.Add(newTextBlock);
                        newStackPanel.Margin = new Thickness(5);
                        #endregion

                        // Every mouse move while dragging replaces the adorner at the cursor,
                        // offset by 4 pixels.
                        AdornerControl newAdornerControl = new AdornerControl(this, newStackPanel);
                        AdornerLayer newAdornerLayer = AdornerLayer.GetAdornerLayer(this);

                        if (_dragAdorner != null) newAdornerLayer.Remove(_dragAdorner);
                        newAdornerLayer.Add(newAdornerControl);
                        _dragAdorner = newAdornerControl;

                        newAdornerControl.LeftOffset = position.X + 4;
                        newAdornerControl.TopOffset = position.Y + 4;
                    }
                    #endregion
                }
                #endregion
                #endregion
            }
            catch { return; }
        }
        #endregion

        private void MnitCancelSort_OnClick(object sender, RoutedEventArgs e)
        {
            // Rebinds the grid to the model collection, re-enables copy and delete in both buttons
            // and menu, and hides this menu item.
            DtgdRobot.ItemsSource = _dataRobots.PortfelTestRobotlAndScanerModel;
            BtnCopyRobot.IsEnabled = true;
            BtnDeleteRobot.IsEnabled = true;
            MnitCopyRobot.IsEnabled = true;
            MnitDelRobot.IsEnabled = true;
            MnitCancelSort.Visibility = Visibility.Hidden;
        }
    }
}
