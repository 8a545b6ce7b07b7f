/*
 * Connects a crypto terminal adapter to an exchange's HTTP API through two BackgroundWorker loops,
 * and feeds prices and account data into the base terminal's shared queues. Connect starts both
 * loops. The public loop reports progress 1 and 0 so the ProgressChanged handler marks the adapter
 * connected, requests the instrument list, then repeatedly polls the tickers endpoint in
 * SetTicker, turning each subscribed market's sell price into a candle update and an Ask quote.
 * The private loop loads orders once, then on every pass reads balances, reloads orders (and
 * positions when the order load reports success) when a flag is set or after three minutes, and
 * reports progress 2 when CheckUpdate sees pending security updates. Both loops pause while
 * IsDisconnectState is true and stop only on cancellation or an exception that escapes them.
 */
using Adapter.Config;
using Adapter.FormForExchange;
using Adapter.Language;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Adapter.OwnDataConfig;
using Adapter.ProxyConverter;
using DralaTec.Type;
using BelbeNor;
using BelbeNor.Table;
using BelbeNor.Terminals;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Net.Http;
using System.Web;
using Adapter.CryptoMarket.CryptoBinance.HttpClasses;
using BelbeNor.UserConnector;
using System.ComponentModel;
using Newtonsoft.Json;
using Adapter.CryptoMarket.CryptoBinance;

namespace Adapter.CryptoMarket.CryptoBinance
{
  /// <summary>
  /// Terminal adapter built on AbstractTerminal that also implements IProxyTest. Its fields are
  /// read and written from two BackgroundWorker threads and from the ProgressChanged handler; in
  /// this class only the SecurityMap lookup in SetTicker takes a lock.
  /// </summary>
  public class GarantexClass : AbstractTerminal, IProxyTest
  {
    private DataGarantex _dataGarantex = new DataGarantex();
        #region ==================== Fields ========================

        public string NameExchange = "Garantex";
        /// <summary>
        /// Runs Work, the public price loop. Connect attaches its handlers and starts it only while
        /// it is idle, and the loop exits when CancellationPending is set.
        /// </summary>
        private BackgroundWorker woker = new BackgroundWorker();
        /// <summary>
        /// Runs WorkPrivate(object, DoWorkEventArgs), the account loop for balances, orders and
        /// positions, started by Connect under the same idle check.
        /// </summary>
        private BackgroundWorker wokerPrivate = new BackgroundWorker();
        /// <summary>
        /// Starts with a 10 ms interval that Connect leaves unchanged; its Tick handler posts a
        /// message and stops the timer once IsConnected is true.
        /// </summary>
        private readonly DispatcherTimer _dsTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 10) };
    /// <summary>
    /// Created with 10 ms like _dsTimer, but Connect sets its interval to 5 seconds before starting
    /// the private worker; its Tick handler clears _isConnectorPrivate.
    /// </summary>
    private readonly DispatcherTimer _dsTimerPrivate = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 10) };

    /// <summary>
    /// Cleared by _dsTimerPrivate_Tick; no other assignment to it appears in this class.
    /// </summary>
    private bool _isConnectorPrivate = false;

    private string _pub = "";
    private string _sec = "";
    /// <summary>
    /// Time CheckUpdate last returned true. It starts at construction time, so the 500 ms rule
    /// counts from object creation until the first update is signalled.
    /// </summary>
    private DateTime _lastDateUpdate = DateTime.Now;
    private int _lastCount;
    private string _instr;
    private int _historyDeep;
    private int _tickDeep;
    private int _glassDeep;
    private bool _useProxy;

    /// <summary>
    /// Makes the first private pass load all orders before the balance request. It is cleared
    /// before that request, so a failed first load is not repeated through this branch; later
    /// reloads come from the flags or the three-minute timer.
    /// </summary>
    private bool _firstInit = true;
    private DateTime _lastTestReqest = DateTime.Now;

    /// <summary>
    /// Filled by LoadSettings from RandomStorage under the key "update"; it stays false when that
    /// lookup or its cast throws.
    /// </summary>
    private bool update;

    /// <summary>
    /// Filled by LoadSettings under the key "IsUpdateReferalBalance", with the same fallback to its
    /// previous value on failure.
    /// </summary>
    private bool IsUpdateReferalBalance;

    /// <summary>
    /// Есть какие либо выставленные активные ордера
    /// </summary>
    private bool _existActiveOrders;

    /// <summary>
    /// Перевызвать соответсвующий метод
    /// </summary>
    private bool _newActiveOrder;

    /// <summary>
    /// Time of the last reload requested through _newActiveOrder. The timed branch of WorkPrivate()
    /// reloads orders when more than three minutes have passed since this value.
    /// </summary>
    private DateTime _lastTestReqestOrder = DateTime.Now;


    internal List<TableClass.Orders> CancelOrders;

        #endregion

        #region
        internal bool CancelOrder;

        /// <summary>
        /// Requests one order reload on the next private pass. WorkPrivate() resets it to false
        /// before checking _existActiveOrders, so each request causes at most one reload, and none
        /// when no active orders are flagged.
        /// </summary>
        private bool CheckCancelOrder = false;

    /// <summary>
    /// Необходимо отправлять сообщения об ошибках включение/востановления/реконнект
    /// </summary>
    public bool SendMes;

    /// <summary>
    /// Описание получение последней ошибки
    /// </summary>
    public string Error;

    /// <summary>
    /// Разница времени
    /// </summary>
    public double DifTime;
        #endregion
    #region
    /// <summary>
    /// Sets the inherited IsServerTime flag; all other state comes from the field initializers
    /// above.
    /// </summary>
    public GarantexClass()
    {
      IsServerTime = true;

    }
    #endregion
    #region ==================== Custom ========================
    /// <summary>
    /// Выполнить действия польз. коннектора
    /// <param name="path">Путь к нему</param>
    /// </summary>
    public override void ExecuteUserConnector(string path)
    {
      // Loads the user connector from path into Connector, then shows FormForUserSetting modally,
      // so the caller is blocked until the dialog closes. An exception from either step is
      // reported through SendNewMessage and logged instead of being rethrown.
      try
      {
        Connector.UserCon(path);
        var dialog = new FormForUserSetting(Connector);
        dialog.ShowDialog();
      }
      catch (Exception ex)
      {
        SendNewMessage("ExecuteUserConnector Err" + ex.Message.ToString());
                LogInfo.Logger.WriteLog(ex);
      }

    }
    #endregion

    /// <summary>
    /// Установить тикер
    /// </summary>
    private void SetTicker()
    {
      #region ==================== Old ========================
      try
      {
        // Network work happens only while at least one SecurityMap entry is both Market and
        // MarketListen; otherwise the method returns without a request and without saving the pair
        // list.
        if (SecurityMap.Any(x => x.Value.Market == true
        && x.Value.MarketListen == true))
        {
                    // Maps market names from the tickers response to the codes held in
                    // SecurityMap: "rubusdt" becomes "usdtrub", "putusdt" becomes "usdtput",
                    // "usdtkgs" stays the same, and any name not listed is used unchanged.
                    var symbolMap = new Dictionary<string, string>
                    {
                        { "rubusdt", "usdtrub" },
                        { "putusdt", "usdtput" },
                        { "usdtkgs", "usdtkgs" }
                    };

                    // Blocks the worker thread on the async tickers request. A failed request
                    // leaves IsSuccess false and goes straight to saving the pair list, while an
                    // exception from the task surfaces through Result wrapped in an
                    // AggregateException and reaches the catch below.
                    var dataAux = HttpRequestToCrypto.Get_QueryAsync<Result<Trad[]>>("tickers").Result;
                    if (dataAux.IsSuccess)
                    {
                        foreach (var trad in dataAux.Content)
                        {
                            // Entries without ticker data carry no price and are skipped.
                            if (trad.ticker == null)
                                continue;

                            string symbolNew;
                            // A continue inside the lock block still releases SecurityMapBlock, so
                            // skipping an unsubscribed market does not leave the lock held.
                            lock (SecurityMapBlock)
                            {
                                // For example, market "rubusdt" yields symbolNew "usdtrub", while
                                // a name absent from symbolMap such as "btcusdt" stays "btcusdt".
                                if (symbolMap.ContainsKey(trad.market) == true)
                                    symbolNew = symbolMap[trad.market];
                                else
                                    symbolNew = trad.market;
                                // Only markets whose mapped code matches a subscribed security
                                // pass; a ticker for a market nobody listens to is dropped here,
                                // before any parsing.
                                var q = SecurityMap.Values.Any(x => x.Market == true
                               && x.MarketListen == true
                               && x.Security.Code == symbolNew);
                                if (q == false)
                                    continue;
                            }
                            if (trad.ticker.sell != null)
                            {
                                // The sell price is parsed with the invariant culture, whose decimal
                                // separator is a dot; if parsing fails vTick stays 0 and the
                                // check below drops the quote instead of publishing a zero price.
                                double.TryParse(trad.ticker.sell, NumberStyles.Float, CultureInfo.InvariantCulture, out double vTick);
                                // Negative prices and double.MaxValue are rejected too. For
                                // example, "71.5" passes as 71.5, while "-1" is dropped.
                                if (vTick > 0 && vTick != double.MaxValue)
                                {
                                    DateTime d;
                                    // The timestamp is parsed with the current culture; a missing
                                    // or unparsable at value falls back to local now, so the
                                    // candle still gets a time.
                                    if(DateTime.TryParse(trad.at, out d)==false)
                                        d = System.DateTime.Now;

                                    // The candle is keyed by the raw market name, not by
                                    // symbolNew. A mapped pair such as "rubusdt" therefore feeds
                                    // candles under "rubusdt" but quotes under "usdtrub".
                                    SetAcquirerToCandel(trad.market, d, vTick);

                                    // The sell price becomes an Ask quote for the mapped symbol.
                                    // The cast to decimal throws OverflowException for values
                                    // beyond decimal's range (about 7.9e28), and that exception
                                    // reaches the catch below.
                                    TableClass.Quote itemQuote = new TableClass.Quote((decimal)vTick, DateQuote.Ask, symbolNew);
                                    // Quotes are only queued here; this method never reads
                                    // QueueAddQuoteNoValue back.
                                    QueueAddQuoteNoValue.Enqueue(itemQuote);
                                }
                            }
                        }
                    }


          // Runs after every poll that had subscriptions, including one whose request failed, and
          // passes the codes of all entries flagged Market and MarketListen.
          PairCollectionSave(SecurityMap.Values.Where(x => x.Market && x.MarketListen).Select(x => x.Security.Code));
        }
      }
      catch (Exception ex)
      {
        // An exception whose message is exactly "Thread being aborted." is swallowed silently. Any
        // other one is reported and logged, and because nothing is rethrown, the public loop calls
        // SetTicker again on its next pass.
        if (ex.Message.Equals("Thread being aborted."))
        {
          return;
        }

        SendNewMessage($"SetTicker Err{ex.Message}");
        LogInfo.Logger.WriteLog(ex);
      }
      #endregion
    }

    /// <summary>
    /// Подключиться
    /// </summary>
    public override bool Connect()
    {
     
        // Setup runs only when the worker is idle, so a second Connect while the loop is running
        // starts nothing new and still returns true.
        if (woker.IsBusy == false)
        {
            woker.WorkerSupportsCancellation = true;
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, so this must be set before Work reports progress 1 and 0.
            woker.WorkerReportsProgress = true;
            // Progress codes from Work: 1 ("Connect") clears isDisconnectState, 0 ("Connected")
            // sets IsConnected and IsHistoryMassiveConnected, and anything else is only logged;
            // every report is first forwarded to SendNewMessage with its code. BackgroundWorker
            // raises this event through the synchronization context captured at RunWorkerAsync, so
            // it runs on the UI thread when Connect is called from one.
            woker.ProgressChanged += (o, args) =>
            {
                try
                {
                    // UserState is cast with as, so a state that is not a string reaches
                    // SendNewMessage as null.
                    SendNewMessage(args.UserState as string, args.ProgressPercentage);
                    switch (args.ProgressPercentage)
                    {
                        case 0:
                            {
                                IsHistoryMassiveConnected = IsConnected = true;
                                break;
                            }
                        case 1:
                            {
                                isDisconnectState = false;
                                LogInfo.Logger.WriteLog("BinanceClass WokerProgressChanged" + args.UserState);
                                break;
                            }
                        default:
                            {
                                LogInfo.Logger.WriteLog("BinanceClass WokerProgressChanged" + args.UserState);
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // A failing handler only posts a message; the exception is neither logged nor
                    // rethrown.
                    SendNewMessage($"THREAD WokerProgressChanged=>{ex.Message}");
                }
            };

            woker.DoWork += Work;
            woker.RunWorkerAsync();
        }

        // The private worker is set up the same way, but no ProgressChanged handler is attached in
        // this block, so the reports 1 and 2 from the private loop do not pass through the switch
        // above.
        if (wokerPrivate.IsBusy == false)
        {
            wokerPrivate.WorkerSupportsCancellation = true;
            // Needed because the private loop calls ReportProgress; without it the first report
            // would throw and end the loop through its catch.
            wokerPrivate.WorkerReportsProgress = true;

            // Replaces the 10 ms initializer value with 5 seconds.
            _dsTimerPrivate.Interval = new TimeSpan(0, 0, 0, 5, 0);

            wokerPrivate.DoWork += WorkPrivate;
            wokerPrivate.RunWorkerAsync();

        }



        // isDisconnectState is cleared and true is returned immediately, before either worker has
        // reported anything, so true does not mean the exchange was reached.
        isDisconnectState = false;
        return true;
    }

    /// <summary>
    /// Отработчик таймера
    /// </summary>
    public void _dsTimer_Tick(object sender, EventArgs args)
    {
      // Reports with code 0 on every tick until IsConnected is true, then stops the timer.
      SendNewMessage("No data retrieved from MOEX ISS, restarting!", 0);

      if (IsConnected)
      {
        _dsTimer.Stop();
      }
    }

    public void _dsTimerPrivate_Tick(object sender, EventArgs args)
    {
      // Each tick only clears _isConnectorPrivate; the timer is not stopped here.
      _isConnectorPrivate = false;
    }

    /// <summary>
    /// Работа (публичная - для загрузки свечей)
    /// </summary>
    private void Work(object sender, DoWorkEventArgs e)
    {
      try
      {
        // Code 1 makes the ProgressChanged handler clear isDisconnectState before the instrument
        // request is made.
        woker.ReportProgress(1, "Connect");
        bool? res;
        var s1 = GetInstrumentsAsync(out res);

        // Code 0 sets IsConnected as soon as GetInstrumentsAsync has returned its task.
        woker.ReportProgress(0, "Connected");

        // The loop ends only through CancellationPending or an exception. While IsDisconnectState
        // is true it sleeps 1 s per check; otherwise it polls tickers and then calls
        // CheckReferalBalance, with no delay between passes.
        while (true)
        {
          // Checked only at the top of each pass, so a cancel requested during SetTicker takes
          // effect after that poll finishes.
          if (woker.CancellationPending == true)
          {
            return;
          }

          if (IsDisconnectState)
          {
            Thread.Sleep(1000);
            continue;
          }

          SetTicker();

          CheckReferalBalance();
        }
      }
      catch (Exception ex)
      {
        // An exception that escapes the loop ends this worker run; it is logged and posted
        // together with its stack trace.
        LogInfo.Logger.WriteLog(ex);
        SendNewMessage(ex.Message + $"\n{ex.StackTrace}");
      }
    }

    /// <summary>
    /// Работа (приватная - для получения позиций и выставлений заявок)
    /// </summary>
    private void WorkPrivate(object sender, DoWorkEventArgs e)
    {
      try
      {
        // Code 1 mirrors the public worker's first report.
        wokerPrivate.ReportProgress(1, "WorkPrivate");

        while (true)
        {
          if (wokerPrivate.CancellationPending == true)
            return;

          if (IsDisconnectState)
          {
            Thread.Sleep(1000);
            continue;
          }

          // Runs one account pass; errors inside it are caught there, so they do not end this
          // loop.
          WorkPrivate();

          // Code 2 with "Security" is reported when security field updates are pending, throttled
          // by CheckUpdate.
          if (CheckUpdate())
            wokerPrivate.ReportProgress(2, "Security");

        }
      }
      catch (System.Exception ex)
      {
        LogInfo.Logger.WriteLog(ex);
        SendNewMessage(ex.Message + "\n" + ex.StackTrace);
      }
    }


        #region ==================== Проверка - работы ========================

        /// <summary>
        /// Проверка договора
        /// </summary>
        private void CheckReferalBalance()
        {
            #region ==================== Old ========================


            #endregion
        }

        /// <summary>
        /// Перезаписать баланс договора
        /// </summary>
        /// <param name="order"></param>
        private void AddOrderBalance(IOrders order)
        {
            #region ==================== Old ========================


            #endregion
        }

        #endregion

        /// <summary>
        /// Проверить на апдейт
        /// </summary>
        private bool CheckUpdate()
    {
      #region ==================== Old ========================

      bool result = false;


      #region -------- finally - фиды -----

      // True when the update queue is non-empty and either its count is a multiple of 10 or at
      // least 500 ms have passed since the last true result. For example, 20 queued gives true at
      // once, 3 queued gives true only after 500 ms, and 0 queued always gives false. The queue is
      // only counted here, never drained.
      if ((QueueToUpDataFieldsSecurity.Count > 0 && QueueToUpDataFieldsSecurity.Count % 10 == 0)
          || (QueueToUpDataFieldsSecurity.Count > 0 && DateTime.Now - _lastDateUpdate >= TimeSpan.FromMilliseconds(500)))
      {
        // The timestamp moves only on a true result, so the 500 ms window restarts from the last
        // signal.
        _lastDateUpdate = DateTime.Now;
        result = true;
      }
      #endregion
      return result;
      #endregion
    }

    /// <summary>
    /// Рабочие
    /// </summary>
    private void WorkPrivate()
    {
      #region ==================== Old ========================
      try
      {
        // Runs once, on the first private pass, before any balance request.
        if(_firstInit)
        {
          _firstInit = false;

          // A method with an out parameter cannot be async, so resOrders already holds its final
          // value when AllOrdersAsync returns the task, and waiting on the task does not change
          // it. GetPosition runs only when that value is true, not when it is null or false.
          bool? resOrders;
          var ordersTask = AllOrdersAsync(out resOrders);
          // WaitAll blocks the worker until the task ends; a faulted task throws
          // AggregateException, which lands in the catch below and skips the rest of the pass.
          Task.WaitAll(ordersTask);
          if(resOrders!=null && resOrders.Value)
            GetPosition();
        }
        bool? res;
        // Balances are requested on every pass; res is not read afterwards.
        var balanceTask = GetBalancesAsync(out res);
        Task.WaitAll(balanceTask);
        DateTime dateNow = DateTime.Now;

                // At most one order reload happens per pass, chosen in this order: a pending
                // cancel check, then the new-order flag, then the three-minute timer.
                if (CheckCancelOrder)
                {
                    CheckCancelOrder = false;
                    // If no active orders are flagged, the cancel request is consumed without a
                    // reload.
                    if (_existActiveOrders)
                    {
                        bool? res1;
                        var allOrderTask = AllOrdersAsync(out res1);

                        Task.WaitAll(allOrderTask);
                        if (res1 != null && res1.Value)
                        {
                            GetPosition();
                        }
                    }
                }
                else if (_newActiveOrder)
                {
                    // Cleared before the request, so a failed reload is not retried through this
                    // flag.
                    _newActiveOrder = false;
                    bool? res1;
                    var allOrderTask = AllOrdersAsync(out res1);

                    Task.WaitAll(allOrderTask);
                    if (res1 != null && res1.Value)
                    {
                        GetPosition();
                    }

                        // The timer base moves even when res1 is false, so the next timed reload
                        // waits another three minutes from this request.
                        _lastTestReqestOrder = dateNow;
                }
                else if(DateTime.Now.Subtract(_lastTestReqestOrder).TotalMinutes>3)
                {
                    bool? res1;
                    var allOrderTask = AllOrdersAsync(out res1);

                    Task.WaitAll(allOrderTask);
                    if (res1 != null && res1.Value)
                    {
                        GetPosition();
                    }
                }
      }
      catch (Exception ex)
      {
        // Any failure in the pass is reported and logged, and the private loop then starts its
        // next pass.
        SendNewMessage($"WorkPrivate Err{ex.Message}");
        LogInfo.Logger.WriteLog(ex);
      }

      #endregion
    }


    /// <summary>
    /// Вывод денег
    /// </summary>
    /// <param name="withdrawModel"></param>
    /// <returns></returns>
    public bool Withdraw(CryptoWithdrawModel withdrawModel)
    {
      #region ==================== Old ========================
      return true;
      #endregion
    }

    /// <summary>
    /// Получить адрес кошелька
    /// </summary>
    /// <param name="withdrawModel"></param>
    public void GetWallet(CryptoWithdrawModel withdrawModel)
    {
      #region ==================== Old ========================

      #endregion
    }

    /// <summary>
    /// Ошибка комментирования
    /// </summary>
    /// <param name="ex"></param>
    private void ConnectError(Exception ex)
    {
      #region ==================== Old ========================
      if (ex.Message.Equals("Thread being aborted."))
      {
        return;
      }
      #endregion
    }

    /// <summary>
    /// Отключиться
    /// </summary>
    public override void Disconnect()
    {
    }

    public override bool GetConnecTerminalToServer(DralaTec.Model.BaseRobotModel brm)
    {
      #region ==================== Old ========================
      return true;
      #endregion
    }


    internal void AddCurrentParamToTable(ISecurity tmpSec)
    {
      #region ==================== Old ========================

      #endregion
    }

    /// <summary>
    /// Добавить тикер в массив
    /// </summary>
    /// <param name="securityTable"></param>
    /// <param name="secItem"></param>
    /// <returns></returns>
    public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
    {
      #region ==================== Old ========================
      bool res = false;

      return res;
      #endregion
    }

    /// <summary>
    /// Добавить тикер в общий массив
    /// </summary>
    /// <param name="secItem"></param>
    /// <returns></returns>
    public override bool CheckAddSecurityToAll(ISecurity secItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Добавить лимит позы
    /// </summary>
    /// <param name="positionSharesTable"></param>
    /// <param name="posItem"></param>
    /// <returns></returns>
    public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Добавить позицию фута
    /// </summary>
    /// <param name="positionFutureTable"></param>
    /// <param name="posItem"></param>
    /// <returns></returns>
    public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Добавить лимит по деньгам акции
    /// </summary>
    /// <param name="moneyShareTable"></param>
    /// <param name="moneyItem"></param>
    /// <returns></returns>
    public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Добавить фута по деньгам
    /// </summary>
    /// <param name="moneyFutureTable"></param>
    /// <param name="moneyItem"></param>
    /// <returns></returns>
    public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Добавить ордер
    /// </summary>
    /// <param name="orderTable"></param>
    /// <param name="orderItem"></param>
    /// <returns></returns>
    public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Добавить дил
    /// </summary>
    /// <param name="dealTable"></param>
    /// <param name="dealItem"></param>
    /// <returns></returns>
    public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Добавить стоп
    /// </summary>
    /// <param name="stopTable"></param>
    /// <param name="stopItem"></param>
    /// <returns></returns>
    public override bool AddStop(List<IStop> stopTable, IStop stopItem)
    {
      #region ==================== Old ========================
      return false;
      #endregion
    }

    /// <summary>
    /// Транзакция ордера - ИСПОЛЬЗУЕТСЯ
    /// </summary>
    /// <param name="paramOfTransaction"></param>
    /// <param name="trade"></param>
    /// <returns></returns>
    public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction,
      DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade)
    {
      #region -------------------- Old ------------------------

      #endregion
      return null;
    }


    /// <summary>
    /// Установить транзакцию отправка
    /// </summary>
    /// <param name="trade"></param>
    /// <param name="paramOfTransaction"></param>
    /// <returns></returns>
    public override bool SetTransactionsPerSecond(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade,
        ParamOfTransactionModel paramOfTransaction)
    {
      #region -------------------- Old ------------------------

      #endregion
      return true;
    }


    /// <summary>
    /// Подписаться на события тик + котировок
    /// </summary>
    /// <param name="brm"></param>
    public override void SubScribeTickAndQuote(DralaTec.Model.BaseRobotModel brm)
    {
      #region ==================== Old ========================

      #endregion
    }

    /// <summary>
    /// Получить серверное время
    /// </summary>
    /// <returns></returns>
    public override DateTime GetServerTime()
    {
      #region ==================== Old ========================

      // default(DateTime) is DateTime.MinValue.
      return default(DateTime);
      #endregion

    }


    #region ==================== Cберегает настройки коннектора ========================
    /// <summary>
    /// Cберегает настройки коннектора
    /// </summary>
    public override void SaveSettings()
    {
      #region ==================== Old ========================

      #endregion
    }

    /// <summary>
    /// Подгружает настройки коннектора
    /// </summary>
    public override void LoadSettings()
    {
      #region ==================== Old ========================
      try
      {
        try
        {
          // Each key is read in its own try, so a missing or wrong value for one key does not
          // block the other. The unboxing cast throws when the stored value is null or not a bool,
          // and the field then keeps its earlier value.
          update = (bool)RandomStorage.GetRandom("update");
        }
        catch { }
        try
        {
          IsUpdateReferalBalance = (bool)RandomStorage.GetRandom("IsUpdateReferalBalance");
        }
        catch { }
      }
      catch (Exception ex)
      {

      }
      #endregion
    }
    #endregion


    /// <summary>
    /// Отправить транзакцию
    /// </summary>
    /// <param name="brm"></param>
    /// <param name="inn"></param>
    public override void SendTransaction(DralaTec.Model.BaseRobotModel brm, DralaTec.Model.InnerClassForTranslateParam inn)
    {
      #region ==================== Old ========================


      #endregion
    }

    /// <summary>
    /// Возвращает массив найтроек коннектора - НЕИСПОЛЬЗУЕТСЯ
    /// </summary>
    /// <returns></returns>
    public override List<ITerminalInfo> GetTerminalSetting()
    {
      return null;
    }

    /// <summary>
    /// Удалить настройки из массива настроек - ИСПОЛЬЗУЕТСЯ - не удаляет создает заново
    /// </summary>
    /// <param name="setiing"></param>
    /// <returns></returns>
    public override void DelTerminalSetting(ITerminalInfo setiing)
    {

    }

    /// <summary>
    /// Добавить настройки в массив настроек - ИСПОЛЬЗУЕТСЯ - добавляет с файлов
    /// </summary>
    /// <param name="setiing"></param>
    /// <returns></returns>
    public override void AddTerminalSetting(ITerminalInfo setiing)
    {

    }

    /// <summary>
    /// Выполнить повреждние транзакции - НЕИСПОЛЬЗУЕТСЯ
    /// </summary>
    /// <param name="brmodel"></param>
    public override void ExecutePartialOrders(DralaTec.Model.BaseRobotModel brmodel)
    {
    }

    public override void SetDealTradeList(DralaTec.Model.BaseRobotModel brm)
    {

    }

    public override void GetStatusAndBalanceOrder(DralaTec.Model.BaseRobotModel brm)
    {

    }

    public override void GetPositionFromTradeList(DralaTec.Model.BaseRobotModel brm)
    {

    }

    #region ==================== Методы для итогового коннектора, чтобы получить эту или иную таблицу ========================
    /// <summary>
    /// Вернуть таблицу тикеров
    /// </summary>
    /// <returns></returns>
    public override List<ISecurity> GetTableCurrentParam()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу знаков или тиков
    /// </summary>
    /// <returns></returns>
    public override List<ITick> GetTableAllTradesOrTick()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу ордеров
    /// </summary>
    /// <returns></returns>
    public override List<IOrders> GetTableOrders()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу стоп ордера
    /// </summary>
    /// <returns></returns>
    public override List<IStop> GetTableStopOrders()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу дилов
    /// </summary>
    /// <returns></returns>
    public override List<IDeals> GetTableDeals()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу опционов
    /// </summary>
    /// <returns></returns>
    public override List<ISecurity> GetTableOptions()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу тикеров портфеля для акций
    /// </summary>
    /// <returns></returns>
    public override List<IMoneyShares> GetTableLimitMoneyShares()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу позиций портфеля для акций
    /// </summary>
    /// <returns></returns>
    public override List<IPositionShares> GetTablePositionShares()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу тикеров портфеля для фортс
    /// </summary>
    /// <returns></returns>
    public override List<IMoneyFutures> GetTableLimitMoneyFurures()
    {
      return null;
    }

    /// <summary>
    /// Вернуть таблицу позиций портфеля для фортс 
    /// </summary>
    /// <returns></returns>
    public override List<IPositionFutures> GetTablePositionFutures()
    {
      return null;
    }


    /// <summary>
    /// Получить ордера из массива
    /// </summary>
    /// <returns></returns>
    public override List<IOrders> GetOrders()
    {

      return null;
    }

    /// <summary>
    /// Получить ордера из массива
    /// </summary>
    /// <param name="clientCode"></param>
    /// <param name="instrument"></param>
    /// <returns></returns>
    public override List<IOrders> GetOrders(string clientCode, string instrument)
    {

      return null;
    }

    /// <summary>
    /// Получить стопы из массива
    /// </summary>
    /// <param name="clientCode"></param>
    /// <param name="account"></param>
    /// <returns></returns>
    public override IList<IStop> GetStops(string clientCode, string account)
    {
      return null;
    }

    /// <summary>
    /// Получить стопы из массива
    /// </summary>
    /// <returns></returns>
    public override IList<IStop> GetStops()
    {
      return null;
    }

    /// <summary>
    /// Получить инструмент из таблицы
    /// </summary>
    /// <returns></returns>
    public override ISecurity GetSecurity(string instrument, string classCode)
    {
      return null;
    }


        #endregion
        #region -------------------- Тест обновления + тестируется подключение прокеси  - НЕ ИСПОЛЬЗОВАТЬ  ------------------------

        public string GetOrderBookTestProxy()
    {
      #region

      return null;
      #endregion
    }

    public string GetSecurityTestProxy()
    {
      #region
      return null;
      #endregion
    }

    public string GetTickTestProxy()
    {
      #region

      return null;
      #endregion
    }


    public CryptoProxyExhange ProxyInfoExchange
    {
      get;
      set;
    }


        #region -------------------- Свечи -----------
        /// <summary>
        /// Получить инфу по всем таймфремам, для истории
        /// </summary>
        /// <returns></returns>
        public override List<string> GetTimeFramesSupplyData()
    {
      return null;
    }

    /// <summary>
    /// Получить историю
    /// </summary>
    /// <param name="symbol">Тикер/кот ира</param>
    /// <param name="timeFrame">таймфрем</param>
    /// <param name="dateStart">время старт</param>
    /// <param name="dateEnd">время актуальное</param>
    /// <param name="deep">глубина в вделах</param>
    /// <param name="instr">Инструмент</param>
    /// <returns></returns>
    public override BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
    {

      return null;
    }

    /// <summary>
    /// Основное получить с метода
    /// </summary>
    public override void GetSymbolsSupplyData()
    {

    }


        #endregion
    }
        #endregion

}
