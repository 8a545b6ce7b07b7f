using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelbeNor;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using TableClass = BelbeNor.Table.TableClass;
using Adapter.Config;

namespace Adapter.CryptoMarket.CryptoYobit

{
    public class YobitClass : AbstractTerminal, IProxyTest
    {
        private DataYobit _data;
        public string NameExchange = "Yobit";
        BackgroundWorker woker = new BackgroundWorker();
        BackgroundWorker wokerPrivate = new BackgroundWorker();
        System.Windows.Threading.DispatcherTimer _dsTimer = new System.Windows.Threading.DispatcherTimer();
        System.Windows.Threading.DispatcherTimer _dsTimerPrivate = new System.Windows.Threading.DispatcherTimer();
        bool _isConnectorPrivate = false;
        DateTime _lastDateUpdate;
        int _lastCount = 100;
        string _instr;
        int _historyDeep;
        int _tickDeep;
        int _glassDeep;
        bool _useProxy = false;
        bool _firstInit = true;

        /// <summary>
        /// Адрес справочника пар
        /// </summary>
        public string UrlExchangeInfo = "https://yobit.net/api/3/info";

        public YobitSettings Settings { get; } = new YobitSettings();

        /// <summary>
        /// Демо-счет и сдвиг его времени от времени биржи
        /// </summary>
        public bool IsDemo;
        public TimeSpan DemoTimeDiff;

        public YobitUtil Util { get; }

        public class YobitSettings
        {
            /// <summary>
            /// Торговать по локальному времени
            /// </summary>
            public bool UseTradeLocalTime { get; set; }
        }

        /// <summary>
        /// Сообщения коннектора
        /// </summary>
        public class YobitUtil
        {
            private readonly YobitClass _terminal;

            public YobitUtil(YobitClass terminal)
            {
                _terminal = terminal;
            }

            public void OnLogMessage(EtsLogSeverity severity, string message)
            {
                _terminal.TerminalMessage(_terminal, new MessageEventArgs { Message = severity + " " + message });
            }
        }




        public YobitClass()
        {
            Util = new YobitUtil(this);
        }

        DateTime _lastTestReqest;
        public override void ExecuteUserConnector(string path)
        {
            
        }

        private void SetTicker()
        {
            

        }

        public override bool Connect()
        {
            // Always reports success without opening any connection, so callers that gate on this
            // result carry on as if the exchange link were live.
            return true;
        }

        bool update = true;
        bool _isGetTickers = false;
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
           

        }

        bool IsUpdateReferalBalance = false;
        bool _existActiveOrders = true;
        bool _newActiveOrder = false;
        DateTime _lastTestReqestOrder;
        internal List<TableClass.Orders> CancelOrders = new List<TableClass.Orders>();
        internal bool CancelOrder = false;
        private bool CheckCancelOrder = false;

        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {

        }
        public bool SendMes = false;
        public string Error;
        public double DifTime;

        private void Work(object sender, DoWorkEventArgs e)
        {
            
        }

        private void WorkPrivate(object sender, DoWorkEventArgs e)
        {
        }

        private void CheckReferalBalance()
        {
        }

        private void AddOrderBalance(IOrders order)
        {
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
            // Returns true although no transfer is made; a caller cannot tell from this result
            // whether funds moved.
            return true;

        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            
        }

        private void ConnectError(Exception ex)
        {
            
            
        }

        public override void Disconnect()
        {

            
        }

        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            

            return true;

        }

        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Every Add* override returns true without touching the table passed in, so the list
            // keeps exactly the rows it had before the call.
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
        #region translate

        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            

            // Returns null rather than a transaction identifier, so callers that read or parse the
            // returned text must handle null.
            return null;
        }

        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            
                // Always reports that the transactions-per-second check passed, so no rate limit
                // is applied here.
                return true;
           
        }



        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
           
            
        }

        #endregion

        public override DateTime GetServerTime()
        {
            // Returns default(DateTime), which is DateTime.MinValue; any time difference computed
            // against it will be very large.
            return default(DateTime);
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
            // The Get* table accessors in this class return null rather than an empty list, so
            // enumerating a result without a null check throws.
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
            return;
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {

            
        }

        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            return;
        }

        public override List<ISecurity> GetTableCurrentParam()
        {
           // Null here as well; code that builds instrument or quote tables from this result must
           // treat null as no data.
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

        /// <summary>
        /// Both GetOrders overloads return null whatever the client code or instrument, so a
        /// filtered lookup looks the same as an unfiltered one.
        /// </summary>
        public override List<BelbeNor.Table.IOrders> GetOrders()
        {
           return null;
        }

        public override List<BelbeNor.Table.IOrders> GetOrders(string clientCode, string instrument)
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


        public List<ISecurity> GetAllSecurity()
        {
            return null;
        }

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
           // No instrument is ever found; a null result cannot be told apart from an unknown
           // symbol.
           return null;
            
        }


        /// <summary>
        /// The three proxy test probes return null instead of a response body, so a proxy check
        /// that expects text receives none.
        /// </summary>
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

        /// <summary>
        /// Only auto-property in the class with real storage; the value set here is kept but
        /// nothing else in the class reads it.
        /// </summary>
        public CryptoProxyExhange ProxyInfoExchange { get; set; }



        #region . History .

        public override void GetSymbolsSupplyData()
        {
          
        }
        public override List<string> GetTimeFramesSupplyData()
        {
            // Null rather than an empty list of timeframes, so a picker bound to this result gets
            // no items collection at all.
            return null;
        }

        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            // No candles are produced for any symbol, timeframe, date range or depth; callers
            // receive null, not an empty series.
            return null;
           
        }
        #endregion
    }
}
