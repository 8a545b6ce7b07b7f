/*
 * Hosts a docking panel that shows one strategy's copy-deal robots in a grid. From it the user can
 * add, edit, copy, delete, start, stop and clear robots, and view the selected robot's logs, open
 * trades and deals. The constructor takes the robot list from the RobotsItem, subscribes each
 * robot's common-log event and fills the common log. Changes to robots end in Save, which writes
 * the list through History under the given path; Save also runs on application exit. Selecting a
 * row calls UpdateInfo, which rebuilds the tab collections and moves the deal, trade and
 * personal-log subscriptions from the previous robot to the new one. Robot events are marshalled
 * through the injected Dispatcher before they touch bound collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using DevExpress.Xpf.Docking;
using ModulEldaTro.Config;
using ModulEldaTro.DataProviderPivodDu;
using ModulEldaTro.Logic;
using ModulEldaTro.Models;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using BelbeNor;
using BelbeNor.BaseClass;


namespace ModulEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для RobotWindow.xaml
    /// </summary>
    public partial class RobotWindow :  DocumentPanel
    {
        /// <summary>
        /// Bound as the grid's ItemsSource. The constructor replaces it with the RobotsItem's own
        /// BaseRobotModelList, so adds and removals here change that same list, which Save writes
        /// out.
        /// </summary>
        internal ObservableCollection<BaseRobotModel> TableItems = new ObservableCollection<BaseRobotModel>();
        private readonly AllTerminals absTerminal;
        private readonly string _path;
        /// <summary>
        /// Replaced in the constructor. Its Stratetgy supplies the caption, the DataContext, the
        /// stored common logs and the strategy passed to the edit dialogs.
        /// </summary>
        private ModulSolution.Model.RobotsItem _robotsItem = new RobotsItem();
        /// <summary>
        /// The initial instance is overwritten by the constructor's logicModul. It is used for
        /// run/stop logging, event wiring, removal from its BaseRobotModelList and preparing the
        /// catalog for saving.
        /// </summary>
        private readonly LogicModuls _logicModuls = new LogicModuls();
        /// <summary>
        /// UI dispatcher used by the Set...ToForm handlers to decide whether they can update bound
        /// collections directly or must queue the update.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Set only by the full constructor; Save uses it to write the robot list.
        /// </summary>
        private History _history;
        /// <summary>
        /// Robot whose deal, open-trade and personal-log events are currently routed to this
        /// window. It starts as a fresh model, so the first unsubscribe in UpdateInfo has a
        /// non-null target.
        /// </summary>
        DralaTec.Model.BaseRobotModel _lastSelectedRobot = new BaseRobotModel();
        /// <summary>
        /// Rows of the parameter grid. UpdateInfo clears and refills this same instance for every
        /// selection.
        /// </summary>
        private ObservableCollection<InstrumentSubAccountModel> _subInstrList = new ObservableCollection<InstrumentSubAccountModel>();
        /// <summary>
        /// Raised with the property name when one of the four log, trade or deal collections is
        /// replaced through its setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChangedInfo;
        protected void RaisePropertyChangedInfo(string propertyName)
        {
            // Copies the delegate to a local, so a handler removed between the null check and the
            // call cannot leave a null invocation.
            PropertyChangedEventHandler eventHandler = PropertyChangedInfo;
            if (eventHandler != null)
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
        private ObservableCollection<PersonalLog> _personalLogs;
        public ObservableCollection<PersonalLog> PersonalLogs
        {
            // Created lazily on first read, so callers never see null. Replacing it through the
            // setter raises PropertyChangedInfo only when the reference actually differs.
            get => _personalLogs ?? (_personalLogs = new ObservableCollection<PersonalLog>());
            set
            {
                if (_personalLogs != value)
                {
                    _personalLogs = value;
                    RaisePropertyChangedInfo("PersonalLogs");
                }
            }
        }
        private ObservableCollection<PersonalLog> _commonLogs;
        public ObservableCollection<PersonalLog> CommonLogs
        {
            // Lazy like PersonalLogs. The constructor fills it from the strategy's stored common
            // logs, and AddCommonLog inserts new entries at the top.
            get => _commonLogs ?? (_commonLogs = new ObservableCollection<PersonalLog>());
            set
            {
                if (_commonLogs != value)
                {
                    _commonLogs = value;
                    RaisePropertyChangedInfo("CommonLogs");
                }
            }
        }

        private ObservableCollection<StatisticDeals> _deals;
        public ObservableCollection<StatisticDeals> Deals
        {
            // Replaced for each selection by NewDataSourceForTabItem; AddDeals appends to
            // whichever instance is current.
            get => _deals ?? (_deals = new ObservableCollection<StatisticDeals>());
            set
            {
                if (_deals != value)
                {
                    _deals = value;
                    RaisePropertyChangedInfo("Deals");
                }
            }
        }

        private ObservableCollection<TradesOpen> _orders;

        public ObservableCollection<TradesOpen> Orders
        {
            // AddOrders clears and refills the current instance rather than replacing it, so the
            // collection passed to UcInfoOrders.SetParam keeps receiving updates.
            get => _orders ?? (_orders = new ObservableCollection<TradesOpen>());
            set
            {
                if (_orders != value)
                {
                    _orders = value;
                    RaisePropertyChangedInfo("Orders");
                }
            }
        }

        /// <summary>
        /// Builds no content and sets none of the readonly fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RobotWindow()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RobotWindow (RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul, Dispatcher dispatcher, History history, DataEldaTro data)
        {
            // Must run first, because later steps use named controls such as DtgdRobot and
            // UcInfoCommonLogs.
            InitializeComponent();
            _robotsItem = robotItem;
            _logicModuls = logicModul;

            absTerminal = term;

            TableItems = robotItem.BaseRobotModelList;
            
            Caption = robotItem.Stratetgy.NameStratetgy;
            this.DataContext = robotItem.Stratetgy;
            _path = path;

            // Hooks application exit, so the robot list is written once more when the application
            // closes.
            Application.Current.Exit += CloseAppliaction;

            foreach (var robot in TableItems)
            {
                // Removing the handler before adding it keeps it from being attached twice for
                // this window.
                robot.OnAddCommonLog -= SetCommonLogToForm;
                robot.OnAddCommonLog += SetCommonLogToForm;
            }
            // Copies the strategy's stored common logs only while the window's collection is still
            // empty. With 3 stored entries, for example, the collection starts with those 3 in
            // stored order, and later live entries are inserted at index 0.
            if (CommonLogs.Count == 0 && robotItem.Stratetgy.CommonLogs != null)
            {
                for (int i = 0; i < robotItem.Stratetgy.CommonLogs.Count; i++)
                {
                    CommonLogs.Add(robotItem.Stratetgy.CommonLogs[i]);
                }
            }

            DtgdRobot.ItemsSource = TableItems;

            _dispatcher = dispatcher;
            _history = history;

            // Hands the collection to the common-log control. Because CommonLogs is only mutated
            // afterwards and never replaced here, the control keeps seeing the same instance.
            UcInfoCommonLogs.SetParam(CommonLogs);

            Load();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load()
        {

        }

        /// <summary>
        /// Handler for Application.Exit, attached in the constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseAppliaction(object sender, ExitEventArgs e)
        {
            Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save()
        {
            // Virtual deals are taken out of the trade lists before the catalog is written, to the
            // file the module loads at start (ModEldaTro.Load).
            var catalog = _logicModuls.RemoveVirtualDealsFromTradeListBeforeSave(_robotsItem);
            // The list saved is the one from the catalog returned by the preparation step, written
            // with _path and the FileRobotsCopyDeal name.
            _history.SaveBaseRobotModel(catalog.BaseRobotModelList,_path, (string)XmlHistory.FileRobotsCopyDeal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChbxOnOff_OnClick(object sender, RoutedEventArgs e)
        {
            // Does nothing without a grid selection. Otherwise the list is saved before the
            // selected robot's state is logged.
            if (DtgdRobot.SelectedIndex < 0)
            {
                return;
            }
            Save();
            DralaTec.Model.BaseRobotModel robot = DtgdRobot.SelectedItem as DralaTec.Model.BaseRobotModel;
            if (robot == null)
            {
                return;
            }
            if (robot.IsRun)
            {
                _logicModuls.SetLogRobotOnandOff("RobotStart_Click:", robot, false);
                return;
            }

            _logicModuls.SetLogRobotOnandOff("RobotStart_Click:", robot, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {            
            // The new robot is wired to the strategy's module events before the dialog opens, so
            // it is already connected if the user confirms.
            var robot = new BaseRobotModel();
            Script script = new LogicCopyDeals();
            _logicModuls.AddEvenForModuls(robot, _robotsItem.Stratetgy, new LogicCopyDeals());
            new AddNewRobotCopyDeals(robot, absTerminal, _robotsItem.Stratetgy, script).ShowDialog(); //new copy deals окно
            // The dialog fills the robot in place. Only a robot whose ClientCode is non-null
            // afterwards is added to the table, subscribed to the common log and saved.
            if (robot.ClientCode == null)
            {
                return;
            }
            TableItems.Add(robot);
            robot.OnAddCommonLog += SetCommonLogToForm;
            DtgdRobot.ItemsSource = TableItems;
            Save();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnClearData_Click(object sender, RoutedEventArgs e)
        {

            // Resets only checked robots: trade count, position, trade list and base-instrument
            // positions are emptied, and the now empty trade list is then passed to
            // Raise_AddTradesOpen.
            for (int i = 0; i < TableItems.Count; i++)
            {
                if (!TableItems[i].Check)
                {
                    continue;
                }
                TableItems[i].CountTradeList = 0;
                TableItems[i].CurPosition = 0;
                TableItems[i].TradeList.Clear();
                TableItems[i].FinInfoBaseInstruments.Positions.Clear();
                TableItems[i].Raise_AddTradesOpen(TableItems[i].TradeList);
                _logicModuls.SetLogRobotOnandOff("btnClearInitialData_Click", TableItems[i], false);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Copies the clicked check box's state to every robot, so it acts on all rows at once.
            // An indeterminate (null) state leaves every robot unchanged, and a sender that is not
            // a CheckBox changes nothing.
            for (int i = 0; i < TableItems.Count; i++)
            {
                if (sender is CheckBox checkBox)
                {
                    bool? chbox = checkBox.IsChecked;
                    if (!chbox.HasValue)
                    {
                        continue;
                    }
                    TableItems[i].Check = checkBox.IsChecked.Value;
                    continue;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // Acts only on robots whose Check flag is set.
            foreach (BaseRobotModel robot in TableItems)
            {
                if (!robot.Check)
                {
                    continue;
                }
                // The start is logged only on a transition from stopped to running, after IsRun is
                // set, so the log call joins the robot to its terminal. IsRun is set either way.
                if (!robot.IsRun)
                {
                    robot.IsRun = true;
                    _logicModuls.SetLogRobotOnandOff("btnStart_Click", robot, false);//щелкнули старт из панели
                }
                robot.IsRun = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            foreach (BaseRobotModel robot in TableItems)
            {
                if (!robot.Check)
                {
                    continue;
                }
                // Logs the stop only for a running robot not marked as automatically stopped;
                // IsRun is cleared for every checked robot regardless.
                if (robot.IsRun && !robot.IsAutomatStop)
                {
                    _logicModuls.SetLogRobotOnandOff("btnStop_Click", robot, false);//щелкнули стоп из панели
                }
                robot.IsRun = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in this handler is caught and discarded, leaving the table as far as
            // it got and without saving.
            try
            {
                // Collects the 1-based row numbers of checked robots with fixed text between them.
                // Only whether the builder is empty is used afterwards, as the test that at least
                // one robot is checked.
                StringBuilder canDelete = new StringBuilder();
                for (int j = 0; j < TableItems.Count; j++)
                {
                    if (!TableItems[j].Check)
                    {
                        continue;
                    }
                    canDelete.Append(j + 1);
                    if (j < TableItems.Count - 1)
                    {
                        canDelete.Append(
                            ". Индекс ченчившегося робота при удалении - если можно будет удалить будет стоять .Если же нельзя то br !!");
                    }
                }
                if (canDelete.Length == 0)
                {
                    new DialogMessage("Can't delete selected robot", "Warning");
                    return;
                }
                // Removal needs an explicit OK from the confirmation dialog.
                if (new DialogOkCancel("Delete robot", "Warning").Result != MessageBoxResult.OK)
                {
                    return;
                }

                // Each checked robot is removed from the module list and the table, and i steps
                // back after RemoveAt so the row that slides into slot i is not skipped. Example
                // with A and B checked and C not: A goes at i=0, i returns to 0 for B, B goes,
                // then C is tested at i=0 and kept.
                for (int i = 0; i < TableItems.Count; i++)
                {
                    if (TableItems[i].Check)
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            BaseRobotModel robot;
            try
            {
                // Used only to test that at least one robot is checked; the appended text is never
                // shown.
                StringBuilder canDelete = new StringBuilder();
                for (int j = 0; j < TableItems.Count; j++)
                {
                    if (!TableItems[j].Check)
                    {
                        continue;
                    }
                    canDelete.Append(j + 1);
                    if (j < TableItems.Count - 1)
                    {
                        canDelete.Append(". Индекс ченчившегося робота. Не должно быть число BL!!");
                    }
                }
                if (canDelete.Length == 0)
                {
                    new DialogMessage("Не могу скопировать пустого робота", "Warning");
                    return;
                }
                if (new DialogOkCancel("Make droblicate", "Warning").Result == MessageBoxResult.OK)
                {
                    // Copies are appended to the list being walked; they are unchecked, so each
                    // checked robot is copied once.
                    for (int i = 0; i < TableItems.Count; i++)
                    {
                        if (!TableItems[i].Check)
                        {
                            continue;
                        }
                        // DeepClone copies the whole model. The copy then gets a fresh event
                        // script and a new GuidRobotItem, is stopped and unchecked, and loses the
                        // source's position and trade list before being wired to the common log
                        // and module events.
                        robot = (BaseRobotModel)ConfigTermins.DeepClone(TableItems[i]);
                        robot.EventBaseScript = new BaseEventScript();
                        robot.IsRun = false;
                        robot.Check = false;
                        robot.GuidRobotItem = Guid.NewGuid();
                        robot.OnAddCommonLog += SetCommonLogToForm;
                        robot.CurPosition = 0;
                        robot.TradeList.Clear();
                        TableItems.Add(robot);
                        _logicModuls.AddEvenForModuls(robot, _robotsItem.Stratetgy, new LogicCopyDeals());
                    }
                }

                // Runs even when the user cancels the copy dialog.
                Save();
            }
            catch
            {
                // ignored
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DralaTec.Model.BaseRobotModel robot;
            AddNewRobotCopyDeals add;
            Script script;
            // Editing by double-click needs exactly one selected row.
            if (((DataGrid) sender).SelectedItems.Count != 1)
            {
                return;
            }
            robot = ((DataGrid) sender).SelectedItem as DralaTec.Model.BaseRobotModel;
            if (robot == null)
            {
                return;
            }

            // The double-click edit creates a new LogicCopyDeals script, whereas the context-menu
            // edit asks _logicModuls for the strategy's script.
            script = new LogicCopyDeals();
            add = new AddNewRobotCopyDeals(robot, absTerminal, _robotsItem.Stratetgy,
                script);
            add.ShowDialog();
            // DialogResult is a nullable bool and Convert.ToBoolean turns null into false, so
            // closing the dialog without a result counts as cancel.
            if (!Convert.ToBoolean(add.DialogResult))
            {
                return;
            }
            _logicModuls.SetLogRobotOnandOff("EditRobot_Click:", robot, false);
            Save();
            // Refreshes the tabs and parameter grid for the edited robot.
            UpdateInfo(robot);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            BaseRobotModel robot;
            if (DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            robot = DtgdRobot.SelectedItem as BaseRobotModel;

            if (robot == null)
            {
                return;
            }

            // The script is resolved from the strategy by the module logic rather than created
            // fresh.
            Script script = _logicModuls.GetScriptFromInstance(_robotsItem.Stratetgy);
            AddNewRobotCopyDeals add = new AddNewRobotCopyDeals(robot, absTerminal, _robotsItem.Stratetgy, script);
            add.ShowDialog();
            if (!Convert.ToBoolean(add.DialogResult))
            {
                return;
            }
            _logicModuls.SetLogRobotOnandOff("EditRobot_Click:", robot, false);
            // Unlike the double-click edit, this path does not call UpdateInfo afterwards.
            Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
        {
            BaseRobotModel robot;
            if (DtgdRobot.SelectedIndex < 0)
            {
                return;
            }
            // Copies the selected row without a confirmation. Unlike the toolbar copy, the copy
            // keeps the source's Check flag.
            robot = (BaseRobotModel)ConfigTermins.DeepClone(DtgdRobot.SelectedItem as BaseRobotModel);
            robot.EventBaseScript = new BaseEventScript();
            robot.TradeList.Clear();
            robot.CurPosition = 0;
            robot.IsRun = false;
            robot.GuidRobotItem = Guid.NewGuid();
            robot.OnAddCommonLog += SetCommonLogToForm;
            TableItems.Add(robot);
            _logicModuls.AddEvenForModuls(robot, _robotsItem.Stratetgy, new LogicCopyDeals());
            Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            BaseRobotModel robot;
            if (DtgdRobot.SelectedIndex < 0)
            {
                return;
            }
            // Deletes only the selected row after confirmation. Unlike the toolbar delete, no Save
            // follows, so the file reflects the removal only at the next save.
            if (new DialogOkCancel("Delete this robot", "Warning").Result != MessageBoxResult.OK)
            {
                return;
            }
            robot = DtgdRobot.SelectedItem as BaseRobotModel;
            _logicModuls.BaseRobotModelList.Remove(robot);
            TableItems.Remove(robot);
        }

      
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection passes null to UpdateInfo, which then empties the tabs and
            // returns early.
            if (sender is DataGrid dtgdRobot)
            {
                DralaTec.Model.BaseRobotModel brm = dtgdRobot.SelectedItem as DralaTec.Model.BaseRobotModel;
                UpdateInfo(brm);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateInfo(DralaTec.Model.BaseRobotModel baseRobotModel)
        {
            List<string> masterinstrument;
            List<string> codirectional;
            List<string> typetorg;
            List<string> typevolume;
            List<int> subaccountId;
            List<double> volume;
            List<string> subinstrument;

            // The tabs are rebuilt before the null check, so deselecting empties the log, order
            // and deal views. In that case the previous robot's handlers stay attached.
            NewDataSourceForTabItem(baseRobotModel);

            if (baseRobotModel == null)
            {
                return;
            }

            // Unsubscribing the old robot first means only the current robot feeds these handlers.
            // Reselecting the same robot unsubscribes and resubscribes it, so its handlers are not
            // doubled.
            if (_lastSelectedRobot != null)
            {
                _lastSelectedRobot.OnAddNewDeal -= SetDealsToForm;
                _lastSelectedRobot.OnAddTradesOpen -= SetOrdersToForm;

                _lastSelectedRobot.OnAddPersonalLog -= SetPersonalLogToForm;
            }

            baseRobotModel.OnAddPersonalLog += SetPersonalLogToForm;
            baseRobotModel.OnAddNewDeal += SetDealsToForm;
            baseRobotModel.OnAddTradesOpen += SetOrdersToForm;

            _lastSelectedRobot = baseRobotModel;

            _subInstrList.Clear();

            masterinstrument = new List<string>();
            subinstrument = new List<string>();
            typevolume = new List<string>();
            typetorg = new List<string>();
            volume = new List<double>();
            codirectional = new List<string>();
            subaccountId = new List<int>();
            // Each ParamOptimization is matched by NameParam against the string constants; the
            // first matching branch takes its list, and continue skips the rest. Unmatched names
            // are ignored, and a name that never appears leaves its list empty. The RoundPrice int
            // list becomes each row's Slippage.
            foreach (ParamOptimization paramOptimization in baseRobotModel.ParamOptimizationsRobot)
            {
                if (paramOptimization.NameParam == UserControl.Strings.Master)
                {
                    masterinstrument = paramOptimization.ListString;
                    continue;
                }
                if (paramOptimization.NameParam == UserControl.Strings.MasterSlave)
                {
                    subinstrument = paramOptimization.ListString;
                    continue;
                }
                if (paramOptimization.NameParam == UserControl.Strings.ComboBoxVol)
                {
                    typevolume = paramOptimization.ListString;
                    continue;
                }
                if (paramOptimization.NameParam == UserControl.Strings.ComboBoxTorg)
                {
                    typetorg = paramOptimization.ListString;
                    continue;
                }
                if (paramOptimization.NameParam == UserControl.Strings.TotalVolume)
                {
                    volume = paramOptimization.ListDouble;
                    continue;
                }
                if (paramOptimization.NameParam == UserControl.Strings.RobotType)
                {
                    codirectional = paramOptimization.ListString;
                    continue;
                }
                if (paramOptimization.NameParam == UserControl.Strings.RoundPrice)
                {
                    subaccountId = paramOptimization.ListInt;
                    continue;
                }
            }
            // Builds one row per master instrument, reading every other list at the same index.
            // Each list must therefore hold at least as many entries as the master list; a shorter
            // one throws ArgumentOutOfRangeException, which this method does not catch. For
            // example, two masters and two-entry lists give two rows, pairing entry 0 with entry
            // 0.
            for (int p = 0; p < masterinstrument.Count; p++)
            {
                var _sub_instr = new InstrumentSubAccountModel();
                _sub_instr.MasterInstrument = masterinstrument[p];
                _sub_instr.SubInstrument = subinstrument[p];
                _sub_instr.TypeVolume = typevolume[p];
                _sub_instr.TypeTorg = typetorg[p];
                _sub_instr.Volume = volume[p];
                _sub_instr.Codirectional = codirectional[p];
                _sub_instr.Slippage = subaccountId[p];
                _subInstrList.Add(_sub_instr);
            }
            // Assigns the same collection instance each time.
            DtgdParamRobots.ItemsSource = _subInstrList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetOrdersToForm(List<TradesOpen> order)
        {
            // Runs directly on the dispatcher's thread. Otherwise it queues AddOrders at Normal
            // priority and returns without waiting, so the update happens after the caller has
            // continued.
            if (_dispatcher.CheckAccess())
            {
                AddOrders(order);
                return;
            }
            _dispatcher.BeginInvoke(new Action(() => AddOrders(order)), DispatcherPriority.Normal, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddOrders(List<TradesOpen> order)
        {
            // Replaces the tab content with the full list passed in; an empty list clears it.
            Orders.Clear();
            for (int i = 0; i < order.Count; i++)
            {
                Orders.Add(order[i]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDealsToForm(IStatisticDeal deal)
        {
            if (_dispatcher.CheckAccess())
            {
                AddDeals(deal);
                return;
            }
            _dispatcher.BeginInvoke(new Action(() => AddDeals(deal)), DispatcherPriority.Normal, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddDeals(IStatisticDeal deal)
        {
            // A deal that is not a StatisticDeals is added as a null entry by the as cast.
            Deals.Add(deal as StatisticDeals);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPersonalLogToForm(PersonalLog log)
        {
            if (_dispatcher.CheckAccess())
            {
                AddPersonalLog(log);
                return;
            }
            _dispatcher.BeginInvoke(new Action(() => AddPersonalLog(log)), DispatcherPriority.Normal, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPersonalLog(PersonalLog log)
        {
            // The newest entry goes to the top.
            PersonalLogs.Insert(0, log);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCommonLogToForm(PersonalLog log)
        {
            if (_dispatcher.CheckAccess())
            {
                AddCommonLog(log);
                return;
            }
            _dispatcher.BeginInvoke(new Action(() => AddCommonLog(log)), DispatcherPriority.Normal, null);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddCommonLog(PersonalLog log)
        {
            // Repeats the thread check of SetCommonLogToForm, so a direct call from a worker
            // thread is also queued. The label shows the count of the strategy's CommonLogs list,
            // which is a different list from this window's CommonLogs collection.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action(() =>
                {
                    CommonLogs.Insert(0, log);
                    TxblCountCommonLogs.Text = _robotsItem.Stratetgy.CommonLogs.Count.ToString();
                }), DispatcherPriority.Normal, null);
                return;
            }
            CommonLogs.Insert(0, log);
            TxblCountCommonLogs.Text = _robotsItem.Stratetgy.CommonLogs.Count.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NewDataSourceForTabItem(DralaTec.Model.BaseRobotModel brm)
        {
            try
            {
                var robot = brm;
                // Each collection is replaced by a new instance, which raises PropertyChangedInfo,
                // and is then handed to its control via SetParam. This way the controls bind to
                // the collection for the current robot.
                PersonalLogs = new ObservableCollection<PersonalLog>();
                if (robot != null)
                {
                    for (int i = 0; i < robot.PersonalLogs.Count; i++)
                    {
                        PersonalLogs.Add(robot.PersonalLogs[i]);
                    }
                }

                UcInfoPersonalLogs.SetParam(PersonalLogs);

                if (robot != null)
                {
                    // The robot's counters are refreshed from list sizes; for example, 5 personal
                    // logs set CountPersonalLogs to 5.
                    robot.CountPersonalLogs = robot.PersonalLogs.Count;
                }

                Orders = new ObservableCollection<TradesOpen>();
                if (robot != null)
                {
                    for (int i = 0; i < robot.TradeList.Count; i++)
                    {
                        Orders.Add(robot.TradeList[i]);
                    }
                }

                UcInfoOrders.SetParam(Orders, _robotsItem.Stratetgy);

                if (robot != null)
                {
                    robot.CountTradeList = robot.TradeList.Count;
                }

                Deals = new ObservableCollection<StatisticDeals>();
                if (robot != null)
                {
                    for (int i = 0; i < robot.StatisticRobot.TradeDealsList.Count; i++)
                    {
                        // The as cast stores null for any deal entry that is not a StatisticDeals.
                        Deals.Add(robot.StatisticRobot.TradeDealsList[i] as StatisticDeals);
                    }
                }

                UcInfoDeals.SetParam(Deals, null, null);

                if (robot != null)
                {
                    robot.CountDeals = robot.StatisticRobot.TradeDealsList.Count;
                }
            }
            catch (Exception ex)
            {
                // Errors while rebuilding are reported through the terminal's Raise_OnSomething
                // with the exception message instead of being thrown. Collections set up before
                // the failure stay in place.
                absTerminal.Raise_OnSomething("RobotWindow error: " + ex.Message);
            }
        }
    }
}
