using System.Security.Cryptography;
using Adapter.Model.CryptoProxy;
using System.Windows;
using System.Media;
using System.Net.Http;


namespace Adapter.CryptoMarket.CryptoYobit
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using Newtonsoft.Json;
   using Newtonsoft.Json.Linq;
   using BelbeNor.Models.TimeFrameTransformModel;
   using System.ComponentModel;
   using System.Windows.Threading;
   using System.Windows.Controls;
   using DralaTec.Model;
   using BelbeNor.Table.TableClass;
   using BelbeNor.Table;
   using BelbeNor;
   using DralaTec.Model.OrderAndStopOrderModels;
   using BelbeNor.Terminals;
   using Adapter.Model;
   using Adapter.Config;

    /// <summary>
    /// Exchange terminal for the robot platform that also answers proxy tests. Many members return
    /// a fixed value (true, null or default) without contacting the exchange.
    /// </summary>
    public class KucoinClass : AbstractTerminal, IProxyTest
    {
       #region Private field
       
        private DataKucoin _data;
        public string NameExchange;
        private BackgroundWorker woker;
        private BackgroundWorker wokerPrivate;
        private DispatcherTimer _dsTimer;
        private DispatcherTimer _dsTimerPrivate;
        private bool _isConnectorPrivate;
        private DateTime _lastDateUpdate;
        private int _lastCount;
        private string _instr;
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        private bool _useProxy;
        private bool _firstInit;
        /// <summary>
        /// Starts ten seconds before construction, so the first comparison against the current time
        /// already sees a ten-second gap.
        /// </summary>
        private DateTime _lastTestReqest= DateTime.Now.AddSeconds(-10);
        private bool update;
        private bool IsUpdateReferalBalance;
        private bool _existActiveOrders;
        private bool _newActiveOrder;
        /// <summary>
        /// Same ten-second head start as _lastTestReqest, kept separately for order requests.
        /// </summary>
        private DateTime _lastTestReqestOrder= DateTime.Now.AddSeconds(-10);
        #endregion
        #region Public field
        
        public bool SendMes;
        public string Error;
        private DateTime _lastTimeUpdateSecurity;
        public double _difTime;
        #endregion
        #region Constructor
        
        public KucoinClass()
        {
            _data = new DataKucoin(this) {DataLoadHisrotyTicks = new List<LoadHisrotyTick>()};
        }

        /// <summary>
        /// Адрес API из настроек терминала (путь), иначе адрес биржи
        /// </summary>
        public string UrlApi => ListTerminalInfo.Select(t => t.Path).FirstOrDefault(p => !string.IsNullOrEmpty(p)) ?? "https://api.kucoin.com";

        private List<ISecurity> _securities = new List<ISecurity>();

        #endregion
        public override void ExecuteUserConnector(string path)
        {
           
        }
        #region Set Ticker
        
        private void SetTicker()
        {
           
        }
        #endregion
        #region Connect
        
        public override bool Connect()
        {
            try
            {
                _data.GetServerTime();
                _difTime = _data._difTime;
                _securities = _data.GetTickers();
                IsConnect = _securities.Count > 0;
            }
            catch (Exception ex)
            {
                IsConnect = false;
                TerminalMessage(this, new MessageEventArgs {Message = ex.Message});
            }
            return IsConnect;
        }

        #endregion

        #region 4 Timers of Connection Cryptsy and MainWindow

        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            
        }
       
        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
           
        }
        #endregion
        #region Backgrounds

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

        #endregion
        #region Method
       
        private bool CheckUpdate()
        {
            // Always true, so any branch gated on it always runs.
            return true;
        }

        private void WorkPrivate()
        {
           
        }
       
        #endregion
        #region Methood Virtual

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // Returns true for any model, including null, and sends nothing, so a true result does
            // not mean funds moved.
            return true;
        }
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
           
        }
        private string ChangeChar(string symbol)
        {
            // Returns null for every symbol; a caller that dereferences the result throws
            // NullReferenceException.
            return null;
        }
        private void ConnectError(Exception ex)
        {
           
        }

        #endregion
        #region Disconnect
        
        public override void Disconnect()
        {
           
        }
        #endregion
        #region Get Connect
        
        /// <summary>
        /// Получение информации о состоянии подключения
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Always reports the terminal as connected, whatever the robot model holds.
            return true;
        }
        #endregion
        #region Add table
        
        /// <summary>
        /// Each Add method here returns true and leaves the passed table unchanged, so the item is
        /// never actually inserted.
        /// </summary>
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

        #endregion
        #region TransactionOrder
        
        /// <summary>
        /// Returns null rather than a transaction id; callers must null-check before using it.
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            return null;
        }
        #endregion
        #region SetTransactionsPerSecond
        
        /// <summary>
        /// Always true; it does not look at the trade or the parameters.
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            return true;
        }
        #endregion
        #region SubScribeTickAndQuote
        
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            
        }
        #endregion
        #region GetServerTime
        
        public override DateTime GetServerTime()
        {
            return DateTime.UtcNow.AddSeconds(_difTime);
        }
        #endregion
        #region Save and load settings
        public override void SaveSettings()
        {
           
        }
        public override void LoadSettings()
        {
           
        }
        #endregion
        #region SendTransaction
        
        
       
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
           
        }

        #endregion
        #region Get and set terminal settings
     
        
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Returns null, not an empty list; enumerating the result without a check throws.
            return null;
        }

 
        
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
           
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
           
        }
        #endregion

        #region  Run orders and get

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

        #endregion
        #region Get Tables
        
        /// <summary>
        /// Таблица с текущими параметризациями
        /// </summary>
        public override List<ISecurity> GetTableCurrentParam()
        {
            return _securities;
        }
        /// <summary>
        ///  Таблица всех сделок
        /// </summary>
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

        #endregion
        #region Get Data

        /// <summary>
        /// Both overloads return null whatever the client code or instrument.
        /// </summary>
        public override List<IOrders> GetOrders()
        {
            return null;
        }
        public override  List<IOrders> GetOrders(string clientCode, string instrument)
        {
            return null;
        }
        /// <summary>
        /// Returns null even though the type is IList, so a Count call on the result throws.
        /// </summary>
        public override IList<IStop> GetStops()
        {
            return null;
        }
        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return null;
        }

        /// <summary>
        /// Null rather than an empty list when no securities are loaded.
        /// </summary>
        public List<ISecurity> GetAllSecurity()
        {
            return null;
        }
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return null;
        }
        /// <summary>
        /// The three proxy-test methods return null, so a proxy check gets no response text to
        /// evaluate.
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
        /// Plain auto-property; nothing in this class reads or sets it.
        /// </summary>
        public CryptoProxyExhange ProxyInfoExchange { get; set; }
        #endregion
        #region History
        /// <summary>
        /// Загружаем символы для SD
        /// </summary>
        public override void GetSymbolsSupplyData()
        {
            
        }
        /// <summary>
        /// Null, not an empty list, so no time frames are offered.
        /// </summary>
        public override List<string> GetTimeFramesSupplyData()
        {
            return null;
        }
        /// <summary>
        /// Returns null for any symbol, range or depth, including an inverted range where dateStart
        /// is after dateEnd.
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            return null;
        }
        
        #endregion
    }

}
