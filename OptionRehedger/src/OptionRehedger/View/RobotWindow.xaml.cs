/*
 * Runs the robot table for one strategy. The grid DtgdRobot shows the strategy's robots and lets
 * the user add, edit, copy, delete, start and stop them. Clearing data and closing positions work
 * by setting flags on each robot and on its trade list. TableItems is the same collection as the
 * constructor's robotItem.BaseRobotModelList, and most row changes are also applied to
 * _logicModuls.BaseRobotModelList. Selecting a row rebuilds the log, order and deal tabs for that
 * robot and moves the event subscriptions to it; handlers called off the UI thread go through the
 * dispatcher. Save writes the robot list after edits and again on application exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter.Config;
using Adapter.Logic;
using ClassControlsAndStyle.Dialogs;
using DevExpress.Xpf.Docking;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.View;
using OptionRehedger.Logic;
using BelbeNor.BaseClass;
using BelbeNor.CommonSettings;
using Adapter;
using OptionRehedger.Config;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using Script = DralaTec.Script;

namespace OptionRehedger.View
{
	/// <summary>
	///     Логика взаимодействия для RobotWindow.xaml
	/// </summary>
	public partial class RobotWindow
	{
		/// <summary>
		/// Declared with new, so it hides the inherited member of the same name;
		/// RaisePropertyChangedInfo raises it for the four collection properties below.
		/// </summary>
		public new event PropertyChangedEventHandler PropertyChangedInfo;

		#region Доп свойства для инфы под ханелью

		/// <summary>
		/// Created on first read if null. The setter raises PropertyChangedInfo only when a
		/// different instance is assigned; NewDataSourceForTabItem assigns a new one on every
		/// selection.
		/// </summary>
		public ObservableCollection<PersonalLog> PersonalLogs
		{
			get { return _personalLogs ?? (_personalLogs = new ObservableCollection<PersonalLog>()); }
			set
			{
				if (_personalLogs == value) return;
				_personalLogs = value;
				RaisePropertyChangedInfo("PersonalLogs");
			}
		}

		/// <summary>
		/// Filled once from the strategy's stored common logs in the constructor; after that
		/// AddCommonLog inserts new entries at the top.
		/// </summary>
		public ObservableCollection<PersonalLog> CommonLogs
		{
			get { return _commonLogs ?? (_commonLogs = new ObservableCollection<PersonalLog>()); }
			set
			{
				if (_commonLogs == value) return;
				_commonLogs = value;
				RaisePropertyChangedInfo("CommonLogs");
			}
		}

		/// <summary>
		/// Rebuilt from the selected robot's StatisticRobot.TradeDealsList on every selection;
		/// SetDealsToForm then appends new deals.
		/// </summary>
		public ObservableCollection<StatisticDeals> Deals
		{
			get { return _deals ?? (_deals = new ObservableCollection<StatisticDeals>()); }
			set
			{
				if (_deals == value) return;
				_deals = value;
				RaisePropertyChangedInfo("Deals");
			}
		}

		/// <summary>
		/// Rebuilt from the selected robot's TradeList on every selection; AddOrders replaces its
		/// contents whenever the robot raises OnAddTradesOpen.
		/// </summary>
		public ObservableCollection<TradesOpen> Orders
		{
			get { return _orders ?? (_orders = new ObservableCollection<TradesOpen>()); }
			set
			{
				if (_orders == value) return;
				_orders = value;
				RaisePropertyChangedInfo("Orders");
			}
		}

		#endregion

		/// <summary>
		/// Folder passed to History.SaveBaseRobotModel in Save; set only by the second constructor.
		/// </summary>
		private readonly string _path;

		/// <summary>
		///     Сделаем более удобный доступ к записям в коллекции в программе. Но это поле не биндится сюда!
		/// </summary>
		internal ObservableCollection<BaseRobotModel> TableItems;

		#region Поля

		/// <summary>
		/// Used to find each robot's terminal (GetTerminal) for clearing statistics, and to report
		/// errors from NewDataSourceForTabItem.
		/// </summary>
		private Adapter.AllTerminals absTerminal;

		/// <summary>
		/// Target for BeginInvoke when a robot event arrives off the UI thread.
		/// </summary>
		private Dispatcher _dispatcher;
		private History _history;
		private LogicModuls _logicModuls;
		/// <summary>
		/// Starts as a blank model, so the first UpdateInfo has a non-null object to unsubscribe
		/// from.
		/// </summary>
		private BaseRobotModel _lastSelectedRobot;

		private RobotsItem _robotsItem;


		#endregion

		#region Поля для привязки к полям

		private ObservableCollection<PersonalLog> _personalLogs;
		private ObservableCollection<PersonalLog> _commonLogs;
		private ObservableCollection<StatisticDeals> _deals;
		private ObservableCollection<TradesOpen> _orders;
		#endregion

		#region Конструктор

		/// <summary>
		/// Builds empty collections only; _dispatcher, _history, _path and absTerminal are not set
		/// here, and Save, the log handlers and the terminal-based menus use them.
		/// </summary>
		public RobotWindow()
		{
			TableItems = new ObservableCollection<BaseRobotModel>();
			_robotsItem = new RobotsItem();
			_lastSelectedRobot = new BaseRobotModel();
			_logicModuls = new LogicModuls();
			InitializeComponent();
			Load();
		}

		/// <summary>
		/// InitializeComponent runs before the grid is given TableItems, because DtgdRobot exists
		/// only after it.
		/// </summary>
		public RobotWindow(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul,
		                   Dispatcher dispatcher, History history)
		{
			_lastSelectedRobot = new BaseRobotModel();
			InitializeComponent();
			_history = history;
			_dispatcher = dispatcher;
			_logicModuls = logicModul;
			_robotsItem = robotItem;
			TableItems = robotItem.BaseRobotModelList;
			absTerminal = term;
			Caption = robotItem.Stratetgy.NameStratetgy;
			_path = path;
			DtgdRobot.ItemsSource = TableItems;

			// Saves the robot list when the whole application exits, not when this window closes.
			Application.Current.Exit += CloseAppliaction;
			DataContext = _robotsItem.Stratetgy;
			foreach (BaseRobotModel item in TableItems)
			{
				// Removing the handler before adding it keeps one SetCommonLogToForm subscription
				// per robot, even if this window is built again over the same robots.
				item.OnAddCommonLog -= SetCommonLogToForm;
				item.OnAddCommonLog += SetCommonLogToForm;
			}

			// The count check is always true right after construction. The strategy's list is
			// copied item by item into the window's own collection, so the two lists are separate
			// from this point on.
			if (CommonLogs.Count == 0 && robotItem.Stratetgy.CommonLogs != null)
			{
				for (int i = 0; i < robotItem.Stratetgy.CommonLogs.Count; i++)
				{
					CommonLogs.Add(robotItem.Stratetgy.CommonLogs[i]);
				}
			}
			UcInfoCommonLogs.SetParam(CommonLogs);
			Load();
		}

		#endregion

		#region Save/Load

		/// <summary>
		/// Empty; both constructors call it last.
		/// </summary>
		public void Load()
		{
		}

		private void CloseAppliaction(object sender, ExitEventArgs e)
		{
			Save();
		}

		public void Save()
		{
			// Virtual deals are removed before writing. The name is the one the plug-in loads (<strategy name>Param).
			RobotsItem robotItem = (_logicModuls.RemoveVirtualDealsFromTradeListBeforeSave(_robotsItem));
			// Saves the list of the RobotsItem returned by
			// RemoveVirtualDealsFromTradeListBeforeSave, while the file name comes from
			// _robotsItem's strategy.
			_history.SaveBaseRobotModel(robotItem.BaseRobotModelList, _path, _robotsItem.Stratetgy.NameStratetgy + "Param");
		}

		#endregion

		#region Cобытия

		/// <summary>
		/// Reads IsRun as the state the user has just set. True logs the robot as switched on;
		/// false logs it as switched off and passes it to KillOrdersAndStopOrders, which acts only
		/// if the robot's kill-on-stop parameter is set.
		/// </summary>
		private void ChbxOnOff_OnClick(object sender, RoutedEventArgs e)
		{
			if (DtgdRobot.SelectedIndex < 0)
				return;

			var brm = DtgdRobot.SelectedItem as BaseRobotModel;
			if (brm == null)
				return;

			if (brm.IsRun)
			{
				_logicModuls.SetLogRobotOnandOff("Включен", brm, false);
			}
			else
			{
				_logicModuls.SetLogRobotOnandOff("Выключен", brm, false);
				KillOrdersAndStopOrders(brm, "Ожидать остановку с убиванием ордеров");
			}
		}


		/// <summary>
		/// Copies the header box's state to every row's Check. An indeterminate (null) state breaks
		/// on the first row, so no row changes.
		/// </summary>
		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			int i;
			var cb = sender as CheckBox;

			if (cb == null)
			{
				return;
			}
			for (i = 0; i < TableItems.Count; i++)
			{
				if (cb.IsChecked == null)
				{
					break;
				}

				TableItems[i].Check = (bool) cb.IsChecked;
			}
		}

		/// <summary>
		/// Acts only on checked rows. The start is logged only for robots that were not already
		/// running, but IsRun is set true for every checked robot.
		/// </summary>
		private void btnStart_Click(object sender, RoutedEventArgs e)
		{
			foreach (BaseRobotModel brm in TableItems)
			{
				if (brm.Check)
				{
					if (!brm.IsRun)
					{
						_logicModuls.SetLogRobotOnandOff("Запущен", brm, false);
					}
					brm.IsRun = true;
				}
			}
		}

		/// <summary>
		/// For each checked robot, orders are killed only if it is running and not in automatic
		/// stop (IsAutomatStop). IsRun is then cleared for every checked robot.
		/// </summary>
		private void btnStop_Click(object sender, RoutedEventArgs e)
		{
			foreach (BaseRobotModel brm in TableItems)
			{
				if (!brm.Check)
				{
					continue;
				}
				if (brm.IsRun && !brm.IsAutomatStop)
				{
					_logicModuls.SetLogRobotOnandOff("Остановлен", brm, false);
					KillOrdersAndStopOrders(brm, "Ожидать остановку с убиванием ордеров");
				}
				brm.IsRun = false;
			}
		}

		private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
		{
			if (DtgdRobot.SelectedIndex < 0)
				return;

			BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;
			if (brm == null)
				return;

			// One LogikOptionRehedger goes to the dialog and a second one is wired to the robot,
			// so the robot has script events while the dialog is open. If the dialog is cancelled,
			// it stays wired to that second one.
			Script script = new LogikOptionRehedger();
			_logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, new LogikOptionRehedger());

			AddNewRobot addNewRobot = new AddNewRobot(brm, absTerminal, _robotsItem.Stratetgy, script);
			addNewRobot.ShowDialog();
			if (!Convert.ToBoolean(addNewRobot.DialogResult))
				return;

			// the dialog may have given the robot its reserve logic: the robot trades through it
			_logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, (ModulScriptModel)brm.ScriptRobot);
			_logicModuls.SetLogRobotOnandOff("Изменен", brm, false);
			// Pushes the robot's whole trade list to OnAddTradesOpen; if this robot is the
			// selected one, SetOrdersToForm refreshes the Orders tab from it.
			brm.Raise_AddTradesOpen(brm.TradeList);
			Save();
		}


		/// <summary>
		/// Copies the selected robot with DeepClone. Unlike btnCopy_Click, Check is not cleared, so
		/// copying a checked robot gives a checked copy.
		/// </summary>
		private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
		{
			if (DtgdRobot.SelectedIndex < 0)
				return;

			var brmCopy = (BaseRobotModel) ConfigTermins.DeepClone(DtgdRobot.SelectedItem as BaseRobotModel);
			if (brmCopy == null)
				return;

			// The copy is reset: no portfolio, new event holder, stopped, new Guid and an empty
			// trade list. It is then added both to the grid and to the logic list.
			brmCopy.PortfelName = "";
			brmCopy.EventBaseScript = new BaseEventScript();
			brmCopy.IsRun = false;
			brmCopy.GuidRobotItem = Guid.NewGuid();
			brmCopy.OnAddCommonLog += SetCommonLogToForm;
			brmCopy.CurPosition = 0;
			brmCopy.TradeList.Clear();
			TableItems.Add(brmCopy);
			_logicModuls.BaseRobotModelList.Add(brmCopy);

			// LevelCurAction only loses its positive entries, for example {2, -1, 0} becomes {0,
			// -1, 0}. Every entry of the direction parameter is zeroed, negatives included.
			foreach (ParamOptimization item in brmCopy.ParamOptimizationsRobot)
			{
				if (item.NameParam == NameParam.LevelCurAction)
				{
					for (var j = 0; j < item.ListInt.Count; j++)
					{
						if (item.ListInt[j] > 0)
						{
							item.ListInt[j] = 0;
						}
					}
				}

				if (item.NameParam == @"Напрвление_Движения")
				{
					for (var j = 0; j < item.ListInt.Count; j++)
					{
						item.ListInt[j] = 0;
					}
				}

			}
			_logicModuls.AddEvenForModuls(brmCopy, _robotsItem.Stratetgy, new LogikOptionRehedger());
			Save();
		}
			
		/// <summary>
		/// After the user confirms, the robot is taken out of its portfolio first, then out of the
		/// logic list and the grid.
		/// </summary>
		private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
		{
			if (DtgdRobot.SelectedIndex >= 0)
			{
				if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result == MessageBoxResult.OK)
				{
					BaseRobotModel brm = (DtgdRobot.SelectedItem as BaseRobotModel);
					_logicModuls.DelRobotFromPortfel(brm);
					_logicModuls.BaseRobotModelList.Remove(brm);
					TableItems.Remove(brm);
				}
			}
		}

		/// <summary>
		/// Opens the chart only when exactly one row is selected.
		/// </summary>
		private void BtnGrafik_Click(object sender, RoutedEventArgs e)
		{
			if (DtgdRobot.SelectedItems.Count == 1)
			{
				TestGrafik testGrafik = new TestGrafik(DtgdRobot.SelectedItem as BaseRobotModel, _logicModuls.MainSettingProp);
				testGrafik.Show();
			}
		}

		/// <summary>
		/// The dialog's result is not read; a robot whose ClientCode is still null after the dialog
		/// is not added.
		/// </summary>
		private void Button_AddRow_Click(object sender, RoutedEventArgs e)
		{
			BaseRobotModel brm = new BaseRobotModel();
			Script script = new LogikOptionRehedger();
			_logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, new LogikOptionRehedger());
			new AddNewRobot(brm, absTerminal, _robotsItem.Stratetgy, script).ShowDialog();

			if (brm.ClientCode == null)
				return;

			// Rewires the robot to the script the dialog left in ScriptRobot, replacing the
			// LogikOptionRehedger it was wired to before the dialog.
			_logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, (ModulScriptModel)brm.ScriptRobot);
			TableItems.Add(brm);
			brm.OnAddCommonLog += SetCommonLogToForm;
			DtgdRobot.ItemsSource = TableItems;
			brm.Raise_AddTradesOpen(brm.TradeList);
			Save();
		}

		/// <summary>
		/// Deletes every checked robot after one confirmation. The id string is built only to test
		/// whether any row is checked; its text is never shown.
		/// </summary>
		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			int i = 0;
			try
			{
				StringBuilder id = new StringBuilder();
				for (i = 0; i < TableItems.Count; i++)
				{
					if (TableItems[i].Check)
					{
						id.Append(i + 1);
						if (i < TableItems.Count - 1)
						{
							id.Append(@",");
						}
					}
				}
				if (id.Length != 0)
				{
					if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result == MessageBoxResult.OK)
					{
						// After RemoveAt the next row slides into index i, so i-- makes the loop
						// test that index again. Example: with A and B checked and C not, A is
						// removed at 0, B moves to 0 and is removed, then C is left at 0.
						for (i = 0; i < TableItems.Count; i++)
						{
							if (TableItems[i].Check)
							{
								_logicModuls.DelRobotFromPortfel(TableItems[i]);
								_logicModuls.BaseRobotModelList.Remove(TableItems[i]);
								TableItems.RemoveAt(i);
								i--;
							}
						}
						Save();
					}
				}
				else new DialogMessage("Нужно выбрать запись", "ВНИМАНИЕ");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Copies every checked robot after one confirmation; as in btnDelete_Click, the id string
		/// only tests that something is checked.
		/// </summary>
		private void btnCopy_Click(object sender, RoutedEventArgs e)
		{
			int i = 0;
			try
			{
				StringBuilder id = new StringBuilder();
				for (i = 0; i < TableItems.Count; i++)
				{
					if (!TableItems[i].Check) continue;
					id.Append(i + 1);
					if (i < TableItems.Count - 1)
					{
						id.Append(@",");
					}
				}
				if (id.Length != 0)
				{
					if (new DialogOkCancel("Вы действительно хотите Скопировать?", "ВНИМАНИЕ").Result ==
					    MessageBoxResult.OK)
					{
						for (i = 0; i < TableItems.Count; i++)
						{
							if (!TableItems[i].Check) continue;
							// Copies are appended to TableItems while this loop runs, unchecked, so
							// the loop passes over them.
							var brm = (BaseRobotModel)ConfigTermins.DeepClone(TableItems[i]);
							// The copy gets a new Guid, no portfolio, no trades, zero position and
							// a fresh script event holder, so it does not share live state with
							// the original. The per-level action counters (LevelCurAction) are reset.
							brm.PortfelName = "";
							brm.EventBaseScript = new BaseEventScript();
							brm.IsRun = false;
							brm.Check = false;
							brm.GuidRobotItem = Guid.NewGuid();
							brm.OnAddCommonLog += SetCommonLogToForm;
							brm.CurPosition = 0;

							brm.TradeList.Clear();
							TableItems.Add(brm);
							foreach (ParamOptimization item in brm.ParamOptimizationsRobot)
							{
								if (item.NameParam == NameParam.LevelCurAction)
								{
									for (var k = 0; k < item.ListInt.Count; k++)
									{
										if (item.ListInt[k] > 0)
										{
											item.ListInt[k] = 0;
										}
									}
								}

								// Every entry of the direction parameter is zeroed, negatives
								// included, while LevelCurAction keeps its negative entries.
								if (item.NameParam == @"Напрвление_Движения")
								{
									for (var k = 0; k < item.ListInt.Count; k++)
									{
										item.ListInt[k] = 0;
									}
								}
							}
							// The copy joins the logic list only after its parameters are reset,
							// and it is then wired to a new LogikOptionRehedger.
							_logicModuls.BaseRobotModelList.Add(brm);
							_logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, new LogikOptionRehedger());
						}
					}
					Save();
				}
				else new DialogMessage("Нужно выбрать запись", "ВНИМАНИЕ");
			}
			catch
			{ }
		}


		/// <summary>
		/// Works like the Edit menu, except the robot is not pre-wired to a new LogikOptionRehedger
		/// before the dialog opens.
		/// </summary>
		private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (DtgdRobot.SelectedItems.Count == 1)
			{
				var brm = ((DataGrid)sender).SelectedItem as BaseRobotModel;

				if (brm != null)
				{
					Script script = new LogikOptionRehedger();
					AddNewRobot addNewRobot = new AddNewRobot(brm, absTerminal, _robotsItem.Stratetgy, script);
					addNewRobot.ShowDialog();
					if (Convert.ToBoolean(addNewRobot.DialogResult))
					{
						_logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, (ModulScriptModel)brm.ScriptRobot);
						_logicModuls.SetLogRobotOnandOff("Изменен", brm, false);
						brm.Raise_AddTradesOpen(brm.TradeList);
						Save();
					}
				}
			}
		}

		private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var dataGrid = sender as DataGrid;
			if (dataGrid == null)
				return;

			// An empty selection gives null here; UpdateInfo still empties the info tabs in that
			// case.
			var brm = dataGrid.SelectedItem as BaseRobotModel;
			UpdateInfo(brm);
		}

		/// <summary>
		/// Acts on every row, checked or not. Only running robots get IsClearData set around
		/// SetStatisticAfterClearData; stopped robots are cleared without it.
		/// </summary>
		private void btnClearData_Click(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы действительно хотите очистить данные?", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
				return;

			for (int i = 0; i < TableItems.Count; i++)
			{
				AbstractTerminal terminal = absTerminal.GetTerminal(TableItems[i]);
				if (TableItems[i].IsRun)
				{
					TableItems[i].IsClearData = true;
					terminal.CommonLogic.SetStatisticAfterClearData(TableItems[i]);
					TableItems[i].IsClearData = false;
				}
				else
				{
					terminal.CommonLogic.SetStatisticAfterClearData(TableItems[i]);
				}
			}
		}

		/// <summary>
		/// Acts on every row. Running robots are stopped before their statistics are cleared and
		/// stay stopped.
		/// </summary>
		private void MnitClearDataAndStopAll_OnClick(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
				return;

			for (int i = 0; i < TableItems.Count; i++)
			{
				AbstractTerminal terminal = absTerminal.GetTerminal(TableItems[i]);
				if (TableItems[i].IsRun)
				{
					TableItems[i].IsRun = false;
					terminal.CommonLogic.SetStatisticAfterClearData(TableItems[i]);
					TableItems[i].IsClearData = false;
				}
				else
				{
					terminal.CommonLogic.SetStatisticAfterClearData(TableItems[i]);
				}
			}
		}

		/// <summary>
		/// Acts only on checked rows; KillOrdersClosePos may ask again for each robot that is
		/// stopped.
		/// </summary>
		private void MnitClosePosAll_OnClick(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result == MessageBoxResult.OK)
			{
				foreach (var item in TableItems)
				{
					if (!item.Check)
						continue;

					KillOrdersClosePos(item, "Ожидать закрытия позиции с убиванием ордеров");
				}
			}
		}

		/// <summary>
		/// IsStoprobot is set before the close, so the robot is marked to stop once the close is
		/// done.
		/// </summary>
		private void MnitCloseAndStopAll_OnClick(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result == MessageBoxResult.OK)
			{
				foreach (var item in TableItems)
				{
					if (!item.Check)
						continue;

					item.IsStoprobot = true;
					KillOrdersClosePos(item, "Остановить и ждать закрытия.");
				}
			}
			
		}

		/// <summary>
		/// Marks every trade of the selected robot as IsFirstInitializationDeal;
		/// MnitRealPos_OnClick clears the same flag.
		/// </summary>
		private void MnitVirtaulPos_OnClick(object sender, RoutedEventArgs e)
		{
			BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;

			if (brm != null)
			{
				for (int i = 0; i < brm.TradeList.Count; i++)
				{
					brm.TradeList[i].IsFirstInitializationDeal = true;
				}
			}
		}
		private void MnitRealPos_OnClick(object sender, RoutedEventArgs e)
		{
			BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;

			if (brm != null)
			{
				for (int i = 0; i < brm.TradeList.Count; i++)
				{
					brm.TradeList[i].IsFirstInitializationDeal = false;
				}
			}
		}

		/// <summary>
		/// For a running robot, IsRun is cleared only for the clear call and then set again.
		/// IsClearData stays true through the whole sequence and is cleared at the end.
		/// </summary>
		private void MnitClearData_OnClick(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Порядок обнуления.\r\n 1.Поставьте чекбокс снять. \r\n" + "2.Запустите пакет.\r\n" + "3.Через 3 тика нажмите очистить данные.\r\n" + "4.Утановите чекбок включить.\r\n" + "5.Запустите пакет.\r\n" + "Через 3 тика все данные очишены.\r\n" + "Вы действительно хотите удалить?", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
				return;

			BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;
			if (brm == null)
				return;

			brm.IsClearData = true;
			_logicModuls.SetLogRobotOnandOff("Очистить данные", brm, false);
			AbstractTerminal terminal = absTerminal.GetTerminal(brm);
			if (brm.IsRun)
			{
				brm.IsRun = false;
				terminal.CommonLogic.SetStatisticAfterClearData(brm);
				brm.IsRun = true;
			}
			else
			{
				terminal.CommonLogic.SetStatisticAfterClearData(brm);
			}
			brm.IsClearData = false;
		}

		/// <summary>
		/// Unlike MnitClearData_OnClick, the robot is left stopped after its statistics are
		/// cleared.
		/// </summary>
		private void MnitClearDataAndStop_OnClick(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result == MessageBoxResult.OK)
			{
				BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;
				if (brm == null)
					return;

				Adapter.AbstractTerminal terminal = absTerminal.GetTerminal(brm);
				brm.IsClearData = true;
				_logicModuls.SetLogRobotOnandOff("Остановить в ручную", brm, false);
				brm.IsRun = false;
				terminal.CommonLogic.SetStatisticAfterClearData(brm);
				brm.IsClearData = false;
			}
		}

		private void MnitClosePos_OnClick(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result == MessageBoxResult.OK)
			{
				var brm = DtgdRobot.SelectedItem as BaseRobotModel;
				if (brm != null)
				{
					KillOrdersClosePos(brm, "Ожидать закрытия позиции с убиванием ордеров");
				}
			}
		}

		private void MnitCloseAndStop_OnClick(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы действительно хотите удалить?", "ВНИМАНИЕ").Result == MessageBoxResult.OK)
			{
				var brm = DtgdRobot.SelectedItem as BaseRobotModel;
				if (brm == null)
					return;

				brm.IsStoprobot = true;
				//Остановить и ждать закрытия.
				KillOrdersClosePos(brm, "Остановить и ждать закрытия.");
			}
		}

		/// <summary>
		/// Logs the message before the running check, so the log entry is written even when the
		/// user then declines to restart a stopped robot.
		/// </summary>
		private void KillOrdersClosePos(BaseRobotModel item, string mes)
		{
			_logicModuls.SetLogRobotOnandOff(mes, item, false);

			if (item.IsRun)
			{
				item.IsDelTradeOpenFromTradeList = true;
				item.IsRun = false;
			}
			else
			{
				if (new DialogOkCancel("Робот остановлен. Запустить его для закрытия позиции?", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
					return;

				item.IsDelTradeOpenFromTradeList = true;
			}

			// Every trade is flagged to kill its orders, close its position and be deleted.
			for (int i = 0; i < item.TradeList.Count; i++)
			{
				item.TradeList[i].IsKillOrdersTradeOpen = true;
				item.TradeList[i].IsClosePosTradeOpen = true;
				item.TradeList[i].IsDelTradeOpen = true;
			}

			// Ends with IsRun true in every path that reaches it. A running robot goes true, then
			// false, then true again, so the robot is running to carry out the flags set above.
			item.IsRun = true;
		}
		
		/// <summary>
		/// Does something only when the robot's parameter
		/// IsKillOrderAndStopOrderOnStopRobot (the dialog's kill-on-stop box) is true; otherwise a stop just clears
		/// IsRun and leaves orders as they are.
		/// </summary>
		private void KillOrdersAndStopOrders(BaseRobotModel brm, string mes)
		{
			bool kocp = false;

			// If the parameter appears more than once, the last match wins; if it is missing, kocp
			// stays false and nothing happens.
			foreach (ParamOptimization param in brm.ParamOptimizationsRobot)
			{
				if (param.NameParam == NameParam.IsKillOrderAndStopOrderOnStopRobot)
				{
					kocp = param.ValueBool;
				}
			}

			if (!kocp)
			{
				return;
			}

			_logicModuls.SetLogRobotOnandOff(mes, brm, false);
			// Unlike KillOrdersClosePos, IsRun is left as it is and only the kill-orders flag is
			// set on each trade; the close and delete flags are not set.
			brm.IsStoprobot = true;
			brm.IsDelTradeOpenFromTradeList = true;

			for (int i = 0; i < brm.TradeList.Count; i++)
			{
				brm.TradeList[i].IsKillOrdersTradeOpen = true;
			}
		}

		#endregion

		#region Действия по получении инфы

		/// <summary>
		/// Выборка инфы по активному(выбранному) роботу
		/// </summary>
		/// <param name="baseRobotModel">Робот для которго собирают инфу</param>
		private void UpdateInfo(BaseRobotModel baseRobotModel)
		{
			// The tabs are rebuilt before the null check, so clearing the selection empties them.
			NewDataSourceForTabItem(baseRobotModel);
			if (baseRobotModel == null)
			{
				return;
			}

			// Moves the three event subscriptions from the previous robot to the new one.
			// Reselecting the same robot removes and re-adds them, so each handler stays attached
			// once.
			if (_lastSelectedRobot != null)
			{
				_lastSelectedRobot.OnAddPersonalLog -= SetPersonalLogToForm;
				_lastSelectedRobot.OnAddNewDeal -= SetDealsToForm;
				_lastSelectedRobot.OnAddTradesOpen -= SetOrdersToForm;
			}

			baseRobotModel.OnAddPersonalLog += SetPersonalLogToForm;

			baseRobotModel.OnAddNewDeal += SetDealsToForm;

			baseRobotModel.OnAddTradesOpen += SetOrdersToForm;

			_lastSelectedRobot = baseRobotModel;
		}

		/// <summary>
		/// Добавляем ордера к таблице с ордерами, которые прислал робот на компоненте -> RobotWindow
		/// </summary>
		/// <param name="order">Заявки которые прислал событие</param>
		private void SetOrdersToForm(List<TradesOpen> order)
		{
			// CheckAccess is true on the dispatcher's thread. Otherwise BeginInvoke queues the
			// update and returns without waiting.
			if (_dispatcher.CheckAccess())
			{
				AddOrders(order);
			}
			else
			{
				_dispatcher.BeginInvoke(new Action(() => AddOrders(order)), DispatcherPriority.Normal, null);
			}
		}

		private void AddOrders(List<TradesOpen> order)
		{
			// Replaces the tab's contents with the list the robot sent rather than appending to
			// it.
			Orders.Clear();
			for (var i = 0; i < order.Count; i++)
			{
				Orders.Add(order[i]);
			}
		}

		private void SetDealsToForm(IStatisticDeal deal)
		{
			if (_dispatcher.CheckAccess())
			{
				AddDeals(deal);
			}
			else
			{
				_dispatcher.BeginInvoke(new Action(() => AddDeals(deal)), DispatcherPriority.Normal, null);
			}
		}

		private void AddDeals(IStatisticDeal deal)
		{
			// The as cast adds a null entry when the deal is not a StatisticDeals.
			Deals.Add(deal as StatisticDeals);
		}
		/// <summary>
		/// Добавляем Журнал сообщений к таблице с журналом сообщений, которые прислал робот на компоненте -> RobotWindow
		/// </summary>
		/// <param name="log">Журнал сообщений</param>
		private void SetPersonalLogToForm(PersonalLog log)
		{
			if (_dispatcher.CheckAccess())
			{
				AddPersonalLog(log);
			}
			else
			{
				_dispatcher.BeginInvoke(new Action(() => AddPersonalLog(log)), DispatcherPriority.Normal, null);
			}
		}

		private void AddPersonalLog(PersonalLog log)
		{
			// Inserted at index 0, so the newest entry is shown first.
			PersonalLogs.Insert(0, log);
		}

		private void SetCommonLogToForm(PersonalLog log)
		{
			if (_dispatcher.CheckAccess())
			{
				AddCommonLog(log);
				return;
			}

			_dispatcher.BeginInvoke(new Action(() => AddCommonLog(log)), DispatcherPriority.Normal, null);
		}

		private void AddCommonLog(PersonalLog log)
		{
			CommonLogs.Insert(0, log);

			// The counter shows the size of the strategy's CommonLogs list, which is separate from
			// the window's CommonLogs collection after the constructor's copy.
			TxblCountCommonLogs.Text = _robotsItem.Stratetgy.CommonLogs.Count.ToString();
		}

		/// <summary>
		/// Обновление информации
		/// </summary>
		/// <param name="propertyName">Имя полея которое обновляется</param>
		protected void RaisePropertyChangedInfo(string propertyName)
		{
			if (PropertyChangedInfo != null)
			{
				PropertyChangedInfo(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		/// <summary>
		/// Builds new collections, so each setter raises PropertyChangedInfo, and hands them to the
		/// tab controls with SetParam. It also stores the log, trade and deal counts on the robot.
		/// With a null robot, every tab gets an empty collection and the day statistics control
		/// gets null. Any exception is reported through absTerminal with its message appended.
		/// </summary>
		private void NewDataSourceForTabItem(BaseRobotModel brm)
		{
			int i, j, k;
			try
			{
				BaseRobotModel baseRobotModel = brm;


				PersonalLogs = new ObservableCollection<PersonalLog>();
				if (baseRobotModel != null)
				{
					for (i = 0; i < baseRobotModel.PersonalLogs.Count; i++)
					{
						PersonalLogs.Add(baseRobotModel.PersonalLogs[i]);
					}
				}
				UcInfoPersonalLogs.SetParam(PersonalLogs);
				if (baseRobotModel != null)
				{
					baseRobotModel.CountPersonalLogs = baseRobotModel.PersonalLogs.Count;
				}

				Orders = new ObservableCollection<TradesOpen>();
				if (baseRobotModel != null)
				{
					for (j = 0; j < baseRobotModel.TradeList.Count; j++)
					{
						Orders.Add(baseRobotModel.TradeList[j]);
					}
				}
				UcInfoOrders.SetParam(Orders, _robotsItem.Stratetgy);
				if (baseRobotModel != null)
				{
					baseRobotModel.CountTradeList = baseRobotModel.TradeList.Count;
				}

				Deals = new ObservableCollection<StatisticDeals>();
				if (baseRobotModel != null)
				{
					for (k = 0; k < baseRobotModel.StatisticRobot.TradeDealsList.Count; k++)
					{
						Deals.Add(baseRobotModel.StatisticRobot.TradeDealsList[k] as StatisticDeals);
					}
				}
				UcInfoDeals.SetParam(Deals, null, null);
				if (baseRobotModel != null)
				{
					baseRobotModel.CountDeals = baseRobotModel.StatisticRobot.TradeDealsList.Count;
				}

				UcDaytatisticView.SetParam(baseRobotModel);
			}
			catch (Exception ex)
			{
				absTerminal.Raise_OnSomething("ОшибкаОбновленияDataSource" + ex.Message);
			}
		}
	}
}
