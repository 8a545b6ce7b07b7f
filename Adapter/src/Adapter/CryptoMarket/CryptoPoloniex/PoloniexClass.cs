/*
 * Keeps a polling connection to the Poloniex exchange on top of AbstractTerminal. Connect starts a
 * BackgroundWorker whose Work loop either fetches tickers again and again or repeats a private
 * work step. Each successful ticker poll reports progress, which rebuilds a DispatcherTimer whose
 * interval grows with the instrument count; that timer cancels a worker with no update for 15
 * seconds and restarts an idle one. Failures in the ticker loop go through ConnectError, which
 * disconnects, logs and may show a message box. Order routing, send throttling, candle history
 * loading and settings persistence sit beside this loop, and many interface members return fixed
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.Enums;
using BelbeNor.Logger;
using BelbeNor.Models;
using BelbeNor.Table;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using Adapter.Config;
using Adapter.Model.CryptoProxy;
using System.Web;
using System.Linq;
using Adapter.Model;
using Newtonsoft.Json;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table.TableClass;
using StyleAndControls.Timer;
using System.Collections.Concurrent;
using Adapter.CryptoMarket.CryptoAPIClient;

namespace Adapter.CryptoMarket.CryptoPoloniex
{
    /// <summary>
    /// Holds the polling worker, its restart timer and the request depths; every exchange request
    /// made in this class goes through _dataPoloniex.
    /// </summary>
    public class PoloniexClass : AbstractTerminal, IProxyTest
    {
        private DataPoloniex _dataPoloniex;
        public string NameExchange = "Poloniex";
        private BackgroundWorker woker;
        private DispatcherTimer _dsTimer;
        /// <summary>
        /// Chooses the branch of Work: false polls public tickers, true repeats WorkPrivate. The
        /// constructor sets it to false.
        /// </summary>
        private bool _isConnectorPrivate;
        /// <summary>
        /// Time of the last successful ticker poll, which the timer tick compares against a 15
        /// second window to judge whether the worker has stalled.
        /// </summary>
        private DateTime _lastDateUpdate;
        private int _lastCount = 100;
        private string _instr;
        /// <summary>
        /// Candle depth that Sibscribes uses when the time frame code is "Т"; the constructor sets
        /// it to 2000.
        /// </summary>
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        /// <summary>
        /// Sets the defaults that Connect relies on: public ticker mode, no proxy and a history
        /// depth of 2000.
        /// </summary>
        public PoloniexClass()
        {
            SiGetStatus = new bool();
            SiGetStatus = false;
            _historyDeep = 2000;
            _isConnectorPrivate = false;
            _tickDeep = 500;
            _glassDeep = 5;
            _useProxy = false;
            _firstInit = true;
            _lastTestReqest = DateTime.Now.AddMilliseconds(-500);
        }

        public override void ExecuteUserConnector(string path)
        {
        }

        /// <summary>
        /// Rebuilds the restart timer with 400 ms per instrument, or 400 ms times 10 when the list
        /// is empty. For example, 5 instruments give 2000 ms and an empty list gives 4000 ms.
        /// </summary>
        private void SetTicker()
        {
            int count;
            if (Instruments.Count > 0)
                count = Instruments.Count;
            else
                count = 10;

            // The old timer is stopped and its handler detached before it is replaced; otherwise
            // every poll would leave one more running timer firing _dsTimer_Tick.
            if (_dsTimer != null)
            {
                _dsTimer.Stop();
                _dsTimer.Tick -= _dsTimer_Tick;
            }

            _dsTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(400 * (count))
            };

            _dsTimer.Tick += _dsTimer_Tick;
            _dsTimer.Start();
        }

        /// <summary>
        /// Creates and starts the worker on the first call; later calls start it again only if it
        /// is idle. It returns the current Connected value without waiting for the worker.
        /// </summary>
        public override bool Connect()
        {
            // Raises the process-wide limit of concurrent HTTP connections per endpoint in
            // ServicePointManager to 100.
            ServicePointManager.DefaultConnectionLimit = 100;
            if (woker == null)
            {
                woker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                // ProgressChanged is raised on the thread that called RunWorkerAsync, so SetTicker
                // can create a DispatcherTimer there. It runs after every successful ticker poll,
                // and each call replaces the previous timer with a new started one.
                woker.ProgressChanged += (sender, args) => SetTicker();
                woker.DoWork += Work;
                // Start time that WorkPrivate measures against CheckTimeOut * 10 seconds when
                // deciding to disconnect while nothing is subscribed.
                EhcekCountTimer = DateTime.Now;
                woker.RunWorkerAsync();
            }

            // RunWorkerAsync throws InvalidOperationException on a busy worker, so it runs again
            // only when IsBusy is false; right after the first start the worker is busy and this
            // returns at once.
            if (woker.IsBusy)
                return Connected;
            else
            {
                woker.RunWorkerAsync();
                return Connected;
            }
        }

        /// <summary>
        /// Runs on every timer tick. A busy worker with no ticker update for more than 15 seconds
        /// gets a cancellation request, and an idle worker is started again.
        /// </summary>
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            if (woker.IsBusy && _lastDateUpdate.AddSeconds(15) < DateTime.Now)
                woker.CancelAsync();

            // CancelAsync only sets CancellationPending, and the worker stays busy until Work
            // checks that flag and returns, so the restart after a cancel happens on a later tick.
            if (!woker.IsBusy)
                woker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread until it is cancelled or an error ends it. Cancellation is
        /// only noticed at the top of each loop pass, so a request already in progress finishes
        /// first.
        /// </summary>
        private void Work(object sender, DoWorkEventArgs e)
        {
            if (!_isConnectorPrivate)
            {
                while (true)
                {
                    try
                    {
                        if (woker.CancellationPending == true)
                            return;

                        var proxy = CheckUseProxy(ProxyInfoExchange, _useProxy, NameExchange);
                        _dataPoloniex.GetTickers(proxy, _useProxy, NameServer);

                        // The progress value is 10000 divided by the instrument count, for example
                        // 2500 for 4 instruments; the handler ignores it and only rebuilds the
                        // timer. With an empty instrument list, this integer division throws, and
                        // the general catch then runs ConnectError. Successful polls follow each
                        // other with no pause.
                        woker.ReportProgress((int)(10000 / Instruments.Count));

                        _lastDateUpdate = DateTime.Now;
                        _lastCount = 0;
                    }
                    catch (WebException ex)
                    {
                        // Only a failure to resolve the exchange host name counts as transient:
                        // the loop waits 3 seconds and tries again. The check compares the whole
                        // English exception text, so any other wording goes to the disconnect
                        // branch.
                        if (ex.Message == "The remote name could not be resolved: 'poloniex.com'")
                        {
                            _lastCount = 0;
                            Thread.Sleep(3000);
                        }
                        else
                        {
                            // Any other web error disconnects and ends this run of the worker.
                            ConnectError(ex);
                            _lastCount = 0;
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        ConnectError(ex);
                        _lastCount = 0;
                        return;
                    }
                }
            }
            else
            {
                // Private mode repeats WorkPrivate and sleeps EhcekTimeOut divided by the
                // instrument count; for example, 2000 ms over 4 instruments gives 500 ms. This
                // branch catches no exceptions, so one thrown by WorkPrivate ends the worker, and
                // BackgroundWorker passes it to RunWorkerCompleted.
                while (true)
                {
                    if (woker.CancellationPending == true)
                        return;

                    WorkPrivate();
                    Thread.Sleep((int)EhcekTimeOut.TotalMilliseconds / Instruments.Count);
                }
            }
        }

        private void WorkPrivate()
        {
            check_connect_failed_timeout();

            // Disconnects and throws once more than CheckTimeOut * 10 seconds have passed since
            // EhcekCountTimer while no security is subscribed. For example, a CheckTimeOut of 3
            // allows 30 seconds.
            if (EhcekCountTimer.AddSeconds(CommonSetting.CheckTimeOut * 10) < DateTime.Now && SubScribeSecuritys.Count == 0)
            {
                Disconnect();
                throw new Exception(NameTerminal + Message.Error90);
            }

            var proxy = CheckUseProxy(ProxyInfoExchange, _useProxy, NameExchange);
            _dataPoloniex.WorkPrivate(true, proxy, _useProxy);
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {

            return true;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
        }

        /// <summary>
        /// Failure path for the ticker loop. It disconnects first, which also stops the restart
        /// timer. It then logs the message with any inner exception message appended with no
        /// separator, and shows a warning box unless IsAntServer is set.
        /// </summary>
        private void ConnectError(Exception ex)
        {
            Disconnect();

            var st = "Poloniex " + ex.Message;
            if (ex.InnerException != null)
                st += ex.InnerException.Message;

            Log.WriteToExceptionLog("PoloniexTerminal", st);
            if (!CommonSetting.IsAntServer)
                MessageBox.Show(st, NameExchange, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Marks the terminal disconnected and stops the restart timer so it cannot start the
        /// worker again. It then unsubscribes, asks the worker to cancel and clears the security,
        /// tick and order book data.
        /// </summary>
        public override void Disconnect()
        {
            Connected = false;

            // Copies _dsTimer into a local so that the null check and Stop use the same instance
            // even if SetTicker replaces the field in between.
            var timer = _dsTimer;
            if (timer != null)
                timer.Stop();

            UnSubScribeQuote();
            UnsubScribeTicks();

            if (woker != null)
            {
                woker.CancelAsync();
                woker.WorkerSupportsCancellation = true;
                Security.Clear();
                Ticks.Clear();
                OrderBook.Clear();
            }
        }

        public override bool GetConnecTerminalToServer(DralaTec.Model.BaseRobotModel brm)
        {
            if (VirtualTerminal.IsThisVirtualTerminal(NameTerminal))
                return true;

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

        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            return true;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }

        /// <summary>
        /// Routes a transaction. Virtual terminals go to VirtualTerminal. With no trade, a new
        /// order is created only when CheckSym returns "1" for the security code. With an existing
        /// trade, only KillOrder is accepted, and it cancels by trade id. A false result or any
        /// exception removes the local order record by OrderId and rethrows with the terminal name
        /// in front; success returns null.
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            try
            {
                if (VirtualTerminal.IsThisVirtualTerminal(paramOfTransaction.NameTerminal))
                    return VirtualTerminal.TransactionOrder(paramOfTransaction);

                bool flag;
                if (trade == null)
                {
                    var clasCode = CheckSym(paramOfTransaction.Seccode);
                    if (clasCode == "1")
                        flag = _dataPoloniex.CreateOrder(paramOfTransaction);
                    else
                        throw new Exception(NameTerminal + Message.Error93 + paramOfTransaction.Seccode + Message.Error103
                            + paramOfTransaction.Seccode + Message.Error104);
                }
                else
                {
                    if (paramOfTransaction.Action == Action.KillOrder)
                    {
                        flag = _dataPoloniex.CancelOrder(trade.Id.ToString());
                    }
                    else throw new Exception(NameTerminal + Message.Error92 + " " + paramOfTransaction.Action);
                }

                // A false result from the data layer becomes an exception that carries
                // _dataPoloniex.Error.
                if (!flag)
                {
                    RemoveOrderById(long.Parse(paramOfTransaction.OrderId));
                    throw new Exception(paramOfTransaction.ToString() + Message.Error97 + _dataPoloniex.Error);
                }
            }
            catch (Exception ex)
            {
                RemoveOrderById(long.Parse(paramOfTransaction.OrderId));
                throw new Exception(NameTerminal + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns false to hold back a new order that comes too soon after the last accepted
        /// transaction. Every accepted call, cancels included, stamps LastSendTransaction, so a
        /// cancel also restarts the wait before the next new order.
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            var periodSec = DateTime.Now - LastSendTransaction;

            // Throttles only new orders, not cancels and not actions on an existing trade. For
            // example, a limit of 10 per second gives 1000 / 5 = 200 ms between orders. A limit
            // of 0 gives an unbounded interval, so new orders are held back.
            if (periodSec.TotalMilliseconds <
                1000.0 / (CommonSetting.MaxTransactionsPerSecondForSynteticOrder / 2.0) &&
                paramOfTransaction.Action.IsAction(new[] { Action.KillOrder }) == false &&
                trade == null)
            {
                return false;
            }

            LastSendTransaction = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Loads candle history for the robot's security into the robot through Sibscribes.
        /// </summary>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            var symbol = brm.Sec.Seccode;
            Sibscribes(brm, symbol);
        }

        private void SubScribeQuote(ISecurity sec)
        {
            if (!sec.SubscribedQuotes) return;

            if (SubScribeSecuritys.OfType<SecurityModel>().Count(tt => tt.Seccode == sec.Seccode) != 0)
                return;
        }

        private void SubScribeManyQuote(List<ISecurity> secs)
        {
            foreach (var sec in secs.Where(sec => sec.SubscribedQuotes == true))
            {
                if (SubScribeSecuritys.OfType<SecurityModel>().Count(tt => tt.Seccode == sec.Seccode) != 0)
                    continue;
            }
        }

        private void SubScribeHistory(ISecurity sec, int timeFrame, int subscribeTimeFrame, string typeTimeFrame)
        {
        }

        /// <summary>
        /// An empty input list is filled in place with every known security that is not yet
        /// subscribed, so the caller's list is changed. The reported server time is the local
        /// DateTime.Now, not a time read from the exchange.
        /// </summary>
        public void SubScribeTicks(List<ISecurity> secs)
        {
            if (secs.Count == 0)
                secs.AddRange(SecuritysFromAllSecuritys.Where(sec => SubScribeSecuritys.OfType<SecurityModel>().Select(a => a.Seccode).Contains(sec.Seccode) == false));

            foreach (var sec in secs)
            {
                if (SubScribeSecuritys.OfType<SecurityModel>().Count(tt => tt.Seccode == sec.Seccode) != 0)
                    continue;
            }
            OnGetServerTime(DateTime.Now);
        }

        private void SubScribeTick(ISecurity sec)
        {
        }

        /// <summary>
        /// Turns the robot's integer value into a candle depth by time frame code: "М" multiplies
        /// it by 43200, "Д" by 1440 and "С" by 10080, while "Т" uses _historyDeep. For example, 3
        /// with "Д" gives 4320. Any other code leaves the value as it is, and the same value is
        /// also passed as the time frame argument.
        /// </summary>
        private void Sibscribes(BaseRobotModel brm, string symbol)
        {
            var tf = brm.ValueInt;
            var time = brm.ValueTimeFrame;

            var deep = brm.ValueInt;
            switch (time)
            {
                case "М":
                    deep = 43200 * deep;
                    break;
                case "Д":
                    deep = 1440 * deep;
                    break;
                case "С":
                    deep = 10080 * deep;
                    break;
                case "Т":
                    deep = _historyDeep;
                    break;
            }

            // The returned candle table replaces the robot's UserDataTable.
            var srt = _dataPoloniex.GetCandleHistory(symbol, tf, deep);
            brm.UserDataTable = srt;
        }

        public void SubSccribeQoute(ISecurity sec)
        {
            // The code "NotChosen" marks a security that has not been selected, so no subscription
            // is attempted.
            if (sec.Seccode == "NotChosen")
                return;
            SubScribeQuote(sec);
        }

        public void SubSccribeManyQoute(List<ISecurity> secs)
        {
            SubScribeManyQuote(secs);
        }


        public override DateTime GetServerTime()
        {
            return new DateTime();
        }

        /// <summary>
        /// Writes only when UserConnectorTable already holds entries. It deletes this terminal's
        /// stored entries and adds four fresh ones: login with password, timeout in milliseconds,
        /// TimeStartActivate and ShiftDataHistory. It then reloads UserConnectorTable from the
        /// store.
        /// </summary>
        public override void SaveSettings()
        {
            if (UserConnectorTable.Count <= 0) return;
            UserConnectorTable.Clear();
            foreach (var it in TableSettings.Terminals.GetUserConnectorList.Where(it => it.ConnectorName == NameTerminal))
                TableSettings.Terminals.DelUserConnectorItems(it);

            var login = new SettingUserCon();
            login.ConnectorName = NameTerminal;
            login.ConnectorSettingType = ConnectorSettingTypes.Login;
            login.ConnectorSettingValue = Login;
            login.ConnectorSettingPassword = Password;
            TableSettings.Terminals.AddUserConnectorItems(login);

            var delay = new SettingUserCon();
            delay.ConnectorName = NameTerminal;
            delay.ConnectorSettingType = ConnectorSettingTypes.TimeOut;
            // The timeout is stored as milliseconds text so that LoadSettings can read it back
            // with double.Parse.
            delay.ConnectorSettingValue = TimeOut.TotalMilliseconds.ToString();
            delay.ConnectorSettingPassword = "";
            TableSettings.Terminals.AddUserConnectorItems(delay);

            var lastTrade = new SettingUserCon();
            lastTrade.ConnectorName = NameTerminal;
            lastTrade.ConnectorSettingType = ConnectorSettingTypes.TimeActuallyOrder;
            lastTrade.ConnectorSettingValue = TimeStartActivate.ToString();
            lastTrade.ConnectorSettingPassword = "";
            TableSettings.Terminals.AddUserConnectorItems(lastTrade);


            var shiftDataHistory = new SettingUserCon();
            shiftDataHistory.ConnectorName = NameTerminal;
            shiftDataHistory.ConnectorSettingType = ConnectorSettingTypes.ShiftHistoryData;
            shiftDataHistory.ConnectorSettingValue = ShiftDataHistory.ToString();
            shiftDataHistory.ConnectorSettingPassword = "";
            TableSettings.Terminals.AddUserConnectorItems(shiftDataHistory);
            UserConnectorTable = TableSettings.Terminals.GetUserConnectorList.Where(it => it.ConnectorName == NameTerminal).ToList();

        }

        /// <summary>
        /// Reads this terminal's stored entries by setting type. Unknown types are ignored, and a
        /// later entry of the same type overwrites an earlier one. A value that is not numeric
        /// makes the matching Parse call throw.
        /// </summary>
        public override void LoadSettings()
        {
            UserConnectorTable = TableSettings.Terminals.GetUserConnectorList.Where(it => it.ConnectorName == NameTerminal).ToList();
            foreach (var item in TableSettings.Terminals.GetUserConnectorList.Where(it => it.ConnectorName == NameTerminal))
            {
                switch (item.ConnectorSettingType)
                {
                    case ConnectorSettingTypes.Login:
                        Login = item.ConnectorSettingValue;
                        Password = item.ConnectorSettingPassword;
                        break;
                    case ConnectorSettingTypes.TimeOut:
                        // The timeout is raised to at least CommonSetting.MinTimeOut; with a
                        // minimum of 500, a stored 100 becomes 500 ms. The result is then copied
                        // as whole milliseconds to both the public and the private request
                        // timeouts of _dataPoloniex.
                        TimeOut = double.Parse(item.ConnectorSettingValue)
                            >= CommonSetting.MinTimeOut ?
                            TimeSpan.FromMilliseconds(double.Parse(item.ConnectorSettingValue))
                            : TimeSpan.FromMilliseconds(CommonSetting.MinTimeOut);
                        _dataPoloniex.TimeOut = (int)(TimeOut.TotalMilliseconds);
                        _dataPoloniex.TimeOutPrivate = (int)(TimeOut.TotalMilliseconds);
                        break;
                    case ConnectorSettingTypes.TimeActuallyOrder:
                        TimeStartActivate = int.Parse(item.ConnectorSettingValue);
                        break;
                    case ConnectorSettingTypes.ShiftHistoryData:
                        ShiftDataHistory = int.Parse(item.ConnectorSettingValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Passes the transaction to SourceTools.SendTransactionForSet together with this terminal.
        /// </summary>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            SourceTools.SendTransactionForSet(this, inn);
        }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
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
        }

        public override void SetDealTradeList(BaseRobotModel brm)
        {
        }

        /// <summary>
        /// Finds the runtime trade record for the robot's security, keeping the last match in
        /// TradesRunTime, or adds a new one keyed by the robot id. It runs CheckTradesOpen on that
        /// record and then copies its open trades into brm.OpenedTrades.
        /// </summary>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            var secc = brm.Sec.Seccode;
            BaseRobotTradesModel brTrade = null;
            foreach (var trade in TradesRunTime)
            {
                if (secc == trade.Seccode)
                {
                    brTrade = trade;
                }
            }

            if (brTrade == null)
            {
                brTrade = new BaseRobotTradesModel(brm.UnigueIDRobot);
                TradesRunTime.Add(brTrade);
            }

            CheckTradesOpen(brTrade);

            brm.OpenedTrades.Clear();
            brm.OpenedTrades.AddRange(brTrade.TradesOpen.ToList());

            // In each stop-order group, entries for another security are deactivated and removed,
            // and the index steps back after each removal so the next entry is not skipped. The
            // remaining entries take the security's DecimalsVolume as their balance and become
            // Filled when it is 0, otherwise Active.
            foreach (var st in brm.StopOrderTradeList.Where(st => st.StopOrderTrades != null))
            {
                for (int i = 0; i < st.StopOrderTrades.Count; i++)
                {
                    if (st.StopOrderTrades[i].Seccode != secc)
                    {
                        SetStopOrderTradesState(st.StopOrderTrades[i].OrderNumberMarket, SyntheticStatusOrder.Deactivated);
                        st.StopOrderTrades.Remove(st.StopOrderTrades[i]);
                        i--;
                        continue;
                    }
                    st.StopOrderTrades[i].Balance = brm.Sec.DecimalsVolume;
                    st.StopOrderTrades[i].Status = brm.Sec.DecimalsVolume == 0 ? SyntheticStatusOrder.Filled : SyntheticStatusOrder.Active;
                }

                // A group left with no entries falls back to the plain StopOrder type.
                if (st.StopOrderTrades.Count == 0)
                    st.StopOrdersType = StopOrdersType.StopOrder;

                // Copies the new balances onto the StopOrdersTrade entries with the same
                // OrderNumberMarket; if several entries match, each gets the same balance.
                foreach (var stopTrade in st.StopOrderTrades)
                {
                    foreach (var item in StopOrdersTrade.Where(item => item.OrderNumberMarket == stopTrade.OrderNumberMarket))
                        item.Balance = stopTrade.Balance;
                }
            }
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
            return new List<IOrders>();
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            return new List<IOrders>();
        }

        public override IList<IStop> GetStops()
        {
            return new List<IStop>();
        }

        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return new List<IStop>();
        }

        public List<ISecurity> GetAllSecurity()
        {
            return null;
        }
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return null;
        }

        public string GetOrderBookTestProxy()
        {
            return null;
        }

        public string GetSecurityTestProxy()
        {
            return null;

        }

        public string GetTickTestProxy()
        {
            return null;
        }

        public CryptoProxyExhange ProxyInfoExchange
        {
            get
            {
                return null;
            }
            set
            {
               
            }
        }

        public override void GetSymbolsSupplyData()
        {
        }

        public override List<string> GetTimeFramesSupplyData()
        {
            return null;
        }

        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            return null;
        }

        /// <summary>
        /// Passed to CheckUseProxy and to the data calls as the proxy switch; the constructor sets
        /// it to false.
        /// </summary>
        private bool _useProxy;

        /// <summary>
        /// флаг первой инициализации терминала, нужно что бы понимать - нужно создавать управляющие компоненты прокси или уже созданы
        /// </summary>
        private bool _firstInit;
        /// <summary>
        /// последний тестовый запрос
        /// </summary>
        private DateTime _lastTestReqest;

        private bool update;
        public bool SendMes;
        public string Error;
        private bool _addAdditionalLogOfTrasaction;
        private bool IsSendMessageHisoryNotLoad;
        private CryptoProxyExhange _proxyInfoExchange;

    }
}
