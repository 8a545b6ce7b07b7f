/*
 * A dialog window that creates a new trading robot or edits an existing one, working directly on
 * the robot object passed in. The constructor copies the robot's values into the form and its
 * sub-panels (risk tabs, orders, trading times). For a robot whose GuidRobotItem is empty, it
 * first appends default timed actions. The selected account and client code are kept in two fields
 * by the combo box's selection handler. Accept checks that a client code is chosen and writes
 * every panel back into the robot, and the template export handler builds a separate robot from
 * the same form and stores it as an XML template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Adapter.Config;
using ModulRiskManager.Logic;
using ModulSolution.Config;
using ModulSolution.Model;
using DralaTec.Indicators;
using DralaTec.Model;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModulRiskManager.View
{
    /// <summary>
    ///     Interaction logic for AddNewRobot.xaml
    /// </summary>
    public partial class AddNewRobot : Window
    {
        #region Fields

        /// <summary>
        /// The robot being edited; Accept writes into this same instance rather than a copy.
        /// </summary>
        private DralaTec.Model.BaseRobotModel _robot;
        private Adapter.AllTerminals _absTerminal;
        private StratetgyItem _stratetgyItem;
        /// <summary>
        /// Filled only by GetClientCodeCmbx from the selected AccountsPair; both start empty, so
        /// Accept refuses to save until a pair has been selected.
        /// </summary>
        private string _account = "";
        private string _clientCode = "";

        #endregion

        #region Constructors and Destructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddNewRobot(DralaTec.Model.BaseRobotModel robot, Adapter.AllTerminals absAbsTerminal,
            StratetgyItem stratetgyItem, DralaTec.Script reservScript)
        {
            // InitializeComponent must run first, because every following line touches controls
            // created from the XAML.
            InitializeComponent();
            Owner = absAbsTerminal.MainSettings.Owner;
            _stratetgyItem = stratetgyItem;
            _absTerminal = absAbsTerminal;
            _robot = robot;

            CmbxTypeRobot.ItemsSource = new List<string>
            {
                ConfigTermins.TypeRobotRobot,
                ConfigTermins.TypeRobotSovetnic
            };
            // Index 0 is the default; the robot's stored type overrides it only when one is set,
            // so a new robot starts with the first type in the list.
            CmbxTypeRobot.SelectedIndex = 0;

            if (_robot.TypeRobot != null)
                CmbxTypeRobot.SelectedValue = _robot.TypeRobot;

            CmbxTypeClientCode.ItemsSource = _absTerminal.GetPairClienCodesAccount();
            CmbxTypeClientCode.SelectedIndex = 0;

            // Looks for the pair whose account and client code both match the robot; if none
            // matches, the selection stays on index 0 set just above.
            for (var i = 0; i < CmbxTypeClientCode.Items.Count; i++)
            {
                var pair = CmbxTypeClientCode.Items[i] as AccountsPair;
                if (pair != null)
                {
                    if (pair.Account == _robot.Account && pair.ClientCode == _robot.ClientCode)
                    {
                        CmbxTypeClientCode.SelectedIndex = i;
                        break;
                    }
                }
            }

            // When the terminal returns no pairs, a single placeholder entry showing the robot's
            // ExceptionJob text is shown instead, so the combo box is not blank.
            if (CmbxTypeClientCode.Items.Count == 0)
            {
                var panel = new List<AccountsPair> { new AccountsPair { AccountClientCode = _robot.ExceptionJob } };
                CmbxTypeClientCode.ItemsSource = panel;
                CmbxTypeClientCode.SelectedIndex = 0;
            }

            TxbxName.Text = robot.Name;
            TxbxTag.Text = _robot.Tag;

            OrdersView.LoadInitialSettings(_absTerminal, _stratetgyItem, _robot.OrderOpenCloseType, _robot.StopOrdersForRobot, ConfigTermins.ModulNameRiskManager);
            OrdersView.SetCollapsedRm();

            // Entry 0 of ParamOptimizationsRobot holds the lot-size flag; the robot must have at
            // least one optimisation parameter or this indexer throws.
            ChbxIsSizeLot.IsChecked = Convert.ToBoolean(_robot.ParamOptimizationsRobot[0].ValueBool);

            RmProfitLoss.LoadParam(_robot);
            RmMotivation.LoadParam(_robot.RiskRobotModel, _absTerminal);
            RmInstrumentsLimits.LoadParam(_absTerminal, _robot);
            RmDeals.LoadParam(_robot.RiskRobotModel, _absTerminal);
            RmViolation.LoadParam(_robot);
            RmBlocking.LoadParam(_robot);

            // An empty GuidRobotItem marks a robot that has not been accepted yet; Accept assigns
            // the Guid, so later openings take the edit branch.
            if (_robot.GuidRobotItem == Guid.Empty)
            {
                Title = Title + " (" + stratetgyItem.NameStratetgy + ", " + stratetgyItem.Version + ")";

                // Three timed kill-and-close entries are appended to whatever the list already
                // holds, each disabled (IsUse false), enabled for all seven weekdays and lasting
                // 15 seconds, e.g. 13:59:45 to 14:00:00.
                var timesOpen = robot.TimeTradeModel.TimeOpenPozModelslist;
                var workingDay = new DralaTec.Model.ModelsForRobots.TimeOpenPozModel();
                workingDay.IsUse = false;
                workingDay.IsClosePoz = true;
                workingDay.TypeAction = CfgBelbeNor.TypeTimeActionKillAndClose;
                workingDay.TimeStart = new DateTime(1, 1, 1, 13, 59, 45);
                workingDay.TimeEnd = new DateTime(1, 1, 1, 14, 00, 0);
                workingDay.IsTorgFriday = true;
                workingDay.IsTorgMonday = true;
                workingDay.IsTorgSaturday = true;
                workingDay.IsTorgSunday = true;
                workingDay.IsTorgThursday = true;
                workingDay.IsTorgTuesday = true;
                workingDay.IsTorgWednesday = true;
                timesOpen.Add(workingDay);

                timesOpen = robot.TimeTradeModel.TimeOpenPozModelslist;
                workingDay = new DralaTec.Model.ModelsForRobots.TimeOpenPozModel();
                workingDay.IsUse = false;
                workingDay.IsClosePoz = true;
                workingDay.TypeAction = CfgBelbeNor.TypeTimeActionKillAndClose;
                workingDay.TimeStart = new DateTime(1, 1, 1, 18, 44, 45);
                workingDay.TimeEnd = new DateTime(1, 1, 1, 18, 45, 0);
                workingDay.IsTorgFriday = true;
                workingDay.IsTorgMonday = true;
                workingDay.IsTorgSaturday = true;
                workingDay.IsTorgSunday = true;
                workingDay.IsTorgThursday = true;
                workingDay.IsTorgTuesday = true;
                workingDay.IsTorgWednesday = true;
                timesOpen.Add(workingDay);

                timesOpen = robot.TimeTradeModel.TimeOpenPozModelslist;
                workingDay = new DralaTec.Model.ModelsForRobots.TimeOpenPozModel();
                workingDay.IsUse = false;
                workingDay.IsClosePoz = true;
                workingDay.TypeAction = CfgBelbeNor.TypeTimeActionKillAndClose;
                workingDay.TimeStart = new DateTime(1, 1, 1, 23, 44, 45);
                workingDay.TimeEnd = new DateTime(1, 1, 1, 23, 45, 0);
                workingDay.IsTorgFriday = true;
                workingDay.IsTorgMonday = true;
                workingDay.IsTorgSaturday = true;
                workingDay.IsTorgSunday = true;
                workingDay.IsTorgThursday = true;
                workingDay.IsTorgTuesday = true;
                workingDay.IsTorgWednesday = true;
                timesOpen.Add(workingDay); // Закрытие в 23-45 ежедневно

                // SetTradeDays runs on every entry in the list, including any that existed before
                // the three just added.
                for (var i = 0; i < robot.TimeTradeModel.TimeOpenPozModelslist.Count; i++)
                {
                    robot.TimeTradeModel.TimeOpenPozModelslist[i].SetTradeDays();
                }
            }
            else
            {
                // The edit branch replaces the title instead of appending to it.
                Title = "Редактирование (" + stratetgyItem.NameStratetgy + ", " + stratetgyItem.Version + ")";
            }

            // Loaded after the defaults above, so the tab's copy (saved back on Accept) keeps them.
            UcTimeTrade.LoadInitialSettings(_robot.TimeTradeModel, false);

            // These subscriptions tie the robot's template object to this window;
            // UnsubscribeEvents removes them on Cancel and on closing so the handlers stop firing
            // after the dialog is gone.
            _robot.OrderOpenCloseType.Templates.OnExportTemplate += Templates_OnExportTemplate;
            _robot.OrderOpenCloseType.Templates.OnImportTemplate += Templates_OnImportTemplate;
        }

        #endregion

        #region Events

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CmbxTypeClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early unless the sender is a combo box whose selected item is an
            // AccountsPair, so the placeholder list and an empty selection leave both fields
            // unchanged.
            var cmbx = sender as ComboBox;
            if (cmbx == null)
                return;
            if (cmbx.SelectedItem == null)
                return;

            if (!(cmbx.SelectedItem is AccountsPair))
                return;
            GetClientCodeCmbx(cmbx.SelectedItem as AccountsPair);
            // Passes true when client code and account are equal, which disables the lot-size
            // controls.
            SetEnableLotSizeControl(_clientCode == _account);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetClientCodeCmbx(AccountsPair pair)
        {
            _account = pair.Account;
            _clientCode = pair.ClientCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEnableLotSizeControl(bool isEnabled)
        {
            // The flag is inverted: isEnabled true disables both controls. For a pair whose
            // account and client code are the same string, the lot-size option is switched off.
            TxblSizeLot.IsEnabled = !isEnabled;
            ChbxIsSizeLot.IsEnabled = !isEnabled;
        }


        /// <summary>
        /// Restores the normal colour and hides the error text; Accept calls it first so a marking
        /// left by an earlier failed attempt is cleared before validation runs again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WhiteForegroundTxbl()
        {
            TxblTypeClientCode.Foreground = Brushes.White;
            TxblTypeClientCodeError.Visibility = Visibility.Hidden;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            WhiteForegroundTxbl();
            // Tag starts as false; the success path reports through DialogResult = true instead.
            Tag = false;
            var exeptionListName = new List<int>();
            try
            {
                // The text block's hash code serves as the key of the failed field, and
                // SetErrorTxbl compares against it to decide what to mark.
                if (string.IsNullOrEmpty(_clientCode))
                {
                    exeptionListName.Add(TxblTypeClientCode.GetHashCode());
                }
                if (exeptionListName.Count > 0)
                {
                    SetErrorTxbl(exeptionListName);
                    new ClassControlsAndStyle.Dialogs.DialogMessage("Ошибка", "Не выбран клиентский код");
                }
                else
                {
                    // When either the client code or the account differs from the robot's stored
                    // pair, the robot's trade history, logs, deals and positions are discarded,
                    // because they belong to the previous account.
                    if (_clientCode != _robot.ClientCode || _account != _robot.Account)
                    {
                        _robot.TradeList.Clear();
                        _robot.PersonalLogs.Clear();
                        _robot.StatisticRobot.TradeDealsList.Clear();
                        _robot.FinInfoBaseInstruments.Positions.Clear();
                        // Raises the trades event with the now empty list so listeners see the
                        // cleared state.
                        _robot.Raise_AddTradesOpen(_robot.TradeList);
                        _robot.CurPosition = 0;
                        var logPer = new PersonalLog();
                        // This block must run before ClientCode is overwritten further down,
                        // because the log entries and the message use the old client code.
                        logPer.ClientCode = _robot.ClientCode;
                        logPer.DateTimeMessage = _absTerminal.TimeServer;
                        logPer.NameStatetgy = _robot.NameScript;
                        logPer.NameRobot = _robot.Name;
                        // After the clear above, PersonalLogs is empty, so this entry is numbered
                        // 1.
                        logPer.NumberMessage = _robot.PersonalLogs.Count + 1;
                        var message = "Смена " + _robot.ClientCode + " (" + _robot.Instrument + ") на " + _clientCode + " и очистка всех локальных списков";
                        logPer.Message = message;
                        // Inserted at index 0, so the newest entry comes first; CommonLogs is not
                        // cleared, so its number continues from its existing count.
                        _robot.PersonalLogs.Insert(0, logPer);
                        var logCom = new PersonalLog();
                        logCom.ClientCode = _robot.ClientCode;
                        logCom.DateTimeMessage = _absTerminal.TimeServer;
                        logCom.NameStatetgy = _robot.NameScript;
                        logCom.NameRobot = _robot.Name;
                        logCom.NumberMessage = _robot.CommonLogs.Count + 1;
                        logCom.Message = message;
                        _robot.CommonLogs.Insert(0, logCom);
                        // The cached counters are refreshed only after the inserts, so they
                        // include the new log entries.
                        _robot.CountCommonLogs = _robot.CommonLogs.Count;
                        _robot.CountPersonalLogs = _robot.PersonalLogs.Count;
                        _robot.CountTradeList = _robot.TradeList.Count;
                        _robot.CountDeals = _robot.StatisticRobot.TradeDealsList.Count;
                        _robot.Raise_OnAddPersonalLog(logCom);
                        _robot.Raise_AddCommonLog(logCom);
                        _absTerminal.Raise_AddWriteToLog(message);
                    }

                    _robot.ClientCode = _clientCode;
                    _robot.Account = _account;
                    _robot.Name = TxbxName.Text;
                    // SelectedItem is assumed non-null here; the constructor always selects index
                    // 0, so a type is selected.
                    _robot.TypeRobot = CmbxTypeRobot.SelectedItem.ToString();
                    _robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
                    _robot.NameScript = _stratetgyItem.NameStratetgy;
                    // The lot-size checkbox goes back into optimisation parameter 0, the same slot
                    // the constructor read it from.
                    _robot.ParamOptimizationsRobot[0].ValueBool = Convert.ToBoolean(ChbxIsSizeLot.IsChecked);

                    _robot.PosSize.IsFromScript = true;
                    // Each panel writes its own part of the robot; risk panels take either the
                    // whole robot or its RiskRobotModel, matching their LoadParam calls in the
                    // constructor.
                    RmProfitLoss.SaveParam(_robot);
                    RmInstrumentsLimits.SaveParam(_robot);
                    RmViolation.SaveParam(_robot);
                    RmBlocking.SaveParam(_robot);
                    RmMotivation.SaveParam(_robot.RiskRobotModel);
                    RmDeals.SaveParam(_robot.RiskRobotModel);
                    OrdersView.SaveInitialSettings(_robot.OrderOpenCloseType);
                    UcTimeTrade.SaveInitialSettings(_robot.TimeTradeModel);
                    _robot.Tag = TxbxTag.Text;
                    _robot.IsAcceptNewParamScript = false;
                    // A Guid is assigned only once, so an edited robot keeps its identity and a
                    // new one gets its identity on first accept.
                    if (_robot.GuidRobotItem == Guid.Empty)
                        _robot.GuidRobotItem = Guid.NewGuid();

                    _robot.IsCompressComplete = false;

                    DialogResult = true;

                    // Every optimisation parameter named IsCompress is switched on; together with
                    // IsCompressComplete being reset just above, this marks the robot for a fresh
                    // compression pass.
                    foreach (var param in _robot.ParamOptimizationsRobot)
                    {
                        if (param.NameParam == "IsCompress")
                        {
                            param.ValueBool = true;
                        }
                    }

                    // Demo and licence flags are always refreshed from the strategy item, in both
                    // create and edit mode.
                    _robot.IsDemka = _stratetgyItem.IsDemka;
                    _robot.IsLicens = _stratetgyItem.IsLicens;
                    Close();
                }
            }
            catch
            {
                // ignored
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetErrorTxbl(List<int> exeptionListName)
        {
            // Each integer in the list is compared with the client-code text block's hash code; a
            // match colours the label and shows the error text.
            foreach (var error in exeptionListName)
            {
                if (TxblTypeClientCode.GetHashCode() == error.GetHashCode())
                {
                    TxblTypeClientCode.Foreground = Brushes.OrangeRed;
                    TxblTypeClientCodeError.Visibility = Visibility.Visible;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Unsubscribes explicitly, then closes; the closing handler unsubscribes again, and
            // removing a delegate that is no longer attached does nothing.
            UnsubscribeEvents();
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnsubscribeEvents()
        {
            // The order settings object is read from the robot, the same one subscribed to in the
            // constructor, so the removal matches the subscription.
            OrderOpenCloseTypeModel terminsModel = _robot.OrderOpenCloseType;
            terminsModel.Templates.OnExportTemplate -= Templates_OnExportTemplate;
            terminsModel.Templates.OnImportTemplate -= Templates_OnImportTemplate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Templates_OnImportTemplate(string name)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Templates_OnExportTemplate(string name)
        {
            // Builds a separate robot from the current form contents, leaving _robot unchanged, so
            // a template can be exported without accepting the dialog.
            var robot = new DralaTec.Model.BaseRobotModel();
            robot.ClientCode = _clientCode;
            robot.Account = _account;
            robot.Name = TxbxName.Text;
            if (CmbxTypeRobot.SelectedItem != null)
                robot.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();
            robot.NameScript = _stratetgyItem.NameStratetgy;
            robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
            robot.PosSize.IsFromScript = true;
            // The script instance supplies the indicator and optimisation parameter definitions,
            // which are found by reflection over its public fields.
            robot.ScriptRobot = new LogicModulRiskManager();

            foreach (var paramStrategy in robot.ScriptRobot.GetType().GetFields())
            {
                var value = paramStrategy.GetValue(robot.ScriptRobot);

                if (value is CreateInidicator)
                {
                    var indicator = value as CreateInidicator;
                    // The indicator takes the new robot's instrument and time-frame type; the
                    // interval is overwritten only when the robot's Timeframe is positive,
                    // otherwise the indicator keeps its own.
                    indicator.param.Symbol = robot.Instrument;
                    if (robot.Timeframe > 0)
                        indicator.param.Interval = robot.Timeframe;
                    indicator.param.TypeInterval = robot.TypeTimeframe;
                    // The field name becomes the indicator's control name, linking each parameter
                    // back to its field in the script.
                    indicator.param.NameForControl = paramStrategy.Name;
                    robot.IndicatorsRobot.Add(indicator.param);
                }

                if (value is CreateIndicator)
                {
                    var indicator = value as CreateIndicator;
                    indicator.param.Symbol = robot.Instrument;
                    if (robot.Timeframe > 0)
                        indicator.param.Interval = robot.Timeframe;
                    indicator.param.TypeInterval = robot.TypeTimeframe;
                    indicator.param.NameForControl = paramStrategy.Name;
                    robot.IndicatorsRobot.Add(indicator.param);
                }

                // Optimisation parameters are appended in the order the fields are returned, and
                // the lot-size flag below goes into the first of them.
                if (value is ParamOptimization)
                {
                    robot.ParamOptimizationsRobot.Add(value as ParamOptimization);
                }
            }

            // Requires the script to expose at least one ParamOptimization field, otherwise this
            // index throws.
            robot.ParamOptimizationsRobot[0].ValueBool = Convert.ToBoolean(ChbxIsSizeLot.IsChecked);
            RmProfitLoss.SaveParam(robot);
            RmInstrumentsLimits.SaveParam(robot);
            RmViolation.SaveParam(robot);
            RmBlocking.SaveParam(robot);
            RmMotivation.SaveParam(robot.RiskRobotModel);
            RmDeals.SaveParam(robot.RiskRobotModel);
            OrdersView.SaveInitialSettings(robot.OrderOpenCloseType);
            UcTimeTrade.SaveInitialSettings(robot.TimeTradeModel);
            robot.Tag = TxbxTag.Text;
            robot.IsAcceptNewParamScript = false;
            if (robot.GuidRobotItem == Guid.Empty)
                robot.GuidRobotItem = Guid.NewGuid();

            // Writes the assembled robot as an XML template into the strategy item's directory
            // under the name passed with the event.
            XmlHistory.SetXmlDataTemplates(robot, _stratetgyItem.GetPathDir(), name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddNewRobot_OnClosing(object sender, CancelEventArgs e)
        {
            // Runs on every close, including after Accept, so the template subscriptions never
            // outlive the window.
            UnsubscribeEvents();
        }

        #endregion
    }
}
