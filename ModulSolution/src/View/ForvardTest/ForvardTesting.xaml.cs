/*
 * Hosts the forward-test page: the constructor wires one BackgroundWorker to the Work, progress
 * and completion handlers of this partial class, creates the test logic around that worker, and
 * builds the instrument set for every instrument type. Run-wide state, such as the stop flag, the
 * timing values, the logger and the window title, lives in the static LogicOptimizManag and is
 * shared with the worker loop. OpenForvardSetting activates the results panel and logs the elapsed
 * time once per flag. The stop button raises the global stop flag and resets the test logic.
 */
using System;
using System.Collections.Generic;
using ModulSolution.Logic;
using ModulSolution.Logic.TestingPortfelForvard;
using ModulSolution.Logic.WorkWithRobot;
using ModulSolution.Model.ForvardTest;
using ModulSolution.ViewModel.ForvardTest;
using Page = System.Windows.Controls.Page;

namespace ModulSolution.View.ForvardTest
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Adapter;
    using HistoryStorage.ModelsBot;
    using ModulSolution.Model;
    using ModulSolution.ViewModel;
    using DevExpress.Xpf.Core.Serialization;
    using DevExpress.Xpf.Docking;
    using DevExpress.Xpf.Docking.Base;

    /// <summary>
    /// Логика взаимодействия для ForvardTesting.xaml
    /// </summary>
    public partial class ForvardTesting
    {
        /// <summary>
        /// Robot list passed in by the caller; robots picked in the strategy combo box are appended
        /// to its Robots, and CalcLogicSelected reads it.
        /// </summary>
        private readonly DataRobots _dataRobots;
        private readonly CreateInstr _symbols;

        // для потока фонового
        private readonly BackgroundWorker woker = new BackgroundWorker();

        /// <summary>
        /// коллекция параметров для оптимизации
        /// </summary>
        private ObservableCollection<ParamOptimizationModel> _paramOptimizationModels;

        /// <summary>
        /// коллекция ответов запуска форвардного тестирования
        /// </summary>
        private ObservableCollection<PortfelTestRobotlAndScanerModel> _forvardBrmList;

        /// <summary>
        /// Filled from LogicOptimizManag.ReportOptimList when the worker completes, then passed to
        /// the report control.
        /// </summary>
        private ObservableCollection<ForvardReportModel> _reportOptimModelList;

        /// <summary>
        /// коллекция отвтов форвардного тестирования
        /// </summary>
        private ObservableCollection<ForvardReportModel> _reportForvardResult = new ObservableCollection<ForvardReportModel>();

        /// <summary>
        /// коллекция лучших результатов
        /// </summary>
        private ObservableCollection<BestResultForvardModel> _bestForvardResult = new ObservableCollection<BestResultForvardModel>();

        // был ли загружен робот
        private bool _isLoad;

        private readonly Stopwatch _sWatch = new Stopwatch();
        /// <summary>
        /// Drives each test series in Work; CalcLogicSelected replaces it with an instance built
        /// from the first robot's TraderInfo.
        /// </summary>
        private ModulSolution.Logic.LogicTestHistory _logicTest;

        /// <summary>
        /// Working list behind the parameter grid; CheckAddParam creates it on first use, and the
        /// grid collection is rebuilt from it after each change.
        /// </summary>
        private List<ParamOptimizationModel> _listParamOptim;

        // для расчета выбранного портфеля и его параметров
        private ModulSolution.Logic.LogicSelectedSystem _logicSelected;
        /// <summary>
        /// Count of parameter values: each parameter adds (int)(MaxValue / Step) + 1, so MaxValue
        /// 10 with Step 2 adds 6.
        /// </summary>
        private int _countOptim;
        /// <summary>
        /// Robot row under test; AddRobot takes the first global forward robot when this is null,
        /// and Work passes it to DoTest.
        /// </summary>
        private PortfelTestRobotlAndScanerModel _portfelRobotmodel;

        private StyleAndControls.Controls.MyDitgitTexBox _ditgitTexBox;
        private string _lastValue;

        public ForvardTesting(AllTerminals allTerminals, DataRobots dataRobots, BelbeNor.Models.Storages StorageItem)
        {
            InitializeComponent();
            {
                _dataRobots = dataRobots;

                // создаем бэкграунд

                woker.DoWork += this.Work;
                // ReportProgress on a BackgroundWorker throws unless WorkerReportsProgress is
                // true, and CancelAsync throws unless cancellation is supported, so both flags are
                // set before the worker is started.
                woker.ProgressChanged += BackgroundWorker1_ProgressChanged;
                woker.WorkerReportsProgress = true;
                woker.WorkerSupportsCancellation = true;
                woker.RunWorkerCompleted += RunWokerCompleteWork;

                // создаем логику оптимизации
                _logicTest = new LogicTestHistory(allTerminals, woker);
                // Stop-order changes from the test logic reach this page; the stop button detaches
                // this handler while resetting.
                _logicTest.CHangeStopsOrders += StopOrdersForRobot_OnChangeParamStop;

                _logicSelected = new LogicSelectedSystem();

                _symbols=new CreateInstr(StorageItem);
                // Builds the instrument set for every instrument type once, when the page is
                // created.
                _symbols.Create(TypeInstr.All);


            }

        }
        
        /// <summary>
        /// Layout serialization callback: the Items property of any ListBox is excluded, so its
        /// items are neither saved nor restored with the layout.
        /// </summary>
        private void AllowProperty(object sender, AllowPropertyEventArgs e)
        {
            if (e.CorrespondingObject.GetType() == typeof(ListBox))
                if (e.Name == "Items")
                    e.Allow = false;
        }

        /// <summary>
        /// Hides the page while it still has items; otherwise the shell view model is told to hide
        /// forward testing.
        /// </summary>
        private void DlmMain_DockItemClosed(object sender, DockItemClosedEventArgs e)
        {
            if (this.HasItems)
                this.Hide();
            else
                ((ShellViewModel)this.DataContext).IsForvardTestingVisibility = false;
        }

        private void DlmMain_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// отображение настроек форвардного тестирования
        /// </summary>
        private void BtnForvardTesting_OnClick(object sender, RoutedEventArgs e)
        {
            this.LtplResultOptim.IsActive = true;
            this.OpenForvardSetting();
        }

        /// <summary>
        /// загрузка страницы настроек форвардного тестирования
        /// </summary>
        public void OpenForvardSetting()
        {
            // A model with an empty robot path shows the warning; a null model or one with a path
            // marks the robot as loaded and brings the results panel forward.
            try
            {
                // подгружаем все параметры .set
                #region загружаем данные робота

                if (_portfelRobotmodel != null && _portfelRobotmodel.PathRobot == "")
                {
                    MessageBox.Show("Для начала необходимо выбрать робота для оптимизации");

                }
                else
                {
                    this._isLoad = true;
                    this.LtplResultOptim.IsActive = true;
                    this.LtplResultOptim.IsSelected = true;
                }

                #endregion

                // The flag limits the elapsed-time log to one entry; RunWokerCompleteWork checks
                // and clears the same flag.
                if (LogicOptimizManag.IsCheckNextOptPnl)
                {
                    LogicOptimizManag.Logger.Info("Форвардное тестирование");
                    // Elapsed minutes since StartOptimiz, rounded to two places: 90 seconds logs
                    // as 1.5.
                    LogicOptimizManag.Logger.Info(Math.Round((DateTime.Now - LogicOptimizManag.StartOptimiz).TotalMinutes, 2) + " мин. Форвардное тестирование");
                    LogicOptimizManag.IsCheckNextOptPnl = false;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(@"Не открылась форма: создать не можем, потому что -  " + exception.Message);
            }
        }

        /// <summary>
        /// нажатие кнопки Плей
        /// </summary>
        private void BtnPlay_OnClick(object sender, RoutedEventArgs e)
        {
          
        }

        /// <summary>
        /// остановка тестирования
        /// </summary>
        private void BtnStop_OnClick(object sender, RoutedEventArgs e)
        {
            //остановка функции
            LogicOptimizManag.StopAll = true;
            // The handler is removed while ResetTesting runs and added back afterwards, so any
            // CHangeStopsOrders raised during the reset does not reach this page.
            this._logicTest.CHangeStopsOrders -= this.StopOrdersForRobot_OnChangeParamStop;
            this._logicTest.ResetTesting();
            LogicOptimizManag.Logger.Warn("Forvard-Stop \t" + " Пользователь остановил оптимизацию до конца.  \t StopAll: " + LogicOptimizManag.StopAll);
            this._logicTest.CHangeStopsOrders += this.StopOrdersForRobot_OnChangeParamStop;
        }
        
        
    }
}
