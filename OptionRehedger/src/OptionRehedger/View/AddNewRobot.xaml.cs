/*
 * Dialog for creating or editing one robot model: the constructor fills the combo boxes and child
 * views from the passed BaseRobotModel, and the accept handler validates the choices and writes
 * them back into that same model. For a robot whose GuidRobotItem is still empty it also seeds
 * default time windows. Changing instrument, client code or account on accept clears the robot's
 * trades, logs, deals and positions and installs the reserve script. The model's template events
 * are subscribed while the window is open, so applying a template reloads the child views.
 * Exporting a template builds a separate model from the current controls and writes it to XML.
 */
using Adapter;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using ModulSolution.Model;
using DralaTec;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.Config;
using BelbeNor.Table;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace OptionRehedger.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobot.xaml
    /// </summary>
    public partial class AddNewRobot : Window
    {
        /// <summary>
        /// Model being edited; the accept handler mutates it in place rather than returning a copy.
        /// </summary>
        BaseRobotModel _robot = null;
        AllTerminals _absTerminal;
        StratetgyItem _stratetgyItem;
        /// <summary>
        /// Reserve script that replaces the robot's script only when accept detects a changed
        /// instrument, client code or account.
        /// </summary>
        Script _script = null;
        /// <summary>
        /// Script the robot held when the dialog opened; Load reassigns it to whichever model it
        /// loads, including an applied template.
        /// </summary>
        Script _logic = null;

        /// <summary>
        /// Account and client code of the selected pair; both stay empty until GetClientCodeCmbx
        /// runs, and an empty client code blocks accept.
        /// </summary>
        string _account;
        string _clientCode;
        /// <summary>
        /// Model whose template events are currently subscribed, so UnsubscribeEvents detaches from
        /// that same object.
        /// </summary>
        BaseRobotModel _brmTamplate = null;

        #region Конструктор
        /// <summary>
        /// Order matters: InitializeComponent must run before any control is touched, and Load and
        /// SubscribeEvents run last, once the combo boxes hold their final values.
        /// </summary>
        public AddNewRobot(BaseRobotModel robot, AllTerminals absAbsTerminal, StratetgyItem stratetgyItem, Script reservScript)
        {
            _account = "";
            _clientCode = "";

            InitializeComponent();

            Owner = absAbsTerminal.MainSettings.Owner;

            _logic = robot.ScriptRobot;

            _script = reservScript;
            _stratetgyItem = stratetgyItem;
            _absTerminal = absAbsTerminal;
            _robot = robot;

            // An empty GuidRobotItem marks a robot that has never been accepted;
            // ButtonAccept_Click assigns the guid.
            if (_robot.GuidRobotItem == Guid.Empty)
            {
                Title = Title + " Стратегия " + stratetgyItem.NameStratetgy
                    + " Версия " + stratetgyItem.Version;

                // Three disabled (IsUse false) kill-and-close windows, each 15 seconds long and
                // ending at 14:00:00, 18:45:00 and 23:45:00, enabled for all seven days; the date
                // part 1/1/1 carries no meaning, only the time of day.
                robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel()
                {
                    IsUse = false,
                    IsClosePoz = true,
                    TypeAction = CfgBelbeNor.TypeTimeActionKillAndClose,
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

                robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel()
                {
                    IsUse = false,
                    IsClosePoz = true,
                    TypeAction = CfgBelbeNor.TypeTimeActionKillAndClose,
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

                robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel()
                {
                    IsUse = false,
                    IsClosePoz = true,
                    TypeAction = CfgBelbeNor.TypeTimeActionKillAndClose,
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

                // SetTradeDays is called on every entry in the list, not only the three just
                // added.
                for (int f = 0; f < robot.TimeTradeModel.TimeOpenPozModelslist.Count; f++)
                {
                    robot.TimeTradeModel.TimeOpenPozModelslist[f].SetTradeDays();
                }
            }
            else
            {
                Title = "Изменить робота. Стратегия " + stratetgyItem.NameStratetgy
                    + " Версия " + stratetgyItem.Version;
            }

            // Index 0 is the fallback; the loop below moves the selection to the pair whose
            // Account and ClientCode both equal the robot's. Non-AccountsPair items are skipped.
            CmbxTypeClientCode.ItemsSource = _absTerminal.GetPairClienCodesAccount();
            CmbxTypeClientCode.SelectedIndex = 0;

            for (int i = 0; i < CmbxTypeClientCode.Items.Count; i++)
            {
                AccountsPair pair = CmbxTypeClientCode.Items[i] as AccountsPair;
                if (pair == null) continue;

                if (pair.Account == _robot.Account && pair.ClientCode == _robot.ClientCode)
                {
                    CmbxTypeClientCode.SelectedIndex = i;
                    break;
                }
            }

            // With no account pairs, a single placeholder pair showing the robot's ExceptionJob is
            // shown; its Account is not set here, so GetClientCodeCmbx skips SetRealStop for it.
            if (CmbxTypeClientCode.Items.Count == 0)
            {
                List<AccountsPair> pairs = new List<AccountsPair>();
                pairs.Add(new AccountsPair() { AccountClientCode = _robot.ExceptionJob });
                CmbxTypeClientCode.ItemsSource = pairs;
                CmbxTypeClientCode.SelectedIndex = 0;
            }

            // Index 0 is chosen first so a robot with a null TypeRobot still has a selection.
            CmbxTypeRobot.ItemsSource = ConfigTermins.TypeRobot;
            CmbxTypeRobot.SelectedIndex = 0;

            if (_robot.TypeRobot != null)
            {
                CmbxTypeRobot.SelectedValue = _robot.TypeRobot;
            }

            CmbxTypeTorg.ItemsSource = ConfigTermins.TypeTorg;
            CmbxTypeTorg.SelectedValue = ConfigTermins.TypeTorgLongAndShort;
            if (_robot.TypeTorg != null) CmbxTypeTorg.SelectedValue = _robot.TypeTorg;

            TxbxName.Text = robot.Name;

            string step = "";
            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == Logic.NameParam.StepGrid) step = param.ValueInt.ToString();
            }

            if (!string.IsNullOrEmpty(_robot.Name) && _robot.Instrument + "%" + step == robot.Name)
            {
                TxbxName.Text = "";
            }

            CmbxTypeClassCode.ItemsSource = _absTerminal.GetClasscodeList();
            CmbxTypeClassCode.SelectedIndex = 0;

            // The selection is matched against TypeMarket, although the guard tests TypeClassCode
            // for null.
            if (robot.TypeClassCode != null && CmbxTypeClassCode.Items.Contains(robot.TypeMarket))
            {
                CmbxTypeClassCode.SelectedValue = robot.TypeMarket;
            }

            // A robot without a TypeMarket takes the first class code, so the instrument list
            // below is filtered by it.
            if (CmbxTypeClassCode.SelectedItem != null && string.IsNullOrEmpty(robot.TypeMarket))
            {
                robot.TypeMarket = CmbxTypeClassCode.SelectedItem.ToString();
            }

            IList<string> la;
            // The instrument list is filtered by market only when that market is in the class-code
            // list; otherwise the unfiltered list is loaded.
            if (!string.IsNullOrEmpty(_robot.TypeMarket) && CmbxTypeClassCode.Items.Contains(robot.TypeMarket))
            {
                la = _absTerminal.GetSeccodeList(_robot.TypeMarket);
            }
            else
            {
                la = _absTerminal.GetSeccodeList();
            }

            if (la != null)
            {
                // Instruments are shown sorted; if the list is null, the instrument combo box
                // keeps no source and accept's SelectedValue read would throw into the catch
                // block.
                CmbxTypeInstrument.ItemsSource = la.OrderBy(x => x);
                CmbxTypeInstrument.SelectedIndex = 0;

                if (_robot.Instrument != null && CmbxTypeInstrument.Items.Contains(_robot.Instrument))
                {
                    CmbxTypeInstrument.SelectedValue = _robot.Instrument;
                }
            }

            ChbxNotCalculation.IsChecked = _robot.IsNotCalculationScript;
            TxbxTag.Text = _robot.Tag;
            // Position size always comes from the script; accept sets it again along with a
            // quantity text of "1".
            _robot.PosSize.IsFromScript = true;

            // A robot with no instrument gets physical limit orders for both opening and closing
            // and trades both directions.
            if (string.IsNullOrEmpty(_robot.Instrument))
            {
                _robot.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;
                _robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = ConfigTermins.OrderLimit;
                _robot.OrderOpenCloseType.CloseManagmentOrders.IsPhysicalOrder = true;
                _robot.OrderOpenCloseType.CloseManagmentOrders.OrderType = ConfigTermins.OrderLimit;
                _robot.TypeTorg = ConfigTermins.TypeTorgLongAndShort;
            }

            Load(robot);
            SubscribeEvents(robot);
        }
        #endregion

        #region Загрузка данных
        /// <summary>
        /// Used both at construction and when a template is applied, so each call reloads every
        /// child view from the given model.
        /// </summary>
        void Load(BaseRobotModel robot)
        {
            // SetTypeCalcModuls runs before LoadInitialSettings so the stops view has its
            // calculation modes when the settings arrive.
            StopsView.SetTypeCalcModuls();
            StopsView.LoadInitialSettings(robot.StopOrdersForRobot, robot.OrderOpenCloseType);
            OrdersView.LoadInitialSettings(_absTerminal, _stratetgyItem, robot.OrderOpenCloseType, robot.StopOrdersForRobot, ConfigTermins.ModulNameGridOrders);
            OrdersView.SetCollapsedOptionRehedger();

            UcRisk.LoadParam(robot, _absTerminal.MainSettings);
            UcTimeTrade.LoadInitialSettings(robot.TimeTradeModel);

            // Keeps the script captured at construction on the loaded model, so an applied
            // template runs the same logic object.
            robot.ScriptRobot = _logic;

            // The two checkboxes are bound by parameter name, not by position; a model lacking
            // those parameters leaves the checkboxes unchanged.
            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == "КиллЗаявкиИСтопЗаявокПриОстановкеРоботаЛогически") ChbxKillOrderAndStopOrderAtStopRobot.IsChecked = param.ValueBool;
                if (param.NameParam == "ФормироватьЗаявкуПолностью") ChbxIsFullComplete.IsChecked = param.ValueBool;
            }

            UcrobotParam.LoadRobotParam(robot, null, false);
        }
        #endregion

        #region Сброс подсветки
        /// <summary>
        /// Clears the error highlighting before each validation pass so only the fields that still
        /// fail are marked.
        /// </summary>
        public void WhiteForegroundTxbl()
        {
            TxblTypeClientCode.Foreground = Brushes.White;
            TxblTypeClientCodeError.Visibility = Visibility.Hidden;
            TxblTypeInstrument.Foreground = Brushes.White;
            TxblTypeInstrumentError.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Кнопка принятья созданных параметров
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            WhiteForegroundTxbl();

            // Tag is reused as a flag: false means nothing identifying changed; set to true when
            // instrument, client code or account differs.
            Tag = false;

            // Failed fields are identified by the hash codes of their label TextBlocks;
            // SetErrorTxbl matches on the same values.
            List<int> exeptionListName = new List<int>();

            try
            {
                if (string.IsNullOrEmpty(_clientCode))
                {
                    exeptionListName.Add(TxblTypeClientCode.GetHashCode());
                }

                // A null SelectedValue throws here and lands in the catch block, showing the
                // exception message.
                if (string.IsNullOrEmpty(CmbxTypeInstrument.SelectedValue.ToString()) || CmbxTypeInstrument.SelectedValue.ToString() == ConfigTermins.Unknown)
                {
                    exeptionListName.Add(TxblTypeInstrument.GetHashCode());
                }

                // On any failure the window stays open and the robot is untouched.
                if (exeptionListName.Count > 0)
                {
                    SetErrorTxbl(exeptionListName);

                    _ = new DialogMessage("Диалог сообщения", "Укажите правильно " +
                        "требуемые значения внутри диалога во кладках: Основное");
                    return;
                }

                // CheckCurrentLevel and DelFromTradeList run before the trade-list reset below, so
                // the reset only ever sees their result.
                UcrobotParam.CheckCurrentLevel();
                for (int i = 0; i < _robot.TradeList.Count; i++)
                {
                    _robot.TradeList[i].IsKillOrdersTradeOpen = false;
                }

                UcrobotParam.DelFromTradeList();

                // Compares the new selection against the robot's current values, which are
                // overwritten only after this block.
                if (CmbxTypeInstrument.SelectedValue.ToString() != _robot.Instrument
                    || _clientCode != _robot.ClientCode || _account != _robot.Account)
                {
                    // Trades, personal logs, deals and positions are cleared; common logs are
                    // kept, so their numbering continues.
                    _robot.TradeList.Clear();
                    _robot.PersonalLogs.Clear();
                    _robot.StatisticRobot.TradeDealsList.Clear();
                    _robot.FinInfoBaseInstruments.Positions.Clear();
                    // Listeners are notified with the now empty trade list so their views empty
                    // too.
                    _robot.Raise_AddTradesOpen(_robot.TradeList);
                    _robot.CurPosition = 0;

                    // The log message uses the robot's old client code and instrument, because
                    // they are reassigned only after this block.
                    PersonalLog pl = new PersonalLog();
                    pl.ClientCode = _robot.ClientCode;
                    pl.DateTimeMessage = _absTerminal.TimeServer;
                    pl.NameStatetgy = _robot.NameScript;
                    pl.NameRobot = _robot.Name;
                    // NumberMessage is count plus one, taken before the insert; personal logs were
                    // just cleared, so this entry is always number 1.
                    pl.NumberMessage = _robot.PersonalLogs.Count + 1;
                    string message = "Робота: " + _robot.ClientCode + " - " + _robot.Instrument +
                        " изменен на: " + _clientCode + " - " + CmbxTypeInstrument.SelectedValue?.ToString() + " - значения сброшены";
                    pl.Message = message;
                    _robot.PersonalLogs.Insert(0, pl);

                    // A second PersonalLog instance goes to the common logs with the same text but
                    // numbering from that list's own count.
                    pl = new PersonalLog();
                    pl.ClientCode = _robot.ClientCode;
                    pl.DateTimeMessage = _absTerminal.TimeServer;
                    pl.NameStatetgy = _robot.NameScript;
                    pl.NameRobot = _robot.Name;
                    pl.NumberMessage = _robot.CommonLogs.Count + 1;
                    pl.Message = message;
                    _robot.CommonLogs.Insert(0, pl);

                    // Cached counts are refreshed after the inserts so they match the list
                    // contents.
                    _robot.CountCommonLogs = _robot.CommonLogs.Count;
                    _robot.CountPersonalLogs = _robot.PersonalLogs.Count;
                    _robot.CountTradeList = _robot.TradeList.Count;
                    _robot.CountDeals = _robot.StatisticRobot.TradeDealsList.Count;

                    _robot.Raise_OnAddPersonalLog(pl);
                    _robot.Raise_AddCommonLog(pl);

                    _absTerminal.Raise_AddWriteToLog(message);

                    Tag = true;
                }

                // From here on the robot is mutated; an exception below leaves already copied
                // fields in place, since the catch only logs.
                _robot.ClientCode = _clientCode;
                _robot.Account = _account;
                _robot.Name = TxbxName.Text;
                _robot.TypeClassCode = CmbxTypeClassCode.SelectedItem.ToString();
                _robot.TypeMarket = CmbxTypeClassCode.SelectedValue.ToString();
                _robot.TypeTorg = CmbxTypeTorg.SelectedValue.ToString();
                _robot.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();

                // Must run before Instrument is overwritten; it sets Tag true when the old and new
                // instruments differ.
                ResetStratetgy(_robot.Instrument, CmbxTypeInstrument.SelectedValue.ToString());
                _robot.Instrument = CmbxTypeInstrument.SelectedValue.ToString();

                // Timeframe is fixed to not-used, and IsNotCalculationScript is forced true
                // regardless of the checkbox.
                _robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;

                _robot.NameScript = _stratetgyItem.NameStratetgy;
                _robot.PosSize.IsFromScript = true;
                _robot.PosSize.QuantityTradeText = "1";

                _robot.IsNotCalculationScript = true;

                // Each child view writes its edits into the matching part of the robot.
                StopsView.SaveInitialSettings(_robot.StopOrdersForRobot);
                OrdersView.SaveInitialSettings(_robot.OrderOpenCloseType);
                UcTimeTrade.SaveInitialSettings(_robot.TimeTradeModel);
                UcRisk.SaveParam(_robot.RiskRobotModel);

                _robot.IsAcceptNewParamScript = false;
                _robot.Tag = TxbxTag.Text;

                // Robot parameters are saved before the checkbox values are written into them
                // further down.
                UcrobotParam.SaveRobotParam(_robot);

                if (_robot.GuidRobotItem == Guid.Empty)
                {
                    _robot.GuidRobotItem = Guid.NewGuid();
                }

                // With a changed instrument or account the robot starts over: reserve script with
                // default settings, history, quotes and ticks marked unloaded, bar index 0.
                if (Tag != null && Convert.ToBoolean(Tag))
                {
                    _robot.ScriptRobot = _script;
                    _script.SetSettingDefault();
                    _robot.IsHistoryLoad = false;
                    _robot.IsSubscibeQuote = false;
                    _robot.IsTickLoad = false;
                    _robot.IndexBar = 0;
                    _robot.FirstInitialization = false;

                    // Load then save lets the parameter view match the new script before its
                    // values are stored back.
                    UcrobotParam.LoadRobotParam(_robot, null, false);
                    UcrobotParam.SaveRobotParam(_robot);

                    // Fresh candle series and indicator collection so no data from the previous
                    // instrument carries over.
                    _robot.FinInfoBaseInstruments.FinInfo.Candles = new BelbeNor.Models.TimeFrameTransformModel.CandlesSeries();
                    _robot.FinInfoBaseInstruments.ColFinInfoFromScript = new System.Collections.ObjectModel.ObservableCollection<DralaTec.Data.FinInfoInstrument>();
                    _robot.IsInStorage = false;
                }

                string param = "";

                // Collects the StepGrid value for the default name and writes the two checkboxes
                // back into their parameters by name.
                foreach (ParamOptimization p in _robot.ParamOptimizationsRobot)
                {
                    if (p.NameParam == Logic.NameParam.StepGrid)
                    {
                        param = p.ValueInt.ToString();
                    }

                    if (p.NameParam == "КиллЗаявкиИСтопЗаявокПриОстановкеРоботаЛогически")
                    {
                        p.ValueBool = Convert.ToBoolean(ChbxKillOrderAndStopOrderAtStopRobot.IsChecked);
                    }

                    if (p.NameParam == "ФормироватьЗаявкуПолностью")
                    {
                        p.ValueBool = Convert.ToBoolean(ChbxIsFullComplete.IsChecked);
                        continue;
                    }
                };

                _robot.IsCompressComplete = false;

                // A blank name becomes instrument, "%" and step: instrument ABC with step 50 gives
                // "ABC%50", the same form the constructor recognises and clears.
                if (string.IsNullOrEmpty(_robot.Name))
                {
                    _robot.Name = _robot.Instrument + "%" + param;
                }
                // DialogResult true tells the caller the robot was accepted; the statements after
                // it still run.
                DialogResult = true;

                // IsDemka and IsLicens are copied from the strategy item on every accepted save.
                _robot.IsDemka = _stratetgyItem.IsDemka;
                _robot.IsLicens = _stratetgyItem.IsLicens;

                Close();
            }
            catch (Exception ex)
            {
                // Any failure is written to the terminal log and shown; the window stays open.
                _absTerminal.Raise_AddWriteToLog(ex.Message);
                _ = new DialogMessage(ex.Message, "Диалог сообщения");
            }
        }
        #endregion

        #region Проверяем выбранные параметры
        /// <summary>
        /// Returns whether the two instrument strings differ and sets Tag true in that case; equal
        /// strings leave Tag as it was.
        /// </summary>
        bool ResetStratetgy(string robot, string control)
        {
            if (robot != control)
            {
                Tag = true;
                return true;
            }
            return false;
        }
        #endregion

        #region Подсвечиваем имена компонентов (Поля которые не прошли проверку)
        /// <summary>
        /// For an int, GetHashCode returns the value itself, so each stored label hash is compared
        /// directly against each label's hash.
        /// </summary>
        void SetErrorTxbl(List<int> exeptionListName)
        {
            foreach (int item in exeptionListName)
            {
                if (TxblTypeClientCode.GetHashCode() == item.GetHashCode())
                {
                    TxblTypeClientCode.Foreground = Brushes.OrangeRed;
                    TxblTypeClientCodeError.Visibility = Visibility.Visible;
                }

                if (TxblTypeInstrument.GetHashCode() == item.GetHashCode())
                {
                    TxblTypeInstrument.Foreground = Brushes.OrangeRed;
                    TxblTypeInstrumentError.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region Комбобокс выбора клиенток
        void CmbxTypeClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox cmb = sender as System.Windows.Controls.ComboBox;

            if (cmb == null) return;

            if (cmb.SelectedItem == null) return;

            // Only AccountsPair items update the account fields.
            if (cmb.SelectedItem is AccountsPair) GetClientCodeCmbx(cmb.SelectedItem as AccountsPair);
        }
        #endregion

        #region Обновление данных для комбобокса СlienCode
        /// <summary>
        /// Account and client code are stored even when Account is empty; only the real-stop
        /// setting of the stops view depends on a non-empty account.
        /// </summary>
        private void GetClientCodeCmbx(AccountsPair pair)
        {
            _account = pair.Account;

            _clientCode = pair.ClientCode;

            if (string.IsNullOrEmpty(pair.Account)) return;

            StopsView.SetRealStop(pair.IsRealStop);
        }
        #endregion

        #region Комбобокс выбора режима класса инструментов
        void CmbxTypeClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox cmb = sender as System.Windows.Controls.ComboBox;

            if (cmb == null) return;

            if (cmb.SelectedItem == null) return;

            // Reloads the sorted instrument list for the chosen class code.
            IList<string> collection = _absTerminal.GetSeccodeList(cmb.SelectedItem.ToString());

            if (collection != null)
            {
                CmbxTypeInstrument.ItemsSource = collection.OrderBy(x => x);
            }

            // Selects the first instrument even if the list was null and the old source stayed, so
            // the selection resets on every class change.
            CmbxTypeInstrument.SelectedIndex = 0;
        }
        #endregion

        #region Комбобокс выбора инструментов
        /// <summary>
        /// Изменился выбор инструмента
        /// </summary>
        /// <param name="sender">ComboBox в котором изменились данные</param>
        /// <param name="e">Данные изменений</param>
        void CmbxTypeInstrument_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox cmb = (System.Windows.Controls.ComboBox)sender;

            if (cmb.SelectedItem == null) return;

            if (string.IsNullOrEmpty(cmb.SelectedItem.ToString())) return;

            // The security is looked up by instrument and the current class code; an unknown pair
            // leaves the step settings unchanged.
            ISecurity sec = _absTerminal.GetSecurity(cmb.SelectedItem.ToString(),
                CmbxTypeClassCode.SelectedItem.ToString());
            if (sec == null) return;
            // The stops view gets only the minimum step; the parameter view also gets the last
            // price and the security itself.
            StopsView.SetMinStep(sec.MinStep);
            UcrobotParam.SetMinStep(sec.MinStep, sec.LastPrice, sec);
        }
        #endregion

        #region События шаблонов
        /// <summary>
        /// Does nothing when no model is subscribed, so it is safe to call before SubscribeEvents
        /// and more than once.
        /// </summary>
        void UnsubscribeEvents()
        {
            if (_brmTamplate == null) return;
            _brmTamplate.OrderOpenCloseType.Templates.OnApplayTemplate -= Templates_OnApplayTemplate;
            _brmTamplate.OrderOpenCloseType.Templates.OnImportTemplate -= Templates_OnImportTemplate;
            _brmTamplate.OrderOpenCloseType.Templates.OnExportTemplate -= Templates_OnExportTemplate;
        }

        private void SubscribeEvents(BaseRobotModel brm)
        {
            brm.OrderOpenCloseType.Templates.OnApplayTemplate += Templates_OnApplayTemplate;
            brm.OrderOpenCloseType.Templates.OnExportTemplate += Templates_OnExportTemplate;
            brm.OrderOpenCloseType.Templates.OnImportTemplate += Templates_OnImportTemplate;
            // Remembered so the next UnsubscribeEvents detaches from this model and not from a
            // later one.
            _brmTamplate = brm;
        }
        #endregion

        #region Кнопка отмены
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        /// <summary>
        /// Detaches template events on close so the model stops calling into this window.
        /// </summary>
        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UnsubscribeEvents();
        }

        #region Template данные
        private void Templates_OnImportTemplate(string name)
        {
        }

        /// <summary>
        /// Moves the subscription from the old model to the applied one; the dialog's _robot stays
        /// the same object.
        /// </summary>
        private void Templates_OnApplayTemplate(BaseRobotModel brm)
        {
            UnsubscribeEvents();
            Load(brm);
            SubscribeEvents(brm);
        }

        /// <summary>
        /// Builds a separate model from the current controls and saves it as a template called
        /// name; _robot is not changed here.
        /// </summary>
        private void Templates_OnExportTemplate(string name)
        {
            BaseRobotModel brm = new BaseRobotModel();

            brm.ClientCode = _clientCode;
            brm.Account = _account;
            brm.Name = TxbxName.Text;

            if (CmbxTypeClassCode.SelectedItem != null) brm.TypeClassCode = CmbxTypeClassCode.SelectedItem.ToString();
            if (CmbxTypeClassCode.SelectedItem != null) brm.TypeMarket = CmbxTypeClassCode.SelectedValue.ToString();
            if (CmbxTypeTorg.SelectedItem != null) brm.TypeTorg = CmbxTypeTorg.SelectedValue.ToString();
            if (CmbxTypeRobot.SelectedItem != null) brm.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();
            if (CmbxTypeInstrument.SelectedItem != null) brm.Instrument = CmbxTypeInstrument.SelectedValue.ToString();

            brm.NameScript = _stratetgyItem.NameStratetgy;
            // Position size is taken from the edited robot, not from any control.
            brm.PosSize = _robot.PosSize;
            brm.IsNotCalculationScript = Convert.ToBoolean(ChbxNotCalculation.IsChecked);

            // Container strategies skip the script, indicator and parameter collection below.
            if (_stratetgyItem.TypeStratetgy != ConfigTermins.TypeStratetgyContanier)
            {
                // A new logic instance is inspected instead of the robot's live script, so the
                // template starts from that class's default fields.
                brm.ScriptRobot = new OptionRehedger.Logic.LogikOptionRehedger();

                // GetFields without flags returns only public fields; each indicator or parameter
                // field becomes an entry of the template.
                FieldInfo[] fieldsInfo = brm.ScriptRobot.GetType().GetFields();
                for (int i = 0; i < fieldsInfo.Length; i++)
                {
                    var fieldInfo = fieldsInfo[i];
                    var obj = fieldInfo.GetValue(brm.ScriptRobot);
                    if (obj is CreateInidicator)
                    {
                        CreateInidicator ind = obj as CreateInidicator;
                        ind.param.Symbol = brm.Instrument;
                        // The interval is only overridden when the model has a positive timeframe;
                        // the field name identifies the indicator's control.
                        if (brm.Timeframe > 0) ind.param.Interval = brm.Timeframe;
                        ind.param.TypeInterval = brm.TypeTimeframe;
                        ind.param.NameForControl = fieldInfo.Name;
                        brm.IndicatorsRobot.Add(ind.param);
                    }
                    if (obj is CreateIndicator)
                    {
                        CreateIndicator ind = obj as CreateIndicator;
                        ind.param.Symbol = brm.Instrument;
                        if (brm.Timeframe > 0) ind.param.Interval = brm.Timeframe;
                        ind.param.TypeInterval = brm.TypeTimeframe;
                        ind.param.NameForControl = fieldInfo.Name;
                        brm.IndicatorsRobot.Add(ind.param);
                    }
                    // NameVariable records which field the parameter came from, before the
                    // parameter is added to the template.
                    if (obj is ParamOptimization)
                    {
                        ParamOptimization p = obj as ParamOptimization;
                        p.NameVariable = fieldInfo.Name;
                        brm.ParamOptimizationsRobot.Add(p);
                    }
                }

                // Overwrites the collected parameters with the values currently shown in the
                // parameter view.
                UcrobotParam.SaveRobotParam(brm);
            }

            // Child views write their current settings into the template model, as accept does for
            // the robot.
            StopsView.SaveInitialSettings(brm.StopOrdersForRobot);

            OrdersView.SaveInitialSettings(brm.OrderOpenCloseType);

            UcTimeTrade.SaveInitialSettings(brm.TimeTradeModel);

            UcRisk.SaveParam(brm.RiskRobotModel);

            brm.Tag = TxbxTag.Text;

            // A new template model gets its own guid.
            if (brm.GuidRobotItem == Guid.Empty)
            {
                brm.GuidRobotItem = Guid.NewGuid();
            }

            // The fallback name joins instrument, timeframe and timeframe type with "%": ABC, 5
            // and M give "ABC%5%M". The template is then saved to XML under the strategy's
            // directory with the given name.
            if (string.IsNullOrEmpty(brm.Name))
            {
                brm.Name = brm.Instrument + "%" + brm.Timeframe.ToString() + "%" + brm.TypeTimeframe;
            }

            //Сохраняем шаблон.
            ModulLevelCandle.Config.XmlHistory.SetXmlDataTemplates(brm, _stratetgyItem.GetPathDir(), name);
        }
        #endregion
    }
}
