/*
 * Code-behind of a WPF user control that runs history backtests and parameter optimization for one
 * strategy's robot. The constructor binds the strategy's robot settings to GridCandleRobot and the
 * storages to UcTf, creates a NewLogicHistoryTest, and fills the optimization grid from those
 * settings. Editing that grid recomputes the number of optimization passes. Starting optimization
 * snapshots the grid and runs NewLogicHistoryTest on a BackgroundWorker; on completion the results
 * are ranked and shown in the report tab. The static NewLogicHistoryTest._logicStart flag is set
 * for the length of a run and makes SaveInitialSettings show a message instead of saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Adapter;
using DevExpress.Xpf.Core;
using HistoryStorage.Model;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;
using DralaTec;
using DralaTec.Model;
using DralaTec.ScanerModel;
using BelbeNor.Models;
using BelbeNor.Support;

namespace ModulSolution.View.HistoryTest
{
	public partial class UcForTesting
	{
		public delegate void StartCompare(string something);

		public delegate void EndTesting(bool something);

		public delegate void SetEnableSave(StratetgyItem stratetgy);

		public delegate void ChangeProcess(double something);

		#region Поля

		private BackgroundWorker woker;
		/// <summary>
		/// Worker of the current optimization run. A new one replaces it at each start, and it is
		/// handed to StratOptimisation so that the run can report progress through it.
		/// </summary>
		private BackgroundWorker wokerOptimization;
		/// <summary>
		/// диспетсер потока, установленного в обработчике
		/// </summary>
		private Dispatcher _mainDispatcher;
		#endregion

		#region Свойства

		/// <summary>
		/// Supplies the Storages and PeriodTest used by SaveInitialSettings and by optimization,
		/// and the data used to rank optimization results.
		/// </summary>
		private DataRobots _dataRobots;

		/// <summary>
		/// признак того, что окно открыто в контексте модуля
		/// </summary>
		private bool _isModul;
		/// <summary>
		/// выбранный в данный момент стратегия
		/// тип стратегии будет определять открываемое окно
		/// </summary>
		private StratetgyItem _stratetgyItem;
		/// <summary>
		/// начало последней оптимизации
		/// </summary>
		private DateTime _startOptimization;
		/// <summary>
		/// список параметров для тестирования
		/// </summary>
		private ObservableCollection<ParamOptimizationModel> _paramOptimizationModels;
		/// <summary>
		/// новая система тестирования
		/// </summary>
		private NewLogicHistoryTest _logicTestHistory;
		/// <summary>
		/// Параметры тестирования
		/// </summary>
		private NewLogicHistoryTest _logicTestParam;
		#endregion

		#region События

		public event StartCompare OnStartCompare
		{
			add { }
			remove { }
		}

		public void Raise_StartCompare(string something)
		{
		}

		public event EndTesting OnEndTesting
		{
			add { }
			remove { }
		}

		public void Raise_OnEndTesting(bool something)
		{
		}

		public event SetEnableSave OnSetEnableSave
		{
			add { }
			remove { }
		}

		public void Raise_SetEnableSave(StratetgyItem stratetgy)
		{
		}

		public event ChangeProcess OnChangeProcess
		{
			add { }
			remove { }
		}

		public void Raise_ChangeProcess(double something)
		{
		}

		#endregion

		private StartCompare _startCompareHandler;
		private EndTesting _endTestingHandler;
		private SetEnableSave _setEnableSaveHandler;
		private ChangeProcess _changeProcessHandler;

		#region Конструкторы

		/// <summary>
		/// Only builds the visual tree, so the dispatcher, strategy and test logic stay null; Close
		/// tolerates the null _logicTestHistory.
		/// </summary>
		public UcForTesting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// создание юзера для тестирования
		/// </summary>
		/// <param name="mainDispatcher">Поток, в котором создается компонент</param>
		/// <param name="isModul">Признак создания в контексте модуля</param>
		/// <param name="stratetgyItem">Открываемая стратегия</param>
		/// <param name="dataRobots">данные по всем роботам модуля</param>
		/// <param name="storages">Источник тиков</param>
		/// <param name="periodTest">период тестирования</param>
		public UcForTesting(Dispatcher mainDispatcher, bool isModul, StratetgyItem stratetgyItem,
			DataRobots dataRobots, Storages storages, PeriodTestModel periodTest)
		{
			// InitializeComponent must run first, because the following lines use the named
			// controls GridCandleRobot and UcTf.
			InitializeComponent();
			_mainDispatcher = mainDispatcher;
			_isModul = isModul;
			_stratetgyItem = stratetgyItem;
			_stratetgyItem.OnChangeStratetgy += _stratetgyItem_OnChangeStratetgy;
			_dataRobots = dataRobots;
			var brm = _stratetgyItem.GetOrCreateRobotSetting();
			// This DataContext is the only source GetBrm reads, so it must be set before
			// CreateOrChangeParamOptimization below calls GetBrm.
			GridCandleRobot.DataContext = brm;
			UcTf.DataContext = storages;

			_logicTestHistory = new NewLogicHistoryTest(mainDispatcher, isModul, dataRobots, storages);

			// The bar counter is updated on every received bar, but drawing happens only while the
			// chart is visible.
			_logicTestHistory.OnRecivedQuotes += (logicTestHistory1, bar) =>
			{
				UcGrafikBase.EventOnBar(logicTestHistory1.TotalBar);
				if (UcGrafikBase.IsVisible)
					UcGrafikBase.DrawGraficBar(bar, logicTestHistory1.Id, logicTestHistory1.DateTime0day);
			};
			CreateOrChangeParamOptimization();
		}

		#endregion

		private void UpdateSymbolsInDataSource()
		{
		}

		#region Методы public

		public void SetVisibleServise(bool visible)
		{
		}

		public void SetSymbolDetailInst(List<ISymbolDetailModel> symboDetailModelList)
		{
		}

		private bool ChangeTimeFrame(string dir)
		{
			return true;
		}


		private void _stratetgyItem_OnChangeStratetgy(bool isChange)
		{
		}

		public void StopTesting()
		{
		}

		/// <summary>
		/// Метод обслуживания базовой системы.
		/// </summary>
		/// <returns></returns>
		public void LoadInitialSettings(Script logic, BaseRobotModel brm, AllTerminals abstractTerminal, bool rebuild, bool useStepTest)
		{
			TxbxInstrument.Text = brm.Instrument;
			CmbxTypeTorg.SelectedItem = brm.TypeTorg;
			// Two-step lookup: the robot's timeframe type maps to a standard timeframe, and that
			// maps to the display name passed to UcTf.
			var timeFrame = StandardTimeFrames.DescribingTimeFramesDictionary2StdTi[brm.TypeTimeframe];
			var nameTf = StandardTimeFrames.DescribingTimeFramesDictionary[timeFrame];
			UcTf.SetTimeFrame(nameTf);
		}

		/// <summary>
		/// установка параметров
		/// </summary>
		/// <param name="logic"></param>
		/// <param name="brm"></param>
		/// <param name="rebuild"></param>
		public void SetParamScript(Script logic, BaseRobotModel brm, bool rebuild)
		{
			// Each call adds one more subscription, so calling this twice with the same pair makes
			// InvokeOnStop run twice per stop.
			logic.OnStopLogic += brm.InvokeOnStop;
		}

		public void UpdateSymbolModuls(ISymbolDetailModel symbolDetail)
		{
		}

		public void LoadInitialSettings(Scaner logic, BaseScanerModel bsm, AllTerminals abstractTerminal, bool rebuild, bool useStepTest)
		{
			// This overload reads instrument, trade type and period from the scanner logic; bsm is
			// not read.
			TxbxInstrument.Text = logic.Instrument;
			CmbxTypeTorg.SelectedItem = logic.TypeTorg.ToString();
			var timeFrame = StandardTimeFrames.DescribingTimeFramesDictionary2StdTi[logic.TypePeriod];
			var nameTf = StandardTimeFrames.DescribingTimeFramesDictionary[timeFrame];
			UcTf.SetTimeFrame(nameTf);
		}


		public void SetParamScript(Scaner logic, BaseScanerModel bsm, bool rebuild)
		{
		}

		private void StopOrdersForRobot_OnChangeParamStop(string typeStop, bool isUseTrallingStop, bool isHoldClosePos)
		{
		}

		private void RemoveFromParamOptim(string name)
		{
		}

		private bool CheckAddParam(string name)
		{
			return true;
		}


		public void LoadParamFromOptim(BaseRobotModel brm, string symbol = "")
		{
			LogicTestParamOptimization.SetParamSystem(_paramOptimizationModels, brm, symbol);
		}

		public void LoadRobotParam(BaseRobotModel brm)
		{
			LogicTestParamOptimization.SetParamSystem(brm);
		}

		#endregion

		#region Методы UcForTesting

		public void ChangePeriodTest(PeriodTestModel periodTest, TextBox textBox)
		{
			// Snapshot taken before the check, so the comparison below can see whether the check
			// moved the end date.
			var dd = periodTest.EndVarPeriod;
			var res = CheckTestPeriodForModuls();

			// The box turns Aqua only if the check returned true and pushed EndVarPeriod past its
			// earlier value. Otherwise it is reset to White.
			textBox.Background = periodTest.EndVarPeriod > dd && res
				? textBox.Background = new SolidColorBrush(Colors.Aqua)
				: new SolidColorBrush(Colors.White);
		}

		private bool CheckTestPeriodForModuls()
		{
			return true;
		}

		/// <summary>
		/// Обнуление базовой системы. Создание тиков - начало бэктестирования.
		/// </summary>
		/// <param name="storages"></param>
		/// <param name="isExactingTest">Это оптимизация</param>
		/// <param name="periodTest"></param>
		/// <returns></returns>
		public bool SaveInitialSettings(Storages storages, bool isExactingTest, PeriodTestModel periodTest)
		{
			// NewLogicHistoryTest._logicStart is static, so a run in any instance blocks new settings
			// here. The user gets a message instead.
			if (!NewLogicHistoryTest._logicStart)
			{
				_breakTesting = false;

				SaveParam();

				// Ticks of every symbol in one file switch the run to exact testing with a step of
				// 10; otherwise the step is 60.
				if (TicksLogs.AnySymbolOneFile(storages.SourceIceberg))
				{
					isExactingTest = true;
					periodTest.StepNumber = 10;
				}
				else
				{
					periodTest.StepNumber = 60;
				}
			}
			else
			{
				MessageBox.Show("После запуска симулятора рекомендуется перезапустить тот же робот симулятора.");
			}
			// Returns true in both branches, including when the settings were not saved.
			return true;
		}

		private void SaveParam()
		{
		}

		private void Work(object sender, DoWorkEventArgs e)
		{
		}

		private void RunWokerCompleteWork(object sender, RunWorkerCompletedEventArgs e)
		{

		}

		private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void UpdateStatistic(bool update)
		{
		}

		private void UpdateSatInfo()
		{
		}


		private void BtnSettingSizePos_OnClick(object sender, RoutedEventArgs e)
		{
		}

		private void SetPosition(BaseRobotModel brm)
		{
			// Sizes come from _posSize, so they are read even when brm is null.
			var baseSize = _posSize.GetBaseSize();

			var maxSizeMin = Math.Abs(Convert.ToInt32(_posSize.StMaxSize));

			if (brm == null)
				return;

			SetUserStatisticParam(brm);

			// Shows "base" when both sizes match and "base/max" otherwise; for example, base 2 and
			// max 5 give "2/5", while base 2 and max 2 give "2".
			TxblPosSize.Text = baseSize.ToString() +
							   (maxSizeMin == baseSize ? "" : "/" + maxSizeMin.ToString());

			// Repeats the save with the module's own storages and period, as a non-optimization
			// run.
			SaveInitialSettings(_dataRobots.Storages, false, _dataRobots.PeriodTest);
		}

		private void DtgdPersonalDeals_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Таблица оптимизации: параметры скрипта робота стратегии
		/// </summary>
		private void CreateOrChangeParamOptimization()
		{
			// The grid is bound to this same collection, so cell edits change the models that
			// CountOptim and StartOptimization read.
			_paramOptimizationModels = new ObservableCollection<ParamOptimizationModel>(LogicTestParamOptimization.GetParamSystem(GetBrm()));
			DtgdOptimization.ItemsSource = _paramOptimizationModels;
			CountOptim();
		}


		private void DtgdOptimization_OnGotFocus(object sender, RoutedEventArgs e)
		{
		}


		private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			CountOptim();
		}

		private void ChbxUseParamForOptim_OnClick(object sender, RoutedEventArgs e)
		{
			CountOptim();
		}

		/// <summary>
		/// Число проходов оптимизации: произведение чисел значений оптимизируемых параметров
		/// </summary>
		private void CountOptim()
		{
			// Each selected parameter with a positive step contributes (Max - Min) / Step + 1
			// values, and the factors are multiplied starting from 1, so no selected parameter
			// means 1 pass. Example: Min 10, Max 20, Step 5 gives 3 values; with a second
			// parameter of 4 values the total is 12. The 1e-6 absorbs float error: Min 0, Max 0.3,
			// Step 0.1 divides to 2.9999999999999996, which the epsilon lifts so the floor is 3,
			// giving 4 values. Parameters with a zero step are skipped, so no division by zero
			// occurs.
			_countOptim = _paramOptimizationModels.Where(p => p.IsOptimization && p.Step > 0)
				.Aggregate(1, (count, p) => count * ((int)Math.Floor((p.Max - p.Min) / p.Step + 1e-6) + 1));
			TxblCountOptim.Text = _countOptim.ToString();
		}

		private void DtgdOptimization_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			CountOptim();
		}

		private void BtnStartOptimization_OnClick(object sender, RoutedEventArgs e)
		{
			StartOptimization();
		}

		/// <summary>
		/// Оптимизация робота стратегии по параметрам таблицы в фоновом потоке
		/// </summary>
		private void StartOptimization()
		{
			// A new list is taken so that grid edits during the run do not change which parameters
			// are used, although the models inside it are the same objects.
			listOptim = _paramOptimizationModels.ToList();
			CountOptim();
			// Stays disabled until the completion handler, which prevents a second run from
			// starting in parallel.
			BtnStartOptimization.IsEnabled = false;
			ProgressBarOptimization.EditValue = 0;
			_startOptimization = DateTime.Now;
			// WorkerReportsProgress must be true, or ReportProgress on this worker throws an
			// InvalidOperationException.
			wokerOptimization = new BackgroundWorker { WorkerReportsProgress = true };
			wokerOptimization.DoWork += WorkOptimization;
			wokerOptimization.ProgressChanged += BackgroundWorkerOptimization_ProgressChanged;
			wokerOptimization.RunWorkerCompleted += RunWokerCompleteWorkOptimization;
			// The robot settings are read here on the UI thread and passed as the argument,
			// because GetBrm reads a control's DataContext.
			wokerOptimization.RunWorkerAsync(GetBrm());
		}

		private void SetUserStatisticParam(BaseRobotModel brm)
		{
		}

		private void TbcMain_TabAdded(object sender, TabControlTabAddedEventArgs e)
		{
		}

		private void WorkOptimization(object sender, DoWorkEventArgs e)
		{
			// The flag is cleared in finally, so a failing run still lets SaveInitialSettings work
			// again.
			NewLogicHistoryTest._logicStart = true;
			try
			{
				_logicTestHistory.StratOptimisation(wokerOptimization, _dataRobots.PeriodTest, listOptim, 0, (BaseRobotModel)e.Argument, _stratetgyItem);
			}
			finally
			{
				NewLogicHistoryTest._logicStart = false;
			}
		}

		/// <summary>
		/// Результаты оптимизации по местам - в отчет оптимизации
		/// </summary>
		private void RunWokerCompleteWorkOptimization(object sender, RunWorkerCompletedEventArgs e)
		{
			// The button and the elapsed time are updated before the error check, so both happen
			// even when the run failed.
			BtnStartOptimization.IsEnabled = true;
			_timeLastOptim = (DateTime.Now - _startOptimization).ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
			TxblTimeLastOptim.Text = _timeLastOptim;
			if (e.Error != null)
			{
				MessageBox.Show(e.Error.Message);
				return;
			}
			// A new collection is built from the logic's report list, and it is ranked before the
			// report tab is filled.
			_reportOptimModelList = new ObservableCollection<ReportOptimModel>(_logicTestHistory.ReportOptimList);
			CalcLogicSelected(_reportOptimModelList.Count);
			ReportOptim.CreateSource(_reportOptimModelList, GetBrm(), this);
			TabReportOptim.IsSelected = true;
		}

		/// <summary>
		/// Места countOptim лучших систем оптимизации
		/// </summary>
		public void CalcLogicSelected(int countOptim)
		{
			// Created once on first use and then reused for later runs.
			_logicSelected = _logicSelected ?? new LogicSelectedSystem();
			_logicSelected.Execute(_dataRobots, _reportOptimModelList, countOptim);
		}

		public void OpenSettingWindow()
		{
		}

		private void BackgroundWorkerOptimization_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ProgressBarOptimization.EditValue = e.ProgressPercentage;
		}

		private void BtnEndOptimization_OnClick(object sender, RoutedEventArgs e)
		{
			// Stops the run through the test logic; the worker itself is not cancelled, so the
			// completion handler still runs and re-enables the start button.
			_logicTestHistory.StopTest();
		}

		private void MenuItem_OnClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		public bool ChangeStratetgy()
		{
			return true;
		}

		public void SaveChangeScript()
		{
		}

		private void TbcMain_OnSelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// Закрыть окно теста: оптимизация останавливается, панель окна закрывается
		/// </summary>
		public void Close()
		{
			_logicTestHistory?.StopTest();
			// Only a hosting DocumentPanel is closed; with any other parent, only the test is
			// stopped.
			var panel = Parent as DevExpress.Xpf.Docking.DocumentPanel;
			panel?.Manager?.DockController.Close(panel);
		}

		#endregion

		#region Методы обмена данными

		internal void CompareStart(string msg)
		{
		}

		internal void CompareSecondBrm()
		{
		}

		#endregion

		private void Templates_OnImportTemplate(string name)
		{
		}

		private void UnsubscirbeTamplate()
		{
		}

		private void SubscirbeTamplate(BaseRobotModel brm)
		{
			// Each call adds another Click handler to the button.
			BtnSettingSizePos.Click += BtnSettingSizePos_OnClick;
			// Stores the position model that SetPosition later reads, and shows its sizes in the
			// same "base/max" form.
			_posSize = brm.PosSize;
			var baseSize = _posSize.GetBaseSize();
			var maxSize = Math.Abs(Convert.ToInt32(_posSize.StMaxSize));
			var stringS = baseSize.ToString() + (maxSize == baseSize ? "" : "/" + maxSize.ToString());
			TxblPosSize.Text = stringS;
		}

		private void Templates_OnApplayTemplate(BaseRobotModel brm)
		{
			// SetEnableSave is raised only for a non-null template.
			if (brm == null)
				return;

			Raise_SetEnableSave(_stratetgyItem);
		}

		private void Templates_OnExportTemplate(string name)
		{
		}

		#region открытые методы

		public void SetTimeFrame(string typeTimeFrame, int timeFrame, bool isSource = false)
		{
		}

		public void SetVisible(string name)
		{
		}

		public void AddToRobot()
		{
		}

		public void AddToPortfel()
		{
		}

		public StratetgyItem GetStratetgy()
		{
			return null;
		}


		public BaseRobotModel GetBrm()
		{
			// Null when the DataContext is not a BaseRobotModel. Every call also stores the result
			// in LogicSettingRobots.TestingRobot, overwriting the previous value.
			var brm = GridCandleRobot.DataContext as BaseRobotModel;
			LogicSettingRobots.TestingRobot = brm;
			return brm;
		}


		#endregion

	}
}
