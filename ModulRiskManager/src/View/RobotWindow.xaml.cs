/*
 * Shows the module's robots in a grid and lets the user start, stop, add, edit, copy and delete
 * them. The robot file is saved after every add, edit, copy and delete. Robots is the RobotsItem's
 * own list, so the grid, the button handlers and Save all work on one collection. Each robot's log
 * and deal events go through the given dispatcher into three collections bound to the log and deal
 * controls. Personal logs and deals are filtered to the robot selected in the grid, while common
 * logs collect entries from every robot.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Adapter;
using Adapter.Config;
using BelbeNor.BaseClass;
using ClassControlsAndStyle.Dialogs;
using DevExpress.Xpf.Docking;
using DralaTec.Model;
using ModulRiskManager.Config;
using ModulRiskManager.Logic;
using ModulSolution.Logic;
using ModulSolution.Model;

namespace ModulRiskManager.View
{
    /// <summary>
    /// Окно риск-менеджера: роботы модуля (счёт и код клиента под контролем), запуск и остановка,
    /// добавление, изменение, копирование и удаление, логи и сделки
    /// </summary>
    public partial class RobotWindow : DocumentPanel
    {
        private readonly RobotsItem _robotItem;
        private readonly AllTerminals _allTerminals;
        private readonly string _pathSave;
        private readonly LogicModuls _logicModul;
        private readonly Dispatcher _dispatcher;
        private readonly History _history;

        /// <summary>
        /// _commonLogs holds entries from all robots, newest first. _personalLogs and _deals are
        /// rebuilt from the selected robot on each selection change, and after that they grow only
        /// with that robot's events.
        /// </summary>
        private readonly ObservableCollection<PersonalLog> _personalLogs = new ObservableCollection<PersonalLog>();
        private readonly ObservableCollection<PersonalLog> _commonLogs = new ObservableCollection<PersonalLog>();
        private readonly ObservableCollection<IStatisticDeal> _deals = new ObservableCollection<IStatisticDeal>();
        /// <summary>
        /// Only the grid's selection handler sets this. The queued event handlers read it when they
        /// run, not when the event fired.
        /// </summary>
        private BaseRobotModel _selected;

        /// <summary>
        /// This is not a copy. Adding to or removing from Robots changes the RobotsItem's list
        /// directly, and that list is what the grid shows and what Save writes.
        /// </summary>
        private ObservableCollection<BaseRobotModel> Robots => _robotItem.BaseRobotModelList;

        public RobotWindow(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul, Dispatcher dispatcher, History history)
        {
            InitializeComponent();
            _robotItem = robotItem;
            _allTerminals = term;
            _pathSave = path;
            _logicModul = logicModul;
            _dispatcher = dispatcher;
            _history = history;
            Caption = robotItem.Stratetgy.NameStratetgy;

            DtgdRobot.ItemsSource = Robots;
            foreach (var robot in Robots)
                Subscribe(robot);
            // Merges every robot's existing common logs and sorts them newest first. Later entries
            // keep the same order because they are inserted at index 0.
            foreach (var log in Robots.SelectMany(r => r.CommonLogs).OrderByDescending(l => l.DateTimeMessage))
                _commonLogs.Add(log);
            UcPersonalLogs.SetParam(_personalLogs);
            UcCommonLogs.SetParam(_commonLogs);
            UcDeals.SetParam(_deals);
        }

        /// <summary>
        /// Роботы с сохраненной папкой стратегии модуля (ее же читает ModRiskManager.Load)
        /// </summary>
        private void Save()
        {
            // The list written is the one on the item this call returns, not _robotItem's own
            // list. History appends the file extension to the name built below.
            var robots = _logicModul.RemoveVirtualDealsFromTradeListBeforeSave(_robotItem).BaseRobotModelList;
            _history.SaveBaseRobotModel(robots, _pathSave, "\\" + _robotItem.Stratetgy.NameStratetgy + "\\StratObrab\\");
        }

        #region Логи и сделки

        private void Subscribe(BaseRobotModel robot)
        {
            // Removing before adding means a robot that is subscribed twice still has only one
            // handler per event. Removing a handler that is not attached does nothing.
            robot.OnAddCommonLog -= Robot_OnAddCommonLog;
            robot.OnAddCommonLog += Robot_OnAddCommonLog;
            robot.OnAddPersonalLog -= Robot_OnAddPersonalLog;
            robot.OnAddPersonalLog += Robot_OnAddPersonalLog;
            robot.OnAddNewDeal -= Robot_OnAddNewDeal;
            robot.OnAddNewDeal += Robot_OnAddNewDeal;
        }

        private void Unsubscribe(BaseRobotModel robot)
        {
            robot.OnAddCommonLog -= Robot_OnAddCommonLog;
            robot.OnAddPersonalLog -= Robot_OnAddPersonalLog;
            robot.OnAddNewDeal -= Robot_OnAddNewDeal;
        }

        private void Robot_OnAddCommonLog(PersonalLog log)
        {
            // BeginInvoke queues the insert on the dispatcher's thread and returns at once, so the
            // bound collection changes only on that thread.
            _dispatcher.BeginInvoke(new Action(() => _commonLogs.Insert(0, log)));
        }

        private void Robot_OnAddPersonalLog(PersonalLog log)
        {
            _dispatcher.BeginInvoke(new Action(() =>
            {
                // The check runs when the queued action executes, so a log from a robot that is no
                // longer selected is dropped.
                if (_selected != null && _selected.PersonalLogs.Contains(log))
                    _personalLogs.Insert(0, log);
            }));
        }

        private void Robot_OnAddNewDeal(IStatisticDeal deal)
        {
            _dispatcher.BeginInvoke(new Action(() =>
            {
                // Deals are appended at the end, unlike logs, so this list keeps the robot's own
                // order.
                if (_selected != null && _selected.StatisticRobot.TradeDealsList.Contains(deal))
                    _deals.Add(deal);
            }));
        }

        private void DtgdRobot_OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // An item that is not a BaseRobotModel, or no selection at all, gives null and leaves
            // both lists empty.
            _selected = DtgdRobot.SelectedItem as BaseRobotModel;
            _personalLogs.Clear();
            _deals.Clear();
            if (_selected == null)
                return;
            foreach (var log in _selected.PersonalLogs)
                _personalLogs.Add(log);
            foreach (var deal in _selected.StatisticRobot.TradeDealsList)
                _deals.Add(deal);
        }

        #endregion

        #region Кнопки

        private void BtnStart_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var robot in Robots.Where(r => r.Check && !r.IsRun))
            {
                robot.IsRun = true;
                _logicModul.SetLogRobotOnandOff("STARTROBOT", robot, false);
            }
        }

        private void BtnStop_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var robot in Robots.Where(r => r.Check && r.IsRun))
            {
                robot.IsRun = false;
                _logicModul.SetLogRobotOnandOff("PAUSEROBOT", robot, false);
            }
        }

        /// <summary>
        /// Новый робот получает логику до окна: окно читает ее параметры (SizeLot - первый)
        /// </summary>
        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var robot = new BaseRobotModel();
            var logic = new LogicModulRiskManager();
            _logicModul.AddEvenForModuls(robot, _robotItem.Stratetgy, logic);
            if (new AddNewRobot(robot, _allTerminals, _robotItem.Stratetgy, logic).ShowDialog() != true)
            {
                // On cancel, the robot is taken out of _logicModul.BaseRobotModelList and never
                // reaches Robots, so nothing is saved.
                _logicModul.BaseRobotModelList.Remove(robot);
                return;
            }
            Robots.Add(robot);
            Subscribe(robot);
            Save();
        }

        private void BtnEdit_OnClick(object sender, RoutedEventArgs e)
        {
            var robot = DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot == null)
                return;
            // The robot's existing ScriptRobot is passed as its logic, so editing keeps the same
            // logic instance. A cancelled dialog skips both the log call and the save.
            if (new AddNewRobot(robot, _allTerminals, _robotItem.Stratetgy, robot.ScriptRobot).ShowDialog() != true)
                return;
            _logicModul.SetLogRobotOnandOff("EDITROBOT", robot, false);
            Save();
        }

        /// <summary>
        /// Копия выбранного робота: остановлена, без позиций и сделок, со своей логикой
        /// </summary>
        private void BtnCopy_OnClick(object sender, RoutedEventArgs e)
        {
            var robot = DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot == null)
                return;
            // The copy gets a new Guid and, below, a new LogicModulRiskManager, so it shares
            // neither identity nor logic state with the original.
            var copy = (BaseRobotModel)ConfigTermins.DeepClone(robot);
            copy.IsRun = false;
            copy.CurPosition = 0;
            copy.GuidRobotItem = Guid.NewGuid();
            copy.TradeList.Clear();
            _logicModul.AddEvenForModuls(copy, _robotItem.Stratetgy, new LogicModulRiskManager());
            Robots.Add(copy);
            Subscribe(copy);
            Save();
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // ToList collects the checked robots before the loop, because removing from Robots
            // while a Where over it is being enumerated would throw.
            var robots = Robots.Where(r => r.Check).ToList();
            if (robots.Count == 0)
            {
                new DialogMessage("Не отмечен ни один робот", "ВНИМАНИЕ");
                return;
            }
            if (new DialogOkCancel("Удалить отмеченных роботов?", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
                return;
            foreach (var robot in robots)
            {
                // Each robot is stopped and unsubscribed before removal, so the window no longer
                // reacts to its events.
                robot.IsRun = false;
                Unsubscribe(robot);
                _logicModul.BaseRobotModelList.Remove(robot);
                Robots.Remove(robot);
            }
            Save();
        }

        #endregion
    }
}
