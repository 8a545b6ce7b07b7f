/*
 * Drives a trading terminal for one crypto exchange by polling it through the _data helper on two
 * dispatcher timers. The public timer starts a background worker that pulls order books for every
 * known instrument; before its first pull it runs SetTicker, which may raise the CancelOrder flag.
 * The private timer starts a second worker that refreshes orders, sends queued cancellations,
 * republishes each order's current state and forwards new deals. Orders and deals added through
 * AddOrder/AddDeal raise the terminal events and keep per-instrument sums of open order amounts in
 * ActiveOrders. Settings from the application config are read in the constructor, and Connect must
 * succeed before the public tick's IsLoaded gate lets pulls run.
 */
using Adapter.Config;
using Adapter.CryptoMarket.DataCryptoMarket;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Adapter.Protocol.Okex;
using DralaTec;
using DralaTec.Enum;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Enums;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using static System.Double;

namespace Adapter.CryptoMarket.CryptoOkex
{
    public class OkexClass : AbstractTerminal, IProxyTest
    {
        /// <summary>
        /// Helper built with this terminal; it performs every exchange request and holds the
        /// accounts, deal list, current SecId and server time read below.
        /// </summary>
        private DataOkex _data = null;
        public string NameExchange;
        /// <summary>
        /// Runs Work on a thread-pool thread; it is started only from _dsTimer_Tick, and only when
        /// it is idle.
        /// </summary>
        private System.ComponentModel.BackgroundWorker woker;
        /// <summary>
        /// Runs WorkPrivate on a thread-pool thread, started from _dsTimerPrivate_Tick when idle.
        /// </summary>
        private System.ComponentModel.BackgroundWorker wokerPrivate;

        private System.Windows.Threading.DispatcherTimer _dsTimer;
        private System.Windows.Threading.DispatcherTimer _dsTimerPrivate;

        /// <summary>
        /// Becomes true once WorkPrivate has reported a lost connection; CheckUpdate then returns
        /// false, so the error is raised only once.
        /// </summary>
        private bool _isConnectorPrivate;

        /// <summary>
        /// Time the public worker was last started; WorkPrivate forwards deals newer than this, and
        /// SetTransactionsPerSecond measures the 150 ms gap from it.
        /// </summary>
        private DateTime _lastDateUpdate;
        /// <summary>
        /// Instrument count at the last order book start; SetTransactionsPerSecond compares it with
        /// LevelOpen - 4.
        /// </summary>
        private int _lastCount;
        /// <summary>
        /// The three depths come from config and stay 0 when a key is missing or unparsable,
        /// because TryParse writes 0 on failure.
        /// </summary>
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;

        private bool _useProxy = false;

        /// <summary>
        /// Makes SetTicker run only on the first public tick that finds the worker idle.
        /// </summary>
        private bool _firstInit = true;

        private DateTime _lastTestReqest = DateTime.Now;

        /// <summary>
        /// Result of the last order book pull, written on the public worker thread and read by
        /// CheckUpdate on the private one.
        /// </summary>
        private bool update;

        /// <summary>
        /// Guarded by lock; WorkPrivate sends cancels for matching entries but only resets the
        /// CancelOrder flag, so entries remain in the list.
        /// </summary>
        internal List<TableClass.Orders> CancelOrders = new List<TableClass.Orders>();
        internal bool CancelOrder = false;
        /// <summary>
        /// When true, WorkPrivate logs every queued cancel, looks orders up by user number instead
        /// of market number and does not skip empty replies.
        /// </summary>
        private bool CheckCancelOrder = false;
        /// <summary>
        /// When true, SetTicker requests securities again; SetTicker always resets it to false.
        /// </summary>
        private bool IsUpdateReferalBalance = false;
        /// <summary>
        /// Both flags follow only the state of the most recent order passed to AddOrder.
        /// </summary>
        private bool _existActiveOrders = false;
        private bool _newActiveOrder = false;

        public bool SendMes;
        public string Error;
        private DateTime _lastTimeUpdateSecurity;
        public double _difTime;


        public OkexClass()
        {
            _lastDateUpdate = DateTime.Now;

            _data = new DataOkex(this);
            NameExchange = "OKEX";

            try
            {
                // If creation throws, the error is logged and ProxyInfoExchange stays null, which
                // makes Connect fail later.
                ProxyInfoExchange = new CryptoProxyExhange();
            }
            catch (Exception e)
            {
                SendLogMessage(LogMessageType.Error, $"proxy creación error {e.StackTrace}");
            }
            

            // Both timers begin at 5000 ms; the public one shortens its own interval once
            // instruments are loaded.
            _dsTimer = new System.Windows.Threading.DispatcherTimer {Interval = TimeSpan.FromMilliseconds(5000)};
            _dsTimer.Tick += _dsTimer_Tick;
            _dsTimer.Start();
            woker = new System.ComponentModel.BackgroundWorker();
            woker.DoWork += Work;

            _dsTimerPrivate = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(5000) };
            _dsTimerPrivate.Tick += _dsTimerPrivate_Tick;
            _dsTimerPrivate.Start();
            wokerPrivate = new System.ComponentModel.BackgroundWorker();
            wokerPrivate.DoWork += WorkPrivate;

            Error = "";

            // Credentials, CheckResponce and the depths are read before the first security read
            // and before any worker can use _glassDeep.
            LoadSettings();

            GetAllSecurity();
        }

        /// <summary>
        /// Recreates only what is null, so calling it again never attaches a second handler to an
        /// existing worker or timer.
        /// </summary>
        public override void ExecuteUserConnector(string path)
        {
            if (woker == null)
            {
                woker = new System.ComponentModel.BackgroundWorker();
                woker.DoWork += Work;
            }

            if (_dsTimer == null)
            {
                _dsTimer = new System.Windows.Threading.DispatcherTimer();
                _dsTimer.Tick += _dsTimer_Tick;
                _dsTimer.Interval = TimeSpan.FromMilliseconds(5000);
                _dsTimer.Start();
            }

            if (_dsTimerPrivate == null)
            {
                _dsTimerPrivate = new System.Windows.Threading.DispatcherTimer();
                _dsTimerPrivate.Tick += _dsTimerPrivate_Tick;
                _dsTimerPrivate.Interval = TimeSpan.FromMilliseconds(5000);
                _dsTimerPrivate.Start();
            }

            if (wokerPrivate == null)
            {
                wokerPrivate = new System.ComponentModel.BackgroundWorker();
                wokerPrivate.DoWork += WorkPrivate;
            }
        }

        #region Требуемые функции в Wrapper

        /// <summary>
        /// Runs once, on the timer's dispatcher thread, before the first public worker start.
        /// </summary>
        private void SetTicker()
        {
            CheckReferalBalance();
            
            if (GetOrderBook("BTCT") == null)
            {
                GetOrderBook(GetSecurityTestProxy());
            }

            if (IsUpdateReferalBalance)
            {
                _data.GetSecurities(GetOrderBookTestProxy());
            }

            GetOrdersPrivate(_data.SecId);
            
            IsUpdateReferalBalance = false;

            // With no orders known, the dispatcher thread sleeps 1 s and CancelOrder is left as it
            // was.
            if (AllOrders.ordersTable.Count == 0)
            {
                Thread.Sleep(1000);
                return;
            }

            var tmpActiveOrder = GetActiveOrders();

            // Any order returned by GetActiveOrders, or WaitUpdateOrdersStatus being false, sets
            // the flag even when the first condition is false.
            if ((_existActiveOrders && _newActiveOrder && !CancelOrder) || !WaitUpdateOrdersStatus || tmpActiveOrder.Count > 0)
                CancelOrder = true;
        }

        /// <summary>
        /// Returns true at once when already connected; each failure goes through ConnectError,
        /// which logs and then disconnects.
        /// </summary>
        public override bool Connect()
        {
            if (IsConnected)
            {
                return true;
            }

            Error = "";
            
            if (ProxyInfoExchange == null)
            {
                this.ConnectError(new Exception($"out of NullReferenceException proxy_url_btc"));
                return false;
            }
            // The proxy reachability check runs only when CheckResponce was enabled in config.
            if (CheckResponce)
            {
                if (!ToolFromBroker.ProxyBTC.ProxyWorking("https://webapi.btc-alpha.com"))
                {
                    this.ConnectError(new Exception("Out of Proxy"));
                    return false;
                }
            }

            _useProxy = ProxyInfoExchange.ProxySet;

            SendLogMessage(LogMessageType.System, "Connected to Exchange");

            _lastTestReqest = DateTime.Now;

            var securityForSubscribe = GetAllSecurity();

            // Locks are taken in the order _data.PrimarySecurityes then AllSecurity; any other
            // code holding both must use the same order to avoid deadlock.
            lock (_data.PrimarySecurityes)
            {
                lock (AllSecurity)
                {
                    var listSecurityPrimary = SearchSecurityPrimary();

                    if (listSecurityPrimary != null)
                    {
                        foreach (var primarySecurity in listSecurityPrimary)
                            SetSecurityPrimaryInList(primarySecurity);
                    }
                }
            }

            SendLogMessage(LogMessageType.System, "Exchange connected");

            return true;
        }

        /// <summary>
        /// Does nothing until IsLoaded; afterwards it needs at least one instrument and a non-null
        /// PrimarySecurityes.
        /// </summary>
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            if (IsLoaded)
            {
                var allSec = GetAllSecurity();
                if (allSec.Count == 0 || _data.PrimarySecurityes == null) return;
                // Set on every tick: 31 instruments give 800 ms and 30 give 600 ms.
                _dsTimer.Interval = allSec.Count > 30 ? TimeSpan.FromMilliseconds(800) : TimeSpan.FromMilliseconds(600);
                // The worker is started on every tick where the previous run has finished, so
                // order book pulls never overlap.
                if (woker.IsBusy == false)
                {
                    if (_firstInit)
                    {
                        _firstInit = false;
                        SetTicker();
                    }
                    woker.RunWorkerAsync();
                    // The instrument count is stored after starting the worker.
                    _lastCount = allSec.Count;

                    _lastDateUpdate = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// The null check covers a worker not yet built by ExecuteUserConnector.
        /// </summary>
        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
            if (wokerPrivate == null || wokerPrivate.IsBusy) return;
            wokerPrivate.RunWorkerAsync();
        }

        /// <summary>
        /// With instruments it pulls books at _glassDeep depth; with none it falls back to the test
        /// request and counts any non-null reply as success. On an exception the error is logged
        /// and update keeps its previous value.
        /// </summary>
        private void Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                var allSec = GetAllSecurity();

                if (allSec.Count != 0)
                {
                    update = _data.GetOrderBook(allSec, _glassDeep);
                }
                else
                {
                    update = _data.GetOrderBook(true) != null;
                }
            }
            catch (Exception exception)
            {
                SendNewLogMessage($"exception into Work {exception.Message}  {exception.StackTrace}  {exception.TargetSite}", LogMessageType.Error);
            }
        }

        private void WorkPrivate(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            WorkPrivate();
        }

        /// <summary>
        /// For each referral account it copies the money position of the _data account in the same
        /// currency, or 0 if none exists, then sums the referral balances and counts accounts at
        /// level 4. For example, three accounts with one at level 4 report a count of 1. Exceptions
        /// are only logged.
        /// </summary>
        private void CheckReferalBalance()
        {
            try
            {
                if (IsReferalSubscribe)
                {
                    var ReferalAccounts = Accounts.Where(a => a.Broker == "OkexRef");
                    if (ReferalAccounts != null)
                    {
                        var amountReferal = 0.0;
                        var countReferal = 0;
                        foreach (var acc in ReferalAccounts)
                        {
                            acc.MoneyPosition = _data.Accounts.Exists(a => a.CurrentCurrency == acc.Currency)
                                ? _data.Accounts.First(a => a.CurrentCurrency == acc.Currency).MoneyPosition
                                : 0;
                            amountReferal += acc.GetBalanceInReferal();
                            acc.SetReferalBalance();
                            countReferal += acc.LevelReferal == 4 ? 1 : 0;
                        }
                        RaisePortfolio(ReferalAccounts);
                        ReferalAccountsBalance(amountReferal, countReferal);
                    }
                }
            }
            catch (Exception ex)
            {
                this.SendLogMessage(LogMessageType.Error, $"exception Окекс Get Referal {ex.Message}");
            }
        }

        /// <summary>
        /// Keys ActiveOrders by NameClass_NameFull. An Active or Partial order adds its Summ to the
        /// running total, for example 100 + 50 gives 150. A Done order recomputes the total from
        /// all orders for its NameCode that are still active or partial, or 0 if there are none.
        /// Null and cancelled orders are ignored.
        /// </summary>
        private void AddOrderBalance(IOrders order)
        {
            if (order != null && order.State != OrderState.Cansel)
            {
                lock (ActiveOrders)
                {
                    if (order.State == OrderState.Active || order.State == OrderState.Patrial)
                    {
                        ActiveOrders[order.Security.NameClass + "_" + order.Security.NameFull] = ActiveOrders.TryGetValue(order.Security.NameClass + "_" + order.Security.NameFull, out var listOrder)
                            ? listOrder + order.Summ
                            : order.Summ;
                    }
                    else
                    {
                        if (order.State == OrderState.Done)
                        {
                            var orderList = GetListOrdersFromAll(order.Security.NameCode);
                            ActiveOrders[order.Security.NameClass + "_" + order.Security.NameFull] = orderList.Count == 0 ? 0 : new Orders(orderList.ToList().Where(a => a.State == OrderState.Active || a.State == OrderState.Patrial)).Summ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the last pull succeeded, no lost-connection error has been raised yet,
        /// and _data reports that it is not connected.
        /// </summary>
        private bool CheckUpdate()
        {
            if (update && !_isConnectorPrivate && !_data.IsConnectOk())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on the private worker thread, roughly every 5 s, and ends with a 100 ms sleep.
        /// </summary>
        private void WorkPrivate()
        {
            GetAllSecurity();
            GetOrdersPrivate(_data.SecId);

            if (CancelOrder)
                try
                {
                    lock (CancelOrders)
                    {
                        // A cancel is sent only for an entry on the current SecId whose NumberUser
                        // appears once in the list, and only when Volume is non-zero and exchange
                        // limits are off. If a cancel throws, the flag below is not cleared and
                        // the next run tries again.
                        if (Volume != 0 && !ExchangeIsLimits)
                            CancelOrders.ForEach(a => { if (a.Security.NameCode == _data.SecId && CancelOrders.Count(b => b.NumberUser == a.NumberUser) == 1) _data.CancelOrder(a.NumberMarket, a.Security.Board, a.Account); });

                        CancelOrder = false;
                    }
                }
                catch (Exception e)
                {
                    SendLogMessage(LogMessageType.Error, $"WorkPrivate::CancelOrder\n{e.Message}");
                }

            // Raised once, because _isConnectorPrivate then makes CheckUpdate false.
            if (CheckUpdate() && !IsConnected)
            {
                _isConnectorPrivate = true;
                ConnectError(new Exception("Нет соединения между приложением и биржей! Перезапустите приложение."));
                return;
            }

            if (CheckCancelOrder)
            {
                lock (CancelOrders)
                {
                    CancelOrders.ForEach(a =>
                    {
                        SendLogMessage(LogMessageType.System, $"Для ордера №{a.NumberUser} отправлен запрос на отмену. Код инструмента {a.Security.NameCode}");
                    });
                }
            }

            // Takes a snapshot so the table can change while the loop runs.
            var tempListAll = AllOrders.ordersTable.ToList();
            foreach (var order in tempListAll)
            {
                var tmpOrder = _data.GetOrder(order.Security.NameCode, CheckCancelOrder ? order.NumberUser.ToString() : order.NumberMarket);
                // Replies with no user number or state None are skipped, unless cancel checking is
                // on.
                if ((tmpOrder.NumberUser == 0 || tmpOrder.State == OrderState.None) && !CheckCancelOrder) continue;

                AddOrderBalance(tmpOrder);

                // After this assignment, the check below can hold only when the local row itself
                // has user number 0.
                tmpOrder.NumberUser = order.NumberUser;
                tmpOrder.ServerTime = _data.ServerTime;

                if (tmpOrder.NumberUser == 0 && tmpOrder.State == OrderState.Cansel)
                {
                    tmpOrder.NumberUser = order.NumberUser;
                    tmpOrder.NumberMarket = order.NumberMarket;
                    tmpOrder.Description = order.Description;
                    BrokerName = order.Comment;
                }
                tmpOrder.Comment = order.Comment;
                NewOrderIncome?.Invoke(order.Security.NameCode, tmpOrder);
            }
            var tmpDeals = _data.GetDeal(_data.SecId);

            if (tmpDeals.Count > 0)
            {
                lock (_data.ListDeals)
                {
                    // Deals are walked in server-time order so listeners receive them
                    // chronologically; the ListDeals lock is held through the retry sleep.
                    var listTemp = _data.ListDeals.OrderBy(a => a.ServerTime).ToList();
                    foreach (var deal in listTemp)
                    {
                        // A single fetched deal forwards every listed deal, whatever its time.
                        if (deal.ServerTime > _lastDateUpdate || tmpDeals.Count == 1)
                        {
                            var tmpOrder = AllOrders.ordersTable.FirstOrDefault(a => a.NumberMarket == deal.OrderNumberMarket);
                            if (tmpOrder == null)
                            {
                                // One retry after 500 ms; if the order is still missing, the deal
                                // goes out with NumberUser 0.
                                Thread.Sleep(500);
                                tmpOrder = AllOrders.ordersTable.FirstOrDefault(a => a.NumberMarket == deal.OrderNumberMarket);
                            };
                            deal.NumberUser = tmpOrder != null ? tmpOrder.NumberUser : 0;
                            RaiseNewDeals(deal);
                        }
                    }
                }
            }

            Thread.Sleep(100);
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return _data.Withdraw(withdrawModel);
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            _data.GetWallet(withdrawModel);
        }

        private string ChangeChar(string symbol)
        {
            switch (symbol)
            {
                case "FTT":
                    return "FTT";
                default:
                    return symbol;
            }
        }

        /// <summary>
        /// Used by Connect and WorkPrivate; it logs the message and then disconnects.
        /// </summary>
        private void ConnectError(Exception ex)
        {
            SendNewLogMessage(ex.Message, LogMessageType.Error);
            Disconnect();
        }

        /// <summary>
        /// A failure setting the state is logged, and the clearing still runs, so a reconnect
        /// starts with no securities, orders or active sums.
        /// </summary>
        public override void Disconnect()
        {
            try
            {
                ConnectionState = ConnectionStatus.Disconnect;
            }
            catch (Exception e)
            {
                SendLogMessage(LogMessageType.Error, $"Disconnect={e.Message}");
            }

            IsLightConnect = false;
            // _securities is the same list GetAllSecurity returns, so callers holding it see it
            // emptied.
            _securities.Clear();
            _data.Clear();
            AllOrders.ordersTable.Clear();
            ActiveOrders.Clear();
        }

        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            BrokerName = this.ServerType.ToString();
            return true;
        }

        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            return true;
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            return true;
        }

        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            return true;
        }

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {
            return true;
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return true;
        }

        /// <summary>
        /// AddItemToTable returning -1 rejects the order; 1 marks a new row and raises
        /// NewOrderIncome. Any other accepted result updates the balance and flags without the
        /// event.
        /// </summary>
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            var result = AddItemToTable(orderTable, orderItem);

            if (result == -1) return false;

            if (result == 1)
            {
                NewOrderIncome?.Invoke(orderItem.Security.NameCode, orderItem);
            }

            AddOrderBalance(orderItem);

            if (orderItem.State == OrderState.Patrial || orderItem.State == OrderState.Active)
                _existActiveOrders = _newActiveOrder = true;
            else _existActiveOrders = _newActiveOrder = false;

            RaisePortfolio(_data?.Accounts);

            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // Same -1 rejection rule as AddOrder; every accepted deal is raised.
            if (AddItemToTable(dealTable, dealItem) == -1) return false;

            RaiseNewDeals(dealItem);

            return true;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }

        /// <summary>
        /// Returns the order id produced by _data.SendOrder, after logging it with the trade number
        /// and level.
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            var order = trade.Order;
            var number = _data.SendOrder(order);
            SendLogMessage(LogMessageType.Trade, $"Transaction:: orderId::{number} trades::{trade.NumberTrades} trades_Level::{paramOfTransaction.LevelOpen} ");

            return number;
        }

        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            // Server time is used only when it falls within [MinDate, MaxDate); otherwise local
            // time is used, and either value is shifted 100 ms ahead.
            var now = DateTime.Now;
            var server = GetServerTime();
            var dateServer = server >= MinDate && server < MaxDate ? server : now;
            dateServer = dateServer.AddMilliseconds(100);
            // Returns early when more than 150 ms have passed since the last public pull, or
            // LevelOpen - 4 is below _lastCount, and the trade is young enough. A suffix "s"
            // allows 4000 ms; otherwise the value is read as milliseconds minus 1, so "500" allows
            // under 499 ms.
            if (((now - _lastDateUpdate).TotalMilliseconds > 150
                 || paramOfTransaction.LevelOpen - 4 < _lastCount) && ((dateServer - trade.Time).TotalMilliseconds < (trade.PortfolioParams.ElseTimeMassTrades.EndsWith("s") ? 4000 : Convert.ToDouble(trade.PortfolioParams.ElseTimeMassTrades) - 1) || (trade.PortfolioParams.ElseTimeMassTrades.EndsWith("m") && (dateServer - trade.Time).TotalMinutes < 1)))
                return true;
            // The first counted call starts the TransactionCounter thread; from the 46th call on,
            // each call blocks for 1 s. Every path returns true.
            NumberOfTransactions++;
            if (NumberOfTransactions == 1)
            {
                var thread = new Thread(TransactionCounter);
                thread.Start();
            }
            else
            {
                if (NumberOfTransactions > 45)
                {
                    Thread.Sleep(1000);
                }
            }

            return true;
        }

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            //Заглушка
        }

        public override DateTime GetServerTime()
        {
            return _data.ServerTime;
        }

        public override void SaveSettings()
        {

        }

        /// <summary>
        /// Convert.ToBoolean turns a missing value into false, but an unparsable one throws. The
        /// catch then swallows it, so the depths after it stay 0.
        /// </summary>
        public override void LoadSettings()
        {
            try
            {
                ApiKey = ConfigurationManager.AppSettings["ApiKey"];
                ApiSecretKey = ConfigurationManager.AppSettings["ApiSecretKey"];
                UserName = ConfigurationManager.AppSettings["Username"];
                CheckResponce = Convert.ToBoolean(ConfigurationManager.AppSettings["CheckResponce"]);
                int.TryParse(ConfigurationManager.AppSettings["HistoryDeep"], out _historyDeep);
                int.TryParse(ConfigurationManager.AppSettings["TickDeep"], out _tickDeep);
                int.TryParse(ConfigurationManager.AppSettings["GlassDeep"], out _glassDeep);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            //Заглушка
        }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
            return null;
        }

        /// <summary>
        /// Unsubscribes per-security handlers and clears events only while connected; errors are
        /// logged.
        /// </summary>
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            try
            {
                if (ConnectionState == ConnectionStatus.Connected)
                {
                    var secList = GetAllSecurity();
                    foreach (var sec in secList)
                    {
                        sec.NewTransactionAnswer -= newAnswerHandler;
                        RemoveNewIncomeSecurity(sec.Name, 0);
                    }

                    RemoveClearEvents();
                }
            }
            catch (Exception exception)
            {
                SendLogMessage(LogMessageType.Error, exception.Message);
            }
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
        }

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
            
        }

        public override void SetDealTradeList(BaseRobotModel brm)
        {
            
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            
        }

        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            
        }

        public override List<ISecurity> GetTableCurrentParam()
        {
            return null;
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
            return null;
        }

        public override List<IOrders> GetTableOrders()
        {
            return null;
        }

        public override List<IStop> GetTableStopOrders()
        {
            return null;
        }

        public override List<IDeals> GetTableDeals()
        {
            return null;
        }

        public override List<ISecurity> GetTableOptions()
        {
            return null;
        }

        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            return null;
        }

        public override List<IPositionShares> GetTablePositionShares()
        {
            return null;
        }

        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            return null;
        }

        public override List<IPositionFutures> GetTablePositionFutures()
        {
            return null;
        }

        public override List<IOrders> GetOrders()
        {
            return null;
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            return null;
        }

        public override IList<IStop> GetStops()
        {
            return null;
        }

        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return null;
        }

        /// <summary>
        /// Returns the live shared list rather than a copy, and reapplies fixed price limits to one
        /// instrument on every call.
        /// </summary>
        public List<ISecurity> GetAllSecurity()
        {
            for (var i = 0; i < _securities.Count; i++)
            {
                if (_securities[i].NameFull == "IOTABTC")
                {
                    _securities[i].MaxPrice = 0.00005950;
                    _securities[i].MinStepPrice = 0.00000001;
                    _securities[i].QuoteBasis = QuoteCurrency.PerUnit;
                }
            }

            return _securities;
        }

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return null;
        }

        /// <summary>
        /// The three test calls pass true to the matching _data request and return its raw string.
        /// </summary>
        public string GetOrderBookTestProxy()
        {
            return _data.GetOrderBook(true);
        }

        public string GetSecurityTestProxy()
        {
            return _data.GetSecurity(true);
        }

        public string GetTickTestProxy()
        {
            return _data.GetTick(true);
        }

        public CryptoProxyExhange ProxyInfoExchange { get; set; }

        /// <summary>
        /// Empties the symbol list before the base class fills it again.
        /// </summary>
        public override void GetSymbolsSupplyData()
        {
            AvailableSymbols.Clear();
            base.GetSymbolsSupplyData();
        }

        /// <summary>
        /// Rebuilds the same list instance with the 12 supported frames on each call and returns
        /// it.
        /// </summary>
        public override List<string> GetTimeFramesSupplyData()
        {
            AvailableTimeFrames.Clear();

            AvailableTimeFrames.Add("1m");
            AvailableTimeFrames.Add("5m");
            AvailableTimeFrames.Add("15m");
            AvailableTimeFrames.Add("30m");
            AvailableTimeFrames.Add("1h");
            AvailableTimeFrames.Add("2h");
            AvailableTimeFrames.Add("4h");
            AvailableTimeFrames.Add("6h");
            AvailableTimeFrames.Add("12h");
            AvailableTimeFrames.Add("1d");
            AvailableTimeFrames.Add("1w");
            AvailableTimeFrames.Add("1M");

            return AvailableTimeFrames;
        }

        /// <summary>
        /// The request depth is the configured _historyDeep; candles are built for the requested
        /// range. On a null reply the calling thread waits 2 s and null is returned.
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            var candles = _data.GetCandle(symbol.Symbol, _historyDeep, dateEnd, timeFrame);

            if (candles != null)
            {
                return CandleFactory.CreateNewCandles(timeFrame, candles, dateStart, dateEnd);
            }
            else
            {
                Thread.Sleep(2000);
                return null;
            }
        }
        #endregion
    }
}
