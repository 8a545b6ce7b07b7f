/*
 * Connects a trading terminal to the Bitfinex exchange through a DataBitfinex object that performs
 * the exchange requests. Connect loads the ticker list and marks the terminal connected only when
 * that list is non-empty, then starts a background worker whose Work handler passes a refresh step
 * to PollExchange: tickers first, then balances, active orders and trades for each key pair.
 * Results land in four private lists, and the Add* overrides match rows in them by key. The
 * GetTable* accessors return those lists, and robots read their deals, orders and positions from
 * them. Robot orders go through SendTransaction, and TransactionOrder places or cancels orders
 * after filling missing keys from the account fields.
 */
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Threading;
using Order = BelbeNor.Table.TableClass.Orders;
using Deal = BelbeNor.Table.TableClass.Deal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using Microsoft.VisualBasic;

namespace Adapter.CryptoMarket.CryptoYobit
{
  /// <summary>
  /// Коннектор Bitfinex: Connect читает пары фильтра настроек и их цены, затем опрос в фоне
  /// обновляет их, остатки, активные заявки и сделки счетов (ключи: Account - публичный,
  /// ClientCode - секретный); заявки роботов и вывод средств уходят на биржу.
  /// </summary>
  public class BitfinexClass : AbstractTerminal, IProxyTest
  {

    /// <summary>
    /// Created in the constructor with a back reference to this terminal and also assigned to
    /// BaseDataClass, so the base class and this class share one data source.
    /// </summary>
    private DataBitfinex _data;

    public string NameExchange;
    private BackgroundWorker woker;
    private DispatcherTimer _dsTimer;
    private bool _isConnectorPrivate;
    private DateTime _lastDateUpdate;
    private int _lastCount;
    private string _instr;
    private int _historyDeep;
    private int _glassDeep;
    private int _tickDeep;
    private bool _useProxy;
    string _typeDeposit;
    private bool _firstInit;
    private DateTime _lastTestReqest;
    private DateTime _lastPrivateRequest;
    private bool update;
    public bool SendMes;
    public string Error;
    private bool _addAdditionalLogOfTrasaction;
    public double DifTime;
    private CryptoProxyExhange cso;

    /// <summary>
    /// Код биржи: приставка пар в фильтре ("Bitfinex_BTC/USD")
    /// </summary>
    public string Code = "Bitfinex";

    /// <summary>
    /// Адрес API из настроек терминала (путь), иначе адрес биржи
    /// </summary>
    public BitfinexHost Host => new BitfinexHost { Data = ListTerminalInfo.Select(t => t.Path).FirstOrDefault(p => !string.IsNullOrEmpty(p)) ?? "https://api.bitfinex.com/v2" };

    public BitfinexGlobalSettings GlobalSettingsClass { get; } = new BitfinexGlobalSettings();

    /// <summary>
    /// Классы пар по приставке кода биржи
    /// </summary>
    public Dictionary<string, string> GetClasses => new Dictionary<string, string> { { Code + "_", "CRYPTO" } };

    public System.Globalization.NumberFormatInfo _nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;

    /// <summary>
    /// Connect replaces this list outright, while SetTicker later adds tickers to it one at a time
    /// through AddSecurity.
    /// </summary>
    private List<ISecurity> _securities = new List<ISecurity>();
    /// <summary>
    /// These three lists are handed to PollAccount for every key pair, and the matching Add*
    /// overrides below identify existing rows in them by key.
    /// </summary>
    private readonly List<IPositionShares> _positions = new List<IPositionShares>();
    private readonly List<IOrders> _orders = new List<IOrders>();
    private readonly List<IDeals> _deals = new List<IDeals>();

    /// <summary>
    /// Raises TerminalMessage with this terminal as sender; Connect, ConnectError and Withdraw
    /// report their errors through it.
    /// </summary>
    public void AddText(string text)
    {
      TerminalMessage(this, new MessageEventArgs { Message = text });
    }

    /// <summary>
    /// Holds the API base address in Data; Host builds a new instance on every read, so changes to
    /// one instance are not kept.
    /// </summary>
    public class BitfinexHost
    {
      public string Data;
    }

    /// <summary>
    /// The default filter lists pairs with a slash, in the same "BTC/USD" form used for trade
    /// requests.
    /// </summary>
    public class BitfinexSettings
    {
      /// <summary>
      /// Пары биржи через запятую
      /// </summary>
      public string SecFilter { get; set; } = "BTC/USD,ETH/USD,LTC/USD";
    }

    /// <summary>
    /// CurrentSettings returns the same instance on every call, so edits to it persist for the
    /// lifetime of this object.
    /// </summary>
    public class BitfinexGlobalSettings
    {
      private readonly BitfinexSettings _settings = new BitfinexSettings();

      public BitfinexSettings CurrentSettings()
      {
        return _settings;
      }
    }

    /// <summary>
    /// Construction requires the base settings to contain the order overwrite parameter described
    /// below.
    /// </summary>
    public BitfinexClass()
    {
      _data = new DataBitfinex(this);
      BaseDataClass = _data;

      NameExchange = "Bitfinex";
      // Single throws when no parameter or more than one parameter has this name, and the item
      // lookup below does the same for its description, so construction fails unless each has
      // exactly one match.
      var pair = BaseUserConnector.BaseSetting.ListPrams.Where(p1 => p1.Name == "Режим перезаписи ордера").Single();
      var item = pair.ParamItems.Where(p =>
                                    p.Description == "Перезаписывать заявку при изменении цены и объема")
        .Single();
      // The overwrite mode is set to that item's value, so an order is overwritten when its price
      // or volume changes.
      pair.CurrentValue = item.Value;

    }

    #region [Connect and disconnect]


    public override void ExecuteUserConnector(string path) { }

    /// <summary>
    /// Fetches the tickers again and passes each one to AddSecurity instead of replacing the list
    /// as Connect does.
    /// </summary>
    private void SetTicker()
    {
      foreach (var security in _data.GetTickers())
        AddSecurity(_securities, security);
    }

    public override bool Connect()
    {
      try
      {
        // An empty result leaves IsConnect false, so the worker is not started.
        _securities = _data.GetTickers();
        IsConnect = _securities.Count > 0;
        // опрос биржи в фоне
        if (woker == null)
        {
          // The worker and its DoWork handler are created only once, so repeated Connect calls
          // don't attach Work twice.
          woker = new BackgroundWorker { WorkerSupportsCancellation = true };
          woker.DoWork += Work;
        }
        // The IsBusy check stops a second Connect during polling from calling RunWorkerAsync,
        // which throws on a busy worker.
        if (IsConnect && !woker.IsBusy)
          woker.RunWorkerAsync();
      }
      catch (Exception ex)
      {
        // Any exception from the ticker request makes Connect return false after posting the
        // message.
        IsConnect = false;
        AddText(ex.Message);
      }
      return IsConnect;
    }

    private void _dsTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
    }

    public void  _dsTimer_Tick(object sender, EventArgs args)
    {
    }

    private void Work(object sender, DoWorkEventArgs e)
    {
      // Each pass refreshes tickers, then private data, then records _lastDateUpdate; exceptions
      // go to ConnectError, which clears IsConnect. Disconnect's CancelAsync targets this same
      // worker.
      PollExchange(woker, () => { SetTicker(); WorkPrivate(); _lastDateUpdate = DateTime.Now; }, ConnectError);
    }

    private void CheckPrivateRequestTime()
    {
    }

    /// <summary>
    /// Остатки, активные заявки и сделки каждого счета (сделки - по парам его заявок, "BTC/USD")
    /// </summary>
    private void WorkPrivate()
    {
      // Each key pair supplies the keys for its own three requests; active orders are requested
      // without a symbol filter.
      foreach (var pair in KeyPairs)
        PollAccount(pair, NameExchange, _positions, _orders, _deals,
          () => _data.GetAccountInfo(pair.Account, pair.ClientCode),
          symbols => _data.GetActiveOrders(pair.Account, pair.ClientCode, null),
          symbols =>
          {
            // Exchange symbols have no slash, so Insert(3, "/") splits after the third character,
            // turning "BTCUSD" into "BTC/USD". Up to 100 trades are requested per symbol.
            var deals = symbols.Select(symbol => _data.GetUserDeals(pair.Account, pair.ClientCode, symbol.Insert(3, "/"), 100)).ToList();
            // If any symbol's request returned null, the whole result is null instead of a partial
            // list; otherwise the per-symbol lists are flattened into one.
            return deals.Any(d => d == null) ? null : deals.SelectMany(d => d).ToList();
          });
    }

    /// <summary>
    /// Returns the exchange's success flag; on failure the error text is also posted with the
    /// exchange name in front.
    /// </summary>
    public bool Withdraw(CryptoWithdrawModel withdrawModel)
    {
      var result = _data.Withdraw(withdrawModel);
      if (!result.result)
        AddText(NameExchange + " Withdraw: " + result.error);
      return result.result;
    }
    public void GetWallet(CryptoWithdrawModel withdrawModel)
    {
    }

    /// <summary>
    /// Failure handler for polling: it clears IsConnect, keeps the last message in Error for
    /// callers and posts it.
    /// </summary>
    private void ConnectError(Exception ex)
    {
      IsConnect = false;
      Error = ex.Message;
      AddText(NameExchange + " " + ex.Message);
    }

    /// <summary>
    /// CancelAsync only requests cancellation, so IsConnect is cleared at once while the worker may
    /// still be finishing its current pass.
    /// </summary>
    public override void Disconnect()
    {
      woker?.CancelAsync();
      IsConnect = false;
    }

    #endregion

    #region [Потоки для обновления данных]

    public override bool GetConnecTerminalToServer(BaseRobotModel brm)
    {
      return true;
    }

    /// <summary>
    /// Securities are matched by Seccode alone.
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
      // Positions are matched by account and symbol together, so the same coin held on two
      // accounts stays as two rows.
      return SetRow(positionSharesTable, posItem, p => p.Account == posItem.Account && p.Symbol == posItem.Symbol);
    }

    /// <summary>
    /// This terminal keeps no futures or money tables; these overrides, like AddStop below, return
    /// true without touching the table.
    /// </summary>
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
      // Orders are matched by exchange order number and deals by trade number, so a repeated poll
      // finds the same row again.
      return SetRow(orderTable, orderItem, o => o.Number == orderItem.Number);
    }

    public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
    {

      return SetRow(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
    }

    public override bool AddStop(List<IStop> stopTable, IStop stopItem)
    {
      return true;
    }


    #endregion

    #region [Транзакции]

    /// <summary>
    /// Новая заявка или снятие заявки ключами счета; возвращает номер заявки на бирже (null - ошибка)
    /// </summary>
    public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
    {
      // Missing keys fall back to the account's Account (public key) and ClientCode (secret key),
      // so a transaction without explicit keys uses the account's own pair.
      paramOfTransaction.UserID = paramOfTransaction.UserID ?? paramOfTransaction.Account;
      paramOfTransaction.UserSecondKey = paramOfTransaction.UserSecondKey ?? paramOfTransaction.ClientCode;
      return PlaceOrder(paramOfTransaction, _orders, NameExchange, () => _data.PostNewOrder(trade, paramOfTransaction),
        () =>
        {
          // A cancel counts as successful when _data.Error is null after the call, and the same
          // Error text is passed on as the failure message.
          _data.CancelUserOrder(trade, paramOfTransaction);
          return _data.Error == null;
        }, () => _data.Error);
    }

    public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
    {
      return true;
    }

    #endregion

    public override void SubScribeTickAndQuote(BaseRobotModel brm)
    {
      return;
    }

    /// <summary>
    /// Биржа работает по времени компьютера
    /// </summary>
    public override DateTime GetServerTime()
    {
      return DateTime.Now;
    }

    #region [Загрузка и сохранение настроек учетной записи]

    public override void SaveSettings()
    {
      SaveExchangeSettings();
    }
    public override void LoadSettings()
    {
      LoadExchangeSettings();
    }

    #endregion

    #region [Отправка транзакций]

    public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
    {
      SendRobotOrder(brm, inn);
    }

    #endregion

    #region [Работа с настройками доступа]
    public override List<ITerminalInfo> GetTerminalSetting()
    {
      // ToList returns a new list, so callers that add to or remove from it don't change
      // ListTerminalInfo.
      return ListTerminalInfo.ToList();

    }

    /// <summary>
    /// Removal works directly on ListTerminalInfo, while adding goes through AddExchangeSetting.
    /// </summary>
    public override void DelTerminalSetting(ITerminalInfo setiing) { ListTerminalInfo.Remove(setiing); }

    public override void AddTerminalSetting(ITerminalInfo setiing) { AddExchangeSetting(setiing); }
    #endregion


    #region [Стукрутра ордеров]

    public override void ExecutePartialOrders(BaseRobotModel brmodel) { }

    /// <summary>
    /// Robots receive deals and orders from the same tables that the background polling fills.
    /// </summary>
    public override void SetDealTradeList(BaseRobotModel brm) { SetRobotDeals(brm, GetTableDeals()); }

    public override void GetStatusAndBalanceOrder(BaseRobotModel brm) { SetRobotOrders(brm, GetTableOrders()); }

    public override void GetPositionFromTradeList(BaseRobotModel brm) { SetRobotPosition(brm); }

    #endregion

    #region [Доступ к таблицам]

    public override List<ISecurity> GetTableCurrentParam()
    {
      return Rows(_securities);
    }

    /// <summary>
    /// Ticks, stops, options, money and futures tables are not kept here and come back as null, so
    /// callers must check for null.
    /// </summary>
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

    public override List<IOrders> GetOrders()
    {

      return GetTableOrders();
    }

    public override List<IOrders> GetOrders(string clientCode, string instrument)
    {

      // Both client code and symbol must match exactly, by ordinal string equality.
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


    public List<ISecurity> GetAllSecurity()
    {
      return null;

    }


    public override ISecurity GetSecurity(string instrument, string classCode)
    {
      // classCode is not used; the lookup searches the current table by Seccode only and returns
      // null when nothing matches.
      return GetTableCurrentParam().FirstOrDefault(s => s.Seccode == instrument);
    }

    #region [Test]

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

    #endregion

    #region [Proxy]

    public CryptoProxyExhange ProxyInfoExchange
    {
      // The getter returns null and the setter discards its value, so no proxy settings are kept.
      get { return null; }
      set { }
    }

    #endregion

    #region[Загрузка данных]

    /// <summary>
    /// Time frames and history candles come back as null, and GetSymbolsSupplyData loads nothing.
    /// </summary>
    public override List<string> GetTimeFramesSupplyData() { return null; }

    public override Candles GetHistoryData(AvalibleInstrumentsModel symbol,
      string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null) { return null; }

    public override void GetSymbolsSupplyData() { }

    #endregion
  }
}
