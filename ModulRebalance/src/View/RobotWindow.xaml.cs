/*
 * Shows one rebalancing strategy's robots in a grid and lets the user add, edit, copy, delete,
 * start, stop and reset them, alongside a shared common log, the selected robot's personal log and
 * currency table, and a money-transfer table. The constructor wires every robot's common-log event
 * and its LogicRebalance script's transfer-list event to this panel. A selection change moves the
 * personal-log, pre-trade-emulation and table-update subscriptions onto the selected robot, which
 * is kept in _lastActiveRobot. Handlers that may be called off the UI thread go through the
 * injected Dispatcher before touching bound collections. Transfer lists from every robot are
 * merged by SetMonitoringTransferDetails, which moves each row through wait, withdraw, deposit,
 * success, error and cancel states and can start automatic withdrawals through the terminal's
 * crypto adapters; several actions, and application exit, end in Save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter;
using Adapter.Config;
using Adapter.Model.CryptoProxy;
using DevExpress.Xpf.Docking;
using ModulRebalance.Config;
using ModulRebalance.Logic;
using ModulRebalance.Models;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec.Data;
using DralaTec.Model;
using BelbeNor.Config;
using LanguageModulRebalance = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln;

namespace ModulRebalance.View
{
    /// <summary>
    /// Логика взаимодействия для RobotWindow.xaml
    /// </summary>
    public partial class RobotWindow : DocumentPanel
    {// Поля 

        /// <summary>
        /// Directory handed to History.SaveBaseRobotModel in Save; set only by the full
        /// constructor.
        /// </summary>
        private readonly string _path;
        /// <summary>
        /// The full constructor replaces this with robotItem.BaseRobotModelList itself, so Add and
        /// Remove here change that same list object; it is also the ItemsSource of DtgdRobot.
        /// </summary>
        internal ObservableCollection<BaseRobotModel> TableItems = new ObservableCollection<BaseRobotModel>();
        private ModulSolution.Model.RobotsItem _robotsItem = new ModulSolution.Model.RobotsItem();
        private ModulSolution.Logic.LogicModuls _logicModuls = new ModulSolution.Logic.LogicModuls();
        /// <summary>
        /// Supplies the crypto adapters used to check connections and send withdrawals, and is
        /// passed to AddNewRobot dialogs and the transfer-details control.
        /// </summary>
        private AllTerminals absTerminal;
        /// <summary>
        /// Handlers raised by robot or script events check CheckAccess on this dispatcher and
        /// otherwise queue their work with BeginInvoke at Normal priority.
        /// </summary>
        private Dispatcher _dispatcher;
        private History _history;
        /// <summary>
        /// Robot whose personal log and currency table are on screen; set on selection change and
        /// read by Update and ClearTable, which can run later through the dispatcher.
        /// </summary>
        private BaseRobotModel _lastActiveRobot;
        /// <summary>
        /// Bound to DtgdCurency; it is cleared and refilled in SetMonitoringCurrency rather than
        /// replaced, so the grid keeps the same collection instance.
        /// </summary>
        private ObservableCollection<RebalanceCurrencyModel> _listRebalnce = new ObservableCollection<RebalanceCurrencyModel>();
        /// <summary>
        /// Raised by the PersonalLogs and CommonLogs setters when a different collection instance
        /// is assigned.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChangedInfo;
        protected void RaisePropertyChangedInfo(string propertyName)
        {
            // Copying the delegate to a local makes the null check and the invocation use the same
            // delegate even if a subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChangedInfo;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private ObservableCollection<PersonalLog> _personalLogs;
        public ObservableCollection<PersonalLog> PersonalLogs
        {
            // Created lazily on first read, so the getter never returns null.
            get { return _personalLogs ?? (_personalLogs = new ObservableCollection<PersonalLog>()); }
            set
            {
                // Only a different instance raises the event; NewDataSourceForTabItem assigns a
                // fresh collection on every call, so each of those calls raises it.
                if (_personalLogs != value)
                {
                    _personalLogs = value;
                    RaisePropertyChangedInfo("PersonalLogs");
                }
            }
        }

        private ObservableCollection<PersonalLog> _commonLogs;
        /// <summary>
        /// Log shared by all robots of the strategy; AddCommonLog inserts at index 0, so newer
        /// entries come first, and the constructor seeds it from the strategy's stored CommonLogs.
        /// </summary>
        public ObservableCollection<PersonalLog> CommonLogs
        {
            get { return _commonLogs ?? (_commonLogs = new ObservableCollection<PersonalLog>()); }
            set
            {
                if (_commonLogs != value)
                {
                    _commonLogs = value;
                    RaisePropertyChangedInfo("CommonLogs");
                }
            }
        }

        /// <summary>
        /// Transfer rows shown by UcRebalanceTransferDetails; SetMonitoringTransferDetails merges
        /// into this one collection instead of replacing it, so each row keeps its status between
        /// updates.
        /// </summary>
        private ObservableCollection<RebalanceTransferDetailModel> _listRebalnceTransferDetails = new ObservableCollection<RebalanceTransferDetailModel>();

        /// <summary>
        /// Performs no setup at all: InitializeComponent is not called and the terminal,
        /// dispatcher, history and path stay unset; the constructor below builds the working panel.
        /// </summary>
        public RobotWindow()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="robotItem"></param>
        /// <param name="term"></param>
        /// <param name="path"></param>
        /// <param name="logicModul"></param>
        /// <param name="dispatcher"></param>
        public RobotWindow(ModulSolution.Model.RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul, Dispatcher dispatcher,History history)
        {
            // Must come first so DtgdRobot, DtgdCurency and UcRebalanceTransferDetails exist
            // before they are given sources below.
            InitializeComponent();

            _history = history;
            _dispatcher = dispatcher;
            _logicModuls = logicModul;
            _robotsItem = robotItem;
            TableItems = robotItem.BaseRobotModelList;
            absTerminal = term;
            // The strategy name is both the panel caption and part of the file name used by Save.
            Caption = robotItem.Stratetgy.NameStratetgy;

            _path = path;
            DtgdRobot.ItemsSource = TableItems;

            // Save runs on application exit; this subscription is not removed anywhere in this
            // class.
            Application.Current.Exit += CloseAppliaction;

            DataContext = _robotsItem.Stratetgy;

            foreach (BaseRobotModel item in TableItems)
            {
                // Removing before adding keeps this panel's SetCommonLogToForm attached at most
                // once per robot.
                item.OnAddCommonLog -= SetCommonLogToForm;
                item.OnAddCommonLog += SetCommonLogToForm;
            }

            // CommonLogs is still empty for a new panel, so this copies the strategy's stored
            // common logs in their stored order when there are any.
            if (CommonLogs.Count == 0 && robotItem.Stratetgy.CommonLogs != null)
            {
                foreach (var listCommonLog in robotItem.Stratetgy.CommonLogs)
                {
                    CommonLogs.Add(listCommonLog);
                }
            }

            // Preselects the first robot when the grid has rows and nothing is selected yet.
            if (DtgdRobot.SelectedItems.Count == 0 && DtgdRobot.Items.Count > 0)
            {
                DtgdRobot.SelectedIndex = 0;
            }

            foreach (BaseRobotModel item in robotItem.BaseRobotModelList)
            {
                // Each robot's ScriptRobot is cast with as; a script that is not LogicRebalance
                // gives null and the next line throws.
                var instance = item.ScriptRobot as LogicRebalance;
                // Every robot's script feeds UpdateTransferDetails, so the transfer table merges
                // transfers from all robots of the strategy, not just the selected one.
                instance.OnUpdateListTransfer += UpdateTransferDetails;
            }

            DtgdCurency.ItemsSource = _listRebalnce;

            // The control receives the same collection that SetMonitoringTransferDetails later
            // mutates.
            UcRebalanceTransferDetails.SetParam(absTerminal,_listRebalnceTransferDetails);
        }
        /// <summary>
        /// Загрузка
        /// </summary>
        public void Load()
        {
        }
        /// <summary>
        /// Saves on every application exit, whatever the exit code.
        /// </summary>
        private void CloseAppliaction(object sender, ExitEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Сохранение
        /// </summary>
        public void Save()
        {
            // LogicModuls removes virtual deals first; the robot list of the item it returns is
            // what gets written.
            var tableItemsToSave = _logicModuls.RemoveVirtualDealsFromTradeListBeforeSave(_robotsItem);
            // File name is "NameModulsRebalance-" + strategy name + ".mhs" under _path, e.g.
            // strategy "Alpha" gives NameModulsRebalance-Alpha.mhs; a renamed strategy writes to a
            // different file.
            _history.SaveBaseRobotModel(tableItemsToSave.BaseRobotModelList, _path, "NameModulsRebalance-" + _robotsItem.Stratetgy.NameStratetgy + ".mhs");
        }
        /// <summary>
        /// Вкл выкл роботов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChbxOnOff_OnClick(object sender, RoutedEventArgs e)
        {
            // Acts only when a row is selected; the list is saved first, then a log message is
            // chosen by the robot's IsRun value at the moment this handler runs.
            if (DtgdRobot.SelectedIndex >= 0)
            {
                Save();
                var brm = DtgdRobot.SelectedItem as BaseRobotModel;
                if (brm != null)
                {
                    if (brm.IsRun)
                    {
                        _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(2050), brm, false);
                    }
                    else
                    {
                        _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(2102), brm, false);
                    }
                }
            }
        }

        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            // The new model is wired to a fresh LogicRebalance through AddEvenForModuls before the
            // dialog opens, so the dialog edits a robot that already has a script.
            var br = new BaseRobotModel();
            var oi = new LogicRebalance();
            _logicModuls.AddEvenForModuls(br, _robotsItem.Stratetgy, new LogicRebalance());

            new AddNewRobot(br, absTerminal, _robotsItem.Stratetgy, oi).ShowDialog();

            // A ClientCode still null after the dialog closes is treated as a cancelled add:
            // nothing is added or saved.
            if (br.ClientCode == null)
            {
                return;
            }

            // TableItems is the strategy's BaseRobotModelList, so the robot joins that list
            // directly.
            TableItems.Add(br);

            br.OnAddCommonLog += SetCommonLogToForm;

            // ScriptRobot is read back after AddEvenForModuls assigned it; a non-LogicRebalance
            // script would make the next line throw.
            var instance = br.ScriptRobot as LogicRebalance;
            instance.OnUpdateListTransfer += UpdateTransferDetails;

            DtgdRobot.ItemsSource = TableItems;
            Save();
        }

        /// <summary>
        /// Copies the clicked checkbox's state to every robot's Check; an indeterminate (null)
        /// IsChecked leaves all flags unchanged.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            int ind = 0;
            var con = sender as CheckBox;
            while (ind < TableItems.Count)
            {
                if (con != null)
                {
                    var a = con.IsChecked;
                    if (a.HasValue)
                    {
                        TableItems[ind].Check = a.Value;
                    }
                }

                ind++;
            }
        }
        /// <summary>
        /// Кнопка старт
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // Only checked robots are started; the start is logged just for those not already
            // running, and IsRun is then set true for every checked robot.
            foreach (var item in TableItems)
            {
                if (!item.Check)
                {
                    continue;
                }

                if (!item.IsRun)
                {
                    _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(2160), item, false);
                }

                item.IsRun = true;
            }
        }

        /// <summary>
        /// Кнопка стоп
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in TableItems)
            {
                if (!item.Check)
                {
                    continue;
                }

                // A stop is logged only for a running robot not flagged IsAutomatStop, but IsRun
                // becomes false for every checked robot.
                if (item.IsRun && !item.IsAutomatStop)
                {
                    _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(2220), item, false);
                }

                item.IsRun = false;
            }
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Кнопка удалить
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in the body is caught and discarded, so the handler ends without a
            // message.
            try
            {
                // Collects 1-based row numbers of checked robots with a separator after each one
                // but the last row; e.g. rows 0 and 2 of 3 checked give "1", separator, "3". Only
                // its length is used below: empty means nothing is checked.
                StringBuilder ids = new StringBuilder();
                int i = 0;
                //заполняем строку номерами выделенных записей
                while (i < TableItems.Count)
                {
                    if (TableItems[i].Check)
                    {
                        ids.Append(i + 1);
                        if (i < TableItems.Count - 1)
                        {
                            ids.Append(LanguageModulRebalance.iAGT7PZUW(2286));
                        }
                    }
                    i++;
                }

                if (ids.Length > 0)
                {
                    // Deletion proceeds only when the confirmation dialog returns OK.
                    if (new ClassControlsAndStyle.Dialogs.DialogOkCancel(LanguageModulRebalance.iAGT7PZUW(2294), LanguageModulRebalance.iAGT7PZUW(1294)).Result
                        == MessageBoxResult.OK)
                    {
                        for (int j = 0; j < TableItems.Count; j++)
                        {
                            if (TableItems[j].Check)
                            {
                                // The transfer handler is detached first so the removed robot's
                                // script no longer feeds this panel's transfer table.
                                var logic = TableItems[j].ScriptRobot as LogicRebalance;
                                logic.OnUpdateListTransfer -= UpdateTransferDetails;
                                // The robot is removed from LogicModuls' list as well as from
                                // TableItems.
                                _logicModuls.BaseRobotModelList.Remove(TableItems[j]);
                                TableItems.RemoveAt(j);
                                // Stepping back after RemoveAt re-checks the row that shifted into
                                // slot j; e.g. rows 1 and 2 checked: row 1 goes, the old row 2
                                // moves to index 1, j drops to 0 and the loop visits index 1
                                // again.
                                j--;
                            }
                        }

                        // Saved only after a confirmed deletion.
                        Save();
                    }
                }
                else
                {
                    // Shown when no robot is checked.
                    new ClassControlsAndStyle.Dialogs.DialogMessage(LanguageModulRebalance.iAGT7PZUW(2418), LanguageModulRebalance.iAGT7PZUW(1294));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Полностью  копирует  робота
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            // As in delete, any exception in the body is caught and discarded.
            try
            {
                StringBuilder ids = new StringBuilder();
                int i = 0;
                while (i < TableItems.Count)
                {
                    if (TableItems[i].Check)
                    {
                        ids.Append(i+1);
                        if (i < TableItems.Count - 1)
                            ids.Append(LanguageModulRebalance.iAGT7PZUW(2286));
                    }
                    i++;
                }

                if (ids.Length > 0)
                {
                    if (new ClassControlsAndStyle.Dialogs.DialogOkCancel(LanguageModulRebalance.iAGT7PZUW(2492), LanguageModulRebalance.iAGT7PZUW(1294)).Result
                        == MessageBoxResult.OK)
                    {
                        // The row count is fixed before the loop, so copies appended at the end
                        // are not visited and copied again.
                        for (int j = 0, count = TableItems.Count; j < count; j++)
                        {
                            if (TableItems[j].Check)
                            {
                                BaseRobotModel copyModel;
                                // DeepClone copies the whole model; the lines below give the copy
                                // a new event script, a stopped and unchecked state and a new Guid
                                // so it is a separate robot.
                                copyModel = (BaseRobotModel)ConfigTermins.DeepClone(TableItems[j]);

                                copyModel.EventBaseScript = new BaseEventScript();
                                copyModel.IsRun = false;
                                copyModel.Check = false;
                                copyModel.GuidRobotItem = Guid.NewGuid();
                                // The copy's common log is attached to this panel before it is
                                // added to the grid.
                                copyModel.OnAddCommonLog += SetCommonLogToForm;

                                //скопированный робот начинает с нулевой позиции и без сделок
                                copyModel.CurPosition = 0;
                                copyModel.TradeList.Clear();
                                TableItems.Add(copyModel);
                                // AddEvenForModuls gives the copy its own fresh LogicRebalance
                                // script, which the next lines then subscribe to.
                                _logicModuls.AddEvenForModuls(copyModel, _robotsItem.Stratetgy, new LogicRebalance());

                                var brr = copyModel.ScriptRobot as LogicRebalance;
                                brr.OnUpdateListTransfer += UpdateTransferDetails;
                            }
                        }
                    }

                    // Runs whenever some robot is checked, whether or not the dialog was
                    // confirmed.
                    Save();
                }
                else
                {
                    new ClassControlsAndStyle.Dialogs.DialogMessage(LanguageModulRebalance.iAGT7PZUW(2624), LanguageModulRebalance.iAGT7PZUW(1294));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the edit dialog for the selected robot with a new LogicRebalance instance as its
        /// script argument.
        /// </summary>
        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdRobot.SelectedIndex >= 0)
            {
                var brm = ((DataGrid)sender).SelectedItem as BaseRobotModel;

                if (brm == null)
                {
                    return;
                }

                var oi = new LogicRebalance();
                var addwin = new AddNewRobot(brm, absTerminal, _robotsItem.Stratetgy, oi);
                addwin.ShowDialog();

                // Convert.ToBoolean turns a null or false DialogResult into false, so only an
                // explicit true logs the change and saves.
                if (Convert.ToBoolean(addwin.DialogResult))
                {
                    _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(2704), brm, false);
                    Save();
                }
            }
        }

        private void MniCopyRobots_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Detaches this panel's personal-log, pre-trade-emulation and table-update handlers from
        /// every robot, then attaches them to the selected robot alone, so at most one robot drives
        /// those views.
        /// </summary>
        private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            for (int i = 0; i < DtgdRobot.Items.Count; i++)
            {
                var item = DtgdRobot.Items[i] as BaseRobotModel;

                if (item == null)
                {
                    continue;
                }

                item.OnAddPersonalLog -= SetPersonalLogToForm;

                item.OnUpdateTableInfoAftePreTradeEmulation -= ClearTable;

                // A script that is not LogicRebalance gives null here and the next line throws.
                var instance = item.ScriptRobot as LogicRebalance;

                instance.OnUpdateTable -= Update;
            }

            var listGrid = sender as DataGrid;

            // When nothing is selected, the handlers stay detached, the tables keep their old
            // content and _lastActiveRobot keeps the previous robot.
            if (listGrid != null && listGrid.SelectedItem is BaseRobotModel)
            {
                var brm = listGrid.SelectedItem as BaseRobotModel;

                SetTableCurrency(brm);
                // The selected robot's current transfer list is merged into the shared transfer
                // table right away instead of waiting for its next event.
                SetTableTransferDetails((brm.ScriptRobot as LogicRebalance).ListTransfer);

                _lastActiveRobot = brm;
                NewDataSourceForTabItem(_lastActiveRobot);

                _lastActiveRobot.OnAddPersonalLog += SetPersonalLogToForm;

                _lastActiveRobot.OnUpdateTableInfoAftePreTradeEmulation +=
                    ClearTable;

                var activeInstance = (_lastActiveRobot.ScriptRobot as LogicRebalance);

                activeInstance.OnUpdateTable += Update;
            }
        }

        /// <summary>
        /// Called through the selected script's OnUpdateTable; refills the currency table for
        /// _lastActiveRobot.
        /// </summary>
        private void Update()
        {
            SetTableCurrency(_lastActiveRobot);
        }

        /// <summary>
        /// Called through OnUpdateTableInfoAftePreTradeEmulation; reloads the personal-log view of
        /// the selected robot.
        /// </summary>
        private void ClearTable()
        {
            if (_lastActiveRobot == null)
            {
                return;
            }

            if (_dispatcher.CheckAccess())
            {
                NewDataSourceForTabItem(_lastActiveRobot);
            }
            else
            {
                // The lambda reads _lastActiveRobot when it runs, not when queued, so a selection
                // change in between shows the newer robot.
                _dispatcher.BeginInvoke(new Action(() => NewDataSourceForTabItem(_lastActiveRobot)), DispatcherPriority.Normal);
            }
        }

        private void SetTableCurrency(BaseRobotModel brm)
        {
            if (_dispatcher.CheckAccess())
            {
                SetMonitoringCurrency(brm);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => SetMonitoringCurrency(brm)), DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Установка  таблицы
        /// </summary>
        private void SetMonitoringCurrency(BaseRobotModel brm)
        {
            // Clears then copies each ListRebalnce entry in order; a robot whose script is not
            // LogicRebalance leaves the table empty.
            _listRebalnce.Clear();
            if (brm.ScriptRobot is LogicRebalance)
            {
                for (int i = 0; i < ((LogicRebalance)brm.ScriptRobot).ListRebalnce.Count; i++)
                {
                    _listRebalnce.Add(((LogicRebalance)brm.ScriptRobot).ListRebalnce[i]);
                }
            }
        }

        /// <summary>
        /// очистка  данных таблицу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearData_Click(object sender, RoutedEventArgs e)
        {
            // Resets checked robots only after OK: trades cleared, position and trade count set to
            // zero, positions cleared, then a log entry; IsRun is left as it was.
            if (new ClassControlsAndStyle.Dialogs.DialogOkCancel(LanguageModulRebalance.iAGT7PZUW(2794), LanguageModulRebalance.iAGT7PZUW(1294)).Result
                != MessageBoxResult.OK)
            {
                return;
            }

            for (int i = 0; i < TableItems.Count; i++)
            {
                if (!TableItems[i].Check)
                {
                    continue;
                }
                TableItems[i].TradeList.Clear();
                TableItems[i].CurPosition = 0;
                TableItems[i].CountTradeList = 0;
                TableItems[i].FinInfoBaseInstruments.Positions.Clear();
                // Raises the trades-open event with the now empty list so its subscribers receive
                // the reset state.
                TableItems[i].Raise_AddTradesOpen(TableItems[i].TradeList);
                _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(2938), TableItems[i], false);
            }
        }
        /// <summary>
        /// очистка  данных таблицу и остановка (изменение чек бокса)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MnitClearDataAndStopAll_OnClick(object sender, RoutedEventArgs e)
        {
            // Same reset as btnClearData_Click, but each checked robot is also stopped after its
            // log entry.
            if (new ClassControlsAndStyle.Dialogs.DialogOkCancel(LanguageModulRebalance.iAGT7PZUW(2974), LanguageModulRebalance.iAGT7PZUW(1294)).Result
                != MessageBoxResult.OK)
            {
                return;
            }

            for (int i = 0; i < TableItems.Count; i++)
            {
                if (!TableItems[i].Check)
                {
                    continue;
                }
                TableItems[i].TradeList.Clear();
                TableItems[i].CurPosition = 0;
                TableItems[i].CountTradeList = 0;
                TableItems[i].FinInfoBaseInstruments.Positions.Clear();
                TableItems[i].Raise_AddTradesOpen(TableItems[i].TradeList);
                _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(3142), TableItems[i], false);
                TableItems[i].IsRun = false;
            }
        }

        /// <summary>
        /// Unlike the double-click edit, the dialog gets the script returned by
        /// GetScriptFromInstance for the strategy instead of a new LogicRebalance.
        /// </summary>
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRobot.SelectedIndex >= 0)
            {
                var brm = DtgdRobot.SelectedItem as BaseRobotModel;
                if (brm == null)
                {
                    return;
                }
                var oi = _logicModuls.GetScriptFromInstance(_robotsItem.Stratetgy);
                var addwin = new AddNewRobot(brm, absTerminal, _robotsItem.Stratetgy, oi);
                addwin.ShowDialog();

                if(Convert.ToBoolean(addwin.DialogResult)) 
                {
                    _logicModuls.SetLogRobotOnandOff(LanguageModulRebalance.iAGT7PZUW(2704), brm, false);
                    Save();
                }
            }
        }

        /// <summary>
        /// Copies the selected row regardless of Check and without confirmation; unlike
        /// btnCopy_Click the clone also joins LogicModuls' list and keeps its cloned Check value,
        /// then the list is saved.
        /// </summary>
        private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRobot.SelectedIndex >= 0)
            {
                var brm = (BaseRobotModel)ConfigTermins.DeepClone(DtgdRobot.SelectedItem as BaseRobotModel);
                brm.EventBaseScript = new BaseEventScript();
                brm.IsRun = false;
                brm.CurPosition = 0;
                brm.GuidRobotItem = Guid.NewGuid();

                brm.TradeList.Clear();

                brm.OnAddCommonLog += SetCommonLogToForm;

                TableItems.Add(brm);
                _logicModuls.BaseRobotModelList.Add(brm);

                _logicModuls.AddEvenForModuls(brm, _robotsItem.Stratetgy, new LogicRebalance());

                var instance = brm.ScriptRobot as LogicRebalance;
                instance.OnUpdateListTransfer += UpdateTransferDetails;

                Save();
            }
        }

        /// <summary>
        /// After confirmation the selected robot is removed from both lists; nothing is saved here,
        /// so the file changes only at the next Save.
        /// </summary>
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRobot.SelectedIndex >= 0)
            {
                if (new ClassControlsAndStyle.Dialogs.DialogOkCancel(LanguageModulRebalance.iAGT7PZUW(3204), LanguageModulRebalance.iAGT7PZUW(1294)).Result == System.Windows.MessageBoxResult.OK)
                {
                    var item = DtgdRobot.SelectedItem as BaseRobotModel;

                    _logicModuls.BaseRobotModelList.Remove(item);
                    TableItems.Remove(item);
                }
            }
        }

        /// <summary>
        /// Колект  для  логов общих и персонала
        /// </summary>
        /// <param name="log"></param>
        private void SetPersonalLogToForm(PersonalLog log)
        {
            // Attached only to the selected robot, so only its personal logs reach this view.
            if (_dispatcher.CheckAccess())
            {
                AddPersonalLog(log);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => AddPersonalLog(log)), DispatcherPriority.Normal);
            }
        }

        private void AddPersonalLog(PersonalLog log)
        {
            // Newest entry goes first.
            PersonalLogs.Insert(0, log);
        }

        /// <summary>
        /// Attached to every robot, so common logs from all robots of the strategy reach the shared
        /// view.
        /// </summary>
        private void SetCommonLogToForm(PersonalLog log)
        {
            if (_dispatcher.CheckAccess())
            {
                AddCommonLog(log);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => AddCommonLog(log)), DispatcherPriority.Normal);
            }
        }

        private void AddCommonLog(PersonalLog log)
        {
            // AddCommonLog repeats the thread check, so it inserts correctly from any thread even
            // when called directly.
            if (_dispatcher.CheckAccess())
            {
                CommonLogs.Insert(0, log);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => CommonLogs.Insert(0, log)), DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// заполняем личные логи выбранного робота
        /// </summary>
        /// <param name="brm"></param>
        private void NewDataSourceForTabItem(BaseRobotModel brm)
        {
            // Errors while building the view are reported through absTerminal.Raise_OnSomething
            // with the exception message appended.
            try
            {
                var item = brm;
                // A fresh collection is assigned through the setter, raising PropertyChangedInfo;
                // a null robot leaves it empty.
                PersonalLogs = new ObservableCollection<PersonalLog>();
                if (item != null)
                {
                    for (int i = 0; i < item.PersonalLogs.Count; i++)
                    {
                        PersonalLogs.Add(item.PersonalLogs[i]);
                    }
                }

                // The personal-log control receives the new collection, which later AddPersonalLog
                // calls insert into.
                UcInfoPersonalLogs.SetParam(PersonalLogs);
                if (item != null)
                {
                    // Brings the robot's log counter in line with the number of entries just
                    // shown.
                    brm.CountPersonalLogs = item.PersonalLogs.Count;
                }
            }
            catch (Exception ex)
            {
                absTerminal.Raise_OnSomething(LanguageModulRebalance.iAGT7PZUW(3338) + ex.Message);
            }
        }

        /// <summary>
        /// Handler for every robot script's OnUpdateListTransfer.
        /// </summary>
        private void UpdateTransferDetails(List<RebalanceTransferDetailModel> listTransfer)
        {
            SetTableTransferDetails(listTransfer);
        }

        /// <summary>
        /// Установка  таблицы для табла перемещение денег
        /// </summary>
        /// <param name="listTransfer"></param>
        private void SetTableTransferDetails(List<RebalanceTransferDetailModel> listTransfer)
        {
            if (_dispatcher.CheckAccess())
            {
                SetMonitoringTransferDetails(listTransfer);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => SetMonitoringTransferDetails(listTransfer)), DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Установка  таблицы для перемещения  денег
        /// </summary>
        private void SetMonitoringTransferDetails(List<RebalanceTransferDetailModel> listTransfer)
        {
            // Stays true only if every terminal entry with IsUse set is connected; one used but
            // disconnected entry disables automatic withdrawal for this whole pass.
            bool b = true;
            // проверка подключен  ли терминал...
            for (int i = 0; i < absTerminal.CryptoAdapters.Count; i++)
            {
                for (int j = absTerminal.CryptoAdapters[i].ListTerminalInfo.Count - 1; j >= 0; j--)
                {
                    if (absTerminal.CryptoAdapters[i].ListTerminalInfo[j].IsUse && absTerminal.CryptoAdapters[i].ListTerminalInfo[j].IsConnect == false)
                    {
                        b = false;
                    }
                }
            }

            // First pass: each incoming row is matched against existing rows by currency, source
            // exchange and target exchange, ignoring rows already successful or cancelled; an
            // unmatched incoming row is inserted at the top.
            for (int i = 0; i < listTransfer.Count; i++)
            {
                // True once a matching active row exists, meaning the incoming row is not
                // inserted.
                bool isNew = false;

                for (int j = _listRebalnceTransferDetails.Count - 1; j >= 0; j--)
                {
                    if (_listRebalnceTransferDetails[j].Currency == listTransfer[i].Currency &&
                        _listRebalnceTransferDetails[j].DictionaryFrom.Exchange == listTransfer[i].DictionaryFrom.Exchange &&
                        _listRebalnceTransferDetails[j].DictionaryTo.Exchange == listTransfer[i].DictionaryTo.Exchange && _listRebalnceTransferDetails[j].StatusTransaction != CfgModulRebalance.TransferStatusSucsess && _listRebalnceTransferDetails[j].StatusTransaction != CfgModulRebalance.TransferStatusCancel)
                    {
                        isNew = true;
                        // Only a row still in Wait takes the new amount and automatic flag;
                        // matched rows in later states are left untouched.
                        if (_listRebalnceTransferDetails[j].StatusTransaction == CfgModulRebalance.TransferStatusWait)
                        {
                            _listRebalnceTransferDetails[j].Amount = listTransfer[i].Amount;
                            _listRebalnceTransferDetails[j].IsAutomat = listTransfer[i].IsAutomat;
                            // SetAutomatWithdraw moves the row out of Wait, so later incoming rows
                            // no longer refresh its amount.
                            if (_listRebalnceTransferDetails[j].IsAutomat && b)
                            {
                                SetAutomatWithdraw(_listRebalnceTransferDetails[j]);
                            }
                        }

                        // Only the first match, scanning from the end, is updated.
                        break;
                    }
                }

                if (!isNew)  _listRebalnceTransferDetails.Insert(0, listTransfer[i]);
            }

            // Second pass, from the end, advances each row's status; a row can move several states
            // in one pass because the checks run one after another.
            for (int i = _listRebalnceTransferDetails.Count - 1; i >= 0; i--)
            {
                var item = _listRebalnceTransferDetails[i];
                if (_listRebalnceTransferDetails[i].StatusTransaction == CfgModulRebalance.TransferStatusWithDraw)
                {
                    // SetAutomatWithdraw sets Withdraw to exactly 0 after a successful withdrawal,
                    // which moves the row to Deposit here and writes a log entry to its robot.
                    if (_listRebalnceTransferDetails[i].WithdrawAwaitMoney.Withdraw == 0)
                    {
                        _listRebalnceTransferDetails[i].StatusTransaction = CfgModulRebalance.TransferStatusDeposit;
                        PersonalLog log = new PersonalLog();
                        log.NameRobot = item.Brm.Name;
                        log.NameStatetgy = item.Brm.NameScript;
                        log.NumberMessage = item.Brm.PersonalLogs.Count + 1;
                        log.Message = LanguageModulRebalance.iAGT7PZUW(3432) + item.Amount + LanguageModulRebalance.iAGT7PZUW(3464) + item.Currency + LanguageModulRebalance.iAGT7PZUW(3470) + item.WithdrawAwaitMoney.ExchangeWithdraw + LanguageModulRebalance.iAGT7PZUW(3492) + item.WithdrawAwaitMoney.ExchangeAwait;
                        log.DateTimeMessage = DateTime.Now;
                        item.Brm.PersonalLogs.Insert(0, log);
                        // The log reaches this panel's personal view only if that robot is the
                        // selected one.
                        item.Brm.Raise_OnAddPersonalLog(log);
                        item.Brm.CountPersonalLogs = item.Brm.PersonalLogs.Count;
                    }
                }
                // Checked right after the withdraw step, so a row that just became Deposit can
                // finish in the same pass.
                if (_listRebalnceTransferDetails[i].StatusTransaction == CfgModulRebalance.TransferStatusDeposit)
                {
                    // The deposit counts as received when the awaited remainder is within
                    // CfgBelbeNor.MyEpsilon of zero, or when the row is flagged IgnoreDeposit.
                    // Comparing against an epsilon avoids exact floating-point equality.
                    if (Math.Abs(_listRebalnceTransferDetails[i].WithdrawAwaitMoney.Await) < CfgBelbeNor.MyEpsilon || item.IgnoreDeposit)
                    {
                        _listRebalnceTransferDetails[i].DateTimeTransactionDeposit = DateTime.Now.ToString();
                        // Duration in whole minutes since DateTimeTransactionDt; a transfer
                        // started 47.5 minutes ago records 47, as the cast truncates.
                        _listRebalnceTransferDetails[i].TransactionDuration = (int) (DateTime.Now - _listRebalnceTransferDetails[i].DateTimeTransactionDt).TotalMinutes;
                        _listRebalnceTransferDetails[i].StatusTransaction = CfgModulRebalance.TransferStatusSucsess;
                        // A completed transfer can no longer be cancelled.
                        _listRebalnceTransferDetails[i].IsEnableCancel = false;
                        PersonalLog log = new PersonalLog();
                        log.NameRobot = item.Brm.Name;
                        log.NameStatetgy = item.Brm.NameScript;
                        log.NumberMessage = item.Brm.PersonalLogs.Count + 1;
                        log.Message = LanguageModulRebalance.iAGT7PZUW(3504) + item.Amount + LanguageModulRebalance.iAGT7PZUW(3464) + item.Currency + LanguageModulRebalance.iAGT7PZUW(3470) + item.WithdrawAwaitMoney.ExchangeWithdraw + LanguageModulRebalance.iAGT7PZUW(3492) + item.WithdrawAwaitMoney.ExchangeAwait;
                        log.DateTimeMessage = DateTime.Now;
                        item.Brm.PersonalLogs.Insert(0, log);
                        item.Brm.Raise_OnAddPersonalLog(log);
                        item.Brm.CountPersonalLogs = item.Brm.PersonalLogs.Count;
                    }
                }

                // Статус ошибка - через 15 минут перевод отменяется.
                if (_listRebalnceTransferDetails[i].StatusTransaction == CfgModulRebalance.TransferStatusError)
                {
                    // Year > 1 skips a default DateTime, i.e. a row never stamped by
                    // SetAutomatWithdraw.
                    if ((_listRebalnceTransferDetails[i].DateTimeTransactionDt.Year > 1)
                        && (_listRebalnceTransferDetails[i].DateTimeTransactionDt.AddSeconds(15 * 60) < DateTime.Now))
                    {
                        // WithdrawAwaitMoney can be null here, so the amounts are cleared only
                        // when it exists.
                        if (_listRebalnceTransferDetails[i].WithdrawAwaitMoney != null)
                        {
                            _listRebalnceTransferDetails[i].WithdrawAwaitMoney.Withdraw = 0;
                            _listRebalnceTransferDetails[i].WithdrawAwaitMoney.Await = 0;
                        }

                        _listRebalnceTransferDetails[i].IsEnableCancel = false;
                        _listRebalnceTransferDetails[i].IsWaitTransction = false;
                        _listRebalnceTransferDetails[i].StatusTransaction = CfgModulRebalance.TransferStatusCancel;
                    }
                }
            }

            // Third pass, from the end so RemoveAt keeps the remaining indices valid: a Wait row
            // named again in the incoming list has TimeLactCheck refreshed.
            for (int i = _listRebalnceTransferDetails.Count - 1; i >= 0; i--)
            {
                if (_listRebalnceTransferDetails[i].StatusTransaction == CfgModulRebalance.TransferStatusWait)
                {
                    bool newInfo = false;
                    for (int j = 0; j < listTransfer.Count; j++)
                    {
                        if (_listRebalnceTransferDetails[i].Currency == listTransfer[j].Currency && _listRebalnceTransferDetails[i].DictionaryFrom.Exchange == listTransfer[j].DictionaryFrom.Exchange
                            && _listRebalnceTransferDetails[i].DictionaryTo.Exchange == listTransfer[j].DictionaryTo.Exchange)
                        {
                            newInfo = true;
                            _listRebalnceTransferDetails[i].TimeLactCheck = DateTime.Now;
                        }
                    }

                    if (newInfo == false)
                    {
                        // 10 секунд живет запись, если она больше не обновляется.
                        if (_listRebalnceTransferDetails[i].TimeLactCheck.AddSeconds(10) < DateTime.Now)
                        {
                            _listRebalnceTransferDetails.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts an automatic transfer: stamps the row, sets WithDraw status and builds a model
        /// with Await and Withdraw both equal to Amount, then sends the withdrawal through each
        /// matching crypto adapter.
        /// </summary>
        private void SetAutomatWithdraw(RebalanceTransferDetailModel item)
        {
            if (item == null)
            {
                return;
            }

            item.DateTimeTransaction = DateTime.Now.ToString();
            item.DateTimeTransactionDt = DateTime.Now;
            item.StatusTransaction = CfgModulRebalance.TransferStatusWithDraw;
            item.IsWaitTransction = false;

            // One instance is shared by the source model, the target model and the row, so later
            // changes to Withdraw or Await are seen through all three.
            WithdrawAwaitMoneyModel waitMoneyModel = new WithdrawAwaitMoneyModel();
            waitMoneyModel.ExchangeWithdraw = item.RebalanceModelFrom.Position.NameSymbol;
            waitMoneyModel.ExchangeAwait = item.RebalanceModelTo.Position.NameSymbol;
            waitMoneyModel.Await = item.Amount;
            waitMoneyModel.Withdraw = item.Amount;
            item.RebalanceModelFrom.WithdrawAwaitMoneyModels.Add(waitMoneyModel);
            item.RebalanceModelTo.WithdrawAwaitMoneyModels.Add(waitMoneyModel);
            item.WithdrawAwaitMoney = waitMoneyModel;

            // Автоматический режим
            for (int i = 0; i < absTerminal.CryptoAdapters.Count; i++)
            {
                for (int j = absTerminal.CryptoAdapters[i].ListTerminalInfo.Count - 1; j >= 0; j--)
                {
                    for (int k = 0; k < absTerminal.CryptoAdapters[i].ListTerminalInfo[j].AccountsPairs.Count; k++)
                    {
                        // Each account pair matching the source account and client code triggers
                        // its own Withdraw call; with no match the row stays in WithDraw with
                        // Withdraw still equal to Amount.
                        if (absTerminal.CryptoAdapters[i].ListTerminalInfo[j].AccountsPairs[k].Account == item.RebalanceModelFrom.DirectoryModel.Account &&
                            absTerminal.CryptoAdapters[i].ListTerminalInfo[j].AccountsPairs[k].ClientCode == item.RebalanceModelFrom.DirectoryModel.ClientCode)
                        {
                            CryptoWithdrawModel w = new CryptoWithdrawModel();
                            // The withdrawal keys are taken from the source directory model's
                            // Account and ClientCode.
                            w.PubKey = item.RebalanceModelFrom.DirectoryModel.Account;
                            w.SecKey = item.RebalanceModelFrom.DirectoryModel.ClientCode;
                            w.AssetCoin = item.Currency;
                            w.Amount = Convert.ToDecimal(item.Amount);
                            w.Adress = item.WalletTo.Wallet;
                            w.AdressName = item.WalletTo.Tag;

                            PersonalLog log = new PersonalLog();

                            // The adapter is cast with as; an adapter that is not IProxyTest gives
                            // null and the call throws.
                            if ((absTerminal.CryptoAdapters[i] as IProxyTest).Withdraw(w))
                            {
                                // Zero Withdraw makes the next SetMonitoringTransferDetails pass
                                // move the row to Deposit.
                                item.WithdrawAwaitMoney.Withdraw = 0;

                                log.NameRobot = item.Brm.Name;
                                log.NameStatetgy = item.Brm.NameScript;
                                log.NumberMessage = item.Brm.PersonalLogs.Count + 1;
                                log.Message = LanguageModulRebalance.iAGT7PZUW(3590) + item.Amount + LanguageModulRebalance.iAGT7PZUW(3464) + item.Currency
                                    + LanguageModulRebalance.iAGT7PZUW(3470) + waitMoneyModel.ExchangeWithdraw + LanguageModulRebalance.iAGT7PZUW(3492) + waitMoneyModel.ExchangeAwait;
                                log.DateTimeMessage = DateTime.Now;

                                // Defaults to 3600 seconds; a positive WalletFrom.TimeAwaitDeposit
                                // overrides it, e.g. 900 sets TimeEndTransfer 15 minutes from now.
                                int timetransfer = 3600;
                                if (item.WalletFrom != null && item.WalletFrom.TimeAwaitDeposit > 0)
                                {
                                    timetransfer = item.WalletFrom.TimeAwaitDeposit;
                                }

                                waitMoneyModel.TimeEndTransfer = DateTime.Now.AddSeconds(timetransfer);
                            }
                            else
                            {
                                // Error status lets SetMonitoringTransferDetails cancel the row
                                // once the error wait has passed.
                                item.StatusTransaction = CfgModulRebalance.TransferStatusError;

                                log.NameRobot = item.Brm.Name;
                                log.NameStatetgy = item.Brm.NameScript;
                                log.NumberMessage = item.Brm.PersonalLogs.Count + 1;
                                log.Message = LanguageModulRebalance.iAGT7PZUW(3546) + item.Amount + LanguageModulRebalance.iAGT7PZUW(3464) + item.Currency
                                    + LanguageModulRebalance.iAGT7PZUW(3470) + waitMoneyModel.ExchangeWithdraw + LanguageModulRebalance.iAGT7PZUW(3492) + waitMoneyModel.ExchangeAwait;
                                log.DateTimeMessage = DateTime.Now;
                            }

                            // The log, success or failure, is stored on the robot and raised to
                            // its subscribers.
                            item.Brm.PersonalLogs.Insert(0, log);
                            item.Brm.Raise_OnAddPersonalLog(log);
                            item.Brm.CountPersonalLogs = item.Brm.PersonalLogs.Count;
                        }
                    }
                }
            }
        }
    }
}
