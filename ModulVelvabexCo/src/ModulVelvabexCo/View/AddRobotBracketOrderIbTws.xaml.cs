/*
 * A WPF window that edits one BaseRobotModel for a bracket-order strategy. The constructor fills
 * the account, class, instrument and type combo boxes and the named strategy parameters from the
 * robot, then Load passes the robot's stops, orders, risk, trading time, timeframe and indicators
 * to the embedded user controls. Save checks the account and instrument, and when either changed
 * it clears the robot's trades, logs and positions and records the change. It then copies the form
 * back into the robot; the window's Tag serves as a flag, and when it is set the script, candles,
 * indicator series and statistics are reset so history is loaded again. Template events export the
 * form to an XML template or reload the controls from an applied template, and BtnSetting stores
 * the form as the strategy's defaults.
 */
using ClassControlsAndStyle.Dialogs;
using ModulSolution.Config;
using ModulSolution.Model;
using DralaTec;

namespace ModulVelvabexCo.View
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using ModulVelvabexCo.Logic;
    using ModulSolution.View;
    using DralaTec.Data;
    using DralaTec.Indicators;
    using DralaTec.Model;
    using DralaTec.Model.Statistics;
    using ModulSolution.View.UC;
    using DralaTec.Model.ModelsForRobots;
    using BelbeNor.Table;
    using Adapter;
    using Adapter.Config;
    using DralaTec.Model.OrderAndStopOrderModels;
    using System.Collections.Generic;
    using System.Reflection;
    using BelbeNor.Config;

    /// <summary> Окно настройки стратегии </summary>
    public partial class AddRobotBracketOrderIbTws : Window
    {
        /// <summary>
        /// The robot being edited; Save writes every accepted setting into this instance rather
        /// than into a copy.
        /// </summary>
        private BaseRobotModel _robot;
        private readonly AllTerminals _absTerminal;
        private readonly StratetgyItem _stratetgyItem;
        /// <summary>
        /// Script that Save installs into the robot, with its settings set back to default, when
        /// history has to be reset.
        /// </summary>
        private readonly Script _script;
        /// <summary>
        /// The robot's script as it was when the window opened; Load puts it back onto whichever
        /// model it loads.
        /// </summary>
        private readonly Script _logic;
        /// <summary>
        /// When true, Save sets DialogResult before closing; SaveFrom clears it, and nothing sets
        /// it back.
        /// </summary>
        private bool _isUseDialogResalt = true;
        /// <summary>
        /// _account and _clientCode are written only by GetClientCodeCmbx from the client-code
        /// combo; Save treats an empty _clientCode as a missing required field.
        /// </summary>
        private string _account = "";
        private string _clientCode = "";
        /// <summary>
        /// Working position size for the form, created once in SetPosition and assigned to the
        /// robot only when Save succeeds.
        /// </summary>
        private PositionSizeModel PosSize { get; set; }
        /// <summary>
        /// The model that Load last received; applying a template uses it to detach the template
        /// events from the previous model.
        /// </summary>
        private BaseRobotModel _brmTamplate;

        /// <summary>Окно настройки стратегии </summary>
        public AddRobotBracketOrderIbTws(BaseRobotModel robot, AllTerminals absAbsTerminal, StratetgyItem stratetgyItem, Script reservScript)
        {
            // InitializeComponent must run first, because every line below sets named controls.
            InitializeComponent();

            // The window takes its owner from the terminal's main settings.
            Owner = absAbsTerminal.MainSettings.Owner;

            _logic = robot.ScriptRobot;
            _script = reservScript;
            _stratetgyItem = stratetgyItem;
            this._absTerminal = absAbsTerminal;
            this._robot = robot;
            // An empty GuidRobotItem marks a robot that was never saved, so the title gets the
            // strategy name added; otherwise the title switches to the editing caption.
            if (_robot.GuidRobotItem == Guid.Empty) Title = Title + ": " + stratetgyItem.NameStratetgy + " (" + stratetgyItem.Version + ")";
            else Title = "Редактирование: " + stratetgyItem.NameStratetgy + " (" + stratetgyItem.Version + ")";

            #region заполнение полей окна данными

            // The first item is selected by default, and the loop then moves the selection to the
            // pair whose account and client code both match the robot.
            List<AccountsPair> lst = _absTerminal.GetPairClienCodesAccount();
            CmbxTypeClientCode.ItemsSource = lst;
            CmbxTypeClientCode.SelectedIndex = 0;
            for (int ii = 0; ii < CmbxTypeClientCode.Items.Count; ii++)//поиск и установка тек значения в cmbxClientCod
            {
                // Items that are not AccountsPair become null through the cast and are skipped by
                // the null check.
                AccountsPair pair = CmbxTypeClientCode.Items[ii] as AccountsPair;
                if ((pair != null && (pair.Account == this._robot.Account && pair.ClientCode == this._robot.ClientCode)))
                {
                    CmbxTypeClientCode.SelectedIndex = ii;
                    break;
                }
            }

            // If the terminal reports no account pairs, one placeholder pair built from the
            // robot's ExceptionJob is shown so the combo is not left empty.
            if (CmbxTypeClientCode.Items.Count == 0)
            {
                List<AccountsPair> pairs = new List<AccountsPair> { new AccountsPair { AccountClientCode = _robot.ExceptionJob } };
                CmbxTypeClientCode.ItemsSource = pairs;
                CmbxTypeClientCode.SelectedIndex = 0;
            }

            CmbxTypeRobot.ItemsSource = ConfigTermins.TypeRobot;
            CmbxTypeRobot.SelectedIndex = 0;
            // Index 0 is the fallback, and a stored value replaces it only when the robot has one;
            // CmbxTypeTorg below follows the same pattern.
            if (_robot.TypeRobot != null) CmbxTypeRobot.SelectedValue = _robot.TypeRobot;

            CmbxTypeTorg.ItemsSource = ConfigTermins.TypeTorg;
            CmbxTypeTorg.SelectedIndex = 0;
            if (_robot.TypeTorg != null) CmbxTypeTorg.SelectedValue = _robot.TypeTorg;

            TxbxName.Text = robot.Name;
            if (!string.IsNullOrEmpty(_robot.Name))
            {
                string nameGenerate = _robot.Instrument + " " + _robot.Timeframe + "_" + _robot.TypeTimeframe;
                if (nameGenerate == robot.Name) TxbxName.Text = "";
            }

            CmbxTypeClassCode.ItemsSource = _absTerminal.GetClasscodeList();
            CmbxTypeClassCode.SelectedIndex = 0;
            // The guard tests TypeClassCode, but the value looked up and selected is TypeMarket,
            // and only if the combo contains it.
            if (robot.TypeClassCode != null && CmbxTypeClassCode.Items.Contains(robot.TypeMarket)) CmbxTypeClassCode.SelectedValue = robot.TypeMarket;
            // A robot with no market yet takes the class that is currently selected, so the
            // instrument list below can be filtered by it.
            if (CmbxTypeClassCode.SelectedItem != null && string.IsNullOrEmpty(robot.TypeMarket)) robot.TypeMarket = CmbxTypeClassCode.SelectedItem.ToString();

            IList<string> lst1;
            // Instruments are filtered by market only when that market is one of the listed
            // classes; otherwise the terminal's full list is used.
            if (!string.IsNullOrEmpty(_robot.TypeMarket) && CmbxTypeClassCode.Items.Contains(robot.TypeMarket)) lst1 = _absTerminal.GetSeccodeList(_robot.TypeMarket);
            else lst1 = _absTerminal.GetSeccodeList();
            if (lst1 != null)
            {
                // The list is sorted alphabetically, and the robot's instrument is selected only
                // if it appears in it; otherwise the first entry stays selected.
                CmbxTypeInstrument.ItemsSource = lst1.OrderBy(a => a);
                CmbxTypeInstrument.SelectedIndex = 0;
                if (_robot.Instrument != null && CmbxTypeInstrument.Items.Contains(_robot.Instrument))
                    CmbxTypeInstrument.SelectedValue = _robot.Instrument;
            }

            ChbxOnePretradeEmulation.IsChecked = _robot.IsOnePretradeEmulation;
            TxbxTag.Text = _robot.Tag;
            // IsFromScript is set on the robot's own position size; Save sets it again on the size
            // that finally replaces it.
            _robot.PosSize.IsFromScript = true;
            TxbxPortfelName.Text = _robot.PortfelName;

            #endregion
            // Load runs before the parameters are filled so that the sub-controls and PosSize
            // exist; it also reassigns robot.ScriptRobot.
            Load(robot);
            #region Заполнение параметров

            // Each strategy parameter is matched by its display name to a text box or check box.
            // The same strings appear in LoadParamDefault, Save and BtnSetting_Click, so renaming
            // one breaks the round trip. A parameter whose name matches nothing is left untouched.
            foreach (ParamOptimization param in _robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == "Значение профита до") TxbxProfitBracketBefor.Text = param.Value.ToString();
                if (param.NameParam == "Значение стоп до") TxbxStopBracketBefor.Text = param.Value.ToString();

                if (param.NameParam == "Значение профита после") TxbxProfitBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "Значение стоп после") TxbxStopBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "ОбъемПрофит") TxbxVolBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "ШагПрофит") TxbxStepBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "ШагОбъем") TxbxStepVolBracketAfter.Text = param.Value.ToString();

                if (param.NameParam == "Отмена гэпа") TxbxCancelGap.Text = param.Value.ToString();
                if (param.NameParam == "Исп. треил") ChbxUseTrail.IsChecked = param.ValueBool;
                if (param.NameParam == "ИспОтменуГэпа") ChbxUseCancelGap.IsChecked = param.ValueBool;
                if (param.NameParam == "ИспЛожныйПробой") ChbxFalseProboy.IsChecked = param.ValueBool;
                if (param.NameParam == "УровеньЛожногоПробоя") TxbxFalseProboyLevel.Text = param.Value.ToString();
                if (param.NameParam == "ИспБезубыток") ChbxUseBreakEven.IsChecked = param.ValueBool;
                if (param.NameParam == "Безубыток") TxbxBreakeven.Text = param.Value.ToString();
            }
            #endregion

            // Template events are attached here and detached in Window_Closing or when a template
            // is applied.
            SubscribeEvents(robot);
            
            robot.OrderOpenCloseType.Templates.IsVisibleElements = true;

            //если параметры по инструменту не заполнены, то подставляем умолчания заданые в конструкторе стратегии
            if (string.IsNullOrEmpty(_robot.Instrument)) LoadParamDefault();
        }

        /// <summary> если параметры по инструменту не заполнены, то подставляем умолчания заданые в конструкторе стратегии </summary>
        private void LoadParamDefault()
        {
            foreach (ParamOptimization param in _stratetgyItem.DefaultParamOpt.ParamOptimizationsRobot)
            {
                if (param.NameParam == "Значение профита до") TxbxProfitBracketBefor.Text = param.Value.ToString();
                if (param.NameParam == "Значение стоп до") TxbxStopBracketBefor.Text = param.Value.ToString();

                if (param.NameParam == "Значение профита после") TxbxProfitBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "Значение стоп после") TxbxStopBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "ОбъемПрофит") TxbxVolBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "ШагПрофит") TxbxStepBracketAfter.Text = param.Value.ToString();
                if (param.NameParam == "Отмена гэпа") TxbxCancelGap.Text = param.Value.ToString();
                if (param.NameParam == "ШагОбъем") TxbxStepVolBracketAfter.Text = param.Value.ToString();

                if (param.NameParam == "Исп. треил") ChbxUseTrail.IsChecked = param.ValueBool;
                if (param.NameParam == "ИспОтменуГэпа") ChbxUseCancelGap.IsChecked = param.ValueBool;
                if (param.NameParam == "ИспЛожныйПробой") ChbxFalseProboy.IsChecked = param.ValueBool;
                if (param.NameParam == "УровеньЛожногоПробоя") TxbxFalseProboyLevel.Text = param.Value.ToString();
                if (param.NameParam == "ИспБезубыток") ChbxUseBreakEven.IsChecked = param.ValueBool;
                if (param.NameParam == "Безубыток") TxbxBreakeven.Text = param.Value.ToString();
            }
        }

        /// <summary>
        /// Pushes one model into every embedded control. It is called from the constructor and
        /// again with the model of an applied template. StopsView is loaded before OrdersView,
        /// which also receives the stop orders.
        /// </summary>
        private void Load(BaseRobotModel robot)
        {
            // Remembered so that applying a template can unsubscribe from this model.
            _brmTamplate = robot;
            StopsView.SetTypeCalc();
            StopsView.LoadInitialSettings(robot.StopOrdersForRobot, robot.OrderOpenCloseType);
            OrdersView.LoadInitialSettings(_absTerminal, _stratetgyItem, robot.OrderOpenCloseType, robot.StopOrdersForRobot, "");
            // OrdersView is told the robot is new when it has no instrument.
            OrdersView.NewRobot = string.IsNullOrEmpty(robot.Instrument);

            UcRisk2.LoadParam(robot, _absTerminal.MainSettings);
            UcRisk2.SetControl();
            UcTimeTrade.LoadInitialSettings(robot.TimeTradeModel);
            UcTimeTrade.SetControl();
            // On the first call this creates PosSize from the robot's size; later calls only
            // refresh the displayed quantity.
            SetPosition();
            // The script captured in the constructor is restored onto the model, which matters
            // when the model comes from a template.
            robot.ScriptRobot = _logic;
            UcTf.Load(robot, UcInidikatorView, _absTerminal.MainSettings.CommonTradingSet.IsVisibleCompressTimeFrame, false);

            // The indicator view gets the current instrument and class text, or empty strings when
            // nothing is selected.
            string nameSec = "";
            if (CmbxTypeInstrument.SelectedItem != null) nameSec = CmbxTypeInstrument.SelectedItem.ToString();
            string cc = "";
            if (CmbxTypeClassCode.SelectedItem != null) cc = CmbxTypeClassCode.SelectedItem.ToString();
            UcInidikatorView.LoadInitialSettings(_logic, robot, _absTerminal, null, nameSec, cc);
            // The indicators tab is shown only when the robot has at least one indicator.
            if (robot.IndicatorsRobot.Count > 0) TbiIndikators.Visibility = Visibility.Visible;

            // When the license check returns false, the risk, orders and time tabs are painted
            // DeepPink; otherwise their colours are left as they are.
            bool isEnable  = ConfigTermins.GetStatusNotEnableControlOnLicense(ConfigTermins.ControlEnableRiskAndTime);
            if (!isEnable)
            {
                TbiRisk2.Foreground = !isEnable ? Brushes.DeepPink : Brushes.Black;
                TbiOrders2.Foreground = !isEnable ? Brushes.DeepPink : Brushes.Black;
                TbiTime.Foreground = !isEnable ? Brushes.DeepPink : Brushes.Black;
            }
            OrdersView.SetColorControl();
        }

        /// <summary> Сброс выделения ошибок </summary>
        public void WhiteForegroundTxbl()
        {
            TxblTypeClientCode.Foreground = Brushes.White;
            TxblTypeClientCodeError.Visibility = Visibility.Collapsed;
            TxblTypeInstrument.Foreground = Brushes.White;
            TxblTypeInstrumentError.Visibility = Visibility.Collapsed;
        }
        /// <summary> Метод срабатывающий на нажитие кнопки "сохранить" </summary>
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary> Сохранить настройки робота нажата кнопка вваерх окна </summary>
        public void SaveFrom()
        {
            _isUseDialogResalt = false;
            Save();
        }

        /// <summary>
        /// Validates the form, applies the changes to _robot and closes. Tag starts as false and
        /// becomes true when anything changes that makes the loaded history invalid. Any exception
        /// is shown in a dialog and the window stays open, while changes already applied to the
        /// robot remain.
        /// </summary>
        private void Save()
        {
            WhiteForegroundTxbl();
            Tag = false;
            List<int> exeptionListName = new List<int>();
            try
            {
                // Missing fields are identified by the hash code of their label, and SetErrorTxbl
                // compares those codes to decide which labels to highlight.
                if (string.IsNullOrEmpty(_clientCode)) exeptionListName.Add((TxblTypeClientCode.GetHashCode()));
                // With no instrument selected, SelectedValue is null, so this call throws and the
                // catch at the end shows the exception text.
                if (string.IsNullOrEmpty(CmbxTypeInstrument.SelectedValue.ToString()) || CmbxTypeInstrument.SelectedValue.ToString() == ConfigTermins.Unknown) exeptionListName.Add(TxblTypeInstrument.GetHashCode());

                if (exeptionListName.Count > 0)//если есть хоть одно не заполненное поле выводим ошибку
                {
                    SetErrorTxbl(exeptionListName);
                    new DialogMessage("Перед сохранением необходимо заполнить все обязательные поля", "Ошибки в настройках!");
                    return;
                }



                // A change of instrument, client code or account wipes the robot's trades, logs,
                // deals and positions, because they belong to the old market or account.
                if (CmbxTypeInstrument.SelectedValue.ToString() != _robot.Instrument || _clientCode != _robot.ClientCode || _account != _robot.Account)
                {

                    // A robot in a portfolio leaves the portfolio when its account changes. Cancel
                    // stops the save before anything has been cleared; OK empties PortfelName.
                    if ((_clientCode != _robot.ClientCode || _account != _robot.Account) &&
                    !string.IsNullOrEmpty(_robot.PortfelName))
                    {
                        DialogOkCancel doc =
                            new DialogOkCancel(
                                "Данный робот находиться в портфеле, изменение счета приведет к исключению робота из портфеля",
                                "Внимание!");
                        if (doc.Result == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                        _robot.PortfelName = "";
                    }
                    _robot.TradeList.Clear();
                    _robot.PersonalLogs.Clear();
                    _robot.StatisticRobot.TradeDealsList.Clear();
                    _robot.FinInfoBaseInstruments.Positions.Clear();
                    // The trade list has just been cleared, so listeners receive the empty list.
                    _robot.Raise_AddTradesOpen(_robot.TradeList);
                    // The personal log was cleared above, so this entry gets number 1. Both log
                    // entries still record the old client code, because _robot.ClientCode is only
                    // updated further down.
                    _robot.CurPosition = 0;

                    PersonalLog pl = new PersonalLog();
                    pl.ClientCode = _robot.ClientCode;
                    pl.DateTimeMessage = _absTerminal.TimeServer;
                    pl.NameStatetgy = _robot.NameScript;
                    pl.NameRobot = _robot.Name;
                    pl.NumberMessage = _robot.PersonalLogs.Count + 1;
                    string message = "Изменение счета или инструмента в роботе. Предыдущие настройки: счет " + _robot.ClientCode + " инструмент " + _robot.Instrument + " Новые настройки: счет " + _clientCode + " инструмент " + CmbxTypeInstrument.SelectedValue + ". Информация о предыдущих сделках, заявках, позициях и логов робота удалена.";
                    pl.Message = message;
                    // Insert at index 0 puts the newest entry first. The common log is not
                    // cleared, so its entry is numbered from that log's current count.
                    _robot.PersonalLogs.Insert(0, pl);

                    pl = new PersonalLog();
                    pl.ClientCode = _robot.ClientCode;
                    pl.DateTimeMessage = _absTerminal.TimeServer;
                    pl.NameStatetgy = _robot.NameScript;
                    pl.NameRobot = _robot.Name;
                    pl.NumberMessage = _robot.CommonLogs.Count + 1;
                    pl.Message = message;
                    _robot.CommonLogs.Insert(0, pl);

                    _robot.CountCommonLogs = _robot.CommonLogs.Count;
                    _robot.CountPersonalLogs = _robot.PersonalLogs.Count;
                    _robot.CountTradeList = _robot.TradeList.Count;
                    _robot.CountDeals = _robot.StatisticRobot.TradeDealsList.Count;
                    _robot.Raise_OnAddPersonalLog(pl);
                    _robot.Raise_AddCommonLog(pl);
                    _absTerminal.Raise_AddWriteToLog(message);
                    // A changed account or instrument also forces the history reset further down.
                    Tag = true;
                }

                // A failed stop check ends the save without closing the window, but any clearing
                // done above has already been applied to the robot.
                if (!StopsView.CheckParamStop(CmbxTypeClassCode.SelectedValue.ToString())) return;

                // Only a robot that already had an instrument, which is one being edited, is
                // marked as running here; a new robot keeps its IsRun value.
                if (!string.IsNullOrEmpty(_robot.Instrument))  _robot.IsRun = true;

                _robot.ClientCode = _clientCode;
                _robot.Account = _account;
                _robot.Name = TxbxName.Text;
                // ResetStratetgy must run before the assignment that follows it, because it
                // compares the stored old value with the new one. For example, old "A" and new "B"
                // set Tag to true.
                ResetStratetgy(_robot.TypeClassCode, CmbxTypeClassCode.SelectedValue.ToString());
                // TypeClassCode takes the selected item's text and TypeMarket takes the selected
                // value.
                _robot.TypeClassCode = CmbxTypeClassCode.SelectedItem.ToString();
                _robot.TypeMarket = CmbxTypeClassCode.SelectedValue.ToString();
                _robot.TypeTorg = CmbxTypeTorg.SelectedValue.ToString();
                _robot.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();
                // This assignment comes after the combo value, so the stored robot type is always
                // this constant.
                _robot.TypeRobot = CfgBelbeNor.TypeRobotRobot;
                ResetStratetgy(_robot.Instrument, CmbxTypeInstrument.SelectedValue.ToString());
                _robot.Instrument = CmbxTypeInstrument.SelectedValue.ToString();
                _robot.NameScript = this._stratetgyItem.NameStratetgy;






                UcTf.Save(_robot);
                // The robot takes the PosSize instance edited in this window.
                _robot.PosSize = PosSize;
                // IsNotCalculationScript is forced to true, so the emulation flag always follows
                // the check box.
                _robot.IsNotCalculationScript = true;
                _robot.IsOnePretradeEmulation = false;
                if (_robot.IsNotCalculationScript) _robot.IsOnePretradeEmulation = Convert.ToBoolean(ChbxOnePretradeEmulation.IsChecked);
                UcInidikatorView.SaveInitialSettings(_script, _robot, _absTerminal);
                // Because IsNotCalculationScript is true, this reduces to: when emulation is on
                // and Tag is still false, Tag takes the indicator view's Tag.
                if (_robot.IsNotCalculationScript == false || (_robot.IsNotCalculationScript && _robot.IsOnePretradeEmulation)) if (!Convert.ToBoolean(Tag)) Tag = UcInidikatorView.Tag;
                // When the indicator view reports a change, every indicator series is rebuilt.
                if (Convert.ToBoolean(UcInidikatorView.Tag))
                {
                    foreach (AbstractIndicators ind in _robot.IndicatorsRobot)
                    {
                        ind.RefreshSeries();
                    }
                }
                StopsView.SaveInitialSettings(_robot.StopOrdersForRobot);
                OrdersView.SaveInitialSettings(_robot.OrderOpenCloseType);
                // Changes reported by OrdersView also trigger the history reset.
                if (!Convert.ToBoolean(Tag)) Tag = OrdersView.Tag;
                UcTimeTrade.SaveInitialSettings(_robot.TimeTradeModel);

                UcRisk2.SaveParam(_robot.RiskRobotModel);
                _robot.Tag = TxbxTag.Text;
                // A robot saved for the first time gets its identifier here, which the
                // constructor's title logic uses to tell new from edited.
                if (_robot.GuidRobotItem == Guid.Empty) _robot.GuidRobotItem = System.Guid.NewGuid();

                //если изменился таймфрейм инструмента или изменился инструмент, то очищаем историю
                if (Tag != null || _robot.FinInfoBaseInstruments.IsUpdateInstrument)
                    if (Convert.ToBoolean(Tag) || _robot.FinInfoBaseInstruments.IsUpdateInstrument)
                    {
                        // Reset block, run when Tag is true or the instrument data is flagged as
                        // updated. It clears the flag, swaps in the reserve script with default
                        // settings, resets the load and subscription flags and the bar index,
                        // empties the candle and related-instrument series, and rebinds the
                        // indicators to the new instrument. It then resets the candles, history
                        // period, statistics, day statistics and trade list so that history loads
                        // again.
                        _robot.FinInfoBaseInstruments.IsUpdateInstrument = false;
                        _robot.ScriptRobot = _script;
                        _script.SetSettingDefault();

                        _robot.IsHistoryLoad = false;
                        _robot.IsSubscibeQuote = false;
                        _robot.IsTickLoad = false;
                        _robot.IndexBar = 0;
                        _robot.FirstInitialization = false;
                        _robot.TmpCol.Clear();
                        _robot.ListSynchDataSeries = new List<DateTime>();
                        _robot.IsManySymbols = false;

                        _robot.FinInfoBaseInstruments.FinInfo.ClearSeries();
                        foreach (var item in _robot.FinInfoBaseInstruments.ColFinInfoFromScript)
                        {
                            item.ClearSeries();
                        }

                        // The indicators are reloaded against the new instrument and class,
                        // refreshed, and then saved back through the indicator view.
                        UcInidikatorView.LoadInitialSettings(_robot.ScriptRobot, _robot, _absTerminal, null, _robot.Instrument, _robot.TypeClassCode);
                        foreach (AbstractIndicators ind in _robot.IndicatorsRobot)
                        {
                            ind.RefreshSeries();
                        }
                        UcInidikatorView.SaveInitialSettings(_script, _robot, _absTerminal);

                        _robot.FinInfoBaseInstruments.FinInfo.Candles = new BelbeNor.Models.TimeFrameTransformModel.CandlesSeries();//стираем исторические данные
                        // The history period is taken from the chart service of the orders
                        // settings.
                        _robot.FinInfoBaseInstruments.FinInfo.TimeStartData = _robot.OrderOpenCloseType.ChartService.StartTimePeriodForDataCandle;//период (дата начала) загруженной истории котировок
                        _robot.FinInfoBaseInstruments.FinInfo.TimeEndData = _robot.OrderOpenCloseType.ChartService.EndTimePeriodForDataCandle;//период (дата конца) загруженной истории котировок

                        //удаляем данные по связанным инструметам и таймфреймам
                        _robot.FinInfoBaseInstruments.ColFinInfoFromScript = new System.Collections.ObjectModel.ObservableCollection<FinInfoInstrument>();

                        //стираем накопленные данные по робот, статистика. что бы загрузить историю заново
                        _robot.IsInStorage = false;
                        _robot.StatisticRobot.LastAnalizeCloseDeal = 0;
                        _robot.StatisticRobot = new Statistic();
                        

                        // Day statistics are cleared only when they are a StatisticDayModel.
                        if (_robot.StatisticDay is StatisticDayModel)
                        {
                            _robot.StatisticDay?.ClearStatistic();
                        }

                        _robot.TradeList = new List<TradesOpen>();

                    }

                // Form values are written back by display name, the same mapping the constructor
                // reads. ValueInt is the truncated Value: 12.9 gives 12 and -1.5 gives -1. For a
                // bool-only parameter it is whatever Value already held.
                foreach (ParamOptimization param in _robot.ParamOptimizationsRobot)
                {
                    if (param.NameParam == "Значение профита до")
                    {
                        param.Value = TxbxProfitBracketBefor.Text.ConvertToDoubleMy();
                    }
                    if (param.NameParam == "Значение стоп до")
                    {
                        param.Value = TxbxStopBracketBefor.Text.ConvertToDoubleMy();
                    }

                    if (param.NameParam == "Значение профита после")
                    {
                        param.Value = TxbxProfitBracketAfter.Text.ConvertToDoubleMy();
                    }
                    if (param.NameParam == "Значение стоп после")
                    {
                        param.Value = TxbxStopBracketAfter.Text.ConvertToDoubleMy();
                    }
                    if (param.NameParam == "ОбъемПрофит") param.Value = TxbxVolBracketAfter.Text.ConvertToDoubleMy();
                    if (param.NameParam == "ШагПрофит") param.Value = TxbxStepBracketAfter.Text.ConvertToDoubleMy();

                    if (param.NameParam == "Отмена гэпа") param.Value = TxbxCancelGap.Text.ConvertToDoubleMy();
                    if (param.NameParam == "ШагОбъем") param.Value = TxbxStepVolBracketAfter.Text.ConvertToDoubleMy();

                    if (param.NameParam == "Исп. треил") param.ValueBool = Convert.ToBoolean(ChbxUseTrail.IsChecked);
                    if (param.NameParam == "ИспОтменуГэпа") param.ValueBool = Convert.ToBoolean(ChbxUseCancelGap.IsChecked);
                    if (param.NameParam == "ИспЛожныйПробой") param.ValueBool = Convert.ToBoolean(ChbxFalseProboy.IsChecked);
                    if (param.NameParam == "УровеньЛожногоПробоя") param.Value = TxbxFalseProboyLevel.Text.ConvertToDoubleMy();
                    if (param.NameParam == "ИспБезубыток") param.ValueBool = Convert.ToBoolean(ChbxUseBreakEven.IsChecked);
                    if (param.NameParam == "Безубыток") param.Value = TxbxBreakeven.Text.ConvertToDoubleMy();

                    param.ValueInt = (int)param.Value;
                }
                // These constants come after the combo values, so the stored timeframe type is
                // always "not used" and the trade direction is always long and short, whatever
                // CmbxTypeTorg shows.
                _robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
                _robot.IsAcceptNewParamScript = false;
                _robot.IsCompressComplete = false;
                _robot.TypeTorg = CfgBelbeNor.TypeTorgLongAndShort;

                _robot.PosSize.IsFromScript = true;
                // DialogResult is set only on the accept-button path; SaveFrom has cleared the
                // flag.
                if (_isUseDialogResalt) DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                // The window stays open, so the user can correct the input and save again.
                new DialogMessage(ex.Message, "Ошибки в настройках!");
            }
        }

        /// <summary> Сбросить стратетгию  </summary>
        /// <param name="robot">Значение из настроек робота</param>
        /// <param name="control">Текущее значение</param>
        /// <returns></returns>
        private bool ResetStratetgy(string robot, string control)
        {
            // Returns whether the values differ and, when they do, sets Tag to true. Tag is never
            // set back to false here, and both call sites ignore the return value.
            if (robot != control)
            {
                Tag = true;
                return true;
            }
            return false;
        }

        /// <summary> Установка текста сообщения об ошибке </summary>
        private void SetErrorTxbl(List<int> exeptionListName)
        {
            // The list holds label hash codes, and an int's GetHashCode is its own value, so each
            // entry is compared directly with the label's code.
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

        /// <summary>
        /// Changing the class reloads the sorted instrument list for that class and selects its
        /// first entry, so an earlier instrument choice is lost.
        /// </summary>
        private void CmbxTypeClassCode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var cmbx = sender as System.Windows.Controls.ComboBox;
            if (cmbx != null && cmbx.SelectedItem != null)
            {
                IList<string> lst = _absTerminal.GetSeccodeList(cmbx.SelectedItem.ToString());
                CmbxTypeInstrument.ItemsSource = lst.OrderBy(a => a);
                CmbxTypeInstrument.SelectedIndex = 0;
            }
        }

        private void CmbxTypeClientCode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var cmbx = sender as System.Windows.Controls.ComboBox;
            if (cmbx != null && cmbx.SelectedItem != null)
            {
                // Only AccountsPair items update the account and client code; any other item
                // leaves them unchanged.
                if (cmbx.SelectedItem is AccountsPair)
                GetClientCodeCmbx(cmbx.SelectedItem as AccountsPair);
            }
        }

        /// <summary> Получить клиентский код и счет из элемениов комбо бокса </summary>
        private void GetClientCodeCmbx(AccountsPair pair)
        {
            // This is the only place the stored account and client code are updated, and Save
            // reads them from here.
            _account = pair.Account;
            _clientCode = pair.ClientCode;
        }

        /// <summary> Нажатие на кнопку выбоя размера позиции </summary>
        private void Button_Path_Click(object sender, RoutedEventArgs e)
        {
            // The first dialog gets an empty client code; it is replaced whenever _clientCode is
            // not null, and _clientCode starts as "" and comes from a pair.
            var open = new PositionSize(PosSize, _absTerminal, _robot.PortfelMoney, "", _account, true);
            if (_clientCode != null) open = new PositionSize(PosSize, _absTerminal, _robot.PortfelMoney, _clientCode, _account, true);
            open.ShowDialog();
            // After the dialog closes, the quantity text is recalculated from PosSize.
            SetPosition();
        }

        private void SetPosition()
        {
            // PosSize is built from ConfigTermins.DeepClone of the robot's size only while it is
            // still null, so later calls keep the edited instance.
            if (PosSize == null) PosSize = (PositionSizeModel)ConfigTermins.DeepClone(_robot.PosSize);
            PosSize.SetPosition();
            TxbxPosSize.Text = PosSize.QuantityTradeText;
            
        }

        private void CmbxTypeInstrument_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void UnsubscribeEvents(BaseRobotModel brm)
        {
            // Detaches the three template handlers; it must be called on the same model that
            // SubscribeEvents used, or the old handlers stay attached.
            brm.OrderOpenCloseType.Templates.OnExportTemplate -= Templates_OnExportTemplate;
            brm.OrderOpenCloseType.Templates.OnImportTemplate -= Templates_OnImportTemplate;
            brm.OrderOpenCloseType.Templates.OnApplayTemplate -= Templates_OnApplayTemplate;
        }

        private void SubscribeEvents(BaseRobotModel brm)
        {
            brm.OrderOpenCloseType.Templates.OnExportTemplate += Templates_OnExportTemplate;
            brm.OrderOpenCloseType.Templates.OnImportTemplate += Templates_OnImportTemplate;
            brm.OrderOpenCloseType.Templates.OnApplayTemplate += Templates_OnApplayTemplate;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Handlers are detached from _robot on close; after a template is applied, they are
            // attached to that template's model instead.
            UnsubscribeEvents(_robot);
        }









        #region Работа с шаблонами

        private void Templates_OnImportTemplate(string name)
        {

        }

        /// <summary>
        /// Builds a new model from the current form state, leaving _robot untouched, and writes it
        /// as a named template in the strategy's directory. UcTf.Save runs first so that the
        /// timeframe used for indicator parameters comes from the form.
        /// </summary>
        private void Templates_OnExportTemplate(string name)
        {
            BaseRobotModel robot = new BaseRobotModel();

            robot.ClientCode = _clientCode;
            robot.Account = _account;
            robot.Name = TxbxName.Text;
            if (CmbxTypeClassCode.SelectedItem != null) robot.TypeClassCode = CmbxTypeClassCode.SelectedItem.ToString();
            if (CmbxTypeClassCode.SelectedItem != null) robot.TypeMarket = CmbxTypeClassCode.SelectedValue.ToString();

            if (CmbxTypeTorg.SelectedItem != null) robot.TypeTorg = CmbxTypeTorg.SelectedValue.ToString();
            if (CmbxTypeRobot.SelectedItem != null) robot.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();
            if (CmbxTypeInstrument.SelectedItem != null) robot.Instrument = CmbxTypeInstrument.SelectedValue.ToString();
            robot.NameScript = _stratetgyItem.NameStratetgy;

            UcTf.Save(robot);
            robot.PosSize = PosSize;
            robot.IsNotCalculationScript = true;
            if (robot.IsNotCalculationScript) robot.IsOnePretradeEmulation = Convert.ToBoolean(ChbxOnePretradeEmulation.IsChecked);

            // For container strategies only the general settings are exported; parameters are
            // expected to come from the instrument settings.
            if (_stratetgyItem.TypeStratetgy == ConfigTermins.TypeStratetgyContanier)
            {
                // параметры в шаблон не сохраняются, они должны браться из настроек инструмента
            }
            else
            {
                // The strategy's script is created by reflection, and its public fields of
                // indicator or parameter type are collected. Each one is tagged with its field
                // name so the views can match it to controls.
                robot.ScriptRobot = (Script)Activator.CreateInstance(_stratetgyItem.ScriptInstance);
                var type = robot.ScriptRobot.GetType();
                FieldInfo[] fieldsInfo = (type.GetFields());
                foreach (var fieldInfo in fieldsInfo)
                {
                    var val = fieldInfo.GetValue(robot.ScriptRobot);
                    if (val is CreateInidicator)
                    {
                        CreateInidicator param = val as CreateInidicator;
                        param.param.Symbol = robot.Instrument;
                        if (robot.Timeframe > 0) param.param.Interval = robot.Timeframe;
                        param.param.TypeInterval = robot.TypeTimeframe;
                        param.param.NameForControl = fieldInfo.Name;
                        robot.IndicatorsRobot.Add(param.param);
                    }
                    if (val is ParamOptimization)
                    {
                        ParamOptimization param = val as ParamOptimization;
                        param.NameVariable = fieldInfo.Name;
                        robot.ParamOptimizationsRobot.Add(param);
                    }
                }
                // Values are copied from the views into the freshly collected indicator and
                // parameter lists.
                UcRobotView.SaveInitialSettings(robot.ScriptRobot, robot, _absTerminal);
                UcInidikatorView.SaveInitialSettings(robot.ScriptRobot, robot, _absTerminal);
            }

            StopsView.SaveInitialSettings(robot.StopOrdersForRobot);
            OrdersView.SaveInitialSettings(robot.OrderOpenCloseType);
            UcTimeTrade.SaveInitialSettings(robot.TimeTradeModel);

            UcRisk2.SaveParam(robot.RiskRobotModel);
            robot.Tag = TxbxTag.Text;
            if (robot.GuidRobotItem == Guid.Empty) robot.GuidRobotItem = System.Guid.NewGuid();

            // An unnamed robot gets the same generated name that the constructor clears from the
            // name box.
            if (string.IsNullOrEmpty(robot.Name))
            {
                robot.Name = robot.Instrument + " " + robot.Timeframe + "_" + robot.TypeTimeframe;
            }
            XmlHistory.SetXmlDataTemplates(robot, _stratetgyItem.GetPathDir(), name);
        }

        /// <summary>
        /// Moves the template event handlers from the previously loaded model to the applied one
        /// and reloads every control from it. Save still writes into _robot.
        /// </summary>
        private void Templates_OnApplayTemplate(BaseRobotModel brm)
        {
            UnsubscribeEvents(_brmTamplate);
            Load(brm);
            SubscribeEvents(brm);

        }

        #endregion

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            // Builds a new model around a fresh LogicBracketOrder, collects its public indicator
            // and parameter fields, and fills the parameters from the form. It then stores the
            // model as the strategy's defaults, which LoadParamDefault reads when a new robot is
            // opened.
            BaseRobotModel robot = new BaseRobotModel();
            robot.ScriptRobot = new LogicBracketOrder();
            var type = robot.ScriptRobot.GetType();
            FieldInfo[] fieldsInfo = (type.GetFields());
            foreach (var fieldInfo in fieldsInfo)
            {
                var val = fieldInfo.GetValue(robot.ScriptRobot);
                if (val is CreateInidicator)
                {
                    CreateInidicator param = val as CreateInidicator;
                    // The model is new, so the indicators get its unset symbol and timeframe
                    // rather than the form's.
                    param.param.Symbol = robot.Instrument;
                    if (robot.Timeframe > 0) param.param.Interval = robot.Timeframe;
                    param.param.TypeInterval = robot.TypeTimeframe;
                    param.param.NameForControl = fieldInfo.Name;
                    robot.IndicatorsRobot.Add(param.param);
                }
                if (val is ParamOptimization)
                {
                    ParamOptimization param = val as ParamOptimization;
                    param.NameVariable = fieldInfo.Name;
                    robot.ParamOptimizationsRobot.Add(param);
                }
            }

            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == "Значение профита до") param.Value = TxbxProfitBracketBefor.Text.ConvertToDoubleMy();
                if (param.NameParam == "Значение стоп до") param.Value = TxbxStopBracketBefor.Text.ConvertToDoubleMy();

                if (param.NameParam == "Значение профита после") param.Value = TxbxProfitBracketAfter.Text.ConvertToDoubleMy();
                if (param.NameParam == "Значение стоп после") param.Value = TxbxStopBracketAfter.Text.ConvertToDoubleMy();
                if (param.NameParam == "ОбъемПрофит") param.Value = TxbxVolBracketAfter.Text.ConvertToDoubleMy();
                if (param.NameParam == "ШагПрофит") param.Value = TxbxStepBracketAfter.Text.ConvertToDoubleMy();
                if (param.NameParam == "ШагОбъем") param.Value = TxbxStepVolBracketAfter.Text.ConvertToDoubleMy();

                if (param.NameParam == "Исп. треил") param.ValueBool = Convert.ToBoolean(ChbxUseTrail.IsChecked);
                if (param.NameParam == "ИспОтменуГэпа") param.ValueBool = Convert.ToBoolean(ChbxUseCancelGap.IsChecked);
                if (param.NameParam == "Отмена гэпа") param.Value = TxbxCancelGap.Text.ConvertToDoubleMy();
                if (param.NameParam == "ИспЛожныйПробой") param.ValueBool = Convert.ToBoolean(ChbxFalseProboy.IsChecked);
                if (param.NameParam == "УровеньЛожногоПробоя") param.Value = TxbxFalseProboyLevel.Text.ConvertToDoubleMy();
                if (param.NameParam == "ИспБезубыток") param.ValueBool = Convert.ToBoolean(ChbxUseBreakEven.IsChecked);
                if (param.NameParam == "Безубыток") param.Value = TxbxBreakeven.Text.ConvertToDoubleMy();

                // ValueInt is the truncated Value, as in Save.
                param.ValueInt = (int)param.Value;
            }
            _stratetgyItem.DefaultParamOpt = robot;
        }
    }
}
