namespace ModulLevelCandle.View
{
    using Adapter;
    using Adapter.Config;
    using Adapter.Logic;

    using CandlePatternTrading;

    using ClassControlsAndStyle.Dialogs;

    using DevExpress.Xpf.Docking;

    using ModulLevelCandle.Config;
    using ModulLevelCandle.Data;

    using ModulSolution.Logic;
    using ModulSolution.Model;
    using ModulSolution.View;
    using ModulSolution.View.UC;

    using DralaTec.Model;
    using DralaTec.Model.Statistics;
    using DralaTec.Model.OrderAndStopOrderModels;

    using BelbeNor.BaseClass;
    using BelbeNor.CommonSettings;
    using BelbeNor.Models;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <inheritdoc cref="DevExpress.Xpf.Docking.DocumentPanel" />
    /// <summary>
    /// Interaction logic for RobotWindow.xaml
    /// *</summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1309:Field names must not begin with underscore", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:Field names must begin with lower-case letter", Justification = "Reviewed.")]
    public partial class RobotWindow : DocumentPanel
    {
        /// <summary>
        /// Replaced in the constructor by the strategy's own list, so robots added here are also
        /// added to the list that Save writes out.
        /// </summary>
        internal ObservableCollection<BaseRobotModel> RobotModels = new ObservableCollection<BaseRobotModel>();

        /// <summary>
        /// Все терменалы.
        /// </summary>
        private AllTerminals _terminals;

        /// <summary>
        /// Путь к файлу роботов.
        /// </summary>
        private readonly string _path;

        /// <summary>
        /// The stratetgy.
        /// </summary>
        private RobotsItem _stratetgy = new RobotsItem();

        /// <summary>
        /// The _logic schemes.
        /// </summary>
        private LogicModuls _logicModuls = new LogicModuls();

        /// <summary>
        /// The _dispatcher.
        /// </summary>
        private Dispatcher _dispatcher;

        /// <summary>
        /// The _data.
        /// </summary>
        private DataModulLevelCandle _data;

        /// <summary>
        /// The _history.
        /// </summary>
        private History _history;

        /// <summary>
        /// The _current robot.
        /// </summary>
        private BaseRobotModel _current_robot = new BaseRobotModel();

        /// <summary>
        /// The property changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChangedInfo;

        /// <summary>
        /// The _personal logs.
        /// </summary>
        private ObservableCollection<PersonalLog> _personalLogs;

        /// <summary>
        /// The _common logs.
        /// </summary>
        private ObservableCollection<PersonalLog> _commonLogs;

        /// <summary>
        /// The _deals.
        /// </summary>
        private ObservableCollection<StatisticDeals> _deals;

        /// <summary>
        /// The _orders.
        /// </summary>
        private ObservableCollection<TradesOpen> _orders;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotWindow"/> class.
        /// *</summary>
        public RobotWindow()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotWindow"/> class.
        /// *</summary>
        /// <param name="robotItem">
        /// The robot item.
        /// </param>
        /// <param name="term">
        /// The terminal.
        /// </param>
        /// <param name="path">
        /// Путь к файлу.
        /// </param>
        /// <param name="logicModul">
        /// The logic modul.
        /// </param>
        /// <param name="dispatcher">
        /// The dispatcher.
        /// </param>
        /// <param name="history">
        /// The history.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public RobotWindow(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul, Dispatcher dispatcher, History history, DataModulLevelCandle data)
        {
            // Controls must exist before the fields below bind to them and before the common log
            // control is set.
            this.InitializeComponent();
            this._data = data;
            this._history = history;
            this._dispatcher = dispatcher;
            // Subscribes to the application Exit so everything is saved when the program closes;
            // the subscription lasts for the whole application lifetime.
            System.Windows.Application.Current.Exit += this.Current_Exit;

            this._stratetgy = robotItem;
            this._logicModuls = logicModul;

            this._terminals = term;
            // This window shares the strategy's list instead of copying it, so adding and removing
            // rows changes the strategy's data directly.
            this.RobotModels = robotItem.BaseRobotModelList;
            this.Caption = robotItem.Stratetgy.NameStratetgy;
            this.DtgdRobot.ItemsSource = this.RobotModels;
            // The data context is the strategy object, not this window, so bindings in the XAML
            // resolve against the strategy.
            this.DataContext = this._stratetgy.Stratetgy;
            this._path = path;

            // Every already loaded robot must feed the common log; these robots did not go through
            // AddRobot or PrepareClone, which attach the handler themselves.
            foreach (var robot in this.RobotModels)
            {
                // Unsubscribing first keeps one subscription per robot if handlers were already
                // attached, so each common log entry is not shown twice.
                robot.OnAddCommonLog -= this.Add_OnCommonLog;
                robot.OnAddCommonLog += this.Add_OnCommonLog;
            }

            var commonLogs = robotItem.Stratetgy.CommonLogs;
            // Copies the stored common logs only when this window's copy is still empty, so
            // existing entries are not doubled.
            if (this.CommonLogs.Count == 0 && commonLogs != null)
            {
                for (var i = 0; i < commonLogs.Count; i++)
                {
                    this.CommonLogs.Add(commonLogs[i]);
                }
            }

            // The log control gets this window's collection, which later gets new entries at index
            // 0 in Add_OnCommonLog.
            this.UcInfoCommonLogs.SetParam(this.CommonLogs);
        }

        #endregion

        /// <summary>
        /// The load.
        /// </summary>
        public void Load()
        {
            // Replaces the pattern list on the shared data object with the one read from the
            // robots file path.
            this._data.PatternModelsList = this._history.LoadPatternList(this._path);
        }

        /// <summary>
        /// The _current_ exit.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Current_Exit(object sender, ExitEventArgs e)
        {
            // Runs on application shutdown so edits made since the last explicit save are not
            // lost.
            this.Save();
        }

        #region Methods - Save MessageBox

        /// <summary>
        /// The save.
        /// </summary>
        public void Save()
        {
            // Patterns are saved first, then the robot list, both under the same base path.
            this._history.SavePatternList(this._data.PatternModelsList, this._path);

            // Virtual deals are stripped out of the trade lists before the robot list is written,
            // so only what the helper returns is persisted.
            var fullRobotList = this._logicModuls.RemoveVirtualDealsFromTradeListBeforeSave(this._stratetgy);
            // The robot list file is the one the plug-in loads (ModLevelCandle.Load).
            this._history.SaveBaseRobotModel(fullRobotList.BaseRobotModelList, this._path, (string)Config.CfgModulCandlePattern.NameMenuCandleLevel + this._stratetgy.Stratetgy.NameStratetgy + (string)Config.CfgModulCandlePattern.FileNameBaseRobot);
        }

        #endregion

        #region Methods - Events Button 

        #region Button Add
        /// <summary>
        /// The add robot.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddRobot(object sender, RoutedEventArgs e)
        {
            // A new robot gets its module events hooked before the dialog opens, so the dialog
            // works with a fully wired robot.
            var robot = new BaseRobotModel();

            // This strategy instance goes to the dialog; AddEvenForModuls below receives a
            // separate new one.
            var reserveStrategy = new CandlePatternStrategy();

            this._logicModuls.AddEvenForModuls(robot, this._stratetgy.Stratetgy, new CandlePatternStrategy());
            new AddNewRobot(robot, this._terminals, this._stratetgy.Stratetgy, reserveStrategy).ShowDialog();

            // A robot whose client code is still null is treated as cancelled and is neither added
            // nor saved.
            if (robot.ClientCode == null)
            {
                return;
            }

            // the dialog may have given the robot its reserve strategy: the robot trades through it
            this._logicModuls.AddEvenForModuls(robot, this._stratetgy.Stratetgy, (DralaTec.ModulScriptModel)robot.ScriptRobot);
            this.RobotModels.Add(robot);
            // New robots must feed the common log just like robots loaded in the constructor.
            robot.OnAddCommonLog += this.Add_OnCommonLog;
            this.DtgdRobot.ItemsSource = this.RobotModels;

            this.Save();
        }

        #endregion

        #region Event Edit
        /// <summary>
        /// The edit robot_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void EditRobot_Click(object sender, RoutedEventArgs e)
        {
            // Nothing selected means nothing to edit.
            if (this.DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;

            if (robot != null)
            {
                var add = new AddNewRobot(robot, this._terminals, this._stratetgy.Stratetgy, new CandlePatternStrategy());
                add.ShowDialog();
                // DialogResult is a nullable bool; Convert.ToBoolean turns null (window closed
                // without a result) into false, so only a confirmed edit is logged and saved.
                if (Convert.ToBoolean(add.DialogResult))
                {
                    this._logicModuls.AddEvenForModuls(robot, this._stratetgy.Stratetgy, (DralaTec.ModulScriptModel)robot.ScriptRobot);
                    // The edit is logged as an on/off event with the message for a restart of the
                    // object.
                    this._logicModuls.SetLogRobotOnandOff("Добавил объект и сделал рестарт", robot, false);
                    this.Save();
                }
            }
        }

        #endregion

        #region Event Copy
        /// <summary>
        /// The copy robot_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CopyRobot_Click(object sender, RoutedEventArgs e)
        {
            // Nothing selected means nothing to copy.
            if (this.DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            // A deep clone keeps the copy's collections and settings apart from the source robot.
            var cloneItem = (BaseRobotModel)ConfigTermins.DeepClone(this.DtgdRobot.SelectedItem as BaseRobotModel);
            // Resets the clone's run state, identity and trades so it does not act as the source
            // robot.
            this.PrepareClone(cloneItem);

            this.RobotModels.Add(cloneItem);
            // The clone must also be in the logic's robot list, besides this window's list.
            this._logicModuls.BaseRobotModelList.Add(cloneItem);
            this._logicModuls.AddEvenForModuls(cloneItem, this._stratetgy.Stratetgy, new CandlePatternStrategy());

            this.Save();
        }

        /// <summary>
        /// The copy checked robots_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CopyCheckedRobots_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var numbers = new StringBuilder();
                // First pass only checks whether any robot is ticked; the joined numbers in the
                // builder are used solely for their length.
                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (!this.RobotModels[i].Check)
                    {
                        continue;
                    }

                    numbers.Append(i + 1);
                    if (i < this.RobotModels.Count - 1)
                    {
                        numbers.Append(", ");
                    }
                }

                // With no robot ticked the user is told so and nothing is copied or saved.
                if (numbers.Length == 0)
                {
                    new DialogMessage("Не отмечено ни одного объекта для копирования!", "Вопрос!");
                    return;
                }

                var da = new DialogOkCancel("Копировать отмеченные объекты?", "Вопрос!");
                if (da.Result == MessageBoxResult.OK)
                {
                    // Clones are appended to the same list being walked; they start unticked, so
                    // the loop passes over them.
                    for (int i = 0; i < this.RobotModels.Count; i++)
                    {
                        if (!this.RobotModels[i].Check)
                        {
                            continue;
                        }

                        var cloneItem = (BaseRobotModel)ConfigTermins.DeepClone(this.RobotModels[i]);
                        this.PrepareClone(cloneItem);

                        this.RobotModels.Add(cloneItem);
                        this._logicModuls.BaseRobotModelList.Add(cloneItem);
                        this._logicModuls.AddEvenForModuls(cloneItem, this._stratetgy.Stratetgy, new CandlePatternStrategy());
                    }
                }

                // Saves even when the user cancels the copy question.
                this.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The prepare clone.
        /// </summary>
        /// <param name="cloneItem">
        /// The clone item.
        /// </param>
        private void PrepareClone(BaseRobotModel cloneItem)
        {
            // A clone starts with no portfolio, a fresh event script, stopped and flat, so it does
            // not trade on the source's account state.
            cloneItem.PortfelName = string.Empty;
            cloneItem.EventBaseScript = new BaseEventScript();
            cloneItem.IsRun = false;
            cloneItem.Check = false;
            cloneItem.CurPosition = 0d;
            // A new GUID keeps the clone apart from the source robot wherever robots are looked up
            // by this id.
            cloneItem.GuidRobotItem = Guid.NewGuid();
            // Orders of the source are not carried over to the copy.
            cloneItem.TradeList.Clear();
            // The copy feeds the common log; this is the only place clones get that handler.
            cloneItem.OnAddCommonLog += this.Add_OnCommonLog;
        }

        #endregion

        #region Event Del
        /// <summary>
        /// The del robot_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DelRobot_Click(object sender, RoutedEventArgs e)
        {
            // Only a selected row can be deleted; cancelling the question leaves everything as is.
            if (this.DtgdRobot.SelectedIndex >= 0)
            {
                var da = new DialogOkCancel("Удалить объект?", "Вопрос!");
                if (da.Result == MessageBoxResult.OK)
                {
                    var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
                    // The robot is removed from its portfolio before it leaves the lists.
                    this._logicModuls.DelRobotFromPortfel(robot);
                    this._logicModuls.BaseRobotModelList.Remove(robot);
                    // Single-row delete does not call Save, so the removal is persisted only at
                    // the next save or at exit.
                    this.RobotModels.Remove(robot);
                }
            }
        }

        /// <summary>
        /// The delete checked robots_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DeleteCheckedRobots_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var numbers = new StringBuilder();
                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (!this.RobotModels[i].Check)
                    {
                        continue;
                    }

                    numbers.Append(i + 1);
                    if (i < this.RobotModels.Count - 1)
                    {
                        numbers.Append(", ");
                    }
                }

                // With no robot ticked the user is told so and nothing is deleted.
                if (numbers.Length == 0)
                {
                    new DialogMessage("Не отмечено ни одного объекта для удаления!", "Вопрос!");
                    return;
                }

                var da = new DialogOkCancel("Удалить отмеченные объекты?", "Вопрос!");
                if (da.Result != MessageBoxResult.OK)
                {
                    return;
                }

                // Removes while walking forward; the index is stepped back after each RemoveAt so
                // the row that moves into slot i is checked too.
                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (!this.RobotModels[i].Check)
                    {
                        continue;
                    }

                    this._logicModuls.DelRobotFromPortfel(this.RobotModels[i]);
                    this._logicModuls.BaseRobotModelList.Remove(this.RobotModels[i]);
                    this.RobotModels.RemoveAt(i);
                    i--;
                }

                // Saved only when the user confirmed the delete.
                this.Save();
            }
            catch
            {
            }
        }

        #endregion
        #endregion

        #region Events Event CheckBox
        /// <summary>
        /// The check box_ checked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The header checkbox ticks or unticks every robot to match its own state; an
            // indeterminate (null) state changes nothing.
            for (int i = 0; i < this.RobotModels.Count; i++)
            {
                var chk = sender as CheckBox;
                if (chk != null)
                {
                    var isChecked = chk.IsChecked;
                    if (isChecked.HasValue) this.RobotModels[i].Check = isChecked.Value;
                }
            }
        }

        /// <summary>
        /// The robot check_ checked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void RobotCheck_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The robot is run_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void RobotIsRun_Click(object sender, RoutedEventArgs e)
        {
            // The click on a run checkbox works on the selected row, which may not be the row
            // whose box was clicked.
            if (this.DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            // Saved before logging, so the new IsRun value from the binding is already stored.
            this.Save();

            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot == null)
            {
                return;
            }

            // IsRun already holds the new value set by the binding, so the branch logs what the
            // user just did.
            if (robot.IsRun)
            {
                this._logicModuls.SetLogRobotOnandOff("Включил объект в таблице", robot, false);
            }
            else
            {
                this._logicModuls.SetLogRobotOnandOff("Выключил объект в таблице", robot, false);
            }
        }

        /// <summary>
        /// The start all click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void StartAllClick(object sender, RoutedEventArgs e)
        {
            // Only ticked robots are started; the start is logged only for robots that were
            // stopped.
            foreach (var robot in this.RobotModels)
            {
                if (!robot.Check)
                {
                    continue;
                }

                if (!robot.IsRun)
                {
                    this._logicModuls.SetLogRobotOnandOff("Включил объект", robot, false);
                }

                robot.IsRun = true;
            }
        }

        /// <summary>
        /// The stop all click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void StopAllClick(object sender, RoutedEventArgs e)
        {
            // Only ticked robots are stopped; robots stopped automatically are stopped without a
            // log entry.
            foreach (var robot in this.RobotModels)
            {
                if (!robot.Check)
                {
                    continue;
                }

                if (robot.IsRun && !robot.IsAutomatStop)
                {
                    this._logicModuls.SetLogRobotOnandOff("Выключил объект", robot, false);
                }

                robot.IsRun = false;
            }
        }

        /// <summary>
        /// The mnit clear data all_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitClearDataAll_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Очистить данные всех объектов?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            // Clears every robot, ticked or not; only ticked robots get a log entry.
            foreach (var robot in this.RobotModels)
            {
                if (robot.Check)
                {
                    this._logicModuls.SetLogRobotOnandOff("Очистил данные объекта", robot, false);
                }

                // The "as" cast gives null if the terminal is not an AbstractTerminal, and the
                // next calls then throw.
                var term = this._terminals.GetTerminal(robot);
                // A running robot is stopped while its statistics are cleared and then started
                // again.
                if (robot.IsRun)
                {
                    robot.IsRun = false;
                    term.CommonLogic.SetStatisticAfterClearData(robot);
                    robot.IsRun = true;
                }
                else
                {
                    term.CommonLogic.SetStatisticAfterClearData(robot);
                }
            }
        }

        /// <summary>
        /// The mnit clear data and stop all_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitClearDataAndStopAll_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Очистить данные и остановить все объекты?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            // Every robot is cleared and running ones stay stopped; no log entry is written here.
            foreach (var robot in this.RobotModels)
            {
                var term = this._terminals.GetTerminal(robot);
                if (robot.IsRun)
                {
                    robot.IsRun = false;
                    term.CommonLogic.SetStatisticAfterClearData(robot);
                    // IsClearData is reset only in the branch for robots that were running.
                    robot.IsClearData = false;
                }
                else
                {
                    term.CommonLogic.SetStatisticAfterClearData(robot);
                }
            }
        }

        /// <summary>
        /// The mnit close pos all_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitClosePosAll_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Вы уверены?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            // Only ticked robots have their positions closed.
            foreach (var robot in this.RobotModels)
            {
                if (!robot.Check)
                {
                    continue;
                }

                this.ClosePositions(robot, "Закрыл позиции объекта");
            }
        }

        /// <summary>
        /// The mnit close and stop all_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitCloseAndStopAll_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Вы уверены?", "Вопрос!");
            if (da.Result == MessageBoxResult.OK)
            {
                foreach (var robot in this.RobotModels)
                {
                    if (!robot.Check)
                    {
                        continue;
                    }

                    // IsStoprobot is set before closing so the robot stops once its positions are
                    // closed.
                    robot.IsStoprobot = true;
                    this.ClosePositions(robot, "Закрыл позиции и остановил объект");
                }
            }
        }

        /// <summary>
        /// The mnit virtaul pos all_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitVirtaulPosAll_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Перевести позиции отмеченных объектов в виртуальные?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            foreach (var robot in this.RobotModels)
            {
                if (!robot.Check)
                {
                    continue;
                }

                // The flag is set on every order in the trade list of each ticked robot, marking
                // positions as virtual.
                foreach (var temp in robot.TradeList)
                {
                    temp.IsFirstInitializationDeal = true;
                }
            }
        }

        /// <summary>
        /// The mnit real pos all_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitRealPosAll_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Перевести позиции отмеченных объектов в реальные?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            foreach (var robot in this.RobotModels)
            {
                if (!robot.Check)
                {
                    continue;
                }

                // The flag is cleared on every order of each ticked robot, marking positions as
                // real.
                foreach (var temp in robot.TradeList)
                {
                    temp.IsFirstInitializationDeal = false;
                }
            }
        }

        /// <summary>
        /// The mnit clear data_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitClearData_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Очистить данные объекта?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            // The question is asked before the selection is checked, so with no selection the
            // confirmation does nothing.
            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot == null)
            {
                return;
            }

            // IsClearData stays true for the whole clear and is reset at the end.
            robot.IsClearData = true;
            this._logicModuls.SetLogRobotOnandOff("Очистил данные объекта", robot, false);
            var term = this._terminals.GetTerminal(robot);
            // A running robot is stopped during the clear and started again afterwards.
            if (robot.IsRun)
            {
                robot.IsRun = false;
                term.CommonLogic.SetStatisticAfterClearData(robot);
                robot.IsRun = true;
            }
            else
            {
                term.CommonLogic.SetStatisticAfterClearData(robot);
            }

            robot.IsClearData = false;
        }

        /// <summary>
        /// The mnit clear data and stop_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitClearDataAndStop_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Очистить данные и остановить объект?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot == null)
            {
                return;
            }

            // The robot is stopped before its statistics are cleared and is not started again.
            var term = this._terminals.GetTerminal(robot);
            robot.IsClearData = true;
            this._logicModuls.SetLogRobotOnandOff("Очистил данные и остановил объект", robot, false);
            robot.IsRun = false;
            term.CommonLogic.SetStatisticAfterClearData(robot);
            robot.IsClearData = false;
        }

        /// <summary>
        /// The mnit close pos_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitClosePos_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Закрыть позиции объекта?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot != null)
            {
                this.ClosePositions(robot, "Закрыл позиции объекта");
            }
        }

        /// <summary>
        /// The mnit close and stop_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitCloseAndStop_Click(object sender, RoutedEventArgs e)
        {
            var da = new DialogOkCancel("Закрыть позиции объекта?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot != null)
            {
                // IsStoprobot is set before closing so the robot stops once its positions are
                // closed.
                robot.IsStoprobot = true;
                this.ClosePositions(robot, "Закрыл позиции и остановил объект");
            }
        }

        /// <summary>
        /// The mnit virtaul pos_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitVirtaulPos_Click(object sender, RoutedEventArgs e)
        {
            // Runs without a confirmation, unlike the versions for all ticked robots.
            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot == null)
            {
                return;
            }

            foreach (var temp in robot.TradeList)
            {
                temp.IsFirstInitializationDeal = true;
            }
        }

        /// <summary>
        /// The mnit real pos_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitRealPos_Click(object sender, RoutedEventArgs e)
        {
            var robot = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robot == null)
            {
                return;
            }

            foreach (var temp in robot.TradeList)
            {
                temp.IsFirstInitializationDeal = false;
            }
        }

        /// <summary>
        /// The close positions.
        /// </summary>
        /// <param name="robot">
        /// The robot.
        /// </param>
        /// <param name="reason">
        /// The log text.
        /// </param>
        private void ClosePositions(BaseRobotModel robot, string reason)
        {
            // The reason is logged before anything is closed, even if the user then declines for a
            // stopped robot.
            this._logicModuls.SetLogRobotOnandOff(reason, robot, false);

            // A running robot is toggled off and back on around setting the flags; the close
            // itself is done by the robot's own logic when it runs.
            if (robot.IsRun)
            {
                // Tells the robot to drop its orders from the trade list after closing.
                robot.IsDelTradeOpenFromTradeList = true;
                robot.IsRun = false;
                foreach (var item in robot.TradeList)
                {
                    // Each order is flagged to cancel its pending orders, close its position and
                    // be removed.
                    item.IsKillOrdersTradeOpen = true;
                    item.IsClosePosTradeOpen = true;
                    item.IsDelTradeOpen = true;
                }

                robot.IsRun = true;
                return;
            }

            // A stopped robot closes nothing until it runs, so the user is asked first whether to
            // start it for this.
            var da = new DialogOkCancel("Объект выключен. Закрыть позиции?", "Вопрос!");
            if (da.Result != MessageBoxResult.OK)
            {
                return;
            }

            robot.IsDelTradeOpenFromTradeList = true;
            foreach (var item in robot.TradeList)
            {
                item.IsKillOrdersTradeOpen = true;
                item.IsClosePosTradeOpen = true;
                item.IsDelTradeOpen = true;
            }

            // The robot is started so that the close flags are acted on; it stays running
            // afterwards.
            robot.IsRun = true;
        }

        /// <summary>
        /// The mnit create many robots_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitCreateManyRobots_Click(object sender, RoutedEventArgs e)
        {
            // A new template robot with module events hooked is passed to the mass creation
            // dialog.
            var robotItem = new BaseRobotModel();
            this._logicModuls.AddEvenForModuls(robotItem, this._stratetgy.Stratetgy, new CandlePatternStrategy());

#if MASS_CREATE_ROBOTS // ModulSolution's MassCreateRobots window is not in its build yet
            var robots = new MassCreateRobots(this.RobotModels, this._terminals, this._stratetgy, this._logicModuls, robotItem);
            robots.ShowDialog();
#endif

            // Saved after the dialog closes, whatever the user did in it.
            this.Save();
        }

        /// <summary>
        /// The mnit mass action_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitMassAction_Click(object sender, RoutedEventArgs e)
        {
            // The selected robot is used as the template; with nothing selected a new wired robot
            // is used instead.
            var robotItem = this.DtgdRobot.SelectedItem as BaseRobotModel;
            if (robotItem == null)
            {
                robotItem = new BaseRobotModel();
                this._logicModuls.AddEvenForModuls(robotItem, this._stratetgy.Stratetgy, new CandlePatternStrategy());
            }

#if MASS_CREATE_ROBOTS // ModulSolution's MassCreateRobots window is not in its build yet
            var robots = new MassCreateRobots(this.RobotModels, this._terminals, this._stratetgy, this._logicModuls, robotItem);
            robots.ShowDialog();
#endif

            this.Save();
        }

        /// <summary>
        /// The mnit to test robot_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MnitToTestRobot_Click(object sender, RoutedEventArgs e)
        {
            // Testing needs exactly one selected robot; zero or several do nothing.
            if (this.DtgdRobot.SelectedItems.Count != 1)
            {
                return;
            }

            // The robot is handed over to the terminal's testing window.
            this._logicModuls.Raise_ToTestRobot(this._stratetgy.Stratetgy, this.DtgdRobot.SelectedItems[0] as BaseRobotModel);
        }

        /// <summary>
        /// The grafik_ on click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Grafik_OnClick(object sender, RoutedEventArgs e)
        {
            // The chart is opened only when exactly one robot is selected.
            if (this.DtgdRobot.SelectedItems.Count == 1)
            {
                new TestGrafik(this.DtgdRobot.SelectedItem as BaseRobotModel, this._logicModuls.MainSettingProp).Show();
            }
        }
        #endregion

        /// <summary>
        /// The dtgd robot_ selection changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DtgdRobot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;

            if (dataGrid != null)
            {
                // The selection may be empty, in which case obj is null and the info views are
                // cleared.
                var obj = dataGrid.SelectedItem as BaseRobotModel;
                this.CurrentRobot(obj);
            }
        }

        #region Current Robot - Load Data

        /// <summary>
        /// The current robot.
        /// </summary>
        /// <param name="robotModel">
        /// The robot model.
        /// </param>
        private void CurrentRobot(BaseRobotModel robotModel)
        {
            // Info is loaded before the null check so an empty selection clears the panels.
            this.LoadInfoStatisticRobot(robotModel);

            // With no robot selected the previous robot stays subscribed to this window's
            // handlers.
            if (robotModel == null)
            {
                return;
            }

            // Handlers leave the previous robot first so only the selected robot updates the info
            // panels.
            if (this._current_robot != null)
            {
                this._current_robot.OnAddPersonalLog -= this.Add_OnLog;
                this._current_robot.OnAddNewDeal -= this.Add_OnAddNewDeal;
                this._current_robot.OnAddTradesOpen -= this.Add_OnAddTradesOpen;
            }

            robotModel.OnAddPersonalLog += this.Add_OnLog;
            robotModel.OnAddNewDeal += this.Add_OnAddNewDeal;
            robotModel.OnAddTradesOpen += this.Add_OnAddTradesOpen;

            // Stored so the next selection can detach from it.
            this._current_robot = robotModel;
        }

        /// <summary>
        /// The load info statistic robot.
        /// </summary>
        /// <param name="robotModel">
        /// The robot model.
        /// </param>
        private void LoadInfoStatisticRobot(BaseRobotModel robotModel)
        {
            try
            {
                var robot = robotModel;

                // New collections are created for each selection rather than cleared, so the
                // controls get fresh instances through SetParam.
                this.PersonalLogs = new ObservableCollection<PersonalLog>();
                if (robot != null)
                {
                    for (var i = 0; i < robot.PersonalLogs.Count; i++)
                    {
                        this.PersonalLogs.Add(robot.PersonalLogs[i]);
                    }
                }

                this.UcInfoPersonalLogs.SetParam(this.PersonalLogs);

                if (robot != null)
                {
                    // Refreshes the count columns of the grid from the robot's current lists.
                    robot.CountPersonalLogs = robot.PersonalLogs.Count;
                }

                this.Orders = new ObservableCollection<TradesOpen>();
                if (robot != null)
                {
                    for (var i = 0; i < robot.TradeList.Count; i++)
                    {
                        this.Orders.Add(robot.TradeList[i]);
                    }
                }

                this.UcInfoOrders.SetParam(this.Orders, this._stratetgy.Stratetgy);

                if (robot != null)
                {
                    robot.CountTradeList = robot.TradeList.Count;
                }

                this.Deals = new ObservableCollection<StatisticDeals>();
                if (robot != null)
                {
                    // Assumes StatisticRobot is a Statistic; any other type throws and is reported
                    // through the catch below.
                    var statistic = robot.StatisticRobot;
                    for (var i = 0; i < statistic.TradeDealsList.Count; i++)
                    {
                        this.Deals.Add(statistic.TradeDealsList[i] as StatisticDeals);
                    }
                }

                // The deals control gets no robot or terminals here.
                this.UcInfoDeals.SetParam(this.Deals, null, null);

                if (robot != null)
                {
                    robot.CountDeals = robot.StatisticRobot.TradeDealsList.Count;
                }

                this.UcDaytatisticView.SetParam(robot);
            }
            catch (Exception ex)
            {
                // Any failure while loading the panels is reported to the terminals instead of
                // being thrown.
                this._terminals.Raise_OnSomething($"Ошибка при назначении робота объекту {ex.Message}");
            }
        }
        #endregion

        /// <summary>
        /// The s_ data grid_ mouse double click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void S_DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click on an empty area with no selection does nothing.
            if (this.DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            var robot = ((DataGrid)sender).SelectedItem as BaseRobotModel;

            if (robot != null)
            {
                var reserveStrategy = new CandlePatternStrategy();
                var add = new AddNewRobot(robot, this._terminals, this._stratetgy.Stratetgy, reserveStrategy);

                add.ShowDialog();
                // Only a confirmed edit is logged and saved; a null DialogResult counts as
                // cancelled.
                if (Convert.ToBoolean(add.DialogResult))
                {
                    this._logicModuls.AddEvenForModuls(robot, this._stratetgy.Stratetgy, (DralaTec.ModulScriptModel)robot.ScriptRobot);
                    this._logicModuls.SetLogRobotOnandOff("Добавил объект и сделал рестарт", robot, false);
                    this.Save();
                }
            }
        }
    }
}
