/*
 * Connects a trading terminal to BitMEX through a DataBitmex helper. Connect loads the instrument
 * list into a private securities table and, if that yields rows, starts a background worker that
 * keeps refreshing the instruments and, for each configured key pair, that account's positions,
 * orders and deals. The four private lists are the shared state: the Add overrides merge rows into
 * them by a key, and the GetTable overrides hand them out through Rows. Robot orders reach the
 * exchange through TransactionOrder and SendTransaction, and withdrawal failures are reported as
 * terminal messages.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using BelbeNor;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;

using IOrder = BelbeNor.Table.IOrders;
using Order = BelbeNor.Table.TableClass.Orders;

#endregion

namespace Adapter.CryptoMarket.CryptoBitmex
{
    #region ClassSign

    /// <summary>
    /// Коннектор BitMEX: котировки инструментов, затем опрос в фоне (котировки, остатки, заявки и
    /// исполнения счетов; ключи: Account - публичный, ClientCode - секретный); заявки роботов и
    /// вывод средств уходят на биржу.
    /// </summary>
    public class BitmexClass : AbstractTerminal, IProxyTest
    {
        /// <summary>
        /// Created in the constructor with this instance passed in, and every exchange call goes
        /// through it. Its Error property is read after a failed call to build exceptions and
        /// messages.
        /// </summary>
        private DataBitmex _dataBitmex;
        /// <summary>
        /// Prefixes every terminal message and is passed to the account polling and order placing
        /// helpers.
        /// </summary>
        public string NameExchange;
        /// <summary>
        /// Created on the first Connect and reused by later ones. Disconnect cancels it through
        /// CancelAsync.
        /// </summary>
        private BackgroundWorker woker;
        private BackgroundWorker wokerPrivate;
        private DispatcherTimer _dsTimer;
        private DispatcherTimer _dsTimerPrivate;
        private bool _isConnectorPrivate;
        private string _pub;
        private string _sec;
        /// <summary>
        /// Set only at the end of a poll cycle, after both the ticker refresh and the account
        /// refresh succeed. If either one throws, it keeps the time of the last full cycle.
        /// </summary>
        private DateTime _lastDateUpdate;
        private int _lastCount;
        private string _instr;
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        private bool _useProxy;
        private bool _firstInit;
        private DateTime _lastTestReqest;
        private bool update;
        private bool IsUpdateReferalBalance;
        private bool _existActiveOrders;
        private bool _newActiveOrder;
        private DateTime _lastTestReqestOrder;
        internal List<Order> CancelOrders;
        internal bool CancelOrder;
        
        private bool CheckCancelOrder;
        public bool SendMes;
        /// <summary>
        /// Holds the message of the last exception passed to ConnectError. A later successful
        /// connect does not clear it.
        /// </summary>
        public string Error;
        public double DifTime;

        #region Constructor

        /// <summary>
        /// Public constructor.
        /// </summary>
        public BitmexClass()
        {
            NameExchange = "Bitmex";
            _dataBitmex = new DataBitmex(this);
        }

        #endregion

        /// <summary>
        /// Адрес REST биржи из настроек подключения
        /// </summary>
        public string UrlApi => ExchangeUrl("https://www.bitmex.com");

        /// <summary>
        /// Securities matched by Seccode. SetTicker fills it on Connect and again on every poll
        /// cycle.
        /// </summary>
        private readonly List<ISecurity> _securities = new List<ISecurity>();
        /// <summary>
        /// Positions matched by Account and Symbol, filled per key pair in WorkPrivate.
        /// </summary>
        private readonly List<IPositionShares> _positions = new List<IPositionShares>();
        /// <summary>
        /// Orders matched by Number. WorkPrivate fills it while polling, and TransactionOrder also
        /// passes it to PlaceOrder.
        /// </summary>
        private readonly List<IOrder> _orders = new List<IOrder>();
        /// <summary>
        /// Deals matched by NumberTrade, filled per key pair in WorkPrivate.
        /// </summary>
        private readonly List<IDeals> _deals = new List<IDeals>();

        #region Methods

        public override void ExecuteUserConnector(string path)
        {
            
        }

        /// <summary>
        /// Set ticker
        /// </summary>
        private void SetTicker()
        {
            // A null ticker list becomes an exception carrying DataBitmex.Error. Connect's catch
            // then routes it to ConnectError, and inside Work the same method is the error
            // callback.
            var tickers = _dataBitmex.GetTickers() ?? throw new Exception(_dataBitmex.Error);
            // Each ticker goes through AddSecurity, which matches existing rows by Seccode.
            foreach (var security in tickers)
                AddSecurity(_securities, security);
        }

        /// <summary>
        /// Котировки инструментов, затем опрос биржи в фоне
        /// </summary>
        public override bool Connect()
        {
            try
            {
                // Tickers must load before IsConnect is computed, because the check below reads
                // the table this call fills.
                SetTicker();
                // True only when the securities table has rows. An empty ticker list therefore
                // leaves the connector disconnected and starts no worker, and no error message is
                // sent.
                IsConnect = GetTableCurrentParam().Count > 0;
            }
            catch (Exception ex)
            {
                // Marks the connector disconnected, stores Error and sends a message. The method
                // then returns false without starting the worker.
                ConnectError(ex);
                return false;
            }
            // опрос биржи в фоне
            if (woker == null)
            {
                // DoWork is subscribed only when the worker is first created, so calling Connect
                // again does not attach Work a second time.
                woker = new BackgroundWorker { WorkerSupportsCancellation = true };
                woker.DoWork += Work;
            }
            // RunWorkerAsync throws InvalidOperationException while the worker is still busy. This
            // check makes a repeated Connect leave a running poll alone, for example when a
            // Disconnect has not yet taken effect.
            if (IsConnect && !woker.IsBusy)
                woker.RunWorkerAsync();
            return IsConnect;
        }
        
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            
        }

        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
        }

        private void Work(object sender, DoWorkEventArgs e)
        {
            // Each cycle refreshes the tickers, then every account, then the timestamp.
            // ConnectError is the error callback, so a failing cycle also sets IsConnect to false.
            PollExchange(woker, () => { SetTicker(); WorkPrivate(); _lastDateUpdate = DateTime.Now; }, ConnectError);
        }

       

        #region private methods
        private void SetSecurity(LoadHisrotyTick pair)
        {
           
        }
        
       
        private void WorkPrivate(object sender, DoWorkEventArgs e)
        {
        }

        private void CheckReferalBalance()
        {

        }
        private void AddOrderBalance(IOrder order)
        {
            
        }
        private bool CheckUpdate()
        {
            return true;
        }
        /// <summary>
        /// wokerPrivate
        /// </summary>
        private void WorkPrivate()
        {
            // Every key pair is polled separately, using that pair's Account and ClientCode. The
            // order and deal callbacks ignore their symbols argument and fetch everything for the
            // account.
            foreach (var pair in KeyPairs)
                PollAccount(pair, NameExchange, _positions, _orders, _deals,
                    () => _dataBitmex.GetAccountInfo(pair.Account, pair.ClientCode),
                    symbols => _dataBitmex.GetActiveOrders(pair.Account, pair.ClientCode),
                    symbols => _dataBitmex.GetUserDeals(pair.Account, pair.ClientCode));
        }
        /// <summary>
        /// Withdraw money
        /// </summary>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // The result of DataBitmex.Withdraw is returned as is. Only a false result produces a
            // message, and that message includes DataBitmex.Error.
            if (_dataBitmex.Withdraw(withdrawModel))
                return true;
            TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " Withdraw: " + _dataBitmex.Error });
            return false;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            // Forwards the caller's model to DataBitmex, with no error reporting at this level.
            _dataBitmex.GetWallet(withdrawModel);
        }
        #endregion

        /// <summary>
        /// Connect error
        /// </summary>
        private void ConnectError(Exception ex)
        {
            // Shared by Connect and the poll loop. If ex.Message is "Timeout", for example, the
            // terminal message reads "Bitmex Timeout".
            IsConnect = false;
            Error = ex.Message;
            TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " " + ex.Message });
        }

        public override void Disconnect()
        {
            // CancelAsync only sets CancellationPending, so a cycle already in progress may still
            // finish. The cached tables are not cleared here.
            woker?.CancelAsync();
            IsConnect = false;
        }

        #endregion
        /// <summary>
        /// Get setting Connect terminal
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm) { return true; }

        #region Methods Add
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Строка заменяет строку того же инструмента
            return SetRow(securityTable, secItem, s => s.Seccode == secItem.Seccode);
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            // Because Account is part of the key, the same symbol held on two accounts gives two
            // separate rows.
            return SetRow(positionSharesTable, posItem, p => p.Account == posItem.Account && p.Symbol == posItem.Symbol);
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

        public override bool AddOrder(List<IOrder> orderTable, IOrder orderItem)
        {
            // Orders are keyed by Number alone.
            return SetRow(orderTable, orderItem, o => o.Number == orderItem.Number);
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // Deals are keyed by NumberTrade alone.
            return SetRow(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }
        #endregion


        #region Transaction

        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // The place and cancel calls go to PlaceOrder as callbacks, and the error text is a
            // lambda too. Error is therefore read when PlaceOrder asks for it, after the call that
            // failed, not when this line runs.
            return PlaceOrder(paramOfTransaction, _orders, NameExchange, () => _dataBitmex.PostNewOrder(paramOfTransaction),
                () => _dataBitmex.CancelOrder(paramOfTransaction), () => _dataBitmex.Error);
        }
        /// <summary>
        /// Set the time of fulfillment of the transaction
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
           
            return true;
        }
        private int GetBaseTimeFrameToConvert(int timeFrame, string typeTimeFrame)
        {
          
            return 0;
        }

        #endregion

        #region Subscribe

        /// <summary>
        /// Subscribe to ticks and quotes.
        /// </summary>
        /// <param name="brm">Robot settings.</param>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            
        }

        #endregion

        #region Get server time
        public override DateTime GetServerTime()
        {
            // Биржа работает по времени компьютера
            return DateTime.Now;
        }
        #endregion

        #region Method save load
        public override void SaveSettings()
        {
            // Settings go through the shared exchange helpers in the base class.
            SaveExchangeSettings();
        }

        public override void LoadSettings()
        {
            LoadExchangeSettings();
        }
        #endregion

        #region Send Transaction
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            // Robot transactions are handed to the base class SendRobotOrder together with the
            // translation parameters.
            SendRobotOrder(brm, inn);
        }
        #endregion

        #region Terminal Setting

        /// <summary>
        /// Get terminal setting
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Подключения биржи
            return ListTerminalInfo.ToList();
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            // Removes the setting directly from ListTerminalInfo, whereas adding goes through
            // AddExchangeSetting.
            ListTerminalInfo.Remove(setiing);
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            AddExchangeSetting(setiing);
        }

        #endregion

        #region Execute Partial Order

        /// <summary>
        /// Execute Partial Order
        /// </summary>
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {

        }

        #endregion

        #region Set Positions, dealTradeList, tables for money, stops, balances, etc
        /// <summary>
        /// Set positions
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)        
        {
            // Passes the current deal table to the robot's deal list.
            SetRobotDeals(brm, GetTableDeals());
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            // Passes the current order table to the robot for status and balance updates.
            SetRobotOrders(brm, GetTableOrders());
        }

        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            SetRobotPosition(brm);
        }

        #endregion

        #region Get tables

        public override List<ISecurity> GetTableCurrentParam()
        {
            // Таблицы, которых у биржи нет, отдают null
            return Rows(_securities);
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
           
            return null;
        }

        public override List<IOrder> GetTableOrders()
        {
            return Rows(_orders);
        }

        public override List<IStop> GetTableStopOrders()
        {
         

            return null;
        }

        public override List<IDeals> GetTableDeals()
        {
            return Rows(_deals);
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
            return Rows(_positions);
        }

        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            return null;
        }

        public override List<IPositionFutures> GetTablePositionFutures()
        {
         

            return null;
        }

        #endregion

        #region Get and Post OrdersConnect

        /// <summary>
        /// Get orders
        /// </summary>
        public override List<IOrder> GetOrders()
        {
            return GetTableOrders();
        }
       
        public override List<IOrder> GetOrders(string clientCode, string instrument)
        {
            // The instrument argument is compared with each order's Symbol. The method returns a
            // new filtered list.
            return GetTableOrders().Where(o => o.ClientCode == clientCode && o.Symbol == instrument).ToList();
        }

        public override IList<IStop> GetStops()
        {
            return null;
        }

        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return null;
        }
        #endregion

        #region get security
        /// <summary>
        /// Get all security.
        /// </summary>
        public List<ISecurity> GetAllSecurity()
        {
            return null;
        }  
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // classCode is ignored. The result is the first row with a matching Seccode, or null
            // when none matches.
            return GetTableCurrentParam().FirstOrDefault(s => s.Seccode == instrument);
        }
        #endregion

        #region ProxyTest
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

        public CryptoProxyExhange ProxyInfoExchange { get; set; }

        #endregion
        #region Get HistoryData
        /// <summary>
        /// Get Data Supply
        /// </summary>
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
        #endregion

    }
    #endregion
}
