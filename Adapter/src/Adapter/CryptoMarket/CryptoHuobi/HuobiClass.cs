/*
 * Connects a trading terminal to one exchange account and keeps its orders, stops, deals, trades,
 * securities, money and positions in inherited concurrent bags that callers read as list
 * snapshots. The constructor creates the bags, two rate gates and two background workers. One
 * worker fills the securities and portfolio views once, and the other loops every ten seconds to
 * set test-mode order statuses from account balances. ExecuteUserConnector loads keys and flags
 * from a JSON settings file. ConnectError counts failed attempts against a budget of 15 and asks
 * the user connector to reinitialise. Several members are empty or return fixed values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Adapter.Model;
using Adapter.Models;
using Adapter.Terminal;
using Adapter.Model.CryptoProxy;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.Settings;
using BelbeNor.Table;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using Wrapper;
using Adapter.CryptoMarket.CryptoHuobi.Util;
using Adapter.CryptoMarket.CryptoHuobi.Util.Data;
using Adapter.Config;

namespace Adapter.CryptoMarket.CryptoHuobi
{
    /// <summary>
    /// Implements the abstract terminal and the proxy-test contract; state is shared between the
    /// constructor, the two workers, the timer handlers and the inherited tables.
    /// </summary>
    public class HuobiClass : AbstractTerminal, IProxyTest
    {
        /// <summary>
        /// Source of exchange info, tickers, balances and proxy test responses; SetTicker replaces
        /// its Tickers list and CheckReferalBalance reads Tickers and Balances.
        /// </summary>
        private DataHuobi _data;
        /// <summary>
        /// Taken from the "Exchange" setting; stays null when that setting is absent.
        /// </summary>
        public string NameExchange;
        /// <summary>
        /// Runs Work, which fills the securities and portfolio views once per run.
        /// </summary>
        private BackgroundWorker woker;
        /// <summary>
        /// Runs WorkPrivate, whose loop ends only when CancelAsync sets CancellationPending.
        /// </summary>
        private BackgroundWorker wokerPrivate;
        /// <summary>
        /// Its tick handler starts the private timer until _isConnectorPrivate becomes true, then
        /// stops it instead.
        /// </summary>
        private DispatcherTimer _dsTimer;
        private DispatcherTimer _dsTimerPrivate;
        /// <summary>
        /// Set to true by the private timer's first tick; from then on each _dsTimer tick stops the
        /// private timer.
        /// </summary>
        private bool _isConnectorPrivate = false;
        private DateTime _lastDateUpdate;
        private int _lastCount = 0;
        private string _instr;
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        /// <summary>
        /// Read from the "PROXY" setting.
        /// </summary>
        private bool _useProxy = false;
        private bool _firstInit;
        private DateTime _lastTestReqest;
        private bool update;
        private bool IsUpdateReferalBalance;
        private bool _existActiveOrders = false;
        private bool _newActiveOrder = true;
        private DateTime _lastTestReqestOrder;
        public bool SendMes;
        public string Error;
        private DateTime _lastTimeUpdateSecurity;
        public double _difTime;

        public HuobiClass()
        {
            // Both gates get the same arguments, 300 and a ten-second span, one for all requests
            // and one for private requests.
            RateGateAllRequest = new RateGate(300, TimeSpan.FromSeconds(10));
            RateGatePrivate = new RateGate(300, TimeSpan.FromSeconds(10));

            _data = new DataHuobi();
            StatusConnect = Status.Disconnect;
            StatusData = Status.Disconnect;

            // Concurrent bags let worker threads add while other threads read; readers below take
            // ToList or ToArray snapshots rather than holding the bags.
            TableOrders = new ConcurrentBag<IOrders>();
            TableStopOrders = new ConcurrentBag<IStop>();
            TableTrades = new ConcurrentBag<ITrades>();
            TableDeals = new ConcurrentBag<IDeals>();
            TablePortfolio = new ConcurrentBag<ISecurity>();
            TableListOptions = new ConcurrentBag<ISecurity>();
            TableTick = new ConcurrentBag<ITick>();
            TableMoneyPosition = new ConcurrentBag<IMoneyShares>();
            TablePositions = new ConcurrentBag<IPositionShares>();
            TableMoneyFuture = new ConcurrentBag<IMoneyFutures>();
            TablePositionsFuture = new ConcurrentBag<IPositionFutures>();

            woker = new BackgroundWorker();
            wokerPrivate = new BackgroundWorker();
            // BackgroundWorker.CancelAsync throws InvalidOperationException unless cancellation
            // support is enabled, so both workers need this before Disconnect or ConnectError can
            // cancel them.
            woker.WorkerSupportsCancellation = true;
            wokerPrivate.WorkerSupportsCancellation = true;
            wokerPrivate.DoWork += WorkPrivate;
            woker.DoWork += Work;
            _lastDateUpdate = DateTime.Now;
            // ConnectError subtracts NumberOfAttempts from this budget to get the remaining
            // reconnect count.
            CountReconnectToServer = 15;
            _instr = String.Empty;

            _historyDeep = 3;
            _tickDeep =5;
            _glassDeep = 5;

            _firstInit = true;

            // Runs last, after every table and worker exists.
            LoadSettings();
        }

        /// <summary>
        /// Reads a list of name/value settings from the JSON file at path and picks entries by
        /// exact name. A missing entry leaves the matching field or property unchanged, or null for
        /// the keys. The "PROXY" and "Test mode" values are unboxed with a cast, so they must hold
        /// booleans or the cast throws InvalidCastException.
        /// </summary>
        public override void ExecuteUserConnector(string path)
        {
            _userClass = new BelbeNor.UserConnector.UserClass();
            var setting = _userClass.LoadSettingUserConnectorFromJson(path);

            NameTerminalConnect = BelbeNor.Terminals.TypeNameTerminal.Huobi;

            var competitior = setting.FirstOrDefault(settingUserCon => settingUserCon.Name == "Exchange")?.Value;
            if (competitior != null) NameExchange = competitior.ToString();

            this.ApiKey = setting.FirstOrDefault(settingUserCon => settingUserCon.Name == "ApiKey")?.Value.ToString();

            this.SecretKey = setting.FirstOrDefault(settingUserCon => settingUserCon.Name == "SecretKey")?.Value.ToString();

            var proxyFirst = setting.FirstOrDefault(settingUserCon => settingUserCon.Name == "PROXY");
            if (proxyFirst != null)
                _useProxy = (bool) proxyFirst.Value;

            var testModeFirst = setting.FirstOrDefault(settingUserCon => settingUserCon.Name == "Test mode");
            if (testModeFirst != null)
                this.TestMode = (bool) testModeFirst.Value;
            // ConnectError only reinitialises while the remaining count is above zero and the
            // current time is before LifeTime, which is twenty minutes after this call.
            _userClass.StatusReconnect.CountReconnectToServer = 15;
            _userClass.StatusReconnect.TimeReconnectToServer = DateTime.Now;
            _userClass.StatusReconnect.LifeTime = DateTime.Now + TimeSpan.FromMinutes(20);

        }

        /// <summary>
        /// Calls GetExchangeInfo with no delay until it returns anything other than the literal
        /// "error". It then splits the result into records on "###" and each record into fields on
        /// '$': field 0 is the name, 1 the step, 2 the id and 3 the active flag. For example,
        /// "abc$0.5$xy$true" gives Name "ABC", Step 0.5, Id "XY" and Active true. A record with
        /// fewer than four fields throws IndexOutOfRangeException.
        /// </summary>
        private void SetTicker()
        {
            var result = "error";
            while (result == "error")
            {
                result = _data.GetExchangeInfo();
            }
            // The list is replaced, not appended to, so a repeated call drops tickers that are no
            // longer reported.
            _data.Tickers = new List<Ticker>();
            foreach (var t in result.Split(new []{"###"}, StringSplitOptions.RemoveEmptyEntries))
            {
                _data.Tickers.Add(new Ticker()
                {
                    Id = t.Split('$')[2].ToUpper(),
                    Name = t.Split('$')[0].ToUpper(),
                    Step = double.Parse(t.Split('$')[1]),
                    Active = Convert.ToBoolean(t.Split('$')[3])
                });
            }
        }

        /// <summary>
        /// Reports success without contacting the server.
        /// </summary>
        public override bool Connect()
        {
             return true;
        }


        /// <summary>
        /// Keeps the private timer running until the private flag is set, then stops it on every
        /// later tick.
        /// </summary>
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            {
                if (_isConnectorPrivate)
                    _dsTimerPrivate.Stop();

                else
                {
                    _dsTimerPrivate.Start();
                }
            }
        }

        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
            // The timer stops on its first tick, so the flag is set once per start.
            _dsTimerPrivate.Stop();
            _isConnectorPrivate = true;
        }

        private void Work(object sender, DoWorkEventArgs e)
        {
            // This only sets e.Cancel; the two fill calls below run in either case, and the worker
            // finishes once both return.
            if (woker.CancellationPending)
                e.Cancel = true;

            FillUiSecurities();
            FillUiPortfolio();
        }

        private void WorkPrivate(object sender, DoWorkEventArgs e)
        {
            if (wokerPrivate.CancellationPending)
                e.Cancel = true;

            // Each pass checks balances and then sleeps ten seconds, so a cancel request can take
            // up to ten seconds to end the loop.
            while (!wokerPrivate.CancellationPending)
            {
                CheckReferalBalance();
                Thread.Sleep(10000);
            }
        }


        private void CheckReferalBalance()
        {
            // Works on an array snapshot, so orders added by AddOrderBalance during this pass are
            // not visited again until the next pass.
            var orders = TableOrders.ToArray();
            foreach (var order in orders)
            {
                // Only orders younger than ten minutes are considered, and only in test mode, with
                // status "new" and a security code containing "GLC".
                if (order != null && (DateTime.Now - order.Time).TotalMinutes < 10)
                {
                    if (TestMode)
                    {
                        if (order.Status == "new")
                        {
                            if (order.Security.Code.Contains("GLC"))
                            {
                                // The ticker is matched by Id against the upper-cased order code.
                                var sec = _data.Tickers.FirstOrDefault(t => t.Id == order.Security.Code.ToUpper());
                                if (sec != null)
                                {

                                    // The balance currency must equal the ticker Name in upper
                                    // case. A parsed free amount above 10 sets "working". A
                                    // missing balance or an amount of 10 or less sets "none"; for
                                    // example, Free "12" gives "working" and Free "10" gives
                                    // "none".
                                    var balance = _data.Balances.FirstOrDefault(b => b.Currency == sec.Name.ToUpper());
                                    if (balance != null && Convert.ToDouble(balance.Free.Replace('.', ',')) > 10)
                                    {
                                        order.Status = "working";
                                    }
                                    else
                                    {
                                        order.Status = "none";
                                    }
                                    // ConcurrentBag does not check for duplicates, so the same
                                    // order reference is stored again and also passed to
                                    // TableConstructor.AddOrders.
                                    AddOrderBalance(order);
                                }
                            }
                        }
                    }
                }
                else continue;
            }
        }

        private void AddOrderBalance(IOrders order)
        {
            // The bag itself is thread-safe; the lock serialises this add with any other code that
            // locks TableOrders.
            lock (TableOrders)
                TableOrders.Add(order);
            TableConstructor.AddOrders(order);
        }

        private bool CheckUpdate()
        {
            return true;
        }


        private void WorkPrivate()
        {
         
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // Reports success without sending a request.
            return true;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            var security = GetSecurity("BCH", "");
            // Clears the destination address on the model's security.
            withdrawModel.Security.DestinationAddress = string.Empty;
        }

        private string ChangeChar(string symbol)
        {
            return "";
        }

        /// <summary>
        /// Each failure before the limit increments NumberOfAttempts and sets the remaining count
        /// to CountReconnectToServer minus attempts. For example, the third failure leaves 15 − 3 =
        /// 12 and triggers ReinitTerminal if LifeTime has not passed. The fifteenth failure leaves
        /// 0, so nothing is reinitialised. The next call finds NumberOfAttempts equal to 15, resets
        /// it to 0, marks both statuses disconnected and returns.
        /// </summary>
        private void ConnectError(Exception ex)
        {
            if (NumberOfAttempts == 15)
            {
                NumberOfAttempts = 0;
                StatusConnect = Status.Disconnect;
                StatusData = Status.Disconnect;
                // CancelAsync is requested only when the inherited status reports not busy and no
                // cancellation status is recorded.
                if (woker != null && (WorkerStatus.IsBusy == false && CancellationWorkerStatus == null))
                    woker.CancelAsync();
                if (wokerPrivate != null && (WorkerStatusPrivate.IsBusy == false && CancellationWorkerStatusPrivate == null))
                    wokerPrivate.CancelAsync();
                return;
            }

            // Clears the inherited worker status references before the attempt is counted.
            WorkerStatus = null;
            CancellationWorkerStatus = null;
            CancellationWorkerStatusPrivate = null;
            WorkerStatusPrivate = null;
            NumberOfAttempts++;
            _userClass.StatusReconnect.CountReconnectToServer = CountReconnectToServer - NumberOfAttempts;
            _userClass.StatusReconnect.TimeReconnectToServer = DateTime.Now;
            if (_userClass.StatusReconnect.CountReconnectToServer > 0 && DateTime.Now < _userClass.StatusReconnect.LifeTime)
            {
                _userClass.ReinitTerminal(ex.Message);            
            }
            // Reset after every counted attempt, whether or not a reinit was requested.
            ServerTime = DateTime.MinValue;

        }

        public override void Disconnect()
        {
            // Marks both statuses disconnected before cancelling workers, under the same status
            // conditions as ConnectError, and clears SendMes.
            StatusConnect = Status.Disconnect;
            StatusData = Status.Disconnect;
            if (woker != null && (WorkerStatus.IsBusy == false && CancellationWorkerStatus == null))
                woker.CancelAsync();
            if (wokerPrivate != null && (WorkerStatusPrivate.IsBusy == false && CancellationWorkerStatusPrivate == null))
                wokerPrivate.CancelAsync();
            SendMes = false;
        }

        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            return true;
        }

        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Upsert keyed on Code plus ClassCode: a new key is appended, otherwise the first
            // matching slot is overwritten. Both paths return false.
            var contains = securityTable.Any(sec => sec.Code == secItem.Code && sec.ClassCode == secItem.ClassCode);
            if (!contains)
            {
                securityTable.Add(secItem);
            }
            else
            {
                for (var index = 0; index < securityTable.Count; index++)
                {
                    var security = securityTable[index];
                    if (security.Code != secItem.Code || security.ClassCode != secItem.ClassCode) continue;
                    securityTable[index] = secItem;
                    break;
                }
            }
            return false;

        }


        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            var contains = false;
            // ConcurrentBag has no indexed replace, so a match is handled by copying the bag to a
            // list, replacing the item there, emptying the bag with TryTake and re-adding the
            // list. The whole rebuild runs under one lock, so other code locking TablePortfolio
            // never sees the bag half empty. The order of items in a bag is not guaranteed
            // afterwards.
            lock (TablePortfolio)
                contains = TablePortfolio.Any(sec => sec.Code == secItem.Code && sec.ClassCode == secItem.ClassCode);

            if (!contains)
            {
                lock (TablePortfolio)
                    TablePortfolio.Add(secItem);
            }
            else
            {
                lock (TablePortfolio)
                {
                    var list = TablePortfolio.ToList();
                    for (var index = 0; index < list.Count; index++)
                    {
                        var security = list[index];
                        if (security.Code != secItem.Code || security.ClassCode != secItem.ClassCode) continue;
                        list[index] = secItem;
                        break;
                    }
                    ISecurity removed;
                    while (TablePortfolio.TryTake(out removed)) { }
                    foreach (var item in list)
                        TablePortfolio.Add(item);
                }
            }
            return false;
        }


        /// <summary>
        /// Presence and replacement both need Code and Account to match.
        /// </summary>
        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            // Only the first matching entry is overwritten.
            var contains = positionSharesTable.Any(sec => sec.Code == posItem.Code && sec.Account == posItem.Account);
            if (!contains)
            {
                positionSharesTable.Add(posItem);
            }
            else
            {
                for (var index = 0; index < positionSharesTable.Count; index++)
                {
                    var security = positionSharesTable[index];
                    if (security.Code != posItem.Code || security.Account != posItem.Account) continue;
                    positionSharesTable[index] = posItem;
                    break;
                }
            }
            // Returns false whether the item was added or replaced.
            return false;
        }


        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            // Same upsert as AddPositionShare, keyed on Code plus Account, for futures positions.
            var contains = positionFutureTable.Any(sec => sec.Code == posItem.Code && sec.Account == posItem.Account);
            if (!contains)
            {
                positionFutureTable.Add(posItem);
            }
            else
            {
                for (var index = 0; index < positionFutureTable.Count; index++)
                {
                    var security = positionFutureTable[index];
                    if (security.Code != posItem.Code || security.Account != posItem.Account) continue;
                    positionFutureTable[index] = posItem;
                    break;
                }
            }
            return false;
        }

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {
            // Keyed on Tag alone; an empty table short-circuits straight to Add.
            if (moneyShareTable.Count == 0 || !moneyShareTable.Exists(p => p.Tag == moneyItem.Tag))
            {
                moneyShareTable.Add(moneyItem);
            }
            else
            {
                for (var index = 0; index < moneyShareTable.Count; index++)
                {
                    if (moneyShareTable[index].Tag != moneyItem.Tag) continue;
                    moneyShareTable[index] = moneyItem;
                    break;
                }
            }
            return false;
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            // Same Tag-keyed upsert as AddMoneyShare, for futures money.
            if (moneyFutureTable.Count == 0 || !moneyFutureTable.Exists(p => p.Tag == moneyItem.Tag))
            {
                moneyFutureTable.Add(moneyItem);
            }
            else
            {
                for (var index = 0; index < moneyFutureTable.Count; index++)
                {
                    if (moneyFutureTable[index].Tag != moneyItem.Tag) continue;
                    moneyFutureTable[index] = moneyItem;
                    break;
                }
            }
            return false;
        }


        /// <summary>
        /// Upsert keyed on NumberUser. Every stored item has its time passed through ToLocalTime
        /// and moved three hours back; on the add paths this happens after Add. For example, a UTC
        /// time of 12:00 on a machine at UTC+3 becomes 15:00 and then 12:00. On replacement,
        /// entries with status "done" or "fail" are skipped, so if every match has one of those
        /// statuses the incoming item is not stored.
        /// </summary>
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            if (orderTable.Count == 0)
            {
                orderTable.Add(orderItem);
                orderItem.Time = orderItem.Time.ToLocalTime().AddHours(-3.0);
            }
            else
            {
                if (!orderTable.Exists(o => o.NumberUser == orderItem.NumberUser))
                {
                    orderTable.Add(orderItem);
                    orderItem.Time = orderItem.Time.ToLocalTime().AddHours(-3.0);                
                }
                else
                {
                    for (var index = 0; index < orderTable.Count; index++)
                    {
                        var order = orderTable[index];
                        if (order.NumberUser != orderItem.NumberUser) continue;
                        if (order.Status == "done" || order.Status == "fail") continue;
                        orderItem.Time = orderItem.Time.ToLocalTime().AddHours(-3.0);
                        orderTable[index] = orderItem;
                        break;
                    }
                }
            }
            return false;
        }
            
        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            if (dealTable.Count == 0)
            {
                dealTable.Add(dealItem);
            }
            else
            {
                // Presence is tested by NumberTrans, but the slot to overwrite is found by Id; if
                // no entry has the same Id, nothing is replaced.
                if (!dealTable.Exists(o => o.NumberTrans == dealItem.NumberTrans))
                {
                    dealTable.Add(dealItem);
                }
                else
                {
                    for (var index = 0; index < dealTable.Count; index++)
                    {
                        var deal = dealTable[index];
                        if (deal.Id != dealItem.Id) continue;
                        dealTable[index] = dealItem;
                        break;
                    }
                }
            }
            return false;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            // New stops are stored with their time unchanged; only a replacement gets the
            // ToLocalTime and minus-three-hours shift.
            if (stopTable.Count == 0 || !stopTable.Exists(o => o.StopOrderNumber == stopItem.StopOrderNumber))
            {

                stopTable.Add(stopItem);
            }
            else
            {
                for (var index = 0; index < stopTable.Count; index++)
                {
                    var order = stopTable[index];
                    if (order.StopOrderNumber != stopItem.StopOrderNumber) continue;
                    stopItem.Time=stopItem.Time.ToLocalTime().AddHours(-3.0);
                    stopTable[index] = stopItem;
                    break;
                }
            }
            return false;
        }

        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade)
        {
            // The user number comes from GetNumberUserForQueue before queuing. The order is only
            // placed in TraidingQueuePreparation, so "success" means it was queued, not that it
            // was sent.
            paramOfTransaction.NumberUser = GetNumberUserForQueue();
            lock (TraidingQueuePreparation)
                TraidingQueuePreparation.Add(new QueueTradingModel() { Parameters = paramOfTransaction, Trades = trade});
            return "success"; 

        }

        public override bool SetTransactionsPerSecond(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            return true;
        }

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
        }

        public override DateTime GetServerTime()
        {
            // Returns the local machine clock, not the ServerTime property.
            return DateTime.Now;
        }

        public override void SaveSettings()
        {
           
        }

        public override void LoadSettings()
        {
        }

        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
        }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Callers get null, not an empty list.
            return null;
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
        }

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
            // For a modify request, the new lot is the old lot minus FillBalance. For example, Lot
            // 10 with FillBalance 4 gives 6. The old order is then marked "modify".
            if (brmodel.Status.Contains("modify"))
            {
                var oldOrder = TableOrders.FirstOrDefault(o => o.OriginalOrderId == brmodel.OriginalOrderId);
                if (oldOrder != null)
                {
                    brmodel.Lot = oldOrder.Lot - oldOrder.FillBalance;
                    oldOrder.Status = "modify";
                }
            }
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
            // Each table getter returns a new list copied from its bag, so changing the list
            // leaves the bag untouched.
            return TablePortfolio.ToList();
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
            return TableTick.ToList();
        }

        public override List<IOrders> GetTableOrders()
        {
            return TableOrders.ToList();
        }

        public override List<IStop> GetTableStopOrders()
        {
            return TableStopOrders.ToList();
        }

        public override List<IDeals> GetTableDeals()
        {
            return TableDeals.ToList();
        }

        public override List<ISecurity> GetTableOptions()
        {
            return TableListOptions.ToList();
        }

        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            return TableMoneyPosition.ToList();
        }

        public override List<IPositionShares> GetTablePositionShares()
        {
            return TablePositions.ToList();
        }
        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            return TableMoneyFuture.ToList();
        }

        public override List<IPositionFutures> GetTablePositionFutures()
        {
            return TablePositionsFuture.ToList();
        }
        public override List<IOrders> GetOrders()
        {
            var result = new List<IOrders>();
            // Copies a snapshot; the Select keeps every order unchanged.
            result.AddRange(TableOrders.ToList().Select(deal => deal));
            return result;
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            var result = new List<IOrders>();
            // clientCode is not used; the filter is an exact, case-sensitive match of
            // Security.Code to instrument.
            result.AddRange(TableOrders.ToList().Where(x => x.Security.Code == instrument).Select(deal => deal));
            return result;
        }

        public override IList<IStop> GetStops()
        {
            var result = new List<IStop>();
            result.AddRange(TableStopOrders.ToList().Select(deal => deal));
            return result;
        }

        public override IList<IStop> GetStops(string clientCode, string account)
        {
            var result = new List<IStop>();
            // clientCode is not used; stops are kept when Account.Id equals account exactly.
            result.AddRange(TableStopOrders.ToList().Where(x => x.Account.Id == account).Select(deal => deal));
            return result;
        }

        public List<ISecurity> GetAllSecurity()
        {
           // Needs _data.Tickers to be set, as SetTicker does. Each ticker becomes a share with
           // its upper-cased name as Code and the same literal class code, whose Externals entry
           // maps that class code to the ticker Id. No tickers give an empty list.
           return _data.Tickers.Select(ticker => new Security
            {
                Code = ticker.Name.ToUpper(),
                ClassCode = "Huobi333",
                Externals = new Dictionary<string, string> {{"Huobi333", ticker.Id}},
                Currency = null,
                Strike = (decimal?) 0,
                Type = "share"
            }).ToList<ISecurity>();
        }

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // Builds a new security without looking anything up. Code is upper-cased, but
            // Externals keeps instrument in its original casing under classCode.
            var result = new Security
            {
                Code = instrument.ToUpper(),
                ClassCode = classCode,
                Externals = new Dictionary<string, string>
                {
                    {classCode, instrument}
                },
                Currency = null,
                Strike = (decimal?) 0,
                Type = "share"
            };

            return result;
        }

        public string GetOrderBookTestProxy()
        {
            // The three proxy test methods return whatever _data returns for the matching request.
            return _data.GetOrderBookTestProxy();
        }

        public string GetSecurityTestProxy()
        {
            return _data.GetSecurityTestProxy();
        }

        public string GetTickTestProxy()
        {
            return _data.GetTickTestProxy();
        }

        public CryptoProxyExhange ProxyInfoExchange { get; set; }

        public override void GetSymbolsSupplyData()
        {
        }
        public override List<string> GetTimeFramesSupplyData()
        {
            // Returns a new empty list on each call.
            return new List<string>();            
        }

        public override BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            // No history is loaded; callers get null.
            return null;
        }
    }
}
