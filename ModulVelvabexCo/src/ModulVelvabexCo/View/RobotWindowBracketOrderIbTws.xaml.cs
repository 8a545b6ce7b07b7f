/*
 * Shows one strategy's trading robots in a docked panel and lets the user start, stop, create,
 * copy, edit and delete them, clear their statistics, close their positions and mark their
 * positions as historical or real. The constructor takes the strategy's RobotsItem and the shared
 * UserModulLogic; the main grid is bound straight to the strategy's own robot list, and its
 * columns are built from the strategy's MainTableColumns definitions. Most actions set flags on a
 * BaseRobotModel or on the trades in its TradeList, or call into UserModulLogic, and then persist
 * the strategy through Save. Selecting a row moves the panel's event subscriptions to that robot
 * and rebuilds the personal log, order and deal collections from it. Robot events can arrive on
 * other threads, so each handler hands its UI work to the main dispatcher. A licence check runs at
 * construction and after activation, and the main grid is enabled only when that check succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using DevExpress.Xpf.Docking;
using ModulVelvabexCo.Logic;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.View;
using ModulSolution.View.UC;
using DralaTec;
using DralaTec.Config;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using Statistics = DralaTec.Model.Statistics;
using BelbeNor.BaseClass;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModulVelvabexCo.View
{
    /// <summary>
    /// Логика взаимодействия для RobotWindowBracketOrderIbTws.xaml
    /// </summary>
    public partial class RobotWindowBracketOrderIbTws : DocumentPanel
	{
	    #region Параметры
	    /// <summary>
	    /// Terminal aggregate taken from UserModulLogic; used to find each robot's terminal through
	    /// GetTerminal, to raise notices and messages, and to read current instrument parameters
	    /// and stop orders for automatic creation.
	    /// </summary>
	    private AllTerminals absTerminal;
		/// <summary>
		/// Shared module logic that registers, removes, copies and wires robots, writes robot log
		/// entries, saves the strategy and answers licence requests.
		/// </summary>
		private UserModulLogic _logicModuls;
		/// <summary>
		/// Main UI dispatcher; the collections bound to the panel are changed only on its thread,
		/// and the Set...ToForm handlers marshal onto it.
		/// </summary>
		private Dispatcher _dispatcher;
	    /// <summary>
	    /// Backing fields for the lazily created collections exposed by the PersonalLogs,
	    /// CommonLogs, Deals and Orders properties; the last three are rebuilt whenever the
	    /// selection changes.
	    /// </summary>
	    private ObservableCollection<PersonalLog> _personalLogs;
		private ObservableCollection<PersonalLog> _commonLogs;
		private ObservableCollection<Statistics.StatisticDeals>_deals;
		private ObservableCollection<TradesOpen> _orders;
		/// <summary>
		/// The constructor replaces this with the strategy's BaseRobotModelList reference, so every
		/// Add or Remove on TableItems changes the strategy's own list, and that is the list Save
		/// persists.
		/// </summary>
		internal ObservableCollection<BaseRobotModel> TableItems = new ObservableCollection<BaseRobotModel>();
		private RobotsItem _robotsItem = new RobotsItem();
	    /// <summary>
	    /// Robot whose events the panel currently listens to; it starts as a blank model so the
	    /// first unsubscribe in UpdateInfo has an object to act on.
	    /// </summary>
	    private BaseRobotModel _lastSelectedRobot = new BaseRobotModel();
	  /// <summary>
	  /// Used only to store the activation code under the strategy's path.
	  /// </summary>
	  private ModulJallefenCo.Config.HistoryVelvabex history = new ModulJallefenCo.Config.HistoryVelvabex();
        #endregion

	    #region Конструктор инициализации
	    /// <summary>
	    /// Leaves all fields at their initializers and does not call InitializeComponent, so the
	    /// XAML elements are not created; only the two-argument constructor produces a working
	    /// panel.
	    /// </summary>
	    public RobotWindowBracketOrderIbTws()
	    {
	    }

	    /// <summary>
	    /// Sets up the panel for one strategy. Order matters: the controls must exist before the
	    /// grid source is set, the strategy's common logs must be copied in before the log control
	    /// receives the collection, and the licence check runs last.
	    /// </summary>
	    public RobotWindowBracketOrderIbTws(RobotsItem robotItem, UserModulLogic userModulLogic)
	    {
	        // Must run first, because the following lines use DtgdRobot, UcInfoCommonLogs and the
	        // other named XAML elements.
	        InitializeComponent();
            this._dispatcher = userModulLogic.MainDispatcher;
            this._logicModuls = userModulLogic;
	        this._robotsItem = robotItem;
            // Shares the list rather than copying it, so robots added elsewhere to
            // BaseRobotModelList also appear in the grid.
            this.TableItems = robotItem.BaseRobotModelList;
	        this.absTerminal = userModulLogic.AllTerminal;

            // The panel's tab caption is the strategy's name.
            Caption = robotItem.Stratetgy.NameStratetgy;
	        this.DtgdRobot.ItemsSource = this.TableItems;
	        // XAML bindings without their own source resolve against the StratetgyItem, not
	        // against a robot or the panel.
	        this.DataContext = this._robotsItem.Stratetgy;

            //подписываемся на добавление логов
            foreach (var item in TableItems)
	        {
	            // Removing before adding keeps this panel subscribed at most once per robot if the
	            // same handler has already been attached.
	            item.OnAddCommonLog -= SetCommonLogToForm;
                item.OnAddCommonLog += SetCommonLogToForm;
	        }

		    // CommonLogs is always empty for a new panel, because the getter creates the
		    // collection on first access. The strategy's logs are copied in their stored order,
		    // while later entries from AddCommonLog are inserted at the top.
		    if (CommonLogs.Count == 0)
			    if (robotItem.Stratetgy.CommonLogs != null)
				    for (int i = 0; i < robotItem.Stratetgy.CommonLogs.Count; i++)
				    {
					    CommonLogs.Add(robotItem.Stratetgy.CommonLogs[i]);
				    }

            // Gives the log control this panel's collection; later inserts into CommonLogs show up
            // there without another call.
            UcInfoCommonLogs.SetParam(CommonLogs);

	        // Appends one bound column per strategy column definition after any columns declared
	        // in XAML.
	        SetBindingForMainTable(robotItem.Stratetgy);

	            // Runs the licence check with check set to false; GridCommon stays in its XAML
	            // state unless the check reports a licence.
	            SetLicense(false);
	    }

        #endregion

	    #region Функции

	    #region Управление динамической таблицей

        /// <summary>
        /// Прверки на динамическую таблицу
        /// </summary>
        /// <param name="stratetgy"></param>
	    private void SetDynamicTable(StratetgyItem stratetgy)
	    {
	        // By default the parameter list is shown and the dynamic grid is hidden. They swap
	        // only when the strategy reports changed dynamic columns, and the flag is then
	        // cleared, so a later call without a new change shows the parameter list again.
	        this.LbxParamRobots.Visibility = Visibility.Visible;
            DtgdDynamicTable.Visibility = Visibility.Collapsed;
            if (stratetgy.IsRobotDynamicTableColumnsUpdate)
	        {
	            this.LbxParamRobots.Visibility = Visibility.Collapsed;
                DtgdDynamicTable.Visibility = Visibility.Visible;

	            SetBindingForTable(stratetgy);
	        }
	        stratetgy.IsRobotDynamicTableColumnsUpdate = false;
            SetBindingForMainTable(stratetgy);
	    }
        /// <summary>
        /// Установка связи динамической таблицы с данными
        /// </summary>
        /// <param name="stratetgy"></param>
        public void SetBindingForTable(StratetgyItem stratetgy)
	    {
	        // Hides every column declared in XAML first, so grid columns beyond the strategy's
	        // definitions stay hidden.
	        for (int i = 0; i < DtgdDynamicTable.Columns.Count; i++)
	        {
	            DtgdDynamicTable.Columns[i].Visibility = Visibility.Collapsed;
	        }

	        int rowNum = 0;
	        // Maps definition i onto the existing XAML column with the same index, because rowNum
	        // always equals i here. If there are more definitions than grid columns, the method
	        // returns at the first extra one. For example, 12 definitions and 10 grid columns
	        // configure columns 0–9 and stop when i is 10.
	        for (int i = 0; i < stratetgy.RobotDynamicTableColumns.Count; i++)
	        {
	            if (i > DtgdDynamicTable.Columns.Count-1)
	                return;
                // Assumes each XAML column in this grid is a DataGridTextColumn, since the result
                // of the cast is used without a null check.
                DataGridTextColumn colum = DtgdDynamicTable.Columns[rowNum] as DataGridTextColumn;
	            colum.Visibility = Visibility.Visible;
	            // Shown by default and hidden only when the definition's Visible flag is false.
	            if (!stratetgy.RobotDynamicTableColumns[i].Visible)
	                colum.Visibility = Visibility.Collapsed;

                // заголовок
	            colum.Header = stratetgy.RobotDynamicTableColumns[i].Name;

	            // Связываем ячейку с данными в роботе
	            if (stratetgy.RobotDynamicTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.Double)
	                colum.Binding = new Binding("ColumnTable[" + i.ToString() + "].Value");
	            // The binding path indexes the robot's ColumnTable with the definition's position
	            // and picks the property by value type. For example, definition 3 of type Int
	            // binds to "ColumnTable[3].ValueInt". A type outside these four leaves the
	            // column's previous binding unchanged.
	            if (stratetgy.RobotDynamicTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.Int)
	                colum.Binding = new Binding("ColumnTable[" + i.ToString() + "].ValueInt");
	            if (stratetgy.RobotDynamicTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.Bool)
	                colum.Binding = new Binding("ColumnTable[" + i.ToString() + "].ValueBool");
	            if (stratetgy.RobotDynamicTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.String)
	                colum.Binding = new Binding("ColumnTable[" + i.ToString() + "].ValueString");
                // передаем стиль из ресурсов
	            colum.CellStyle = (Style)Resources["StyleConvertorRow" + i.ToString()];

	            rowNum++;
	        }
        }
        /// <summary>
        /// Установка связи основной таблицы с данными
        /// </summary>
        /// <param name="stratetgy"></param>
	    public void SetBindingForMainTable(StratetgyItem stratetgy)
	    {
	        // Unlike SetBindingForTable, this creates new columns and appends them to DtgdRobot
	        // rather than reusing existing ones; each call adds a full set.
	        for (int i = 0; i < stratetgy.MainTableColumns.Count; i++)
	        {
			    // The column is added to the grid before its header and binding are set; both are
			    // ordinary properties, so the order has no effect on the result.
			    var column = new DataGridTextColumn();
			    DtgdRobot.Columns.Add(column);

			    // заголовок
			    column.Header = stratetgy.MainTableColumns[i].Name;

			    // Связываем ячейку с данными в роботе
			    if (stratetgy.MainTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.Double)
				    column.Binding = new Binding("MainTableColumn[" + i.ToString() + "].Value");
			    // Same type-to-property mapping as the dynamic table, but into each robot's
			    // MainTableColumn list. For example, a Bool definition at index 2 binds to
			    // "MainTableColumn[2].ValueBool".
			    if (stratetgy.MainTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.Int)
				    column.Binding = new Binding("MainTableColumn[" + i.ToString() + "].ValueInt");
			    if (stratetgy.MainTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.Bool)
				    column.Binding = new Binding("MainTableColumn[" + i.ToString() + "].ValueBool");
			    if (stratetgy.MainTableColumns[i].TypeValue == CfgBelbeNor.EnumScanerParamType.String)
				    column.Binding = new Binding("MainTableColumn[" + i.ToString() + "].ValueString");
			    // передаем стиль из ресурсов
			    column.CellStyle = (Style)Resources["StyleConvertorRow" + i.ToString()];
		    }
        }
        #endregion

        #region управление роботами в таблице

        /// <summary>
        /// Only writes a log entry for the selected robot that matches its current IsRun value;
        /// this handler does not change IsRun itself.
        /// </summary>
        private void ChbxOnOff_OnClick(object sender, RoutedEventArgs e)
	    {
	        if (DtgdRobot.SelectedIndex < 0)
	            return;

	        var bases = DtgdRobot.SelectedItem as BaseRobotModel;
	        if (bases != null)
	        {
	            if (bases.IsRun)
	                _logicModuls.AddLogToRobot("Робот запущен пользователем", bases);
	            else
	                _logicModuls.AddLogToRobot("Робот остановлен пользователем", bases);
	        }
        }

        /// <summary>
        /// Нажатие на chbBoxChoice
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
	    {
	        // Copies the header checkbox's state to every robot's Check flag. An indeterminate
	        // (null) state leaves all flags unchanged.
	        for (int i = 0; i < TableItems.Count; i++)
	        {
	            var chack = sender as CheckBox;
	            if (chack != null)
	                if (chack.IsChecked != null)
	                    TableItems[i].Check = (bool)chack.IsChecked;
	        }
	    }

        /// <summary>
        /// Нажатие на btnStart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, RoutedEventArgs e)
	    {
	        // Starts every checked robot. The log entry is written only for robots that were
	        // stopped, so pressing Start twice does not log twice.
	        foreach (var item in TableItems)
	        {
	            if (item.Check)
	            {
	                if (!item.IsRun)
	                    _logicModuls.AddLogToRobot("Робот запущен пользователем.", item);
	                item.IsRun = true;
	            }
	        }
        }

        /// <summary>
        /// Нажатие на btnStop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in TableItems)
            {
               if (item.Check)
               {
                    // Every checked robot is stopped, but no log entry is written if it was
                    // already stopped or has IsAutomatStop set.
                    if (item.IsRun && !item.IsAutomatStop)
	                    _logicModuls.AddLogToRobot("Робот остановлен пользователем.", item);
                    item.IsRun = false;
                }
            }
        }

        /// <summary>
        /// Opens the settings dialog for the selected robot with a new LogicBracketOrder script.
        /// Only a true DialogResult logs the change and saves; false or null (window closed)
        /// converts to false, and nothing is saved.
        /// </summary>
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRobot.SelectedIndex < 0)
                return;
            var item = DtgdRobot.SelectedItem as BaseRobotModel;
            if (item != null)
            {
                var script = new LogicBracketOrder();
                var dialog = new AddRobotBracketOrderIbTws(item, absTerminal, _robotsItem.Stratetgy, script);
                dialog.ShowDialog();
                if (Convert.ToBoolean(dialog.DialogResult))
                {
                    _logicModuls.AddLogToRobot("Торговые настройки робота изменены.", item);

                    Save();
                }

            }
        }

	    /// <summary>
	    /// Duplicates the selected robot as a new, stopped robot with its own identity and no
	    /// trades, then registers and saves it.
	    /// </summary>
	    private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
	    {
		    if (DtgdRobot.SelectedIndex < 0) return;

		    var item = DtgdRobot.SelectedItem as BaseRobotModel;

		    // The deep clone copies all settings; the following lines reset the per-instance
		    // state: empty portfolio name, new event script, stopped, zero position, new Guid,
		    // empty trade list and cleared risk copy parameters.
		    var newItem = (BaseRobotModel)ConfigTermins.DeepClone(item);
		    newItem.PortfelName = "";
		    newItem.EventBaseScript = new BaseEventScript();
		    newItem.IsRun = false;
		    newItem.CurPosition = 0;
		    newItem.GuidRobotItem = Guid.NewGuid();
		    newItem.TradeList.Clear();
            //подписываемся на добавление логов
            newItem.OnAddCommonLog += SetCommonLogToForm;
            newItem.RiskRobotModel.ClearCopyParam();
            // The copy joins the shared list first, then is registered with the module logic and
            // wired to the strategy's events before the strategy is saved.
            this.TableItems.Add(newItem);
		    _logicModuls.AddRobot(newItem);
		    _logicModuls.AddEvent(this._robotsItem, newItem);
		    Save();
        }

        /// <summary>
        /// Нажатие на Menuitem удалить робота
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
			// Deletes the selected robot after confirmation. The dialog's Result is read straight
			// after construction, and only OK removes the robot.
			if (DtgdRobot.SelectedIndex < 0)
				return;

            var item = DtgdRobot.SelectedItem as BaseRobotModel;
            var dialog = new DialogOkCancel("Вы действительно хотите УДАЛИТЬ робота?", "Внимание!");
		    
		    if (dialog.Result == MessageBoxResult.OK)
		    {
				// Removes the robot from the module logic before removing it from the shared list.
				_logicModuls.DelRobot(item);
                TableItems.Remove(item);
            }
        }

        /// <summary>
        /// Кнопка "Создать робота"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
	    {
	        // Events are wired and defaults are set before the dialog opens, so the dialog edits a
	        // fully prepared robot.
	        var newItem = new BaseRobotModel();
	        _logicModuls.AddEvent(_robotsItem, newItem);
	        // УСТАНАВЛИВАЕМ ПАРАМЕТРЫ ПО УМОЛЧАНИЮ
	        LogicDefaultParam.SetDefaultParam(newItem);
            // Unlike editing, the dialog here gets the robot's own ScriptRobot.
            var dialog = new AddRobotBracketOrderIbTws(newItem, absTerminal, _robotsItem.Stratetgy, newItem.ScriptRobot);
	        dialog.ShowDialog();

	        // The dialog's result is not checked; the robot is kept only if the dialog left a
	        // ClientCode on it. A null ClientCode discards it from the table, although the events
	        // added through AddEvent remain attached.
	        if (newItem.ClientCode != null)
	        {
		        this.TableItems.Add(newItem);
		        //подписываемся на добавление логов
		        newItem.OnAddCommonLog += SetCommonLogToForm;
		        _logicModuls.AddRobot(newItem);
		        // Reassigns the same collection instance; the grid already shows it through the
		        // constructor.
		        DtgdRobot.ItemsSource = TableItems;
		        Save();
	        }
        }

        /// <summary>
        /// Кнопка "Удалить робота(ов)"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
	    {
		    try
		    {
				// The text is used only to see whether any robot is checked. For example, if
				// robots 1 and 3 out of 4 are checked, it becomes "1, 3, ".
				var inputString = new StringBuilder();
                for (int i = 0; i < TableItems.Count; i++)
                {
                    if (TableItems[i].Check)
                    {
                        inputString.Append(i + 1);
                        if (i < TableItems.Count - 1)
                            inputString.Append(", ");
                      
                    }
                }
			    if (inputString.Length != 0)
			    {
                    var dialog = new DialogOkCancel("Вы действительно хотите УДАЛИТЬ отмеченного робота(роботов)?", "Внимание!");
                    if (dialog.Result == MessageBoxResult.OK)
                    {
					    // After RemoveAt the next robot shifts into index i, so i-- makes the loop
					    // look at it again. For example, with robots at 2 and 3 checked, removing
					    // index 2 moves the old index 3 to 2, and i returns to 1 so it is checked
					    // next.
					    for (int i = 0; i < TableItems.Count; i++)
                        {
                            if (TableItems[i].Check)
                            {
							    _logicModuls.DelRobot(TableItems[i]);
                                TableItems.RemoveAt(i);
							    i--;
						    }
					    }
					    // Saves once after all removals. Any exception in this handler ends the
					    // operation without a message.
					    Save();
				    } 
				    
			    }
                else new DialogMessage("Нет отмеченных роботов для удаления", "Внимание!");
            }
            catch
		    {
			    //ignoring
		    }
        }

        /// <summary>
        /// Кнопка "Копировать"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
			try
			{
				// Builds the same checked-number text as btnDelete_Click, again only to test
				// whether anything is checked.
				var inputString = new StringBuilder();
				for (int i = 0; i < TableItems.Count; i++)
				{
					if (TableItems[i].Check)
					{
						inputString.Append(i + 1);
						if (i < TableItems.Count - 1)
							inputString.Append(", ");

					}
				}
				if (inputString.Length != 0)
				{
					var dialog = new DialogOkCancel("Вы действительно хотите скопировать отмеченого робота(роботов) ?", "Внимание!");
					if (dialog.Result == MessageBoxResult.OK)
					{
						// Count is read on each pass, so copies appended to the end of TableItems
						// during the loop are also visited.
						for (int i = 0; i < TableItems.Count; i++)
						{
							if (TableItems[i].Check)
							{
								// CopyRobot produces the copy; this panel then subscribes to its
								// common log, adds it to the table, registers it and wires its
								// events.
								var newItem = this._logicModuls.CopyRobot(TableItems[i]);

                                //подписываемся на добавление логов
                                newItem.OnAddCommonLog += SetCommonLogToForm;
                                this.TableItems.Add(newItem);
								this._logicModuls.AddRobot(newItem);
								this._logicModuls.AddEvent(this._robotsItem, newItem);
							}
						}
					}
					// Runs whenever something was checked, even if the user did not confirm with
					// OK.
					Save();
				}
				else new DialogMessage("Нет отмеченных роботов для копирования", "Внимание!");
			}
			catch
			{
				// ignored
			}
        }





        /// <summary>
        /// Двойной щелчок по строке робита
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DtgdRobot_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // открываем расширенные настройки робота

            if (DtgdRobot.SelectedIndex < 0)
                return;

            // Same flow as the Edit menu item, but the robot is taken from the grid that raised
            // the event.
            BaseRobotModel bases = (sender as DataGrid).SelectedItem as BaseRobotModel;
            if (bases != null)
            {
                var script = new LogicBracketOrder();
                var dialog = new AddRobotBracketOrderIbTws(bases, absTerminal, _robotsItem.Stratetgy, script);
                dialog.ShowDialog();
                if (Convert.ToBoolean(dialog.DialogResult))
                {
                    _logicModuls.AddLogToRobot("Торговые настройки робота изменены.", bases);
                   
                    Save();
                }

            }
        }

        #endregion

        #region закрытие позиций, сброс данных






        /// <summary>
        /// Menivent Сбросить данные отмеченных
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearData_Click(object sender, RoutedEventArgs e)
        {

            // Resets the statistics of every checked robot on that robot's own terminal. For
            // running robots the reset is wrapped in IsClearData true and false; stopped robots
            // are reset directly. Nothing is logged.
            var dialog = new DialogOkCancel("Вы действительно хотите сбросить данные по отмеченому роботу(роботам)?", "Внимание!");
            if (dialog.Result == MessageBoxResult.OK)
            {
                foreach (var item in this.TableItems)
                {
                    if (!item.Check) continue;
                    var trade = this.absTerminal.GetTerminal(item);
                    if (item.IsRun)
                    {
                        item.IsClearData = true;
                        trade.CommonLogic.SetStatisticAfterClearData(item);
                        item.IsClearData = false;
                    }
                    else trade.CommonLogic.SetStatisticAfterClearData(item);
                }
            }
        }

	    /// <summary>
	    /// Menivent Сбросить данные и остановить отмеченных
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void MnitClearDataAndStopAll_OnClick(object sender, RoutedEventArgs e)
	    {

		    // For checked robots that are running, the robot is stopped before the reset and stays
		    // stopped; stopped robots are only reset.
		    var dialog = new DialogOkCancel("Вы действительно хотите  сбросить данные по отмеченому роботу(роботам)?", "Внимание!");
		    if (dialog.Result == MessageBoxResult.OK)
		    {

			    foreach (var item in this.TableItems)
			    {
				    if (!item.Check) continue;
				    var trade = this.absTerminal.GetTerminal(item);
				    if (item.IsRun)
				    {
					    item.IsRun = false;
					    trade.CommonLogic.SetStatisticAfterClearData(item);
						item.IsClearData = false;
				    }
				    else trade.CommonLogic.SetStatisticAfterClearData(item);
			    }
		    }
	    }

        /// <summary>
        /// Menivent Закрыть позиции по отмеченным
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitClosePosAll_OnClick(object sender, RoutedEventArgs e)
	    {
            // Asks once, then sends each checked robot through KillOrdersClosePos, which may ask
            // again for each stopped robot.
            var dialog = new DialogOkCancel("Вы действительно хотите снять заявки и закрыть все позиции по отмеченому роботу(роботам)?", "Внимание!");
            if (dialog.Result == MessageBoxResult.OK)
            {

                foreach (var item in this.TableItems)
                {
                    if (item.Check)
                    {
                        KillOrdersClosePos(item, "Закрытие позиций.");
                    }
                }
            }
	    }

	    /// <summary>
	    /// Menivent Закрыть позиции и остановить
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void MnitCloseAndStopAll_OnClick(object sender, RoutedEventArgs e)
	    {
		    var dialog = new DialogOkCancel("Вы действительно хотите снять заявки и закрыть все позиции по отмеченому роботу(роботам)?", "Внимание!");
		    if (dialog.Result == MessageBoxResult.OK)
		    {

			    foreach (var item in this.TableItems)
			    {
				    if (item.Check)
				    {
					    // Unlike the plain close-all item, this sets IsStoprobot on each checked
					    // robot before it requests the close.
					    item.IsStoprobot = true;
					    KillOrdersClosePos(item, "Снятие и закрытие позиций.");
				    }
			    }
		    }
	    }

		/// <summary>
		/// Menivent Очистить данные
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MnitClearData_OnClick(object sender, RoutedEventArgs e)
        {
            // Resets the selected robot. IsClearData stays true for the whole reset, and a running
            // robot is stopped for the reset and then started again, so its run state is kept.
            var dialog = new DialogOkCancel("Вы действительно хотите  сбросить данные по  роботу?", "Внимание!");
            if (dialog.Result == MessageBoxResult.OK)
            {
                var item = this.DtgdRobot.SelectedItem as BaseRobotModel;
                if (item != null)
                {
                    item.IsClearData = true;
                    _logicModuls.AddLogToRobot("Данные сброшены.", item);
                    var trade = this.absTerminal.GetTerminal(item);
                    if (item.IsRun)
                    {
                        item.IsRun = false;
                        trade.CommonLogic.SetStatisticAfterClearData(item);
                        item.IsRun = true;
                    }
                    else trade.CommonLogic.SetStatisticAfterClearData(item);
                    item.IsClearData = false;
                }
            }
        }

        /// <summary>
        /// Menivent Очистить данные и Остановить
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitClearDataAndStop_OnClick(object sender, RoutedEventArgs e)
        {
            // Same as the single reset, but the robot is left stopped whether or not it was
            // running.
            var dialog = new DialogOkCancel("Вы действительно хотите  сбросить данные по  роботу и остановить его?", "Внимание!");
            if (dialog.Result == MessageBoxResult.OK)
            {
                var item = this.DtgdRobot.SelectedItem as BaseRobotModel;
                if (item != null)
                {
                    item.IsClearData = true;
                    _logicModuls.AddLogToRobot("Данные сброшены, робот остановлен.", item);
                    var trade = this.absTerminal.GetTerminal(item);
                    item.IsRun = false;
                    trade.CommonLogic.SetStatisticAfterClearData(item);
                    item.IsClearData = false;
                }
            }
        }

        /// <summary>
        /// Menivent Закрыть позиции по роботу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitClosePos_OnClick(object sender, RoutedEventArgs e)
        {
            // Runs KillOrdersClosePos for the selected robot only; a null selection does nothing
            // after confirmation.
            var dialog = new DialogOkCancel("Вы действительно хотите снять заявки и закрыть все позиции по роботу?", "Внимание!");
            if (dialog.Result == MessageBoxResult.OK)
            {
                var item = this.DtgdRobot.SelectedItem as BaseRobotModel;
                if (item != null)
                {
                    KillOrdersClosePos(item, "Закрытие позиций.");
                }
            }
        }
        /// <summary>
        /// Menivent  Закрыть позиции и остановить 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitCloseAndStop_OnClick(object sender, RoutedEventArgs e)
        {
            // Sets IsStoprobot on the selected robot before the close request, as
            // MnitCloseAndStopAll does for checked robots.
            var dialog = new DialogOkCancel("Вы действительно хотите снять заявки и закрыть все позиции по роботу?", "Внимание!");
            if (dialog.Result == MessageBoxResult.OK)
            {
                var item = this.DtgdRobot.SelectedItem as BaseRobotModel;
                if (item != null)
                {
                    item.IsStoprobot = true; 
					KillOrdersClosePos(item, "Снятие и закрытие позиций.");
                }
            }
        }

        /// <summary>
        /// Метод закрытия позиций и снятия завок робота
        /// </summary>
        /// <param name="item"></param>
        private void KillOrdersClosePos(BaseRobotModel item, string mes)
	    {
		    // The message is logged before any check, so it is written even if the user later
		    // declines to start a stopped robot.
		    _logicModuls.AddLogToRobot(mes, item);

		    // For a running robot, IsRun is set to false while its trades are marked and then back
		    // to true. Each trade gets flags to cancel its orders, close its position and be
		    // removed, and the robot gets IsDelTradeOpenFromTradeList.
		    if (item.IsRun)
		    {
			    item.IsDelTradeOpenFromTradeList = true;
			    item.IsRun = false;
			    for (int i = 0; i < item.TradeList.Count; i++)
			    {
				    var trade = item.TradeList[i];
				    trade.IsKillOrdersTradeOpen = true;
				    trade.IsClosePosTradeOpen = true;
				    trade.IsDelTradeOpen = true;
			    }
			    item.IsRun = true;
		    }
		    else
		    {
			    // A stopped robot is changed only if the user agrees; the same flags are set and
			    // the robot is then started. Cancel leaves the robot and its trades untouched.
			    var dialog = new DialogOkCancel("При остановленном роботе данную операцию произвести нельзя. Включить робота и выполнить операцию?", "Внимание!");
			    if (dialog.Result == MessageBoxResult.OK)
			    {
				    item.IsDelTradeOpenFromTradeList = true;
				    for (int i = 0; i < item.TradeList.Count; i++)
				    {
					    var trade = item.TradeList[i];
					    trade.IsKillOrdersTradeOpen = true;
					    trade.IsClosePosTradeOpen = true;
					    trade.IsDelTradeOpen = true;
					}
				    item.IsRun = true;
			    }
		    }
	    }
        #endregion

        /// <summary>
        ///Отображаем графичское отображение и тестирование робота на истории
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnGrafik_Click(object sender, RoutedEventArgs e)
        {
            // Работаем только с одним выделенным роботом
            if (DtgdRobot.SelectedItems.Count != 1) return;
            // Needs exactly one selected row. The window is opened non-modally with the terminal's
            // main settings, so several can be open at once.
            BaseRobotModel baseRobotModel = DtgdRobot.SelectedItem as BaseRobotModel;
          
            var window = new TestGrafik(baseRobotModel, this._logicModuls.AllTerminal.MainSettings);
                window.Show();
        }

        /// <summary>
        /// обновляем информацию при изменении выбора в таблице
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes that leave no robot selected, so the panel keeps showing
            // the previous robot's data.
            DataGrid dtg;
            dtg = sender as DataGrid;
            if (dtg != null && dtg.SelectedItem is BaseRobotModel)
            {
	            var selectedRobot = dtg.SelectedItem as BaseRobotModel;
                this.UpdateInfo(selectedRobot);
            }
        }

        /// <summary>
        /// Обновляем информацию при изменении информации в таблице
        /// </summary>
        /// <param name="baseRobotModel"></param>
        private void UpdateInfo(BaseRobotModel baseRobotModel)
	    {
            // The tab collections are rebuilt before the subscriptions move, so events that arrive
            // afterwards add to the new collections.
            NewDataSourceForTabItem(baseRobotModel);
            if (baseRobotModel != null)
            {
                //отписываемся от событий прошлого робота
                if (_lastSelectedRobot != null)
                {
                    // Unsubscribes the previous robot so only the selected robot feeds the panel's
                    // log, deal and order lists.
                    _lastSelectedRobot.OnAddPersonalLog -= SetPersonalLogToForm;
                    _lastSelectedRobot.OnAddNewDeal -= SetDealsToForm;
                    _lastSelectedRobot.OnAddTradesOpen -= SetOrdersToForm;
                    _lastSelectedRobot.OnUpdateTableInfoAftePreTradeEmulation -= UpdateTableInfoAfterPreTradeEmulation;
                }

                //Подписываемся на события нового робота
                baseRobotModel.OnAddPersonalLog += SetPersonalLogToForm;
                baseRobotModel.OnAddNewDeal += SetDealsToForm;
                baseRobotModel.OnAddTradesOpen += SetOrdersToForm;
                baseRobotModel.OnUpdateTableInfoAftePreTradeEmulation += UpdateTableInfoAfterPreTradeEmulation;


                _lastSelectedRobot = baseRobotModel;
                // The dynamic grid shows the selected robot's own table rows; its columns come
                // from SetBindingForTable.
                DtgdDynamicTable.ItemsSource = baseRobotModel.RobotDynamicTable;
            }
        }
        /// <summary>
        /// метод обновления информации после завершения эмуляции запуска робота
        /// </summary>
        private void UpdateTableInfoAfterPreTradeEmulation()
        {
            // Whichever subscribed robot raises this event, the rebuild uses the current
            // selection, and only when exactly one row is selected.
            if (DtgdRobot.SelectedItems.Count != 1) return;
            if (DtgdRobot.SelectedItem is BaseRobotModel)
            {
                var selectedRobot = DtgdRobot.SelectedItem as BaseRobotModel;
                NewDataSourceForTabItem(selectedRobot);
            }
        }

        /// <summary>
        /// Добавление сделки на форму
        /// </summary>
        /// <param name="order"></param>
        private void SetOrdersToForm(List<TradesOpen> order)
	    {
		    // On the UI thread the list is updated at once; from any other thread the update is
		    // queued asynchronously with BeginInvoke at Normal priority.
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
		    // Replaces the whole order list with the robot's current list instead of appending. An
		    // exception while copying is ignored, which can leave only part of the list shown.
		    Orders.Clear();

		    try
		    {
			    for (int i = 0; i < order.Count; i++)
			    {
				    Orders.Add(order[i]);
			    }
		    }
		    catch
		    {

		    }
	    }

	    /// <summary>
	    /// Добавление сделки на форму
	    /// </summary>
	    /// <param name="deal"></param>
	    private void SetDealsToForm(IStatisticDeal deal)
	    {
		    // Same dispatcher pattern as SetOrdersToForm.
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
		    // Newest deal goes on top, matching the order built in NewDataSourceForTabItem. A deal
		    // of another IStatisticDeal type becomes null through the as cast.
		    Deals.Insert(0, deal as Statistics.StatisticDeals);
	    }

	    /// <summary>
		/// Добавление лога на главную и в робота
		/// </summary>
		/// <param name="log"></param>
		private void SetPersonalLogToForm(PersonalLog log)
	    {
		    // The alert is raised immediately on the calling thread, before the UI update is
		    // dispatched. Its fields come from the log entry, and the comment gets a fixed prefix.
		    absTerminal.Raise_AlertSignals(ConfigTermins.NoticePesonalLogs, new NoticeModel() { Account = log.ClientCode, Comment = "Действие: " + log.Message, Time = log.DateTimeMessage, NameRobot = log.NameRobot, NameStrategy = log.NameStatetgy});

		    if (_dispatcher.CheckAccess())
		    {
			    AddPersonalLog(log);
		    }
		    else
		    {
			    _dispatcher.BeginInvoke(new Action(() => AddPersonalLog(log)), DispatcherPriority.Normal, null);
		    }
	    }

	    /// <summary>
	    /// Добавление лога робота на форму
	    /// </summary>
	    /// <param name="log"></param>
	    private void AddPersonalLog(PersonalLog log)
	    {
		    // Newest entry first.
		    PersonalLogs.Insert(0, log);
	    }

		/// <summary>
		/// Добавление общего лога на форму
		/// </summary>
		/// <param name="log"></param>
		private void SetCommonLogToForm(PersonalLog log)
	    {
		    // Same dispatcher pattern; shared by every robot in the table, because each one is
		    // subscribed in the constructor or when it is added.
		    if (_dispatcher.CheckAccess())
		    {
			    AddCommonLog(log);
		    }
		    else
		    {
			    _dispatcher.BeginInvoke(new Action(() => AddCommonLog(log)), DispatcherPriority.Normal, null);
		    }
	    }

	    private void AddCommonLog(PersonalLog log)
	    {
		    // The counter shows the size of the strategy's CommonLogs, not of this panel's
		    // collection.
		    CommonLogs.Insert(0, log);
		    TxblCountCommonLogs.Text = _robotsItem.Stratetgy.CommonLogs.Count.ToString();
	    }

        /// <summary>
        /// События для отслеживания изменений полей
        /// </summary>
	    public event PropertyChangedEventHandler PropertyChangedInfo;

	    /// <summary>
	    /// Метод для отслеживания изменений
	    /// </summary>
	    /// <param name="propertyName"></param>
	    protected void RaisePropertyChangedInfo(string propertyName)
	    {
		    // Copying the handler to a local before the null check prevents a
		    // NullReferenceException if the last subscriber leaves between the check and the call.
		    var handler = this.PropertyChangedInfo;
		    if (handler != null)
		    {
			    handler(this, new PropertyChangedEventArgs(propertyName));
		    }
	    }
	    /// <summary>
	    /// обертка для лога робота
	    /// </summary>
	    public ObservableCollection<PersonalLog> PersonalLogs
	    {
		    // The getter creates the collection on first access, so callers never get null. The
		    // setter raises PropertyChangedInfo only when a different instance is assigned;
		    // ObservableCollection compares by reference here.
		    get
		    {
			    return this._personalLogs ??
				    (this._personalLogs = new ObservableCollection<PersonalLog>());
		    }
		    set
		    {
			    if (!Equals(this._personalLogs, value))
			    {
				    this._personalLogs = value;
				    this.RaisePropertyChangedInfo("PersonalLogs");
			    }
		    }
	    }

	    /// <summary>
	    /// Обертка для логов
	    /// </summary>
	    public ObservableCollection<PersonalLog> CommonLogs
	    {
		    // Same lazy creation and change notification as PersonalLogs.
		    get
		    {
			    return this._commonLogs ??
				    (this._commonLogs = new ObservableCollection<PersonalLog>());
		    }
		    set
		    {
			    if (!Equals(this._commonLogs, value))
			    {
				    this._commonLogs = value;
				    this.RaisePropertyChangedInfo("CommonLogs");
			    }
		    }
	    }

	    /// <summary>
	    /// Обертка для сделок
	    /// </summary>
	    public ObservableCollection<Statistics.StatisticDeals> Deals
	    {
		    // Same pattern; NewDataSourceForTabItem assigns a new instance on each selection,
		    // which raises the notification.
		    get
		    {
			    return this._deals ??
				    (this._deals = new ObservableCollection<Statistics.StatisticDeals>());
		    }
		    set
		    {
			    if (!Equals(this._deals, value))
			    {
				    this._deals = value;
				    this.RaisePropertyChangedInfo("Deals");
			    }
		    }
	    }

	    /// <summary>
	    /// Обертка для заявок
	    /// </summary>
	    public ObservableCollection<TradesOpen> Orders
	    {
		    // Same pattern; AddOrders clears and refills the current instance rather than
		    // replacing it.
		    get
		    {
			    return this._orders ??
				    (this._orders = new ObservableCollection<TradesOpen>());
		    }
		    set
		    {
			    if (!Equals(this._orders, value))
			    {
				    this._orders = value;
				    this.RaisePropertyChangedInfo("Orders");
			    }
		    }
	    }

	    /// <summary>
	    /// Сбрасываем данные после каждой смены робота в таблицы 
	    /// </summary>
	    /// <param name="brm"></param>
	    private void NewDataSourceForTabItem(BaseRobotModel brm)
	    {
		    // Each collection is replaced by a new instance and filled from the robot, so each
		    // info control is given its collection again through SetParam. A null robot gives
		    // empty lists. Any exception is reported through the terminal's message event instead
		    // of being thrown.
		    try
		    {
			    BaseRobotModel model = brm;
			    this.PersonalLogs = new ObservableCollection<PersonalLog>();
			    if (model != null)
			    {
				    for (int i = 0; i < model.PersonalLogs.Count; i++)
				    {
					    this.PersonalLogs.Add(model.PersonalLogs[i]);
				    }
			    }
			    UcInfoPersonalLogs.SetParam(PersonalLogs);
			    // Records how many entries the panel has loaded; the counts are stored on the
			    // robot.
			    if (model != null) model.CountPersonalLogs = model.PersonalLogs.Count;


			    this.Orders = new ObservableCollection<TradesOpen>();
			    if (model != null)
			    {
				    for (int i = 0; i < model.TradeList.Count; i++)
				    {
					    this.Orders.Add(model.TradeList[i]);
				    }
			    }
			    // The orders control also receives the strategy, not only the collection.
			    UcInfoOrders.SetParam(Orders, this._robotsItem.Stratetgy);
			    if (model != null) model.CountTradeList = model.TradeList.Count;

			    this.Deals = new ObservableCollection<Statistics.StatisticDeals>();
			    if (model != null)
			    {
				    for (int i = 0; i < model.StatisticRobot.TradeDealsList.Count; i++)
				    {
					    // Inserting each deal at index 0 reverses the list, so the newest is on
					    // top. For example, [d1, d2, d3] becomes [d3, d2, d1].
					    this.Deals.Insert(0, model.StatisticRobot.TradeDealsList[i] as Statistics.StatisticDeals);
				    }
			    }

                //Задаем параметры в ДатаГриде где лежат сделки
                UcInfoDeals.SetParam(Deals, null, null);
                if (model != null) model.CountDeals = model.StatisticRobot.TradeDealsList.Count;
                // The daily statistics control is refreshed only for a real robot; with null it
                // keeps its previous content.
                if (model != null) UcDaytatisticView.SetParam(model);
            }
		    catch (Exception e)
		    {
			    this.absTerminal.Raise_OnSomething("Ошибка в обновлении данных таблицы в роботе. " + e.Message);
		    }
	    }

        /// <summary>
        /// Кнопка меню - сделать позиции историческими - отмеченные
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitVirtaulPosAll_OnClick(object sender, RoutedEventArgs e)
	    {
			// Marks every trade of each checked robot as historical by setting
			// IsFirstInitializationDeal to true; the robot's run state is not changed.
			var dialog = new DialogOkCancel("Вы действительно хотите сделать все позиции историческими по отмеченому роботу(роботам)?", "Внимание!");
			if (dialog.Result == MessageBoxResult.OK)
			{
				foreach (var item in TableItems)
				{
					if (item.Check)
					{
						for (int i = 0; i < item.TradeList.Count; i++)
						{
							item.TradeList[i].IsFirstInitializationDeal = true;
						}
					}
				}
			}
        }

        /// <summary>
        /// Кнопка Меню Все роботы сделать позиции реальными
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitRealPosAll_OnClick(object sender, RoutedEventArgs e)
	    {
			// The reverse of MnitVirtaulPosAll_OnClick: it clears IsFirstInitializationDeal on
			// every trade of each checked robot.
			var dialog = new DialogOkCancel("Вы действительно хотите сделать все позиции реальными по отмеченому роботу(роботам)?", "Внимание!");
			if (dialog.Result == MessageBoxResult.OK)
			{
				foreach (var item in TableItems)
				{
					if (item.Check)
					{
						for (int i = 0; i < item.TradeList.Count; i++)
						{
							item.TradeList[i].IsFirstInitializationDeal = false;
						}

					}
				}
			}
        }

        /// <summary>
        /// Кнопка Меню - сделать историческими на текущем роботе
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitVirtaulPos_OnClick(object sender, RoutedEventArgs e)
	    {

		    // Applies to the selected robot only and does not ask for confirmation, unlike the
		    // variant for checked robots.
		    var baseRobotModel = DtgdRobot.SelectedItem as BaseRobotModel;
			if (baseRobotModel != null)
				for (int i = 0; i < baseRobotModel.TradeList.Count; i++)
			    {
					baseRobotModel.TradeList[i].IsFirstInitializationDeal = true;
				}
		}

        /// <summary>
        /// Кнопка Меню - сделать реальными на текущем роботе позиции
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitRealPos_OnClick(object sender, RoutedEventArgs e)
        {

            // Clears IsFirstInitializationDeal on every trade of the selected robot, again without
            // confirmation.
            var baseRobotModel = DtgdRobot.SelectedItem as BaseRobotModel;
            if (baseRobotModel != null)
                for (int i = 0; i < baseRobotModel.TradeList.Count; i++)
			    {		
					baseRobotModel.TradeList[i].IsFirstInitializationDeal = false;
			    }
        }

        /// <summary>
        /// Пункт меню - создать много роботов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitCreateManyRobots_Click(object sender, RoutedEventArgs e)
        {
            var newItem = new BaseRobotModel();
            _logicModuls.AddEvent(_robotsItem, newItem);
        }

        private void MnitMassAction_OnClick(object sender, RoutedEventArgs e)
        {
            var item = DtgdRobot.SelectedItem as BaseRobotModel;
            if (item != null)
            {
            }
            else
            {
                var newItem = new BaseRobotModel();
                _logicModuls.AddEvent(_robotsItem, newItem);
            }
        }
        /// <summary>
        /// Сохранение робота
        /// </summary>
        public void Save()
	    {
		    // Persists the whole strategy item, including every robot in the shared list, not just
		    // the robot that changed.
		    _logicModuls.Save(_robotsItem);
	    }

        /// <summary>
        /// Creates one robot for each account that has stop orders on an instrument but no robot
        /// for that instrument and class. For example, stop orders on SEC for accounts A, B and A,
        /// plus an existing SEC robot for account B, leave [A], so one robot is created for A.
        /// </summary>
        private void MnitAutoCreate_Click(object sender, RoutedEventArgs e)
        {
	        var readOnlyCollection = absTerminal.GetTableCurrentParam();
	        bool needSave = false;
			for (int sec = 0; sec < readOnlyCollection.Count; sec++)
	        {
		        var security = readOnlyCollection[sec];
		        bool robotNotExist = true;
		        var clientCodeList = new List<string>();
		        for (int i = 0; i < absTerminal.StopOrders.Count; i++)
		        {
			        // The Count check keeps the account list free of duplicates.
			        if (security.Seccode == absTerminal.StopOrders[i].Symbol && clientCodeList.Count(a => a == absTerminal.StopOrders[i].Account) == 0)
				        clientCodeList.Add(absTerminal.StopOrders[i].Account);
		        }

		        for (int i = 0; i < _robotsItem.BaseRobotModelList.Count; i++)
		        {
			        var item = _robotsItem.BaseRobotModelList[i];
			        // A robot counts as existing only when both the instrument code and the class
			        // code match. Remove deletes that robot's account, and does nothing if the
			        // account is not in the list.
			        if (security.Seccode == item.Instrument && security.ClassCode == item.TypeClassCode)
			        {
				        robotNotExist = false;
				        clientCodeList.Remove(item.Account);
			        }
		        }

		        if (clientCodeList.Count > 0)
		        {
			        try
			        {
				        foreach (var code in clientCodeList)
				        {
						var newItem = new BaseRobotModel();
				        _logicModuls.AddEvent(_robotsItem, newItem);
				        // УСТАНАВЛИВАЕМ ПАРАМЕТРЫ ПО УМОЛЧАНИЮ
				        LogicDefaultParam.SetDefaultParam(newItem);
				        // The dialog is shown non-modally and SaveFrom is called straight away, so
				        // the robot takes the dialog's default values without waiting for the
				        // user.
				        var dialog = new AddRobotBracketOrderIbTws(newItem, absTerminal, _robotsItem.Stratetgy, newItem.ScriptRobot);
						dialog.Show();
                        dialog.SaveFrom();
					       
                            // Kept only if the dialog set a ClientCode. The instrument, class,
                            // account and client code are then overwritten with the security and
                            // account found above.
                            if (newItem.ClientCode != null)
					        {
						        this.TableItems.Add(newItem);
						        //подписываемся на добавление логов
						        newItem.OnAddCommonLog += SetCommonLogToForm;
						        newItem.Instrument = security.Seccode;
						        newItem.TypeClassCode = security.ClassCode;
						        newItem.Account = code;
						        newItem.ClientCode = code;
						        _logicModuls.AddRobot(newItem);
						        needSave = true;
					        }
				        }
                    }
				        catch (Exception err)
				        {
					        // An exception stops creation for the remaining accounts of this
					        // security; it is reported, and the loop goes on with the next
					        // security.
					        this.absTerminal.Raise_OnSomething("Ошибка при добавлении BracketOrder " + err.Message);
		        }
		        }
	        }

	        // Saves once at the end, and only if at least one robot was added.
	        if (needSave)
	        {
				Save();
	        }
        }

        	    private void label5_MouseUp(object sender, MouseButtonEventArgs e)
	    {
		    // Asks the shell to open a fixed web address, which normally opens the default
		    // browser.
		    System.Diagnostics.Process.Start("https://vendor-site.example/");
	    }
	    #region AccessLincense

	    /// <summary>
	    /// код активации
	    /// </summary>
	    private void BtnActiveCode_Click(object sender, RoutedEventArgs e)
	    {
		    // The code is saved under the strategy's path and set as the global licence code
		    // before the check reruns with check set to true.
		    this.history.SaveLicenseCode(new ModulJallefenCo.Models.LicenseModel() {CodeActivation = TxbxCodeActivation.Text }, this._robotsItem.Stratetgy.Path);
		    ModulJallefenCo.Config.Cfg.LicenseCode = TxbxCodeActivation.Text;
		    SetLicense(true);
	    }

	    /// <summary>
	    /// Проверка лицензии
	    /// </summary>
	    private void SetLicense(bool check = false)
	    {
		    // The licence service is called only when a code is stored. The results are then read
		    // from the module logic's DateEndLicense and IsLogin whether or not the call was made.
		    if (!string.IsNullOrEmpty(ModulJallefenCo.Config.Cfg.LicenseCode))
		    {
			    this._logicModuls.GetLicense(ModulJallefenCo.Config.Cfg.LicenseCode, "LICENSE_KEY_PLACEHOLDER", check);
			    TxbxCodeActivation.Text = ModulJallefenCo.Config.Cfg.LicenseCode;
		    }
		    ModulJallefenCo.Config.Cfg.DateTimeEnd = this._logicModuls.DateEndLicense;
		    ModulJallefenCo.Config.Cfg.IsLicense = this._logicModuls.IsLogin;
		    // A negative result leaves the licence grid and GridCommon as they were; this method
		    // only ever unlocks them.
		    if (ModulJallefenCo.Config.Cfg.IsLicense)
		    {
			    this.GridLicense.Visibility = Visibility.Collapsed;
			    this.GridCommon.IsEnabled = true;
		    }
		    // A year of 1 is the default DateTime value, meaning no end date was received; the
		    // status message is written only when a real end date exists.
		    if (ModulJallefenCo.Config.Cfg.DateTimeEnd.Year > 1)
			    this.absTerminal.Raise_OnSomething("Проверка JallefenBot = " + ModulJallefenCo.Config.Cfg.IsLicense.ToString() + ".  Дата окончания лицензии " + ModulJallefenCo.Config.Cfg.DateTimeEnd.ToLongDateString());
	    }

	    /// <summary>
	    /// Проверка лицензии
	    /// </summary>
	    public void CheckLicense()
	    {
		    // Public entry point for a recheck; it uses check set to false, as the constructor
		    // does.
		    SetLicense();
	    }
	    #endregion
	    #endregion
    }
}
