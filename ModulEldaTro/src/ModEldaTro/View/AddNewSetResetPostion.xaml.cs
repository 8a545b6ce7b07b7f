/*
 * Edits a trading robot model through a WPF dialog: it loads the robot's account pair, class code,
 * instrument, target-position and range parameters, order settings and timer windows into
 * controls, then validates them and writes them back on accept. The constructor both fills the
 * controls and writes defaults straight into the robot, so the model is changed even if the dialog
 * is cancelled. Save is shared by the accept button and by template export; export runs it on a
 * fresh robot built by reflection from a new script and writes that robot to XML. The client-code
 * handler keeps the selected account and client code in two fields that Save checks and copies.
 * Template event subscriptions made in the constructor are removed on cancel and on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using ModulSolution.Config;
using ModulSolution.Model;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewSetResetPostion.xaml
    /// </summary>
    public partial class AddNewSetResetPostion : Window
    {
        /// <summary>
        /// Robot model edited in place: the constructor writes defaults into this object and Save
        /// writes the accepted values back into the same object.
        /// </summary>
        private BaseRobotModel _robot;
        /// <summary>
        /// Содержит общие настройки.
        /// </summary>
        private AllTerminals _absTerminal;
        /// <summary>
        /// Supplies the strategy name and version for the title and NameScript, the IsDemka and
        /// IsLicens flags copied on accept, and the directory used for template export.
        /// </summary>
        private StratetgyItem _stratetgyItem;
        /// <summary>
        /// Script given to the robot in Save when its instrument, client code or account changes.
        /// </summary>
        private DralaTec.Script _script;
        /// <summary>
        /// Both start empty and are set only by the client-code selection handler; Save treats an
        /// empty _clientCode as no account pair chosen.
        /// </summary>
        private string _account = "";
        private string _clientCode = "";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="robot">Объект робота</param>
        /// <param name="absAbsTerminal">Содержит общие настройки.</param>
        /// <param name="stratetgyItem">Содержит свойства текущей стратегии.</param>
        public AddNewSetResetPostion(BaseRobotModel robot, AllTerminals absAbsTerminal, StratetgyItem stratetgyItem, DralaTec.Script reservScript)
        {
            InitializeComponent();
            Owner = absAbsTerminal.MainSettings.Owner;
            _robot = robot;
            _absTerminal = absAbsTerminal;
            _stratetgyItem = stratetgyItem;
            _script = reservScript;
            var pair = 0;

            // An empty guid marks a robot that has not been accepted yet; Save assigns a new guid
            // at its end, so this branch runs only until the first successful save.
            if (_robot.GuidRobotItem == Guid.Empty)
            {
                Title = string.Concat(Title, " для стратегии ", _stratetgyItem.NameStratetgy, " Версия ", _stratetgyItem.Version, "");

                // Three kill-and-close windows are added, each lasting 15 seconds (for example
                // 13:59:45 to 14:00:00) on all seven days, with IsUse false; only the time of day
                // matters, since the date part is fixed at 1/1/1.
                robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel
                {
                    IsUse = false,
                    IsClosePoz = true,
                    TypeAction = BelbeNor.Config.CfgBelbeNor.TypeTimeActionKillAndClose,
                    TimeStart = new DateTime(1, 1, 1, 13, 59, 45),
                    TimeEnd = new DateTime(1, 1, 1, 14, 0, 0),
                    IsTorgFriday = true,
                    IsTorgMonday = true,
                    IsTorgSaturday = true,
                    IsTorgSunday = true,
                    IsTorgThursday = true,
                    IsTorgTuesday = true,
                    IsTorgWednesday = true
                    
                });

                robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel
                {
                    IsUse = false,
                    IsClosePoz = true,
                    TypeAction = BelbeNor.Config.CfgBelbeNor.TypeTimeActionKillAndClose,
                    TimeStart = new DateTime(1, 1, 1, 18, 44, 45),
                    TimeEnd = new DateTime(1, 1, 1, 18, 45, 0),
                    IsTorgFriday = true,
                    IsTorgMonday = true,
                    IsTorgSaturday = true,
                    IsTorgSunday = true,
                    IsTorgThursday = true,
                    IsTorgTuesday = true,
                    IsTorgWednesday = true
                    
                });
                robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel
                {
                    IsUse = false,
                    IsClosePoz = true,
                    TypeAction = BelbeNor.Config.CfgBelbeNor.TypeTimeActionKillAndClose,
                    TimeStart = new DateTime(1, 1, 1, 23, 44, 45),
                    TimeEnd = new DateTime(1, 1, 1, 23, 45, 0),
                    IsTorgFriday = true,
                    IsTorgMonday = true,
                    IsTorgSaturday = true,
                    IsTorgSunday = true,
                    IsTorgThursday = true,
                    IsTorgTuesday = true,
                    IsTorgWednesday = true
                    
                });

                // SetTradeDays runs on every entry in the list, including entries the robot
                // already had before these three were added.
                for (var index = 0; index < robot.TimeTradeModel.TimeOpenPozModelslist.Count; index++)
                    robot.TimeTradeModel.TimeOpenPozModelslist[index].SetTradeDays();
            }
            else
            {
                Title = string.Concat("", _stratetgyItem.NameStratetgy, " Версия ", _stratetgyItem.Version, "");
            }

            #region Настройки открытия позиции

            // The first pair is preselected, and the loop below replaces it with the robot's own
            // pair when one matches both account and client code.
            CmbxTypeClientCode.ItemsSource = _absTerminal.GetPairClienCodesAccount();
            CmbxTypeClientCode.SelectedIndex = 0;

            pair = 0;
            // pair tracks the index of the current item; the loop stops at the first match, and
            // with no match the selection stays at 0.
            foreach (var item in CmbxTypeClientCode.Items)
            {
                var tmpPair = item as AccountsPair;
                if (tmpPair != null && tmpPair.Account == _robot.Account && tmpPair.ClientCode == _robot.ClientCode)
                {
                    CmbxTypeClientCode.SelectedIndex = pair;
                    break;
                }
                pair++;
            }

            // With no pairs available, the combo box shows a single pair holding the robot's
            // ExceptionJob text instead of staying empty.
            if (CmbxTypeClientCode.Items.Count == 0)
            {
                var exceptionPairs = new List<AccountsPair>();
                exceptionPairs.Add(new AccountsPair { AccountClientCode = _robot.ExceptionJob });
                CmbxTypeClientCode.ItemsSource = exceptionPairs;
                CmbxTypeClientCode.SelectedIndex = 0;
            }

            TxbxName.Text = robot.Name;
            // A name equal to the default that Save generates (instrument plus stop type) is shown
            // as empty, so Save generates it again from the new values unless the user types a
            // name.
            if (!string.IsNullOrEmpty(robot.Name) &&
                _robot.Instrument + "" + _robot.StopOrdersForRobot.TypeStopLimit == robot.Name)
                TxbxName.Text = "";

            CmbxTypeClassCode.ItemsSource = _absTerminal.GetClasscodeList();
            CmbxTypeClassCode.SelectedIndex = 0;

            // Restores the robot's saved market when the class-code list contains it; otherwise
            // the first class code stays selected.
            if (robot.TypeClassCode != null && CmbxTypeClassCode.Items.Contains(robot.TypeMarket))
                CmbxTypeClassCode.SelectedValue = robot.TypeMarket;

            // A robot with no market yet takes the preselected class code, so the value is never
            // left empty while the list has items.
            if (CmbxTypeClassCode.SelectedItem != null && string.IsNullOrEmpty(robot.TypeMarket))
                robot.TypeMarket = CmbxTypeClassCode.SelectedItem.ToString();

            // CmbxTypeInstrument has items only once CmbxTypeClassCode_SelectionChanged has filled
            // it for the selected class code; the robot's instrument is restored only if that list
            // contains it.
            if (_robot.Instrument != null && CmbxTypeInstrument.Items.Contains(_robot.Instrument))
                CmbxTypeInstrument.SelectedValue = _robot.Instrument;

            TxbxTag.Text = robot.Tag;
            #endregion

            // These trade, sizing and order settings are forced on every opening and forced again
            // in Save, so the dialog has no control that changes them.
            robot.TypeTorg = BelbeNor.Config.CfgBelbeNor.TypeTorgLongAndShort;

            robot.PosSize.IsFromScript = true;

            robot.PosSize.IsFixContract = false;
            robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = BelbeNor.Config.CfgBelbeNor.OrderLimit;

            robot.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;

            //Поручения и заявки
            OrdersView.LoadInitialSettings(_absTerminal, _stratetgyItem,
                                             robot.OrderOpenCloseType,robot.StopOrdersForRobot,Adapter.Config.ConfigTermins.ModulNameSetResetPosition);

            //Открытие и закрытие позиции таймер
            UcTimeTrade.LoadInitialSettings(robot.TimeTradeModel);

            #region Заполняем параметры

            // Each parameter is matched by name; a control with no matching parameter keeps its
            // value from the markup.
            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                #region Заполняем данные поля ввода

                if (param.NameParam == Adapter.Config.ConfigTermins.TargetPosition)
                    TxbxTargetPos.Text = param.Value.ToString();

                if (param.NameParam == Adapter.Config.ConfigTermins.UpRange)
                    TxbxUpRange.Text = param.Value.ToString();

                if (param.NameParam == Adapter.Config.ConfigTermins.DownRange)
                    TxbxDownRange.Text = param.Value.ToString();

                if (param.NameParam == Adapter.Config.ConfigTermins.SendOrderTimeout)
                    TxbxSendOrderTimeout.Text = param.Value.ToString();

                if (param.NameParam == Adapter.Config.ConfigTermins.MaxQuantityOrder)
                    TxbxMaxQtyOrder.Text = param.Value.ToString();


                // Check boxes read ValueBool, while the text boxes above read Value.
                if (param.NameParam == Adapter.Config.ConfigTermins.IsSizeLot)
                    ChbxIsSizeLot.IsChecked = Convert.ToBoolean(param.ValueBool);

                if (param.NameParam == Adapter.Config.ConfigTermins.IsFirstInGlass)
                    ChbxIsFirstInGlass.IsChecked = Convert.ToBoolean(param.ValueBool);

                #endregion
            }
            #endregion

            // Paired with UnsubscribeEvents, which removes both handlers on cancel and on closing
            // so the robot's templates no longer call into a closed window.
            robot.OrderOpenCloseType.Templates.OnExportTemplate += Templates_OnExportTemplate;
            robot.OrderOpenCloseType.Templates.OnImportTemplate += Templates_OnImportTemplate;
        }

        /// <summary>
        /// Runs on every selection change, including the preselection made in the constructor,
        /// which is how _account and _clientCode get their first values.
        /// </summary>
        private void CmbxTypeClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx?.SelectedItem is AccountsPair)
            {
                GetClientCodeCmbx(cmbx.SelectedItem as AccountsPair);
                // For example, account "A1" with client code "A1" passes true and the lot-size
                // controls are disabled; "A1" with "C7" leaves them enabled.
                SetEnableLotSizeControl(_clientCode == _account);
            }
        }

        private void GetClientCodeCmbx(AccountsPair pair)
        {
            _account = pair.Account;
            _clientCode = pair.ClientCode;
        }

        /// <summary>
        /// The argument is inverted: true disables the lot-size label and check box.
        /// </summary>
        private void SetEnableLotSizeControl(bool isEnabled)
        {
            TxblSizeLot.IsEnabled = !isEnabled;
            ChbxIsSizeLot.IsEnabled = !isEnabled;
        }

        /// <summary>
        /// Делает шрифт полей ошибок белым.
        /// </summary>
        public void WhiteForegroundTxbl()
        {
            TxblTypeClientCode.Foreground = System.Windows.Media.Brushes.White;
            TxblTypeClientCodeError.Visibility = Visibility.Hidden;
            TxblTypeInstrument.Foreground = System.Windows.Media.Brushes.White;
            TxblTypeInstrumentError.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Событие нажатия кнопки.
        /// </summary>
        /// <param name="sender">Кнопка в окне AddNewRobot.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // Clears error highlighting from a previous attempt before Save marks the current
            // errors.
            WhiteForegroundTxbl();
            // Tag is set to false before saving, and this handler does not change it afterwards.
            Tag = false;

            try
            {
                // Save returns true when validation fails; the window then stays open so the user
                // can correct the fields.
                if (Save(_robot))
                    return;

                _robot.IsDemka = _stratetgyItem.IsDemka;
                _robot.IsLicens = _stratetgyItem.IsLicens;
                // DialogResult is set only on success, so the caller sees true only after the
                // robot has been fully written.
                DialogResult = true;
                Close();
            }
            catch { }
        }

        /// <summary>
        /// Сохраняет параметры робота.
        /// </summary>
        /// <param name="robot">Робот.</param>
        /// <returns>True - есть ошибки, не сохранили, False - сохранили.</returns>
        private bool Save(BaseRobotModel robot)
        {
            // Errors are stored as the hash codes of the labels to highlight; SetErrorTxbl
            // compares these codes with its own labels to decide which ones to colour.
            var exeptionFormatStringInError = new List<int>(); //Список полей с ошибками преобразования

            //если не выбрали ни один клиенткод или счет
            if (string.IsNullOrEmpty(_clientCode))
                exeptionFormatStringInError.Add(TxblTypeClientCode.GetHashCode());

            //если не выбрали ни один инструмент
            if (string.IsNullOrEmpty(CmbxTypeInstrument.SelectedValue?.ToString()) ||
                CmbxTypeInstrument.SelectedValue.ToString() == Adapter.Config.ConfigTermins.Unknown)
                exeptionFormatStringInError.Add(TxblTypeInstrument.GetHashCode());

            //если числовые поля не преобразуются в число
            if (IsNotNumber(TxbxTargetPos.Text) || IsNotNumber(TxbxUpRange.Text) ||
                IsNotNumber(TxbxDownRange.Text) || IsNotNumber(TxbxSendOrderTimeout.Text) ||
                IsNotNumber(TxbxMaxQtyOrder.Text))
                exeptionFormatStringInError.Add(TxbxTargetPos.GetHashCode());

            //если есть ошибки
            if (exeptionFormatStringInError.Count > 0)
            {
                SetErrorTxbl(exeptionFormatStringInError);
                new DialogMessage("", "");
                return true;
            }

            // Compared before the new values are assigned further down, since after that the old
            // and new values would always be equal.
            if (CmbxTypeInstrument.SelectedValue.ToString() != robot.Instrument ||
                _clientCode != robot.ClientCode ||
                _account != robot.Account)
            {
                // A change of instrument, client code or account resets the robot: the script is
                // replaced, history, logs, deals and positions are cleared, and the position count
                // goes back to zero.
                robot.ScriptRobot = _script;
                robot.TradeList.Clear();
                robot.PersonalLogs.Clear();
                robot.StatisticRobot.TradeDealsList.Clear();
                robot.FinInfoBaseInstruments.Positions.Clear();
                robot.Raise_AddTradesOpen(robot.TradeList);
                robot.CurPosition = 0;

                // The message combines the old client code and instrument with the newly selected
                // ones.
                var message = string.Concat("", robot.ClientCode, "", robot.Instrument, "", _clientCode, "",
                    CmbxTypeInstrument.SelectedValue?.ToString(), "");

                // Personal logs were just cleared, so this entry is numbered 1.
                var log = new PersonalLog
                {
                    ClientCode = robot.ClientCode,
                    DateTimeMessage = _absTerminal.TimeServer,
                    NameStatetgy = robot.NameScript,
                    NameRobot = robot.Name,
                    NumberMessage = robot.PersonalLogs.Count + 1,
                    Message = message
                };
                robot.PersonalLogs.Insert(0, log);

                // Common logs are not cleared, so numbering continues; with 40 existing entries
                // this one is numbered 41. Both logs insert at index 0, so the newest entry comes
                // first.
                log = new PersonalLog
                {
                    ClientCode = robot.ClientCode,
                    DateTimeMessage = _absTerminal.TimeServer,
                    NameStatetgy = robot.NameScript,
                    NameRobot = robot.Name,
                    NumberMessage = robot.CommonLogs.Count + 1,
                    Message = message
                };
                robot.CommonLogs.Insert(0, log);

                // The stored counters are refreshed after clearing and inserting so they match the
                // lists.
                robot.CountCommonLogs = robot.CommonLogs.Count;
                robot.CountPersonalLogs = robot.PersonalLogs.Count;
                robot.CountTradeList = robot.TradeList.Count;
                robot.CountDeals = robot.StatisticRobot.TradeDealsList.Count;

                robot.Raise_OnAddPersonalLog(log);
                robot.Raise_AddCommonLog(log);
                _absTerminal.Raise_AddWriteToLog(message);
            }

            #region Настройки открытия позиции

            // Only reached after validation, so _clientCode is non-empty and the instrument
            // selection is non-null here.
            robot.ClientCode = _clientCode;
            robot.Account = _account;

            robot.Name = TxbxName.Text;
            robot.Instrument = CmbxTypeInstrument.SelectedValue.ToString();
            robot.TypeRobot = Adapter.Config.ConfigTermins.TypeRobotRobot;

            robot.TypeClassCode = CmbxTypeClassCode.SelectedItem.ToString();
            robot.TypeMarket = CmbxTypeClassCode.SelectedValue.ToString();

            #endregion

            robot.TypeTimeframe = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameNotUse;
            robot.NameScript = _stratetgyItem.NameStratetgy;
            robot.TypeTorg = BelbeNor.Config.CfgBelbeNor.TypeTorgLongAndShort;
            
            robot.PosSize.IsFromScript = true;

            robot.PosSize.IsFixContract = false;
            robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = BelbeNor.Config.CfgBelbeNor.OrderLimit;

            robot.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;

            #region Заполняем параметры
            // The loop goes over the parameters of the robot passed to Save, so a template export
            // fills tmpRobot's own parameters.
            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                #region Заполняем данные полей ввода
                if (param.NameParam == Adapter.Config.ConfigTermins.TargetPosition)
                    param.Value = Convert.ToDouble(TxbxTargetPos.Text);

                if (param.NameParam == Adapter.Config.ConfigTermins.UpRange)
                    param.Value = Convert.ToDouble(TxbxUpRange.Text);

                if (param.NameParam == Adapter.Config.ConfigTermins.DownRange)
                    param.Value = Convert.ToDouble(TxbxDownRange.Text);

                if (param.NameParam == Adapter.Config.ConfigTermins.SendOrderTimeout)
                    param.Value = Convert.ToDouble(TxbxSendOrderTimeout.Text);

                if (param.NameParam == Adapter.Config.ConfigTermins.MaxQuantityOrder)
                    param.Value = Convert.ToDouble(TxbxMaxQtyOrder.Text);

                if (param.NameParam == Adapter.Config.ConfigTermins.IsSizeLot)
                    param.ValueBool = Convert.ToBoolean(ChbxIsSizeLot.IsChecked);

                if (param.NameParam == Adapter.Config.ConfigTermins.IsFirstInGlass)
                    param.ValueBool = Convert.ToBoolean(ChbxIsFirstInGlass.IsChecked);

                // Runs for every parameter and truncates toward zero; for example 2.7 gives 2 and
                // -2.7 gives -2. Boolean parameters keep their Value, so their ValueInt comes from
                // that unchanged number.
                param.ValueInt = (int)param.Value;
                #endregion
            }
            #endregion

            //Поручения и заявки
            OrdersView.SaveInitialSettings(robot.OrderOpenCloseType);

            //Открытие и закрытие позиции таймер
            UcTimeTrade.SaveInitialSettings(robot.TimeTradeModel);

            robot.Tag = TxbxTag.Text;
            // Both flags are reset on every save.
            robot.IsAcceptNewParamScript = false;
            robot.IsCompressComplete = false;

            // Assigning a guid here is what makes the next opening of the dialog take the
            // existing-robot branch in the constructor.
            if (robot.GuidRobotItem==System.Guid.Empty)
                robot.GuidRobotItem = System.Guid.NewGuid();

            // Default name: for an instrument "ABC" and a stop type that prints as "T", the robot
            // is named "ABCT", the same form the constructor hides.
            if (string.IsNullOrEmpty(robot.Name))
                robot.Name = robot.Instrument + "" + robot.StopOrdersForRobot.TypeStopLimit;

            return false;
        }

        private static bool IsNotNumber(string text)
        {
            double value;
            return !double.TryParse(text, out value);
        }

        /// <summary>
        /// Красит тексбоксы в соответствии с ошибками конвертации.
        /// </summary>
        /// <param name="exeptionListName">Список полей с ошибками конвертации.</param>
        private void SetErrorTxbl(List<int> exeptionListName)
        {
            // GetHashCode of an int returns the int itself, so each stored code is compared
            // directly with the label's code.
            foreach (var item in exeptionListName)
            {
                if (TxblTypeClientCode.GetHashCode() == item.GetHashCode())
                {
                    TxblTypeClientCode.Foreground = System.Windows.Media.Brushes.OrangeRed;
                    TxblTypeClientCodeError.Visibility = Visibility.Visible;
                }
                if (TxblTypeInstrument.GetHashCode() == item.GetHashCode())
                {
                    TxblTypeInstrument.Foreground = System.Windows.Media.Brushes.OrangeRed;
                    TxblTypeInstrumentError.Visibility = Visibility.Visible;
                }
            }
        }

        private void CmbxTypeClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx?.SelectedItem != null)
            {
                // The instrument list is reloaded in ascending order for the chosen class code and
                // the first entry is selected, so changing the class code resets the instrument.
                CmbxTypeInstrument.ItemsSource =
                    _absTerminal.GetSeccodeList(cmbx.SelectedItem.ToString()).OrderBy(a => a);
                CmbxTypeInstrument.SelectedIndex = 0;
            }
        }

        private void CmbxTypeInstrument_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem != null && !string.IsNullOrEmpty(((ComboBox)sender).SelectedItem.ToString()))
            {
                // Asks the terminal for the security of the selected instrument within the
                // selected class code; empty selections are skipped.
                _absTerminal.GetSecurity(((ComboBox)sender).SelectedItem.ToString(), CmbxTypeClassCode.SelectedItem.ToString());
            }
        }

            /// <summary>
            /// Событие закрытия формы.
            /// </summary>
            /// <param name="sender">Кнопка в окне AddNewRobot.</param>
            /// <param name="e">RoutedEventArgs.</param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves DialogResult unset, so ShowDialog returns false, but defaults written
            // by the constructor stay in the robot.
            UnsubscribeEvents();
            Close();
        }

        private void UnsubscribeEvents()
        {
            // Removing a handler that is not subscribed does nothing in C#, so running this both
            // on cancel and on closing is harmless.
            OrderOpenCloseTypeModel orderOpenCloseType = _robot.OrderOpenCloseType;
            orderOpenCloseType.Templates.OnExportTemplate -= Templates_OnExportTemplate;
            orderOpenCloseType.Templates.OnImportTemplate -= Templates_OnImportTemplate;
        }

        private void Templates_OnImportTemplate(string name)
        {
        }

        private void Templates_OnExportTemplate(string name)
        {
            // Export works on a separate robot built from a new script instance, so the robot
            // being edited is not modified.
            BaseRobotModel tmpRobot = new BaseRobotModel();
            tmpRobot.ScriptRobot = new ModulEldaTro.Logic.LogicSetResetPosition();
            
            #region Индикаторы напрямую скрипт может не использовать, регулируется логикой
            // Public fields of the script are scanned by reflection; indicator builders become
            // indicator parameters named after their field, and ParamOptimization fields become
            // the robot's parameters.
            foreach (var field in tmpRobot.ScriptRobot.GetType().GetFields())
            {
                var indicator = field.GetValue(tmpRobot.ScriptRobot);
                if (indicator is CreateInidicator)
                {
                    var createInidicator = indicator as CreateInidicator;
                    createInidicator.param.Symbol = tmpRobot.Instrument;
                    // The interval is overwritten only when the timeframe is positive; otherwise
                    // the indicator keeps its own interval.
                    if (tmpRobot.Timeframe > 0)
                        createInidicator.param.Interval = tmpRobot.Timeframe;
                    createInidicator.param.TypeInterval = tmpRobot.TypeTimeframe;
                    createInidicator.param.NameForControl = field.Name;
                    tmpRobot.IndicatorsRobot.Add(createInidicator.param);
                }

                if (indicator is CreateIndicator)
                {
                    var createIndicator = indicator as CreateIndicator;
                    createIndicator.param.Symbol = tmpRobot.Instrument;
                    if (tmpRobot.Timeframe > 0)
                        createIndicator.param.Interval = tmpRobot.Timeframe;
                    createIndicator.param.TypeInterval = tmpRobot.TypeTimeframe;
                    createIndicator.param.NameForControl = field.Name;
                    tmpRobot.IndicatorsRobot.Add(createIndicator.param);
                }

                // These parameters are the objects Save fills by name, so the exported values come
                // from the dialog's current fields.
                if (indicator is ParamOptimization)
                {
                    var paramOptimization = indicator as ParamOptimization;
                    tmpRobot.ParamOptimizationsRobot.Add(paramOptimization);
                }
            }
            #endregion

            // Save reads the dialog controls into tmpRobot; it touches only the robot passed to
            // it, not _robot.
            Save(tmpRobot);

            // The filled robot is written as an XML template under the given name in the
            // strategy's directory.
            ModulSolution.Config.XmlHistory.SetXmlDataTemplates(tmpRobot, _stratetgyItem.GetPathDir(), name);
        }

        private void AddNewRobot_OnClosing(object sender, CancelEventArgs e)
        {
            // Runs on every close, including after Accept, so the subscriptions never outlive the
            // window.
            UnsubscribeEvents();
        }
    }
}
