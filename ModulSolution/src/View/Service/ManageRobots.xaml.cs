/*
 * Shows a grid of robots from DataRobots and, for the selected row, four bound lists: open orders,
 * statistic deals, a personal log and a common log. The lists are filled in two ways. On a
 * selection change the window queries _data.Q directly on the UI thread. Afterwards, events raised
 * by _data.Q push updates through the Set* handlers, which queue the Add* methods onto the
 * dispatcher given to the constructor. Orders are replaced as a whole each time, while deals and
 * logs are appended. Double-click opens a robot either in an info window or as a docked
 * RobotControl on the main window, and the stop button later searches the main window's
 * RobotInformation list for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter;
using DevExpress.Xpf.Docking;
using ModulSolution.Model;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using BelbeNor.BaseClass;
using BelbeNor.Enum;
using MessageBox = System.Windows.MessageBox;

namespace ModulSolution.View.Service
{
    public partial class ManageRobots : INotifyPropertyChanged
    {
        /// <summary>
        /// Для работы с дд из другого потока
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Supplies the robot list for the grid and, through Q, the queries and events that fill
        /// the four lists.
        /// </summary>
        private readonly DataRobots _data;
        private GroupManageRobotsModel _selectedGroups;


        #region INotif

        /// <summary>
        /// Raised together with PropertyChanged for every property change here, so a listener can
        /// subscribe to either one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChangedInfo;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Sends the same property name through both events. The collection setters call it so
        /// bindings see a replaced collection instance, while items added to or cleared from an
        /// existing collection are reported by the collection itself.
        /// </summary>
        protected void RaisePropertyChangedInfo(string propertyName)
        {
            PropertyChangedInfo?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region ObservableCollection
        
        private ObservableCollection<PersonalLog> _personalLogs;
        public ObservableCollection<PersonalLog> PersonalLogs
        {
            get { return _personalLogs; }
            set
            {
                _personalLogs = value;
                RaisePropertyChangedInfo("PersonalLogs");
            }
        }

        /// <summary>
        /// The common log query takes no robot arguments, so this list is the same whichever robot
        /// is selected.
        /// </summary>
        private ObservableCollection<PersonalLog> _commonLogs;
        public ObservableCollection<PersonalLog> CommonLogs
        {
            get { return _commonLogs; }
            set
            {
                _commonLogs = value;
                RaisePropertyChangedInfo("CommonLogs");
            }
        }

        private ObservableCollection<StatisticDeals> _deals;
        public ObservableCollection<StatisticDeals> Deals
        {
            get { return _deals; }
            set
            {
                _deals = value;
                RaisePropertyChangedInfo("Deals");
            }
        }

        private ObservableCollection<TradesOpen> _orders;
        public ObservableCollection<TradesOpen> Orders
        {
            get { return _orders; }
            set
            {
                _orders = value;
                RaisePropertyChangedInfo("Orders");
            }
        }
        #endregion

        /// <summary>
        /// Builds only the XAML; _data and _dispatcher stay null and no events are subscribed.
        /// </summary>
        public ManageRobots()
        {
            InitializeComponent();
        }

        
        public ManageRobots(DataRobots dataRobots, AllTerminals Q, Dispatcher dispatcher)
        {
            
            InitializeComponent();
            _data = dataRobots;
            DtgdRobot.ItemsSource = _data.Robots;
            // Each of these handlers only queues work on _dispatcher, so Q can raise the events
            // from a non-UI thread.
            dataRobots.Q.PersonalLogEventHandler += SetPersonalLogToForm;
            dataRobots.Q.CommonLogEventHandler += SetCommonLogToForm;
            dataRobots.Q.StatisticDealsEventHandler += SetDealsToForm;
            dataRobots.Q.TradeOpenEventHandler += SetOrdersToForm;
            // SettingRobotEvent reloads all four lists at once instead of adding one item.
            dataRobots.Q.SettingRobotEvent += NewDataSourceForTabItem;

            _dispatcher = dispatcher;
        }

        #region Events

        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var mainWindow = Application.Current.MainWindow as MainWindow;
            var chp = (BaseRobotModel)DtgdRobot.SelectedItem;
            // An EmptyRobotModel row opens the RobotInfo window instead of a docked panel.
            if (chp is EmptyRobotModel)
            {
                var info = new RobotInfo(_data);
                if (mainWindow != null) info.Owner = mainWindow;
                info.Show();
            }
            else
            {
                if (mainWindow != null)
                {
                    // The template is set before Dock so it is already in place when the new panel
                    // is docked.
                    mainWindow.DockLayoutManager.DockController.DefaultGroupHeaderTemplate = (DataTemplate)mainWindow.Resources["CleanGroupHeaderTemplate"];
                    var robot = new RobotControl(chp, _data.Q);
                    // BtnStop_Click finds these controls again by RobotName, NumberInGrid and
                    // NumberTerminal.
                    mainWindow.RobotInformation.Add(robot);
                    var docPanel = new DocumentPanel { Content = robot, Width = 400, Height = 200 };
                    // The panel is docked against mainWindow.DocPanel at a starting size of 400 by
                    // 200.
                    mainWindow.LM.DockController.Dock(docPanel, mainWindow.DocPanel);
                }
            }
        }

        
        private void ChbxOnOff_OnClick(object sender, RoutedEventArgs e)
        {
            // The grid's rows are the robot models themselves, as in the other handlers; a robot in
            // testing mode opens the test window, any other starts in real time.
            var robot = (BaseRobotModel)DtgdRobot.SelectedItem;

            switch (robot.Status == RobotStates.Testing)
            {
                case true:
                    {
                        var test = new TestSetting(robot) { Owner = Application.Current.MainWindow };
                        test.Show();
                    }
                    break;
                case false:
                    // A new CancellationToken can never be cancelled, so nothing can stop this
                    // call through the token.
                    robot.UpdateRealTime(new CancellationToken());
                    break;

            }
        }

        private void MnimCopyDeals_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var btm = (BaseRobotModel)DtgdRobot.SelectedItem;
                // Deals are looked up by the robot's Code, SettingsName and NumberTerminal, not by
                // the grid keys used in DtgdRobot_SelectionChanged.
                var list = _data.Q.GetStatisticDealsDataSet(btm.Robot.Code, btm.Robot.SettingsName, btm.Robot.NumberTerminal);

                if (list != null)
                {
                    var data = new DataSet();
                    // The table is copied because a DataTable can belong to only one DataSet;
                    // adding the original, still owned by list, to data would throw.
                    DataTable table = list.Tables[0].Copy();

                    data.Tables.Add(table.Copy());
                    Clipboard.SetDataObject(data);
                }
            }
            catch (Exception)
            {
                // Any failure ends here: no selected row, an empty Tables collection or a
                // clipboard error all show the same message.
                MessageBox.Show("Не удалось скопировать.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
       private void BtnStart_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Выбранные роботы остановятся в любом случае.\nХотите удалить вкладки? Если да, данная операция закроет открытые в них роботы.",
                "Внимание", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                var chp = (BaseRobotModel)DtgdRobot.SelectedItem;
                for (int i = 0; i < mainWindow.RobotInformation.Count; i++)
                {
                    // A control matches only when its robot name, grid number and terminal number
                    // all equal the selected robot's.
                    if (((RobotControl)mainWindow.RobotInformation[i]).RobotName == chp.RobotName &&
                        ((RobotControl)mainWindow.RobotInformation[i]).NumberInGrid == chp.NumberInGrid &&
                        ((RobotControl)mainWindow.RobotInformation[i]).NumberTerminal == chp.NumberTerminal)
                    {
                        mainWindow.RobotInformation.Remove(mainWindow.RobotInformation[i]);
                    }
                }

                
            }

            // Runs whether the answer was Yes or No.
            UpdateTableInfoAfterPreTradeEmulation();
        }

        /// <summary>
        /// Обновление таблицы информации, после остановки робота
        /// </summary>
        private void UpdateTableInfoAfterPreTradeEmulation()
        {
            DtgdRobot.IsEnabled = false;

            DtgdRobot.IsEnabled = true;
        }

        private void DtgdRobot_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With no selection, for example after the grid is cleared, the lists keep their
            // contents.
            if ((DtgdRobot.SelectedItem != null))
            {
                // The null-conditional calls cover collections not yet created; AddOrders and the
                // other Add methods create them on first use.
                Orders?.Clear();
                Deals?.Clear();
                PersonalLogs?.Clear();
                CommonLogs?.Clear();
                var chp = (BaseRobotModel)DtgdRobot.SelectedItem;
                // These queries key on Code, RobotName and NumberInGrid, unlike
                // NewDataSourceForTabItem, which uses SettingsName and NumberTerminal.
                var listOrder = _data.Q.GetListTradesOpen(chp.Robot.Code, chp.RobotName, chp.NumberInGrid);
                var listDeal = _data.Q.GetListStatisticDeals(chp.Robot.Code, chp.RobotName,
                        true, chp.NumberInGrid);
                var listLog = _data.Q.GetListPersonalLog(chp.Robot.Code, chp.RobotName,
                        chp.NumberInGrid);
                var listCommon = _data.Q.GetListCommonLog();
                // Empty results add nothing, so a collection that was still null stays null.
                if (listOrder.Count != 0)
                    AddOrders(listOrder);
                if (listDeal.Count != 0) 
                    listDeal.ForEach(AddDeals);
                if (listLog.Count != 0)
                    listLog.ForEach(AddPersonalLog);
                if (listCommon.Count != 0)
                    listCommon.ForEach(AddCommonLog);
            }
        }

        private void SetOrdersToForm(List<TradesOpen> order)
        {
            // BeginInvoke returns at once; AddOrders runs later on the UI thread, and calls queued
            // at the same priority run in the order they were queued.
            _dispatcher.BeginInvoke(new Action(() => AddOrders(order)), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Replaces the contents, because each call clears Orders, so the list passed in is taken
        /// as the full set of open trades. With three trades shown and a call carrying two, two
        /// remain.
        /// </summary>
        private void AddOrders(List<TradesOpen> order)
        {
            // Creating the collection through the property raises the notification, so a binding
            // made while the value was null attaches to the new collection.
            if (Orders == null)
                Orders = new ObservableCollection<TradesOpen>();
            Orders.Clear();
            foreach (var trade in order)
                Orders.Add(trade);
        }

        private void SetDealsToForm(IStatisticDeal deal)
        {
            _dispatcher.BeginInvoke(new Action(() => AddDeals(deal)), DispatcherPriority.Normal);
        }

        private void AddDeals(IStatisticDeal deal)
        {
            // Only StatisticDeals instances can go into Deals; any other IStatisticDeal is
            // dropped.
            var statisticDeal = deal as StatisticDeals;
            if (statisticDeal == null)
                return;
            if (Deals == null)
                Deals = new ObservableCollection<StatisticDeals>();
            // Deals accumulate; only a selection change or NewDataSourceForTabItem resets them.
            Deals.Add(statisticDeal);
        }

        private void SetPersonalLogToForm(PersonalLog log)
        {
            _dispatcher.BeginInvoke(new Action(() => AddPersonalLog(log)), DispatcherPriority.Normal);
        }

        private void AddPersonalLog(PersonalLog log)
        {
            if (PersonalLogs == null)
                PersonalLogs = new ObservableCollection<PersonalLog>();
            // Appends each entry as it comes, with no deduplication or trimming here.
            PersonalLogs.Add(log);
        }

        private void SetCommonLogToForm(PersonalLog log)
        {
            _dispatcher.BeginInvoke(new Action(() => AddCommonLog(log)), DispatcherPriority.Normal);
        }

        private void AddCommonLog(PersonalLog log)
        {
            if (CommonLogs == null)
                CommonLogs = new ObservableCollection<PersonalLog>();
            CommonLogs.Add(log);
        }


        /// <summary>
        /// brm itself is not read; the reload always targets the row selected in DtgdRobot at the
        /// moment the event arrives.
        /// </summary>
        private void NewDataSourceForTabItem(BaseRobotModel brm)
        {
            var robot = (BaseRobotModel)DtgdRobot.SelectedItem;
            // Each list is built as a new collection and assigned through its property, which
            // raises the change so the bound grids switch to it.
            ObservableCollection<PersonalLog> pl = new ObservableCollection<PersonalLog>(_data.Q.GetListPersonalLog(robot.Robot.Code, robot.Robot.SettingsName, robot.Robot.NumberTerminal));
            PersonalLogs = pl;
            ObservableCollection<PersonalLog> cl = new ObservableCollection<PersonalLog>(_data.Q.GetListCommonLog());
            CommonLogs = cl;
            ObservableCollection<StatisticDeals> sd = new ObservableCollection<StatisticDeals>(_data.Q.GetListStatisticDeals(robot.Robot.Code, robot.Robot.SettingsName,
            true, robot.Robot.NumberTerminal));
            Deals = sd;
            ObservableCollection<TradesOpen> to = new ObservableCollection<TradesOpen>(_data.Q.GetListTradesOpen(robot.Robot.Code, robot.Robot.SettingsName, robot.Robot.NumberTerminal));
            Orders = to;
        }

        /// <summary>
        /// The clicked checkbox carries the group name in its ToolTip and its action in Content:
        /// the text Включить starts the group's robots, and any other text stops them.
        /// </summary>
        private void CheckBoxGroup_Click(object sender, RoutedEventArgs e)
        {
             var chbx = (CheckBox)sender;
            foreach (var item in DtgdRobot.Items)
            {
                
                var robotModel = (BaseRobotModel) item;
                // Robots whose GroupName differs from the tooltip are left alone in both branches.
                if (robotModel.GroupName == chbx.ToolTip.ToString() && (string)chbx.Content == "Включить")
                {
                    
                    // Starting runs on the UI thread, one robot after another.
                    robotModel.Robot.UpdateRealTime(default(CancellationToken));
                }
                else if (robotModel.GroupName == chbx.ToolTip.ToString())
                {
                    // Each robot in the group gets its own task, so stopping runs off the UI
                    // thread and this loop does not wait. With three robots in the group, three
                    // tasks start.
                    Task task = new Task(robotModel.Robot.StopRobot);
                    task.Start();
                }
            }
        }

        private void DtgdGroups_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The as cast yields null when the selection is cleared or is not a
            // GroupManageRobotsModel.
            _selectedGroups = DtgdGroups.SelectedItem as GroupManageRobotsModel;
        }

        #endregion
    }
}
