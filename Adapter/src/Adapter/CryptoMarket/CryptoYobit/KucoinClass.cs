/*
 * Connects to the Kucoin exchange and keeps local tables of tickers, positions, orders and deals,
 * all fed by the DataKucoin client in _data. Connect first asks the client for the server time,
 * then loads the tickers, and starts one background worker only when at least one ticker came
 * back. Each pass of that worker merges tickers into _securities and then polls every key pair for
 * its balances, active orders and deals. Table getters hand these lists out through Rows. New
 * orders, cancellations and withdrawals go from this class to _data, and any failure text is
 * passed on through TerminalMessage.
 */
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
    /// Коннектор Kucoin: время сервера и пары, затем опрос в фоне (пары, остатки, заявки и сделки
    /// счетов; ключи: Account - публичный, ClientCode - секретный); заявки роботов и вывод
    /// средств уходят на биржу.
    /// </summary>
    public class KucoinClass : AbstractTerminal, IProxyTest
    {
       #region Private field
       
        /// <summary>
        /// Exchange client that receives this connector in its constructor; every ticker, account,
        /// order and withdrawal request in the class goes through it.
        /// </summary>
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
        /// <summary>
        /// Clock offset in seconds that Connect copies from _data right after the server-time
        /// request, and that GetServerTime adds to the local UTC time.
        /// </summary>
        public double _difTime;
        #endregion
        #region Constructor
        
        public KucoinClass()
        {
            NameExchange = "Kucoin";
            // The history tick list starts empty rather than null.
            _data = new DataKucoin(this) {DataLoadHisrotyTicks = new List<LoadHisrotyTick>()};
        }

        /// <summary>
        /// Адрес API из настроек терминала (путь), иначе адрес биржи
        /// </summary>
        public string UrlApi => ListTerminalInfo.Select(t => t.Path).FirstOrDefault(p => !string.IsNullOrEmpty(p)) ?? "https://api.kucoin.com";

        /// <summary>
        /// Not readonly because Connect replaces the whole list with the fetched tickers, while
        /// SetTicker later merges rows into it one by one.
        /// </summary>
        private List<ISecurity> _securities = new List<ISecurity>();
        /// <summary>
        /// Filled for each key pair by WorkPrivate through PollAccount and read back through Rows
        /// in the table getters.
        /// </summary>
        private readonly List<IPositionShares> _positions = new List<IPositionShares>();
        private readonly List<IOrders> _orders = new List<IOrders>();
        private readonly List<IDeals> _deals = new List<IDeals>();

        #endregion
        public override void ExecuteUserConnector(string path)
        {
           
        }
        #region Set Ticker
        
        private void SetTicker()
        {
            // Each ticker goes through AddSecurity, so a row with the same Seccode is replaced
            // rather than duplicated.
            foreach (var security in _data.GetTickers())
                AddSecurity(_securities, security);
        }
        #endregion
        #region Connect
        
        public override bool Connect()
        {
            try
            {
                // The server time is fetched before the tickers so that _difTime holds the offset
                // before any other call; if either request throws, the catch below leaves the
                // connector disconnected.
                _data.GetServerTime();
                _difTime = _data._difTime;
                _securities = _data.GetTickers();
                // An empty ticker list counts as a failed connection, and then the worker is not
                // started.
                IsConnect = _securities.Count > 0;
                // опрос биржи в фоне
                if (woker == null)
                {
                    // Created once and reused by later Connect calls; cancellation support lets
                    // Disconnect call CancelAsync.
                    woker = new BackgroundWorker { WorkerSupportsCancellation = true };
                    woker.DoWork += Work;
                }
                // The IsBusy check keeps a repeated Connect from calling RunWorkerAsync on a
                // worker that is still running, which BackgroundWorker rejects with
                // InvalidOperationException.
                if (IsConnect && !woker.IsBusy)
                    woker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                IsConnect = false;
                // Only the exception message reaches the terminal, with no exchange-name prefix,
                // and Connect then returns false.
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
            // The action runs in a fixed order: tickers first, then account data, then
            // _lastDateUpdate is stamped, so that time changes only after both steps finished
            // without throwing; exceptions go to ConnectError.
            PollExchange(woker, () => { SetTicker(); WorkPrivate(); _lastDateUpdate = DateTime.Now; }, ConnectError);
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

        /// <summary>
        /// Остатки, активные заявки и сделки каждого счета
        /// </summary>
        private void WorkPrivate()
        {
            // One PollAccount call per key pair. The order and deal lambdas issue one request per
            // symbol they are given, and deals are asked for with a depth of 100 per symbol.
            foreach (var pair in KeyPairs)
                PollAccount(pair, NameExchange, _positions, _orders, _deals,
                    () => _data.GetAccountInfo(pair.Account, pair.ClientCode),
                    symbols => All(symbols.Select(symbol => _data.GetActiveOrders(pair.Account, pair.ClientCode, symbol))),
                    symbols => All(symbols.Select(symbol => _data.GetUserDeals(pair.Account, pair.ClientCode, symbol, 100))));
        }

        /// <summary>
        /// Ответы по всем парам (null - хоть один с ошибкой)
        /// </summary>
        private static List<T> All<T>(IEnumerable<List<T>> answers)
        {
            // ToList runs every per-symbol request before the null check. For example, answers
            // [a], null and [b,c] give null, while [a], [] and [b,c] give [a,b,c]; no answers at
            // all give an empty list.
            var all = answers.ToList();
            return all.Any(a => a == null) ? null : all.SelectMany(a => a).ToList();
        }
       
        #endregion
        #region Methood Virtual

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // The returned object carries a success flag and an error text.
            var result = _data.Withdraw(withdrawModel);
            // On failure the terminal gets, for example, "Kucoin Withdraw: " followed by the
            // client's error text.
            if (!result.result)
                TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " Withdraw: " + result.error });
            return result.result;
        }
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            // Passes the model to the client unchanged; any result can only come back through the
            // model itself.
            _data.GetWallet(withdrawModel);
        }
        private string ChangeChar(string symbol)
        {
            // Returns null for every symbol; a caller that dereferences the result throws
            // NullReferenceException.
            return null;
        }
        private void ConnectError(Exception ex)
        {
            // Marks the connector as disconnected and keeps the last message in Error before
            // reporting it with the exchange name in front.
            IsConnect = false;
            Error = ex.Message;
            TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " " + ex.Message });
        }

        #endregion
        #region Disconnect
        
        public override void Disconnect()
        {
            // Does nothing if Connect never created the worker; CancelAsync only requests a stop,
            // and IsConnect is cleared at once without waiting for the worker.
            woker?.CancelAsync();
            IsConnect = false;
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
        /// Строка заменяет строку с тем же ключом
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Securities are keyed by Seccode alone.
            return SetRow(securityTable, secItem, s => s.Seccode == secItem.Seccode);
        }
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }
        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            // Positions are keyed by the pair of account and symbol, so the same symbol on two
            // accounts gives two rows.
            return SetRow(positionSharesTable, posItem, p => p.Account == posItem.Account && p.Symbol == posItem.Symbol);
        }
        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {

            // Returns true without touching the table, as do the money and stop variants below.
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
            // Orders are keyed by their exchange Number.
            return SetRow(orderTable, orderItem, o => o.Number == orderItem.Number);
        }
        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // Deals are keyed by NumberTrade, so a trade already seen on an earlier poll replaces
            // its row.
            return SetRow(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
        }
        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }

        #endregion
        #region TransactionOrder
        
        /// <summary>
        /// Новая заявка или снятие заявки; возвращает номер заявки на бирже (null - ошибка)
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // PlaceOrder gets three callbacks: one to post the order, one to cancel it and one to
            // read the client's last error.
            return PlaceOrder(paramOfTransaction, _orders, NameExchange, () => _data.PostNewOrder(trade, paramOfTransaction),
                () =>
                {
                    _data.CancelUserOrder(trade, paramOfTransaction);
                    // The cancel callback judges success only by _data.Error being null after
                    // CancelUserOrder runs.
                    return _data.Error == null;
                }, () => _data.Error);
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
            // Example: with _difTime at -2.5, the result is 2.5 seconds behind the local UTC
            // clock.
            return DateTime.UtcNow.AddSeconds(_difTime);
        }
        #endregion
        #region Save and load settings
        public override void SaveSettings()
        {
            // Both settings methods delegate to the shared exchange-settings helpers.
            SaveExchangeSettings();
        }
        public override void LoadSettings()
        {
            LoadExchangeSettings();
        }
        #endregion
        #region SendTransaction
        
        
       
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            // Robot transactions go straight to SendRobotOrder.
            SendRobotOrder(brm, inn);
        }

        #endregion
        #region Get and set terminal settings
     
        
        /// <summary>
        /// Подключения биржи
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // ToList returns a new list, so adding to or removing from it does not change
            // ListTerminalInfo; the items are the same objects.
            return ListTerminalInfo.ToList();
        }

 
        
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            // Removes the first entry that equals the given setting; if none matches, nothing
            // changes.
            ListTerminalInfo.Remove(setiing);
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            AddExchangeSetting(setiing);
        }
        #endregion

        #region  Run orders and get

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
           
        }
        public override void SetDealTradeList(BaseRobotModel brm)
        {
            // The robot gets the current deals table built from _deals.
            SetRobotDeals(brm, GetTableDeals());
        }
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            // The robot gets the current orders table built from _orders.
            SetRobotOrders(brm, GetTableOrders());
        }
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            SetRobotPosition(brm);
        }

        #endregion
        #region Get Tables
        
        /// <summary>
        /// Таблица с текущими параметризациями
        /// </summary>
        public override List<ISecurity> GetTableCurrentParam()
        {
            // Built from _securities, so it holds whatever Connect loaded or SetTicker merged in
            // last.
            return Rows(_securities);
        }
        /// <summary>
        ///  Таблица всех сделок
        /// </summary>
        public override List<ITick> GetTableAllTradesOrTick()
        {
            // Ticks are not kept, so this getter returns null.
            return null;
        }
        public override List<IOrders> GetTableOrders()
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
        #region Get Data

        public override List<IOrders> GetOrders()
        {
            return GetTableOrders();
        }
        public override  List<IOrders> GetOrders(string clientCode, string instrument)
        {
            // Both fields must match exactly with case-sensitive string equality; no match gives
            // an empty list, not null.
            return GetTableOrders().Where(o => o.ClientCode == clientCode && o.Symbol == instrument).ToList();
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
            // classCode is ignored; the first row whose Seccode matches wins, and null is returned
            // when there is none.
            return GetTableCurrentParam().FirstOrDefault(s => s.Seccode == instrument);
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
