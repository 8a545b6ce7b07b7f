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
  /// Connect reads the pairs of the settings filter and their prices, and GetTableCurrentParam
  /// returns them. Every other override returns a fixed value: the bool methods return true, the
  /// order and history getters return null, and GetServerTime returns DateTime.MinValue.
  /// </summary>
  public class BitfinexClass : AbstractTerminal, IProxyTest
  {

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

    private List<ISecurity> _securities = new List<ISecurity>();

    public void AddText(string text)
    {
      TerminalMessage(this, new MessageEventArgs { Message = text });
    }

    public class BitfinexHost
    {
      public string Data;
    }

    public class BitfinexSettings
    {
      /// <summary>
      /// Пары биржи через запятую
      /// </summary>
      public string SecFilter { get; set; } = "BTC/USD,ETH/USD,LTC/USD";
    }

    public class BitfinexGlobalSettings
    {
      private readonly BitfinexSettings _settings = new BitfinexSettings();

      public BitfinexSettings CurrentSettings()
      {
        return _settings;
      }
    }

    public BitfinexClass()
    {
      // BaseDataClass must point to the same DataBitfinex instance as _data. Code in the base
      // terminal that reads BaseDataClass then works on this connector's data.
      _data = new DataBitfinex(this);
      BaseDataClass = _data;

      NameExchange = "Bitfinex";
      // Single() throws if the base settings hold no parameter with this name, or more than one.
      // The same holds for the parameter item below, so both names must exactly match the entries
      // in the shared settings list.
      var pair = BaseUserConnector.BaseSetting.ListPrams.Where(p1 => p1.Name == "Режим перезаписи ордера").Single();
      var item = pair.ParamItems.Where(p =>
                                    p.Description == "Перезаписывать заявку при изменении цены и объема")
        .Single();
      // CurrentValue is written on the parameter object read from BaseUserConnector.BaseSetting,
      // so every later reader of that setting sees the overwrite mode chosen here.
      pair.CurrentValue = item.Value;

    }

    #region [Connect and disconnect]


    public override void ExecuteUserConnector(string path) { }

    private void SetTicker()
    {
    }

    public override bool Connect()
    {
      try
      {
        _securities = _data.GetTickers();
        IsConnect = _securities.Count > 0;
      }
      catch (Exception ex)
      {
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
    }

    private void CheckPrivateRequestTime()
    {
    }

    private void WorkPrivate()
    {
    }

    /// <summary>
    /// Returns true although no withdrawal is made, so the result does not confirm any transfer.
    /// </summary>
    public bool Withdraw(CryptoWithdrawModel withdrawModel)
    {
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

    #endregion

    #region [Потоки для обновления данных]

    public override bool GetConnecTerminalToServer(BaseRobotModel brm)
    {
      return true;
    }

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

    #region [Транзакции]

    /// <summary>
    /// Returns null instead of a transaction identifier. Any caller that uses the result must check
    /// it for null.
    /// </summary>
    public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
    {
      return null;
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
    /// DateTime.MinValue stands for "no server time". Any time difference worked out from it will
    /// be very large.
    /// </summary>
    public override DateTime GetServerTime()
    {
      return DateTime.MinValue;
    }

    #region [Загрузка и сохранение настроек учетной записи]

    public override void SaveSettings()
    {
    }
    public override void LoadSettings()
    {
    }

    #endregion

    #region [Отправка транзакций]

    public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn) { }

    #endregion

    #region [Работа с настройками доступа]
    public override List<ITerminalInfo> GetTerminalSetting()
    {
      return null;

    }

    public override void DelTerminalSetting(ITerminalInfo setiing) { }

    public override void AddTerminalSetting(ITerminalInfo setiing) { }
    #endregion


    #region [Стукрутра ордеров]

    public override void ExecutePartialOrders(BaseRobotModel brmodel) { }

    public override void SetDealTradeList(BaseRobotModel brm) { }

    public override void GetStatusAndBalanceOrder(BaseRobotModel brm) { }

    public override void GetPositionFromTradeList(BaseRobotModel brm) { }

    #endregion

    #region [Доступ к таблицам]

    public override List<ISecurity> GetTableCurrentParam()
    {
      return _securities;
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

    public override List<IOrders> GetOrders()
    {

      return null;
    }

    public override List<IOrders> GetOrders(string clientCode, string instrument)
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

    #endregion


    public List<ISecurity> GetAllSecurity()
    {
      return null;

    }


    public override ISecurity GetSecurity(string instrument, string classCode)
    {
      return null;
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

    /// <summary>
    /// The getter always returns null and the setter discards its value, so proxy settings assigned
    /// here are never kept.
    /// </summary>
    public CryptoProxyExhange ProxyInfoExchange
    {
      get { return null; }
      set { }
    }

    #endregion

    #region[Загрузка данных]

    /// <summary>
    /// Returns null rather than an empty list, so callers that enumerate the supported time frames
    /// must check for null first.
    /// </summary>
    public override List<string> GetTimeFramesSupplyData() { return null; }

    /// <summary>
    /// Always returns null whatever the symbol, time frame, date range or depth, so callers must
    /// treat null as "no candles".
    /// </summary>
    public override Candles GetHistoryData(AvalibleInstrumentsModel symbol,
      string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null) { return null; }

    public override void GetSymbolsSupplyData() { }

    #endregion
  }
}
