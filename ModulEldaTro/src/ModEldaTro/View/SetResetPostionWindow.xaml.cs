/*
 * Hosts the settings window for a group of set-and-reset-position robots. It shows a grid of robot
 * rows whose extra columns come from the strategy's column definitions. Tabs show the selected
 * robot's personal log, orders and deals, plus a shared log for all robots. The constructor works
 * in a fixed order: it binds the robot list, copies the strategy's common log, stops duplicate
 * runners through RunStop, adds the dynamic columns, builds the column menu and applies the saved
 * layout, and only then enables SaveColumn through _isLoad. Row menus and buttons edit, copy,
 * delete, start, stop, clear or close robots, and most of them end with Save, which writes the
 * robot list to the history file. Robot events are marshalled to the dispatcher's thread before
 * they touch the bound collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using Adapter;
using Adapter.Config;
using Adapter.Convertors;
using Adapter.Logic;
using ClassControlsAndStyle.Dialogs;
using Microsoft.Win32;
using ModulEldaTro.Config;
using ModulEldaTro.Logic;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec;
using DralaTec.Model;

using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace ModEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для SetResetPostionWindow.xaml
    /// </summary>
    public partial class SetResetPostionWindow
    {
        #region Свойства\Поля

        /// <summary>
        /// After the main constructor runs, this is the same list object as the strategy's
        /// BaseRobotModelList, not a copy, so rows added or removed here change the list that Save
        /// writes out.
        /// </summary>
        internal ObservableCollection<BaseRobotModel> TableItems = new ObservableCollection<BaseRobotModel>();

        /// <summary>
        /// Resolves the terminal of each robot when statistics are cleared, is handed to the edit
        /// dialog, and receives the error text raised in NewDataSourceForTabItem.
        /// </summary>
        private AllTerminals absTerminal;

        private readonly string _path;

        // Класс Модуля
        private RobotsItem _robotsItem = new RobotsItem();

        // Логика этого модуля
        private LogicModuls _logicModuls = new LogicModuls();

        /// <summary>
        /// Dispatcher of the UI thread; each robot event handler in the update region checks it
        /// before touching a bound collection.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher;

        private History _history;

        /// <summary>
        /// Robot whose personal-log, deal and order events currently feed the tabs. It starts as a
        /// placeholder instance so the first unsubscribe in UpdateInfo has a non-null target.
        /// </summary>
        private BaseRobotModel _lastSelectedRobot = new BaseRobotModel();

        #region INotifyPropertyChangedInfo

        /// <summary>
        /// Raised by the setters of the four collection properties below when a different
        /// collection instance is assigned.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChangedInfo;

        protected void RaisePropertyChangedInfo(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChangedInfo;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Personal log of the selected robot, created on first read. The setter raises
        /// PropertyChangedInfo only when a different instance is assigned, which
        /// NewDataSourceForTabItem does on every selection change.
        /// </summary>
        public ObservableCollection<PersonalLog> PersonalLogs
        {
            get
            {
                return _personalLogs ?? (_personalLogs = new ObservableCollection<PersonalLog>());
            }
            set
            {
                if (_personalLogs != value)
                {
                    _personalLogs = value;
                    RaisePropertyChangedInfo("PersonalLogs");
                }
            }
        }
        private ObservableCollection<PersonalLog> _personalLogs;

        /// <summary>
        /// Shared log of all robots, newest first. It is filled from the strategy when the window
        /// opens and then from each robot's common-log event.
        /// </summary>
        public ObservableCollection<PersonalLog> CommonLogs
        {
            get
            {
                return _commonLogs ?? (_commonLogs = new ObservableCollection<PersonalLog>());
            }
            set
            {
                if (_commonLogs != value)
                {
                    _commonLogs = value;
                    RaisePropertyChangedInfo("CommonLogs");
                }
            }
        }
        private ObservableCollection<PersonalLog> _commonLogs;

        /// <summary>
        /// Deals of the selected robot, rebuilt on selection change and extended by AddDeals.
        /// </summary>
        public ObservableCollection<IStatisticDeal> Deals
        {
            get
            {
                return _deals ?? (_deals = new ObservableCollection<IStatisticDeal>());
            }
            set
            {
                if (_deals != value)
                {
                    _deals = value;
                    RaisePropertyChangedInfo("Deals");
                }
            }
        }
        private ObservableCollection<IStatisticDeal> _deals;

        /// <summary>
        /// Open orders of the selected robot; AddOrders replaces the whole content on each order
        /// event.
        /// </summary>
        public ObservableCollection<TradesOpen> Orders
        {
            get { return _orders ?? (_orders = new ObservableCollection<TradesOpen>()); }
            set
            {
                if (_orders != value)
                {
                    _orders = value;
                    RaisePropertyChangedInfo("Orders");
                }
            }
        }
        private ObservableCollection<TradesOpen> _orders;

        /// <summary>
        /// Stays false until the constructor has applied the saved column layout. SaveColumn does
        /// nothing while it is false, so column changes made during loading cannot rewrite
        /// ColumnDetails while the loop over it is still running.
        /// </summary>
        private bool _isLoad = false;

        #endregion

        #region Construct

        public SetResetPostionWindow()
        {
        }

        public SetResetPostionWindow(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul,
                                System.Windows.Threading.Dispatcher dispatcher, History history)
        {
            InitializeComponent();

            _dispatcher = dispatcher;

            _history = history;

            _logicModuls = logicModul;

            _robotsItem = robotItem;

            // TableItems takes the strategy's robot list by reference, so the grid edits that list
            // directly.
            TableItems = robotItem.BaseRobotModelList;

            absTerminal = term;

            Caption = robotItem.Stratetgy.NameStratetgy;

            _path = path;

            DtgdRobot.ItemsSource = TableItems;

            // Подпись на событие закрытия приложения
            // Делается для того, чтобы не закрывая окно настройки Модуля,
            // сохранить значения в конфиге
            Application.Current.Exit += new ExitEventHandler(CloseAppliaction);

            // Controls bound through DataContext read from the strategy, while the grid rows come
            // from TableItems.
            DataContext = _robotsItem.Stratetgy;

            UcInfoOrders.SetVisibilityColumns(ModulEldaTro.Config.CfgModulEldaTro.NameSumMenuSetResetPostion);

            foreach (var robot in TableItems)
            {
                // Unsubscribing first keeps a robot that already holds this handler from having it
                // attached twice, which would add each common-log entry to the form twice.
                robot.OnAddCommonLog -= SetCommonLogToForm;
                robot.OnAddCommonLog += SetCommonLogToForm;
            }

            // лог событий робота (общий)
            if (CommonLogs.Count == 0 && robotItem.Stratetgy.CommonLogs != null)
            {
                // Copies the strategy's stored common log only when the form's collection is still
                // empty and the strategy has one; entries keep their stored order.
                for (int i = 0; i < robotItem.Stratetgy.CommonLogs.Count; i++)
                {
                    CommonLogs.Add(robotItem.Stratetgy.CommonLogs[i]);
                }
            }

            UcInfoCommonLogs.SetParam(CommonLogs);

            // RunStop stops any robot that shares account, client code and instrument with another
            // running robot. Example: rows A then B share all three values and both run; A is
            // stopped because B runs, then B is checked against the now stopped A and keeps
            // running, so the later row wins.
            foreach (var robot in _robotsItem.BaseRobotModelList)
            {
                RunStop(robot);
            }

            // The dynamic columns must exist before the loops below read DtgdRobot.Columns;
            // otherwise they would be missing from the column menu and from the saved layout.
            SetDynamicTable(robotItem.Stratetgy);

            List<string> listWidthOrienReplasCol = new List<string>();

            // Columns at index 0 and 1 are left out of the menu, and SaveColumn skips the same
            // two, so only columns from index 2 on can be hidden, reordered or stored. A header
            // may be a TextBlock or a plain object, and empty names are dropped.
            for (int i = 2; i < DtgdRobot.Columns.Count; i++)
            {
                var column = DtgdRobot.Columns[i];
                string nameColumn;

                if (column.Header is TextBlock)
                {
                    nameColumn = ((TextBlock) column.Header).Text.ToString();
                }
                else
                {
                    nameColumn = column.Header.ToString();
                }

                if (!String.IsNullOrEmpty(nameColumn))
                {
                    listWidthOrienReplasCol.Add(nameColumn);
                }
            }

            // The menu lists column names in sorted order, not in grid order.
            listWidthOrienReplasCol.Sort();

            var columnDetails = robotItem.Stratetgy.ColumnDetails;

            for (int i = 0; i < listWidthOrienReplasCol.Count; i++)
            {
                CheckBox itemColumn = new CheckBox();
                itemColumn.Style = new Style();
                itemColumn.Foreground = Brushes.Black;
                itemColumn.Content = listWidthOrienReplasCol[i];
                // Each checkbox starts checked and is turned off when a saved entry with the same
                // name is collapsed; if a name repeats in ColumnDetails, the last matching entry
                // decides.
                itemColumn.IsChecked = true;

                for (int j = 0; j < columnDetails.Count; j++)
                {
                    if (itemColumn.Content.ToString() == columnDetails[j].NameColumn)
                    {
                        itemColumn.IsChecked = !columnDetails[j].IsCollapse;
                    }
                }

                // The handlers are attached only after IsChecked is set, so building the menu
                // raises no Checked or Unchecked events and does not call SaveColumn.
                itemColumn.Checked += ChbxColumnVisible_Checked;
                itemColumn.Unchecked += ChbxColumnVisible_Unchecked;

                MenuCoulumsVisible.Items.Add(itemColumn);
            }

            try
            {
                // Applies each saved entry to the first column whose header text equals its name:
                // visibility comes from IsCollapse, and DisplayIndex from Number only when Number
                // is below the column count. Example: with 12 columns, a saved Number of 15 leaves
                // that column where it is. Any exception is shown in a message box, and loading
                // continues to _isLoad.
                for (int i = 0; i < columnDetails.Count; i++)
                {
                    ColumnModel columnSeting = columnDetails[i];

                    foreach (DataGridColumn column in DtgdRobot.Columns)
                    {
                        string nameHeader;

                        if (column.Header is TextBlock)
                        {
                            nameHeader = ((TextBlock) column.Header).Text.ToString();
                        }
                        else
                        {
                            nameHeader = column.Header.ToString();
                        }

                        if (nameHeader == columnSeting.NameColumn)
                        {
                            if (columnSeting.IsCollapse)
                            {
                                column.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                column.Visibility = Visibility.Visible;
                            }

                            int numberColumn = columnSeting.Number;
                            if (numberColumn < DtgdRobot.Columns.Count)
                            {
                                column.DisplayIndex = columnSeting.Number;
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(((ex.Message + ex.StackTrace)), ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT);
            }

            _isLoad = true;
        }

        private void SetDynamicTable(StratetgyItem stratetgy)
        {
            SetBindingForMainTable(stratetgy);
        }

        /// <summary>
        /// В этом методе создаются умные биндинги
        /// </summary>
        public void SetBindingForMainTable(StratetgyItem stratetgy)
        {
            // Appends one read-only text column per entry in MainTableColumns, in order, with the
            // header taken from its Name. The column at position i binds to the row's indexer with
            // the same i. For i = 3, the cell shows "[3].Value" and its background comes from
            // "[3].BackgroundValue" through ColorConverterBackGround.
            for (int i = 0; i < stratetgy.MainTableColumns.Count; i++)
            {
                var editColumn1 = new DataGridTextColumn();
                DtgdRobot.Columns.Add(editColumn1);
                editColumn1.Header = stratetgy.MainTableColumns[i].Name;
                editColumn1.IsReadOnly = true;

                // Only the four listed value types get a text binding; a column of any other type
                // is still added and gets its background style, but shows no value.
                switch (stratetgy.MainTableColumns[i].TypeValue)
                {
                    case CfgBelbeNor.EnumScanerParamType.Int:
                    case CfgBelbeNor.EnumScanerParamType.Double:
                    case CfgBelbeNor.EnumScanerParamType.String:
                    case CfgBelbeNor.EnumScanerParamType.Bool:
                        editColumn1.Binding = new Binding("[" + i + "].Value");
                        break;
                }

                Style backGroundCell = new Style();

                backGroundCell.Setters.Add(new Setter(TextBlock.BackgroundProperty,
                                new Binding("[" + i + "].BackgroundValue")
                                {
                                    Converter = new ColorConverterBackGround()
                                }));

                editColumn1.ElementStyle =
                     backGroundCell;
            }
        }

        #endregion

        #region SitinelStop\Start\Delete\Close

        /// <summary>
        /// Returns false and forces brm.IsRun to false when another robot in the list is already
        /// running with the same Account, ClientCode and Instrument; otherwise returns true and
        /// leaves brm untouched. Robots that are not running never block, and brm is not compared
        /// with itself.
        /// </summary>
        private bool RunStop(BaseRobotModel brm)
        {
            foreach (var robot in _robotsItem.BaseRobotModelList)
            {
                if (robot != brm)
                {
                    if (robot.IsRun
                        && robot.Account == brm.Account
                        && robot.ClientCode == brm.ClientCode
                        && robot.Instrument == brm.Instrument)
                    {
                        brm.IsRun = false;
                        return false;
                    }
                }
            }

            return true;
        }

        public void Load()
        {
        }

        # endregion

        #region Close

        /// <summary>
        /// Закрытие приложения
        /// </summary>
        private void CloseAppliaction(object sender, ExitEventArgs e)
        {
            Save();
        }

        #endregion

        #region Save

        /// <summary>
        /// Сохранение модуля при закрытии окна настроек
        /// </summary>
        public void Save()
        {
            // Очищает список виртуальных сделок, 
            // которые были добавлены при построении таблицы отчетов	    
            var newRobiteItem = _logicModuls.RemoveVirtualDealsFromTradeListBeforeSave(_robotsItem);

            // Writes the robot list of the object returned by
            // RemoveVirtualDealsFromTradeListBeforeSave, together with the module path and the
            // file name taken from XmlHistory.
            _history.SaveSetResetPostion(newRobiteItem.BaseRobotModelList, _path, (string)XmlHistory.FileSetResetPostion);
        }

        #endregion

        #region ControlRow

        /// <summary>
        /// Works on the selected row, not on the sender; with no selection or a non-robot item it
        /// does nothing. RunStop may turn IsRun off for a duplicate, and the log entry reports
        /// success or failure from the IsRun value left afterwards.
        /// </summary>
        private void ChbxOnOff_OnClick(object sender, RoutedEventArgs e)
        {
            BaseRobotModel brm;

            if (DtgdRobot != null && DtgdRobot.SelectedIndex >= 0)
            {
                brm = DtgdRobot.SelectedItem as BaseRobotModel;
            }
            else
            {
                return;
            }

            if (brm == null)
            {
                return;
            }

            if (RunStop(brm) == false)
            {
                new DialogMessage(ConstantLabels.SecuritySystemS.FAILT_START_MODUL + ModulEldaTro.Config.CfgModulEldaTro.NameSumMenuSetResetPostion,
                    ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT);
            }

            if (brm.IsRun == true)
            {
                _logicModuls.SetLogRobotOnandOff(ModulEldaTro.Config.CfgModulEldaTro.NameSumMenuSetResetPostion + " -> " +
                    ConstantLabels.SecuritySystemS.SUCCES_ADD, brm, false);                
            }
            else
            {
                _logicModuls.SetLogRobotOnandOff(ModulEldaTro.Config.CfgModulEldaTro.NameSumMenuSetResetPostion + " -> " +
                    ConstantLabels.SecuritySystemS.FAILT_ADD, brm, false);
            }
        }

        /// <summary>
        /// Applies the sender's checked state to the Check flag of every row. Each row first goes
        /// through RunStop, so a row that duplicates a running robot is stopped and keeps its old
        /// Check value. An indeterminate (null) state changes no rows.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox;
            bool? isChekedProperties;
            for (int i = 0; i < TableItems.Count; i++)
            {
                checkbox = sender as CheckBox;
                if (checkbox != null && RunStop(TableItems[i]))
                {
                    isChekedProperties = checkbox.IsChecked;
                    if (isChekedProperties != null)
                    {
                        TableItems[i].Check = checkbox.IsChecked.Value;
                    }
                }
            }
        }

        /// <summary>
        /// For each checked robot, a start entry is logged when it was not already running. RunStop
        /// then decides: the robot runs only if no other running robot shares its account, client
        /// code and instrument; otherwise a dialog reports the refusal.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in TableItems)
            {
                if (item.Check == true)
                {
                    if (!item.IsRun)
                    {
                        _logicModuls.SetLogRobotOnandOff(
                            "Стретагия Сброс и установка позиции (ручной запуск)" + "-> " + ConstantLabels.SecuritySystemS.SUCCES_START_MODUL, item, false);
                    }

                    if (RunStop(item))
                    {
                        item.IsRun = true;
                    }
                    else
                    {
                        new DialogMessage(ConstantLabels.SecuritySystemS.FAILT_START_MODUL + ModulEldaTro.Config.CfgModulEldaTro.NameSumMenuSetResetPostion,
                            ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT);
                    }
                }
            }
        }

        /// <summary>
        /// The manual-stop log entry is written only for robots that were running and not marked
        /// IsAutomatStop, but IsRun is cleared for every checked robot.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in TableItems)
            {
                if (item.Check == true)
                {
                    if (item.IsRun && !item.IsAutomatStop)
                    {
                        _logicModuls.SetLogRobotOnandOff(
                            "Стретагия Сброс и установка позиции (ручной останов)" + "-> " + ConstantLabels.SecuritySystemS.SUCCES_STOP_MODUL, item, false);
                    }
                    item.IsRun = false;
                }
            }
        }

        /// <summary>
        /// Обработчик галочек
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the edit dialog on the selected robot, which edits it in place. Convert.ToBoolean
        /// turns a null DialogResult into false, so closing the dialog without a result skips the
        /// event rewiring, the log entry and the save.
        /// </summary>
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            BaseRobotModel brm;
            if (DtgdRobot != null && DtgdRobot.SelectedIndex >= 0)
            {
                brm = DtgdRobot.SelectedItem as BaseRobotModel;
            }
            else
            {
                return;
            }

            if (brm != null)
            {
                AddNewSetResetPostion addNewContr = new AddNewSetResetPostion(
                    brm,
                    absTerminal,
                    _robotsItem.Stratetgy,
                    new LogicSetResetPosition());
                addNewContr.ShowDialog();

                if (Convert.ToBoolean(addNewContr.DialogResult)) 
                {
                    // the dialog may have given the robot its reserve logic: the robot trades through it
                    _logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, (ModulScriptModel)brm.ScriptRobot);
                    _logicModuls.SetLogRobotOnandOff(ConstantLabels.SecuritySystemS.RECORD_OK, brm, false);
                    Save();
                }
            }
        }

        #endregion

        #region MainTableMenu

        /// <summary>
        /// Adds a clone of the selected robot as a new row. The clone is stopped, with no trades,
        /// zero position, a new GuidRobotItem and a fresh BaseEventScript, so its identity and
        /// trade state start over. It is then subscribed to the common log, wired to a new
        /// LogicSetResetPosition, and the list is saved.
        /// </summary>
        private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
        {
            BaseRobotModel brm;

            if (DtgdRobot.SelectedIndex >= 0)
            {
                brm = DtgdRobot.SelectedItem as BaseRobotModel;

                brm = ConfigTermins.DeepClone(brm) as BaseRobotModel;
                if (brm != null)
                {
                    brm.IsRun = false;

                    brm.TradeList.Clear();
                    brm.CurPosition = 0.0;
                    brm.GuidRobotItem = Guid.NewGuid();
                    brm.EventBaseScript = new BaseEventScript();

                    brm.OnAddCommonLog += SetCommonLogToForm;

                    TableItems.Add(brm);

                    _logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy,
                        new LogicSetResetPosition());

                    Save();
                }
            }
        }

        /// <summary>
        /// After confirmation, removes the selected robot from both the module's robot list and the
        /// table.
        /// </summary>
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            BaseRobotModel brm;
            if (DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            if (new DialogOkCancel(ConstantLabels.SecuritySystemS.DELETE_ROW, ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            brm = DtgdRobot.SelectedItem as BaseRobotModel;

            _logicModuls.BaseRobotModelList.Remove(brm);
            TableItems.Remove(brm);
        }

        /// <summary>
        /// The blank robot is wired to a new logic object before the dialog opens, and the dialog
        /// receives another, separate LogicSetResetPosition instance held in logic.
        /// </summary>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            var newBrm = new BaseRobotModel();
            var logic = new LogicSetResetPosition();

            _logicModuls.AddEvenForModuls(newBrm, _robotsItem.Stratetgy,
                        new LogicSetResetPosition());

            var addNewContr = new AddNewSetResetPostion(newBrm,
                    absTerminal,
                    _robotsItem.Stratetgy,
                    logic);
            addNewContr.ShowDialog();

            // The dialog result is not read here; a robot that still has no ClientCode after the
            // dialog closes is treated as abandoned and is not added.
            if (newBrm.ClientCode == null)
            {
                return;
            }

            // the dialog gave the robot its logic: the robot trades through it
            _logicModuls.AddEvenForModuls(newBrm, _robotsItem.Stratetgy, (ModulScriptModel)newBrm.ScriptRobot);
            TableItems.Add(newBrm);

            // подписка на общий лог
            newBrm.OnAddCommonLog += SetCommonLogToForm;

            DtgdRobot.ItemsSource = TableItems;
            Save();
        }

        /// <summary>
        /// Deletes all checked rows after two gates: at least one row must be checked, and the user
        /// must confirm. Any exception, including one from Save, is swallowed by the empty catch.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Collects the one-based numbers of checked rows. For example, checked indexes 0
                // and 2 of three rows give "1, 3". The text only decides whether anything is
                // checked.
                for (int i = 0; i < TableItems.Count; i++)
                {
                    if (TableItems[i].Check == true)
                    {
                        sb.Append(i + 1);

                        if (i < TableItems.Count - 1)
                        {
                            sb.Append(", ");
                        }
                    }
                }

                if (sb.Length == 0)
                {
                    new DialogMessage(ConstantLabels.SecuritySystemS.SELECT_ROW_DELETE,
                        ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT);
                    return;
                }

                if (new DialogOkCancel(ConstantLabels.SecuritySystemS.DELETE_CHECKED_ROW, ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                    MessageBoxResult.OK) return;

                //удаление роботов
                for (int i = 0; i < TableItems.Count; i++)
                {
                    // After RemoveAt, the next robot slides into index i, so i is stepped back to
                    // test that index again. Example: rows 0 and 1 are checked; row 0 is removed,
                    // i goes to -1 and then to 0, where the former row 1 now sits, and it is
                    // removed too.
                    if (TableItems[i].Check == true)
                    {
                        _logicModuls.BaseRobotModelList.Remove(TableItems[i]);
                        TableItems.RemoveAt(i);
                        i--;
                    }
                }

                Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies every checked robot after the same checked-row and confirmation gates as
        /// btnDelete_Click. Save runs after the copy block whether or not the copy was confirmed,
        /// and exceptions are swallowed.
        /// </summary>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var sb = new StringBuilder();
                for (int i = 0; i < TableItems.Count; i++)
                {
                    if (TableItems[i].Check == true)
                    {
                        sb.Append(i + 1);
                        if (i < TableItems.Count - 1)
                        {
                            sb.Append(", ");
                        }
                    }
                }

                if (sb.Length == 0)
                {
                    new DialogMessage(ConstantLabels.SecuritySystemS.SELECT_COPY,
                        ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT);
                    return;
                }
                // Clones are appended to the same list being iterated; they are unchecked, so
                // each checked robot is copied once.
                if (new DialogOkCancel(ConstantLabels.SecuritySystemS.COPY_CHECKED_ROW, ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result ==
                    MessageBoxResult.OK)
                {
                    for (int i = 0; i < TableItems.Count; i++)
                    {
                        if (TableItems[i].Check == true)
                        {
                            // If the clone is null or not a BaseRobotModel, the cast or the next
                            // lines throw, and the catch ends the copy without reaching Save.
                            var brm = (BaseRobotModel)ConfigTermins.DeepClone(TableItems[i]);

                            brm.IsRun = false;
                            brm.Check = false;
                            brm.CurPosition = 0.0;
                            brm.GuidRobotItem = Guid.NewGuid();
                            brm.EventBaseScript = new BaseEventScript();

                            brm.TradeList.Clear();

                            brm.OnAddCommonLog += SetCommonLogToForm;

                            TableItems.Add(brm);

                            _logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy,
                                new LogicSetResetPosition());
                        }
                    }
                }
                Save();
            }
            catch
            { }
        }

        /// <summary>
        /// Same edit flow as MnitEditRobot_OnClick, but the robot is taken from the grid that
        /// raised the event.
        /// </summary>
        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdRobot != null && DtgdRobot.SelectedIndex >= 0)
            {
                BaseRobotModel brm = (sender as DataGrid).SelectedItem as BaseRobotModel;
                if (brm != null)
                {
                    AddNewSetResetPostion addNewContr = new AddNewSetResetPostion(
                        brm,
                        absTerminal,
                        _robotsItem.Stratetgy,
                        new LogicSetResetPosition());
                    addNewContr.ShowDialog();
                    if (Convert.ToBoolean(addNewContr.DialogResult))
                    {
                        _logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, (ModulScriptModel)brm.ScriptRobot);
                        _logicModuls.SetLogRobotOnandOff(ConstantLabels.SecuritySystemS.RECORD_OK, brm, false);
                        Save();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the statistics of every row through its own terminal's CommonLogic. A running
        /// robot carries IsClearData = true during its reset and has it cleared afterwards; a
        /// stopped robot is reset without the flag. No robot is started or stopped.
        /// </summary>
        private void btnClearData_Click(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Очистить данные по всем роботам?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            for (int i = 0; i < TableItems.Count; i++)
            {
                var terminal = absTerminal.GetTerminal(TableItems[i]);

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
        /// Stops each running robot before its statistics are reset and leaves it stopped; stopped
        /// robots are only reset.
        /// </summary>
        private void MnitClearDataAndStopAll_OnClick(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Очистить данные и остановить все роботы?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            for (int i = 0; i < TableItems.Count; i++)
            {
                var terminal = absTerminal.GetTerminal(TableItems[i]);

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

        private void MnitClearDealsAll_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs KillOrdersClosePos for each checked row; that method asks again for every robot
        /// that is not running.
        /// </summary>
        private void MnitClosePosAll_OnClick(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Снять заявки и закрыть позиции по отмеченным роботам?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            for (int i = 0; i < TableItems.Count; i++)
            {
                if (TableItems[i].Check)
                {
                    KillOrdersClosePos(TableItems[i], "Снятие заявок и закрытие позиции");
                }
            }
        }

        /// <summary>
        /// Same as MnitClosePosAll_OnClick, except that each checked robot gets IsStoprobot set
        /// before its orders and position are handled.
        /// </summary>
        private void MnitCloseAndStopAll_OnClick(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Снять заявки и закрыть позиции по отмеченным роботам?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            for (int i = 0; i < TableItems.Count; i++)
            {
                if (TableItems[i].Check)
                {
                    TableItems[i].IsStoprobot = true;
                    KillOrdersClosePos(TableItems[i], "Снятие заявок, закрытие позиции и остановка робота");
                }
            }
        }

        /// <summary>
        /// A running robot has IsRun dropped to false for the reset and set back to true, so it
        /// keeps running. IsClearData stays true across the whole reset, and the log entry is
        /// written before the reset starts.
        /// </summary>
        private void MnitClearData_OnClick(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Очистить данные выбранного робота?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;
            if (brm == null)
            {
                return;
            }

            brm.IsClearData = true;
            _logicModuls.SetLogRobotOnandOff("Очистка данных", brm, false);

            var terminal = absTerminal.GetTerminal(brm);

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
        /// Unlike MnitClearData_OnClick, the robot is left stopped after its statistics are reset.
        /// </summary>
        private void MnitClearDataAndStop_OnClick(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Очистить данные и остановить выбранного робота?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;
            if (brm == null)
            {
                return;
            }

            var terminal = absTerminal.GetTerminal(brm);
            brm.IsClearData = true;
            _logicModuls.SetLogRobotOnandOff("Очистка данных и остановка робота", brm, false);
            brm.IsRun = false;
            terminal.CommonLogic.SetStatisticAfterClearData(brm);
            brm.IsClearData = false;
        }

        private void MnitClearDeals_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void MnitClosePos_OnClick(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Снять заявки и закрыть позицию выбранного робота?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;
            if (brm == null)
            {
                return;
            }

            KillOrdersClosePos(brm, "Снятие заявок и закрытие позиции");
        }

        /// <summary>
        /// IsStoprobot is set before KillOrdersClosePos, so it stays set even if that method's
        /// second confirmation is declined.
        /// </summary>
        private void MnitCloseAndStop_OnClick(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Снять заявки и закрыть позицию выбранного робота?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                MessageBoxResult.OK) return;

            BaseRobotModel brm = DtgdRobot.SelectedItem as BaseRobotModel;
            if (brm == null)
            {
                return;
            }

            brm.IsStoprobot = true;
            KillOrdersClosePos(brm, "Снятие заявок, закрытие позиции и остановка робота");
        }

        /// <summary>
        /// Снятие заявок и закрытие позиции робота
        /// </summary>
        private void KillOrdersClosePos(BaseRobotModel item, string mes)
        {
            // The log entry is written first, so it remains even when the confirmation for a
            // stopped robot is declined.
            _logicModuls.SetLogRobotOnandOff(mes, item, false);

            // For a running robot, IsRun is dropped to false while IsDelTradeOpenFromTradeList and
            // the three flags of every open trade are set, and is then restored to true.
            if (item.IsRun)
            {
                item.IsDelTradeOpenFromTradeList = true;
                item.IsRun = false;

                for (int i = 0; i < item.TradeList.Count; i++)
                {
                    TradesOpen trade = item.TradeList[i];
                    trade.IsKillOrdersTradeOpen = true;
                    trade.IsClosePosTradeOpen = true;
                    trade.IsDelTradeOpen = true;
                }

                item.IsRun = true;
            }
            else
            {
                // A stopped robot needs a second confirmation. On OK, the same flags are set and
                // IsRun is set to true, so both branches leave the robot running.
                if (new DialogOkCancel("Робот не запущен. Продолжить?", ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT).Result !=
                    MessageBoxResult.OK) return;

                item.IsDelTradeOpenFromTradeList = true;

                for (int i = 0; i < item.TradeList.Count; i++)
                {
                    TradesOpen trade = item.TradeList[i];
                    trade.IsKillOrdersTradeOpen = true;
                    trade.IsClosePosTradeOpen = true;
                    trade.IsDelTradeOpen = true;
                }

                item.IsRun = true;
            }
        }

        private void MniCopyRobots_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region DataGrid PositionCorrection

        /// <summary>
        /// Any selection change, including one to no row, rebuilds the tabs through UpdateInfo; a
        /// null selection gives empty tabs.
        /// </summary>
        private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BaseRobotModel brm;

            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                brm = dataGrid.SelectedItem as BaseRobotModel;
            }
            else
            {
                return;
            }

            UpdateInfo(brm);
        }

        /// <summary>
        /// Moves the personal-log, deal and order subscriptions from the previously selected robot
        /// to the new one, so only one robot feeds the tabs. The tabs are first rebuilt from the
        /// robot's current lists, and new events then add to them. With a null robot the tabs are
        /// emptied, and the earlier subscriptions and _lastSelectedRobot stay as they were.
        /// </summary>
        private void UpdateInfo(BaseRobotModel baseRobotModel)
        {
            //устанавливаем DataSource для ТАБов
            NewDataSourceForTabItem(baseRobotModel);

            if (baseRobotModel != null)
            {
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
        }

        #endregion

        #region Обновление данных

        // Устанавливаем данные заявок
        private void SetOrdersToForm(List<TradesOpen> order)
        {
            // CheckAccess runs the update directly when already on the dispatcher's thread;
            // otherwise BeginInvoke queues it and returns without waiting. The deal and log
            // handlers below follow the same pattern.
            if (_dispatcher.CheckAccess())
                AddOrders(order);
            else
            {
                _dispatcher.BeginInvoke(new Action(() => AddOrders(order)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
        }

        /// <summary>
        /// Treats the list received as the full order set: the table is cleared and refilled in the
        /// list's order.
        /// </summary>
        private void AddOrders(List<TradesOpen> order)
        {
            Orders.Clear();
            for (int j = 0; j < order.Count; j++)
            {
                Orders.Add(order[j]);
            }
        }

        // Обновляем данные сделок
        private void SetDealsToForm(IStatisticDeal deal)
        {
            if (_dispatcher.CheckAccess())
                AddDeals(deal);
            else
            {
                _dispatcher.BeginInvoke(new Action(() => AddDeals(deal)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
        }

        /// <summary>
        /// A deal already in the tab, as judged by Contains, is not added a second time.
        /// </summary>
        private void AddDeals(IStatisticDeal deal)
        {
            if (!Deals.Contains(deal))
            {
                Deals.Add(deal);
            }
        }

        // Устанавливаем данные логов
        private void SetPersonalLogToForm(PersonalLog log)
        {
            if (_dispatcher.CheckAccess())
                AddPersonalLog(log);
            else
            {
                _dispatcher.BeginInvoke(new Action(() => AddPersonalLog(log)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
        }

        /// <summary>
        /// Inserted at index 0 so the newest entry is shown first.
        /// </summary>
        private void AddPersonalLog(PersonalLog log)
        {
            PersonalLogs.Insert(0, log);
        }

        // Устанавливаем данные логов
        private void SetCommonLogToForm(PersonalLog log)
        {
            if (_dispatcher.CheckAccess())
                AddCommonLog(log);
            else
            {
                _dispatcher.BeginInvoke(new Action(() => AddCommonLog(log)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
        }

        /// <summary>
        /// The counter shows the size of the strategy's CommonLogs, not the size of the form's
        /// collection.
        /// </summary>
        private void AddCommonLog(PersonalLog log)
        {
            CommonLogs.Insert(0, log);
            TxblCountCommonLogs.Text = _robotsItem.Stratetgy.CommonLogs.Count.ToString();
        }

        /// <summary>
        /// Обновление информации по сделкам/таблице заявок/логу
        /// </summary>
        /// <param name="brm">Робот</param>
        private void NewDataSourceForTabItem(BaseRobotModel brm)
        {
            // Each collection is replaced by a new instance, which raises PropertyChangedInfo,
            // then refilled from the robot and handed to its tab control with SetParam. The
            // robot's CountPersonalLogs, CountTradeList and CountDeals are set to the sizes just
            // loaded. Any exception is reported through absTerminal.Raise_OnSomething with the
            // ERROR_ADD_ROBOT prefix.
            try
            {
                BaseRobotModel rM = brm;

                // Очищаем лог
                PersonalLogs = new ObservableCollection<PersonalLog>();

                // Заполняем лог            
                if (rM != null)
                {
                    for (int j = 0; j < rM.PersonalLogs.Count; j++)
                    {
                        PersonalLogs.Add(rM.PersonalLogs[j]);
                    }
                }
                UcInfoPersonalLogs.SetParam(PersonalLogs);

                if (rM != null)
                {
                    rM.CountPersonalLogs = rM.PersonalLogs.Count;
                }

                // Очищаем Таблицу завок
                Orders = new ObservableCollection<TradesOpen>();

                // Заполняем Таблицу заявок            
                if (rM != null)
                {
                    for (int j = 0; j < rM.TradeList.Count; j++)
                    {
                        Orders.Add(rM.TradeList[j]);
                    }
                }
                UcInfoOrders.SetParam(Orders, _robotsItem.Stratetgy);

                if (rM != null)
                {
                    rM.CountTradeList = rM.TradeList.Count;
                }

                // Очищаем сделки
                Deals = new ObservableCollection<IStatisticDeal>();

                // Заполняем сделки
                if (rM != null)
                {
                    for (int i = 0; i < rM.StatisticRobot.TradeDealsList.Count; i++)
                    {
                        Deals.Add(rM.StatisticRobot.TradeDealsList[i]);
                    }
                }

                UcInfoDeals.SetParam(Deals);

                if (rM != null)
                {
                    rM.CountDeals = rM.StatisticRobot.TradeDealsList.Count;
                }
            }
            catch (Exception ex)
            {
                absTerminal.Raise_OnSomething(ConstantLabels.SecuritySystemS.ERROR_ADD_ROBOT + ex.Message);
            }
        }

        #endregion

        #region ColumnMenu
        private void MnitCancelSort_OnClick(object sender, RoutedEventArgs e)
        {
            DtgdRobot.ItemsSource = null;
            DtgdRobot.ItemsSource = TableItems;
        }

        /// <summary>
        /// Shows every column whose header text equals the checkbox label, then stores the layout.
        /// Headers are compared as text, whether they are TextBlocks or plain objects.
        /// </summary>
        private void ChbxColumnVisible_Checked(object sender, RoutedEventArgs e)
        {
            string colName = "";

            var checkBox = sender as CheckBox;
            try
            {
                foreach (DataGridColumn column in DtgdRobot.Columns)
                {
                    if (column.Header is TextBlock)
                        colName = ((TextBlock)column.Header).Text.ToString();
                    else
                        colName = column.Header.ToString();

                    if (colName == checkBox.Content.ToString())
                    {
                        column.Visibility = Visibility.Visible;
                    }
                }
                SaveColumn();
            }
            catch (Exception ex)
            {
                MessageBox.Show(((ex.Message + ex.StackTrace)), ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT);
            }
        }

        /// <summary>
        /// Hides matching columns with Visibility.Hidden. SaveColumn stores any state other than
        /// Visible as IsCollapse, and the constructor later applies that entry as Collapsed.
        /// </summary>
        private void ChbxColumnVisible_Unchecked(object sender, RoutedEventArgs e)
        {
            string colName = "";

            var checkBox = sender as CheckBox;
            try
            {
                foreach (DataGridColumn column in DtgdRobot.Columns)
                {
                    if (column.Header is TextBlock)
                        colName = ((TextBlock)column.Header).Text.ToString();
                    else
                        colName = column.Header.ToString();

                    if (colName == checkBox.Content.ToString())
                    {
                        column.Visibility = Visibility.Hidden;
                    }
                }
                SaveColumn();
            }
            catch (Exception ex)
            {
                MessageBox.Show(((ex.Message + ex.StackTrace)), ConstantLabels.SecuritySystemS.NOTIFICATION_OF_EVENT);
            }
        }

        /// <summary>
        /// Stores the layout again each time a column is moved.
        /// </summary>
        private void DtgdRobot_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            SaveColumn();
        }

        /// <summary>
        /// Rebuilds ColumnDetails from the grid, with one entry per column from index 2 on that has
        /// a non-empty header. Each entry records the name, DisplayIndex, collapse state and
        /// displayed width. Example: a visible column shown third gets Number = 2 and IsCollapse =
        /// false. The method does nothing until _isLoad is true.
        /// </summary>
        private void SaveColumn()
        {
            string name = "";

            if (_isLoad == true)
            {
                _robotsItem.Stratetgy.ColumnDetails.Clear();

                for (int i = 2; i < DtgdRobot.Columns.Count; i++)
                {
                    var column = DtgdRobot.Columns[i];

                    if (column.Header != null)
                    {
                        if (column.Header is TextBlock)
                            name = ((TextBlock)column.Header).Text.ToString();
                        else
                            name = column.Header.ToString();

                        if (!String.IsNullOrEmpty(name))
                        {
                            _robotsItem.Stratetgy.ColumnDetails.Add(
                                new ColumnModel()
                                {
                                    NameColumn = name,
                                    Number = column.DisplayIndex,
                                    IsCollapse = column.Visibility != Visibility.Visible,
                                    Width = column.Width.DisplayValue
                                });
                        }
                    }
                }
            }
        }

        #endregion
    }
}
