/*
 * Connects the platform's terminal abstraction to a crypto exchange. Most exchange traffic goes
 * through one DataHitBtc helper, and the trade bookkeeping goes through a transactions store that
 * is shared per exchange name. The constructor registers the settings and then loads their
 * persisted values. It links or creates the shared store and copies settings into fields. Connect
 * checks connectivity and starts a 1-second dispatcher timer whose ticks pull market and private
 * data. In websocket mode Connect also starts a background monitor and the socket. Robot-facing
 * methods read the helper's caches and the store's new deals and balance orders to update trades,
 * and Disconnect undoes Connect, saves the store and removes it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Adapter.Connection;
using BelbeNor.TMessageBox;
using System.Diagnostics;
using BelbeNor;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net;
using Adapter.Helper;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using DralaTec.Model;
using BelbeNor.Models;
using Adapter.Model;
using BelbeNor.Table;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using Adapter.Config;
using BelbeNor.ForeignInstrumentsClass;
using BelbeNor.Model;
using BelbeNor.Models.TimeFrameTransformModel;
using Adapter.Model.Account;
using Adapter.Properties;
using DralaTec.Model.ExtremElements;
using DralaTec.Model.OrderAndStopOrderModels;

namespace Adapter.CryptoMarket.CryptoHitBtc
{
    /// <summary>
    /// Terminal for one exchange whose data methods mostly forward to the helper created in the
    /// constructor. The three ...TestProxy methods build public endpoint URLs from the base url
    /// setting and the first configured symbol.
    /// </summary>
    public class HitBtcClass : AbstractTerminal,IProxyTest
    {
        /// <summary>
        /// Holds the securities, the STEPS precision table, CachedOrders, the websocket flag and
        /// the socket that the rest of the class reads. It is created with a reference back to this
        /// terminal.
        /// </summary>
        private DataHitBtc _dataHitBtc;
        public string NameExchange;
        /// <summary>
        /// Runs Work only in websocket mode. Disconnect cancels it there.
        /// </summary>
        private BackgroundWorker woker = new BackgroundWorker();
        /// <summary>
        /// Its Tick runs on the dispatcher thread that created it, so each poll below runs on that
        /// thread. Connect sets the interval to one second, and GetOrders puts it back to one
        /// second when it has grown.
        /// </summary>
        private readonly DispatcherTimer _dsTimer = new DispatcherTimer(DispatcherPriority.Normal);
        /// <summary>
        /// When true, each timer tick returns before any request is made.
        /// </summary>
        private bool _isConnectorPrivate = false;
        /// <summary>
        /// Work compares this with the current UTC time, and only an exact match skips the
        /// connectivity check.
        /// </summary>
        DateTime _lastDateUpdate;
        /// <summary>
        /// Reset to zero by Work when the connectivity check is skipped.
        /// </summary>
        private int _lastCount = 0;
        private string _instr;
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        private bool _useProxy;
        private bool _firstInit = false;
        private DateTime _lastTestReqest;
        private bool update = false;
        /// <summary>
        /// Set to true by SetDealTradeList when a new deal matches no open or closing trade. That
        /// method does not reset it.
        /// </summary>
        public bool SendMes;
        /// <summary>
        /// ConnectError appends to this text and then sends the whole accumulated text in its
        /// message.
        /// </summary>
        public string Error;
        /// <summary>
        /// Cached from the AddAdditionalLogOfTransactions setting and passed to SendOrderToServer
        /// with every order.
        /// </summary>
        private bool _addAdditionalLogOfTrasaction;

        /// <summary>
        /// The order of steps matters here. The settings must be added before LoadSettings, because
        /// LoadSettings overwrites each EndPoint with the persisted value stored under that
        /// setting's Name. The transactions store is looked up by exchange name in the global
        /// instance 0, so a terminal created again reuses the existing store and does not replace
        /// it.
        /// </summary>
        public HitBtcClass()
        {
            TerminalName = "HitBtc";
            DllName = "HitBtcHitBtc";
            ExecuteUserConnectorState = true;
            AutoConnectTimerInterval = 60 * 1000;

            // The position of each Add fixes its TerminalSetting index. Connect reads index 2, the
            // secret key. The test methods read index 0, the base url, and index 3, the
            // comma-separated instrument list.
            _settings.Add(new SettingUserCon() { Name = "Base url", EndPoint = "https://api.hitbtc.com", Text = "Base url", Type = "string" });
            _settings.Add(new SettingUserCon() { Name = "API Key (Public Key)", EndPoint = "1234567890", Text = "API Key (Public Key)", Type = "string" });
            _settings.Add(new SettingUserCon() { Name = "Secret Key", EndPoint = "0987654321", Text = "Secret Key", Type = "pass" });
            _settings.Add(new SettingUserCon() { Name = "Instrument", EndPoint = "BTCUSD,ETHUSD,ETHBTC", Text = "Список инструментов через запятую в формате used_symbol", Type = "string" });
            _settings.Add(new SettingUserCon() { Name = "HistoryDeep", EndPoint = "500", Text = "Количество свечек истории, запрашиваемых при подключении", Type = "string" });
            _settings.Add(new SettingUserCon() { Name = "TickDeep", EndPoint = "1", Text = "Количество запрашиваемых последних тиков", Type = "string" });
            _settings.Add(new SettingUserCon() { Name = "GlassDeep", EndPoint = "1", Text = "Количество запрашиваемых последних стаканов", Type = "string" });
            // Bool settings keep a bool in EndPoint, and SaveSettings and LoadSettings branch on
            // Type "bool" to handle that.
            _settings.Add(new SettingUserCon() { Name = "UseProxy", EndPoint = false, Text = "Подключаться через прокси к бирже", Type = "bool" });
            _settings.Add(new SettingUserCon() { Name = "AddAdditionalLogOfTransactions", EndPoint = true, Text = "Добавить дополнительный лог транзакций", Type = "bool" });
            // The helper is built before the settings are loaded and receives this terminal.
            _dataHitBtc = new DataHitBtc(this);
            LoadSettings();
            NameExchange = "HitBtc";
            // An existing store for this exchange name is reused as it is, and InitVariables is
            // not called again.
            if (EtsInstance.GetInstanse(0).Transactions.AllTransactions.ContainsKey(NameExchange))
                Transactions = EtsInstance.GetInstanse(0).Transactions.AllTransactions[NameExchange];
            else
            {
                Transactions = new Transactions.CryptoTransactionsClass();
                EtsInstance.GetInstanse(0).Transactions.AllTransactions.Add(NameExchange, Transactions);
                ((Transactions.CryptoTransactionsClass) Transactions).InitVariables(NameExchange, this.UpdateSec);
            }
            _dataHitBtc.GetNecessaryPairList(NameExchange);
            _dataHitBtc.NameExchange = NameExchange;
            _historyDeep = HistoryDeep;
            _tickDeep = TickDeep;
            _glassDeep = GlassDeep;
            _useProxy = UseProxy;
            _lastTestReqest = DateTime.Now;
            _addAdditionalLogOfTrasaction = AddAdditionalLogOfTransactions;
            // Proxy information is stored per exchange name. A fresh object is created when
            // nothing has been saved for this exchange.
            ProxyInfoExchange = CryptoProxyExhange.LoadSetting(NameExchange);
            if (ProxyInfoExchange == null)
                ProxyInfoExchange = new CryptoProxyExhange(NameExchange);

        }

        public override void ExecuteUserConnector(string path)
        {
              
        }

        private void SetTicker()
        {
            
        }

        /// <summary>
        /// Returns false without starting anything when the secret key setting is empty. Otherwise
        /// the result of CheckIsConnected decides whether the timer, and in websocket mode the
        /// worker and socket, are started.
        /// </summary>
        public override bool Connect()
        {
            if (string.IsNullOrEmpty(TerminalSetting[2].EndPoint.ToString()))
                return false;

            Thread.Sleep(500);
            IsConnected = CheckIsConnected();
            if (IsConnected)
            {
                // WorkerSupportsCancellation must be true before Disconnect calls CancelAsync,
                // because BackgroundWorker throws InvalidOperationException on CancelAsync
                // otherwise.
                woker.WorkerReportsProgress = true;
                woker.WorkerSupportsCancellation = true;
                // The websocket path also starts the background connection monitor and opens the
                // socket. Both paths start the 1-second DispatcherTimer, which pulls data on the UI
                // dispatcher in either mode.
                if (_dataHitBtc._isWebSocket)
                {
                    woker.DoWork += Work;
                    woker.RunWorkerAsync();
                    _dataHitBtc.StartWebSocket();
                }
                // The Tick handler is detached before it is added, so repeated connects keep a
                // single handler.
                _dsTimer.Tick -= _dsTimer_Tick;
                _dsTimer.Tick += _dsTimer_Tick;
                _dsTimer.Interval = TimeSpan.FromMilliseconds(1000);
                _dsTimer.Start();
                // The helper's first-init flag is raised only after the timer has been started.
                _dataHitBtc.IsFirstInit = true;
                
            }
            return IsConnected;
        }

        //--------------------------Realization----------------------------
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            // In websocket mode the Work loop can clear IsConnected, which pauses polling until it
            // sets the flag again.
            if (_isConnectorPrivate || !IsConnected)
                return;

               try
               {
                   // Websocket mode makes one helper call here. REST mode makes three separate
                   // requests, in the order security, tick, book.
                   if (_dataHitBtc._isWebSocket)
                   {
                       _dataHitBtc.GetTickAndBookBySend();
                   }
                   else
                   {
                       _dataHitBtc.GetSecurity();
                       _dataHitBtc.GetTick();
                       _dataHitBtc.GetBook();
                   }
                
                  
                   // Private data is fetched in both modes, after the market data. An exception
                   // from a market data call skips this step for the current tick.
                   _dataHitBtc.GetPrivateData();
               }
               catch (WebException ex)
               {
                   ConnectError(ex);
               }
               catch (Exception e)
               {
                   TerminalMessage(this, new MessageEventArgs {Message = "_dsTimer_Tick " + e.Message});
               }
           
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread and repeats every two seconds until cancellation is
        /// requested. Each pass refreshes IsConnected through CheckIsConnected unless
        /// _lastDateUpdate exactly equals the current UTC time.
        /// </summary>
        private void Work(object sender, DoWorkEventArgs e)
        {
            while (!woker.CancellationPending)
            {
                // Cancellation is checked only after each sleep, so the loop can run for up to two
                // more seconds after CancelAsync.
                Thread.Sleep(2000);
                if (_lastDateUpdate != DateTime.UtcNow)
                    IsConnected = CheckIsConnected();
                else
                {
                    _lastCount = 0;
                    IsConnected = true;
                }

            }
        }

        private void WorkPrivate()
        {
            try
            {

            }
            catch (Exception e)
            {
                TerminalMessage(this, new MessageEventArgs { Message = "WorkPrivate: " + e.Message });
            }
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            try
            {

            }
            catch (Exception e)
            {
                TerminalMessage(this, new MessageEventArgs { Message = "Withdraw_BinanceClass: " + e.Message });
            }
            return true;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            try
            {
                
            }
            catch (Exception e)
            {
                TerminalMessage(this, new MessageEventArgs { Message = "GetWallet_BinanceClass: " + e.Message });
            }
        }

        /// <summary>
        /// Builds a diagnostic block from the exception message, the full stack trace, the file and
        /// line of the top frame and the inner message. It appends the block to Error and reports
        /// everything accumulated so far.
        /// </summary>
        private void ConnectError(Exception ex)
        {
            Error += "Exception!!! " + ex.Message + Environment.NewLine;
            Error += "StackTrace: " + new System.Diagnostics.StackTrace(ex) + Environment.NewLine;
            String name = ((ex.StackTrace.Replace("\r\n", "@").Split('@'))[0]).Split('\\')[((ex.StackTrace.Replace("\r\n", "@").Split('@'))[0]).Split('\\').Length - 1];
            // GetFileLineNumber returns 0 when no debug symbols are available for the top frame.
            Error += "LineStackTrace: " + name + " line " + new StackTrace(ex).GetFrame(0).GetFileLineNumber() + Environment.NewLine;
            if (ex.InnerException != null)
                Error += "InnerException: " + ex.InnerException.Message + Environment.NewLine;
            TerminalMessage(this, new MessageEventArgs { Message = "ConnectError_BinanceClass: " + Error });
        }

        /// <summary>
        /// The connection flags are cleared first, so a timer tick that runs during the shutdown
        /// returns early. The store is saved to file before it is released.
        /// </summary>
        public override void Disconnect()
        {
            IsConnected = false;
            _dataHitBtc.IsConnect = false;
            // Stops what Connect started: the worker and socket in websocket mode, and the timer.
            if(_dataHitBtc._isWebSocket)
            {
                woker.CancelAsync();
                _dataHitBtc._ws.Close();
            }
            _dsTimer.Stop();
            // The cast relies on the store being a CryptoTransactionsClass, as the constructor
            // creates it.
            TransactionsAll.SaveTransactionToFile(((Transactions.CryptoTransactionsClass)Transactions), NameExchange);
            // After this GetStatusAndBalanceOrder and SetDealTradeList return early.
            Transactions = null;
            // With the entry removed, the next terminal built for this exchange creates a new
            // store and calls InitVariables on it.
            EtsInstance.GetInstanse(0).Transactions.AllTransactions.Remove(NameExchange);
            EtsInstance.GetInstanse(0).Terminal.CloseCurrentActiveTerminal();

        }

        /// <summary>
        /// On the first call it fetches securities, the book and ticks once, guarded by the
        /// helper's IsInitParam flag. The first time for each robot it also marks the robot's
        /// crypto parameters as successfully connected. It returns true in both branches.
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            if (_dataHitBtc.IsInitParam == false)
            {
                _dataHitBtc.GetSecurity();
                _dataHitBtc.GetBook();
                _dataHitBtc.GetTick();
                _dataHitBtc.IsInitParam = true;
            }
            if (brm.GetTerminalParamCrypto(NameExchange).SuccessfulConnect == false)
            {
                var info = brm.GetTerminalParamCrypto(NameExchange);
                info.SuccessfulConnect = true;
                brm.SetTerminalParamCrypto(info);
                return true;
            }
            else
                return true;
           
        }

        /// <summary>
        /// Fills the lot length, the counting precision, both price steps and the lot size from the
        /// STEPS entry keyed by the security's Namebase. The numeric strings are parsed with the
        /// culture of instance 0. For example, a tickSize of "0.01" becomes 0.01 for both the
        /// currency and the USDT price step.
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            secItem.Board = BoardHitBtc;
            secItem.DlinnaLota = _dataHitBtc.STEPS[secItem.Namebase].precision;
            secItem.NumberFirstCountingResult = _dataHitBtc.STEPS[secItem.Namebase].precision;
            secItem.PriceStepCurrency = double.Parse(_dataHitBtc.STEPS[secItem.Namebase].tickSize, EtsInstance.GetInstanse(0).CultureInfo);
            secItem.PriceStepUsdt = double.Parse(_dataHitBtc.STEPS[secItem.Namebase].tickSize, EtsInstance.GetInstanse(0).CultureInfo);
            secItem.LotSize = double.Parse(_dataHitBtc.STEPS[secItem.Namebase].step, EtsInstance.GetInstanse(0).CultureInfo);
            // Market orders are enabled when a STEPS entry exists for the symbol.
            if (_dataHitBtc.STEPS[secItem.Namebase] != null)
                secItem.MarketOrderAllow = true;
            else
                secItem.MarketOrderAllow = false;
            securityTable.Add(secItem);
            return true;
        }

        /// <summary>
        /// Only symbols that have an entry in the helper's STEPS table are accepted.
        /// </summary>
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            if (_dataHitBtc.STEPS.ContainsKey(secItem.Namebase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skipped positions still return true, so the return value does not tell the caller
        /// whether the item was added.
        /// </summary>
        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            if (!DontPosition)
                positionSharesTable.Add(posItem);
            return true;
        }

        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            if (!DontPosition)
                positionFutureTable.Add(posItem);
            return true;
        }

        /// <summary>
        /// Money rows for shares are always added, while future money rows below respect
        /// DontFuture.
        /// </summary>
        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {
            
            moneyShareTable.Add(moneyItem);
            return true;
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            if (!DontFuture)
                moneyFutureTable.Add(moneyItem);
            return true;
        }

        /// <summary>
        /// An order with an empty ClientCode is rejected. A null ClientCode is not equal to "", so
        /// such an order is added.
        /// </summary>
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            if (orderItem.ClientCode == "")
                return false;
            orderTable.Add(orderItem);
            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // A deal whose number is already present is not added again.
            if (dealTable.FindIndex(o => o.DealNumber == dealItem.DealNumber) != -1)
                return false;
            dealTable.Add(dealItem);
            return true;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            if (stopItem.ClientCode == "")
                return false;
            stopTable.Add(stopItem);
            return true;
        }

        /// <summary>
        /// First copies the robot's session counter for this exchange into NumberTransaction. When
        /// SendTransaction is false it only reserves the next number. For example, a stored 5
        /// becomes 6 and "6" is returned. A cancel asks the helper to cancel by Id and returns
        /// null, the same value as a failure. Every other action is sent through the shared store,
        /// which returns the result.
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction,TradesOpen trade = null)
        {
            var session = paramOfTransaction.Bot.GetTerminalParamCrypto(NameExchange).Session;
            if (session == null)
                return null;
            if (session.ContainsKey(NameExchange))
                paramOfTransaction.Bot.GetTerminalParamCrypto(NameExchange).NumberTransaction = session[NameExchange];

            var info = paramOfTransaction.Bot.GetTerminalParamCrypto(NameExchange);
            if(info == null)
                return null;
            // A missing transaction number starts at 1 before any increment.
            if (info.NumberTransaction == null)
                info.NumberTransaction = 1;
            if (paramOfTransaction.SendTransaction == false)
                return (++info.NumberTransaction).ToString();

            var direction = paramOfTransaction.Direction == DirectionEnum.Buy ? "buy" : "sell";
            string type = "";
            // Modify and Cancel share one fixed label. New transactions are labelled from their
            // order type.
            switch (paramOfTransaction.ActionOfTransaction)
            {
                case ActionOfTransactionEnum.Modify:
                case ActionOfTransactionEnum.Cancel:
                    type = "модификация котировки";
                    break;
                case ActionOfTransactionEnum.Transaction:
                    type = OrderTypeToStr(paramOfTransaction.TypeOfTransaction);
                    break;
            }

            // The order parameters are built before the try block, so an exception raised while
            // building them is not caught or reported here.
            string param = _dataHitBtc.GetParamOrder(paramOfTransaction);

            try
            {
                if (paramOfTransaction.ActionOfTransaction == ActionOfTransactionEnum.Cancel)
                {
                    _dataHitBtc.CancelOrder(paramOfTransaction.Id);
                    return null;
                }
                else
                {
                    return ((Transactions.CryptoTransactionsClass) Transactions).SendOrderToServer(
                              paramOfTransaction,
                              trade,
                              type,
                              param,
                              _addAdditionalLogOfTrasaction,
                              info.NumberTransaction
                              );
                }
            }
            catch (Exception e)
            {
                TerminalMessage(this, new MessageEventArgs { Message = paramOfTransaction.Security.Instrument + ": TransactionOrder (" + type + ") - " + e.Message });
                return null;

            }
        }


        /// <summary>
        /// Keeps the session entry for this exchange at the highest trade number seen so far. For
        /// example, with a stored 4, trade 7 stores 7 and returns true, while trade 3 leaves 4 and
        /// returns false. The first trade is always stored.
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            var session = paramOfTransaction.Bot.GetTerminalParamCrypto(NameExchange).Session;
            if(session == null)
                return false;
            if (!session.ContainsKey(NameExchange))
            {
                session[NameExchange] = trade.NumberTransaction;
                return true;
            }
            if (session[NameExchange] < trade.NumberTransaction)
            {
                session[NameExchange] = trade.NumberTransaction;
                return true;
            }
          
            return false;
        }

        /// <summary>
        /// Has an effect only in websocket mode. In REST mode the timer's polling covers the same
        /// data.
        /// </summary>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            if (_dataHitBtc._isWebSocket)
            {
                _dataHitBtc.GetTickAndBookBySend();
            }
            
        }

        /// <summary>
        /// Returns the local machine time, not a time reported by the exchange.
        /// </summary>
        public override DateTime GetServerTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Writes each setting into the application settings under its Name, as a bool for bool
        /// settings and as a string for all others, and then persists them. The settings class must
        /// define a property for each Name, or the indexer throws
        /// SettingsPropertyNotFoundException.
        /// </summary>
        public override void SaveSettings()
        {
            for (int i = 0; i < TerminalSetting.Count; i++)
            {
                if (TerminalSetting[i].Type == "bool")
                    Settings.Default[TerminalSetting[i].Name] = (bool)TerminalSetting[i].EndPoint;
                else
                    Settings.Default[TerminalSetting[i].Name] = TerminalSetting[i].EndPoint.ToString();
            }
            Settings.Default.Save();
        }

        /// <summary>
        /// The reverse of SaveSettings. Bool values are assigned as the stored object, and all
        /// other values are converted to strings.
        /// </summary>
        public override void LoadSettings()
        {
            for (int i = 0; i < TerminalSetting.Count; i++)
            {
                if (TerminalSetting[i].Type == "bool")
                    TerminalSetting[i].EndPoint = Settings.Default[TerminalSetting[i].Name];
                else
                    TerminalSetting[i].EndPoint = Settings.Default[TerminalSetting[i].Name].ToString();
            }
        }

        /// <summary>
        /// Makes sure the robot has a session dictionary with an entry for this exchange that
        /// starts at 1. It then shares that same dictionary instance as this terminal's Session, so
        /// TransactionOrder and SetTransactionsPerSecond work on one counter.
        /// </summary>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            var info = brm.GetTerminalParamCrypto(NameExchange);
            if (info != null)
            {
                if (info.Session == null)
                    info.Session = new Dictionary<string, int>();
                if (info.Session.ContainsKey(NameExchange) == false)
                    info.Session.Add(NameExchange, 1);
                Session = info.Session;
            }
        }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
            return TerminalSetting;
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

        /// <summary>
        /// Applies each new deal to the first trade whose buy order, or else sell order, has a
        /// TransactionId equal to the deal's BaseOrderNumber, where the trade is opening, closing
        /// or modifying. The trade is skipped when its recorded ExtIdInt already equals the deal
        /// number, so once a deal is recorded it is not applied again.
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
            if (Transactions == null)
                return;
            for (int i = 0; i < Transactions.NewDeals.Count; i++)
            {                
                var trade =
                    brm.TradesOpens.items.FirstOrDefault(
                        p =>
                            p.OrderBuy != null && p.OrderBuy.TransactionId == Transactions.NewDeals[i].BaseOrderNumber && p.OrderBuy.ExtIdInt != Transactions.NewDeals[i].DealNumber &&
                            (p.StatusTrade == StatusTradeEnum.TradeOpening || p.StatusTrade == StatusTradeEnum.TradeClosing ||
                             p.StatusTrade == StatusTradeEnum.TradeModifying));
                if (trade != null)
                {
                    // Entry average adds the new amount before dividing. Example: 2 at 100, then 3
                    // at 110 gives 530/5 = 106. The volume is then stored as an int.
                    trade.OrderBuy.VolumeCurrencyTransaction += Transactions.NewDeals[i].Amount * Transactions.NewDeals[i].Price;
                    trade.AveragePriceEnter = trade.OrderBuy.VolumeCurrencyTransaction /
                                              (trade.OrderBuy.OrderVolume + Transactions.NewDeals[i].Amount);
                    // The cast truncates, so a volume of 2 plus a deal amount of 0.5 is stored as
                    // 2.
                    trade.OrderBuy.OrderVolume = (int)(trade.OrderBuy.OrderVolume + Transactions.NewDeals[i].Amount);
                    var chekorder =
                        brm.OrderSends.items.FirstOrDefault(
                            p => p.TransactionId == trade.OrderBuy.TransactionId);
                    // The deal number is recorded as ExtIdInt only when the robot's sent orders
                    // still contain this order.
                    if (chekorder != null)
                        trade.OrderBuy.ExtIdInt = Transactions.NewDeals[i].DealNumber;
                    // A deal flagged IsOpen completes the entry. Any other deal leaves the trade
                    // in the opening state.
                    if (Transactions.NewDeals[i].IsOpen)
                        trade.StatusTrade = StatusTradeEnum.TradeOpen;
                    else
                        trade.StatusTrade = StatusTradeEnum.TradeOpening;
                    brm.TradesOpens.UpdateTrade(trade);
                    continue;
                }
                // Проверка - что это ордер на закрытие трейда
                trade =
                    brm.TradesOpens.items.FirstOrDefault(
                        p =>
                            p.OrderSale != null && p.OrderSale.TransactionId == Transactions.NewDeals[i].BaseOrderNumber && p.OrderSale.ExtIdInt != Transactions.NewDeals[i].DealNumber &&
                            (p.StatusTrade == StatusTradeEnum.TradeOpening || p.StatusTrade == StatusTradeEnum.TradeClosing ||
                             p.StatusTrade == StatusTradeEnum.TradeModifying));
                if (trade != null)
                {
                    // Mirrors the entry side. Exit volume accumulates, and the average exit price
                    // is the accumulated value divided by the new total amount.
                    trade.OrderSale.VolumeCurrencyTransaction = trade.OrderSale.VolumeCurrencyTransaction + (Transactions.NewDeals[i].Amount * Transactions.NewDeals[i].Price);
                    trade.AveragePriceExit = trade.OrderSale.VolumeCurrencyTransaction /
                                            (trade.OrderSale.OrderVolume + Transactions.NewDeals[i].Amount);
                    trade.OrderSale.OrderVolume = (int)(trade.OrderSale.OrderVolume + Transactions.NewDeals[i].Amount);
                    var chekorder = brm.OrderSends.items.FirstOrDefault(p => p.TransactionId == trade.OrderSale.TransactionId);
                    if (chekorder != null)
                        trade.OrderSale.ExtIdInt = Transactions.NewDeals[i].DealNumber;
                    // On the close side, an IsOpen deal marks the trade closed, and otherwise the
                    // trade stays in the closing state.
                    if (Transactions.NewDeals[i].IsOpen)
                        trade.StatusTrade = StatusTradeEnum.TradeClosed;
                    else
                        trade.StatusTrade = StatusTradeEnum.TradeClosing;

                    brm.TradesOpens.UpdateTrade(trade);
                    continue;
                }
                else
                {
                    SendMes = true;
                }
            }
        }

        /// <summary>
        /// Each new balance order goes to the first of four matches, checked in order. The first is
        /// a trade being modified whose IdentificatorModificate equals the Id of any balance order.
        /// Next comes a trade whose Identificator equals the client code, then a buy order with the
        /// same base order number, and last a sell order. Filled and partially filled statuses move
        /// the trade to open, or to closed on the sell side.
        /// </summary>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            if (Transactions == null)
                return;
            for (int i = 0; i < Transactions.NewBalanceOrders.Count; i++)
            {
                var trademod = brm.TradesOpens.items.FirstOrDefault(o => Transactions.BalanceOrders.Any(k => k.Id == o.IdentificatorModificate));
                if (trademod != null)
                {
                    if (Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.Filled || Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.PartiallyFilled)
                        trademod.StatusTrade = StatusTradeEnum.TradeOpen;
                    int index = trademod.OrderBuy.OrderStatus.FindIndex(o => Transactions.NewBalanceOrders[i].StatusOrder.ToString() == o.ToString());
                    if (index != -1)
                    {
                        // x += (v - a) - x simply sets x to v - a. For example, a volume of 10
                        // with 4 still outstanding sets the executed volume to 6, whatever its
                        // earlier value, so applying it again gives the same result.
                        trademod.OrderBuy.VolumeCurrentExecuted += ((trademod.OrderBuy.OrderVolume - Transactions.NewBalanceOrders[i].Amount) - trademod.OrderBuy.VolumeCurrentExecuted);
                    }
                    trademod.OrderBuy.VolumeCurrentExecuted += ((trademod.OrderBuy.OrderVolume-Transactions.NewBalanceOrders[i].Amount) - trademod.OrderBuy.VolumeCurrentExecuted);
                    brm.TradesOpens.UpdateTrade(trademod);
                    continue;
                }
                trademod =
                    brm.TradesOpens.items.FirstOrDefault(
                        p => p.Identificator == Transactions.NewBalanceOrders[i].ClientCode);
                if (trademod != null)
                {
                    if (Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.Filled || Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.PartiallyFilled)
                        trademod.StatusTrade = StatusTradeEnum.TradeOpen;
                    // Statuses are appended, so a repeated status is stored again.
                    trademod.OrderBuy.OrderStatus.Add(Transactions.NewBalanceOrders[i].StatusOrder);
                    trademod.OrderBuy.VolumeCurrentExecuted += ((trademod.OrderBuy.OrderVolume - Transactions.NewBalanceOrders[i].Amount) - trademod.OrderBuy.VolumeCurrentExecuted);
                    brm.TradesOpens.UpdateTrade(trademod);
                    continue;
                }
                trademod =
                    brm.TradesOpens.items.FirstOrDefault(
                        p =>
                            p.OrderBuy.TransactionId == Transactions.NewBalanceOrders[i].BaseOrderNumber &&
                            p.OrderBuy.ExtIdInt != Transactions.NewBalanceOrders[i].OrderNumber);
                if (trademod != null)
                {
                    if (Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.Filled || Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.PartiallyFilled)
                        trademod.StatusTrade = StatusTradeEnum.TradeOpen;
                    trademod.OrderBuy.OrderStatus.Add(Transactions.NewBalanceOrders[i].StatusOrder);
                    // Records the exchange order number on the buy order. A later balance update
                    // for the same order number then fails this match and falls through to the
                    // sell-side check.
                    trademod.OrderBuy.ExtIdInt = Transactions.NewBalanceOrders[i].OrderNumber;
                    trademod.OrderBuy.VolumeCurrentExecuted += ((trademod.OrderBuy.OrderVolume - Transactions.NewBalanceOrders[i].Amount) - trademod.OrderBuy.VolumeCurrentExecuted);
                    brm.TradesOpens.UpdateTrade(trademod);
                    continue;
                }
                // Проверка - что это ордер на закрытие трейда
                trademod =
                    brm.TradesOpens.items.FirstOrDefault(
                        p =>
                            p.OrderSale != null && p.OrderSale.TransactionId == Transactions.NewBalanceOrders[i].BaseOrderNumber && p.OrderBuy.ExtIdInt != Transactions.NewBalanceOrders[i].OrderNumber);
                if (trademod != null)
                {
                    if (Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.Filled || Transactions.NewBalanceOrders[i].StatusOrder == StatusOrderEnum.PartiallyFilled)
                    {
                        trademod.StatusTrade = StatusTradeEnum.TradeClosed;
                    }
                    trademod.OrderSale.OrderStatus.Add(Transactions.NewBalanceOrders[i].StatusOrder);
                    trademod.OrderSale.ExtIdInt = Transactions.NewBalanceOrders[i].OrderNumber;
                    trademod.OrderSale.VolumeCurrentExecuted += ((trademod.OrderSale.OrderVolume - Transactions.NewBalanceOrders[i].Amount) - trademod.OrderSale.VolumeCurrentExecuted);
                    brm.TradesOpens.UpdateTrade(trademod);
                    continue;
                }
            }
            // The trades timer is refreshed only when the robot has at least one trade.
            if (brm.TradesOpens.items.Count != 0)
                brm.TradesOpens.UpdateTradesTimer();
        }

        #region Get methods

        /// <summary>
        /// For each security with a nonzero fair price, it resolves the platform instrument,
        /// preferring a margin pair whose second currency matches the helper's base pair. It then
        /// creates or updates the robot's position for that instrument.
        /// </summary>
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            GetSecurity();
            
            var table = GetTableCurrentParam();
            if (table == null)
                return;
            // Securities with a zero fair price are left out, so their positions are neither
            // created nor updated here.
            var par = table.Where(o => o.FairPrice != 0).ToList();
            for (int i = 0; i < par.Count; i++)
            {
                // Получить символ для получения инстурмента у виндовой платформы
                string namebaseCur = _dataHitBtc.GetBasePairMarginTrading(par[i].Namebase);
                // Получения инструмента у виндовой платформы
                string instr = brm.Shares.items.FirstOrDefault(
                    o => o.NameFull == par[i].NameFull && o.IsMarginCurrencyPair && o.SecondCurrencyName == namebaseCur)?.Instrument;
                if (string.IsNullOrEmpty(instr))
                    instr = par[i].Instrument;
                // Поиск позиции 
                IPositionShares posSecondTable = brm.PositionShares.items.FirstOrDefault(o => o.Instrument == instr);
                if (posSecondTable == null)
                {
                    // Если нет позиции то генерируем её 
                    var posItem = new PositionShares();
                    posItem.ClientCode = ClientCode;
                    posItem.NumberAccount = "1";
                    posItem.Description = NameExchange;
                    posItem.TypeAccount = TypeAccountEnum.Main;
                    posItem.Instrument = instr;
                    posItem.Asset = par[i].Instrument;
                    posItem.StartBuy = 0;
                    posItem.StartSell = 0;
                    posItem.ProfitAndLoss = par[i].ProfitAndLoss;

                    List<ExtremElement> line = brm.ListExtremElements.GetDataUseNameAndTF(posItem.Instrument, brm.TimeFrame);
                    if (line.Count != 0)
                    {
                        // The day change compares the fair price with the last extreme price for
                        // the robot's timeframe. For example, a fair price of 105 against a last
                        // price of 100 gives 5. The year change uses ProfitAndLoss as its base in
                        // the same way.
                        posItem.ProfitInPercentDayChange = (par[i].FairPrice - line[line.Count - 1].price) / line[line.Count - 1].price * 100;
                        posItem.ProfitInPercentYearChange = ((par[i].FairPrice - posItem.ProfitAndLoss) / posItem.ProfitAndLoss) * 100;
                    }
                    else
                    {
                        posItem.ProfitInPercentDayChange = 0;
                        posItem.ProfitInPercentYearChange = 0;
                    }
                    posItem.DoubleCurrentPos = par[i].CurrentPos;
                    posItem.DoubleSellSumm = par[i].SellSumm;
                    posItem.DoubleBuySumm = par[i].BuySumm;
                    posItem.BlockedPositionCount = 0;
                    posItem.BlockedPositionSell = 0;
                    posItem.BlockedPositionBuy = 0;
                    posItem.UnboundPlannedPositionCount = 0;
                    posItem.UnboundPlannedBuy = 0;
                    posItem.UnboundPlannedSell = 0;
                    posItem.MicexCode = par[i].MicexClassCode;
                    brm.PositionShares.items.Add(posItem);
                    // Creating a position ends the whole call, so the remaining securities are
                    // handled on later calls.
                    return;
                }
                posSecondTable.DoubleCurrentPos = par[i].CurrentPos;
                posSecondTable.DoubleSellSumm = par[i].SellSumm;
                posSecondTable.DoubleBuySumm = par[i].BuySumm;
                posSecondTable.ProfitAndLoss = par[i].ProfitAndLoss;
                List<ExtremElement> line1 = brm.ListExtremElements.GetDataUseNameAndTF(posSecondTable.Instrument, brm.TimeFrame);
                if (line1.Count != 0)
                {
                    posSecondTable.ProfitInPercentDayChange = (par[i].FairPrice - line1[line1.Count - 1].price) / line1[line1.Count - 1].price * 100;
                    posSecondTable.ProfitInPercentYearChange = ((par[i].FairPrice - posSecondTable.ProfitAndLoss) / posSecondTable.ProfitAndLoss) * 100;
                }
                else
                {
                    posSecondTable.ProfitInPercentDayChange = 0;
                    posSecondTable.ProfitInPercentYearChange = 0;
                }
            }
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
            return GetOrders();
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

        /// <summary>
        /// When the cache is empty, it asks the helper for active orders and returns the helper's
        /// cache. TimeSpan.Seconds is the seconds component, not TotalSeconds, so an interval of 1
        /// minute 3 seconds counts as 3 here.
        /// </summary>
        public override List<IOrders> GetOrders()
        {
            if (_dataHitBtc.CachedOrders.Count == 0)
            {
                // Убираем таймер для запроса активных ордеров
                if (_dsTimer.Interval.Seconds > 5)
                    _dsTimer.Interval = TimeSpan.FromSeconds(1);
                _dataHitBtc.GetActiveOrders();
            }

            return _dataHitBtc.CachedOrders;
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing is cached. It filters by instrument
        /// only, and clientCode does not take part in the filter.
        /// </summary>
        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            if (_dataHitBtc.CachedOrders.Count == 0)
                return null;
            return _dataHitBtc.CachedOrders.Where(x => x.Instrument == instrument).ToList();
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
        /// Refreshes the securities through the helper before returning its list.
        /// </summary>
        public List<ISecurity> GetAllSecurity()
        {
            _dataHitBtc.GetSecurity();
            return _dataHitBtc.Securities;
        }
        //--------------------------Get actual data---------------------
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            var secur = new Security();
            if (_dataHitBtc.Securities == null || _dataHitBtc.Securities.Count == 0)
                return secur;

            for (var i = 0; i < _dataHitBtc.Securities.Count; i++)
            {
                if(_dataHitBtc.Securities[i].Instrument == instrument && (_dataHitBtc.Securities[i].ClassCode == classCode || classCode == ""))
                    return _dataHitBtc.Securities[i];
            }

            return secur;
        }

        public string GetOrderBookTestProxy()
        {
            // Uses the first symbol of the comma-separated instrument setting. For example,
            // "BTCUSD,ETHUSD" gives "BTCUSD". The request goes through the proxy when the UseProxy
            // setting cached at construction is true.
            string symbol = TerminalSetting[3].EndPoint.ToString().Split(new [] {','})[0];
            var url = String.Format("{0}/api/2/public/orderbook/{1}", TerminalSetting[0].EndPoint, symbol);
            return _dataHitBtc.SendHttpClient(url, "GET", _useProxy);
        }

        public string GetSecurityTestProxy()
        {
            string symbol = TerminalSetting[3].EndPoint.ToString().Split(new[] { ',' })[0];
            var url = String.Format("{0}/api/2/public/symbol/{1}", TerminalSetting[0].EndPoint, symbol);
            return _dataHitBtc.SendHttpClient(url, "GET", _useProxy);
        }

        public string GetTickTestProxy()
        {
            string symbol = TerminalSetting[3].EndPoint.ToString().Split(new [] {','})[0];
            var url = String.Format("{0}/api/2/public/ticker/{1}", TerminalSetting[0].EndPoint, symbol);
            return _dataHitBtc.SendHttpClient(url, "GET", _useProxy);
        }
        #endregion

        /// <summary>
        /// Loaded or created per exchange name in the constructor.
        /// </summary>
        public CryptoProxyExhange ProxyInfoExchange { get; set; }



        public override void GetSymbolsSupplyData()
        {
            // Must run before GetTimeFramesSupplyData, which reads the supply data stored here.
            _dataHitBtc.SupplyData = SupplyDataHitBtc.GetSupplyData();
        }

        public override List<String> GetTimeFramesSupplyData()
        {
            return _dataHitBtc.SupplyData.TimeFrames;
        }

        /// <summary>
        /// Blocks the calling thread on the helper's task through Result, and a failure of that
        /// task surfaces as an AggregateException.
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, String timeFrame, DateTime dateStart, DateTime dateEnd,
            int deep, ForeignInstrumentModel instr = null)
        {
            return _dataHitBtc.GetHistoryData(symbol, timeFrame, dateStart, dateEnd, deep).Result;
        }
    }
}
