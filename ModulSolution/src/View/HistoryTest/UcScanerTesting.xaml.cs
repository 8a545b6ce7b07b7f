/*
 * Runs a scanner strategy's history test on a background worker and shows the outcome in a WPF
 * control. The constructor keeps the strategy, settings and robot data, builds
 * LogicTestScanerHistory, and calls Load to set up the edit control and the data-type combo. Work
 * runs the test against the shared _breakTesting flag, which StopTesting sets. The completion
 * handler writes robots or the data type back into the strategy item and raises OnEndTesting and
 * OnSetEnableSave, while progress goes to the bar and to OnChangeProcess. Tree handlers move
 * instruments in and out of the group list held in element 0 of TmpAvalibleInstrumentsModels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Adapter;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Helpers;
using HistoryStorage.Model;
using ModulSolution.Model;
using ModulSolution.Logic;
using ModulSolution.Services;
using ModulSolution.View.UC;
using ModulSolution.View.Auxiliary;
using ModulSolution.View.HistoryTest.ScanerTest;
using ModulSolution.View.HistoryTest.UcEdit;
using BelbeNor;
using BelbeNor.CommonSettings;
using BelbeNor.Models;

namespace ModulSolution.View.HistoryTest
{
	public partial class UcScanerTesting
	{
		#region Events
		public delegate void EndTesting(bool something);

		/// <summary>
		/// Subscribers learn that a run finished; the completion handler always passes true.
		/// </summary>
		public event EndTesting OnEndTesting;

		/// <summary>
		/// Copies the delegate to a local before the null check, so an unsubscribe between the
		/// check and the call cannot leave a null handler to invoke; the other two Raise methods
		/// follow the same pattern.
		/// </summary>
		public void Raise_OnEndTesting(bool something)
		{
			EndTesting handler = OnEndTesting;
			if (handler != null) handler(something);
		}

		public delegate void SetEnableSave(StratetgyItem stratetgy);

		/// <summary>
		/// Receives the strategy item after a run, once its robots or data type have been written
		/// back.
		/// </summary>
		public event SetEnableSave OnSetEnableSave;

		public void Raise_SetEnableSave(StratetgyItem stratetgy)
		{
			SetEnableSave handler = OnSetEnableSave;
			if (handler != null) handler(stratetgy);
		}

		public delegate void ChangeProcess(double something);

		/// <summary>
		/// Receives the progress percentage reported by the worker, as a double.
		/// </summary>
		public event ChangeProcess OnChangeProcess;

		public void Raise_ChangeProcess(double something)
		{
			ChangeProcess handler = OnChangeProcess;
			if (handler != null) handler(something);
		}
		#endregion Events

		#region Prop
		/// <summary>
		/// Worker whose reference is handed to the test logic together with the stop flag.
		/// </summary>
		private BackgroundWorker woker;

		private MainSettingsModel _mainSetting;
		private DataRobots _dataRobots;
		private StratetgyItem _strategyItem;
		private List<string> _typeData;
		/// <summary>
		/// Stop flag shared with the running test: StopTesting sets it, and Work clears it at start
		/// and passes it by reference.
		/// </summary>
		private bool _breakTesting;
		private LogicTestScanerHistory _startTestLogic;

		public ObservableCollection<AllInstrForTrwModel> AllInsruments { get; set; }

		/// <summary>
		/// Instrument collection of the strategy; element 0 holds the group list that the
		/// double-click handlers add to and remove from.
		/// </summary>
		private ObservableCollection<AllInstrForTrwModel> TmpAvalibleInstrumentsModels;

		#endregion Prop

		/// <summary>
		/// Initializes a new instance of the <see cref="UcScanerTesting" /> class.
		/// </summary>
		/// <param name="allTerminals">The terminals.</param>
		/// <param name="strategyItem">The strategy item.</param>
		/// <param name="dataRobots">The data robots.</param>
		public UcScanerTesting(AllTerminals allTerminals, StratetgyItem strategyItem, DataRobots dataRobots, Storages storages,
			DralaTec.ScanerModel.BaseScanerModel bsm, MainSettingsModel model)
		{
			// Load needs _strategyItem, _mainSetting, _dataRobots and _typeData assigned first,
			// which is why it runs last.
			InitializeComponent();

			_dataRobots = dataRobots;
			_strategyItem = strategyItem;
			_mainSetting = model;
			// Starts in the index-0 tab state that the tab handlers keep: the service tab shown
			// and robot settings hidden.
			DtbEdit.Visibility = Visibility.Collapsed;
			TbiService.Visibility = Visibility.Visible;

			TbiRobotSetting.Visibility = Visibility.Collapsed;

			_typeData = storages.GetTypes();
			TmpAvalibleInstrumentsModels = strategyItem.GetStrategyInstruments.GetAvalibleInstruments.GetAvalibleInstruments;
			_startTestLogic =
				new LogicTestScanerHistory(allTerminals, _strategyItem, _dataRobots, storages, _mainSetting, bsm);
			AllInsruments = strategyItem.GetStrategyInstruments.GetAvalibleInstruments.GetListAvalibleInstruments(storages.GetInstruments);

			Load();
		}

		/// <summary>
		/// Stops the testing.
		/// </summary>
		public void StopTesting()
		{
			// Only sets the flag; it reaches the running test because Work hands this field to
			// TestRobots by reference rather than as a copy.
			_breakTesting = true;
		}

		private void Work(object sender, DoWorkEventArgs e)
		{
			// Clearing the flag at start means a StopTesting call made before the run does not
			// cancel it.
			_breakTesting = false;
			// The lambda runs on the dispatcher's thread, so the invariant culture is set there,
			// not on the worker thread.
			TbcMain.Dispatcher.Invoke(() =>
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			});
			// Blocks this worker thread until the test returns; because _breakTesting is passed by
			// ref, later StopTesting writes reach it.
			_startTestLogic.TestRobots(ref _breakTesting, woker);
			// The result is the type of data the test ran on, chosen in CmbxTypeData; the
			// completion handler parses it into StrategyTestType.
			e.Result = TbcMain.Dispatcher.Invoke(() => CmbxTypeData.SelectedItem);
		}

		private void RunWokerCompleteWork(object sender, RunWorkerCompletedEventArgs e)
		{
			// Marshals to the UI thread because it reads UcSettingScanerView and raises the
			// completion events from there.
			TbcMain.Dispatcher.Invoke(() =>
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				var result = e.Result;
				// In genetic mode the robots edited in the settings view are copied into the
				// strategy; otherwise the combo's string is parsed into StrategyTestType, and a
				// non-string SelectedItem makes the cast throw.
				if (_mainSetting.IsGenetica)
					_strategyItem.Robots = UcSettingScanerView.ScanerViewModel.Robots.Copy();
				else
					_strategyItem.GetData = ((string)result).ToEnum<StrategyTestType>(); //даные, с какого счета проводился тест
				// Ending is announced before the save handlers get the updated strategy item.
				Raise_OnEndTesting(true);
				Raise_SetEnableSave(_strategyItem);
			});
		}

		/// <summary>
		/// Shows the test progress.
		/// </summary>
		private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			TbcMain.Dispatcher.Invoke(() =>
			{
				// Runs on the UI thread; the same percentage goes to the bar and to
				// OnChangeProcess subscribers.
				ProgressBarTesting.Value = e.ProgressPercentage;
				Raise_ChangeProcess(e.ProgressPercentage);
			});
		}

		private void Load()
		{
			TbcMain.Dispatcher.Invoke(() =>
			{
				// Builds the edit control over a trade storage bound to this strategy, these
				// settings and these robots, then fills the data-type combo from the storage
				// types.
				EditUc = new UcEditAll(new LogicEditHistoryTrade(new StorageTrade(_strategyItem, _mainSetting, _dataRobots), _dataRobots));
				CmbxTypeData.ItemsSource = _typeData;
			});
		}

		public void SaveInitialSettings(PeriodTestModel periodTest)
		{
			TbcMain.Dispatcher.Invoke(() =>
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

				// Both ends use Consts.DATE_FORMAT and are joined as "start - end"; that text
				// becomes the combo selection, which Work later returns as the run's data type.
				string strStart = periodTest.DtStart.ToString(Consts.DATE_FORMAT);
				string strEnd = periodTest.DtEnd.ToString(Consts.DATE_FORMAT);

				var tmp = strStart + " - " + strEnd;
				CmbxTypeData.SelectedItem = tmp;
				// In genetic mode the strategy's test period is left untouched.
				if (!_mainSetting.IsGenetica)
				{
					_strategyItem.StartTestPeriod = strStart;
					_strategyItem.EndTestPeriod = strEnd;
				}
			});
		}

		private void DtgdScaner_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			TbcMain.Dispatcher.Invoke(() =>
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				// Reads the personal log grid's selection; nothing loads when no row is selected
				// or the row has no instrument info.
				var item = (AllInstrForTrwModel)DtgdPersonalLog.SelectedItem;
				if (item == null)
					return;
				if (item.InfoInstrumentModel.Count == 0)
					return;
				string time;
				string data;
				// Only the first instrument info entry is used; its timeframe combo picks the
				// branch, but every branch builds data the same way, and only the default sets
				// time to "23:45:00".
				var selectedItem = (TFrame)item.InfoInstrumentModel[0].CmbxTFrameForLog.SelectedItem;
				switch (selectedItem)
				{
					case TFrame.M1:
					case TFrame.M2:
					case TFrame.M3://Минутные графики
					case TFrame.M4:
					case TFrame.M5:
					case TFrame.M6:
					case TFrame.M10:
					case TFrame.M12:
					case TFrame.M15:
					case TFrame.M20:
					case TFrame.M30:
						time = item.InfoInstrumentModel[0].GetMinute;
						data = item.InfoInstrumentModel[0].DtFrom.ToString(Consts.FORMAT_DATE_TIME_FOR_QUIK_WITHOUT_SECOND);
						break;
					case TFrame.H1://Часовые графики
					case TFrame.H2:
					case TFrame.H4:
						time = item.InfoInstrumentModel[0].GetMinute;
						data = item.InfoInstrumentModel[0].DtFrom.ToString(Consts.FORMAT_DATE_TIME_FOR_QUIK_WITHOUT_SECOND);
						break;
					case TFrame.D1://Дневные графики
						time = item.InfoInstrumentModel[0].GetMinute;
						data = item.InfoInstrumentModel[0].DtFrom.ToString(Consts.FORMAT_DATE_TIME_FOR_QUIK_WITHOUT_SECOND);
						break;
					case TFrame.NTIKS:
						time = item.InfoInstrumentModel[0].GetMinute;
						data = item.InfoInstrumentModel[0].DtFrom.ToString(Consts.FORMAT_DATE_TIME_FOR_QUIK_WITHOUT_SECOND);
						break;
					default://Недельные и выше
						time = "23:45:00";
						data = item.InfoInstrumentModel[0].DtFrom.ToString(Consts.FORMAT_DATE_TIME_FOR_QUIK_WITHOUT_SECOND);
						break;
				}
				// The formatted dates lack seconds, so ":00.000" adds zero seconds and
				// milliseconds to both range ends.
				string sDt1 = data + ":00.000";
				string sDt2 = item.InfoInstrumentModel[0].DtTo.ToString(Consts.FORMAT_DATE_TIME_FOR_QUIK_WITHOUT_SECOND) + ":00.000";
				// The query's timeframe comes from item.GetTFrame, not from the combo used in the
				// switch; the same class code, security code, timeframe and range also go into the
				// chart view's argument array after an empty first element.
				UcScanerChartAndTableView.Load(_startTestLogic.GetHistoryTableAndChart(item.InfoInstrumentModel[0].ClassCode,
					item.InfoInstrumentModel[0].SecCode, item.GetTFrame.ToStr(), sDt1, sDt2),
					new[] { "", item.InfoInstrumentModel[0].ClassCode, item.InfoInstrumentModel[0].SecCode, item.GetTFrame.ToStr(), sDt1, sDt2 });
			});
		}

		private void TbcMain_OnSelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
		{
			TbcMain.Dispatcher.Invoke(() =>
			{
				// Index 0 shows the service tab, index 1 the robot settings tab, and any other
				// index hides both.
				var index = TbcMain.SelectedIndex;
				switch (index)
				{
					case 0:
						TbiService.Visibility = Visibility.Visible;

						TbiRobotSetting.Visibility = Visibility.Collapsed;
						break;
					case 1:
						TbiRobotSetting.Visibility = Visibility.Visible;

						TbiService.Visibility = Visibility.Collapsed;
						break;
					default:
						TbiService.Visibility = Visibility.Collapsed;

						TbiRobotSetting.Visibility = Visibility.Collapsed;
						break;
				}
			});
		}

		private void TbcMain_TabAdded(object sender, TabControlTabAddedEventArgs e)
		{
			TbcMain.Dispatcher.Invoke(() =>
			{
				// Applies the same index rule as TbcMain_OnSelectionChanged when a tab is added.
				var index = TbcMain.SelectedIndex;
				switch (index)
				{
					case 0:
						TbiService.Visibility = Visibility.Visible;
						TbiRobotSetting.Visibility = Visibility.Collapsed;
						break;
					case 1:
						TbiRobotSetting.Visibility = Visibility.Visible;
						TbiService.Visibility = Visibility.Collapsed;
						break;
					default:
						TbiService.Visibility = Visibility.Collapsed;
						TbiRobotSetting.Visibility = Visibility.Collapsed;
						break;
				}
			});
		}

		private void TrvAvalibleInstruments_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The culture is set directly because this mouse handler already runs on the UI
			// thread.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			var item = (AvalibleInstrumentsModel)TrvAvalibleInstruments.SelectedItem;
			if (item == null)
				return;

			// Refreshes both trees afterwards so they re-read their item sources after the list
			// changed.
			AddNewInstrToAvalable(item);
			TrvInstruments.Items.Refresh();
			TrvAvalibleInstruments.Items.Refresh();
		}

		private void TrvInstruments_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			// Removes every instrument whose check box is on, group by group, using the group
			// header as the class code.
			foreach (var itemClassCode in TrvInstruments.Items)
			{
				foreach (AllInstrForTrwModel item in ((AvalibleInstrumentsModel)itemClassCode).Items)
				{
					var isExistCh = item.IsChOn;
					if (isExistCh)
					{
						var classCode = ((AvalibleInstrumentsModel)itemClassCode).Header;
						var shortName = item.ShortName;
						var symbol = item.Symbol;

						DelInstrFromAvalible(classCode, shortName, symbol);
					}
				}
			}
			TrvInstruments.Items.Refresh();
			TrvAvalibleInstruments.Items.Refresh();
		}

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			// The button's own label holds the state: when it shows the first label, it switches
			// to the second and expands each group and its direct children; otherwise it does the
			// reverse. Only those two levels are touched.
			if (Equals(((ToggleButton)sender).Content, "Показать все"))
			{
				((ToggleButton)sender).Content = "Скрыть все";
				foreach (AvalibleInstrumentsModel item in TrvInstruments.Items)
				{
					item.IsExpanded = true;
					foreach (AvalibleInstrumentsModel child in item.Items)
					{
						child.IsExpanded = true;
					}
				}
			}
			else
			{
				((ToggleButton)sender).Content = "Показать все";
				foreach (AvalibleInstrumentsModel item in TrvInstruments.Items)
				{
					item.IsExpanded = false;
					foreach (AvalibleInstrumentsModel child in item.Items)
					{
						child.IsExpanded = false;
					}
				}
			}
		}

		private void DelInstrFromAvalible(string classCode, string shortName, string symbol)
		{
			// Only element 0 of TmpAvalibleInstrumentsModels is edited.
			var instrumentsModel = TmpAvalibleInstrumentsModels[0].GetAvalibleInstruments.GetAvalibleInstruments;
			foreach (var ai in instrumentsModel.Where(ai => ai.Header.Equals(classCode)))
			{
				// First throws InvalidOperationException when a group with a matching header lacks
				// the instrument.
				ai.Items.Remove(ai.Items.First(i => i.ShortName.Equals(shortName) && i.Symbol.Equals(symbol)));
				// An emptied group is removed too, and the loop stops right away, so enumeration
				// does not continue over the list it just changed.
				if (ai.Items.Count == 0)
				{
					TmpAvalibleInstrumentsModels[0].GetAvalibleInstruments.GetAvalibleInstruments.Remove(ai);
					break;
				}
			}
		}

		private void AddNewInstrToAvalable(AvalibleInstrumentsModel item)
		{
			// Wraps the first child whose Header equals the selected item's in a new group for its
			// class code. First throws when none matches, and there is no check for an existing
			// group, so each double-click appends another.
			var tmp = new AvalibleInstrumentsModel(item.GetClassCode);
			tmp.Add(item.GetAvalibleInstruments.First(i => Equals(item.Header, i.Header)));
			TmpAvalibleInstrumentsModels[0].GetAvalibleInstruments.GetAvalibleInstruments.Add(tmp);
		}

		private void ButtonClassCode_OnClick(object sender, RoutedEventArgs e)
		{
			// Same toggle as ButtonBase_OnClick, applied to the available instruments tree.
			if (Equals(((ToggleButton)sender).Content, "Показать все"))
			{
				((ToggleButton)sender).Content = "Скрыть все";
				foreach (AvalibleInstrumentsModel item in TrvAvalibleInstruments.Items)
				{
					item.IsExpanded = true;
					foreach (AvalibleInstrumentsModel child in item.Items)
					{
						child.IsExpanded = true;
					}
				}
			}
			else
			{
				((ToggleButton)sender).Content = "Показать все";
				foreach (AvalibleInstrumentsModel item in TrvAvalibleInstruments.Items)
				{
					item.IsExpanded = false;
					foreach (AvalibleInstrumentsModel child in item.Items)
					{
						child.IsExpanded = false;
					}
				}
			}
		}
	}
}
