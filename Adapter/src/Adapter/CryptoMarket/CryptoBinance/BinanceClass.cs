using Adapter.Config;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Adapter.CryptoMarket.CryptoBinance
{
    public class BinanceClass : AbstractTerminal, IProxyTest
    {
        #region[Var field]
        private DataBinance _dataBinance;
        public string NameExchange;
        private BackgroundWorker woker;
        private BackgroundWorker wokerPrivate;
        private DispatcherTimer _dsTimer;
        private DispatcherTimer _dsTimerPrivate;
        private bool _isConnectorPrivate;
        public bool IsFutrues = false;
        private string _pub;
        private string _sec;
        private string _typeAccount;

        private DateTime _lastDateUpdate;
        private int _lastCount;
        private string _instr;
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        private bool _useProxy;

        private bool _firstInit;
        private DateTime _lastTestReqest;

        private List<string> _timeFrameList;
        private List<string> _timeFrameDownLoadData;
        private Stopwatch _sw;
        private CancellationTokenSource cts;
        private ConcurrentDictionary<int, IStop> concurrentStop;

        #endregion

        #region[Event field]
        private bool update=false;
        private bool IsUpdateReferalBalance=false;
        private bool _existActiveOrders=false;
        private bool _newActiveOrder = false;
        private DateTime _lastTestReqestOrder;
        internal List<Orders> CancelOrders=new List<Orders>();
        internal bool CancelOrder = false;
        private bool CheckCancelOrder;
        public bool SendMes;
        public string Error;
        public double DifTime=0;

        #endregion

        #region[ProxyInfo]
        private CryptoProxyExhange _proxyInfoExchange;
        /// <summary>
        /// Order matters: defaults are applied first, then stored settings overwrite them, and only
        /// afterwards are the timeframe lists checked and topped up.
        /// </summary>
        public BinanceClass()
        {
            try
            {
                DefaultSetting();
                _dataBinance = new DataBinance(this);
                LoadSetting();
           
                // Default candle timeframes are seeded only when loaded settings left the download
                // list empty, so a saved non-empty list is kept as it is.
                if (!_timeFrameDownLoadData.Any()) _timeFrameDownLoadData = new List<string>(new string[] { TimeFrameInKrakenEnum.PERIOD_H1.ToString(), TimeFrameInKrakenEnum.PERIOD_D1.ToString() });
                // H1 and D1 are appended to the timeframe list only if no entry contains their
                // names; the check uses Contains rather than equality, so any entry that embeds
                // the name counts as present and no duplicate is added.
                if (!_timeFrameList.Any(t => t.Contains(TimeFrameInKrakenEnum.PERIOD_H1.ToString()))) _timeFrameList.Add(TimeFrameInKrakenEnum.PERIOD_H1.ToString());
                if (!_timeFrameList.Any(t => t.Contains(TimeFrameInKrakenEnum.PERIOD_D1.ToString()))) _timeFrameList.Add(TimeFrameInKrakenEnum.PERIOD_D1.ToString());

                // DispatcherTimer raises Tick on the dispatcher thread that created it, so this
                // constructor must run on the WPF UI thread for the tick handlers to fire there.
                _dsTimer = new DispatcherTimer();
                _dsTimerPrivate = new DispatcherTimer();
                _dsTimer.Tick += _dsTimer_Tick;
                _dsTimerPrivate.Tick += _dsTimerPrivate_Tick;
                // The private timer ticks every 30 milliseconds while the public timer below ticks
                // every 30 seconds; the two intervals differ by three orders of magnitude, so
                // swapping the units changes the polling load drastically.
                _dsTimerPrivate.Interval = TimeSpan.FromMilliseconds(30);
                _dsTimer.Interval = TimeSpan.FromSeconds(30);
                // Both workers allow cancellation and progress reports; the cancellation flag only
                // takes effect if the DoWork handlers check CancellationPending themselves.
                woker = new BackgroundWorker() { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
                // The handlers are attached once here, so a worker must not be re-subscribed
                // elsewhere or Work would run twice per RunWorkerAsync.
                woker.DoWork += Work;
                wokerPrivate = new BackgroundWorker() { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
                wokerPrivate.DoWork += WorkPrivate;
                // The stopwatch starts at construction, so any elapsed-time measurement taken from
                // it counts from when the adapter object was created.
                _sw = new Stopwatch();
                _sw.Start();
                // A single cancellation source is created per instance; once it is cancelled it
                // cannot be reset, so a reconnect needs a new source.
                cts = new CancellationTokenSource();
                // Stop orders are kept in a concurrent dictionary keyed by an integer so the
                // timers and background workers can read and write it without a separate lock.
                concurrentStop = new ConcurrentDictionary<int, IStop>();


            }
            catch (Exception exception)
            {
                // Any failure during setup is only logged, so a partly built instance can still be
                // returned with some fields left null.
                AddLoging(exception.ToString());
            }
        }
        public override void ExecuteUserConnector(string path) { }

        /// <summary>
        /// Адрес REST биржи из настроек подключения
        /// </summary>
        public string UrlApi => ExchangeUrl("https://api.binance.com");

        private readonly List<ISecurity> _securities = new List<ISecurity>();
        private readonly List<IPositionShares> _positions = new List<IPositionShares>();
        private readonly List<IOrders> _orders = new List<IOrders>();
        private readonly List<IDeals> _deals = new List<IDeals>();

        /// <summary>
        /// Получить тикер
        /// </summary>
        private void SetTicker()
        {
            var tickers = _dataBinance.GetTickers() ?? throw new Exception(_dataBinance.Error);
            foreach (var security in tickers)
                AddSecurity(_securities, security);
        }
        #endregion
        #region[Initialize]

        /// <summary>
        /// Соединяемся. Подключение будет осуществляться только по этой команде, и она же определит, является ли подключение к коннектору, терминалу, или комиссионеру.
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            try
            {
                SetTicker();
                IsConnect = GetTableCurrentParam().Count > 0;
            }
            catch (Exception ex)
            {
                ConnectError(ex);
                return false;
            }
            // опрос биржи в фоне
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
            // Always reports that an update is due.
            return true;
        }

        /// <summary>
        /// This parameterless overload is separate from the WorkPrivate DoWork handler above, which
        /// takes the worker's sender and event arguments. Остатки, активные заявки и сделки
        /// каждого счета.
        /// </summary>
        private void WorkPrivate()
        {
            foreach (var pair in KeyPairs)
                PollAccount(pair, NameExchange, _positions, _orders, _deals,
                    () => _dataBinance.GetAccountInfo(pair.Account, pair.ClientCode),
                    symbols => _dataBinance.GetActiveOrders(pair.Account, pair.ClientCode),
                    symbols =>
                    {
                        var deals = symbols.Select(symbol => _dataBinance.GetUserDeals(pair.Account, pair.ClientCode, symbol)).ToList();
                        return deals.Any(d => d == null) ? null : deals.SelectMany(d => d).ToList();
                    });
        }
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            if (_dataBinance.Withdraw(withdrawModel))
                return true;
            AddLoging("Withdraw: " + _dataBinance.Error);
            return false;
        }
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            _dataBinance.GetWallet(withdrawModel);
        }
  

        private void ConnectError(Exception ex)
        {
            IsConnect = false;
            Error = ex.Message;
            AddLoging(ex.Message);
        }

        public override void Disconnect()
        {
            woker.CancelAsync();
            IsConnect = false;
        }
        #endregion
        #region[DownLoad Connect robot]


        /// <summary>
        /// Соеденить робота 
        /// </summary>
        /// <param name="brm"></param>
        /// <returns></returns>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Always reports the robot as connected, whatever the model passed in.
            return true;
        }
        #endregion

        #region[Transaction]

        /// <summary>
        /// Транзакции Инструмент
        /// </summary>
        /// <param name="securityTable"></param>
        /// <param name="secItem"></param>
        /// <returns></returns>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Строка заменяет строку того же инструмента
            return SetRow(securityTable, secItem, s => s.Seccode == secItem.Seccode);
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }
        /// <summary>
        /// Транзакции Позиция по бумаге
        /// </summary>
        /// <param name="posItem"></param>
        /// <returns></returns>
        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            return SetRow(positionSharesTable, posItem, p => p.Account == posItem.Account && p.Symbol == posItem.Symbol);
        }
        /// <summary>
        /// Транзакции Позиция по фьючерсу
        /// </summary>
        /// <param name="posItem"></param>
        /// <returns></returns>
        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            return true;
        }
        /// <summary>
        /// Транзакции Деньги по бумаге.
        /// </summary>
        /// <param name="moneyItem"></param>
        /// <returns></returns>
        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {

            return true;
        }

        /// <summary>
        /// Транзакции Деньги по фьючерсу.
        /// </summary>
        /// <param name="moneyItem"></param>
        /// <returns></returns>
        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return true;
        }

        /// <summary>
        /// Транзакции Заявка.
        /// </summary>
        /// <param name="orderItem"></param>
        /// <returns></returns>
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            return SetRow(orderTable, orderItem, o => o.Number == orderItem.Number);
        }
        /// <summary>
        /// Транзакции Сделки.
        /// </summary>
        /// <param name="dealItem"></param>
        /// <returns></returns>
        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            return SetRow(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
        }
        /// <summary>
        /// Транзакции Стоп-заявка.
        /// </summary>
        /// <param name="stopItem"></param>
        /// <returns></returns>
        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {

            return true;
        }
        /// <summary>В строку TransactionOrder необходимо вернуть номер заявки под которым она зарегистрирована. Каждый адаптер самостоятельно ведет учет 
        /// регистрируемых номеров, так как для разных адаптеров номера могут быть как числовыми, так и буквенно-цифровыми.</summary>
        /// <param name="paramOfTransaction">Параметры на основании которых необходимо сформировать транзакцию.</param>
        /// <param name="trade">Объект-обертка вокруг заявки выставленной на биржу.</param>
        /// <returns></returns>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            return PlaceOrder(paramOfTransaction, _orders, NameExchange, () => _dataBinance.PostNewOrder(paramOfTransaction),
                () => _dataBinance.CancelOrder(paramOfTransaction), () => _dataBinance.Error);
        }

        /// <summary>
        /// выставлить заявку
        /// </summary>
        /// <param name="trade"></param>
        /// <returns></returns>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            return true;
        }
        #endregion


        #region[Market data]
        /// <summary>
        /// Подключение данных Тиков по инструменту
        /// </summary>
        /// <param name="brm"></param>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
        }

        /// <summary>
        /// Получить время сервера. 
        /// </summary>
        /// <returns></returns>
        public override DateTime GetServerTime()
        {
            // Биржа работает по времени компьютера
            return DateTime.Now;
        }
        #endregion



        #region[Settings]

        /// <summary>
        /// сохранить параметры подключения.
        /// </summary>
        public override void SaveSettings()
        {
            SaveExchangeSettings();
        }
        /// <summary>
        /// загрузить параметры подключения.
        /// </summary>
        public override void LoadSettings() {
            LoadExchangeSettings();
        }

        /// <summary>
        /// Настройки по умолчанию
        /// </summary>
        private void DefaultSetting()
        {
            NameExchange = "Binance";
            _timeFrameList = new List<string>();
            _timeFrameDownLoadData = new List<string>();
        }

        private void LoadSetting()
        {
            LoadSettings();
        }

        private void AddLoging(string message)
        {
            TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " " + message });
        }

        /// <summary>
        /// ПередачаПараметроввОбработчик
        /// Отправить Обработчику параметры(При выборе из списка Параметров Робота) (НЕ используется).
        /// </summary>
        /// <param name="brm"></param>
        /// <param name="inn"></param>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn) {
            SendRobotOrder(brm, inn);
        }

        /// <summary>
        /// COМ объект параметров программы.
        /// </summary>
        /// <returns></returns>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Подключения биржи
            return ListTerminalInfo.ToList();
        }
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            ListTerminalInfo.Remove(setiing);
        }
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            AddExchangeSetting(setiing);
        }


        #endregion


        #region[Callback from Robot]
        /// <summary>
        /// Перевыставить
        /// </summary>
        /// <param name="brmodel"></param>
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {

        }

        /// <summary>
        /// обновить сделки.
        /// </summary>
        /// <param name="brm"></param>
        public override void SetDealTradeList(BaseRobotModel brm) {
            SetRobotDeals(brm, GetTableDeals());
        }

        /// <summary>
        /// получение баланса и статуса ордеров из сделок. 
        /// </summary>
        /// <param name="brm"></param>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm) {
            SetRobotOrders(brm, GetTableOrders());
        }

        /// <summary>
        /// получить позиции из сделок. 
        /// </summary>
        public override void GetPositionFromTradeList(BaseRobotModel brm) {
            SetRobotPosition(brm);
        }

        /// <summary>
        /// получить инструменты.
        /// </summary>
        /// <returns></returns>
        public override List<ISecurity> GetTableCurrentParam()
        {
            // Таблицы, которых у биржи нет, отдают null
            return Rows(_securities);
        }


        /// <summary>
        /// получить Ticki все сделки
        /// </summary>
        /// <returns></returns>
        public override List<ITick> GetTableAllTradesOrTick()
        {

            return null;
        }

        /// <summary>
        /// получить заявки.
        /// </summary>
        /// <returns></returns>
        public override List<IOrders> GetTableOrders()
        {
            return Rows(_orders);
        }

        /// <summary>
        /// получить стоп-заявки.
        /// </summary>
        /// <returns></returns>
        public override List<IStop> GetTableStopOrders()
        {

            return null;
        }
        /// <summary>
        /// получить сделки
        /// </summary>
        /// <returns></returns>
        public override List<IDeals> GetTableDeals()
        {
            return Rows(_deals);
        }

        /// <summary>
        /// Получить опционы
        /// </summary>
        /// <returns></returns>
        public override List<ISecurity> GetTableOptions()
        {
            return null;
        }
        /// <summary>
        /// получить NetPosition - деньги лимит по ц\б.
        /// </summary>
        /// <returns></returns>
        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            return null;
        }

        /// <summary>
        /// получить позиции по инструментам.
        /// </summary>
        /// <returns></returns>
        public override List<IPositionShares> GetTablePositionShares()
        {
            return Rows(_positions);
        }

        /// <summary>
        /// получить NetPosition - деньги лимит по фьючерсам.
        /// </summary>
        /// <returns></returns>
        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {

            return null;
        }

        /// <summary>
        /// получить таблица фьючерсы - позиция.
        /// </summary>
        /// <returns></returns>
        public override List<IPositionFutures> GetTablePositionFutures()
        {

            return null;
        }

        /// <summary>
        /// получить ордера.
        /// </summary>
        /// <returns></returns>
        public override List<IOrders> GetOrders()
        {
            return GetTableOrders();
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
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

        /// <summary>
        /// Получить данные по финансовому инструменту
        /// </summary>
        /// <returns></returns>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return GetTableCurrentParam().FirstOrDefault(s => s.Seccode == instrument);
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

        /// <summary>
        /// The getter always returns null and the setter discards the value, so the private proxy
        /// field is never read or written through this property.
        /// </summary>
        public CryptoProxyExhange ProxyInfoExchange { get { return null; } set { } }
        #endregion

        #region Добовление заявки

        public override void GetSymbolsSupplyData()
        {
           
        }

        public override List<string> GetTimeFramesSupplyData()
        {
            return null;
        }

        /// <summary>
        /// Returns null instead of an empty candle set, so history loaders must check for null
        /// before reading the candles.
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            return null;
        }

        public void AddLimitFutures(BelbeNor.Table.TableClass.FortsMoney futures)
        {
         
        }

        public void AddPositionFutures(BelbeNor.Table.TableClass.FortsPosition pos)
        {
      
        }

        #endregion
    }

   
}
