/*
 * Lets the user set up a new arbitrage robot, or change an existing one, through a settings
 * window. The constructor fills the combo boxes and child views from the passed robot and its
 * script parameters, and the SelectionChanged handlers keep the dependent lists in step.
 * ButtonAccept_Click checks the required fields and the timeframe rules, then writes the form back
 * into the same robot object. The fields _clientCode and _account are shared state:
 * ParseClientCode sets them and Accept compares them with the robot to decide whether to clear its
 * trades and logs. The window's Tag is a change flag: Accept clears it, IsValueChanged raises it,
 * and a raised flag makes Accept reset the robot's script state.
 */
using Adapter;
using ClassControlsAndStyle.Dialogs;
using ModulSolution.Model;
using ModulSolution.View;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Portfels;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ModulArbitrage.View.Arbitrage
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobotArbi.xaml
    /// </summary>
    public partial class AddNewRobotArbi
    {
        /// <summary>
        /// Робот при вызове формы настроек
        /// </summary>
        private BaseRobotModel _robot;

        /// <summary>
        /// Список доступных терминалов
        /// </summary>
        private AllTerminals _terminals;

        /// <summary>
        /// Настройки стратегии, если добавление из стартовых настроек
        /// </summary>
        private StratetgyItem _stratetgyItem;

        /// <summary>
        /// Сохраняем старый скрипт, чтобы не инициализировать заново при открытии окна настроек
        /// </summary>
        private Script _reservScript;

        /// <summary>
        /// Выбранный торговый счёт
        /// </summary>
        private string _account = "";

        /// <summary>
        /// Выбранный код клиента
        /// </summary>
        private string _clientCode = "";

        /// <summary>
        /// Модель размера позиции 
        /// </summary>
        private PositionSizeModel _sizemodel;

        /// <summary>
        /// Модель размера позиции, редактируемая в окне
        /// </summary>
        private PositionSizeModel SizeModel
        {
            get { return _sizemodel; }
            set { _sizemodel = value; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public AddNewRobotArbi(BaseRobotModel robot, AllTerminals absAbsTerminal, StratetgyItem stratetgyItem, Script reservScript)
        {
            InitializeComponent();
            _reservScript = reservScript;
            _stratetgyItem = stratetgyItem;
            _terminals = absAbsTerminal;
            _robot = robot;

            // Guid.Empty marks a robot that has never been accepted, because Accept gives it a new
            // Guid. The same test therefore picks the "add" title, which is appended to the title
            // from XAML, or the "change" title.
            if (Guid.Empty == _robot.GuidRobotItem)
                Title = Title + "Робота:\"" + stratetgyItem.NameStratetgy + "\"  Версия:" + stratetgyItem.Version + "-";
            else
                Title = "Изменение робота:\"" + stratetgyItem.NameStratetgy + "\"  Версия:" + stratetgyItem.Version + "-";

            // Both client code combos get the GetClienCodes list. An entry is either a plain code
            // or "code marker-account", which ParseClientCode splits into _clientCode and
            // _account.
            CmbxTypeClientCode.ItemsSource = _terminals.GetClienCodes();
            CmbxTypeClientCode.SelectedIndex = 0;

            // Each item is parsed to find the robot's code and account pair, and a null Account
            // counts as "". Selecting an item also fires CmbxTypeClientCode_SelectionChanged,
            // which parses it again.
            foreach (var item in CmbxTypeClientCode.Items)
            {
                ParseClientCode(item.ToString());
                if (_clientCode == _robot.ClientCode && _account == (_robot.Account ?? ""))
                {
                    CmbxTypeClientCode.SelectedItem = item;
                    break;
                }
            }

            // If no item matched, the loop leaves the fields holding the last item's values.
            // Parsing the selected item again (index 0 or the match) brings _clientCode and
            // _account back in line with what the combo shows.
            if (CmbxTypeClientCode.SelectedItem != null)
                ParseClientCode(CmbxTypeClientCode.SelectedItem.ToString());

            CmbxTypeMarketClientCode.ItemsSource = _terminals.GetClienCodes();
            CmbxTypeMarketClientCode.SelectedIndex = 0;

            //Восстанавливаем связку кода клиента и счёта из параметров скрипта
            var account = "";
            var clientCode = "";
            // If a parameter name repeats, the last value wins.
            foreach (var param in _robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == "TypeClientCode")
                    clientCode = param.ValueString;

                if (param.NameParam == "TypeMarketClientCode")
                    account = param.ValueString;
            }

            // Rebuilds the item text that Accept splits apart. With TypeClientCode "C1" and
            // TypeMarketClientCode "77" the text is "C1 МатЕзито-77". When the account is empty or
            // equal to the code, the text is just "C1". Only an exact match among the items is
            // selected; otherwise index 0 stays.
            var marketClientCode = clientCode != account && !String.IsNullOrEmpty(account)
                ? clientCode + " МатЕзито-" + account
                : clientCode;

            if (clientCode != null && CmbxTypeMarketClientCode.Items.Contains(marketClientCode))
                CmbxTypeMarketClientCode.SelectedItem = marketClientCode;

            CmbxTypeRobot.ItemsSource = Adapter.Config.ConfigTermins.TypeRobot;
            CmbxTypeRobot.SelectedIndex = 0;
            if (_robot.TypeRobot != null)
                CmbxTypeRobot.SelectedValue = _robot.TypeRobot;

            // TypeTimeframe is set to the not-used value before the combo is filled. The check
            // below is then true, and SelectedValue picks that entry instead of index 2.
            // CmbxTypeTimeframe_SelectionChanged then disables the timeframe box and the
            // compression group.
            _robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
            CmbxTypeTimeframe.ItemsSource = CfgBelbeNor.TypeTimeFrame;
            CmbxTypeTimeframe.SelectedIndex = 2;
            if (_robot.TypeTimeframe != null)
                CmbxTypeTimeframe.SelectedValue = _robot.TypeTimeframe;

            // Accept refuses a zero timeframe, so a stored 0 is shown as 1.
            if (_robot.Timeframe == 0)
                _robot.Timeframe = 1;

            TxbxTimeframe.Text = _robot.Timeframe.ToString();

            //Имя, собранное автоматически из параметров, не показываем
            TxbxName.Text = robot.Name;
            // A name equal to parameters 4 and 5 joined by " / " is the name Accept builds when
            // the name box is empty. Such a name is hidden here and rebuilt on save. This indexing
            // needs at least six parameters.
            if (!String.IsNullOrEmpty(_robot.Name) &&
                _robot.ParamOptimizationsRobot[4].ValueString + " / " + _robot.ParamOptimizationsRobot[5].ValueString == robot.Name)
                TxbxName.Text = "";

            CmbxTypeClassCode.ItemsSource = _terminals.GetClasscodeList();
            CmbxTypeClassCode.SelectedIndex = 0;

            // The test is on TypeClassCode, but the value selected is TypeMarket; Accept writes
            // both from the same parameter. A new selection fires
            // CmbxTypeClassCode_SelectionChanged, which refills the instruments. The block below
            // fills them again so that the robot's instrument is selected last.
            if (robot.TypeClassCode != null && CmbxTypeClassCode.Items.Contains(robot.TypeMarket))
                CmbxTypeClassCode.SelectedValue = robot.TypeMarket;

            // A robot with no market takes the first class code in the list, which then also
            // filters the instruments below.
            if (CmbxTypeClassCode.SelectedItem != null && String.IsNullOrEmpty(robot.TypeMarket))
                robot.TypeMarket = CmbxTypeClassCode.SelectedItem.ToString();

            IList<string> seccodes;
            // Falls back to the unfiltered security list when the market is empty or is not among
            // the class codes offered.
            if (!String.IsNullOrEmpty(_robot.TypeMarket) && CmbxTypeClassCode.Items.Contains(_robot.TypeMarket))
                seccodes = _terminals.GetSeccodeList(_robot.TypeMarket);
            else
                seccodes = _terminals.GetSeccodeList();

            if (seccodes != null)
            {
                // The list is sorted alphabetically. The robot's instrument is selected only if it
                // is in the list; otherwise the first sorted code stays selected.
                CmbxTypeInstrument.ItemsSource = seccodes.OrderBy(x => x);
                CmbxTypeInstrument.SelectedIndex = 0;

                if (_robot.Instrument != null && CmbxTypeInstrument.Items.Contains(_robot.Instrument))
                    CmbxTypeInstrument.SelectedValue = _robot.Instrument;
            }

            ChbxIsCompress.IsChecked = _robot.IsUseCompressFromForm;

            // The compression type items come from FillTypeTimeframeCompress, called by the
            // timeframe combo handler. A stored type missing from that list is not selected.
            if (!String.IsNullOrEmpty(_robot.TypeTimeframeCompressFrom))
                CmbxTypeTimeframeCompress.SelectedItem = _robot.TypeTimeframeCompressFrom;

            CmbxTimeframeCompress.SelectedItem = _robot.TimeframeCompressFrom;

            ChbxIsUseDecompressCandleForTrade.IsChecked = _robot.IsUseDecompressCandleForTrade;

            // The flag is forced to true before it is displayed, so the checkbox opens checked
            // whatever the robot held.
            _robot.IsNotCalculationScript = true;
            ChbxNotCalculation.IsChecked = _robot.IsNotCalculationScript;

            TxbxTag.Text = _robot.Tag;

            // Set before ShowPositionSize, so the SizeModel taken there carries IsFromScript. The
            // text box shows "(из скрипта)" unless IsPercentsOfDeposit, which ShowPositionSize
            // checks last, is also set.
            _robot.PosSize.IsFromScript = true;

            TxbxPortfelName.Text = _robot.PortfelName;

            // The child views read the robot's stop, order, risk and trade-time models here, and
            // Accept writes them back through their SaveInitialSettings calls.
            StopsView.SetTypeCalcModuls();
            StopsView.LoadInitialSettings(_robot.StopOrdersForRobot, _robot.OrderOpenCloseType);
            OrdersView.LoadInitialSettings(_terminals, _stratetgyItem, _robot.OrderOpenCloseType, _robot.StopOrdersForRobot,
                Adapter.Config.ConfigTermins.ModulNameArbitrage);
            UcRisk.LoadInitialSettings(_robot.RiskRobotModel);
            UcTimeTrade.LoadInitialSettings(_robot.TimeTradeModel);

            ShowPositionSize();

            UcRobotInstr.LoadParam(_robot, _terminals);
        }

        /// <summary>
        /// Сброс подсветки ошибок
        /// </summary>
        public void WhiteForegroundTxbl()
        {
            // Accept calls this first, so that marks from an earlier failed click do not linger.
            TxblTypeClientCode.Foreground = Brushes.White;
            TxblTypeClientCodeError.Visibility = Visibility.Hidden;
            TxblTypeInstrument.Foreground = Brushes.White;
            TxblTypeInstrumentError.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Нажатие кнопки "Применить"
        /// </summary>
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            //Сброс визуального состояния ошибок
            WhiteForegroundTxbl();
            // Tag serves as the "parameters changed" flag for this click. IsValueChanged sets it
            // true, and the script reset block near the end reads it.
            Tag = false;

            //Карта для показа ошибок
            var mapError = new List<int>();
            try
            {
                //Если код клиента не выбран
                if (String.IsNullOrEmpty(Convert.ToString(CmbxTypeClientCode.SelectedValue)))
                {
                    // The label's hash code stands for the field in error; HighlightErrors finds
                    // the label by comparing the same hash.
                    mapError.Add(TxblTypeClientCode.GetHashCode());
                }

                //Если код инструмента не выбран
                if (String.IsNullOrEmpty(Convert.ToString(CmbxTypeInstrument.SelectedValue)) ||
                    CmbxTypeInstrument.SelectedValue.ToString() == Adapter.Config.ConfigTermins.Unknown)
                {
                    mapError.Add(TxblTypeInstrument.GetHashCode());
                }

                //Если есть ошибки, то выводим их
                if (mapError.Count > 0)
                {
                    // Returns before any robot field is touched, so the robot stays as it was.
                    HighlightErrors(mapError);

                    new DialogMessage("Не заполнены обязательные поля.", "Внимание!");
                    return;
                }

                //Сохраняем настройки инструментов
                UcRobotInstr.SaveRobotParam(_robot);

                // For "C1 МатЕзито-77", Split(' ')[1] is "МатЕзито-77"; removing the marker and
                // '-' gives ClientCodeMM "77", and the text before the first space gives
                // ClientCodeTrust "C1". Without the marker, ClientCodeMM stays "" and
                // ClientCodeTrust is the whole text. The constructor rebuilds this text from the
                // two parameters.
                var valuteClientCode = CmbxTypeMarketClientCode.SelectedItem.ToString();
                var ClientCodeMM = "";
                var ClientCodeTrust = "";

                if (valuteClientCode.Contains("МатЕзито"))
                {
                    ClientCodeMM = valuteClientCode.Split(' ')[1].Replace("МатЕзито", "").Replace("-", "").Trim();
                    ClientCodeTrust = valuteClientCode.Substring(0, valuteClientCode.IndexOf(' '));
                }
                else
                {
                    ClientCodeTrust = valuteClientCode;
                }

                // Replaced by an empty collection on every accept, whether or not anything
                // changed.
                _robot.FinInfoBaseInstruments.ColFinInfoFromScript = new ObservableCollection<FinInfoInstrument>();

                //Задаём параметры скрипта по значениям формы
                foreach (var param in _robot.ParamOptimizationsRobot)
                {
                    // Only the first list entry is used; an empty list leaves the robot's current
                    // value.
                    if (param.NameParam == "TypeClassCode" && param.ListString.Count > 0)
                    {
                        _robot.TypeClassCode = param.ListString[0];
                        _robot.TypeMarket = param.ListString[0];
                    }

                    if (param.NameParam == "Instrument" && param.ListString.Count > 0)
                        _robot.Instrument = param.ListString[0];

                    // TransferCandleOnly is forced to true on every accept.
                    if (param.NameParam == "TransferCandleOnly")
                        param.ValueBool = true;

                    if (param.NameParam == "TypeClientCode")
                        param.ValueString = ClientCodeTrust;

                    if (param.NameParam == "TypeMarketClientCode")
                        param.ValueString = ClientCodeMM;
                }

                // Validation of the timeframe happens before the data clearing below. A rejected
                // timeframe therefore leaves the trades and logs intact.
                if (Convert.ToInt32(TxbxTimeframe.Text) == 0)
                {
                    new DialogMessage("Таймфрейм не может быть равен нулю.", "Внимание!");
                    return;
                }

                //Проверки на соответствие таймфрейма, если компрессия не используется
                if (CmbxTypeTimeframe.SelectedItem.ToString() != CfgBelbeNor.TypeTimeFrameNotUse &&
                    !Convert.ToBoolean(ChbxIsCompress.IsChecked))
                {
                    // Without compression, ticks, days, weeks and months accept only a timeframe
                    // of 1, and seconds are refused at any value. Example: Days with 2 leads to
                    // the message.
                    if (CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameTicks && Convert.ToInt32(TxbxTimeframe.Text) != 1 ||
                        CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameDays && Convert.ToInt32(TxbxTimeframe.Text) != 1 ||
                        CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameWeek && Convert.ToInt32(TxbxTimeframe.Text) != 1 ||
                        CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameMonth && Convert.ToInt32(TxbxTimeframe.Text) != 1 ||
                        CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameSeconds)
                    {
                        new DialogMessage("Указанные параметры не допустимы для выбранного таймфрейма.", "Внимание!");
                        return;
                    }

                    //Для минут
                    if (CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameMinutes &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 1 &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 5 &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 10 &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 15 &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 30 &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 60 &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 120 &&
                        Convert.ToInt32(TxbxTimeframe.Text) != 240)
                    {
                        // Minutes must be one of 1, 5, 10, 15, 30, 60, 120 or 240, the same set
                        // the compression combo offers for minutes. Example: 45 is refused.
                        new DialogMessage("Указанные параметры не допустимы для выбранного таймфрейма.", "Внимание!");
                        return;
                    }
                }

                //Компрессия тиков в минуты недопустима
                if (Convert.ToBoolean(ChbxIsCompress.IsChecked) &&
                    CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameTicks &&
                    Convert.ToInt32(TxbxTimeframe.Text) == 1)
                {
                    // With compression on, Ticks with a timeframe of 1 is refused whatever the
                    // compression source is.
                    new DialogMessage(
                        "Указанные параметры не допустимы для выбранного таймфрейма." +
                        "\r\n Во время использования компрессии таймфреймов из таймфреймов становиться таймфрейм должно быть кратно выбранному в компрессии, не должно совпадать, не может становиться меньше",
                        "Внимание!");
                    return;
                }

                //Таймфрейм не должен совпадать с таймфреймом компрессии
                if (Convert.ToBoolean(ChbxIsCompress.IsChecked) &&
                    CmbxTypeTimeframe.SelectedItem.ToString() == CmbxTypeTimeframeCompress.SelectedItem.ToString() &&
                    Convert.ToInt32(TxbxTimeframe.Text) == Convert.ToInt32(CmbxTimeframeCompress.SelectedItem))
                {
                    // Example: Minutes 5 compressed from Minutes 5 is refused, because source and
                    // target would be the same.
                    new DialogMessage(
                        "Указанные параметры не допустимы для выбранного таймфрейма." +
                        "\r\n Во время использования компрессии таймфреймов из таймфреймов становиться " +
                        "таймфрейм должно быть кратно выбранному в компрессии, не должно совпадать, не может становиться меньше",
                        "Внимание!");
                    return;
                }

                //Минутный таймфрейм должен быть кратен таймфрейму компрессии
                if (CmbxTypeTimeframe.SelectedItem.ToString() != CfgBelbeNor.TypeTimeFrameNotUse &&
                    Convert.ToBoolean(ChbxIsCompress.IsChecked))
                {
                    // Example: timeframe 30 from 10 gives 30 % 10 = 0 and passes, while 60 from
                    // 240 gives 60 and is refused. Non-minute sources only offer 1, so k is 0 for
                    // them.
                    var k = Convert.ToInt32(TxbxTimeframe.Text) % Convert.ToInt32(CmbxTimeframeCompress.SelectedItem);
                    if (CmbxTypeTimeframe.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameMinutes && k > 0)
                    {
                        new DialogMessage(
                            "Указанные параметры не допустимы для выбранного таймфрейма." +
                            "\r\n Во время использования компрессии таймфреймов из таймфреймов становиться " +
                            "таймфрейм должно быть кратно выбранному в компрессии, не должно совпадать, не может становиться меньше",
                            "Внимание!");
                        return;
                    }
                }

                //Если сменились инструмент, код клиента или счёт, то очищаем данные робота
                if (CmbxTypeInstrument.SelectedValue.ToString() != _robot.Instrument ||
                    _clientCode != _robot.ClientCode ||
                    _account != _robot.Account)
                {
                    // Trades, personal logs, deals and positions belong to the old instrument or
                    // account, so they are emptied before the new settings take effect.
                    _robot.TradeList.Clear();
                    _robot.PersonalLogs.Clear();
                    _robot.StatisticRobot.TradeDealsList.Clear();
                    _robot.FinInfoBaseInstruments.Positions.Clear();

                    // Listeners get the now empty trade list, and the position is set to zero.
                    _robot.Raise_AddTradesOpen(_robot.TradeList);
                    _robot.CurPosition = 0;

                    //Формируем лог
                    var personLog = new PersonalLog();
                    personLog.ClientCode = _robot.ClientCode;
                    personLog.DateTimeMessage = _terminals.TimeServer;
                    personLog.NameStatetgy = _robot.NameScript;
                    personLog.NameRobot = _robot.Name;
                    // PersonalLogs was just cleared, so this entry gets number 1. ClientCode is
                    // still the old value, because _robot.ClientCode is only assigned further
                    // down.
                    personLog.NumberMessage = _robot.PersonalLogs.Count + 1;

                    // The "Было" part reads the robot's fields and the "Стало" part reads the
                    // combos. This happens before the robot's ClientCode is overwritten.
                    var msg = string.Concat("Изменены параметры робота. Было: ", _robot.ClientCode, "; ", _robot.Instrument,
                        ". Стало: ", CmbxTypeClientCode.SelectedValue, "; ", CmbxTypeInstrument.SelectedValue, ".");
                    personLog.Message = msg;
                    _robot.PersonalLogs.Insert(0, personLog);

                    personLog = new PersonalLog();
                    personLog.ClientCode = _robot.ClientCode;
                    personLog.DateTimeMessage = _terminals.TimeServer;
                    personLog.NameStatetgy = _robot.NameScript;
                    personLog.NameRobot = _robot.Name;
                    // CommonLogs is not cleared, so its numbering continues from the existing
                    // count.
                    personLog.NumberMessage = _robot.CommonLogs.Count + 1;
                    personLog.Message = msg;
                    _robot.CommonLogs.Insert(0, personLog);

                    // The stored counters are brought in line with the lists after the clearing
                    // and inserts.
                    _robot.CountCommonLogs = _robot.CommonLogs.Count;
                    _robot.CountPersonalLogs = _robot.PersonalLogs.Count;
                    _robot.CountTradeList = _robot.TradeList.Count;
                    _robot.CountDeals = _robot.StatisticRobot.TradeDealsList.Count;

                    _robot.Raise_OnAddPersonalLog(personLog);
                    _robot.Raise_AddCommonLog(personLog);

                    _terminals.Raise_AddWriteToLog(msg);
                }

                // _clientCode and _account hold whatever ParseClientCode last parsed from the
                // client code combo.
                _robot.ClientCode = _clientCode;
                _robot.Account = _account;
                _robot.Name = TxbxName.Text;
                _robot.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLongAndShort;
                _robot.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();

                //Присваиваем имя таймфрейма(не числовое)
                IsValueChanged(_robot.TypeTimeframe, CmbxTypeTimeframe.SelectedValue.ToString());
                _robot.TypeTimeframe = CmbxTypeTimeframe.SelectedValue.ToString();
                _robot.NameScript = _stratetgyItem.NameStratetgy;

                //Присваиваем числовое значение таймфрейма
                IsValueChanged(_robot.Timeframe.ToString(), TxbxTimeframe.Text);
                _robot.Timeframe = Convert.ToInt32(TxbxTimeframe.Text);

                //Сравнение типа таймфрейма компрессии
                if (IsValueChanged(_robot.TypeTimeframeCompressFrom, CmbxTypeTimeframeCompress.SelectedValue.ToString()))
                    _robot.IsCompressComplete = false;
                _robot.TypeTimeframeCompressFrom = CmbxTypeTimeframeCompress.SelectedValue.ToString();

                //Сравнение таймфрейма компрессии
                if (IsValueChanged(_robot.TimeframeCompressFrom.ToString(), CmbxTimeframeCompress.SelectedValue.ToString()))
                    _robot.IsCompressComplete = false;
                _robot.TimeframeCompressFrom = Convert.ToInt32(CmbxTimeframeCompress.SelectedValue);

                //Сравнение признака использования компрессии
                if (IsValueChanged(_robot.IsUseCompressFromForm.ToString(), ChbxIsCompress.IsChecked.ToString()))
                    _robot.IsCompressComplete = false;
                _robot.IsUseCompressFromForm = Convert.ToBoolean(ChbxIsCompress.IsChecked);

                //Сравнение признака торговли по исходным свечам
                if (IsValueChanged(_robot.IsUseDecompressCandleForTrade.ToString(), ChbxIsUseDecompressCandleForTrade.IsChecked.ToString()))
                    _robot.IsCompressComplete = false;

                // Trading on the decompressed candles is kept only while compression is on; with
                // compression off it is stored as false.
                if (!_robot.IsUseCompressFromForm)
                    _robot.IsUseDecompressCandleForTrade = false;
                else
                    _robot.IsUseDecompressCandleForTrade = Convert.ToBoolean(ChbxIsUseDecompressCandleForTrade.IsChecked);

                //Присваивание размера позиции
                _robot.PosSize = SizeModel;

                _robot.IsNotCalculationScript = Convert.ToBoolean(ChbxNotCalculation.IsChecked);

                //Тут присваиваем стопы и заявки
                StopsView.SaveInitialSettings(_robot.StopOrdersForRobot);
                OrdersView.SaveInitialSettings(_robot.OrderOpenCloseType);

                // Overrides what OrdersView saved: both the opening and the closing order are made
                // limit orders with these two flags set.
                _robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = Adapter.Config.ConfigTermins.OrderLimit;
                _robot.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;
                _robot.OrderOpenCloseType.OpenManagmentOrders.IsLimitOrderOrder = true;

                _robot.OrderOpenCloseType.CloseManagmentOrders.OrderType = Adapter.Config.ConfigTermins.OrderLimit;
                _robot.OrderOpenCloseType.CloseManagmentOrders.IsPhysicalOrder = true;
                _robot.OrderOpenCloseType.CloseManagmentOrders.IsLimitOrderOrder = true;

                UcTimeTrade.SaveInitialSettings(_robot.TimeTradeModel);
                UcRisk.SaveInitialSettings(_robot.RiskRobotModel);

                _robot.IsAcceptNewParamScript = false;
                _robot.Tag = TxbxTag.Text;

                // A new robot gets its identity here, which later switches the constructor's title
                // to the "change" form.
                if (Guid.Empty == _robot.GuidRobotItem)
                    _robot.GuidRobotItem = Guid.NewGuid();

                //Если параметры изменились, то сбрасываем состояние скрипта
                if (Tag != null && Convert.ToBoolean(Tag))
                {
                    // The robot takes _reservScript reset to its defaults, and the load flags, bar
                    // index, candles and the deal analysis point are cleared, so that history is
                    // loaded again for the new timeframe.
                    _robot.ScriptRobot = _reservScript;
                    _reservScript.SetSettingDefault();
                    _robot.IsHistoryLoad = false;
                    _robot.IsSubscibeQuote = false;
                    _robot.IsTickLoad = false;
                    _robot.IndexBar = 0;
                    _robot.FirstInitialization = false;

                    // Called again after the script swap, so the parameters are written once more
                    // into the robot now holding the reset script.
                    UcRobotInstr.SaveRobotParam(_robot);

                    _robot.FinInfoBaseInstruments.FinInfo.Candles = new CandlesSeries();
                    _robot.FinInfoBaseInstruments.ColFinInfoFromScript = new ObservableCollection<FinInfoInstrument>();
                    _robot.StatisticRobot.LastAnalizeCloseDeal = 0;
                    _robot.IsInStorage = false;
                }

                _robot.IsCompressComplete = false;

                // An empty name box gives the name built from parameters 4 and 5. The constructor
                // hides that same form when it shows the robot.
                if (String.IsNullOrEmpty(_robot.Name))
                    _robot.Name = _robot.ParamOptimizationsRobot[4].ValueString + " / " + _robot.ParamOptimizationsRobot[5].ValueString;

                // In WPF, setting DialogResult on a window shown with ShowDialog closes it. The
                // handler still runs on, so the two flags below are copied as well.
                DialogResult = true;
                _robot.IsDemka = _stratetgyItem.IsDemka;
                _robot.IsLicens = _stratetgyItem.IsLicens;
                Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Отмечает изменение значения, выставляя признак в Tag окна
        /// </summary>
        private bool IsValueChanged(string oldValue, string newValue)
        {
            // Only ever sets Tag to true. Tag is cleared only at the start of ButtonAccept_Click,
            // so one differing value marks the whole accept as changed.
            if (oldValue != newValue)
            {
                Tag = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Подсветка полей с ошибками
        /// </summary>
        private void HighlightErrors(List<int> mapError)
        {
            // For an int, GetHashCode returns the value itself, so each stored entry is compared
            // with the label's hash. Both labels can be marked in the same pass.
            foreach (var hash in mapError)
            {
                if (TxblTypeClientCode.GetHashCode() == hash.GetHashCode())
                {
                    TxblTypeClientCode.Foreground = Brushes.OrangeRed;
                    TxblTypeClientCodeError.Visibility = Visibility.Visible;
                }

                if (TxblTypeInstrument.GetHashCode() == hash.GetHashCode())
                {
                    TxblTypeInstrument.Foreground = Brushes.OrangeRed;
                    TxblTypeInstrumentError.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Closes without setting DialogResult, so nothing from Accept is written. The changes the
        /// constructor already made to _robot (TypeTimeframe, Timeframe, TypeMarket,
        /// IsNotCalculationScript, PosSize.IsFromScript) stay.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Смена класса инструмента, обновляем список инструментов
        /// </summary>
        private void CmbxTypeClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The "as" cast plus the null check skip events where nothing is selected, such as
            // during a refill.
            var combo = sender as ComboBox;
            if (combo != null && combo.SelectedItem != null)
            {
                // A new class code drops the previous instrument choice and selects the first code
                // of the sorted list.
                CmbxTypeInstrument.ItemsSource = _terminals.GetSeccodeList(combo.SelectedItem.ToString()).OrderBy(x => x);
                CmbxTypeInstrument.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Смена кода клиента
        /// </summary>
        private void CmbxTypeClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            if (combo != null && combo.SelectedItem != null)
            {
                // Keeps _clientCode and _account in line with the combo, so Accept can compare
                // them with the robot.
                ParseClientCode(combo.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Разбирает выбранную строку на код клиента и счёт
        /// </summary>
        private void ParseClientCode(string text)
        {
            // This uses the same format as in ButtonAccept_Click. Without the marker, _account
            // is empty.
            if (text.Contains("МатЕзито"))
            {
                // Only the second space-separated token is read. For "C1 МатЕзито-77" this gives
                // the account "77" and the code "C1"; any further tokens are ignored.
                var part = text.Split(' ')[1];
                _account = part.Replace("МатЕзито", "").Replace("-", "").Trim();
                _clientCode = text.Substring(0, text.IndexOf(' '));
            }
            else
            {
                _clientCode = text;
                _account = "";
            }
        }

        /// <summary>
        /// Вызов окна настроек размера позиции
        /// </summary>
        private void BtnSettingSizePos_Click(object sender, RoutedEventArgs e)
        {
            // The copy is made on first use, so repeated openings edit the same SizeModel. The
            // robot's PosSize stays unchanged until Accept assigns it.
            if (SizeModel == null)
                SizeModel = (PositionSizeModel)Adapter.Config.ConfigTermins.DeepClone(_robot.PosSize);

            // The first instance passes empty code and account; when _clientCode is not null it is
            // replaced by one that carries the selected code and account.
            var positionSize = new PositionSize(SizeModel, _terminals, _robot.PortfelMoney, "", "", true);

            if (_clientCode != null)
                positionSize = new PositionSize(SizeModel, _terminals, _robot.PortfelMoney, _clientCode, _account, true);

            // ShowDialog blocks until the window closes, and the display is then refreshed from
            // the edited SizeModel.
            positionSize.ShowDialog();
            ShowPositionSize();
        }

        /// <summary>
        /// Отображаем состояние размера позиции
        /// </summary>
        private void ShowPositionSize()
        {
            if (SizeModel == null)
                SizeModel = (PositionSizeModel)Adapter.Config.ConfigTermins.DeepClone(_robot.PosSize);

            // The checks run in sequence and each overwrites the text, so if several flags are
            // set, the last one wins: percent of deposit beats "from script", which beats fixed
            // sum, which beats fixed contracts.
            if (SizeModel.IsFixContract)
                TxbxPosSize.Text = String.Format("{0:0} (Фиксированное кол-во контрактов)", SizeModel.FixContract);

            if (SizeModel.IsFixSumm)
                TxbxPosSize.Text = "РУБ (Фиксированная сумма): " + SizeModel.FixSumm;

            if (SizeModel.IsFromScript)
                TxbxPosSize.Text = " (из скрипта)";

            if (SizeModel.IsPercentsOfDeposit)
                TxbxPosSize.Text = String.Format("{0} % (Процент от депозита)", SizeModel.PercentsOfDeposit);
        }

        /// <summary>
        /// Смена типа таймфрейма
        /// </summary>
        private void CmbxTypeTimeframe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = (ComboBox)sender;
            // A null selection is handled like the not-used value: the timeframe box and the
            // compression group are disabled.
            if (combo.SelectedItem != null && combo.SelectedItem.ToString() != CfgBelbeNor.TypeTimeFrameNotUse)
            {
                GpbxCompress.IsEnabled = true;
                // The list of compression sources is rebuilt for every usable timeframe type.
                FillTypeTimeframeCompress(combo.SelectedItem.ToString(), null);
                TxblTimeframe.IsEnabled = true;
                TxbxTimeframe.IsEnabled = true;
            }
            else
            {
                //Скрываем параметры компрессии, если таймфрейм не используется
                GpbxCompress.IsEnabled = false;
                TxblTimeframe.IsEnabled = false;
                TxbxTimeframe.IsEnabled = false;
            }
        }

        /// <summary>
        /// Заполняет типы таймфреймов, из которых возможна компрессия
        /// </summary>
        private void FillTypeTimeframeCompress(string typeTimeframe, string timeframeCompressFrom)
        {
            // Ticks is always offered as a source, and larger types are offered only below the
            // target. Example: Minutes gives Ticks and Minutes, Days adds Days, Week adds Week,
            // Month adds Month; Ticks or Seconds give Ticks only.
            var timeFrames = new List<string>();
            timeFrames.Add(CfgBelbeNor.TypeTimeFrameTicks);

            if (typeTimeframe != CfgBelbeNor.TypeTimeFrameTicks && typeTimeframe != CfgBelbeNor.TypeTimeFrameSeconds)
            {
                timeFrames.Add(CfgBelbeNor.TypeTimeFrameMinutes);

                if (typeTimeframe != CfgBelbeNor.TypeTimeFrameMinutes)
                {
                    timeFrames.Add(CfgBelbeNor.TypeTimeFrameDays);

                    if (typeTimeframe != CfgBelbeNor.TypeTimeFrameDays)
                    {
                        timeFrames.Add(CfgBelbeNor.TypeTimeFrameWeek);

                        if (typeTimeframe != CfgBelbeNor.TypeTimeFrameWeek)
                            timeFrames.Add(CfgBelbeNor.TypeTimeFrameMonth);
                    }
                }
            }

            // The old index is read before the refill. Example: index 1 is kept when the new list
            // has at least two items; index 3 with a two-item list, or any index of 0 or -1, falls
            // back to 0.
            var selectedIndex = CmbxTypeTimeframeCompress.SelectedIndex;
            CmbxTypeTimeframeCompress.ItemsSource = timeFrames;

            if (CmbxTypeTimeframeCompress.Items.Count - 1 < selectedIndex || selectedIndex <= 0)
                CmbxTypeTimeframeCompress.SelectedIndex = 0;
            else
                CmbxTypeTimeframeCompress.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Компрессия таймфрейма включена
        /// </summary>
        private void ChbxIsCompress_Checked(object sender, RoutedEventArgs e)
        {
            // The compression inputs are editable only while the checkbox is checked.
            GridCompress.IsEnabled = true;
        }

        private void ChbxIsCompress_Unchecked(object sender, RoutedEventArgs e)
        {
            GridCompress.IsEnabled = false;
        }

        /// <summary>
        /// После выбора типа таймфрейма компрессии
        /// </summary>
        private void CmbxTypeTimeframeCompress_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var intTimeCompressType = new List<int>();
            // The combo starts read-only and is made editable only for a Minutes source.
            CmbxTimeframeCompress.IsReadOnly = true;

            var combo = (ComboBox)sender;
            if (combo.SelectedItem == null)
                return;

            // Minutes offers the same periods that Accept allows for a minute timeframe. Every
            // other source offers only 1, which makes Accept's multiple check pass for them.
            if (combo.SelectedItem.ToString() == CfgBelbeNor.TypeTimeFrameMinutes)
            {
                intTimeCompressType.Add(1);
                intTimeCompressType.Add(5);
                intTimeCompressType.Add(10);
                intTimeCompressType.Add(15);
                intTimeCompressType.Add(30);
                intTimeCompressType.Add(60);
                intTimeCompressType.Add(120);
                intTimeCompressType.Add(240);
                CmbxTimeframeCompress.IsReadOnly = false;
            }
            else
            {
                intTimeCompressType.Add(1);
            }

            // A new source type always resets the compression period to its first entry, 1.
            CmbxTimeframeCompress.ItemsSource = intTimeCompressType;
            CmbxTimeframeCompress.SelectedIndex = 0;
        }

        private void TxbxTimeframe_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Смена инструмента, передаём шаг цены в настройки стопов
        /// </summary>
        private void CmbxTypeInstrument_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = (ComboBox)sender;
            // Skips events with no selection or an empty code, which happen while the list is
            // being refilled.
            if (combo.SelectedItem == null || String.IsNullOrEmpty(combo.SelectedItem.ToString()))
                return;

            // The security is looked up by instrument and the selected class code; when it is
            // found, its price step is passed to the stop settings view.
            var security = _terminals.GetSecurity(combo.SelectedItem.ToString(), CmbxTypeClassCode.SelectedItem.ToString());
            if (security != null)
                StopsView.SetMinStep(security.MinStep);
        }
    }
}
