/*
 * A WPF dialog that creates or edits a copy-deals robot by moving data between a BaseRobotModel
 * and the window's controls. The constructor fills the controls from the robot, applying defaults
 * when the robot has no instrument. It then hands the order, risk, time and parameter sub-controls
 * their parts of the robot, and reads the copy-specific entries of ParamOptimizationsRobot.
 * ButtonAccept_Click validates the two account combos and, if the master account changed, clears
 * the robot's history and logs the copy. It then writes every control back into the robot and its
 * parameters, sets DialogResult and closes. The selection handlers keep the sub-account list free
 * of the chosen master pair and enable or disable the lot-size and close-detection checkboxes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ClassControlsAndStyle.Dialogs;
using Adapter;
using DralaTec;
using DralaTec.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using Adapter.Config;
using ModulSolution.Model;
using ModulSolution.View.UC;
using ModulEldaTro.UserControl;
using StyleAndControls.Controls;

namespace ModulEldaTro.View
{
    public partial class AddNewRobotCopyDeals
    {
        /// <summary>
        /// Обновляемый рообт
        /// </summary>
        private BaseRobotModel _robot;

        /// <summary>
        /// Ссылка на подключение
        /// </summary>
        private AllTerminals _absTerminal;

        /// <summary>
        /// Стратегия
        /// </summary>
        private StratetgyItem _stratetgyItem;

        /// <summary>
        /// Скрипт
        /// </summary>
        private Script _script;

        /// <summary>
        /// Items shown in the sub-account combo: a fresh pair list with the currently selected
        /// master pair removed.
        /// </summary>
        private IList<AccountsPair> subAccount = new List<AccountsPair>();

        /// <summary>
        /// Sub client code read from the robot's SubClientCode parameter in the constructor; it
        /// stays "" when the parameter is missing or empty, and is used only to reselect the sub
        /// pair.
        /// </summary>
        private string _subClientCode = "";

        /// <summary>
        /// Sub account read from the SubAccount parameter, with the same empty-value rule as
        /// _subClientCode.
        /// </summary>
        private string _subAccount = "";

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddNewRobotCopyDeals(BaseRobotModel robot, AllTerminals absAbsTerminal
                              , StratetgyItem stratetgyItem, Script reservScript)
        {
            // Must run first: every control used below is created here.
            InitializeComponent();
            _absTerminal = absAbsTerminal;
            _stratetgyItem = stratetgyItem;
            _script = reservScript;
            Owner = _absTerminal.MainSettings.Owner;
            _robot = robot;

            #region Заголовок окна

            // An empty GUID marks a robot that was never accepted, since the accept handler
            // assigns the GUID. Such a robot gets the strategy name and version appended to the
            // title; an existing one gets the edit title instead.
            if (_robot.GuidRobotItem == Guid.Empty)
                Title = Title + ": " + stratetgyItem.NameStratetgy + " (" + stratetgyItem.Version + ")";
            else
                Title = "Изменение робота: " + stratetgyItem.NameStratetgy + " (" + stratetgyItem.Version + ")";

            #endregion

            #region Счета источника и получателя

            CmbxTypeMasterClientCode.ItemsSource = _absTerminal.GetClienCodes();
            CmbxTypeMasterClientCode.SelectedIndex = 0;
            // The second ItemsSource replaces the first, so the combo ends up holding AccountsPair
            // items, and the casts and searches below rely on that.
            CmbxTypeMasterClientCode.ItemsSource = _absTerminal.GetPairClienCodesAccount();
            CmbxTypeMasterClientCode.SelectedIndex = 0;

            // Selects the pair whose account and client code both match the robot's. For a new
            // robot, or when no pair matches, index 0 stays selected.
            for (int i = 0; i < CmbxTypeMasterClientCode.Items.Count; i++)
            {
                var pair = CmbxTypeMasterClientCode.Items[i] as AccountsPair;

                if (pair != null
                    && (pair.Account == _robot.Account)
                    && (pair.ClientCode == _robot.ClientCode))
                {
                    CmbxTypeMasterClientCode.SelectedIndex = i;

                    break;
                }
            }

            // A fresh list is taken so that removing the master pair does not alter the list bound
            // to the master combo. Remove drops the first item equal to the selected master pair.
            subAccount = _absTerminal.GetPairClienCodesAccount();

            if (CmbxTypeMasterClientCode.SelectedItem is AccountsPair)
                subAccount.Remove(CmbxTypeMasterClientCode.SelectedItem as AccountsPair);

            CmbxTypeSubClientCode.ItemsSource = subAccount;
            CmbxTypeSubClientCode.SelectedIndex = 0;

            #endregion

            #region Тип робота и тип торговли

            CmbxTypeRobot.ItemsSource = ConfigTermins.TypeRobot;
            CmbxTypeRobot.SelectedIndex = 0;

            // Index 0 is the fallback; the stored value overrides it only when the robot has one.
            if (_robot.TypeRobot != null)
                CmbxTypeRobot.SelectedValue = _robot.TypeRobot;

            CmbxTypeTorg.ItemsSource = ConfigTermins.TypeTorg;
            CmbxTypeTorg.SelectedIndex = 0;

            if (_robot.TypeTorg != null)
                CmbxTypeTorg.SelectedValue = _robot.TypeTorg;

            #endregion

            ChbxNotCalculation.IsChecked = _robot.IsNotCalculationScript;
            TxbxTag.Text = _robot.Tag;
            // The position size is always taken from the script; the accept handler sets this
            // again.
            _robot.PosSize.IsFromScript = true;

            #region Заполняем параметры по умолчанию в контроле Ордера

            // A robot without an instrument gets defaults: physical limit orders for open and
            // close, a real take-profit-limit stop with LimitPrice 50, and long-and-short trading.
            // These are written into the robot itself before the order control reads them.
            if (string.IsNullOrEmpty(_robot.Instrument))
            {
                _robot.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;
                _robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = ConfigTermins.OrderLimit;
                _robot.OrderOpenCloseType.CloseManagmentOrders.IsPhysicalOrder = true;
                _robot.OrderOpenCloseType.CloseManagmentOrders.OrderType = ConfigTermins.OrderLimit;
                _robot.StopOrdersForRobot.IsRealStop = true;
                _robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.TakeProfitLimitOrder;
                _robot.StopOrdersForRobot.LimitPrice = 50;
                _robot.TypeTorg = ConfigTermins.TypeTorgLongAndShort;
            }

            // The order control receives the robot's own order and stop objects; on accept,
            // SaveInitialSettings writes back into the same OrderOpenCloseType.
            OrdersView.LoadInitialSettings(_absTerminal, stratetgyItem, _robot.OrderOpenCloseType
                                           , _robot.StopOrdersForRobot, ConfigTermins.ModulNameCopyDeals);

            OrdersView.SetCollapsedCopyDeals();
            #endregion

            #region заполняем параметры по умолчанию для контроля Риск-менеджмента

            UcRisk.LoadInitialSettings(_robot); 
            #endregion

            #region Заполняем параметры по умолчанию в контроле Торговля по времени

            UcTimeTrade.LoadInitialSettings(_robot.TimeTradeModel);
            #endregion

            #region Заполняем параметры в контроле Робот

            UcrobotParam.LoadRobotParam(_absTerminal, _robot);

            // Each known parameter name fills one field or control. Unknown names are ignored, and
            // a missing name leaves its control in its default state.
            foreach (var item in robot.ParamOptimizationsRobot)
            {
                switch (item.NameParam)
                {
                    case ConfigTermins.SubClientCode:
                        {
                            if (!string.IsNullOrEmpty(item.ValueString))
                                _subClientCode = item.ValueString;

                            break;
                        }
                    case ConfigTermins.SubAccount:
                        {
                            if (!string.IsNullOrEmpty(item.ValueString))
                                _subAccount = item.ValueString;

                            break;
                        }
                    case ConfigTermins.IsCopyDealsWithOutDetectedClose:
                        {
                            ChbxIsCopyDealsWithOutDetectedClose.IsChecked = item.ValueBool;

                            break;
                        }
                    case ConfigTermins.IsLotSizeMasterClientCode:
                        {
                            ChbxIsLotSizeMasterClientCode.IsChecked = item.ValueBool;

                            break;
                        }
                    case ConfigTermins.IsLotSizeSubClientCode:
                        {
                            ChbxIsLotSizeSubClientCode.IsChecked = item.ValueBool;

                            break;
                        }
                    case ConfigTermins.TypeCopy:
                        {
                            // The copy-type list comes from the parameter itself; a parameter read
                            // from the file or copied has no list, so the logic's list is taken.
                            // Index 0 is selected before the stored value is applied.
                            CmbxTypeCopy.ItemsSource = item.Source ?? new Logic.LogicCopyDeals().TypeCopy.Source;
                            CmbxTypeCopy.SelectedIndex = 0;
                            CmbxTypeCopy.SelectedItem = item.ValueString;

                            break;
                        }
                }
            }
            #endregion

            // Must follow the parameter loop, which fills _subAccount and _subClientCode. For
            // example, with SubAccount "X" and SubClientCode "Y" stored, the pair with Account "X"
            // and ClientCode "Y" is selected. Without a match the sub combo keeps index 0.
            for (int i = 0; i < CmbxTypeSubClientCode.Items.Count; i++)
            {
                var pair = CmbxTypeSubClientCode.Items[i] as AccountsPair;

                if (pair != null
                    && pair.Account == _subAccount
                    && pair.ClientCode == _subClientCode)
                {
                    CmbxTypeSubClientCode.SelectedIndex = i;
                    break;
                }
            }

            #region Имя робота

            TxbxName.Text = robot.Name;

            // A name equal to master client code + TypeTorgLongAndShort + selected sub client code
            // is treated as generated and cleared. The name then reaches the accept handler empty,
            // and a new one is built from the current selections.
            if (!string.IsNullOrEmpty(_robot.Name)
                && CmbxTypeSubClientCode.SelectedItem is AccountsPair
                && _robot.ClientCode + Config.TypeTorgLongAndShort
                   + ((AccountsPair)CmbxTypeSubClientCode.SelectedItem).ClientCode == robot.Name)
            {
                TxbxName.Text = "";
            }
            #endregion
        }

        #endregion

        #region Обработчики событий

        /// <summary>
        /// Меняет цвет текста в тексблоке на белый
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WhiteForegroundTxbl()
        {
            // Resets the error highlight; it is called at the start of every accept attempt.
            TxblTypeClientCode.Foreground = System.Windows.Media.Brushes.White;
            TxblTypeClientCodeError.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Кнопка создать робота
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // Проверка контролов
            var exeptionListName = new List<int>();
            this.Tag = false;
            WhiteForegroundTxbl();

            // Any exception below, such as a null SelectedValue or SelectedItem being
            // dereferenced, is caught at the end. The warning is shown and the window stays open.
            // Robot fields already assigned before the exception keep their new values.
            try
            {
                // Проверяем основные параметры
                if (string.IsNullOrEmpty(CmbxTypeMasterClientCode.SelectedValue.ToString()))
                    exeptionListName.Add(TxblTypeClientCode.GetHashCode());

                // Both checks report the same text block's hash, so the list can hold it twice.
                // SetErrorTxbl handles duplicates by highlighting the one block again.
                if (!(CmbxTypeSubClientCode.SelectedItem is AccountsPair))
                    exeptionListName.Add(TxblTypeClientCode.GetHashCode());

                // On a validation error nothing in the robot is changed, and the window stays open
                // for correction.
                if (exeptionListName.Count > 0)
                {
                    SetErrorTxbl(exeptionListName);

                    // Не подошел ни один условия
                    new DialogMessage(Config.TitleWarning, Config.TextDataErrorAddRobot);
                }
                else
                {
                    #region очищаем информацию о робота
                    // A different master pair means the stored trades, personal logs, deals and
                    // positions belong to the old account. They are cleared, an AddTradesOpen
                    // event is raised with the now empty trade list, and the position is reset to
                    // 0.
                    if ((((AccountsPair)CmbxTypeMasterClientCode.SelectedItem).ClientCode != _robot.ClientCode) 
                         || (((AccountsPair)CmbxTypeMasterClientCode.SelectedItem).Account != _robot.Account))
                    {
                        _robot.TradeList.Clear();
                        _robot.PersonalLogs.Clear();
                        _robot.StatisticRobot.TradeDealsList.Clear();
                        _robot.FinInfoBaseInstruments.Positions.Clear();

                        _robot.Raise_AddTradesOpen(_robot.TradeList);

                        _robot.CurPosition = 0;

                        #region Вывод информации об том,что робота скопировали

                        // _robot.ClientCode still holds the old master code here, because it is
                        // reassigned only after this block. The message therefore names the old
                        // client code and the newly selected master value. PersonalLogs was just
                        // cleared, so NumberMessage is 1.
                        var personalLog = new PersonalLog
                        {
                            ClientCode = _robot.ClientCode,
                            DateTimeMessage = _absTerminal.TimeServer,
                            NameStatetgy = _robot.NameScript,
                            NameRobot = _robot.Name,
                            NumberMessage = _robot.PersonalLogs.Count + 1,
                            Message =
                                Config.DateMessageInLog +
                                _robot.ClientCode + Config.DescriptionMessageInLog +
                                CmbxTypeMasterClientCode.SelectedValue + Config.CopiedSuccessfully
                        };

                        _robot.PersonalLogs.Insert(0, personalLog);

                        // CommonLogs is not cleared, so this entry's number continues the existing
                        // count: with 7 entries it gets 8. Inserting at index 0 puts the newest
                        // entry first in both lists.
                        personalLog = new PersonalLog
                        {
                            ClientCode = _robot.ClientCode,
                            DateTimeMessage = _absTerminal.TimeServer,
                            NameStatetgy = _robot.NameScript,
                            NameRobot = _robot.Name,
                            NumberMessage = _robot.CommonLogs.Count + 1,
                            Message =
                                 Config.DateMessageInLog +
                                _robot.ClientCode + Config.DescriptionMessageInLog +
                                CmbxTypeMasterClientCode.SelectedValue + Config.CopiedSuccessfully
                        };

                        _robot.CommonLogs.Insert(0, personalLog);

                        // Counters are refreshed after the inserts, giving 1 personal log, 0
                        // trades and 0 deals after a master change.
                        _robot.CountCommonLogs = _robot.CommonLogs.Count;
                        _robot.CountPersonalLogs = _robot.PersonalLogs.Count;
                        _robot.CountTradeList = _robot.TradeList.Count;
                        _robot.CountDeals = _robot.StatisticRobot.TradeDealsList.Count;

                        // personalLog now refers to the second, common-log entry, so both events
                        // receive that object.
                        _robot.Raise_OnAddPersonalLog(personalLog);
                        _robot.Raise_AddCommonLog(personalLog);

                        _absTerminal.Raise_AddWriteToLog(Config.DateMessageInLog +
                                _robot.ClientCode + Config.DescriptionMessageInLog +
                                CmbxTypeMasterClientCode.SelectedValue + Config.CopiedSuccessfully);

                        #endregion
                    }
                    #endregion

                    #region Сохранения настроек, которые не изменяются в настройках робота в слоте screemer

                    // Assigned after the clearing block, whose comparison and log text depend on
                    // the old values.
                    _robot.ClientCode = ((AccountsPair)CmbxTypeMasterClientCode.SelectedItem).ClientCode;
                    _robot.Account = ((AccountsPair)CmbxTypeMasterClientCode.SelectedItem).Account;
                    _robot.Name = TxbxName.Text;
                    _robot.TypeTorg = CmbxTypeTorg.SelectedValue.ToString();
                    _robot.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();
                    _robot.TypeTimeframe = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameNotUse;
                    _robot.NameScript = _stratetgyItem.NameStratetgy;
                    _robot.PosSize.IsFromScript = true;
                    _robot.PosSize.QuantityTradeText = ConfigTermins.OrderLimit;
                    // Convert.ToBoolean on an unset (null) IsChecked yields false; the same holds
                    // for the checkbox conversions below.
                    _robot.IsNotCalculationScript = Convert.ToBoolean(ChbxNotCalculation.IsChecked);
                    #endregion

                    // The sub-controls write into the robot objects they were given in the
                    // constructor.
                    OrdersView.SaveInitialSettings(_robot.OrderOpenCloseType);

                    // Сохранения настроек Торговля по времени
                    UcTimeTrade.SaveInitialSettings(_robot.TimeTradeModel);

                    // Сохранения настроек риск-менеджмента
                    UcRisk.SaveInitialSettings(_robot);

                    _robot.IsAcceptNewParamScript = false;
                    _robot.Tag = TxbxTag.Text;

                    #region сохранения пользовательских параметров в скрипте
                    // Runs before the loop below, so for the copy-specific names the values
                    // written by that loop are the last ones written in this handler.
                    UcrobotParam.SaveRobotParam(_robot);

                    // Сохранения параметров во вкладках
                    foreach (var item in _robot.ParamOptimizationsRobot)
                    {
                        switch (item.NameParam)
                        {
                            case ConfigTermins.SubClientCode:
                            {
                                // The sub pair was checked to be an AccountsPair during
                                // validation, so this cast and the next succeed.
                                item.ValueString = ((AccountsPair)CmbxTypeSubClientCode.SelectedItem).ClientCode;

                                break;
                            }
                            case ConfigTermins.SubAccount:
                            {
                                item.ValueString = ((AccountsPair)CmbxTypeSubClientCode.SelectedItem).Account;

                                break;
                            }
                            case ConfigTermins.IsCopyDealsWithOutDetectedClose:
                            {
                                item.ValueBool = Convert.ToBoolean(ChbxIsCopyDealsWithOutDetectedClose.IsChecked);

                                    break;
                                }

                            case ConfigTermins.IsLotSizeMasterClientCode:
                                {
                                    item.ValueBool = Convert.ToBoolean(ChbxIsLotSizeMasterClientCode.IsChecked);

                                    break;
                                }
                            case ConfigTermins.IsLotSizeSubClientCode:
                                {
                                    item.ValueBool = Convert.ToBoolean(ChbxIsLotSizeSubClientCode.IsChecked);

                                    break;
                                }
                            case ConfigTermins.TypeCopy:
                                {
                                    // A null SelectedItem throws here and lands in the catch, so
                                    // the window does not close.
                                    item.ValueString = CmbxTypeCopy.SelectedItem.ToString();

                                    break;
                                }
                        }
                    }
                    #endregion

                    // Only a robot without a GUID gets a new one; an edited robot keeps its
                    // identity.
                    if (_robot.GuidRobotItem == Guid.Empty)
                        _robot.GuidRobotItem = Guid.NewGuid();

                    _robot.IsCompressComplete = false;

                    // Covers both an empty name and a generated name cleared in the constructor.
                    // Example: master value "A1", sub item text "B2" gives "A1" +
                    // TypeTorgLongAndShort + "B2".
                    if (string.IsNullOrEmpty(_robot.Name))
                    {
                        _robot.Name = CmbxTypeMasterClientCode.SelectedValue + Config.TypeTorgLongAndShort
                            + CmbxTypeSubClientCode.SelectedItem;
                    }
                    // Setting DialogResult on a window shown with ShowDialog closes it. The
                    // handler still continues, so the assignments below run. If the window was not
                    // shown as a dialog, the setter throws InvalidOperationException, which the
                    // catch turns into the warning.
                    DialogResult = true;
                    _robot.IsDemka = _stratetgyItem.IsDemka;
                    _robot.IsLicens = _stratetgyItem.IsLicens;
                    _robot.IsCheckLogicInModul = true;
                    Close();
                }
            }
            catch (Exception)
            {
                // The exception itself is discarded; the user sees only the generic data-error
                // warning.
                new DialogMessage(Config.TitleWarning, Config.TextDataErrorAddRobot);
            }
        }

        /// <summary>
        /// Записывает параметры в List
        /// </summary>
        /// <param name="exeptionListName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetErrorTxbl(List<int> exeptionListName)
        {
            // There is one error block, so any stored hash equal to its hash highlights it. An
            // int's GetHashCode is the int itself, so the comparison is plain equality.
            foreach (var hash in exeptionListName)
            {
                if (TxblTypeClientCode.GetHashCode() == hash.GetHashCode())
                {
                    TxblTypeClientCode.Foreground = System.Windows.Media.Brushes.OrangeRed;
                    TxblTypeClientCodeError.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Кнопка отменить
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, and the robot is
            // left as the constructor left it.
            Close();
        }

        /// <summary>
        /// Выбор счёта источника
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void CmbxTypeMasterClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            if (cmb == null)
                return;

            if (cmb.SelectedItem is AccountsPair)
            {
                var item = cmb.SelectedItem as AccountsPair;

                // Master lot-size controls are disabled when the pair's account equals its client
                // code or the pair belongs to a crypto exchange, and enabled otherwise.
                SetEnableLotSizeMasterControl(item.Account == item.ClientCode ||
                                              item.IsCryptoExchange);

                // Guards the case where the sub combo field is still null when this handler runs.
                if (CmbxTypeSubClientCode != null)
                {
                    // The sub list is rebuilt on every master change and reset to index 0, so an
                    // earlier sub choice is lost.
                    subAccount = _absTerminal.GetPairClienCodesAccount();

                    if (CmbxTypeMasterClientCode.SelectedItem is AccountsPair)
                        subAccount.Remove(CmbxTypeMasterClientCode.SelectedItem as AccountsPair);

                    CmbxTypeSubClientCode.ItemsSource = subAccount;
                    CmbxTypeSubClientCode.SelectedIndex = 0;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEnableLotSizeMasterControl(bool isEnabled)
        {
            // The flag is inverted: true disables the controls.
            TxblIsLotSizeMasterClientCode.IsEnabled = !isEnabled;
            ChbxIsLotSizeMasterClientCode.IsEnabled = !isEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CmbxTypeSubClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            if (cmb == null)
                return;

            if (cmb.SelectedItem is AccountsPair)
            {
                var item = cmb.SelectedItem as AccountsPair;

                // Same rule as for the master pair, applied to the sub-account lot-size controls.
                SetEnableLotSizeControl(item.ClientCode == item.Account ||
                                              item.IsCryptoExchange);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEnableLotSizeControl(bool isEnabled)
        {
            TxblIsLotSizeSubClientCode.IsEnabled = !isEnabled;
            ChbxIsLotSizeSubClientCode.IsEnabled = !isEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CmbxTypeCopy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            // Covers a non-combo sender and an empty selection, such as the moment before the
            // constructor assigns an item.
            if (cmb?.SelectedItem == null)
                return;

            // The close-detection option is available for every copy type except LotSizeCopyLite.
            ChbxIsCopyDealsWithOutDetectedClose.IsEnabled = cmb.SelectedItem.ToString() != ConfigTermins.LotSizeCopyLite;
            TxblIsCopyDealsWithOutDetectedClose.IsEnabled = cmb.SelectedItem.ToString() != ConfigTermins.LotSizeCopyLite;
        }
        #endregion
    }
}
