/*
 * Provides a WPF order-entry panel that picks an instrument through chained combo boxes, sends buy
 * and sell orders through the terminal for the chosen account, and can move a working order's
 * price up or down. A one-second DispatcherTimer drives TimeCheck. On each tick it refreshes class
 * codes and accounts when their counts change, and adds newly active orders to the grid. It also
 * re-places price-change orders once their cancellation shows up. Load must supply the
 * AllTerminals instance, since every refresh reads from it. A price change takes two steps: cancel
 * the order now, then on a later tick send a new limit order at the old price plus or minus the
 * change amount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Adapter;
using Adapter.Model;
using BelbeNor.Table;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using Adapter.Config;

namespace ModulEldaTro.View
{
    /// <summary>
    ///     Логика взаимодействия для UcPrivod.xaml
    /// </summary>
    public partial class UcPrivod : System.Windows.Controls.UserControl
    {
        private ObservableCollection<IOrders> ObColl;
        /// <summary>
        /// Source of securities, orders, accounts and terminals; set in Load and read by every
        /// timer tick and handler.
        /// </summary>
        private AllTerminals _allTerminal;
        private BackgroundWorker woker;
        private DispatcherTimer _dsTimer;
        /// <summary>
        /// Orders shown in DtgdOrders, newest first; cancelled ones are pruned on each status
        /// update.
        /// </summary>
        private ObservableCollection<OrderChange> _orders;
        /// <summary>
        /// Index into _allTerminal.Orders of the next order UpdateStatusOrders has not yet
        /// examined; it only grows.
        /// </summary>
        private int _countOrders;
        /// <summary>
        /// CurrentList count at the last class-code rebuild; SetClassCode skips work while the
        /// count is unchanged.
        /// </summary>
        private int _countSymbols;
        private ObservableCollection<string> _classCodes;
        /// <summary>
        /// Account count at the last account rebuild; SetAccounts skips work while the count is
        /// unchanged.
        /// </summary>
        private int _accountCount;
        private ObservableCollection<ISecurity> _symbols;
        private ObservableCollection<string> _datesExpire;
        private ObservableCollection<string> _baseActives;
        private ObservableCollection<double> _strike;
        private List<OrderChange> _listOrdersChange; //контейнер для заявок, ожидающих изменения цены
        private double _change; // Изменения в цене
        /// <summary>
        /// Symbol of the last order re-placed by ChangeOrder; the next UpdateStatusOrders marks
        /// matching new active orders as IsRun and then clears it.
        /// </summary>
        private string _lastSymbolUpdate;

        #region

        /// <summary>
        /// Only creates collections, fills the order-type and option-type lists from configuration
        /// and starts the timer; the data source arrives later through Load.
        /// </summary>
        public UcPrivod()
        {
            _symbols = new ObservableCollection<ISecurity>();
            _classCodes = new ObservableCollection<string>();

            woker = new BackgroundWorker();

            ObColl = new ObservableCollection<IOrders>();

            _baseActives = new ObservableCollection<string>();
            _datesExpire = new ObservableCollection<string>();
            _orders = new ObservableCollection<OrderChange>();
            _strike = new ObservableCollection<double>();
            _dsTimer = new DispatcherTimer();
            _lastSymbolUpdate = ""; //т.к. после конструктора в таймере вызывается UpdateStatusOrders();  может возникнуть 
            // исключение т.к не проинициализорамный ещё. то проинициализити пустой строкой 


            _listOrdersChange = new List<OrderChange>();

            InitializeComponent();

            CmbxTypeOrder.ItemsSource = CfgBelbeNor.TypeOrdersOpenClose; /*Тип заявки*/
            CmbxTypeOption.ItemsSource = new List<string> { CfgBelbeNor.TypeOptionPut, CfgBelbeNor.TypeOptionCall }; /*Тип опциона*/

            // The tick interval bounds how late new orders, accounts and pending price changes are
            // picked up: about one second.
            _dsTimer.Interval = TimeSpan.FromMilliseconds(1000);
            _dsTimer.Tick += TimeCheck;
            _dsTimer.Start();
        }

        /// <summary>
        /// Инициализация 
        /// </summary>
        /// <param name="allTerminal"></param>
        public void Load(AllTerminals allTerminal)
        {
            _allTerminal = allTerminal;
            ObColl = allTerminal.OrdersList;
            // The orders grid shows the control's own filtered collection, not the terminal's full
            // order list.
            DtgdOrders.ItemsSource = _orders;
            DtgdSecurities.ItemsSource = _allTerminal.CurrentList;
            // Runs once right away so orders that already exist appear without waiting for the
            // first tick.
            UpdateStatusOrders(); //обновляем список ордеров

            woker.DoWork += Work;
        }

        /// <summary>
        /// При очередном прогоне по таймеру нужно проверить не установились ли какие статусы.
        /// </summary>
        private void UpdateStatusOrders()
        {
            // Resumes from the last examined index, so each order is classified once; orders seen
            // with a status other than Active are passed over for good.
            for (var i = _countOrders; i < _allTerminal.Orders.Count; i++)
            {
                // An order still in Unknown status halts the scan without advancing _countOrders,
                // so it and every later order are re-checked on the next tick in their original
                // order.
                if (_allTerminal.Orders[i].Status == CfgBelbeNor.Unknown) break;

                if (_allTerminal.Orders[i].Status == CfgBelbeNor.Active)
                {
                    // Inserting at index 0 keeps the newest order on top and selects it; IsRun is
                    // true for an order with Id "0" or with the symbol ChangeOrder just re-placed.
                    _orders.Insert(0, new OrderChange
                    {
                        Order = _allTerminal.Orders[i],
                        IsRun = _allTerminal.Orders[i].Id == "0" || _allTerminal.Orders[i].Symbol == _lastSymbolUpdate
                    });
                    DtgdOrders.SelectedIndex = 0;
                }

                _countOrders++;
            }

            // Cleared after one pass, so only orders picked up on the tick after a re-placement
            // get IsRun from that symbol.
            _lastSymbolUpdate = ""; //убираем обновлялку

            // Walks backwards so RemoveAt does not shift unvisited rows; with three rows and index
            // 1 cancelled, index 2 has already been checked when 1 is removed.
            for (var i = _orders.Count - 1; i >= 0; i--)
            {
                if (_orders[i].Order.Status == CfgBelbeNor.Cancel)
                {
                    _orders.RemoveAt(i);
                }
            }
        }

        public void TimeCheck(object sender, EventArgs args)
        {
            // UpdateStatusOrders runs before ChangeOrder, so a symbol recorded by ChangeOrder in
            // this tick is consumed by UpdateStatusOrders on the next tick.
            SetClassCode();
            UpdateStatusOrders();
            SetAccounts();
            ChangeOrder();
        }

        private void Work(object sender, DoWorkEventArgs e)
        {
        }
        #endregion

        #region Blok комбобоксов
        /// <summary>
        /// Заполняет список кодов классов
        /// </summary>
        private void SetClassCode()
        {
            // Change is detected by count only; a list that swaps items but keeps its count is not
            // re-read.
            if (_countSymbols == _allTerminal.CurrentList.Count) return;

            _classCodes.Clear();
            foreach (var sec in _allTerminal.CurrentList)
            {
                // ReSharper disable once PossibleNullReferenceException
                if (_classCodes.Count(e => e == sec.ClassCode) != 0) continue;
                // Adds each class code once, in first-seen order, before sorting.
                _classCodes.Add(sec.ClassCode);
            }

            _countSymbols = _allTerminal.CurrentList.Count;
            // The combo box gets a sorted view, while _classCodes keeps the unsorted distinct
            // codes.
            CmbxClasscode.ItemsSource = _classCodes.OrderBy(e => e);
        }

        /// <summary>
        /// Заполняет список счетов
        /// </summary>
        private void SetAccounts()
        {
            var accounts = _allTerminal.GetPairClienCodesAccount();
            var accountPair = new ObservableCollection<AccountsPair>();
            // Accounts are fetched on every tick, but the combo box is rebuilt, with its first
            // entry reselected, only when their count differs from the last rebuild.
            if (_accountCount == accounts.Count) return;

            foreach (var pair in accounts)
            {
                accountPair.Add(pair); /*На текущий момент коллекция заполняется. Далее она передаётся в комбобокс*/

            }

            CmbxAccount.ItemsSource = accountPair;
            // Selecting index 0 resets the user's account choice whenever the account count
            // changes.
            CmbxAccount.SelectedIndex = 0;
            _accountCount = accounts.Count;
        }

        private void CmbxClasscode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // All dependent boxes are disabled first, then re-enabled according to the mode of the
            // new class code.
            CmbxBaseActive.IsEnabled = false;
            CmbxDateExpire.IsEnabled = false;
            CmbxTypeOption.IsEnabled = false;
            CmbxStrike.IsEnabled = false;
            CmbxSymbols.IsEnabled = true;

            // A class code whose upper-cased text contains CfgBelbeNor.ClasscodeOption switches to
            // option mode, where the instrument is chosen by base asset, expiry, option type and
            // strike instead of from the symbol list.
            if (CmbxClasscode.SelectedItem != null &&
                CmbxClasscode.SelectedItem.ToString().ToUpper().Contains(CfgBelbeNor.ClasscodeOption))
            {
                CmbxBaseActive.IsEnabled = true;
                CmbxDateExpire.IsEnabled = true;
                CmbxTypeOption.IsEnabled = true;//Если да то мы активируем выезжающий список типов опциона
                CmbxStrike.IsEnabled = true;
                CmbxSymbols.IsEnabled = false;
            }

            // Dependent lists are emptied before refill; _strike is left as is and is rebuilt when
            // an expiry is chosen.
            _symbols.Clear();
            _datesExpire.Clear();
            _baseActives.Clear();

            if (CmbxClasscode.SelectedItem == null) return;

            for (var i = 0; i < _allTerminal.CurrentList.Count; i++)
            {
                // Securities must match the selected class code exactly; only the option-mode test
                // is case-insensitive and substring based.
                if (_allTerminal.CurrentList[i].ClassCode != CmbxClasscode.SelectedItem.ToString()) continue;

                if (CmbxClasscode.SelectedItem.ToString().ToUpper().Contains(CfgBelbeNor.ClasscodeOption))
                {
                    // In option mode each base asset is listed once; in other modes every security
                    // of the class goes into the symbol list.
                    if (_baseActives.Count(x => x == _allTerminal.CurrentList[i].BaseActive) != 0) continue;

                    _baseActives.Add(_allTerminal.CurrentList[i].BaseActive);
                }
                else
                {
                    _symbols.Add(_allTerminal.CurrentList[i]);
                }
            }

            if (CmbxClasscode.SelectedItem.ToString().ToUpper().Contains(CfgBelbeNor.ClasscodeOption))
                CmbxBaseActive.ItemsSource = _baseActives.OrderBy(x => x);

            // In option mode _symbols stays empty, so the disabled symbol box is cleared.
            CmbxSymbols.ItemsSource = _symbols;
            CmbxSymbols.SelectedIndex = 0;
        }

        private void CmbxBaseActive_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbxBaseActive.SelectedItem == null)
            {
                return;
            }

            _datesExpire.Clear();
            var i = 0;
            for (; i < _allTerminal.CurrentList.Count; i++)
            {
                // Collects each expiry date once, as short date text, for securities of the chosen
                // base asset.
                if (_allTerminal.CurrentList[i].BaseActive != CmbxBaseActive.SelectedItem.ToString()) continue;

                if (!CmbxClasscode.SelectedItem.ToString().ToUpper().Contains(CfgBelbeNor.ClasscodeOption)) continue;

                if (
                    _datesExpire.Count(
                        x => x == _allTerminal.CurrentList[i].DateExpire.ToShortDateString()) != 0)
                    continue;

                _datesExpire.Add(_allTerminal.CurrentList[i].DateExpire.ToShortDateString());
            }

            // Dates are sorted as text, so their order follows the current culture's short date
            // format; setting index 0 on the new source raises the expiry handler, which fills the
            // strikes.
            CmbxDateExpire.ItemsSource = _datesExpire.OrderBy(x => x);
            CmbxDateExpire.SelectedIndex = 0;
        }

        private void CmbxDateExpire_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbxDateExpire.SelectedItem == null)
            {
                return;
            }

            _strike.Clear();
            // Gathers each distinct strike among securities of the selected base asset while in
            // option mode.
            for (var i = 0; i < _allTerminal.CurrentList.Count; i++)
            {
                if (_allTerminal.CurrentList[i].BaseActive != CmbxBaseActive.SelectedItem.ToString()) continue;

                if (CmbxClasscode.SelectedItem.ToString().ToUpper().Contains(CfgBelbeNor.ClasscodeOption) == false) continue;

                if (_strike.Count(x => x == _allTerminal.CurrentList[i].Strike) != 0) continue;
                _strike.Add(_allTerminal.CurrentList[i].Strike);
            }

            CmbxStrike.ItemsSource = _strike.OrderBy(x => x);
            // Selecting the first strike raises CmbxStrike_SelectionChanged, which fills the price
            // from the matching option.
            CmbxStrike.SelectedIndex = 0;
        }

        private void CmbxSymbols_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is ComboBox comboBox)) return;

            if (!(comboBox.SelectedItem is ISecurity securiti)) return;

            // When a symbol is picked directly, its last price becomes the default order price.
            TxbxPrice.Text = ((ISecurity)comboBox.SelectedItem).LastPrice.ToString();
        }

        private void CmbxTypeOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // In option mode GetSecurity needs both a strike and an option type selected;
            // otherwise it returns null and the price box keeps its text.
            var sender2 = GetSecurity();

            if (sender2 != null)
            {
                TxbxPrice.Text = sender2.TheorPrice.ToString();
            }
        }

        private void CmbxStrike_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var sender2 = GetSecurity();

            if (sender2 != null)
            {
                TxbxPrice.Text = sender2.TheorPrice.ToString();
            }
        }

        /// <summary>
        /// Находит выбранный инструмент
        /// </summary>
        /// <returns></returns>
        private ISecurity GetSecurity()
        {
            // The returned object is the entry from CurrentList rather than a combo item, so
            // prices come from the terminal's current list.
            int i;

            // In option mode the security is found by base asset, expiry date, strike and option
            // type. The first match in CurrentList is returned.
            if (CmbxClasscode.SelectedItem != null &&
                CmbxClasscode.SelectedItem.ToString().ToUpper().Contains(CfgBelbeNor.ClasscodeOption) &&
                CmbxStrike.SelectedItem != null && CmbxTypeOption.SelectedItem != null)
            {
                for (i = 0; i < _allTerminal.CurrentList.Count; i++)
                {
                    if (
                        _allTerminal.CurrentList[i].BaseActive.ToString() != CmbxBaseActive.SelectedItem.ToString()) continue;

                    // An unselected expiry is not used as a filter, so the first security with
                    // matching base asset, strike and type wins.
                    if (CmbxDateExpire.SelectedItem != null &&
                        _allTerminal.CurrentList[i].DateExpire.ToShortDateString() !=
                        CmbxDateExpire.SelectedItem.ToString()) continue;

                    var str = _allTerminal.CurrentList[i].Strike;
                    // Strikes are compared as text, in the same ToString form used to fill
                    // CmbxStrike.
                    if (str.ToString() != CmbxStrike.SelectedItem.ToString()) continue;

                    if (
                        _allTerminal.CurrentList[i].TypeOption.ToString() !=
                        CmbxTypeOption.SelectedItem.ToString()) continue;

                    return _allTerminal.CurrentList[i];
                }

                return null;
            }


            // Outside option mode a symbol must be selected; the match is made by class code and
            // security code.
            if (CmbxSymbols.SelectedItem is ISecurity == false) return null;

            for (i = 0; i < _allTerminal.CurrentList.Count; i++)
            {
                if (_allTerminal.CurrentList[i].ClassCode.ToString() != CmbxClasscode.SelectedItem.ToString())
                    continue;

                if (_allTerminal.CurrentList[i].Seccode.ToString() !=
                    ((ISecurity)CmbxSymbols.SelectedItem).Seccode.ToString())
                    continue;

                return _allTerminal.CurrentList[i];
            }

            return null;
        }
        #endregion


        /// <summary>
        /// Открыть длинною позицию по заявке
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBuy_Click(object sender, RoutedEventArgs e)
        {
            SendTransaction(true);
        }

        /// <summary>
        /// Открыть короткую позицию по заявке
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSell_Click(object sender, RoutedEventArgs e)
        {
            SendTransaction(false);
        }

        private void SendTransaction(bool isLong)
        {
            // A null result means a required choice was missing or no security matched; the
            // overload below then does nothing.
            var param = GetParamOfTranscationModelOrder(isLong);

            SendTransaction(param);
        }

        private void SendTransaction(ParamOfTransactionModel param)
        {
            try
            {
                if (param == null) return;

                // The terminal is looked up by account and client code; a disconnected terminal is
                // sent nothing and no message is raised.
                var f = _allTerminal.GetTerminal(null, param.Account, param.ClientCode);
                if (f.IsConnect)
                {
                    _allTerminal.Raise_OnSomething("Данные отправлены: " + param.Symbol + " код " + param.ClassCode);

                    f.TransactionOrder(param, null);//null
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or the send is reported as a message instead of
                // escaping the UI event.
                _allTerminal.Raise_OnSomething("Ошибка транзакции" + ex.Message);
            }
        }

        public ParamOfTransactionModel GetParamOfTranscationModelOrder(bool isBuy)
        {
            AccountsPair account = null;
            bool isMarketOrder;
            ISecurity sender;

            if (CmbxAccount.SelectedItem is AccountsPair)
            {
                account = (AccountsPair)CmbxAccount.SelectedItem;
            }

            // Returns null without an account or class code, so the buy and sell buttons do
            // nothing until both are chosen.
            if (account == null)
                return null;

            if (CmbxClasscode.SelectedItem == null)
                return null;

            isMarketOrder = false;

            var param = new ParamOfTransactionModel
            {
                Operation = isBuy ? 'B' : 'S'
            };

            string oper;

            if (isBuy)
            {
                oper = ConfigTermins.Buy;
            }
            else
            {
                oper = ConfigTermins.Sell;
            }

            // IsMarketOrder is always set to Limit; choosing Market only swaps in a price from
            // GetMarketPrice, so the order still goes out as a limit order.
            param.IsMarketOrder = ConfigTermins.Limit;

            // With no order type selected the order stays a limit order.
            if (CmbxTypeOrder.SelectedItem?.ToString() == ConfigTermins.Market)
                isMarketOrder = true;

            param.Account = account.Account;
            param.ClientCode = account.ClientCode;

            // Fixed transaction id 603 for new orders; re-placed orders use 604 and cancellations
            // use 500.
            param.TrandId = 603;

            param.ClassCode = CmbxClasscode.SelectedItem.ToString();

            // Price and quantity are read from the text boxes through ConvertToDoubleMy; for a
            // market order the price is overwritten later.
            param.Price = ConfigTermins.ConvertToDoubleMy(TxbxPrice.Text);

            param.Quantity = ConfigTermins.ConvertToDoubleMy(TxbxQty.Text);
            sender = GetSecurity();

            // Returns null when no security matches the combo selections.
            if (sender == null)
                return null;

            param.Symbol = sender.Seccode;

            if (isMarketOrder)
            {
                param.Price = GetMarketPrice(sender, true, oper);

            }

            param.TypeOrder = ConfigTermins.TypeRequestForTransactionOrder;

            return param;
        }

        public ParamOfTransactionModel GetParamOfTranscationModelOrder(IOrders order, bool changeUp) //(...,changeUp — да вверх,нет— вниз)
        {

            // Re-creates the order on the same side as the original: a Buy operation gives 'B',
            // anything else gives 'S'.
            var param = new ParamOfTransactionModel
            {
                Operation = order.Operation == CfgBelbeNor.Buy ? 'B' : 'S'
            };

            param.IsMarketOrder = ConfigTermins.Limit; //наша лимитка

            param.Account = order.Account;

            param.ClientCode = order.ClientCode;

            param.TrandId = 604;


            // Example: price 100.5 with _change 0.25 gives 100.75 upward and 100.25 downward;
            // while _change is still 0, the order is re-placed at its old price.
            param.Price = changeUp
                ? order.Price + _change
                : order.Price - _change;

            // Uses the remaining balance, so only the unfilled part of a partly filled order is
            // re-placed.
            param.Quantity = order.Balance;

            param.Symbol = order.Symbol;

            param.ClassCode = order.ClassCode;

            param.TypeOrder = ConfigTermins.TypeRequestForTransactionOrder;


            return param;
        }


        /// <summary>
        /// Выставление цены для автоматизации
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="isMarket"></param>
        /// <param name="oper"></param>
        /// <returns></returns>
        private double GetMarketPrice(ISecurity sec, bool isMarket, string oper)
        {
            var retPrice = 0.0;

            if (!isMarket) return retPrice;

            // For the futures class the price goes to the security's price limit: MaxPrice to buy,
            // MinPrice to sell.
            if (sec.ClassCode == ConfigTermins.ClasscodeSpbfut)
            {
                if (oper == ConfigTermins.Buy)
                {
                    retPrice = sec.MaxPrice;
                }
                else
                {
                    retPrice = sec.MinPrice;
                }

                return retPrice;
            }

            // For the options class a market order gets price 0.
            if (sec.ClassCode == ConfigTermins.ClassCodeSpbopt) return retPrice;

            // Other classes offset from the last price by 20 steps; LastPrice 250 with MinStep
            // 0.01 gives 250.20 to buy and 249.80 to sell.
            var priceventurn = 20; /*Отступ от последней цены в шагах цены*/
            if (oper == ConfigTermins.Buy)
            {
                retPrice = sec.LastPrice + sec.MinStep * priceventurn;
                return retPrice;
            }

            retPrice = sec.LastPrice - sec.MinStep * priceventurn; //Sell

            return retPrice;
        }

        private void BtnChangeUp_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when an order row is selected.
            if (DtgdOrders.SelectedItem is OrderChange != true) return;

            // Stops the same order being queued twice for an upward move. Orders already marked
            // "UpDowned" are not queued again either.
            if (((OrderChange)DtgdOrders.SelectedItem).Order.Comment == "Waited") return;
            if (((OrderChange)DtgdOrders.SelectedItem).Order.Comment == "UpDowned") return;

            ((OrderChange)DtgdOrders.SelectedItem).Order.Comment = "Waited";

            // The queued wrapper shares the same IOrders object, so ChangeOrder sees its status
            // and its "Waited" comment as they change.
            _listOrdersChange.Add(new OrderChange { Order = ((OrderChange)DtgdOrders.SelectedItem).Order });

            // The cancel is sent first; ChangeOrder sends the new order at the higher price only
            // once this order reports Cancel.
            GetParamOfTranscationModelForKillOrder(((OrderChange)DtgdOrders.SelectedItem).Order);

            // The order is rarely cancelled yet at this point, so in most cases the timer
            // re-places it on a later tick.
            ChangeOrder();
        }


        #region Удаление заявок

        /// <summary>
        /// формировка параметров удаления заявки
        /// </summary>
        public void GetParamOfTranscationModelForKillOrder(IOrders order)
        {
            ParamOfTransactionModel param;

            param = new ParamOfTransactionModel();

            param.Account = order.Account;

            param.ClientCode = order.ClientCode;

            // Id 500 marks cancellation requests; the order is identified by both its number and
            // its id.
            param.TrandId = 500;

            param.OrderNumberForKill = order.Number;
            param.OrderIdForKill = order.Id;

            param.Symbol = order.Symbol;

            param.ClassCode = order.ClassCode;

            param.TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder;


            try
            {
                if (param == null) return;

                // Sent the same way as SendTransaction(param): only to a connected terminal, with
                // errors turned into messages.
                var f = _allTerminal.GetTerminal(null, param.Account, param.ClientCode);
                if (f.IsConnect)
                { 
                    _allTerminal.Raise_OnSomething("Данные отправлены: " + param.Symbol + " код " + param.ClassCode);

                    f.TransactionOrder(param, null);//null
                }
            }
            catch (Exception ex)
            {
                _allTerminal.Raise_OnSomething("Ошибка транзакции" + ex.Message);
            }
        }

        #endregion

        #region Добавить заявку из транзакции Изменения

        private void BtnChangeDown_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdOrders.SelectedItem is OrderChange != true) return;

            // Comment doubles as the direction flag: ChangeOrder treats "Waited" as up and
            // anything else as down. An order already queued in either direction is not queued
            // again.
            if (((OrderChange)DtgdOrders.SelectedItem).Order.Comment == "UpDowned") return;
            if (((OrderChange)DtgdOrders.SelectedItem).Order.Comment == "Waited") return;

            ((OrderChange)DtgdOrders.SelectedItem).Order.Comment = "UpDowned";

            _listOrdersChange.Add(new OrderChange { Order = ((OrderChange)DtgdOrders.SelectedItem).Order });

            // Queues and cancels the order as the upward button does; the "UpDowned" comment later
            // selects the lower price.
            GetParamOfTranscationModelForKillOrder(((OrderChange)DtgdOrders.SelectedItem).Order);

            ChangeOrder();
        }
        #endregion

        /// <summary>
        /// Задаёт величину изменения цены выставленной заявки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxbxChange_LostFocus(object sender, RoutedEventArgs e)
        {
            var a = sender as TextBox;

            if (a == null) return;

            // The step is read only when the box loses focus, so ChangeOrder uses the last value
            // committed that way.
            _change = ConfigTermins.ConvertToDoubleMy(a.Text);
        }

        #region ЗапускИзменения

        private void ChangeOrder()
        {
            /*Вызывается по таймеру. Для снятых заявок из _listOrdersChange выставляется новая заявка с изменённой ценой*/

            for (var i = 0; i < _listOrdersChange.Count; i++)
            {
                // Entries whose order has not yet reported Cancel stay queued for later ticks.
                if (_listOrdersChange[i].Order.Status != CfgBelbeNor.Cancel) continue;

                // The comment set by the buttons picks the direction: "Waited" moves the price up
                // by _change, anything else moves it down.
                if (_listOrdersChange[i].Order.Comment == "Waited")
                {
                    SendTransaction(GetParamOfTranscationModelOrder(_listOrdersChange[i].Order, changeUp: true));
                }
                else
                {
                    SendTransaction(GetParamOfTranscationModelOrder(_listOrdersChange[i].Order, changeUp: false));
                }

                // Passes the symbol to the next UpdateStatusOrders so the replacement order is
                // marked IsRun when it appears.
                _lastSymbolUpdate = _listOrdersChange[i].Order.Symbol; //передали на обновл. таблицы
                _listOrdersChange.RemoveAt(i);
            }
        }
        #endregion
        /// <summary>
        /// Вспомогательный класс
        /// </summary>
        private class OrderChange
        {
            /// <summary>
            /// Wraps the terminal's own order object, so status and comment changes are visible
            /// through it.
            /// </summary>
            public IOrders Order { get; set; }
            /// <summary>
            /// Set once when the row is added: true for orders with Id "0" or with the symbol just
            /// re-placed.
            /// </summary>
            public bool IsRun { get; set; }
        }
    }
}
