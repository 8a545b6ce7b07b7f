/*
 * Hosts a docking panel that shows and controls the pair-trading robots of one strategy. It holds
 * a grid of robots, panels for the selected robot's personal logs, orders, deals and order book,
 * and a common log for the whole strategy. The window shares the strategy's robot list by
 * reference, so the buttons and menu items that add, copy, delete, start, stop or clear robots
 * change the strategy's own models. Most changes to the list end with Save, which writes it
 * through History, and Save also runs on application exit. Robot events raised on other threads
 * are sent to the main form's dispatcher before they touch the bound collections. Selecting a row
 * rebuilds the detail collections and moves the log, deal and order subscriptions from the
 * previous robot to the new one.
 */
namespace ModulArbitrage.View
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using ModulArbitrage.Config;
    using ModulArbitrage.Logic;
    using ModulArbitrage.DataModulArbitrage;

    using DevExpress.Xpf.Docking;

    using ModulSolution.Logic;
    using ModulSolution.Model;
    using ModulSolution.View.UC;

    using DralaTec.Data;
    using DralaTec.Model;
    using DralaTec.Model.Interfaces;
    using DralaTec.Model.Statistics;
    using DralaTec.Model.OrderAndStopOrderModels;

    using OrderAndStopOrderModels = DralaTec.Model.OrderAndStopOrderModels;

    using BelbeNor.BaseClass;

    using Adapter;
    using Adapter.Logic;
    using Adapter.Config;

    using ClassControlsAndStyle.Dialogs;

    using View.PairTrade;

    /// <summary>
    /// Логика взаимодействия для RobotWindow.xaml
    /// </summary>
    public partial class RobotWindow : DocumentPanel
    {
        #region Private Fields

        /// <summary>
        /// коллекция роботов
        ///  </summary>
        internal ObservableCollection<BaseRobotModel> RobotModels;

        /// <summary>
        /// Переменная для торговых терминалов
        /// </summary>
        private AllTerminals terminals;

        /// <summary>
        /// Location handed to History.SaveBaseRobotModel on every Save, together with a file name
        /// built from the strategy name.
        /// </summary>
        private readonly string path;

        /// <summary>
        /// Элемент стратегии с коллекцией роботов
        /// </summary>
        private RobotsItem robotsItem;

        /// <summary>
        /// Логик описывает поведение моделей
        /// </summary>
        private LogicModuls logicModuls;

        /// <summary>
        /// Поток из основной формы
        /// </summary>
        private System.Windows.Threading.Dispatcher dispatcher;

        /// <summary>
        /// Persistence helper from the main form; Save writes the robot list through it.
        /// </summary>
        private History history;

        /// <summary>
        /// Выделенный в датагриде робот
        /// </summary>
        private BaseRobotModel selectedRobot;

        #region PersonalLogs

        /// <summary>
        /// персональные логи выбранного робота
        /// </summary>
        private ObservableCollection<PersonalLog> personalLogs;

        #endregion

        #region CommonLogs

        /// <summary>
        /// Backing field for CommonLogs, the log shared by all robots of the strategy;
        /// HandleAddCommonLog inserts entries at the top.
        /// </summary>
        private ObservableCollection<PersonalLog> commonLogs;

        #endregion

        #region Deals

        /// <summary>
        /// Backing field for Deals; LoadRobotInfo rebuilds it from the selected robot's statistics,
        /// and HandleAddNewDeal appends to it.
        /// </summary>
        private ObservableCollection<StatisticDeals> deals;

        #endregion

        #region Orders

        /// <summary>
        /// Backing field for Orders, which mirrors the selected robot's TradeList; ApplyOrders
        /// refills it whenever the robot raises OnAddTradesOpen.
        /// </summary>
        private ObservableCollection<TradesOpen> orders;

        #endregion

        #endregion

        #region Конструкторы

        /// <summary>
        /// конструктор созданый автоматически
        /// </summary>
        public RobotWindow()
        {
            // Starts with a placeholder robot so the first SetParamControl call can unsubscribe
            // from selectedRobot without a null case.
            this.selectedRobot =
                new BaseRobotModel();

            this.robotsItem =
                new RobotsItem();

            // The default constructor only gives every field a usable empty object; the full
            // constructor runs it first and then replaces these with the shared instances.
            this.RobotModels =
                new ObservableCollection<BaseRobotModel>();

            this.logicModuls =
                new LogicModuls();
        }

        /// <summary>
        /// конструктор объекта формы
        /// </summary>
        /// <param name="robotItem">ссылка на родителя - робота</param>
        /// <param name="term">терминал</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RobotWindow(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul, System.Windows.Threading.Dispatcher dispatcher, History history, DataModArbitrage data)
            : this()
        {
            // InitializeComponent must run before the named controls (DtgdRobot, UcInfoCommonLogs,
            // UcInfoDeals) are used below.
            this.InitializeComponent();

            this.history =
                history;

            this.dispatcher =
                dispatcher;

            this.logicModuls = 
                logicModul;

            this.robotsItem =
                robotItem;

            // The same collection object as the strategy's list, not a copy: adding or removing
            // rows here changes robotItem.BaseRobotModelList too.
            this.RobotModels = 
                robotItem.BaseRobotModelList;

            this.terminals =
                term;

            // The panel's title is the strategy name.
            this.Caption = robotItem.Stratetgy.NameStratetgy;

            this.path =
                path;

            this.DtgdRobot.ItemsSource =
                this.RobotModels;

            // Saves the robot list when the application shuts down, so changes made without an
            // explicit Save are still written.
            Application.Current.Exit +=
                (sender, e) => this.Save();

            // Bindings in the XAML resolve against the strategy object, not against this panel.
            this.DataContext =
                this.robotsItem.Stratetgy;

            // Each robot already in the list reports its common-log entries to this window.
            foreach (var robot in this.RobotModels)
            {
                // Removing the handler before adding it means a robot can never carry this handler
                // twice, even if it was subscribed earlier.
                robot.OnAddCommonLog -= this.HandleAddCommonLog;
                robot.OnAddCommonLog += this.HandleAddCommonLog;
            }

            // The strategy's stored common logs are copied in only when the window's collection is
            // still empty and the strategy has a list; with a null list the window starts with no
            // entries.
            if (this.CommonLogs.Count == 0 && robotItem.Stratetgy.CommonLogs != null)
            {
                for (int i = 0; i < robotItem.Stratetgy.CommonLogs.Count; i++)
                {
                    this.CommonLogs.Add(robotItem.Stratetgy.CommonLogs[i]);
                }
            }

            // The common-log control gets the window's collection, so later inserts from
            // InsertLogIntoCommonLogs show up in it.
            this.UcInfoCommonLogs.SetParam(this.CommonLogs);

            // Sets the deal control's columns for pair trading; LoadRobotInfo repeats this after
            // each SetParam.
            this.UcInfoDeals.VisibleColumnsPairTrade();

            // Load has an empty body, so this call does nothing.
            this.Load();
        }


        #endregion
        #region public

        /// <summary>
        /// Метод для загрузки данных
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Load()
        {
        }

        /// <summary>
        /// Метод для сохранения данных
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Save()
        {
            // Saving goes through a copy returned by LogicModuls after virtual deals are taken out
            // of the trade lists; its robot list, not RobotModels, is what gets written.
            var itemToSave =
                this.logicModuls.RemoveVirtualDealsFromTradeListBeforeSave(this.robotsItem);

            // The file name is the strategy name between two resource strings, and the file goes
            // to the path given at construction.
            this.history.SaveBaseRobotModel(
                itemToSave.BaseRobotModelList,
                this.path,
                StringLookup.ResourceStrings.pZ0Ujplrmx(136) +
                this.robotsItem.Stratetgy.NameStratetgy +
                StringLookup.ResourceStrings.pZ0Ujplrmx(124));
        }

        #endregion

        #region Обработчики кнопок

        /// <summary>
        ///     Метод для обработки флажка запуска робота в строке датагрида
        /// </summary>
        /// <param name="sender">Флажок</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunRobot_Click(object sender, RoutedEventArgs e)
        {
            // With no selected row there is nothing to toggle, and the list is not saved either.
            if (this.DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            // The list is saved before the log entry is written, so a selection that is not a
            // BaseRobotModel still leads to a save.
            this.Save();

            BaseRobotModel robot =
                this.DtgdRobot.SelectedItem as BaseRobotModel;

            if (robot == null)
            {
                return;
            }

            // The log message is chosen by the robot's IsRun value at the time of the click: one
            // string when it is true, another when it is false.
            if (robot.IsRun)
            {
                this.logicModuls.SetLogRobotOnandOff(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(296),
                    robot,
                    false);
            }
            else
            {
                this.logicModuls.SetLogRobotOnandOff(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(354),
                    robot,
                    false);
            }
        }

        /// <summary>
        ///     Метод для обработки кнопки добавления робота
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            // The new robot is filled in by the AddNewRobotPairTrade dialog; this handler only
            // decides whether the result is kept.
            var robot =
                new BaseRobotModel();

            DralaTec.Script script =
                new ModulArbitrage.Logic.LogicPairTrade();

            // Events are wired with a fresh LogicPairTrade before the dialog opens, so the dialog
            // works with a robot that already has handlers.
            this.logicModuls.AddEvenForModuls(robot, this.robotsItem.Stratetgy, new ModulArbitrage.Logic.LogicPairTrade());

            AddNewRobotPairTrade addNewRobotPairTrade =
                new AddNewRobotPairTrade(robot, this.terminals, this.robotsItem.Stratetgy, script);

            addNewRobotPairTrade.ShowDialog();

            // A null ClientCode is taken as a cancelled or incomplete dialog: the robot is dropped
            // and nothing is saved.
            if (robot.ClientCode == null)
            {
                return;
            }

            // After the dialog, events are wired again with the script the robot now holds in
            // ScriptRobot; this cast fails if that script is not a ModulScriptModel.
            this.logicModuls.AddEvenForModuls(robot, this.robotsItem.Stratetgy, (DralaTec.ModulScriptModel)robot.ScriptRobot);
            this.RobotModels.Add(robot);

            // New robots get the common-log handler here, as the constructor does for robots that
            // were loaded.
            robot.OnAddCommonLog += this.HandleAddCommonLog;

            this.DtgdRobot.ItemsSource =
                this.RobotModels;

            this.Save();
        }

        /// <summary>
        ///     Метод для обработки пункта очистки данных у отмеченных роботов
        /// </summary>
        /// <param name="sender">Пункт меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitClearDataAll_Click(object sender, RoutedEventArgs e)
        {
            // Acts only on robots whose Check box is set and asks for no confirmation.
            for (int i = 0; i < this.RobotModels.Count; i++)
            {
                if (!this.RobotModels[i].Check)
                {
                    continue;
                }

                // Trade list, position, counter and base-instrument positions are all reset, so
                // the robot keeps no trade state.
                this.RobotModels[i].TradeList.Clear();

                this.RobotModels[i].CurPosition = 0;

                this.RobotModels[i].CountTradeList = 0;

                this.RobotModels[i].FinInfoBaseInstruments.Positions.Clear();

                // Raising the event with the now empty list lets the order panel empty itself
                // through HandleAddTradesOpen, but only when this robot is the selected one.
                this.RobotModels[i].Raise_AddTradesOpen(this.RobotModels[i].TradeList);

                // The log entry uses the same resource string as the single-robot clear in
                // MnitClearData_Click.
                this.logicModuls.SetLogRobotOnandOff(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(418),
                    this.RobotModels[i],
                    false);
            }
        }

        /// <summary>
        ///     Метод устанавливает признак первичной инициализации сделок у отмеченных роботов
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MarkFirstInitializationDeals(object sender, RoutedEventArgs e)
        {
            // The flag is changed only after the user confirms with OK; any other result leaves
            // every order as it was.
            MessageBoxResult result =
                new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(454),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result;

            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // Every TradesOpen of every checked robot gets IsFirstInitializationDeal = true;
            // unchecked robots are skipped.
            for (int i = 0; i < this.RobotModels.Count; i++)
            {
                if (this.RobotModels[i].Check)
                {
                    for (int j = 0; j < this.RobotModels[i].TradeList.Count; j++)
                    {
                        this.RobotModels[i].TradeList[j].IsFirstInitializationDeal = true;
                    }
                }
            }
        }

        /// <summary>
        ///     Метод снимает признак первичной инициализации сделок у отмеченных роботов
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UnmarkFirstInitializationDeals(object sender, RoutedEventArgs e)
        {
            // Mirror of MarkFirstInitializationDeals: after confirmation the flag is set to false
            // on all orders of checked robots.
            MessageBoxResult result =
                new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(656),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result;

            if (result != MessageBoxResult.OK)
            {
                return;
            }

            for (int i = 0; i < this.RobotModels.Count; i++)
            {
                // Check != true skips unchecked robots, as the other loops do.
                if (this.RobotModels[i].Check != true)
                {
                    continue;
                }

                for (int j = 0; j < this.RobotModels[i].TradeList.Count; j++)
                {
                    this.RobotModels[i].TradeList[j].IsFirstInitializationDeal = false;
                }
            }
        }

        /// <summary>
        ///     Метод для обработки пункта очистки данных и остановки всех роботов
        /// </summary>
        /// <param name="sender">Пункт меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitClearDataAndStopAll_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation comes first; after OK, every robot in the list is processed.
            MessageBoxResult result =
                new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(828),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result;

            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // This loop does not test Check, so every robot in the list is processed, checked or
            // not.
            for (int i = 0; i < this.RobotModels.Count; i++)
            {
                // The terminal is looked up per robot, so robots of one strategy can be served by
                // different terminals.
                var terminal = 
                    this.terminals.GetTerminal(this.RobotModels[i]);

                // A running robot is stopped first, its statistics are reset through the terminal
                // logic, and its IsClearData flag is lowered; a stopped robot only has its
                // statistics reset.
                if (this.RobotModels[i].IsRun)
                {
                    this.RobotModels[i].IsRun = false;

                    terminal.CommonLogic.SetStatisticAfterClearData(this.RobotModels[i]);

                    this.RobotModels[i].IsClearData = false;
                }
                else
                {
                    // For a stopped robot, IsRun and IsClearData are left untouched.
                    terminal.CommonLogic.SetStatisticAfterClearData(this.RobotModels[i]);
                }
            }
        }

        /// <summary>
        ///     Метод для обработки пункта закрытия позиций и заявок у отмеченных роботов
        /// </summary>
        /// <param name="sender">Пункт меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitClosePosAll_Click(object sender, RoutedEventArgs e)
        {
            // After OK, each checked robot goes through ClearRobotData with a message for closing
            // positions and orders; the robots are not set to stop.
            MessageBoxResult result =
                new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(974),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result;

            if (result == MessageBoxResult.OK)
            {
                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (this.RobotModels[i].Check)
                    {
                        // ClearRobotData can ask a second confirmation of its own for robots that
                        // are not running.
                        this.ClearRobotData(
                            this.RobotModels[i],
                            StringLookup.ResourceStrings.pZ0Ujplrmx(1156));
                    }
                }
            }
        }

        /// <summary>
        ///     Метод для обработки пункта закрытия позиций и остановки отмеченных роботов
        /// </summary>
        /// <param name="sender">Пункт меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitCloseAndStopAll_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as MnitClosePosAll_Click, with IsStoprobot set on each checked robot and a
            // different log message.
            MessageBoxResult result =
                new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(974),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result;

            if (result == MessageBoxResult.OK)
            {
                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (this.RobotModels[i].Check == true)
                    {
                        // IsStoprobot is set before ClearRobotData, which ends by setting IsRun to
                        // true, so the robot runs again with the stop flag raised.
                        this.RobotModels[i].IsStoprobot = true;

                        this.ClearRobotData(
                            this.RobotModels[i],
                            StringLookup.ResourceStrings.pZ0Ujplrmx(1194));
                    }
                }
            }
        }

        /// <summary>
        ///     Метод помечает все заявки робота на снятие, закрытие позиций и удаление
        /// </summary>
        /// <param name="robot">Робот</param>
        /// <param name="logMessage">Сообщение в журнал</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearRobotData(BaseRobotModel robot, string logMessage)
        {
            // The log entry is written before any check, so it appears even if the user later
            // cancels the inner dialog.
            this.logicModuls.SetLogRobotOnandOff(logMessage, robot, false);

            // A running robot is stopped while its orders are flagged; a stopped robot needs an
            // extra confirmation before anything is flagged.
            if (robot.IsRun)
            {
                robot.IsDelTradeOpenFromTradeList = true;

                robot.IsRun = false;
            }
            else
            {
                // Cancelling here leaves the robot stopped with its orders unflagged, but the log
                // entry above has already been written.
                if (new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(1250),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result != MessageBoxResult.OK)
                {
                    return;
                }

                robot.IsDelTradeOpenFromTradeList = true;
            }

            // Each TradesOpen in the robot's list is marked to have its orders withdrawn, its
            // position closed and itself deleted.
            for (int j = 0; j < robot.TradeList.Count; j++)
            {
                OrderAndStopOrderModels.TradesOpen order = robot.TradeList[j];

                order.IsKillOrdersTradeOpen = true;
                order.IsClosePosTradeOpen   = true;
                order.IsDelTradeOpen        = true;
            }

            // The robot is always left running when the method gets this far, whether it was
            // running before or not, so it can act on the flags set above.
            robot.IsRun = true;
        }

        /// <summary>
        ///     Метод для обработки флажка "Выбрать все роботы"
        /// </summary>
        /// <param name="sender">Флажок</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            // Copies the state of the "select all" box into every robot's Check; later bulk
            // actions test that Check.
            for (int i = 0; i < this.RobotModels.Count; i++)
            {
                CheckBox checkBox = sender as CheckBox;

                // A three-state box in its indeterminate state (IsChecked null) changes nothing.
                if (checkBox != null && checkBox.IsChecked.HasValue)
                {
                    this.RobotModels[i].Check = checkBox.IsChecked.Value;
                }
            }
        }

        /// <summary>
        ///     Метод для обработки кнопки запуска отмеченных роботов
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            // Starts every checked robot; unchecked robots are left alone.
            foreach (var robot in this.RobotModels)
            {
                if (!robot.Check)
                {
                    continue;
                }

                // A start log entry is written only for robots that were stopped, so pressing
                // Start again on a running robot logs nothing.
                if (!robot.IsRun)
                {
                    this.logicModuls.SetLogRobotOnandOff(
                            StringLookup.ResourceStrings.pZ0Ujplrmx(1448),
                            robot,
                            false);
                }

                // IsRun is set to true even if it already was.
                robot.IsRun = true;
            }
        }

        /// <summary>
        ///     Метод для обработки кнопки остановки отмеченных роботов
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            foreach (var robot in this.RobotModels)
            {
                if (!robot.Check)
                {
                    continue;
                }

                // A stop entry is logged only for a running robot without IsAutomatStop; IsRun is
                // still set to false in every case.
                if (robot.IsRun && !robot.IsAutomatStop)
                {
                    this.logicModuls.SetLogRobotOnandOff(StringLookup.ResourceStrings.pZ0Ujplrmx(1508),
                        robot,
                        false);
                }

                // Every checked robot ends up stopped.
                robot.IsRun = false;
            }
        }

        #endregion

        #region Обработчики пунктов контекстного меню

        /// <summary>
        /// The handler has an empty body, so the checked event has no effect in this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckRobot_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Метод обработчик события
        /// Удалить отмеченных роботов
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Any exception inside the try block ends the handler without a message, so the list
            // is not saved in that case.
            try
            {
                StringBuilder messageName = 
                    new StringBuilder();

                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (!this.RobotModels[i].Check)
                    {
                        continue;
                    }

                    // Row numbers in the message are 1-based positions of the checked robots; the
                    // message is only used to find out whether anything is checked.
                    messageName.Append(i + 1);

                    if (i < this.RobotModels.Count - 1)
                    {
                        messageName.Append(StringLookup.ResourceStrings.pZ0Ujplrmx(1574));
                    }
                }

                // With no checked robot an information dialog is created and nothing is deleted.
                if (messageName.Length == 0)
                {
                    new DialogMessage(
                        StringLookup.ResourceStrings.pZ0Ujplrmx(1706), 
                        StringLookup.ResourceStrings.pZ0Ujplrmx(634));

                    return;
                }

                // Deletion goes ahead only after OK.
                if (new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(1582),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result !=
                    MessageBoxResult.OK)
                {
                    return;
                }

                // Removing by index while walking forward needs the i-- below, so the element that
                // moves into slot i is checked too.
                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (!this.RobotModels[i].Check)
                    {
                        continue;
                    }

                    this.logicModuls.DelRobotFromPortfel(this.RobotModels[i]);

                    // The robot is removed from the portfolio and from the list held by
                    // LogicModuls, and then from this window's list, which is also the strategy's
                    // list.
                    this.logicModuls.BaseRobotModelList.Remove(this.RobotModels[i]);

                    // Example: rows [A checked, B checked, C]: at i=0 A is removed and i drops to
                    // -1, the loop raises it to 0, B is removed the same way, then C at 0 is
                    // unchecked and stays.
                    this.RobotModels.RemoveAt(i);

                    // Without this decrement the element after each removed one would be skipped.
                    i--;
                }

                // Saved once after all deletions.
                this.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Метод обработчик события
        /// Копировать отмеченных роботов
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The message is built the same way as in BtnDelete_Click and only serves to
                // detect an empty selection.
                StringBuilder messageName =
                    new StringBuilder();

                for (int i = 0; i < this.RobotModels.Count; i++)
                {
                    if (!this.RobotModels[i].Check)
                    {
                        continue;
                    }

                    messageName.Append(i + 1);

                    if (i < this.RobotModels.Count - 1)
                    {
                        messageName.Append(StringLookup.ResourceStrings.pZ0Ujplrmx(1574));
                    }
                }

                // With nothing checked an information dialog is created and the method returns
                // without saving.
                if (messageName.Length == 0)
                {
                    new DialogMessage(
                        StringLookup.ResourceStrings.pZ0Ujplrmx(1912),
                        StringLookup.ResourceStrings.pZ0Ujplrmx(634));

                    return;
                }

                if (new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(1780),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result ==
                    MessageBoxResult.OK)
                {
                    for (int i = 0; i < this.RobotModels.Count; i++)
                    {
                        if (!this.RobotModels[i].Check)
                        {
                            continue;
                        }

                        // The clone comes from ConfigTermins.DeepClone; the assignments below
                        // reset the state that must not carry over from the source robot.
                        BaseRobotModel robotCopy = (BaseRobotModel)ConfigTermins.DeepClone(this.RobotModels[i]);

                        // The copy starts outside any portfolio, with a new event script, stopped,
                        // unchecked and under a new GuidRobotItem.
                        robotCopy.PortfelName = "";

                        robotCopy.EventBaseScript = new BaseEventScript();

                        robotCopy.IsRun = false;

                        robotCopy.Check = false;

                        // A new Guid keeps the copy from sharing the source robot's identity.
                        robotCopy.GuidRobotItem = Guid.NewGuid();

                        // The clone needs its own common-log subscription, since subscriptions are
                        // wired here per robot.
                        robotCopy.OnAddCommonLog += this.HandleAddCommonLog;

                        robotCopy.CurPosition = 0;

                        // The copy starts with position 0 and no orders, so it does not take over
                        // the source robot's trades.
                        robotCopy.TradeList.Clear();

                        // New copies are appended to the end of the list, unchecked, so the loop
                        // passes over them.
                        this.RobotModels.Add(robotCopy);

                        // Copies are wired with a fresh LogicPairTrade, not with the source
                        // robot's script.
                        this.logicModuls.AddEvenForModuls(robotCopy, this.robotsItem.Stratetgy, new ModulArbitrage.Logic.LogicPairTrade());
                    }
                }

                // Save runs even when the user cancels the confirmation.
                this.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Метод обработчик события
        /// Редактировать строку в датагриде
        /// </summary>
        /// <param name="sender">Датагрид</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BaseRobotModel robot;

            // Editing opens only when exactly one row is selected; a multiple selection is
            // ignored.
            if (this.DtgdRobot.SelectedItems.Count == 1)
            {
                robot = 
                    ((DataGrid)sender).SelectedItem as BaseRobotModel;

                if (robot != null)
                {
                    DralaTec.Script script = 
                        new ModulArbitrage.Logic.LogicPairTrade();

                    AddNewRobotPairTrade addNewRobotPairTrade =
                        new AddNewRobotPairTrade(robot, this.terminals, this.robotsItem.Stratetgy, script);

                    addNewRobotPairTrade.ShowDialog();

                    // DialogResult is a nullable bool; Convert.ToBoolean gives false for null, so
                    // only an explicit true counts as accepted.
                    if (Convert.ToBoolean(addNewRobotPairTrade.DialogResult))
                    {
                        // the dialog may have given the robot its reserve logic: the robot trades through it
                        this.logicModuls.AddEvenForModuls(robot, this.robotsItem.Stratetgy, (DralaTec.ModulScriptModel)robot.ScriptRobot);

                        this.logicModuls.SetLogRobotOnandOff(
                            StringLookup.ResourceStrings.pZ0Ujplrmx(1992),
                            robot,
                            false);

                        this.Save();

                        // The detail panels are rebuilt and re-subscribed for the edited robot,
                        // since its data may have changed.
                        this.SetParamControl(robot);
                    }
                }
            }
        }

        /// <summary>
        /// Метод обработчик события
        /// Открыть окно с редактированием парамертров робота
        /// </summary>
        /// <param name="sender">Контнтекстное меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitEditRobot_Click(object sender, RoutedEventArgs e)
        {
            BaseRobotModel robot;

            // Unlike the double-click, this handler needs only a selected index, not exactly one
            // selected item.
            if (this.DtgdRobot.SelectedIndex >= 0)
            {
                robot = 
                    this.DtgdRobot.SelectedItem as BaseRobotModel;

                if (robot != null)
                {
                    // The script instance comes from the strategy; the module's strategy names none,
                    // so a new LogicPairTrade is taken, as on a double click.
                    DralaTec.Script script =
                        this.logicModuls.GetScriptFromInstance(this.robotsItem.Stratetgy) ?? new ModulArbitrage.Logic.LogicPairTrade();

                    AddNewRobotPairTrade addNewRobotPairTrade =
                        new AddNewRobotPairTrade(robot, this.terminals, this.robotsItem.Stratetgy, script);

                    addNewRobotPairTrade.ShowDialog();

                    if (Convert.ToBoolean(addNewRobotPairTrade.DialogResult))
                    {
                        // the dialog may have given the robot its reserve logic: the robot trades through it
                        this.logicModuls.AddEvenForModuls(robot, this.robotsItem.Stratetgy, (DralaTec.ModulScriptModel)robot.ScriptRobot);

                        this.logicModuls.SetLogRobotOnandOff(
                            StringLookup.ResourceStrings.pZ0Ujplrmx(1992),
                            robot,
                            false);

                        // Unlike the double-click, the detail panels are not refreshed after the
                        // edit.
                        this.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Метод обработчик события
        /// Копировать выделенного робота
        /// </summary>
        /// <param name="sender">Контнтекстное меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitCopyRobot_Click(object sender, RoutedEventArgs e)
        {
            // Copies only the selected row; the Check flags are not used here.
            if (this.DtgdRobot.SelectedIndex < 0)
            {
                return;
            }

            // The clone is reset as in BtnCopy_Click, except that Check keeps the source robot's
            // value.
            BaseRobotModel robotNew = (BaseRobotModel)ConfigTermins.DeepClone(this.DtgdRobot.SelectedItem as BaseRobotModel);

            // The copy gets an empty portfolio name and a fresh event script, so it does not share
            // the source robot's portfolio or event wiring.
            robotNew.PortfelName = "";

            robotNew.EventBaseScript = new BaseEventScript();

            robotNew.IsRun = false;

            robotNew.GuidRobotItem = Guid.NewGuid();

            robotNew.OnAddCommonLog += this.HandleAddCommonLog;

            robotNew.CurPosition = 0;

            robotNew.TradeList.Clear();

            // Appended at the end of the shared list and saved right away.
            this.RobotModels.Add(robotNew);

            // As in BtnCopy_Click, the copy is wired with a fresh LogicPairTrade.
            this.logicModuls.AddEvenForModuls(robotNew, this.robotsItem.Stratetgy, new ModulArbitrage.Logic.LogicPairTrade());

            this.Save();
        }

        /// <summary>
        /// Метод обработчик события
        /// Удалить строку из датагрида
        /// </summary>
        /// <param name="sender">Контнтекстное меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitDelRobot_Click(object sender, RoutedEventArgs e)
        {
            BaseRobotModel robot;

            // Deletes the selected row after OK, without using the Check flags.
            if (this.DtgdRobot.SelectedIndex >= 0)
            {
                if (new DialogOkCancel(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(2066),
                    StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result ==
                    MessageBoxResult.OK)
                {
                    robot = 
                        this.DtgdRobot.SelectedItem as BaseRobotModel;

                    // The robot is removed from the portfolio and from the list held by
                    // LogicModuls, as in BtnDelete_Click.
                    this.logicModuls.DelRobotFromPortfel(robot);

                    this.logicModuls.BaseRobotModelList.Remove(robot);

                    // No Save follows here, so the removal reaches the file on the next Save or on
                    // application exit.
                    this.RobotModels.Remove(robot);
                }
            }
        }

        /// <summary>
        /// Метод обработчик события 
        /// Очистить данные у выделенного робота 
        /// </summary>
        /// <param name="sender">Контнтекстное меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitClearData_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation is asked before the selection is read, so the user may confirm with no
            // robot selected and nothing happens.
            if (new DialogOkCancel(
                StringLookup.ResourceStrings.pZ0Ujplrmx(2148),
                StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result != 
                MessageBoxResult.OK)
            {
                return;
            }

            BaseRobotModel robot =
                this.DtgdRobot.SelectedItem as BaseRobotModel;

            if (robot != null)
            {
                // IsClearData stays raised only while the statistics are being reset, and is
                // lowered again at the end.
                robot.IsClearData = true;

                this.logicModuls.SetLogRobotOnandOff(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(418),
                    robot,
                    false);

                var terminal =
                    this.terminals.GetTerminal(robot);

                // A running robot is stopped for the reset and started again afterwards; a stopped
                // robot stays stopped.
                if (robot.IsRun)
                {
                    robot.IsRun = false;

                    terminal.CommonLogic.SetStatisticAfterClearData(robot);

                    // The robot keeps running after its data is cleared.
                    robot.IsRun = true;
                }
                else
                {
                    terminal.CommonLogic.SetStatisticAfterClearData(robot);
                }

                // IsClearData is lowered in both branches.
                robot.IsClearData = false;
            }
        }

        /// <summary>
        /// Метод обработчик события 
        /// Очистить данные и остановить выделенного робота 
        /// </summary>
        /// <param name="sender">Контнтекстное меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitClearDataAndStop_Click(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel(
                StringLookup.ResourceStrings.pZ0Ujplrmx(2256),
                StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result != 
                MessageBoxResult.OK)
            {
                return;
            }

            // Like MnitClearData_Click, except that the robot stays stopped whatever its state
            // before.
            BaseRobotModel robot =
                this.DtgdRobot.SelectedItem as BaseRobotModel;

            if (robot != null)
            {
                var terminal =
                    this.terminals.GetTerminal(robot);

                // IsClearData is raised only for the duration of the stop and the statistics
                // reset.
                robot.IsClearData = true;

                this.logicModuls.SetLogRobotOnandOff(
                        StringLookup.ResourceStrings.pZ0Ujplrmx(2398),
                        robot,
                        false);

                // The robot is stopped before its statistics are reset.
                robot.IsRun = false;

                terminal.CommonLogic.SetStatisticAfterClearData(robot);

                robot.IsClearData = false;
            }
        }

        /// <summary>
        ///     Метод обработчик события 
        ///     Закрыть позиции и заявки у выделенного робота 
        /// </summary>
        /// <param name="sender">Контнтекстное меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitClosePos_Click(object sender, RoutedEventArgs e)
        {
            // After OK, the selected robot goes through ClearRobotData with the same message as
            // the bulk close; a null selection does nothing.
            if (new DialogOkCancel(
                StringLookup.ResourceStrings.pZ0Ujplrmx(2470),
                StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result != 
                MessageBoxResult.OK)
            {
                return;
            }

            BaseRobotModel robot =
                this.DtgdRobot.SelectedItem as BaseRobotModel;

            if (robot != null)
            {
                this.ClearRobotData(robot, StringLookup.ResourceStrings.pZ0Ujplrmx(1156));
            }
        }

        /// <summary>
        ///     Метод обработчик события 
        ///     Закрыть позиции и остановить выделенного робота 
        /// </summary>
        /// <param name="sender">Контнтекстное меню</param>
        /// <param name="e">Аргументы события</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MnitCloseAndStop_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as MnitClosePos_Click, with IsStoprobot set before ClearRobotData.
            if (new DialogOkCancel(
                StringLookup.ResourceStrings.pZ0Ujplrmx(2470),
                StringLookup.ResourceStrings.pZ0Ujplrmx(634)).Result != 
                MessageBoxResult.OK)
            {
                return;
            }

            BaseRobotModel robot =
                this.DtgdRobot.SelectedItem as BaseRobotModel;

            if (robot != null)
            {
                // IsStoprobot is set first; ClearRobotData then flags the orders and leaves the
                // robot running.
                robot.IsStoprobot = true;

                this.ClearRobotData(robot, StringLookup.ResourceStrings.pZ0Ujplrmx(1194));
            }
        }

        #endregion

        #region Обработчики события выделения робота в датагриде

        /// <summary>
        ///     Метод обработчик события выделения робота
        ///     Устанавливаем выделенного робота и выводим его базовую информацию
        /// </summary>
        /// <param name="sender">Датагрид с выделенным роботом</param>
        /// <param name="e">Аргументы выделенного робота</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DtgdRobot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid dataGrid =
                sender as DataGrid;

            // Only a DataGrid sender is handled.
            if (dataGrid == null)
            {
                return;
            }

            BaseRobotModel robot =
                dataGrid.SelectedItem as BaseRobotModel;

            // A null selection, such as after the selected row was removed, still reaches
            // SetParamControl, which then empties the detail panels.
            this.SetParamControl(robot);
        }

        /// <summary>
        ///     Метод выполняет биндинг выделенного робота с журналами, заявками и стаканом
        /// </summary>
        /// <param name="robot">Выбранный робот в датагриде</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetParamControl(BaseRobotModel robot)
        {
            // The panels are reloaded before the null check, so with no robot they are reset to
            // empty collections.
            this.LoadRobotInfo(robot);

            // With no robot, subscriptions and the order-book binding stay on the previous robot.
            if (robot == null)
            {
                return;
            }

            // Handlers are taken off the previous robot, so its logs, deals and orders no longer
            // reach the panels and it keeps no reference to this window.
            if (this.selectedRobot != null)
            {
                this.selectedRobot.OnAddPersonalLog -= this.HandleAddPersonalLog;

                this.selectedRobot.OnAddNewDeal -= this.HandleAddNewDeal;

                this.selectedRobot.OnAddTradesOpen -= this.HandleAddTradesOpen;
            }

            // From here on the new robot's events update PersonalLogs, Deals and Orders.
            robot.OnAddPersonalLog +=
                this.HandleAddPersonalLog;

            robot.OnAddNewDeal +=
                this.HandleAddNewDeal;

            robot.OnAddTradesOpen +=
                this.HandleAddTradesOpen;

            // selectedRobot has to be updated after the swap, so the next call unsubscribes the
            // right robot.
            this.selectedRobot = robot;

            // The order-book grid is bound directly to the robot's full order book.
            this.DtgdStakan.ItemsSource = robot.FinInfoBaseInstruments.FinInfo.GlassFull;
        }

        /// <summary>
        ///     Метод заполняет журналы, заявки и сделки выбранного робота
        /// </summary>
        /// <param name="a">Выбранный робот</param>
        private void LoadRobotInfo(BaseRobotModel a)
        {
            // Any exception while filling the panels is reported through the terminals'
            // Raise_OnSomething with the exception message.
            try
            {
                BaseRobotModel robot =
                    a;

                // Each collection is replaced with a new one rather than cleared; the setters
                // raise PropertyChangedInfo for the change.
                this.PersonalLogs = new ObservableCollection<PersonalLog>();

                if (robot != null)
                {
                    for (int j = 0; j < robot.PersonalLogs.Count; j++)
                    {
                        this.PersonalLogs.Add(robot.PersonalLogs[j]);
                    }
                }

                // The control gets the new collection, so later inserts from HandleAddPersonalLog
                // show up in it.
                this.UcInfoPersonalLogs.SetParam(this.PersonalLogs);

                if (robot != null)
                {
                    // The robot's counter is set to its log count at the moment of selection.
                    robot.CountPersonalLogs =
                        robot.PersonalLogs.Count;
                }

                // Orders is rebuilt as a copy of TradeList; later changes arrive through
                // HandleAddTradesOpen.
                this.Orders = new ObservableCollection<OrderAndStopOrderModels.TradesOpen>();

                if (robot != null)
                {
                    for (int j = 0; j < robot.TradeList.Count; j++)
                    {
                        this.Orders.Add(robot.TradeList[j]);
                    }
                }

                // The order control also gets the strategy.
                this.UcInfoOrders.SetParam(this.Orders, this.robotsItem.Stratetgy);

                if (robot != null)
                {
                    robot.CountTradeList =
                        robot.TradeList.Count;
                }

                // Deals are taken from the robot's statistics; an entry that is not a
                // StatisticDeals is added as null because of the as cast.
                this.Deals = new ObservableCollection<StatisticDeals>();

                if (robot != null)
                {
                    for (int i = 0; i < robot.StatisticRobot.TradeDealsList.Count; i++)
                    {
                        // The as cast gives null for entries of other types instead of throwing.
                        this.Deals.
                            Add(robot.StatisticRobot.TradeDealsList[i] as StatisticDeals);
                    }
                }

                // The deal control gets null for the last two arguments.
                this.UcInfoDeals.SetParam(this.Deals, null, null);

                this.UcInfoDeals.VisibleColumnsPairTrade();

                if (robot != null)
                {
                    robot.CountDeals =
                        robot.StatisticRobot.TradeDealsList.Count;
                }
            }
            catch (Exception ex)
            {
                // The message is a resource string followed by the exception text.
                this.terminals.Raise_OnSomething(
                    StringLookup.ResourceStrings.pZ0Ujplrmx(2694) +
                    ex.Message);
            }
        }

        #endregion

        #region Обработчики событий перехватывающие события от доменов

        /// <summary>
        ///     Обработчик события из домена
        ///     Перехватываем событие об изменении списка заявок
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleAddTradesOpen(List<TradesOpen> order)
        {
            // The robot may raise this event off the UI thread; CheckAccess tells whether this is
            // the dispatcher's thread, and if not, the update is queued with BeginInvoke without
            // waiting.
            if (!this.dispatcher.CheckAccess())
            {
                // BeginInvoke returns at once, so the robot thread is not blocked by the UI
                // update.
                this.dispatcher.BeginInvoke(
                    new Action(() => this.ApplyOrders(order)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
            else
            {
                this.ApplyOrders(order);
            }
        }

        /// <summary>
        /// Replaces the contents of Orders with the list from the event; it must run on the
        /// dispatcher thread because Orders is bound to the UI.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyOrders(List<TradesOpen> tradesOpen)
        {
            // Cleared and refilled in place, so the control keeps the same collection instance; an
            // empty list leaves the panel empty.
            this.Orders.Clear();

            for (int i = 0; i < tradesOpen.Count; i++)
            {
                this.Orders.Add(tradesOpen[i]);
            }
        }

        /// <summary>
        /// Обработчик события из домена
        /// Перехватываем событие о добавлении новой сделки в список
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleAddNewDeal(IStatisticDeal a)
        {
            // Same dispatcher pattern as HandleAddTradesOpen: direct call on the UI thread, queued
            // call from any other thread.
            if (!this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(
                    new Action(() => this.AddDealToDeals(a)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
            else
            {
                this.AddDealToDeals(a);
            }
        }


        /// <summary>
        /// Appends one deal to Deals on the dispatcher thread; a deal that is not a StatisticDeals
        /// is added as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddDealToDeals(IStatisticDeal a)
        {
            this.Deals.Add(a as StatisticDeals);
        }

        /// <summary>
        ///     Обработчик события из домена
        ///     Перехватываем событие о добавлении нового персонального лога в список
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleAddPersonalLog(PersonalLog a)
        {
            // Same dispatcher pattern, for personal-log entries of the selected robot.
            if (!this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(
                    new Action(() => this.InsertLogIntoPersonalLogs(a)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
            else
            {
                this.InsertLogIntoPersonalLogs(a);
            }
        }


        /// <summary>
        /// Inserts the entry at index 0, so the personal log shows the newest entry first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InsertLogIntoPersonalLogs(PersonalLog a)
        {
            // Insert at 0 places the newest entry at the top of the list.
            this.PersonalLogs.Insert(0, a);
        }

        /// <summary>
        /// Обработчик события из домена
        /// Перехватываем событие о добавлении нового общего лога в список
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleAddCommonLog(PersonalLog a)
        {
            // Called for every robot in the list, not only the selected one; same dispatcher
            // pattern as the other handlers.
            if (!this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(
                    new Action(() => this.InsertLogIntoCommonLogs(a)),
                    System.Windows.Threading.DispatcherPriority.Normal, null);
            }
            else
            {
                this.InsertLogIntoCommonLogs(a);
            }
        }


        /// <summary>
        /// Adds the entry at the top of the common log and updates the counter text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InsertLogIntoCommonLogs(PersonalLog a)
        {
            this.CommonLogs.Insert(0, a);

            // The counter shows the size of the strategy's CommonLogs, not of the window's
            // collection.
            this.TxblCountCommonLogs.Text =
            this.robotsItem.Stratetgy.CommonLogs.Count.ToString();
        }

        #endregion

        #region PropertyChangedInfo

        /// <summary>
        /// Событие об изменении коллекций выделенного робота
        /// </summary>
        public event PropertyChangedEventHandler PropertyChangedInfo;

        /// <summary>
        /// Метод для вызова события
        /// </summary>
        /// <param name="propertyName">Имя свойства</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaisePropertyChangedInfo(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null call.
            PropertyChangedEventHandler handler = this.PropertyChangedInfo;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region PersonalLogs

        /// <summary>
        /// Свойство персональные логи выбранного робота
        /// </summary>
        public ObservableCollection<PersonalLog> PersonalLogs
        {
            get
            {
                // Lazy creation: the getter never returns null, so code can add to it before any
                // setter has run.
                return this.personalLogs ??
                    (this.personalLogs = new ObservableCollection<PersonalLog>());
            }
            set 
            {
                // The event is raised only when a different collection instance is assigned;
                // assigning the same instance is silent.
                if (this.personalLogs != value)
                {
                    this.personalLogs = 
                        value;

                    this.RaisePropertyChangedInfo(
                        StringLookup.ResourceStrings.pZ0Ujplrmx(2612));
                }
            }
        }

        #endregion

        #region CommonLogs

        /// <summary>
        /// Свойство общие логи
        /// </summary>
        public ObservableCollection<PersonalLog> CommonLogs
        {
            get
            {
                // Same lazy creation as PersonalLogs; the constructor can add stored entries
                // before anything is assigned.
                return this.commonLogs ??
                    (this.commonLogs = new ObservableCollection<PersonalLog>());
            }
            set 
            {
                if (this.commonLogs != value)
                {
                    this.commonLogs = 
                        value;

                    this.RaisePropertyChangedInfo(
                        StringLookup.ResourceStrings.pZ0Ujplrmx(2640));
                }
            }
        }

        #endregion

        #region Deals

        /// <summary>
        /// Свойство сделки выбранного робота
        /// </summary>
        public ObservableCollection<StatisticDeals> Deals
        {
            get
            {
                // Never null; HandleAddNewDeal can append even before any robot was selected.
                return this.deals ??
                    (this.deals = new ObservableCollection<StatisticDeals>());
            }
            set 
            {
                if (this.deals != value)
                {
                    this.deals =
                        value;

                    this.RaisePropertyChangedInfo(
                        StringLookup.ResourceStrings.pZ0Ujplrmx(2664));
                }
            }
        }

        #endregion

        #region Orders

        /// <summary>
        /// Свойство заявки выбранного робота
        /// </summary>
        public ObservableCollection<TradesOpen> Orders
        {
            get
            {
                // Never null; ApplyOrders can clear and refill it even before LoadRobotInfo ran.
                return this.orders ??
                    (this.orders = new ObservableCollection<TradesOpen>());
            }
            set 
            {
                if (this.orders != value)
                {
                    this.orders =
                        value;

                    this.RaisePropertyChangedInfo(
                        StringLookup.ResourceStrings.pZ0Ujplrmx(2678));
                }
            }
        }

        #endregion
    }
}
