/*
 * Connects a trading terminal to the Yobit exchange and keeps local tables of pairs, positions,
 * orders and deals filled from it. Connect loads pair tickers through DataYobit into the
 * securities list and, if that list has rows, starts a background worker. The worker hands
 * PollExchange a step that reloads tickers, polls every key pair's balances, active orders and
 * deals, then stamps _lastDateUpdate; exceptions go to ConnectError, which clears IsConnect and
 * logs. Orders are placed and cancelled through PlaceOrder with DataYobit calls, and the table
 * getters read the four lists through Rows.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// Created in the constructor with this terminal; exchange requests go through it, and its
        /// Error and LastServerTime are read back after calls.
        /// </summary>
        private DataYobit _data;
        public string NameExchange = "Yobit";
        /// <summary>
        /// Runs Work on a background thread; Connect starts it only when it is idle, and Disconnect
        /// asks it to cancel.
        /// </summary>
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

        /// <summary>
        /// Set once in the constructor; Withdraw and ConnectError send their log lines through it.
        /// </summary>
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

            /// <summary>
            /// The severity name is put in front of the text, e.g. Error with "Yobit Withdraw: x"
            /// becomes "Error Yobit Withdraw: x", and the result is raised through the terminal's
            /// TerminalMessage with the terminal as sender.
            /// </summary>
            public void OnLogMessage(EtsLogSeverity severity, string message)
            {
                _terminal.TerminalMessage(_terminal, new MessageEventArgs { Message = severity + " " + message });
            }
        }




        /// <summary>
        /// Util is assigned before DataYobit receives this terminal, and both keep a reference back
        /// to it.
        /// </summary>
        public YobitClass()
        {
            Util = new YobitUtil(this);
            _data = new DataYobit(this);
        }

        /// <summary>
        /// Адрес биржи из настроек подключения
        /// </summary>
        public string UrlApi => ExchangeUrl("https://yobit.net");

        /// <summary>
        /// Filled by the polling thread and read by the table getters, order placement and the
        /// robot methods.
        /// </summary>
        private readonly List<ISecurity> _securities = new List<ISecurity>();
        private readonly List<IPositionShares> _positions = new List<IPositionShares>();
        private readonly List<IOrders> _orders = new List<IOrders>();
        private readonly List<IDeals> _deals = new List<IDeals>();

        DateTime _lastTestReqest;
        public override void ExecuteUserConnector(string path)
        {
            
        }

        /// <summary>
        /// A null ticker list throws with the data layer's error text, or a fixed message if there
        /// is none, so Connect and the polling handler both report it through ConnectError. Each
        /// ticker is merged by Seccode through AddSecurity, so repeated polls reuse the same key.
        /// </summary>
        private void SetTicker()
        {
            var tickers = _data.GetTickers();
            if (tickers == null)
                throw new Exception(_data.Error ?? "нет котировок");
            foreach (var security in tickers)
                AddSecurity(_securities, security);
        }

        /// <summary>
        /// Справочник пар и их котировки, затем опрос биржи в фоне
        /// </summary>
        public override bool Connect()
        {
            // Rebuilt from UrlApi on every connect, so a changed exchange address in the settings
            // is used for the info request.
            UrlExchangeInfo = UrlApi + "/api/3/info";
            try
            {
                SetTicker();
                // The connection counts only if the securities table has at least one row; an
                // empty ticker list makes Connect return false without going through ConnectError.
                IsConnect = GetTableCurrentParam().Count > 0;
            }
            catch (Exception ex)
            {
                ConnectError(ex);
                return false;
            }
            // Starting only when connected and not busy keeps a repeated Connect from launching a
            // second polling loop.
            if (IsConnect && !woker.IsBusy)
            {
                woker.WorkerSupportsCancellation = true;
                // Removing the handler before adding it keeps one subscription over repeated
                // Connect calls; without it Work would run once for every earlier connect.
                woker.DoWork -= Work;
                woker.DoWork += Work;
                woker.RunWorkerAsync();
            }
            return IsConnect;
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
            // Tickers are refreshed before accounts, and _lastDateUpdate is set only after both
            // finish, so a failed step leaves the previous timestamp. ConnectError is passed as
            // the error handler.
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

        private bool CheckUpdate()
        {
            return true;
        }

        /// <summary>
        /// Остатки, активные заявки и сделки каждого счета
        /// </summary>
        private void WorkPrivate()
        {
            // Every key pair is polled in turn with its own Account and ClientCode. Orders and
            // deals are requested once per symbol PollAccount supplies and merged by All, so one
            // failed symbol turns the whole orders or deals answer into null.
            foreach (var pair in KeyPairs)
                PollAccount(pair, NameExchange, _positions, _orders, _deals,
                    () => _data.GetAccountInfo(pair.Account, pair.ClientCode),
                    symbols => All(symbols.Select(symbol => _data.GetActiveOrders(pair.Account, pair.ClientCode, symbol))),
                    symbols => All(symbols.Select(symbol => _data.GetUserDeals(pair.Account, pair.ClientCode, symbol))));
        }

        /// <summary>
        /// Ответы по всем парам (null - хоть один с ошибкой)
        /// </summary>
        private static List<T> All<T>(IEnumerable<List<T>> answers)
        {
            // ToList runs each request exactly once; without it, Any and SelectMany would each
            // enumerate the lazy Select and send every request twice. Example: answers of 2 and 1
            // items give a 3-item list, answers [2 items, null] give null, and no answers at all
            // give an empty list rather than null.
            var all = answers.ToList();
            return all.Any(a => a == null) ? null : all.SelectMany(a => a).ToList();
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // On failure the data layer's error text is logged under the exchange name before
            // false is returned.
            if (_data.Withdraw(withdrawModel))
                return true;
            Util.OnLogMessage(EtsLogSeverity.Error, NameExchange + " Withdraw: " + _data.Error);
            return false;

        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            
        }

        /// <summary>
        /// Error keeps the last message for callers, and IsConnect is cleared so later status
        /// checks see the terminal as disconnected.
        /// </summary>
        private void ConnectError(Exception ex)
        {
            IsConnect = false;
            Error = ex.Message;
            Util.OnLogMessage(EtsLogSeverity.Error, NameExchange + " " + ex.Message);
        }

        public override void Disconnect()
        {
            // CancelAsync only requests cancellation; IsConnect is cleared right away without
            // waiting for the worker to stop.
            woker.CancelAsync();
            IsConnect = false;
        }

        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            

            return true;

        }

        /// <summary>
        /// Строка заменяет строку с тем же ключом
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            return SetRow(securityTable, secItem, s => s.Seccode == secItem.Seccode);
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            // Keyed by Account and Symbol together, so the same symbol held on two accounts stays
            // as two rows.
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

        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
           
            // Orders are matched by their exchange Number.
            return SetRow(orderTable, orderItem, o => o.Number == orderItem.Number);
        }




        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // Deals are matched by NumberTrade, so a deal returned again by a later poll matches
            // its earlier row.
            return SetRow(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }
        #region translate

        /// <summary>
        /// Новая заявка или снятие заявки; возвращает номер заявки на бирже (null - ошибка)
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // PlaceOrder gets the orders table, a delegate that posts the order and one that
            // cancels it. The cancel delegate reports success by checking that _data.Error is null
            // right after OrderCancel, and the error delegate reads Error lazily so it reflects
            // the latest request.
            return PlaceOrder(paramOfTransaction, _orders, NameExchange, () => _data.PostOrder(trade, paramOfTransaction),
                () =>
                {
                    _data.OrderCancel(trade, paramOfTransaction);
                    return _data.Error == null;
                }, () => _data.Error);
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

        /// <summary>
        /// Время сервера из справочника пар (или время компьютера)
        /// </summary>
        public override DateTime GetServerTime()
        {
            // default(DateTime) means no server time has been recorded yet, so the local clock is
            // used until one is.
            return _data.LastServerTime == default(DateTime) ? DateTime.Now : _data.LastServerTime;
        }

        public override void SaveSettings()
        {
            SaveExchangeSettings();
        }

        public override void LoadSettings()
        {
            LoadExchangeSettings();
        }



        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            SendRobotOrder(brm, inn);
        }

        /// <summary>
        /// Подключения биржи
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // ToList hands out a separate list, so adding or removing items in it does not change
            // ListTerminalInfo itself.
            return ListTerminalInfo.ToList();
         }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            // Removes the entry from the stored connections list directly, unlike
            // GetTerminalSetting, which hands out a separate list.
            ListTerminalInfo.Remove(setiing);
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            AddExchangeSetting(setiing);
        }
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {

           

        }

        public override void SetDealTradeList(BaseRobotModel brm)
        {
            // The robot is fed from the deals table built by polling.
            SetRobotDeals(brm, GetTableDeals());
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            // Order statuses and balances come from the polled orders table.
            SetRobotOrders(brm, GetTableOrders());
        }

        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            SetRobotPosition(brm);
        }

        /// <summary>
        /// Таблицы, которых у биржи нет, отдают null
        /// </summary>
        public override List<ISecurity> GetTableCurrentParam()
        {
           return Rows(_securities);
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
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

        public override List<BelbeNor.Table.IOrders> GetOrders()
        {
           return GetTableOrders();
        }

        public override List<BelbeNor.Table.IOrders> GetOrders(string clientCode, string instrument)
        {
           
             // Exact string match on both ClientCode and Symbol; any other order fields are not
             // checked.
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


        public List<ISecurity> GetAllSecurity()
        {
            return null;
        }

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
           // classCode is not used: the first security whose Seccode equals the instrument is
           // returned, or null when none matches.
           return GetTableCurrentParam().FirstOrDefault(s => s.Seccode == instrument);
            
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
