using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Adapter;
using ModulSolution.Logic;
using ModulSolution.Model;
using BelbeNor;
using BelbeNor.Table;
using StratetgySolution.Indicators.Logic;
using StratetgySolution.Model;
using StratetgySolution.View;
using WPFConverter.Converter;
using ChodeMessageBoxSolution;
using DralaTec;
using DralaTec.Model;
using DataBaseSolution;

namespace ModulSolution.View
{
    /// <summary>
    /// Логика взаимодействия для MassCreateRobots.xaml
    /// </summary>
    public partial class MassCreateRobots : Window
    {
        /// <summary>
        /// Supplies the strategy names, the quote source used when removing instruments, the
        /// containers, robot registration and saving of price-step entries, so most actions in this
        /// window go through it.
        /// </summary>
        private LogicModuls _logic;
        private StratetgyItem _stratetgyItem;
        private RobotsItem _robotItem;
        /// <summary>
        /// Template robot whose general settings, indicators, checks and symbols are copied onto
        /// every matching robot on accept; the instrument trees also edit its Symbols list
        /// directly.
        /// </summary>
        private BaseRobotModel _robot;

        /// <summary>
        /// Only its first element is ever read, and every selection handler treats a null value as
        /// "not ready" and skips the refilter.
        /// </summary>
        private ObservableCollection<AllInstrForTrwModel> TmpAvalibleInstrumentsModels;
        /// <summary>
        /// ChbxChange_Click adds entries or updates them by NameProp; the FirstOrDefault lookups
        /// there expect one entry per property to exist already.
        /// </summary>
        private ObservableCollection<ChagneModel> _changeModel = new ObservableCollection<ChagneModel>();
        /// <summary>
        /// The constructor replaces this empty instance with the list returned by
        /// _logic.SetStratetgy, and SetStratetgies hands that list to the robot view.
        /// </summary>
        ObservableCollection<string> _allStratetgyNames = new ObservableCollection<string>();
        /// <summary>
        /// Backing lists for the filter combos: each Set method clears and refills its list in
        /// place, so once a list is an ItemsSource the combo follows it through collection change
        /// events.
        /// </summary>
        ObservableCollection<string> clients = new ObservableCollection<string>();
        ObservableCollection<string> _allClassCodes = new ObservableCollection<string>();
        ObservableCollection<string> allInstr = new ObservableCollection<string>();
        ObservableCollection<string> _allTypeTimeFrames = new ObservableCollection<string>();
        ObservableCollection<string> _allTimeFrames = new ObservableCollection<string>();

        /// <summary>
        /// Filter strings captured from the combo texts by FiltrRobots; an empty string means no
        /// filter for that list.
        /// </summary>
        string _filtrClientCodes = "";
        string _filtrInstrument = "";
        string _filtrTypeIntervals = "";
        string _filtrItrevals = "";
        string _filtrClassCode = "";
        string _filtrSelectesStratetgies = "";

        /// <summary>
        /// Backing field of PosSize. While it is null, SetPosition disables the limit box and
        /// Button_Path_Click builds a model from the clicked control.
        /// </summary>
        PositionSizeModel bd;
        /// <summary>
        /// Account cached with _clientCode; it becomes the Account of any robot that
        /// SaveParamRobots creates.
        /// </summary>
        private string _account;

        /// <summary>
        /// Client code that decides which grid robots ButtonAccept_Click changes; CheckConteiner,
        /// SaveParamRobots and ChbxChange_Click also compare against it.
        /// </summary>
        private string _clientCode;
        private bool _isUpdate;

        #region Конструкторы

        /// <summary>
        /// Wraps the given robots collection itself as the grid source, so changes made on accept
        /// land in the caller's objects. baseSetting becomes the template whose settings are copied
        /// to every chosen robot.
        /// </summary>
        public MassCreateRobots(ObservableCollection<BaseRobotModel> robots, AllTerminals allTerminals, RobotsItem robotItem, LogicModuls logic,
            BaseRobotModel baseSetting)
        {
            // Must run first, because the lines below and FiltrRobots read the named controls
            // created from the markup.
            InitializeComponent();

            _logic = logic;
            // The returned list replaces the field's initial collection, so SetStratetgies later
            // passes this exact list to the robot view.
            _allStratetgyNames = _logic.SetStratetgy();
            _stratetgyItem = new StratetgyItem();
            _robotItem = robotItem;
            _robot = baseSetting;

            // ButtonAccept_Click casts ItemsSource back to ObservableCollection<BaseRobotModel>,
            // so the grid source must stay that type.
            DtgdRobot.ItemsSource = robots;

            // TmpAvalibleInstrumentsModels is still null here, so the selection handlers that
            // check it do nothing while the combo boxes are first filled.
            FiltrRobots();
        }

        #endregion

        /// <summary>
        /// Получение элемента по имени.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Depth-first search of the visual tree. A node's own name is checked before its
            // children, and the first match in tree order wins. Only realized elements can be
            // found; returns null when nothing matches or the match is not of type T.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                // The name is read through the dependency property, so any element of the tree can
                // be tested, not just the ones the caller expects.
                string controlName = child.GetValue(NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }
                else
                {
                    // The recursion goes as deep as the visual tree. A non-null result from a
                    // subtree ends the whole search, and a null one moves on to the next sibling.
                    T result = FindVisualChildByName<T>(child, name);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Загрузка данных из робота.
        /// </summary>
        /// <param name="robot"></param>
        private void Load(BaseRobotModel robot)
        {

            // Client code and account are cached here because ButtonAccept_Click picks target
            // robots by _clientCode.
            _clientCode = robot.ClientCode;
            // Used as the Account of robots built by SaveParamRobots when it creates new ones.
            _account = robot.Account;
            // The portfolio name box shows the robot's Symbol.
            TxbxPortfelName.Text = robot.Symbol;

            // Each user control fills its own part of the form from the same robot, so these calls
            // depend only on the robot and not on one another.
            UcTf.Load(robot);
            UcRobotView.LoadTrade(robot);

            UcTimeTrade.LoadTimeTrade(robot);
            // RobotParam entries are left out. The strategy name is the combo text as it stands
            // now, before the selection step below picks the robot's strategy, so the indicator
            // view receives the earlier name.
            UcInidikatorView.SetLoadIndicator(robot.Indicators.Where(a => a is not RobotParam).ToList(), UcRobotView.CmbxNameStratetgies.Text);

            // Minutes are shown as plain numbers, for example 15 becomes "15"; the same fields are
            // copied back only when their checkboxes in DictionaryIsCheckedRobot are ticked.
            UcRobotView.TxbxMinutBefore.Text = Convert.ToString(robot.PreTradeEmulationСhecks.MinutesBefore);
            UcRobotView.TxbxMinutAfter.Text = Convert.ToString(robot.PreTradeEmulationСhecks.MinutesAfter);

            // Ордера
            OrdersView.LoadOrder(robot.Orders.ToList());

            StopsView.RobotStopOrders(robot.StopOrders.ToList());

            // The risk manager object is passed as it is; the risk control works on the robot's
            // instance.
            UcRisk2.LoadRiskManager(robot.RiskManager);
            UcRobotView.SelectedController.SelectedTypeData = robot.TypeAnaliz;

            // Selects the combo entry whose text equals the robot's strategy name.
            int selectedIndex = -1;
            int i = 0;
            // The items are copied to an array of strings first, so changing SelectedIndex inside
            // the loop does not disturb the enumeration.
            foreach (string itemName in UcRobotView.CmbxNameStratetgies.Items.Cast<string>().ToArray())
            {
                if (itemName == robot.NameStrategy)
                {
                    selectedIndex = i;
                    UcRobotView.CmbxNameStratetgies.SelectedIndex = selectedIndex;
                    break;
                }

                i++;
            }
            // Falls back to the "<типовой>" entry. If that entry is absent too, IndexOf gives -1
            // and the selection is cleared.
            if (selectedIndex < 0)
                UcRobotView.CmbxNameStratetgies.SelectedIndex = UcRobotView.CmbxNameStratetgies.Items.IndexOf("<типовой>");

            // Refreshes the position-limit box before the position mode control is chosen below.
            SetPosition();
            // The control is found by name, so its x:Name must equal the TypePositionSize value.
            // "Tools" is a radio button; every other mode is a button.
            if (robot.PositionSize.TypePositionSize == "Tools")
            {
                // The search walks the whole window tree, so the radio must already be realized
                // when Load runs.
                RadioButton rbt = FindVisualChildByName<RadioButton>(this,
                    robot.PositionSize.TypePositionSize);
                rbt.IsChecked = true;
            }
            else
            {
                Button rbt =
                    FindVisualChildByName<Button>(this, robot.PositionSize.TypePositionSize);
                // Clearing Tag matters: Button_Path_Click returns early for an enabled sender with
                // a null Tag, so this call opens the position dialog only when the button is
                // disabled, and in that case re-enables it first.
                rbt.Tag = null;
                Button_Path_Click((Button)rbt, null);
            }

            // Flood-control values go to text boxes as strings; ChbxChange_Click later parses
            // those boxes with int.Parse to compare them with the template.
            UcRobotView.TxbxComentWebhook.Text = robot.MessageComent;
            UcRobotView.ChbxFloodControl.IsChecked = robot.FloodControl;
            UcRobotView.TxbxCountFloodControl.Text = Convert.ToString(robot.CountSendOrders);
            UcRobotView.TxbxTimeFloodControl.Text = Convert.ToString(robot.TimeSecondFloodControl);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region Фильтрация и запонение счетов, инструментов и т.п.

        /// <summary>
        /// Выбор всех торговых уст-в.
        /// </summary>
        private void SetClientCodes()
        {
            // Fills the account list with distinct client codes. When a filter text is set, only
            // the code exactly equal to it is kept.
            clients.Clear();

            // With no known clients the list stays empty and the combo source is left as it was.
            if (ALLClients.Instance.AllClients.Count <= 0) return;

            // Duplicates are dropped before the filter is checked. Example: codes A, A, B with
            // filter "B" give the list [B]; with no filter they give [A, B].
            foreach (AccountsPair item in ALLClients.Instance.AllClients)
            {
                if (clients.Contains(item.ClientCode))
                    continue;

                if (_filtrClientCodes == "")
                    clients.Add(item.ClientCode);
                else
                {
                    if (item.ClientCode == _filtrClientCodes)
                        clients.Add(item.ClientCode);
                }
            }

            // Both branches select the first entry; they differ only in whether the source or the
            // index is set first.
            int i = 0;

            // During the first fill from the constructor the instrument model is still null, so
            // the selection set here does not start another refilter.
            if (TmpAvalibleInstrumentsModels == null)
            {
                CmbxTypeClientCode.SelectedIndex = i;
                // ReSharper disable once PossibleMultipleEnumeration
                CmbxTypeClientCode.ItemsSource = clients;

                return;
            }

            // ReSharper disable once PossibleMultipleEnumeration
            CmbxTypeClientCode.ItemsSource = clients;
            CmbxTypeClientCode.SelectedIndex = i;
        }

        /// <summary>
        /// Выбор всех инструментов.
        /// </summary>
        private void SetInstruments()
        {
            allInstr.Clear();

            // Without a template there is no class code or instrument kind to look up, so the list
            // stays empty.
            if (_robot == null)
                return;

            IList<string> costInstruments = null;

            // The symbol table is chosen by the enum name of ClassInstrument. Any other kind
            // leaves costInstruments null.
            switch (Enum.GetName(typeof(TypeInstrument), _robot.ClassInstrument))
            {
                case "Future":
                    // Only the Symbol of each entry for the template's class code is kept; the
                    // same lookup appears in CmbxTypeInstrument_SelectionChanged.
                    costInstruments = Tbl_SymbolInfoFutures.Instance.GetByClassCode(_robot.ClassCode).Select(a => a.Symbol).ToList();
                    break;
                case "Share":
                    costInstruments = Tbl_SymbolInfoShares.Instance.GetByClassCode(_robot.ClassCode).Select(a => a.Symbol).ToList();
                    break;
                case "SPFB":
                    costInstruments = Tbl_SymbolInfoSPFBs.Instance.GetByClassCode(_robot.ClassCode).Select(a => a.Symbol).ToList();
                    break;
                case "Index":
                    costInstruments = Tbl_SymbolInfoIndex.Instance.GetByClassCode(_robot.ClassCode).Select(a => a.Symbol).ToList();
                    break;
            }

            // allInstr was cleared at the top and nothing has been added yet, so this returns
            // exactly when the lookup found no symbols for the class.
            if (allInstr.Count == 0 && costInstruments is { Count: <= 0 })
                return;

            int i = 0;

            // i stays 0 when nothing matches, so the first symbol is preselected.
            if (_filtrInstrument == "")
            {
                // ReSharper disable once PossibleNullReferenceException
                foreach (var symb in costInstruments)
                {
                    allInstr.Add(symb);

                    // The first space-separated token of the current SecCode is compared with each
                    // symbol to preselect it.
                    if (symb == TmpAvalibleInstrumentsModels?.First().SecCode.Split(' ').First())
                        i = allInstr.IndexOf(symb);
                }

                // In this branch the index is set before the source; the filtered branch below
                // sets the source first.
                CmbxTypeInstrument.SelectedIndex = i;
                CmbxTypeInstrument.ItemsSource = allInstr;
            }
            else
            {
                // With a filter, the index of the equal item is searched before the source is
                // set. The last equal item wins, and 0 is used if none matches.
                foreach (var symb in costInstruments ?? new List<string>())
                    allInstr.Add(symb);

                // Items reflects allInstr once an earlier call has made it the source, so this
                // search sees the list just refilled; on a first filtered fill it can be empty and
                // i stays 0.
                foreach (string item in CmbxTypeInstrument.Items)
                {
                    if (item == _filtrInstrument)
                        i = CmbxTypeInstrument.Items.IndexOf(item);
                }

                CmbxTypeInstrument.ItemsSource = allInstr;
                CmbxTypeInstrument.SelectedIndex = i;
            }
        }

        /// <summary>
        /// Выбор всех классов. 
        /// </summary>
        private void SetClassCodes()
        {
            // Each instrument adds the first non-empty value of TypeSecond, ClassCode or STOCK. It
            // is skipped when any of its three values is already listed.
            _allClassCodes.Clear();

            // All available instruments are read on every refilter, and the list is rebuilt from
            // scratch each time.
            IEnumerable<AvalibleInstrumentsModelsTBL> item = Tbl_AvalibleInstrumentsModels.Instance.AllInstruments;

            int i = 0;

            foreach (AvalibleInstrumentsModelsTBL avalible in item)
            {
                if (_allClassCodes.Contains(avalible.TypeSecond) || _allClassCodes.Contains(avalible.ClassCode) ||
                    _allClassCodes.Contains(avalible.STOCK)) continue;

                switch (new[] { avalible.TypeSecond, avalible.ClassCode, avalible.STOCK }.All(string.IsNullOrEmpty))
                {
                    case false
                        when TmpAvalibleInstrumentsModels == null && TmpAvalibleInstrumentsModels?.First().SecCode != null:
                        return;
                    case false
                        when TmpAvalibleInstrumentsModels != null && _filtrClassCode == "":
                        return;
                }

                switch (new[] { avalible.TypeSecond, avalible.ClassCode, avalible.STOCK }
                    .All(string.IsNullOrEmpty))
                {
                    case true:
                        continue;
                    case false:
                        if (!string.IsNullOrEmpty(avalible.TypeSecond))
                            _allClassCodes.Add(avalible.TypeSecond);
                        else if (!string.IsNullOrEmpty(avalible.ClassCode))
                            _allClassCodes.Add(avalible.ClassCode);
                        else if (!string.IsNullOrEmpty(avalible.STOCK))
                            _allClassCodes.Add(avalible.STOCK);

                        break;
                }

                // Without a class filter there is nothing more to do for this instrument.
                if (_filtrClassCode == "")
                    continue;

                // The index is taken from TypeSecond even when the match was on ClassCode or
                // STOCK. An unlisted value gives -1.
                if (avalible.TypeSecond == _filtrClassCode ||
                    avalible.ClassCode == _filtrClassCode || avalible.STOCK == _filtrClassCode)
                    i = _allClassCodes.IndexOf(avalible.TypeSecond);
            }

            // Source first, then index, so an index of 0 picks the first listed class. A -1 left
            // by the search above clears the selection.
            CmbxTypeClassCode.ItemsSource = _allClassCodes;
            CmbxTypeClassCode.SelectedIndex = i;
        }

        private void SetTypeTimeFrames()
        {
            // The list keeps its instance, and the time-frame type combo stays bound to it.
            _allTypeTimeFrames.Clear();

            // Collects distinct labels per stock. DESIGNATIONFACTS is preferred and STOCK is the
            // fallback; rows with both blank are skipped.
            foreach (SecuritiesTBL item in Tbl_Securities.Instance.GetDistinctByStocks.ToList())
            {
                switch (new[] { item.DESIGNATIONFACTS, item.STOCK }
                    .All(string.IsNullOrWhiteSpace))
                {
                    case false
                        when TmpAvalibleInstrumentsModels?.First() != null &&
                             Convert.ToString(TmpAvalibleInstrumentsModels.First().SecCode.Split(' ').First()) ==
                             item.Symbol:
                        return;
                    case false
                        when TmpAvalibleInstrumentsModels is null || _filtrTypeIntervals == "":
                        break;
                }

                switch (new[] { item.DESIGNATIONFACTS, item.STOCK }
                    .All(string.IsNullOrWhiteSpace))
                {
                    case true:
                        continue;
                    case false:
                        // A DESIGNATIONFACTS value that is already listed falls to the default
                        // branch and adds STOCK instead. Example: rows (A, X) and (A, Y) give [A,
                        // Y], because the second row's A is a duplicate and Y is new.
                        switch (!string.IsNullOrEmpty(item.DESIGNATIONFACTS))
                        {
                            case true when !_allTypeTimeFrames.Contains(item.DESIGNATIONFACTS):
                                _allTypeTimeFrames.Add(item.DESIGNATIONFACTS);
                                break;
                            default:
                                if (!string.IsNullOrEmpty(item.STOCK))
                                    if (!_allTypeTimeFrames.Contains(item.STOCK))
                                        _allTypeTimeFrames.Add(item.STOCK);

                                break;
                        }

                        break;
                }
            }

            int i = 0;

            // Without a filter the first entry is selected. Otherwise the index of the equal entry
            // is searched before the source is reset.
            if (_filtrTypeIntervals == "")
            {
                UcTf.CmbxTypeTimeFrame.ItemsSource = _allTypeTimeFrames;
                UcTf.CmbxTypeTimeFrame.SelectedIndex = i;
            }
            else
            {
                // Items are compared through ToString; when several are equal, the last one's
                // index is kept.
                foreach (object item in UcTf.CmbxTypeTimeFrame.Items)
                {
                    if (item.ToString() == _filtrTypeIntervals)
                        i = UcTf.CmbxTypeTimeFrame.Items.IndexOf(item);
                }

                UcTf.CmbxTypeTimeFrame.ItemsSource = _allTypeTimeFrames;
                UcTf.CmbxTypeTimeFrame.SelectedIndex = i;
            }
        }

        private void SetTimeFrames()
        {
            _allTimeFrames.Clear();

            // Same rule as SetTypeTimeFrames over the name-distinct rows. STOCK is used only when
            // DESIGNATIONFACTS is empty.
            foreach (SecuritiesTBL item in Tbl_Securities.Instance.GetDistinctByName.ToList())
            {
                switch (new[] { item.DESIGNATIONFACTS, item.STOCK }
                    .All(string.IsNullOrWhiteSpace))
                {
                    case false
                        when TmpAvalibleInstrumentsModels?.First() != null &&
                             Convert.ToString(TmpAvalibleInstrumentsModels.First().SecCode.Split(' ').First()) ==
                             item.Symbol:
                        return;
                    case false
                        when TmpAvalibleInstrumentsModels is null || _filtrItrevals == "":
                        break;
                }

                switch (new[] { item.DESIGNATIONFACTS, item.STOCK }
                    .All(string.IsNullOrWhiteSpace))
                {
                    case true:
                        continue;
                    // Unlike SetTypeTimeFrames, a DESIGNATIONFACTS value that is already listed
                    // does not fall back to STOCK here: the default branch adds nothing for it.
                    case false
                        when string.IsNullOrEmpty(item.DESIGNATIONFACTS) &&
                             !_allTimeFrames.Contains(item.STOCK):
                        _allTimeFrames.Add(item.STOCK);
                        break;
                    default:
                        if (!_allTimeFrames.Contains(item.DESIGNATIONFACTS))
                            _allTimeFrames.Add(item.DESIGNATIONFACTS);

                        break;
                }
            }

            int i = 0;

            if (_filtrItrevals == "")
            {
                UcTf.CmbxTimeFrame.ItemsSource = _allTimeFrames;
                UcTf.CmbxTimeFrame.SelectedIndex = i;
            }
            else
            {
                // The filter is matched against the current items before the source is set again,
                // so the index comes from the list as bound at that moment.
                foreach (string item in UcTf.CmbxTimeFrame.Items)
                {
                    if (item == _filtrItrevals)
                        i = UcTf.CmbxTimeFrame.Items.IndexOf(item);
                }

                UcTf.CmbxTimeFrame.ItemsSource = _allTimeFrames;
                UcTf.CmbxTimeFrame.SelectedIndex = i;
            }
        }

        private void SetStratetgies()
        {
            // The strategy list is pushed to the robot view, and the panel name is refreshed only
            // when a controller is selected.
            UcRobotView.SetStratetgies(_allStratetgyNames);
            UcRobotView.SelectedController?.SetNamePanel();
        }

        /// <summary>
        /// Фильтрация всех значений.
        /// </summary>
        private void FiltrRobots()
        {
            // Text is captured for every combo before any list is rebuilt. The rebuilds change the
            // selections, so reading the texts later would pick up values set by the rebuild
            // itself.
            _filtrClientCodes = CmbxTypeClientCode.Text;
            _filtrInstrument = CmbxTypeInstrument.Text;
            _filtrTypeIntervals = UcTf.CmbxTypeTimeFrame.Text;
            _filtrItrevals = UcTf.CmbxTimeFrame.Text;
            _filtrClassCode = CmbxTypeClassCode.Text;
            _filtrSelectesStratetgies = UcRobotView.CmbxNameStratetgies.Text;

            // The lists are rebuilt in this order; each one reads the filter values captured
            // above.
            SetClientCodes();
            SetInstruments();
            SetClassCodes();
            SetTypeTimeFrames();
            SetTimeFrames();
            SetStratetgies();
        }

        /// <summary>
        /// The selection handlers run FiltrRobots only after an instrument model exists. This keeps
        /// the rebuilds inside FiltrRobots from re-entering the filter.
        /// </summary>
        private void CmbxTypeAllClientCodes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TmpAvalibleInstrumentsModels == null || CmbxTypeClientCode.SelectedItem == null)
                return;

            FiltrRobots();
        }

        private void CmbxAllInstruments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TmpAvalibleInstrumentsModels == null || CmbxTypeInstrument.SelectedItem == null)
                return;

            FiltrRobots();
        }

        private void CmbxTypeIntervals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TmpAvalibleInstrumentsModels == null || UcTf.CmbxTypeTimeFrame.SelectedItem == null)
                return;

            FiltrRobots();
        }

        private void CmbxIntervals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TmpAvalibleInstrumentsModels == null || UcTf.CmbxTimeFrame.SelectedItem == null)
                return;

            FiltrRobots();
        }

        private void CmbxAllClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unlike the other handlers this one does not check SelectedItem, so clearing the
            // class selection also refilters once the instrument model exists.
            if (TmpAvalibleInstrumentsModels == null)
                return;

            FiltrRobots();
        }

        private void CmbxAllStratetgies_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TmpAvalibleInstrumentsModels == null || UcRobotView.CmbxNameStratetgies.SelectedItem == null)
                return;

            FiltrRobots();
        }
        #endregion

        #region Управление позицией

        /// <summary>
        /// Обертка модели.
        /// </summary>
        private PositionSizeModel PosSize
        {
            // Plain pass-through to bd; assigning it replaces the model that SetPosition shows and
            // that ChbxChange_Click compares with the template's model by reference.
            get => bd;
            set => bd = value;
        }

        /// <summary>
        /// Cобытие для вызова формы SSettingPosSizeMM. 
        /// </summary>
        private void Button_Path_Click(object sender, RoutedEventArgs e)
        {
            // Model handed to the position dialog: a new one built from the clicked control, or
            // the stored PosSize itself.
            PositionSizeModel item;

            // A radio sender is checked first, so the "Tools" lookup below sees it as checked when
            // it is the sender.
            if (sender is RadioButton button)
                button.IsChecked = true;

            // Without a stored model, the mode comes from the "Tools" radio when it is checked,
            // else from the sender's name.
            if (bd == null)
            {
                // The radio is looked up by name anywhere in the window; a missing radio counts as
                // unchecked through the null-conditional.
                var rbtTool = FindVisualChildByName<RadioButton>(this, "Tools");

                item = new PositionSizeModel
                {
                    TypePositionSize = rbtTool?.IsChecked == true ? "Tools" : ((FrameworkElement)sender).Name
                };
            }
            else
            {
                // item and PosSize are the same object here, so the dialog edits the stored model.
                item = PosSize;
                item.TypePositionSize = bd.TypePositionSize;
            }

            // An enabled sender whose Tag is null returns here without opening the dialog. A
            // disabled one with a null Tag is enabled first and goes on.
            if (!((FrameworkElement)sender).IsEnabled && ((FrameworkElement)sender).Tag == null)
                ((FrameworkElement)sender).IsEnabled = true;
            else if (((FrameworkElement)sender).Tag == null)
                return;

            // With no stored model, any sender except the Tools one gets a fresh, empty model that
            // is stored in PosSize before the dialog opens.
            if (PosSize == null && !((FrameworkElement)sender).Name.Contains("Tools"))
            {
                PosSize = new PositionSizeModel();
                item = PosSize;
            }
            else if (item.TypePositionSize == null && ((FrameworkElement)sender).Name.Contains("Tools"))
                item.TypePositionSize = "Tools";

            // Price calculation is used unless an instrument model exists and the instrument text
            // contains "telsavel". Contains is case-sensitive, so "TELSAVEL" does not match.
            var setting = new PositionSize(
                TmpAvalibleInstrumentsModels is null || TmpAvalibleInstrumentsModels.Count is 0 ||
                !CmbxTypeInstrument.Text.Contains("telsavel")
                    ? UcRobotView.CalculationType.Price
                    : UcRobotView.CalculationType.ЗаПунктПриРоботеОбъема, item);

            ((FrameworkElement)sender).IsEnabled = false;

            // The sender was disabled just before this, so it cannot be clicked again while the
            // modal dialog is open. GetValueOrDefault turns a null result into false, which takes
            // the cancel path.
            if ((bool)setting.ShowDialog().GetValueOrDefault())
            {
                // On the first accept, the dialog's own model object becomes PosSize.
                if (PosSize == null)
                    PosSize = setting.PosSize;
                else
                {
                    // The dialog result is copied field by field into the existing PosSize, so the
                    // same instance is kept. ChbxChange_Click compares PosSize with
                    // _robot.PositionSize by reference.
                    item = setting.PosSize;

                    PosSize.TypePositionSize = item.TypePositionSize;
                    PosSize.PeriodForBalance = item.PeriodForBalance;
                    PosSize.MaxPosition = item.MaxPosition;
                    PosSize.CountUse = item.CountUse;
                    PosSize.Leverage = item.Leverage;
                    PosSize.Percent = item.Percent;
                    PosSize.MIN = item.MIN;
                    PosSize.MAX = item.MAX;
                    PosSize.FillIntegralPosition = item.FillIntegralPosition;
                    PosSize.MarginPeriod = item.MarginPeriod;
                    PosSize.MarginLimitType = item.MarginLimitType;
                    PosSize.MarginalInitialLimit = item.MarginalInitialLimit;
                    PosSize.MarginalMinLimit = item.MarginalMinLimit;
                    PosSize.MoneyLimitType = item.MoneyLimitType;
                    PosSize.MoneyPeriod = item.MoneyPeriod;
                    PosSize.MoneyKLimit = item.MoneyKLimit;
                    PosSize.MoneyPosition = item.MoneyPosition;
                    PosSize.MoneyUseOverNight = item.MoneyUseOverNight;
                    PosSize.MoneyUseIntraday = item.MoneyUseIntraday;
                    PosSize.PercentMDS = item.PercentMDS;
                    PosSize.MinimalBallans = item.MinimalBallans;
                    PosSize.LotPart = item.LotPart;
                    PosSize.PercentMDSIntraday = item.PercentMDSIntraday;
                }
            }
            else
            {
                // On cancel the Fixed radio is checked when it exists, and the sender's Tag is
                // cleared, so a later click on the enabled sender returns early until the Tag is
                // set again.
                var rbtFixed = FindVisualChildByName<RadioButton>(this, "Fixed");
                if (rbtFixed != null)
                    rbtFixed.IsChecked = true;
                ((FrameworkElement)sender).Tag = null;
            }

            // The limit box is refreshed after both accept and cancel, so it shows the model's
            // mode as it stands now.
            SetPosition();

            ((FrameworkElement)sender).IsEnabled = true;
            // The "Tools" radio keeps its style; every other sender gets the changed-value style.
            if (((FrameworkElement)sender).Name.Contains("Tools"))
                return;

            // The changed-value style is taken from the window resources and marks the button as
            // edited.
            Style styleSource = FindResource("SetColorIsChanged") as Style;
            ((FrameworkElement)sender).Style = styleSource;
        }

        /// <summary>
        /// Установка лимита позици при включении флага.
        /// </summary>
        private void SetPosition()
        {
            // Shows the limit per mode: Money shows MaxPosition, Percentage shows CountUse as e.g.
            // "25%", Risk shows Leverage with "%", and any other mode shows "0". With no model the
            // box is disabled and shows "0".
            string text;

            if (PosSize is null)
            {
                // With no model the box shows "0" and cannot be edited.
                TxbxPosSize.IsEnabled = false;
                TxbxPosSize.Text = "0";
            }
            else
            {
                TxbxPosSize.IsEnabled = true;

                // Example: a Percentage model with CountUse 25 shows "25%", and a Money model with
                // MaxPosition 100 shows "100".
                switch (PosSize.TypePositionSize)
                {
                    case "Money":
                        text = PosSize.MaxPosition.ToString();
                        break;
                    case "Percentage":
                        text = String.Format("{0}%", PosSize.CountUse);
                        break;
                    case "Risk":
                        text = String.Format("{0}%", PosSize.Leverage);
                        break;
                    default:
                        text = "0";
                        break;
                }

                TxbxPosSize.Text = text;
            }
        }
        #endregion

        #region Работа с элементами

        /// <summary>
        /// Copies the chosen account's client code, firm and portfolio into the first instrument
        /// model, then refilters.
        /// </summary>
        private void CmbxTypeClientCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TmpAvalibleInstrumentsModels is null || TmpAvalibleInstrumentsModels.Count is 0)
                return;

            // ReSharper disable once PossibleUnintendedReferenceComparison
            AccountsPair item =
                ALLClients.Instance.AllClients.FirstOrDefault(x => x.ClientCode == CmbxTypeClientCode.SelectedItem as string);
            if (item == null)
                return;
            // ReSharper disable once PossibleNullReferenceException
            TmpAvalibleInstrumentsModels.First().ClientCode = item.ClientCode;
            TmpAvalibleInstrumentsModels.First().Firm = item.FirmName;
            TmpAvalibleInstrumentsModels.First().PortfolioName = item.Account;

            // Caches code and account for ButtonAccept_Click and for robots created by
            // SaveParamRobots.
            GetClientCodeCmbx(item);

            FiltrRobots();
        }

        /// <summary>
        /// Формирование брокерского счета, при смене информации в комбобоксе.
        /// </summary>
        /// <param name="client"></param>
        private void GetClientCodeCmbx(AccountsPair client)
        {
            // These two fields are all that changes here; the first instrument model was updated
            // by the caller.
            _clientCode = client.ClientCode;
            _account = client.Account;

        }

        /// <summary>
        /// Looks up the typed symbol in the table for the template's instrument kind and class.
        /// SecCode and ClassCode of the first model are then taken from that match.
        /// </summary>
        private void CmbxTypeInstrument_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TmpAvalibleInstrumentsModels == null)
                return;

            SelectedItemInstrument itemTmp;
            // Same instrument-kind switch as SetInstruments, but the symbol is matched against the
            // combo Text rather than listed.
            switch (Enum.GetName(typeof(TypeInstrument), _robot.ClassInstrument))
            {
                case "Future":
                    itemTmp = Tbl_SymbolInfoFutures.Instance.GetByClassCode(_robot.ClassCode).ToList()
                        .FirstOrDefault(x => x.Symbol == CmbxTypeInstrument.Text)?.ToSelectedItemInstrument();
                    break;
                case "Share":
                    itemTmp = Tbl_SymbolInfoShares.Instance.GetByClassCode(_robot.ClassCode).ToList()
                        .FirstOrDefault(x => x.Symbol == CmbxTypeInstrument.Text)?.ToSelectedItemInstrument();
                    break;
                case "SPFB":
                    itemTmp = Tbl_SymbolInfoSPFBs.Instance.GetByClassCode(_robot.ClassCode).ToList()
                        .FirstOrDefault(x => x.Symbol == CmbxTypeInstrument.Text)?.ToSelectedItemInstrument();
                    break;
                case "Index":
                    itemTmp = Tbl_SymbolInfoIndex.Instance.GetByClassCode(_robot.ClassCode).ToList()
                        .FirstOrDefault(x => x.Symbol == CmbxTypeInstrument.Text)?.ToSelectedItemInstrument();
                    break;
                default:
                    itemTmp = null;
                    break;
            }

            TmpAvalibleInstrumentsModels.First().SecCode = itemTmp.SECCODE;
            TmpAvalibleInstrumentsModels.First().ClassCode = itemTmp.CLASSCODE;
            FiltrRobots();
        }
        #endregion

        /// <summary>
        /// Only robots whose ClientCode equals _clientCode receive changes. If none match, a
        /// message is shown and the dialog stays open.
        /// </summary>
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            bool flag = false;

            // ItemsSource is the caller's collection from the constructor, so the changes below
            // land in the caller's robot objects.
            ObservableCollection<BaseRobotModel> robot = (ObservableCollection<BaseRobotModel>)DtgdRobot.ItemsSource;

            if (robot != null)
                foreach (var brm in robot)
                {
                    // Robots of other client codes are left unchanged.
                    if (brm.ClientCode != _clientCode) continue;

                    // The template is passed as the change source, so the general settings,
                    // indicators, checks and symbols come from _robot.
                    ApplayChange(brm, _robot);
                    flag = true;
                }

            if (!flag)
            {
                ChodeMessageBox.Show("Невозможно выполнить, так как нет " +
                                   "или не существует настроенных роботов.", "Ошибка",
                    MessageBoxButton.OK, ChodeMessageBoxSolution.MessageBoxImage.Error);

                return;
            }

            // Each template symbol is saved into every matching robot. A false result stops the
            // loop and leaves DialogResult unset, so the window stays open.
            foreach (AvalibleInstrumentsModel itemSymbol in _robot.Symbols)
            {
                // A fresh empty message for each symbol; SaveParamRobots only builds its own text
                // when it creates a robot.
                var message = "";

                foreach (var brm in robot)
                    if (brm.ClientCode != _clientCode)
                    {
                        continue;
                    }
                    else
                    {
                        // isChange is true, so SaveParamRobots writes the general settings to the
                        // existing robot again and adds the symbol only if the robot has no entry
                        // with that Symbol.
                        if (!SaveParamRobots(brm, TmpAvalibleInstrumentsModels.First(), itemSymbol, message,
                                true))
                            return;
                    }
            }

            // Setting DialogResult closes the modal window and returns true to the caller.
            DialogResult = true;
        }

        /// <summary>
        /// Применение параметров для обновления робота.
        /// </summary>
        /// <param name="brm">Робот к обновлению.</param>
        /// <param name="change">Список изменений на форме.</param>
        private void ApplayChange(BaseRobotModel brm, BaseRobotModel change)
        {
            // Each entry names a robot property through Item (cast to PropertiesRobot) and carries
            // the template's NewValue and the CurrentValue it is compared with.
            foreach (var item in change.GetGeneralSetting)
            {
                // Cleared only for the time-frame group, whose writes happen inside that branch.
                bool isFlagUpdate = true;

                // Asset is written from the first instrument model's ClientCode.
                if ((PropertiesRobot)item.Item == PropertiesRobot.Asset)
                {
                    brm.GetTypeProperty(nameof(PropertiesRobot.Asset))
                        .SetValue(brm, TmpAvalibleInstrumentsModels.First().ClientCode);
                }
                else if ((PropertiesRobot)item.Item == PropertiesRobot.CandleAggregateInterval ||
                         (PropertiesRobot)item.Item == PropertiesRobot.TypeTimeFrame ||
                         (PropertiesRobot)item.Item == PropertiesRobot.IsDivideVolume ||
                         (PropertiesRobot)item.Item == PropertiesRobot.IsDivideTempVolume ||
                         (PropertiesRobot)item.Item == PropertiesRobot.IsDivideOpenInterest)
                {
                    // First available instrument of the model's class; null when none exists, and
                    // then the futures table is searched by the first SecCode token.
                    var calss = Tbl_AvalibleInstrumentsModels.Instance.AllInstruments.FirstOrDefault(a =>
                        a.ClassCode == TmpAvalibleInstrumentsModels.First().ClassCode);

                    // For tick candles, the interval is the hour from LASTTRADINGDATE's short
                    // time: "18:45" gives 18 and "6:45 PM" gives 6. Otherwise it is the
                    // TimeFrameNew value named by the second SecCode token.
                    if ((PropertiesRobot)item.Item == PropertiesRobot.CandleAggregateInterval)
                        brm.GetTypeProperty(nameof(PropertiesRobot.CandleAggregateInterval)).SetValue(brm, UcTf.TypeTimeFrame == "Теиковые"
                            ? Convert.ToDecimal(calss == null || calss.TypeSecond == "Future"
                                ? Tbl_SymbolInfoFutures.Instance.GetByClassCode(TmpAvalibleInstrumentsModels.First().ClassCode).ToList().First(a =>
                                    a.Symbol == TmpAvalibleInstrumentsModels.First().SecCode.Split(' ').First()).LASTTRADINGDATE.ToShortTimeString().Split(':',
                                    ' ')[0]
                                :
                                Tbl_SymbolInfoFutures.Instance.GetByClassCode(calss.ClassCode, calss.SecCode).ToList().First().LASTTRADINGDATE.ToShortTimeString()
                                    .Split(':', ' ')[0])
                            : Convert.ToDecimal((int)(TimeFrameNew)Enum.Parse(typeof(TimeFrameNew),
                                TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')[1])));
                    else if ((PropertiesRobot)item.Item == PropertiesRobot.TypeTimeFrame)
                        brm.GetTypeProperty(nameof(PropertiesRobot.TypeTimeFrame)).SetValue(brm, Convert.ToInt32(
                            Enum.Parse(typeof(TypeTimeFrame), TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')[0])));
                    else
                        brm.GetTypeProperty(((PropertiesRobot)item.Item).ToString()).SetValue(brm, item.NewValue);

                    // Time-frame fields were written above, so the generic write below is skipped
                    // for them.
                    isFlagUpdate = false;
                }

                // Other settings are written only when NewValue differs from CurrentValue.
                if (isFlagUpdate && item.NewValue != item.CurrentValue)
                    brm.GetTypeProperty(((PropertiesRobot)item.Item).ToString()).SetValue(brm, item.NewValue);
            }

            // Panel type, lot count and contract count are copied on every apply, whatever the
            // change checkboxes say.
            brm.TypePanels = _robot.TypePanels;

            brm.CountLots = _robot.CountLots;
            brm.CountAllContracts = _robot.CountAllContracts;

            // Indicators and their parameters are replaced with the template's instances, which
            // are shared rather than copied.
            brm.Indicators.Clear();
            // After Clear, the robot holds the same indicator objects as the template.
            foreach (Indicator item in _robot.Indicators)
                brm.Indicators.Add(item);

            brm.IndicatorsParam.Clear();
            foreach (IndicatorParam item in _robot.IndicatorsParam)
                brm.IndicatorsParam.Add(item);

            // An indeterminate checkbox (null) leaves the robot's own IsRemoveDoubleTrade value.
            if (UcRobotView.BoxIsRemoveDoubleTrade.IsChecked != null)
                brm.GetTypeProperty(nameof(PropertiesRobot.IsRemoveDoubleTrade)).SetValue(brm, (bool)UcRobotView.BoxIsRemoveDoubleTrade.IsChecked);

            // Each pre-trade check is taken from the template only when its checkbox in
            // DictionaryIsCheckedRobot is ticked; otherwise the robot keeps its own value.
            brm.PreTradeEmulationСhecks.IsCheckPrice =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIseType] ?
                    TmpAvalibleInstrumentsModels.First().Min > decimal.Zero :
                    brm.PreTradeEmulationСhecks.IsCheckPrice;
            // Example: with the time checkbox ticked, the template's IsCheckTime is taken;
            // unticked, the robot keeps its own value.
            brm.PreTradeEmulationСhecks.IsCheckTime =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIseTime] ?
                    change.PreTradeEmulationСhecks.IsCheckTime :
                    brm.PreTradeEmulationСhecks.IsCheckTime;
            // With the exposure checkbox ticked, the check is on exactly when the template has a
            // position-size model.
            brm.PreTradeEmulationСhecks.IsCheckPosition =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIseLimitExposure] ? change.PositionSize != null :
                    brm.PreTradeEmulationСhecks.IsCheckPosition;
            brm.PreTradeEmulationСhecks.IsCheckOutSetki =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIseOutMinOrOutMax] ?
                    change.PreTradeEmulationСhecks.IsCheckOutSetki :
                    brm.PreTradeEmulationСhecks.IsCheckOutSetki;
            brm.PreTradeEmulationСhecks.MinutesBefore =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIsePeriodFrom] ?
                    change.PreTradeEmulationСhecks.MinutesBefore :
                    brm.PreTradeEmulationСhecks.MinutesBefore;
            brm.PreTradeEmulationСhecks.MinutesAfter =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIsePeriodUntil] ?
                    change.PreTradeEmulationСhecks.MinutesAfter :
                    brm.PreTradeEmulationСhecks.MinutesAfter;
            // Commission and theoretical-sum checks differ: they become false whenever their
            // checkbox is unticked.
            brm.PreTradeEmulationСhecks.IsCheckComission =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIseCommission] &&
                change.PreTradeEmulationСhecks.IsCheckComission;
            brm.PreTradeEmulationСhecks.IsCheckTheor =
                change.DictionaryIsCheckedRobot[UcRobotView.ChbxIseTheorSumPriceStep] &&
                change.PreTradeEmulationСhecks.IsCheckTheor;

            // The robot's symbol list becomes the template's list.
            brm.Symbols.Clear();
            foreach (var symb in _robot.Symbols)
                brm.Symbols.Add(symb);
        }

        /// <summary>
        /// Сохранить параметры для создания робота.
        /// </summary>
        /// <param name="robot"></param>
        /// <param name="item"></param>
        /// <param name="itemSymbol"></param>
        /// <param name="message"></param>
        /// <param name="isChange"></param>
        /// <returns></returns>
        private bool SaveParamRobots(BaseRobotModel robot, AllInstrForTrwModel item, AvalibleInstrumentsModel itemSymbol,
            string message, bool isChange)
        {
            // Used only when a new robot is built from the template's futures entry.
            SelectedItemInstrument calss;
            // isChange true updates the given existing robot; false builds a new futures robot
            // from the template and registers it through _logic.
            if (isChange)
            {
                foreach (var setItem in _robot.GetGeneralSetting)
                {
                    // Asset is written from Firm here, while ApplayChange writes it from
                    // ClientCode.
                    if ((PropertiesRobot)setItem.Item == PropertiesRobot.Asset)
                    {
                        robot.GetTypeProperty(nameof(PropertiesRobot.Asset))
                            .SetValue(robot, TmpAvalibleInstrumentsModels.First().Firm);
                    }
                    else if ((PropertiesRobot)setItem.Item == PropertiesRobot.FloodControl)
                    {
                        // Flood-control fields are written from NewValue whether or not they
                        // differ from CurrentValue.
                        robot.GetTypeProperty(nameof(PropertiesRobot.FloodControl))
                            .SetValue(robot, setItem.NewValue);
                    }
                    else if ((PropertiesRobot)setItem.Item == PropertiesRobot.TimeSecondFloodControl)
                    {
                        robot.GetTypeProperty(nameof(PropertiesRobot.TimeSecondFloodControl))
                            .SetValue(robot, setItem.NewValue);
                    }
                    else if ((PropertiesRobot)setItem.Item == PropertiesRobot.CountSendOrders)
                    {
                        robot.GetTypeProperty(nameof(PropertiesRobot.CountSendOrders))
                            .SetValue(robot, setItem.NewValue);
                    }
                    else if ((PropertiesRobot)setItem.Item == PropertiesRobot.CandleAggregateInterval ||
                             (PropertiesRobot)setItem.Item == PropertiesRobot.TypeTimeFrame ||
                             (PropertiesRobot)setItem.Item == PropertiesRobot.IsDivideVolume ||
                             (PropertiesRobot)setItem.Item == PropertiesRobot.IsDivideTempVolume ||
                             (PropertiesRobot)setItem.Item == PropertiesRobot.IsDivideOpenInterest)
                    {
                        // Enum ToString gives the member name, so this compares with the same text
                        // as the literal in ApplayChange.
                        if ((PropertiesRobot)setItem.Item == PropertiesRobot.CandleAggregateInterval)
                        {
                            var calssInstr = Tbl_AvalibleInstrumentsModels.Instance.AllInstruments.FirstOrDefault(a =>
                            a.ClassCode == TmpAvalibleInstrumentsModels.First().ClassCode);

                            // The same interval rule as in ApplayChange: for tick candles the hour
                            // from the futures LASTTRADINGDATE, otherwise the value of the
                            // TimeFrameNew member named by the second SecCode token.
                            robot.GetTypeProperty(nameof(PropertiesRobot.CandleAggregateInterval)).SetValue(robot,
                                UcTf.TypeTimeFrame == TypeGroupTimeFrame.Теиковые.ToString()
                                    ? Convert.ToDecimal(calssInstr == null || calssInstr.TypeSecond == "Future"
                                        ? Tbl_SymbolInfoFutures.Instance
                                            .GetByClassCode(TmpAvalibleInstrumentsModels.First().ClassCode).ToList()
                                            .First(a =>
                                                a.Symbol == TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')
                                                    .First()).LASTTRADINGDATE.ToShortTimeString().Split(':', ' ')[0]
                                        :
                                        Tbl_SymbolInfoFutures.Instance
                                            .GetByClassCode(calssInstr.ClassCode, calssInstr.SecCode).ToList().First()
                                            .LASTTRADINGDATE.ToShortTimeString().Split(':', ' ')[0])
                                    : Convert.ToDecimal((int)Enum.Parse(typeof(TimeFrameNew),
                                        TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')[1])));
                        }
                        else if ((PropertiesRobot)setItem.Item == PropertiesRobot.TypeTimeFrame)
                            robot.GetTypeProperty(nameof(PropertiesRobot.TypeTimeFrame)).SetValue(robot,
                                    Convert.ToInt32(Enum.Parse(typeof(TypeTimeFrame),
                                        TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')[0])));
                        else
                            robot.GetTypeProperty(((PropertiesRobot)setItem.Item).ToString()).SetValue(robot, setItem.NewValue);
                    }
                    else if (setItem.NewValue != setItem.CurrentValue)
                        robot.GetTypeProperty(((PropertiesRobot)setItem.Item).ToString()).SetValue(robot,
                            setItem.NewValue);
                }

                // From here on the update path copies the same things as ApplayChange: panel type,
                // lots, contracts, indicator instances and the gated pre-trade checks.
                robot.TypePanels = _robot.TypePanels;

                robot.CountLots = _robot.CountLots;
                robot.CountAllContracts = _robot.CountAllContracts;

                robot.Indicators.Clear();
                foreach (var ind in _robot.Indicators)
                    robot.Indicators.Add(ind);

                robot.IndicatorsParam.Clear();
                foreach (var indP in _robot.IndicatorsParam)
                    robot.IndicatorsParam.Add(indP);

                if (UcRobotView.BoxIsRemoveDoubleTrade.IsChecked != null)
                    robot.GetTypeProperty(nameof(PropertiesRobot.IsRemoveDoubleTrade)).SetValue(robot, (bool)UcRobotView.BoxIsRemoveDoubleTrade.IsChecked);

                // Each check follows its checkbox in the template's DictionaryIsCheckedRobot: a
                // ticked box takes the template value (price from Min > 0), an unticked one keeps
                // the robot's value, except commission and theoretical sum, which become false.
                robot.PreTradeEmulationСhecks.IsCheckPrice = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIseType] ? TmpAvalibleInstrumentsModels.First().Min > decimal.Zero : robot.PreTradeEmulationСhecks.IsCheckPrice;
                robot.PreTradeEmulationСhecks.IsCheckTime = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIseTime] ? _robot.PreTradeEmulationСhecks.IsCheckTime : robot.PreTradeEmulationСhecks.IsCheckTime;
                robot.PreTradeEmulationСhecks.IsCheckPosition = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIseLimitExposure] ? _robot.PositionSize != null : robot.PreTradeEmulationСhecks.IsCheckPosition;
                robot.PreTradeEmulationСhecks.IsCheckOutSetki = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIseOutMinOrOutMax] ? _robot.PreTradeEmulationСhecks.IsCheckOutSetki : robot.PreTradeEmulationСhecks.IsCheckOutSetki;
                robot.PreTradeEmulationСhecks.MinutesBefore = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIsePeriodFrom] ? _robot.PreTradeEmulationСhecks.MinutesBefore : robot.PreTradeEmulationСhecks.MinutesBefore;
                robot.PreTradeEmulationСhecks.MinutesAfter = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIsePeriodUntil] ? _robot.PreTradeEmulationСhecks.MinutesAfter : robot.PreTradeEmulationСhecks.MinutesAfter;
                robot.PreTradeEmulationСhecks.IsCheckComission = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIseCommission] && _robot.PreTradeEmulationСhecks.IsCheckComission;
                robot.PreTradeEmulationСhecks.IsCheckTheor = _robot.DictionaryIsCheckedRobot[UcRobotView.ChbxIseTheorSumPriceStep] && _robot.PreTradeEmulationСhecks.IsCheckTheor;

                // Symbols are matched by Symbol text, so a robot never gets two entries for the
                // same symbol from this path.
                if (robot.Symbols.Any(a => a.Symbol == itemSymbol.Symbol))
                    return true;

                // The template's symbol model object itself is added, not a copy.
                robot.Symbols.Add(itemSymbol);
            }
            else
            {
                // First throws InvalidOperationException when the template's class and symbol have
                // no futures entry.
                calss = Tbl_SymbolInfoFutures.Instance.GetByClassCode(_robot.ClassCode, _robot.Symbol).ToList().First().ToSelectedItemInstrument();

                // The new robot is a futures robot, not started, with zero position, and price
                // steps from the class entry: MinPriceStep and PriceStep both take PriceStepClass.
                // StopOrders is the template's collection object itself.
                robot = new BaseRobotModel
                {
                    TypeRobot = TypeRobotControllers.GeneralRobot,
                    ClientCode = _clientCode,
                    Account = _account,
                    ClassInstrument = TypeInstrument.Future,
                    ClassCode = calss.CLASSCODE,
                    StatusRobot = TypeStatusRobot.NotStarted,
                    Symbol = calss.Symbol,
                    IsRobotProperty = false,
                    Position = 0,
                    Symbols = { itemSymbol },
                    StopOrders = _robot.StopOrders,
                    Orders = { new OrderClos { Signal = OrderSignals.LimitLongOpen }, new OrderClos { Signal = OrderSignals.LimitShortOpen }, new OrderClos { Signal = OrderSignals.LimitLongClose }, new OrderClos { Signal = OrderSignals.LimitShortClose }, new OrderClos { Signal = OrderSignals.MarketLongClose }, new OrderClos { Signal = OrderSignals.MarketShortClose } },
                    TypeCalculationPriceStep = TypeCalculationPriceStep.Price,
                    DecimalSize = calss.DecimalSize,
                    MinPriceStep = calss.PriceStepClass,
                    PriceStep = calss.PriceStepClass,
                    PriceStepCost = calss.PriceStepCostClass,
                    FloodControl = _robot.FloodControl,
                    CountSendOrders = _robot.CountSendOrders,
                    TimeSecondFloodControl = _robot.TimeSecondFloodControl,
                    MessageComent = _robot.MessageComent
                };

                // Symbols and Orders in the initializer add to the collections the new object
                // already holds, while Indicators is cleared here and then filled with the
                // template's indicator instances.
                robot.Indicators.Clear();
                robot.TypePanels = _robot.TypePanels;
                robot.CountLots = _robot.CountLots;
                robot.CountAllContracts = _robot.CountAllContracts;

                foreach (var ind in _robot.Indicators)
                    robot.Indicators.Add(ind);

                robot.IndicatorsParam.Clear();
                foreach (var indP in _robot.IndicatorsParam)
                    robot.IndicatorsParam.Add(indP);

                // On creation every pre-trade check is copied straight from the template; there is
                // no checkbox gating as in the update path.
                robot.PreTradeEmulationСhecks.IsCheckPrice = _robot.PreTradeEmulationСhecks.IsCheckPrice;
                robot.PreTradeEmulationСhecks.IsCheckTime = _robot.PreTradeEmulationСhecks.IsCheckTime;
                robot.PreTradeEmulationСhecks.IsCheckPosition = _robot.PreTradeEmulationСhecks.IsCheckPosition;
                robot.PreTradeEmulationСhecks.IsCheckOutSetki = _robot.PreTradeEmulationСhecks.IsCheckOutSetki;
                robot.PreTradeEmulationСhecks.MinutesBefore = _robot.PreTradeEmulationСhecks.MinutesBefore;
                robot.PreTradeEmulationСhecks.MinutesAfter = _robot.PreTradeEmulationСhecks.MinutesAfter;
                robot.PreTradeEmulationСhecks.IsCheckComission = _robot.PreTradeEmulationСhecks.IsCheckComission;
                robot.PreTradeEmulationСhecks.IsCheckTheor = _robot.PreTradeEmulationСhecks.IsCheckTheor;

                // These repeat the flood-control values already set in the initializer, so both
                // places must be changed together.
                robot.FloodControl = _robot.FloodControl;
                robot.CountSendOrders = _robot.CountSendOrders;
                robot.TimeSecondFloodControl = _robot.TimeSecondFloodControl;

                message = $"{robot.ClientCode} ({robot.Symbol})";

                // When _logic accepts the robot, the panel name is refreshed; a refused robot
                // makes this method return false, which ends ButtonAccept_Click's loop.
                if (_logic.AddAsyncRobot(TypeImplRobot.Impl, robot))
                    UcRobotView.SelectedController?.SetNamePanel();
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Проверям на наличие контейнера с выбранным торгового устройства.
        /// </summary>
        /// <returns></returns>
        private bool CheckConteiner()
        {
            // Without logic there is nowhere to look or add, so the check fails.
            if (_logic == null)
                return false;

            // The first container with the current client code ends the search with success.
            foreach (Container cont in _logic.GetContainers())
            {
                if (cont.ClientCode == _clientCode)
                    return true;
            }

            // Otherwise a QUIK-type container for that client code is created and added to
            // AllTerminals.Controllers, and the check reports success.
            Container newTerminal = new Container
            {
                Type = TypeControllers.QUIK,
                ClientCode = _clientCode,
            };
            _logic.AllTerminals.Controllers.Add(newTerminal);

            return true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult false closes the modal window without touching any robot.
            DialogResult = false;
        }

        #region Работа с черчборд

        /// <summary>
        /// Row checkboxes are found by a cell named after each robot's ClientCode, so only realized
        /// rows are toggled. A null IsChecked is treated as false before toggling.
        /// </summary>
        private void CmbxAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DtgdRobot is null)
                return;

            // Actions run only when an action is chosen and the grid has rows; otherwise the else
            // branch unticks every row.
            if (CmbxAction.SelectedItem is { } && DtgdRobot.Items.Count > 0)
            {
                // The item's Content is matched against the literal texts, and SelectedIndex then
                // tells the variants of the same text apart.
                switch (((ComboBoxItem)CmbxAction.SelectedItem).Content)
                {
                    // Index 0 with this text toggles every row: ticked becomes unticked and
                    // unticked becomes ticked.
                    case "Выделить:" when CmbxAction.SelectedIndex == 0:
                        foreach (object item in DtgdRobot.Items)
                        {
                            BaseRobotModel brm = (BaseRobotModel)item;

                            var factCell =
                                RobotsView.FindVisualChildByName<DataGridCell>(DtgdRobot, brm.ClientCode);
                            var factChbx =
                                RobotsView.FindVisualChildByName<CheckBox>(factCell, "ChbxRobots");

                            if (!factChbx.IsChecked.HasValue)
                                factChbx.IsChecked = false;

                            factChbx.IsChecked = !factChbx.IsChecked;
                        }

                        break;
                    case "Выделить:" when CmbxAction.SelectedIndex != 0:
                        foreach (var item in DtgdRobot.Items)
                        {
                            BaseRobotModel brm = (BaseRobotModel)item;

                            // Index 1 unticks robots that are not running or in a start/stop
                            // transition, index 2 unticks those that are, and index 3 unticks
                            // robots whose TradeMode is not Off. Example: at index 2 a Started
                            // robot is unticked while a NotStarted one is toggled.
                            if (CmbxAction.SelectedIndex == 1 && !(brm.StatusRobot == TypeStatusRobot.Started ||
                                                              brm.StatusRobot == TypeStatusRobot.JustStarting ||
                                                              brm.StatusRobot == TypeStatusRobot.JustStoping ||
                                                              brm.StatusRobot == TypeStatusRobot.Stoping ||
                                                              brm.StatusRobot == TypeStatusRobot.Started)
                                || CmbxAction.SelectedIndex == 2 && (brm.StatusRobot == TypeStatusRobot.Started ||
                                                                     brm.StatusRobot ==
                                                                     TypeStatusRobot.JustStarting ||
                                                                     brm.StatusRobot == TypeStatusRobot.JustStoping ||
                                                                     brm.StatusRobot == TypeStatusRobot.Stoping ||
                                                                     brm.StatusRobot == TypeStatusRobot.Started)
                                || CmbxAction.SelectedIndex == 3 && !(brm.TradeMode == TypeTradeMode.Off))
                            {
                                var factCell =
                                    RobotsView.FindVisualChildByName<DataGridCell>(DtgdRobot, brm.ClientCode);
                                var factChbx = RobotsView.FindVisualChildByName<CheckBox>(factCell,
                                    "ChbxRobots");

                                factChbx.IsChecked = false;
                                continue;
                            }

                            var cell = RobotsView.FindVisualChildByName<DataGridCell>(DtgdRobot, brm.ClientCode);
                            var chbx = RobotsView.FindVisualChildByName<CheckBox>(cell, "ChbxRobots");

                            if (!chbx.IsChecked.HasValue)
                                chbx.IsChecked = false;

                            chbx.IsChecked = !chbx.IsChecked;
                        }

                        break;
                    // Deselecting at index 0 only changes rows that are ticked; unticked and
                    // indeterminate rows end up unticked.
                    case "Снять выделение" when CmbxAction.SelectedIndex == 0:
                        foreach (var item in DtgdRobot.Items)
                        {
                            BaseRobotModel brm = (BaseRobotModel)item;

                            var factCell =
                                RobotsView.FindVisualChildByName<DataGridCell>(DtgdRobot, brm.ClientCode);
                            var factChbx =
                                RobotsView.FindVisualChildByName<CheckBox>(factCell, "ChbxRobots");

                            if (!factChbx.IsChecked.HasValue)
                                factChbx.IsChecked = false;

                            if (factChbx.IsChecked is true)
                                factChbx.IsChecked = !factChbx.IsChecked;
                        }

                        break;
                    // Any other index with this text behaves the same: ticked rows are unticked
                    // and the rest are left as they are.
                    case "Снять выделение":
                        foreach (var item in DtgdRobot.Items)
                        {
                            BaseRobotModel brm = (BaseRobotModel)item;

                            var factCell = RobotsView.FindVisualChildByName<DataGridCell>(DtgdRobot, brm.ClientCode);
                            var factChbx = RobotsView.FindVisualChildByName<CheckBox>(factCell,
                                "ChbxRobots");

                            if (factChbx.IsChecked != null && factChbx.IsChecked is true)
                                factChbx.IsChecked = !factChbx.IsChecked;
                        }

                        break;
                }
            }
            else
            {
                // Clearing the action selection unticks every ticked row.
                foreach (var item in DtgdRobot.Items)
                {
                    BaseRobotModel brm = (BaseRobotModel)item;

                    var factCell = RobotsView.FindVisualChildByName<DataGridCell>(DtgdRobot, brm.ClientCode);
                    var factChbx = RobotsView.FindVisualChildByName<CheckBox>(factCell,
                        "ChbxRobots");

                    if (factChbx.IsChecked != null && factChbx.IsChecked is true)
                        factChbx.IsChecked = !factChbx.IsChecked;
                }
            }
        }

        /// <summary>
        /// Records whether a field is applied. Asset and TradeState add a new entry when they
        /// differ from the current state; most other fields update the existing entry only when the
        /// template value equals the form value.
        /// </summary>
        private void ChbxChange_Click(object sender, RoutedEventArgs e)
        {
            // The ticked state of the clicked checkbox becomes NewValue of the matching change
            // entry.
            bool flag = ((CheckBox)sender).IsChecked.Value;

            // The row's item is the ChagneModel whose NameProp selects the case below.
            DataGridRow row = DataGridRow.GetRowContainingElement((FrameworkElement)sender);

            switch (((ChagneModel)row.Item).NameProp)
            {
                // A green row and a new entry mark a client code that differs from _clientCode;
                // otherwise the existing Asset entry is updated.
                case PropertiesRobot.Asset:
                    if (TmpAvalibleInstrumentsModels.First().ClientCode != _clientCode)
                    {
                        row.Foreground = Brushes.Green;
                        _changeModel.Add(new ChagneModel { NameProp = PropertiesRobot.Asset, NewValue = flag });
                    }
                    else
                    {
                        _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.Asset).NewValue = flag;
                    }

                    break;
                case PropertiesRobot.TradeState:
                    // TradeState counts as changed when the template's TradeState differs from the
                    // model's Position, the panel type differs from the combo, or the template's
                    // client code differs from _clientCode.
                    if ((decimal)_robot.GetTypeProperty(nameof(PropertiesRobot.TradeState)).GetValue(_robot) != (decimal)TmpAvalibleInstrumentsModels.First().Position ||
                        (TypePanels)_robot.GetTypeProperty(nameof(PropertiesRobot.TypePanels)).GetValue(_robot) != (TypePanels)UcRobotView.CmbxTypePanels.SelectedItem ||
                        _robot.ClientCode != _clientCode)
                    {
                        row.Foreground = Brushes.Green;
                        _changeModel.Add(new ChagneModel
                        {
                            NameProp = PropertiesRobot.TradeState,
                            NewValue = flag
                        });
                    }
                    else
                    {
                        _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.TradeState).NewValue = flag;
                    }

                    break;
                case PropertiesRobot.IsRemoveDoubleTrade:
                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IsRemoveDoubleTrade).NewValue = flag;
                    break;
                case PropertiesRobot.Credit:
                    // Only the integer part of the credit text is used. "12.5" becomes "12,5",
                    // splits on the comma and gives 12.
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.Credit)).GetValue(_robot) !=
                        Convert.ToInt32(UcRobotView.TxbxCredit.Text.Replace('.', ',').Split(',').First()) ||
                        ((int)TmpAvalibleInstrumentsModels.First().Position == 0 &&
                         (decimal)_robot.GetTypeProperty(nameof(PropertiesRobot.TradeState)).GetValue(_robot) !=
                         (decimal)TmpAvalibleInstrumentsModels.First().Position))
                    {
                        break;
                    }

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.Credit).NewValue = flag;

                    break;
                case PropertiesRobot.CountLots:
                    // CountLots is recorded only when both the lot count and the panel type equal
                    // the form values.
                    if ((decimal)_robot.GetTypeProperty(nameof(PropertiesRobot.CountLots)).GetValue(_robot) !=
                        UcRobotView.UcCountLotAndProfit.CountLots || _robot.TypePanels !=
                        (TypePanels)UcRobotView.CmbxTypePanels.SelectedItem)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.CountLots).NewValue = flag;
                    break;
                case PropertiesRobot.TradeMode:
                    // Both sides are cast to PropertiesRobot before comparing, so the combo's
                    // selected item must be of that enum.
                    if ((PropertiesRobot)_robot.GetTypeProperty(nameof(PropertiesRobot.TradeMode)).GetValue(_robot) !=
                        (PropertiesRobot)UcRobotView.CmbxTradeModes.SelectedItem)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.TradeMode).NewValue = flag;
                    break;
                case PropertiesRobot.PositionSize:
                    // Reference comparison: the entry is recorded only when PosSize is a different
                    // object from the template's PositionSize, the reverse of most cases here.
                    if (_robot.PositionSize == PosSize)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.PositionSize).NewValue = flag;
                    break;
                case PropertiesRobot.OnlyClose:
                    // Comparing a bool with bool? makes an indeterminate checkbox count as
                    // different, so nothing is recorded for it.
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.OnlyClose)).GetValue(_robot) !=
                        UcRobotView.BoxIsOnlyClose.IsChecked)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.OnlyClose).NewValue = flag;
                    break;
                case PropertiesRobot.TypeTimeFrame:
                    // When the first SecCode token is not a TypeTimeFrame name, TryParse fails,
                    // the comparison is skipped and the entry is recorded anyway.
                    if (Enum.TryParse(TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')[0],
                            out TypeTimeFrame timeFrame))
                        if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.TypeTimeFrame))
                                .GetValue(_robot) != (int)timeFrame)
                            break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.TypeTimeFrame).NewValue = flag;

                    break;
                case PropertiesRobot.CandleAggregateInterval:
                    // For tick candles, the stored interval is compared with the third SecCode
                    // token up to ';'. Otherwise it is compared with the second token.
                    if ((string)_robot.GetTypeProperty("IsCandleType").GetValue(_robot) == "Теиковые")
                    {
                        if ((decimal)_robot.GetTypeProperty(nameof(PropertiesRobot.CandleAggregateInterval)).GetValue(_robot) !=
                            Convert.ToDecimal(TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')[2]
                                .Split(';').First()))
                            break;
                    }
                    else if (Convert.ToString(_robot.GetTypeProperty(nameof(PropertiesRobot.CandleAggregateInterval))
                                 .GetValue(_robot)) !=
                             TmpAvalibleInstrumentsModels.First().SecCode.Split(' ')[1])
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.CandleAggregateInterval).NewValue =
                        flag;
                    break;
                // The text box is parsed with int.Parse, so "10" compares as 10 with the
                // template's MinStepChart; the numeric cases below follow the same pattern.
                case PropertiesRobot.MinStepChart:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.MinStepChart))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxMinStepChart.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.MinStepChart).NewValue = flag;

                    break;
                case PropertiesRobot.ROI:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.ROI))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxROI.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.ROI).NewValue = flag;

                    break;
                case PropertiesRobot.VolumeLookback:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.VolumeLookback))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.UcVolumeAndDeltaSetting.TxbxVolumeLookback.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.VolumeLookback).NewValue =
                        flag;

                    break;
                case PropertiesRobot.LevelVolume:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.LevelVolume))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.UcVolumeAndDeltaSetting.TxbxLevelVolume.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.LevelVolume).NewValue = flag;

                    break;
                case PropertiesRobot.BType:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.BType))
                            .GetValue(_robot) !=
                        UcRobotView.UcChartStudy.CmbxBType.SelectedIndex)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.BType).NewValue = flag;

                    break;
                case PropertiesRobot.PType:
                    // PType is recorded only when Trap also equals the slider value, and then both
                    // entries get the same value. Example: Trap 3 equals a slider at 3.0 but not
                    // at 3.5.
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.PType))
                            .GetValue(_robot) !=
                        UcRobotView.UcChartStudy.CmbxPType.SelectedIndex ||
                        (int)_robot.GetTypeProperty(nameof(PropertiesRobot.Trap))
                            .GetValue(_robot) !=
                        UcRobotView.UcChartStudy.SldrTrap.Value)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.PType).NewValue = flag;
                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.Trap).NewValue = flag;

                    break;
                case PropertiesRobot.Trap:
                    // The slider value goes through an invariant-culture string before
                    // Convert.ToDecimal, so a whole value such as 3 becomes "3" and compares as 3.
                    if ((decimal)_robot.GetTypeProperty(nameof(PropertiesRobot.Trap))
                            .GetValue(_robot) !=
                        Convert.ToDecimal(
                            UcRobotView.UcChartStudy.SldrTrap.Value.ToString(CultureInfo.InvariantCulture)))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.Trap).NewValue = flag;

                    break;
                case PropertiesRobot.IsDivideVolume:
                    // Here and for IsTradeYourself the entry is recorded only when the template's
                    // value is false; no form control is compared.
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.IsDivideVolume))
                            .GetValue(_robot))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IsDivideVolume).NewValue = flag;

                    break;
                case PropertiesRobot.IsTradeYourself:
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.IsTradeYourself))
                            .GetValue(_robot))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IsTradeYourself).NewValue = flag;

                    break;
                case PropertiesRobot.StartTradeTime:
                    // The picker's SelectedTime is nullable, so an empty picker never equals the
                    // template's time and nothing is recorded.
                    if ((DateTime)_robot.GetTypeProperty(nameof(PropertiesRobot.StartTradeTime))
                            .GetValue(_robot) !=
                        UcTimeTrade.dtpStartTime.SelectedTime)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.StartTradeTime).NewValue = flag;

                    break;
                case PropertiesRobot.StopNewTradesTime:
                    if ((DateTime)_robot.GetTypeProperty(nameof(PropertiesRobot.StopNewTradesTime))
                            .GetValue(_robot) !=
                        UcTimeTrade.dtpStartNoTradingTime.SelectedTime)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.StopNewTradesTime).NewValue = flag;

                    break;
                case PropertiesRobot.CloseTradeTime:
                    if ((DateTime)_robot.GetTypeProperty(nameof(PropertiesRobot.CloseTradeTime))
                            .GetValue(_robot) !=
                        UcTimeTrade.dtpStopTime.SelectedTime)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.CloseTradeTime).NewValue = flag;

                    break;
                case PropertiesRobot.CloseAllTradeTime:
                    if ((DateTime)_robot.GetTypeProperty(nameof(PropertiesRobot.CloseAllTradeTime))
                            .GetValue(_robot) !=
                        UcTimeTrade.dtpEndTime.SelectedTime)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.CloseAllTradeTime).NewValue = flag;

                    break;
                case PropertiesRobot.Slippage:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.Slippage))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxSlip.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.Slippage).NewValue = flag;

                    break;
                case PropertiesRobot.MaxContracts:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.MaxContracts))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxMaxCount.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.MaxContracts).NewValue = flag;

                    break;
                case PropertiesRobot.MinPriceStep:
                    // The template's MinPriceStep is compared with Min of the first instrument
                    // model, not with a form field.
                    if ((decimal)_robot.GetTypeProperty(nameof(PropertiesRobot.MinPriceStep))
                            .GetValue(_robot) !=
                        TmpAvalibleInstrumentsModels.First().Min)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.MinPriceStep).NewValue = flag;

                    break;
                case PropertiesRobot.IntervalForSetTransaction:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.IntervalForSetTransaction))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxIntervalSet.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IntervalForSetTransaction).NewValue =
                        flag;

                    break;
                case PropertiesRobot.IntervalForDelTransaction:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.IntervalForDelTransaction))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxDeleteTime.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IntervalForDelTransaction).NewValue =
                        flag;

                    break;
                case PropertiesRobot.StepMinutesNotTrading:
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.StepMinutesNotTrading))
                            .GetValue(_robot) !=
                        UcRobotView.BoxIsStepMinutesNotTrading.IsChecked)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.StepMinutesNotTrading).NewValue =
                        flag;

                    break;
                case PropertiesRobot.MinuteBeforeClosing:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.MinuteBeforeClosing))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxTimeStep.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.MinuteBeforeClosing).NewValue =
                        flag;

                    break;
                case PropertiesRobot.RoundVolume:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.RoundVolume))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.UcVolumeAndDeltaSetting.TxbxRoundVolume.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.RoundVolume).NewValue = flag;

                    break;
                case PropertiesRobot.IsCalculateForVolumeZero:
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.IsCalculateForVolumeZero))
                            .GetValue(_robot) !=
                        UcRobotView.UcVolumeAndDeltaSetting.BoxIsCalculateForVolumeZero.IsChecked)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IsCalculateForVolumeZero)
                        .NewValue = flag;

                    break;
                case PropertiesRobot.IsDivideDelta:
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.IsDivideDelta))
                            .GetValue(_robot) !=
                        UcRobotView.UcVolumeAndDeltaSetting.BoxIsDevideVolumeIntoDelta.IsChecked)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IsDivideDelta).NewValue = flag;

                    break;
                case PropertiesRobot.IsDivideVolumeOnLevel:
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.IsDivideVolumeOnLevel))
                            .GetValue(_robot) !=
                        UcRobotView.UcVolumeAndDeltaSetting.BoxIsDevideVolumeForStepPrice.IsChecked)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.IsDivideVolumeOnLevel).NewValue =
                        flag;

                    break;
                case PropertiesRobot.ColorInverse:
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.ColorInverse))
                            .GetValue(_robot) !=
                        UcRobotView.BoxAllowInverseColorStep.IsChecked)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.ColorInverse).NewValue = flag;

                    break;
                case PropertiesRobot.HighHistogram:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.HighHistogram))
                            .GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxMassHighStep.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.HighHistogram).NewValue = flag;

                    break;
                case PropertiesRobot.MaxHistogram:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.MaxHistogram)).GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxMassMaxContract.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.MaxHistogram).NewValue = flag;

                    break;
                case PropertiesRobot.LowHistogram:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.LowHistogram)).GetValue(_robot) !=
                        int.Parse(UcRobotView.TxbxMassLowStep.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.LowHistogram).NewValue = flag;

                    break;
                case PropertiesRobot.Type:
                    if ((bool)_robot.GetTypeProperty(nameof(PropertiesRobot.Type)).GetValue(_robot) !=
                        UcRobotView.UcVolumeTimeAndDeltaSetting.CbxVolumeTypeTrade.IsChecked)
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.Type).NewValue = flag;

                    break;
                case PropertiesRobot.PriceStep:
                    if ((int)_robot.GetTypeProperty(nameof(PropertiesRobot.PriceStep)).GetValue(_robot) !=
                        int.Parse(UcRobotView.UcVolumeAndDeltaSetting.TxbxPriceStepVolumeTrade.Text))
                        break;

                    _changeModel.FirstOrDefault(x => x.NameProp == PropertiesRobot.PriceStep).NewValue = flag;

                    break;
                case PropertiesRobot.VolumeSynchronizationTimeSeconds:
                    if ((int)_robot.GetTypeProperty(
                                nameof(PropertiesRobot.VolumeSynchronizationTimeSeconds))
                            .GetValue(_robot) !=
                        int.Parse(
                            UcRobotView.UcVolumeAndDeltaSetting.TxbxVolumeSynchronizationTimeSeconds.Text))
                        break;

                    _changeModel
                        .FirstOrDefault(x => x.NameProp == PropertiesRobot.VolumeSynchronizationTimeSeconds).NewValue = flag;

                    break;
                case PropertiesRobot.FloodControl:
                    if ((bool)_robot.GetTypeProperty(
                                nameof(PropertiesRobot.FloodControl))
                            .GetValue(_robot) !=
                        UcRobotView.ChbxFloodControl.IsChecked)
                        break;

                    _changeModel
                        .FirstOrDefault(x => x.NameProp == PropertiesRobot.FloodControl).NewValue = flag;

                    break;
                case PropertiesRobot.TimeSecondFloodControl:
                    if ((int)_robot.GetTypeProperty(
                                nameof(PropertiesRobot.TimeSecondFloodControl))
                            .GetValue(_robot) !=
                        int.Parse(
                            UcRobotView.TxbxTimeFloodControl.Text))
                        break;

                    _changeModel
                        .FirstOrDefault(x => x.NameProp == PropertiesRobot.TimeSecondFloodControl).NewValue = flag;

                    break;
                case PropertiesRobot.CountSendOrders:
                    if ((int)_robot.GetTypeProperty(
                                nameof(PropertiesRobot.CountSendOrders))
                            .GetValue(_robot) !=
                        int.Parse(
                            UcRobotView.TxbxCountFloodControl.Text))
                        break;

                    _changeModel
                        .FirstOrDefault(x => x.NameProp == PropertiesRobot.CountSendOrders).NewValue = flag;

                    break;
                case PropertiesRobot.MessageComent:
                    // Reversed test: the entry is recorded only when the webhook comment text
                    // differs from the template's MessageComent.
                    if ((string)_robot.GetTypeProperty(
                                nameof(PropertiesRobot.MessageComent))
                            .GetValue(_robot) ==
                        UcRobotView.TxbxComentWebhook.Text)
                        break;

                    _changeModel
                    .FirstOrDefault(x => x.NameProp == PropertiesRobot.MessageComent).NewValue = flag;

                    break;
                // Properties not listed above leave the change list untouched.
                default:
                    break;
            }
        }

        private void ChbxRobots_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region Работа с чек-листом

        /// <summary>
        /// Double-clicking an entry in the selected list removes that instrument using the class,
        /// button and item tags.
        /// </summary>
        private void TrvAvalibleInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((e.Source as FrameworkElement)!.DataContext as TreeViewItem == null)
                return;

            // The container is looked up from the item's data context in the tree's own generator;
            // a null result ends the handler.
            DependencyObject factsTreeViewItem = TrvAvalibleInstruments.ItemContainerGenerator.ContainerFromItem(
                ((FrameworkElement)e.Source).DataContext as TreeViewItem);

            if (factsTreeViewItem == null) return;

            TreeViewItem item = (TreeViewItem)factsTreeViewItem;

            // The header template is needed to reach the ButtonInTree element inside this node.
            if (item.HeaderTemplate is not DataTemplate template)
                return;

            if (template.FindName("ButtonInTree", factsTreeViewItem) is not Button button)
                return;

            // Only the case for a button with a name acts; any other case falls out of the switch.
            switch (button.Name is not null)
            {
                case true:
                    // The arguments are the parent node's Tag as class code, the button's Tag as
                    // short name and the node's Tag as symbol.
                    DelInstrFromAvalible(((TreeViewItem)item.Parent).Tag.ToString(), button.Tag.ToString(), item.Tag.ToString());
                    break;
            }
        }

        private void TrvInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((e.Source as FrameworkElement)!.DataContext as TreeViewItem == null)
                return;

            DependencyObject factsTreeViewItem = TrvInstruments.ItemContainerGenerator.ContainerFromItem(
                ((FrameworkElement)e.Source).DataContext as TreeViewItem);

            if (factsTreeViewItem == null) return;

            TreeViewItem item = (TreeViewItem)factsTreeViewItem;

            if (item.HeaderTemplate is not DataTemplate template)
                return;

            if (template.FindName("ButtonInTree", factsTreeViewItem) is not Button button) return;

            // A symbol already in the template is not added again.
            switch (button.Name is not null)
            {
                case true
                    when _robot.Symbols.Select(symbol => symbol.Symbol).Contains(((TreeViewItem)item.Parent).Tag):
                case false
                    when _robot.Symbols.Select(symbol => symbol.Symbol).Contains(Convert.ToString(item.Tag)):
                    return;
            }

            // A new entry starts with lot size 1 and zero price steps.
            if (item.Tag is not null)
                AddNewInstrToAvalable(new AvalibleInstrumentsModel
                {
                    ClassCode = _robot.ClassCode,
                    Symbol = Convert.ToString(item.Tag),
                    Lot = 0,
                    DecimalSize = 0,
                    Min = 0,
                    Info = new CostInstrument
                    {
                        SymbolInfo = {LOTSIZE = 1, PRICESTEP = 0, PRICESTEP_COST = 0 }
                    }
                });
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Walks up visual parents from the clicked button to the nearest TreeViewItem, the
            // symbol node.
            DependencyObject node = (FrameworkElement)e.Source;
            while (node != null && node is not TreeViewItem)
                node = VisualTreeHelper.GetParent(node);

            // The symbol node's logical parent is the class node. The button Tag holds the symbol
            // set in AddNewInstrToAvalable and is passed as the short name.
            DelInstrFromAvalible(((TreeViewItem)((TreeViewItem)node).Parent).Tag.ToString(), ((FrameworkElement)e.Source).Tag.ToString(), ((TreeViewItem)node).Tag.ToString());
        }

        /// <summary>
        /// Removes the symbol's node under its class, drops the class node once it is empty, then
        /// removes the symbol from the template.
        /// </summary>
        private void DelInstrFromAvalible(string classCode, string shortName, string symbol)
        {
            // Only the first instrument with a matching class code and short name triggers
            // removal; the break ends the scan after it.
            foreach (var item in _logic.GetQuik().AllSecurityInstruments)
            {
                if (item.ClassCode != classCode) continue;

                // Every class node with this class code is visited, since AddNewInstrToAvalable
                // can create more than one node for the same class.
                if (item.ShortName == shortName)
                {
                    // Iterates over a copy, because nodes are removed from Items inside the loop.
                    foreach (TreeViewItem itemTV in TrvAvalibleInstruments.Items.Cast<TreeViewItem>().ToList())
                    {
                        if (itemTV.Tag.ToString() != item.ClassCode)
                            continue;

                        itemTV.Items.Remove(itemTV.Items.Cast<TreeViewItem>().FirstOrDefault(a => Convert.ToString(a.Tag) == symbol));

                        // An emptied class node is removed from the tree as well.
                        if (itemTV.Items.Count <= 0)
                            TrvAvalibleInstruments.Items.Remove(itemTV);
                    }
                    _robot.Symbols.Remove(Tbl_SymbolInfoFutures.Instance.GetByClassCode(item.ClassCode).ToList().First(a => a.Symbol == symbol).ToAvalibleInstrumentsModel());
                    break;
                }
            }
        }

        /// <summary>
        /// Makes sure a Realiz price-step entry exists for the template's class, saving when one is
        /// added. The instrument is added only if the left tree has a class node whose Tag equals
        /// its class code.
        /// </summary>
        private void AddNewInstrToAvalable(AvalibleInstrumentsModel item)
        {
            // New class node for this instrument, tagged with its class code; it is added to the
            // tree only if a matching class is found below.
            TreeViewItem factrvItem = new TreeViewItem { Tag = item.ClassCode };

            // The entry is keyed by data type, Realiz calculation, the template's class code and
            // its instrument kind text.
            if (!Pathrealiz.Instance
                    .GetByTypeSecondClassCodeSecCode(TypeData.Simple, TypeCalculationPriceStep.Realiz,
                        _robot.ClassCode, _robot.ClassInstrument.ToString()).Any())
            {
                Pathrealiz.Instance.Add(new Pathrealiz()
                {
                    ClassName = _robot.ClassInstrument.ToString(),
                    ClassCode = _robot.ClassCode,
                    TypeData = TypeData.Simple,
                    TypeCalculationPriceStep = TypeCalculationPriceStep.Realiz,
                });

                // All stored entries are appended to the list _logic returns, then saved, and this
                // happens only when a new entry was just created.
                _logic.SetRealizPriceStep().AddRange(Pathrealiz.Instance.GetAllValues());
                _logic.Save<Realiz>();
            }

            // The left tree is searched for a class node whose Tag equals the instrument's class
            // code; the first match is used.
            foreach (TreeViewItem itemStroke in TrvInstruments.Items)
            {
                if (Convert.ToString(item.ClassCode) == Convert.ToString(itemStroke.Tag))
                {
                    // The class node header shows the instrument kind and uses the ClassTemplate
                    // resource.
                    factrvItem.Header = _robot.ClassInstrument.ToString();
                    factrvItem.HeaderTemplate = FindResource("ClassTemplate") as DataTemplate;

                    object styleSource = FindResource("ButtonTrvInstrumentsStyle");
                    Style style = styleSource as Style;

                    // The child node's header template is built in code, so its button carries the
                    // symbol in Tag and routes clicks to ButtonBase_OnClick.
                    DataTemplate myDataTemplateChild = new DataTemplate();

                    // The child node's header is a "+" button tagged with the symbol; clicking it
                    // runs ButtonBase_OnClick.
                    var myFactoryChild = new FrameworkElementFactory(typeof(Button));
                    myFactoryChild.SetValue(ContentProperty, "+");
                    myFactoryChild.SetValue(CursorProperty, System.Windows.Input.Cursors.Arrow);
                    myFactoryChild.SetValue(TagProperty, item.Symbol);
                    myFactoryChild.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ButtonBase_OnClick));
                    myFactoryChild.SetValue(StyleProperty, style);

                    // The child node's Tag is the symbol; DelInstrFromAvalible and
                    // ButtonBase_OnClick look nodes up by this Tag.
                    factrvItem.Items.Add(new TreeViewItem()
                    {
                        Tag = item.Symbol
                    });

                    myDataTemplateChild.VisualTree = myFactoryChild;

                    // The template is given to the child just added, found by its symbol Tag.
                    factrvItem.Items.Cast<TreeViewItem>().First(a => Convert.ToString(a.Tag) == item.Symbol).HeaderTemplate = myDataTemplateChild;

                    // A new class node is added for each instrument, even when one for the same
                    // class already exists in the tree.
                    TrvAvalibleInstruments.Items.Add(factrvItem);
                    // The symbol is added to the template only after its node exists, so tree and
                    // list change together.
                    _robot.Symbols.Add(item);
                    break;
                }
            }
        }

        private void ButtonClassCode_OnClick(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        private void CmbxTypeClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same guard as CmbxAllClassCode_SelectionChanged: the refilter waits until the
            // instrument model exists.
            if (TmpAvalibleInstrumentsModels == null)
                return;

            FiltrRobots();
        }
    }
}
