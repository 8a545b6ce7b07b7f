#region

using System;
using System.Collections.Generic;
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
    /// Every member of this connector is a placeholder, so it only satisfies the AbstractTerminal
    /// and IProxyTest contracts. Callers get true, null, 0 or default(DateTime) no matter what they
    /// pass, and nothing reaches the exchange.
    /// </summary>
    public class BitmexClass : AbstractTerminal, IProxyTest
    {
        private DataBitmex _dataBitmex;
        public string NameExchange;
        /// <summary>
        /// Background workers for the public and private data loops. The Work handlers run on
        /// thread-pool threads, not the UI thread.
        /// </summary>
        private BackgroundWorker woker;
        private BackgroundWorker wokerPrivate;
        /// <summary>
        /// DispatcherTimer ticks run on the dispatcher thread that created the timer. Handlers
        /// wired to these timers may therefore touch WPF-bound state directly.
        /// </summary>
        private DispatcherTimer _dsTimer;
        private DispatcherTimer _dsTimerPrivate;
        private bool _isConnectorPrivate;
        private string _pub;
        private string _sec;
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
        /// <summary>
        /// Orders waiting for cancellation. Internal visibility lets other types in the assembly
        /// fill this list, though nothing here initialises it, so it starts as null.
        /// </summary>
        internal List<Order> CancelOrders;
        internal bool CancelOrder;
        
        private bool CheckCancelOrder;
        public bool SendMes;
        public string Error;
        public double DifTime;

        #region Constructor

        /// <summary>
        /// Public constructor.
        /// </summary>
        public BitmexClass()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Accepts a connector path and ignores it.
        /// </summary>
        public override void ExecuteUserConnector(string path)
        {
            
        }

        /// <summary>
        /// Set ticker
        /// </summary>
        private void SetTicker()
        {
        }

        /// <summary>
        /// Left empty, like Disconnect. Calling connect and disconnect in any order has no side
        /// effects.
        /// </summary>
        public override bool Connect()
        {
            
           // Connect always reports success even though no connection is opened. A caller that
           // gates on this value will go on to use tables that come back null.
           return true;
        }
        
        /// <summary>
        /// Public so it can be wired as a DispatcherTimer Tick handler. It does nothing, so the
        /// timer has no effect.
        /// </summary>
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            
        }

        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
        }

        private void Work(object sender, DoWorkEventArgs e)
        {
            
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
            // Always reports that an update is due, so a caller that polls on this flag never
            // skips a cycle.
            return true;
        }
        /// <summary>
        /// wokerPrivate
        /// </summary>
        private void WorkPrivate()
        {
           
        }
        /// <summary>
        /// Withdraw money
        /// </summary>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
           
            // Reports a successful withdrawal without sending a request. The withdrawModel is not
            // read or changed.
            return true;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            
        }
        #endregion

        /// <summary>
        /// Connect error
        /// </summary>
        private void ConnectError(Exception ex)
        {

        }

        public override void Disconnect()
        {
            
        }

        #endregion
        /// <summary>
        /// Get setting Connect terminal
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm) { return true; }

        #region Methods Add
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
           
            // The Add methods accept every item and leave the passed table untouched. The true
            // result does not mean the item was stored.
            return true;
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            // Every security is accepted as addable to all tables.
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

        public override bool AddOrder(List<IOrder> orderTable, IOrder orderItem)
        {
            
            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            
            return true;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            // Stop orders are accepted as well, even though GetStops returns no collection.
            return true;
        }
        #endregion


        #region Transaction

        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
           // A null transaction result is returned for every order. Callers must not treat null as
           // an identifier they can cancel or track.
           return null;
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
          
            // Always 0 for any timeFrame and typeTimeFrame. A caller that divides by the base
            // timeframe to convert candles would get a DivideByZeroException.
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
            // Returns default(DateTime), which is DateTime.MinValue, instead of a server clock.
            // Any offset worked out from it, such as against DateTime.Now, comes out as roughly
            // two thousand years.
            return default(DateTime);
        }
        #endregion

        #region Method save load
        public override void SaveSettings()
        {
            
        }

        public override void LoadSettings()
        {
          
        }
        #endregion

        #region Send Transaction
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
           
        }
        #endregion

        #region Terminal Setting

        /// <summary>
        /// Get terminal setting
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Null rather than an empty list. Code that enumerates the terminal settings must
            // check for null first.
            return null;
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            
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
           
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            
        }

        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            
        }

        #endregion

        #region Get tables

        public override List<ISecurity> GetTableCurrentParam()
        {
         
            // Each table getter returns null rather than an empty list. Callers have to null-check
            // before they iterate or count.
            return null;
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
           
            return null;
        }

        public override List<IOrder> GetTableOrders()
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

        #endregion

        #region Get and Post OrdersConnect

        /// <summary>
        /// Get orders
        /// </summary>
        public override List<IOrder> GetOrders()
        {
    
            // No order collection exists, so the unfiltered and the filtered overloads both return
            // null.
            return null;
        }
       
        public override List<IOrder> GetOrders(string clientCode, string instrument)
        {
            return null;
        }

        public override IList<IStop> GetStops()
        {
            // Stops follow the same rule as orders: null for both overloads.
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
            // Returns null rather than an empty list of instruments.
            return null;
        }  
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // No lookup is performed. Any instrument and classCode yields null.
            return null;
        }
        #endregion

        #region ProxyTest
        public string GetOrderBookTestProxy()
        {
            // The proxy test probes return null instead of a response body. A tester comparing
            // against expected content will see every proxy as failing.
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

        /// <summary>
        /// Holds proxy settings for the exchange. No member of this class reads it.
        /// </summary>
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

            // No timeframes are offered, and the result is null rather than empty.
            return null;
        }
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            // No candles are loaded. Null is returned regardless of the date range, deep or instr.
            return null;
        }
        #endregion

    }
    #endregion
}
