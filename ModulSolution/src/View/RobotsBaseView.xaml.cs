/*
 * Code-behind for a WPF view whose grid DtgdRobot lists robots as BaseRobotModel rows. Start,
 * stop, check-box and position handlers follow the same path: they take the selected row as a
 * robot, usually confirm through MyDialog or Environment.ShowMessaBoxN, then change IsScan, start,
 * clear or flatten the robot's QuikService, and most of them raise
 * LogicRobots.ExecuteMultipleQuik. A selection change rebuilds four observable collections
 * (Orders, Deals, PersonalLogs, CommonLogs) from the robot's trader and statistics. Each
 * collection is first replaced through a property setter that raises PropertyChangedInfo, then
 * filled by Add methods that marshal onto _dispatcher's thread. Mouse handlers record the pressed
 * row, start a drag on the first move and reset the drag flag on release.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter;
using ModulSolution.Config;
using ModulSolution.Logic;
using DralaTec.Model;
using ModulSolution.Model;
using BelbeNor.Config;
using BelbeNor.Controllers;
using StyleAndControls.Styles;
using Controls = System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.BaseClass;
using DralaTec.Model.Statistics;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ModulSolution.Helpers;


namespace ModulSolution.View
{
    /// <summary>
    /// Логика взаимодействия для RobotsBaseView.xaml
    /// </summary>
    public partial class RobotsBaseView
    {
        #region Поля

        History history;

        /// <summary>
        /// Readonly, so only the constructors assign it: the default constructor stores the fixed
        /// name "Indicators", the overloaded one stores its path argument.
        /// </summary>
        private readonly string _path;

        /// <summary>
        /// Assigned only by the overloaded constructor; read by the column check-box handlers and
        /// by KillOrdersClosePos, which takes the terminal name from it for the client-code lookup.
        /// </summary>
        private RobotsItem _robotsItem;

        /// <summary>
        /// Assigned only by the overloaded constructor; UpdateInfo overwrites its Robots list with
        /// a list holding just the selected robot.
        /// </summary>
        private LogicModuls _logicModuls;

        /// <summary>
        /// Thread owner used by every Add method: CheckAccess decides between adding inline and
        /// marshalling through Invoke, so the collections change on this dispatcher's thread.
        /// </summary>
        private Dispatcher _dispatcher;
        #endregion

        private bool _isLoad;

        /// <summary>
        /// Private delegate behind the PropertyChangedInfo event; subscribers are combined into it
        /// by the event accessors and called by RaisePropertyChangedInfo.
        /// </summary>
        private PropertyChangedEventHandler PropertyChanged;

        #region Конструктор
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public RobotsBaseView()
        {
            InitializeComponent();
            // Without a path argument the view falls back to this fixed folder name.
            const string path = "Indicators";
            _path = path;
            // The view's own Dispatcher is used here, so collection updates made on the UI thread
            // run inline.
            _dispatcher = Dispatcher;
        }

        /// <summary>
        /// Перегруженный Конструктор
        /// </summary>
        /// <param name="robotItem"></param>
        /// <param name="term"></param>
        /// <param name="path"></param>
        /// <param name="logicModul"></param>
        /// <param name="dispatcher"></param>
        public RobotsBaseView(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul, Dispatcher dispatcher)
        {
            InitializeComponent();
            // The dispatcher passed in, not the view's own, later decides whether collection
            // updates need marshalling.
            _robotsItem = robotItem;
            _path = path;
            _logicModuls = logicModul;
            _dispatcher = dispatcher;
        }
        #endregion

        #region Обработчики событий

        private void ChbxColumnVisible_Checked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_robotsItem.NameIndicator))
            {
                return;
            }
        }

        private void ChbxColumnVisible_Unchecked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_robotsItem.NameIndicator))
            {
                return;
            }
        }

        /// <summary>
        /// Reordering a column by dragging its header routes straight to SaveColumn.
        /// </summary>
        private void DtgdRobot_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            SaveColumn();
        }

        private void SaveColumn()
        {
            if (_isLoad)
            {
                return;
            }
        }

        private void SetDynamicTable(StratetgyItem stratetgy)
        {
            try
            {
            }
            catch (Exception exeption)
            {
                MessageBox.Show(exeption.ToString());
                return;
            }
        }

        public void SetBindingForTable(StratetgyItem stratetgy)
        {
            SetDynamicTable(stratetgy);
        }

        public void SetBindingForMainTable(StratetgyItem stratetgy)
        {
            SetDynamicTable(stratetgy);
        }

        #region Для закрытия приложения
        private void CloseAppliaction(object sender, ExitEventArgs e)
        {
        }
        #endregion

        public void Save()
        {

        }


        /// <summary>
        /// The cell's check box is bound OneWay to IsScan, so the click writes the new state to the
        /// model here. When the box is checked, a confirmation dialog is shown and the robot starts
        /// only when the user answers Yes; otherwise IsScan is set back to false.
        /// </summary>
        private void ChbxOnOff_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The robot acted on comes from the grid selection, not from the sender; no
                // selection, or a selected item that is not a BaseRobotModel, ends the handler
                // without any message.
                var item = DtgdRobot.SelectedItem;
                if (item == null)
                    return;

                var robot = item as BaseRobotModel;

                if (robot == null)
                {
                    return;
                }

                // Convert.ToBoolean of a null object returns false, so a sender that is not a
                // CheckBox, or an indeterminate box (IsChecked null), counts as unchecked.
                var check = Convert.ToBoolean((sender as CheckBox)?.IsChecked);

                robot.IsScan = check;

                if (robot.IsScan != check)
                {
                    robot.IsScan = check;
                }

                if (check)
                {
                    // The dialog text is "Запустить " followed by item.ToString(), so it shows
                    // whatever the robot model's ToString returns.
                    var dial = new MyDialog("Запустить " + item, "", WindowType.WarningClearAndCancel) { Title = "Внимание!!!" };
                    dial.ShowDialog();
                    // The answer is read from DialogResult after ShowDialog returns; Yes is the
                    // only value that lets the start go ahead.
                    MessageBoxResult dialogResult = dial.DialogResult;
                    if (MessageBoxResult.Yes != dialogResult)
                    {
                        robot.IsScan = false;
                        return;
                    }
                    // Start may not succeed; robot.Clear runs only when the service then reports
                    // IsStart, so the robot's data is reset only for a service that is running.
                    robot.QuikService.Start();
                    if (robot.QuikService.IsStart)
                    {
                        robot.Clear();
                    }
                }
                else
                {
                    // Unchecking needs no confirmation: the service is cleared at once, while the
                    // robot's own data is left as it is.
                    robot.QuikService.Clear();
                }

                // Reached after both the start and the stop branch; a declined dialog returns
                // earlier, so a cancelled start does not raise the flag.
                LogicRobots.ExecuteMultipleQuik = true;
            }
            catch (Exception error)
            {
                // Any exception in the handler is passed to the shared ExceptionController and
                // does not leave the event handler.
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        /// <summary>
        /// Same as ChbxOnOff_OnClick, except that the robot is started only when the dialog returns
        /// Yes. IsScan is set before the dialog is shown and set back to false for any other answer.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = DtgdRobot.SelectedItem;
                if (item == null)
                    return;

                var robot = item as BaseRobotModel;

                if (robot == null)
                {
                    return;
                }

                // As in ChbxOnOff_OnClick, a null IsChecked or a non-CheckBox sender is read as
                // false.
                var check = Convert.ToBoolean((sender as CheckBox)?.IsChecked);

                robot.IsScan = check;

                if (robot.IsScan != check)
                {
                    robot.IsScan = check;
                }

                if (check)
                {
                    var dial = new MyDialog("Запустить " + item, "", WindowType.WarningClearAndCancel) { Title = "Внимание!!!" };
                    dial.ShowDialog();
                    MessageBoxResult dialogResult = dial.DialogResult;

                    if (MessageBoxResult.Yes == dialogResult)
                    {
                        // A robot's data is cleared only when the service reports IsStart after
                        // Start.
                        robot.QuikService.Start();
                        if (robot.QuikService.IsStart)
                        {
                            robot.Clear();
                        }
                    }
                    else
                    {
                        robot.IsScan = false;
                    }
                }
                else
                {
                    // The unchecked path clears the service without asking and leaves the robot's
                    // data untouched.
                    robot.QuikService.Clear();
                }

                // Raised after every path that does not throw, including a declined start; unlike
                // ChbxOnOff_OnClick, a No answer does not return early.
                LogicRobots.ExecuteMultipleQuik = true;
            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        /// <summary>
        /// Unlike the check-box handlers, this button changes IsScan only after the user answers
        /// Yes, so cancelling leaves the model exactly as it was.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = DtgdRobot.SelectedItem;
                if (item == null)
                    return;

                var robot = item as BaseRobotModel;

                if (robot == null)
                {
                    return;
                }
                var dial = new MyDialog("Запустить " + item, "", WindowType.WarningClearAndCancel) { Title = "Внимание!!!" };
                dial.ShowDialog();
                MessageBoxResult dialogResult = dial.DialogResult;

                if (MessageBoxResult.Yes != dialogResult)
                {
                    return;
                }

                // Scanning is marked on before Start, and robot.Clear runs only if the service
                // then reports IsStart.
                robot.IsScan = true;
                robot.QuikService.Start();
                if (robot.QuikService.IsStart)
                {
                    robot.Clear();
                }
                LogicRobots.ExecuteMultipleQuik = true;
            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        /// <summary>
        /// After Yes, scanning is turned off and the service cleared; the robot's own data is kept
        /// (the clear-data handlers also call robot.Clear).
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = DtgdRobot.SelectedItem;
                if (item == null)
                    return;

                var robot = item as BaseRobotModel;

                if (robot == null)
                {
                    return;
                }
                var dial = new MyDialog("Остановить " + item, "", WindowType.WarningClearAndCancel) { Title = "Внимание!!!" };
                dial.ShowDialog();
                MessageBoxResult dialogResult = dial.DialogResult;
                if (MessageBoxResult.Yes != dialogResult)
                {
                    return;
                }

                robot.IsScan = false;

                robot.QuikService.Clear();

                LogicRobots.ExecuteMultipleQuik = true;
            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {            
            try
            {
                var item = DtgdRobot.SelectedItem;
                if (item == null)
                    return;

                var robot = item as BaseRobotModel;

                if (robot == null)
                {
                    return;
                }

                // A null IsChecked or a sender that is not a CheckBox is read as false.
                var check = Convert.ToBoolean((sender as CheckBox)?.IsChecked);

                robot.IsScan = check;

                if (robot.IsScan != check)
                {
                    robot.IsScan = check;
                }

                if (check)
                {
                    var dial = new MyDialog("Запустить " + item, "", WindowType.WarningClearAndCancel) { Title = "Внимание!!!" };
                    dial.ShowDialog();
                    MessageBoxResult dialogResult = dial.DialogResult;

                    // Any answer other than Yes returns before the service is touched and before
                    // ExecuteMultipleQuik is raised.
                    if (MessageBoxResult.Yes != dialogResult)
                    {
                        return;
                    }
                }
                robot.QuikService.Start();
                if (robot.QuikService.IsStart)
                {
                    robot.Clear();
                }
                LogicRobots.ExecuteMultipleQuik = true;
            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        /// <summary>
        /// Context-menu entries and toolbar buttons forward to the same ClickButton handlers,
        /// passing sender and arguments unchanged, so edit, copy, delete and add behave the same
        /// from either place.
        /// </summary>
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e) =>
            ClickButton.UserControl_Robots_btnEdit_Click(sender, e);

        private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e) =>
            ClickButton.UserControl_Robots_btnCopy_Click(sender, e);

        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e) =>
            ClickButton.UserControl_Robots_btnDelete_Click(sender, e);

        private void Button_AddRow_Click(object sender, RoutedEventArgs e) =>
            ClickButton.UserControl_Robots_btnAdd_Click(sender, e);

        private void btnDelete_Click(object sender, RoutedEventArgs e) =>
            ClickButton.UserControl_Robots_btnDelete_Click(sender, e);

        private void btnCopy_Click(object sender, RoutedEventArgs e) =>
            ClickButton.UserControl_Robots_btnCopy_Click(sender, e);
       

        /// <summary>
        /// A double-click anywhere on the grid opens the edit handler; the mouse arguments are
        /// passed where RoutedEventArgs are expected, since they derive from it.
        /// </summary>
        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ClickButton.UserControl_Robots_btnEdit_Click(sender, e);
        }

        private void btnClearData_Click(object sender, RoutedEventArgs e)
        {
            var item = DtgdRobot.SelectedItem;
            if (item == null)
                return;

            // Confirmation here uses the ErrorOk dialog type, not the Warning type used by the
            // start and stop handlers.
            var dial = new MyDialog("Очистить ?", "", WindowType.ErrorOk)
            { Title = "На внимание!!!" };

            // Only a ShowDialog result of true goes on; false and null both leave the robot
            // untouched. On success the service is cleared before the robot's own data.
            if (dial.ShowDialog() == true)
            {
                if (((BaseRobotModel)item).QuikService == null |
                    ((BaseRobotModel)item).QuikService == null)
                {
                    MessageBox.Show("Невозможно очистить данные для робота! ");
                    return;
                }
                else
                {
                    ((BaseRobotModel)item).QuikService.Clear();
                    ((BaseRobotModel)item).Clear();
                }
            }
        }

        /// <summary>
        /// The "all" menu entries forward to the matching Button_* handlers with the same sender
        /// and arguments.
        /// </summary>
        private void MnitClearDataAndStopAll_OnClick(object sender, RoutedEventArgs e) => Button_Click_ClearAndStopAll(sender, e);
        private void MnitClearDealsAll_OnClick(object sender, RoutedEventArgs e) => Button_Click_ClearAll(sender, e);
        private void MnitClosePosAll_OnClick(object sender, RoutedEventArgs e) => Button_FLAT_ALL(sender, e);
        private void MnitCloseAndStopAll_OnClick(object sender, RoutedEventArgs e) =>
           Button_FLAT_ALL_AND_STOP_SCAN(sender, e);

        private void MnitClearData_OnClick(object sender, RoutedEventArgs e)
        {
            var item = DtgdRobot.SelectedItem;
            if (item == null)
                return;

            // Same flow as btnClearData_Click: ShowDialog must return true, then the service and
            // then the robot's data are cleared.
            var dial = new MyDialog("Очистить ?", "", WindowType.ErrorOk)
            { Title = "На внимание!!!" };

            if (dial.ShowDialog() == true)
            {
                if (((BaseRobotModel)item).QuikService == null |
                    ((BaseRobotModel)item).QuikService == null)
                {
                    MessageBox.Show("Невозможно очистить данные для робота! ");
                    return;
                }
                ((BaseRobotModel)item).QuikService.Clear();
                ((BaseRobotModel)item).Clear();
            }
        }

        /// <summary>
        /// The single-robot menu entries forward to the matching Button_* handlers with the same
        /// sender and arguments.
        /// </summary>
        private void MnitClearDataAndStop_OnClick(object sender, RoutedEventArgs e) =>
            Button_Click_ClearAndStop(sender, e);
        private void MnitClearDeals_OnClick(object sender, RoutedEventArgs e) =>
            Button_Click_Clear(sender, e);

        private void MnitClosePos_OnClick(object sender, RoutedEventArgs e) =>
            Button_FLAT(sender, e);
        private void MnitCloseAndStop_OnClick(object sender, RoutedEventArgs e) =>
            Button_FLAT_AND_STOP_SCAN(sender, e);

        /// <summary>
        /// Turns off scanning, cancels the robot's active orders, waits until its real and virtual
        /// positions agree, asks the terminal to flatten and then turns scanning back on. The mes
        /// text is shown in each ShowMessaBoxN prompt; a Cancel answer at any prompt returns with
        /// IsScan left false.
        /// </summary>
        private void KillOrdersClosePos(BaseRobotModel item, string mes)
        {
            // Shared terminal access; when it is null, no orders are cancelled and Flat is
            // skipped.
            var client = AllTerminals.InstanceAllTerminals;
            int timeout = 0;
            // Without a trader portfolio, the global source is asked for it by name until its
            // State is Done. Each failed pass sleeps 100 ms; after ten sleeps (about one second)
            // the eleventh failed pass shows an error dialog and returns before IsScan is changed.
            if (item.Trader.Portfolio == null)
            {
                var init = LogicRobots.Global;

                while (init.State != PortfolioState.Done)
                {
                    init.GetPortfolio(item.Trader.PortfolioName);
                    if (timeout < 10)
                    {
                        timeout++;
                        Thread.Sleep(100);
                    }
                    else
                    {
                        new MyDialog("Связь с портфелем отсутствует!(Global)", init.ToString(), WindowType.ErrorOk).ShowDialog();
                        return;
                    }
                }
            }
            // From here on every early return leaves IsScan false; it is set back to true only
            // after Flat.
            item.IsScan = false;

            // The loop over Orders runs inside the trader's Locker, so other code that takes the
            // same lock cannot change the list mid-loop.
            lock (item.Trader.Locker)
            {
                ///если есть клиентский портфель то его содержимое
                if (client != null)
                {
                    // The client code comes from the client portfolio found by the trader's
                    // portfolio name; when no such portfolio exists, it is looked up by terminal
                    // name through SqlQuerys.
                    var clPortfel = client.GetPortfolioFromUserName(item.Trader.PortfolioName);
                    foreach (var ord in item.Trader.Orders)
                    {
                        // Only orders in the Active state are sent to KillOrder; orders in any
                        // other state are skipped.
                        if (ord.Order.State != OrderState.Active)
                        {
                            continue;
                        }
                        if (clPortfel != null)
                        {
                            client.KillOrder(ord.Order, clPortfel.ClientCode,
                                item.Trader.PortfolioName);
                        }
                        else
                        {
                            client.KillOrder(ord.Order, SqlQuerys.GetClientCode(_robotsItem.NameTerminal), item.Trader.PortfolioName);
                        }
                    }
                }
            }
            // Counts the 500 ms waits in the reconciliation loop below.
            int timeout1 = 0;

            var portfolio = item.Trader.Portfolio;

            Position position = null;

            // Takes the last position in the portfolio that has contracts and whose ISIN equals
            // the robot name. If none matches, position stays null and totalPosition is 0.
            foreach (var position_i in portfolio.Positions)
            {
                if (position_i.Value.Contracts.Count != 0 && position_i.Value.ISIN == item.Name)
                {
                    position = position_i.Value;
                }
            }

            // A missing position and a null CurrentPos both give 0: the null-conditional yields
            // null, and ?? turns it into 0.
            var totalPosition = position?.CurrentPos.GetValueOrDefault() ?? 0;
            var virtualTotalPosition =
                portfolio.GetPosition(item.Name, item.TypeMoney).VirtualPosition;
            // When real and virtual totals are both zero there is nothing to reconcile, so the
            // user is prompted once; Cancel aborts, otherwise the loop is skipped and Flat still
            // runs.
            if (totalPosition == virtualTotalPosition && totalPosition == 0)
            {
                if (Environment.ShowMessaBoxN(mes, 300) == Environment.MessageForUser.Cancel)
                {
                    return;
                }
            }
            // Each pass prompts and then waits 500 ms. For example, passes 1 to 9 only prompt and
            // sleep (timeout1 reaches 1..9); on pass 10 timeout1 becomes 10, a second prompt
            // follows and both totals are re-read, and every later pass re-reads them as well.
            while (totalPosition != virtualTotalPosition)
            {
                if (Environment.ShowMessaBoxN(mes, 300) == Environment.MessageForUser.Cancel)
                {
                    return;
                }
                Thread.Sleep(500);
                timeout1++;
                if (timeout1 < 10)
                {
                    continue;
                }
                if (Environment.ShowMessaBoxN(mes, 300) == Environment.MessageForUser.Cancel)
                {
                    return;
                }
                totalPosition = position?.CurrentPos.GetValueOrDefault() ?? 0;
                virtualTotalPosition = portfolio.GetPosition(item.Name,item.TypeMoney).VirtualPosition;
            }
            // Flat is only sent when client is not null, using the robot's TypeMoney, name and
            // portfolio name.
            client?.Flat(item.TypeMoney, item.Name, item.Trader.PortfolioName);
            item.IsScan = true;
        }

        private void BtnGrafik_Click(object sender, RoutedEventArgs e)
        {
            BaseRobotModel selectedRobot = DtgdRobot.SelectedItem as BaseRobotModel;
            if (selectedRobot == null)
            {
                return;
            }

            // The prefix from GetPatchOrLocal is used as is, so it must already end with a
            // separator. For example, a prefix "D:\Data\" with TypeMoney "A" and Name "B" gives
            // "D:\Data\Graph/A/B".
            var path = $"{AllTerminals.InstanceAllTerminals.GetPatchOrLocal()}Graph/{selectedRobot.TypeMoney}/{selectedRobot.Name}";
            if (!Directory.Exists(path))
            {
                MessageBox.Show("Грфик не найден");
                return;
            }
            // The folder is opened in Windows Explorer; a missing folder is reported instead.
            Process.Start("explorer.exe", path);
        }

        

        /// <summary>
        /// Only a selected BaseRobotModel refreshes the tables; clearing the selection leaves the
        /// last robot's data on screen.
        /// </summary>
        private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DtgdRobot?.SelectedItem != null)
            {
                var robot = DtgdRobot.SelectedItem as BaseRobotModel;

                if (robot == null)
                {
                    return;
                }
                UpdateInfo(robot);
            }
        }

        /// <summary>
        /// Rebuilds the tables for one robot: all four collections are reset first, then filled
        /// from the trader and statistics, buy orders before sell orders. The robot's seven update
        /// flags are set to true only after the tables are filled.
        /// </summary>
        private void UpdateInfo(BaseRobotModel baseRobotModel)
        {
            // The module's robot list is replaced by a new list that holds only this robot.
            _logicModuls.Robots = new List<BaseRobotModel>() { baseRobotModel };

            // Each Set call with null replaces its collection with a new empty one and raises
            // PropertyChangedInfo, so bound views switch to the fresh instance before any items
            // arrive.
            SetCommonLogToForm(null);
            SetOrdersToForm(null);
            SetDealsToForm(null);
            SetPersonalLogToForm(null);
            if (baseRobotModel.Trader.InputBuyOrders != null)
            {
                AddOrders(baseRobotModel.Trader.InputBuyOrders);
            }
            if (baseRobotModel.Trader.InputSellOrders != null)
            {
                AddOrders(baseRobotModel.Trader.InputSellOrders);
            }
            if (baseRobotModel.Trader.CommonLogs != null)
            {
                foreach (PersonalLog log in baseRobotModel.Trader.CommonLogs)
                {
                    AddCommonLog(log);
                }
            }

            if (baseRobotModel.Statistics.Deals != null)
            {
                foreach (var item in baseRobotModel.Statistics.Deals)
                {
                    AddDeals(item);
                }
            }

            if (baseRobotModel.Trader.PersonalLogs != null)
            {
                foreach (PersonalLog log in baseRobotModel.Trader.PersonalLogs)
                {
                    AddPersonalLog(log);
                }
            }

            baseRobotModel.UseInfo = true;
            baseRobotModel.TradingEvent = true;
            baseRobotModel.TradingOrder = true;
            baseRobotModel.TradingStatistics = true;
            baseRobotModel.UpdateQuickTableEvent = true;
            baseRobotModel.UpdateQuickTableOrders = true;
            baseRobotModel.UpdateQuickTableStatistics = true;
        }

        private void UpdateTableInfoAfterPreTradeEmulation()
        {
            var baseRobotModel = DtgdRobot.SelectedItem;
            if (baseRobotModel == null)
            {
                return;
            }
        }


        private void SetOrdersToForm(List<TradesOpen> order)
        {
            try
            {
                // A new instance is assigned through the property so bindings are notified; each
                // order is then added as its own one-item list.
                Orders = new ObservableCollection<TradesOpen>();
                if (order != null)
                {
                    foreach (TradesOpen a in order)
                        AddOrders(new List<TradesOpen> { a });
                }
            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }


        private void AddOrders(List<TradesOpen> order)
        {
            try
            {
                // CheckAccess is true on the dispatcher's own thread, where items are added
                // directly; from any other thread Invoke runs the loop synchronously on the
                // dispatcher's thread and blocks the caller until it finishes, because a WPF-bound
                // ObservableCollection must be changed on its owner thread.
                if (_dispatcher.CheckAccess())
                {
                    foreach (var a in order)
                        Orders.Add(a);
                }
                else
                {
                    _dispatcher.Invoke(() =>
                    {
                        foreach (var a in order)
                            Orders.Add(a);
                    });
                }

            }
            catch (Exception error)
            {
                // A null list throws inside the try, and that exception is reported through
                // ExceptionController like any other.
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        private void SetDealsToForm(IStatisticDeal deal)
        {
            try
            {
                // Replaced with a new empty collection through the property; a null deal leaves it
                // empty.
                Deals = new ObservableCollection<StatisticDeals>();
                if (deal != null)
                    AddDeals(deal);
            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        /// <summary>
        /// Only deals that are BelbeNor StatisticDeal instances are shown, and their Model is
        /// added. Any other IStatisticDeal, and null, are skipped without notice.
        /// </summary>
        private void AddDeals(IStatisticDeal deal)
        {
            try
            {
                if (deal as BelbeNor.Model.Statistics.Deals.StatisticDeal == null)
                    return;

                // The type test above runs on the caller's thread, so only the Add itself is
                // marshalled.
                if (_dispatcher.CheckAccess())
                {
                    Deals.Add(((BelbeNor.Model.Statistics.Deals.StatisticDeal)deal).Model);
                }
                else
                {
                    _dispatcher.Invoke(() =>
                    {
                        Deals.Add(((BelbeNor.Model.Statistics.Deals.StatisticDeal)deal).Model);
                    });
                }
            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        private void SetPersonalLogToForm(PersonalLog log)
        {
            try
            {
                // Replaced through the property so bindings follow the new instance; a null log
                // leaves it empty.
                PersonalLogs = new ObservableCollection<PersonalLog>();
                if (log != null)
                    AddPersonalLog(log);

            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        private void AddPersonalLog(PersonalLog log)
        {
            try
            {
                // The same thread check as AddOrders: inline on the dispatcher's thread, a
                // synchronous Invoke otherwise.
                if (_dispatcher.CheckAccess())
                {
                    PersonalLogs.Add(log);
                }
                else
                {
                    _dispatcher.Invoke(() =>
                    {
                        PersonalLogs.Add(log);
                    });
                }

            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }


        private void SetCommonLogToForm(PersonalLog log)
        {
            try
            {
                // Replaced through the property so bindings follow the new instance; a null log
                // leaves it empty.
                CommonLogs = new ObservableCollection<PersonalLog>();
                if (log != null)
                    AddCommonLog(log);

            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        private void AddCommonLog(PersonalLog log)
        {
            try
            {
                // The same thread check as AddOrders: inline on the dispatcher's thread, a
                // synchronous Invoke otherwise.
                if (_dispatcher.CheckAccess())
                {
                    CommonLogs.Add(log);
                }
                else
                {
                    _dispatcher.Invoke(() =>
                    {
                        CommonLogs.Add(log);
                    });
                }

            }
            catch (Exception error)
            {
                ExceptionController.Instance.IsException(error, "", Assembly.GetCallingAssembly().FullName);
            }
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Custom accessors store subscribers in the private PropertyChanged delegate rather than a
        /// compiler-generated field.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChangedInfo
        {
            add
            {
                PropertyChanged += value;
            }
            remove
            {
                PropertyChanged -= value;
            }
        }
        protected void RaisePropertyChangedInfo(string propertyName)
        {
            // A null name raises nothing; with no subscribers the null-conditional call does
            // nothing.
            if (propertyName != null)
            {
                PropertyChanged?.Invoke(this,
                new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private ObservableCollection<PersonalLog> _personalLogs;
        /// <summary>
        /// Every set raises PropertyChangedInfo, even when the same instance is assigned again; the
        /// same holds for the other three collection properties below.
        /// </summary>
        public ObservableCollection<PersonalLog> PersonalLogs
        {
            get => _personalLogs;
            set
            {
                _personalLogs = value;
                RaisePropertyChangedInfo("PersonalLogs");
            }
        }

        private ObservableCollection<PersonalLog> _commonLogs;
        public ObservableCollection<PersonalLog> CommonLogs
        {
            get => _commonLogs;
            set
            {
                _commonLogs = value;
                RaisePropertyChangedInfo("CommonLogs");
            }
        }

        private ObservableCollection<StatisticDeals> _deals;
        public ObservableCollection<StatisticDeals> Deals
        {
            get => _deals;
            set
            {
                _deals = value;
                RaisePropertyChangedInfo("Deals");
            }
        }

        private ObservableCollection<TradesOpen> _orders;
        public ObservableCollection<TradesOpen> Orders
        {
            get => _orders;
            set
            {
                _orders = value;
                RaisePropertyChangedInfo("Orders");
            }
        }

        private void NewDataSourceForTabItem(BaseRobotModel brm)
        {

        }
        #endregion


        #region Button_Click



        private void MnitVirtaulPosAll_OnClick(object sender, RoutedEventArgs e)
        {
            // Every robot is affected only after the user answers Yes.
            var res = Environment.ShowMessaBoxN("Внимание!!!", "Закрыть ВИРТУАЛЬНЫЕ позиции ?");
            if (res != Environment.MessageForUser.Yes)
            {
                return;
            }
            // Iterates LogicRobots.LogicModuls.Robots, not this view's _logicModuls. For each
            // robot it stops scanning, detaches its transaction-id handler and flattens by the
            // virtual buy and sell values; a null value counts as 0 through GetValueOrDefault.
            foreach (var VARIABLE in LogicRobots.LogicModuls.Robots)
            {
                VARIABLE.IsScan = false;
                VARIABLE.QuikService.RemoveTransIdEvent();

                VARIABLE.QuikService.Flat(VARIABLE.Name, VARIABLE.VirtualCdOrder.Buy.GetValueOrDefault(), VARIABLE.VirtualCdOrder.Sell.GetValueOrDefault());
                LogicRobots.ExecuteMultipleQuik = true;
            }
        }
        private void MnitRealPosAll_OnClick(object sender, RoutedEventArgs e)
        {
            var res = Environment.ShowMessaBoxN("Внимание!!!", "Закрыть ВСЕ РЕАЛЬНЫЕ позиции ?");
            if (res != Environment.MessageForUser.Yes)
            {
                return;
            }
            foreach (var VARIABLE in LogicRobots.LogicModuls.Robots)
            {
                VARIABLE.IsScan = false;
                VARIABLE.QuikService.RemoveTransIdEvent();

                // Same sequence as the virtual variant, but Flat takes the real CdOrder buy and
                // sell values, with null read as 0.
                VARIABLE.QuikService.Flat(VARIABLE.Name, VARIABLE.CdOrder.Buy.GetValueOrDefault(), VARIABLE.CdOrder.Sell.GetValueOrDefault());

                LogicRobots.ExecuteMultipleQuik = true;
            }
        }


        #region Позиции

        private void MnitVirtaulPos_OnClick(object sender, RoutedEventArgs e)
        {
            // Here the prompt comes before the selection check, so the user may confirm even when
            // no robot is selected.
            var res = Environment.ShowMessaBoxN("Внимание!!!", "Закрыть ВИРТУАЛЬНЫЕ позиции ?");
            if (res != Environment.MessageForUser.Yes)
            {
                return;
            }

            var item = DtgdRobot.SelectedItem as BaseRobotModel;
            if (item == null)
                return;

            item.IsScan = false;
            item.QuikService.RemoveTransIdEvent();

            item.QuikService.Flat(item.Name, item.VirtualCdOrder.Buy.GetValueOrDefault(), item.VirtualCdOrder.Sell.GetValueOrDefault());

            LogicRobots.ExecuteMultipleQuik = true;
        }

        private void MnitRealPos_OnClick(object sender, RoutedEventArgs e)
        {
            // Unlike the virtual variant, the selection is checked first, so no prompt appears
            // without a selected robot.
            var item = DtgdRobot.SelectedItem as BaseRobotModel;
            if (item == null)
                return;
            var res = Environment.ShowMessaBoxN("Внимание!!!", "Закрыть позиции ?");
            if (res != Environment.MessageForUser.Yes)
            {
                return;
            }

            item.IsScan = false;
            item.QuikService.RemoveTransIdEvent();

            // Flattens by the real CdOrder values of the selected robot; a null buy or sell value
            // is passed as 0.
            item.QuikService.Flat(item.Name, item.CdOrder.Buy.GetValueOrDefault(), item.CdOrder.Sell.GetValueOrDefault());

            LogicRobots.ExecuteMultipleQuik = true;
        }
        #endregion

        private void MnitCreateManyRobots_Click(object sender, RoutedEventArgs e)
        {
            ClickButton_CreateManyRobots_Click(sender, e);
        }

        private void MnitMassAction_OnClick(object sender, RoutedEventArgs e)
        {
          
        }

        private void MnitToTestRobot_Click(object sender, RoutedEventArgs e)
        {
            ClickButton_ToTestRobot_Click(sender, e);
        }
        #endregion


        #region Drag and Drop
        /// <summary>
        /// Dependency property holding the robot pressed last; its default value is null.
        /// </summary>
        public static readonly DependencyProperty DraggedItemProperty = DependencyProperty.Register("DraggedItem", typeof(BaseRobotModel), typeof(RobotsBaseView));

        public BaseRobotModel DraggedItem
        {
            get { return (BaseRobotModel)GetValue(DraggedItemProperty); }
            set { SetValue(DraggedItemProperty, value); }
        }

        bool _isDragging = false;
        /// <summary>
        /// A plain flag, not a dependency property: it is set when DoDragDrop is started and
        /// cleared on the left-button-up handler.
        /// </summary>
        public bool IsDragging
        {
            get { return _isDragging; }
            set { _isDragging = value; }
        }

        private bool IsEditing;

        /// <summary>
        /// The pressed row is remembered on preview, before the grid changes the selection, so
        /// DraggedItem holds the robot of the row under the mouse. It may be null.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridRow row = FindVisualParent<DataGridRow>((DependencyObject)e.OriginalSource);
            DraggedItem = row?.Item as BaseRobotModel;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release with no drag in progress changes nothing.
            if (IsDragging == true)
            {
                ResetDragDrop();
            }
            return;
        }

        private void ResetDragDrop()
        {
            IsDragging = false;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only once per press: not already dragging, a robot recorded on mouse
            // down, the left button still held and the pointer over a grid row.
            if (IsDragging == false
             && (DraggedItem != null))
            {
                if ((e.MouseDevice.LeftButton == MouseButtonState.Pressed))
                {
                    DataGridRow row = FindVisualParent<DataGridRow>((DependencyObject)e.OriginalSource);
                    if (row != null)
                    {
                        IsDragging = true;
                        // The robot is packed under the custom format name "myFormat", so a drop
                        // target must ask for that same name to read it.
                        DataObject data = new DataObject("myFormat", DraggedItem);
                        // DragDrop.DoDragDrop is synchronous and returns only when the drop ends
                        // or is cancelled, offering only the Move effect.
                        DragDrop.DoDragDrop(row, data, DragDropEffects.Move);
                    }
                }
            }
        }

        #endregion

        private void MnitCancelSort_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
