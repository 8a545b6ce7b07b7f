/*
 * A dialog that fills its controls from a robot model and a strategy item, then writes the edited
 * values back into that same robot when the user accepts. The constructor loads the type and
 * account combos, the name, the IgnoreDeposit check box and three user controls, and subscribes to
 * the robot's template export and import events. The account combo handler keeps the chosen
 * account and client code in two fields until accept. Accepting with a different pair clears the
 * robot's trade, log, deal and position history and records the change in both logs before the
 * values are copied. Export builds a separate robot from the current form values and the script's
 * fields and saves it as an XML template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ModulRebalance.UserControls;
using ModulSolution.Config;
using ModulSolution.Model;
using Adapter;
using Adapter.Config;
using DralaTec;
using DralaTec.Data;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using BelbeNor.BaseClass;
using BelbeNor.CommonSettings;
using BelbeNor.Config;
using BelbeNor.Table;
using StyleAndControls.Controls;

namespace ModulRebalance.View
{
    public partial class AddNewRobot
    {
        #region Поля

        /// <summary>
        /// The robot being edited. Accept writes into this instance, so the changes reach the
        /// object the caller passed in.
        /// </summary>
        private BaseRobotModel _robot;
        private AllTerminals _absTerminal;
        private StratetgyItem _stratetgyItem;
        /// <summary>
        /// These hold the pending account and client code. They start as the robot's stored pair,
        /// and accept compares them with it.
        /// </summary>
        private string _account = "";
        private string _clientCode = "";

        #endregion

        #region Конструктор и подписка событий

        //AddNewRobot окно добавления или редактирования робота
        public AddNewRobot(BaseRobotModel robot, AllTerminals absAbsTerminal, StratetgyItem stratetgyItem, Script reservScript)
        {
            InitializeComponent();
            // The owner window comes from the terminal's main settings, so those settings must
            // exist before the dialog is built.
            Owner = absAbsTerminal.MainSettings.Owner;
            _stratetgyItem = stratetgyItem;
            _absTerminal = absAbsTerminal;
            _robot = robot;
            _account = robot.Account;
            _clientCode = robot.ClientCode;
            // An empty Guid marks a robot that has never been accepted, because accept assigns
            // one. A new robot gets the strategy name appended to the title, while an existing one
            // has its title replaced by it.
            if (_robot.GuidRobotItem == Guid.Empty)
            {
                Title += stratetgyItem.NameStratetgy;
            }
            else
            {
                Title = stratetgyItem.NameStratetgy;
            }
            CmbxTypeRobot.ItemsSource = new List<string> { ConfigTermins.TypeRobotRobot, ConfigTermins.TypeRobotSovetnic };
            CmbxTypeRobot.SelectedIndex = 0;
            if (_robot.TypeRobot != null)
            {
                CmbxTypeRobot.SelectedValue = _robot.TypeRobot;
            }

            // счет робота: по нему программа находит терминал, таблицы которого запускают логику
            var pairs = absAbsTerminal.GetPairClienCodesAccount();
            CmbxTypeClientCode.ItemsSource = pairs;
            // Find returns null when no pair matches both the stored account and client code,
            // which leaves the combo empty. The two fields still hold the robot's stored values.
            CmbxTypeClientCode.SelectedItem = pairs.Find(p => p.Account == robot.Account && p.ClientCode == robot.ClientCode);
            TxbxName.Text = robot.Name;
            UcAccountsRebalance.Load(_absTerminal, _robot);
            UcSymbols.Load(_absTerminal, _robot);
            UcEmulatorRebalance.Load(_absTerminal, _robot);
            // Only parameters named IgnoreDeposit are mirrored. If several share that name, the
            // last one decides the check box; if there are none, the box keeps its XAML state.
            foreach (var param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == "IgnoreDeposit")
                {
                    ChbxIgnoreDeposit.IsChecked = (param).ValueBool;
                }
            }

            // UnsubscribeEvents removes these handlers again on cancel and on closing.
            _robot.OrderOpenCloseType.Templates.OnExportTemplate += Templates_OnExportTemplate;
            _robot.OrderOpenCloseType.Templates.OnImportTemplate += Templates_OnImportTemplate;
        }

        private void CmbxTypeClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            // A null selection, or an item that is not an AccountsPair, is ignored, so the fields
            // keep the last valid pair.
            if (cmbx != null && cmbx.SelectedItem != null)
            {
                if (cmbx.SelectedItem is AccountsPair)
                {
                    GetClientCodeCmbx(cmbx.SelectedItem as AccountsPair);
                }
            }
        }

        private void GetClientCodeCmbx(AccountsPair pair)
        {
            _account = pair.Account;
            _clientCode = pair.ClientCode;
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            Tag = false;
            // If any step below throws, the catch leaves the window open without a dialog result.
            // Values already written into the robot stay written.
            try
            {
                // Only a change of account or client code resets history; saving with the same
                // pair keeps trades, logs and position. The fields start with the robot's stored
                // pair and are changed only by the account combo handler, so an untouched combo
                // keeps the stored pair.
                if (_clientCode != _robot.ClientCode || _account != _robot.Account)
                {
                    _robot.TradeList.Clear();
                    _robot.PersonalLogs.Clear();
                    _robot.StatisticRobot.TradeDealsList.Clear();
                    _robot.FinInfoBaseInstruments.Positions.Clear();
                    // The event is raised with the now-empty list, so listeners see the cleared
                    // trades.
                    _robot.Raise_AddTradesOpen(_robot.TradeList);
                    _robot.CurPosition = 0;

                    //помечаем сделки из/в другую торговую сч
                    var pLog = new PersonalLog();
                    // The entries carry the client code still stored on the robot, which is the
                    // previous one, because the new pair is assigned only after this block.
                    pLog.ClientCode = _robot.ClientCode;
                    pLog.DateTimeMessage = _absTerminal.TimeServer;
                    pLog.NameStatetgy = _robot.NameScript;
                    pLog.NameRobot = _robot.Name;
                    // The personal logs were just cleared, so this entry is number 1. The common
                    // log is not cleared, so its numbering continues from its current count.
                    pLog.NumberMessage = _robot.PersonalLogs.Count + 1;
                    var message = "Смена Торговой счета. ";
                    pLog.Message = message;
                    _robot.PersonalLogs.Insert(0, pLog);

                    pLog = new PersonalLog();
                    pLog.ClientCode = _robot.ClientCode;
                    pLog.DateTimeMessage = _absTerminal.TimeServer;
                    pLog.NameStatetgy = _robot.NameScript;
                    pLog.NameRobot = _robot.Name;
                    pLog.NumberMessage = _robot.CommonLogs.Count + 1;
                    pLog.Message = message;
                    _robot.CommonLogs.Insert(0, pLog);

                    // The counters are read after the inserts. For example, after an account
                    // change CountPersonalLogs is 1 and CountTradeList and CountDeals are 0.
                    _robot.CountCommonLogs = _robot.CommonLogs.Count;
                    _robot.CountPersonalLogs = _robot.PersonalLogs.Count;
                    _robot.CountTradeList = _robot.TradeList.Count;
                    _robot.CountDeals = _robot.StatisticRobot.TradeDealsList.Count;

                    // Both events receive the second entry object. The two entries differ only in
                    // NumberMessage.
                    _robot.Raise_OnAddPersonalLog(pLog);
                    _robot.Raise_AddCommonLog(pLog);
                    _absTerminal.Raise_AddWriteToLog(message);
                }
                // The new pair is assigned only after the comparison above, so that check sees the
                // old values.
                _robot.ClientCode = _clientCode;
                _robot.Account = _account;
                _robot.Name = TxbxName.Text;
                _robot.TypeRobot = CmbxTypeRobot.SelectedItem.ToString();
                _robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
                _robot.NameScript = _stratetgyItem.NameStratetgy;
                _robot.PosSize.IsFromScript = true;
                _robot.IsAcceptNewParamScript = false;
                // Each user control writes its own section of settings into the robot.
                UcAccountsRebalance.Save(_robot);
                UcSymbols.Save(_robot);
                UcEmulatorRebalance.Save(_robot);
                foreach (var param in _robot.ParamOptimizationsRobot)
                {
                    if (param.NameParam == "IgnoreDeposit")
                    {
                        param.ValueBool = Convert.ToBoolean(ChbxIgnoreDeposit.IsChecked);
                    }
                }

                // A Guid is assigned only on the first accept. Reopening the dialog for this robot
                // therefore takes the edit branch for the title.
                if (_robot.GuidRobotItem == Guid.Empty)
                {
                    _robot.GuidRobotItem = Guid.NewGuid();
                }

                _robot.IsCompressComplete = false;
                DialogResult = true;
                _robot.IsDemka = _stratetgyItem.IsDemka;
                _robot.IsLicens = _stratetgyItem.IsLicens;
                Close();
            }
            catch (Exception)
            {
                // ignore
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // The Closing handler also unsubscribes. Removing a handler that is no longer attached
            // does nothing for C# events.
            UnsubscribeEvents();
            Close();
        }

        private void UnsubscribeEvents()
        {
            _robot.OrderOpenCloseType.Templates.OnExportTemplate -= Templates_OnExportTemplate;
            _robot.OrderOpenCloseType.Templates.OnImportTemplate -= Templates_OnImportTemplate;
        }



        #region Шаблоны

        private void Templates_OnImportTemplate(string name)
        {
        }



        /// <summary>
        /// The template is built on a fresh model from the current form values, not from the edited
        /// robot. Unsaved edits go into the template and the edited robot is not touched.
        /// </summary>
        private void Templates_OnExportTemplate(string name)
        {
            var robot = new BaseRobotModel();
            robot.ClientCode = _clientCode;
            robot.Account = _account;
            robot.Name = TxbxName.Text;
            if (CmbxTypeRobot.SelectedItem != null)
            {
                robot.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();
            }
            robot.NameScript = _stratetgyItem.NameStratetgy;
            robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
            robot.NameScript = _stratetgyItem.NameStratetgy;
            robot.PosSize.IsFromScript = true;

            // GetFields returns the public fields of the script object. Each CreateInidicator
            // field adds its param, with the field name as NameForControl. Each ParamOptimization
            // field is added to the parameter list.
            var fields = robot.ScriptRobot.GetType().GetFields();
            for (var i = 0; i < fields.Length; i++)
            {
                var fieldInfo = fields[i];
                var field = fieldInfo.GetValue(robot.ScriptRobot);
                if (field is CreateInidicator)
                {
                    var indicator = field as CreateInidicator;
                    indicator.param.Symbol = robot.Instrument; //не сохраняется символ у индикатора при создании из параметра сценария(если клиент его не перенес на вкладку с параметрами)
                    // A timeframe of 0 or less keeps the indicator's own interval.
                    if (robot.Timeframe > 0)
                    {
                        indicator.param.Interval = robot.Timeframe;
                    }
                    indicator.param.TypeInterval = robot.TypeTimeframe;
                    indicator.param.NameForControl = fieldInfo.Name;
                    robot.IndicatorsRobot.Add(indicator.param);
                }
                if (field is ParamOptimization)
                {
                    robot.ParamOptimizationsRobot.Add(field as ParamOptimization);
                }
            }

            robot.IsAcceptNewParamScript = false;
            // The template model gets its own Guid if it has none.
            if (robot.GuidRobotItem == Guid.Empty)
            {
                robot.GuidRobotItem = Guid.NewGuid();
            }
            // The file is written under the strategy item's directory, using the name passed in by
            // the event.
            XmlHistory.SetXmlDataTemplates(robot, _stratetgyItem.GetPathDir(), name);
        }

        #endregion

        /// <summary>
        /// This runs on every close path, including after accept, which does not unsubscribe on its
        /// own.
        /// </summary>
        private void AddNewRobot_OnClosing(object sender, CancelEventArgs e)
        {
            UnsubscribeEvents();
        }

        #endregion
    }
}
