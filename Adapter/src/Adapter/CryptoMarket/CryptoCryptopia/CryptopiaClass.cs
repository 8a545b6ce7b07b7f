/*
 * Adapts an exchange's REST data, reached through DataCryptopia, to the AbstractTerminal contract
 * used by the trading host. ExecuteUserConnector loads settings and arms _firstInit. Once the base
 * state is Connected, GetConnecTerminalToServer calls SubScribeTickAndQuote, which builds the
 * shared _data object, blocks until tickers and account info load, and starts a ticker poller and
 * a private poller on BackgroundWorker threads; it then lists instruments from the loaded tickers.
 * Both pollers report exceptions through ConnectError, which sets IsReconnect and overwrites
 * Error. Disconnect cancels busy workers and re-arms _firstInit, so the next subscription rebuilds
 * everything.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using Adapter.Config;
using Adapter.Connectors;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Adapter.ModelConfiguration.CryptoConfiguration;
using Newtonsoft.Json.Linq;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.ViewModels;
using DralaTec.ViewModels.Brokers;
using DralaTec.ViewModels.PositionManagers;
using BelbeNor;
using BelbeNor.Db;
using BelbeNor.Models.EMA;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Models.TimeFrameTransformModel.ConvertExchange;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using BelbeNor.ToolsScript;
using BelbeNor.UserConnector;
using Deal = BelbeNor.Table.TableClass.Deal;
using Security = BelbeNor.Table.TableClass.Security;
using Timer = System.Windows.Threading.DispatcherTimer;

namespace Adapter.CryptoMarket.CryptoCryptopia
{
    /// <inheritdoc cref="AbstractTerminal" />
    public class CryptopiaClass : AbstractTerminal, IProxyTest
    {
        #region Field

        /// <summary>
        /// Shared exchange data object, created in SubScribeTickAndQuote during the one-time build
        /// and read by the pollers, GetServerTime, GetSymbolsSupplyData and GetWallet, so those
        /// need a prior subscription.
        /// </summary>
        private DataCryptopia _data;
        /// <summary>
        /// Used as the key into _data.ExchangeLists and as the prefix of the security id built in
        /// GetHistoryData.
        /// </summary>
        public string NameExchange;
        /// <summary>
        /// Runs Work, the ticker poller, and is replaced only when _firstInit triggers the build in
        /// SubScribeTickAndQuote.
        /// </summary>
        private BackgroundWorker woker = null;
        /// <summary>
        /// Runs WorkPrivate; a new instance is created on every SubScribeTickAndQuote call that
        /// passes the Connected check.
        /// </summary>
        private BackgroundWorker wokerPrivate = null;
        private Timer _dsTimer;
        /// <summary>
        /// Dispatcher timer created with a 1000 ms interval on each subscription; Disconnect
        /// detaches its Tick handler.
        /// </summary>
        private Timer _dsTimerPrivate;
        /// <summary>
        /// Raised to true by both SubScribeTickAndQuote and GetConnecTerminalToServer.
        /// </summary>
        private bool _isConnectorPrivate;
        /// <summary>
        /// Time of the latest activity: Work stamps it after each ticker update, and _dsTimer_Tick
        /// stamps it when LastIndexAllTrades moves away from the value cached in _lastCount.
        /// </summary>
        private DateTime _lastDateUpdate;
        private int _lastCount;

        /// <summary>
        /// Depths taken from the settings file, with defaults of 10000, 10000 and 100 when no
        /// settings object is read.
        /// </summary>
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        private bool _useProxy;
        /// <summary>
        /// True means the next SubScribeTickAndQuote must build _data and the ticker poller;
        /// cleared once that build finishes.
        /// </summary>
        private bool _firstInit;

        /// <summary> Последний запрос </summary>
        private DateTime _lastTestReqest = DateTime.Now;

        private bool update = false;
        private bool IsUpdateReferalBalance = false;
        private bool _existActiveOrders;
        private bool _newActiveOrder;

        /// <summary> Последний запрос сделок </summary>
        private DateTime _lastTestReqestOrder = DateTime.Now;

        /// <summary> Отправлено ли сообщение о том, что нет сделок на сервере ? </summary>
        public bool SendMes;

        /// <summary>
        /// Holds only the most recent error text, because ConnectError and GetWallet overwrite it
        /// rather than append.
        /// </summary>
        public string Error;

        /// <summary> Время последнего обновления инструментов </summary>
        private DateTime _lastTimeUpdateSecurity = DateTime.Now;

        /// <summary>Корректировка времени компа</summary>
        public double _difTime;

        /// <summary>Прокси обменника</summary>
        private CryptoProxyExhange cbr;
        #endregion Field



        #region Terminal

        public CryptopiaClass()
        {

        }


        /// <summary>
        /// With a null path, a settings dialog picks the path unless GetNeedNotOpen says to skip
        /// it, and the method then calls itself with that path. With a path, values are read from
        /// Settings.txt in Terminal.DirFileTerminals, not from the path, and the path is only
        /// passed on to UserParameters.
        /// </summary>
        public override void ExecuteUserConnector(string path)
        {
            if (path == null)
            {
                var settingUserCon = new SettingUserCon(Path.GetFileName(filePath));
                if (!settingUserCon.GetNeedNotOpen())
                {
                    settingUserCon.ShowDialog();
                    // The recursive call happens only when the dialog reports IsGo; otherwise
                    // nothing is loaded and _firstInit stays as it was.
                    if (settingUserCon.IsGo)
                        ExecuteUserConnector(settingUserCon._filePath);
                }
                else
                    ExecuteUserConnector(settingUserCon._filePath);
            }
            else
            {
                var setingsPath = Path.Combine(Terminal.DirFileTerminals, "Settings.txt");

                // A null result selects the defaults below, and in that branch _proxySet keeps its
                // previous value.
                var settingUserCon = setingsPath.ReadObjectFromFile<SettingUserCon>();
                if (settingUserCon != null)
                {
                    SendTypeOrder = settingUserCon.SendTypeOrder;
                    _proxySet = settingUserCon.proxySet;
                    _reConnection = settingUserCon.UseReConnection;
                    _historyDeep = settingUserCon.HistoryDeep;
                    _tickDeep = settingUserCon.TickDeep;
                    _glassDeep = settingUserCon.GlassDeep;
                    _useProxy = settingUserCon.proxySet.UseProxy;
                    IsPosition = settingUserCon.IsPosition;
                }
                else
                {
                    SendTypeOrder = AvailableTypeOrder.LimitedMarketOrder;
                    _reConnection = true;
                    _historyDeep = 10000;
                    _tickDeep = 10000;
                    _glassDeep = 100;
                    _useProxy = false;
                    IsPosition = false;
                }
                UserParameters.SettignsUserControll(new SettingUserCon(path));
                // Arms the one-time build, so the next subscription creates _data and the ticker
                // poller with these settings.
                _firstInit = true;
            }
        }

        private void SetTicker()
        {
            double bidVol = 0;
            double askVol = 0;
            var maxCountBid = _data.ExchangeLists[NameExchange].BidAskListMarketDepth.Where(x => x.Type == 1).ToList().Count;
            for (int j = 0; j < maxCountBid; j++)
            {
                int tmpJ = j;
                var tmp = _data.Tickers.Values.FirstOrDefault(x => x.Pair.Instrument == _data.ExchangeLists[NameExchange].BidAskListMarketDepth.Where(y => y.Type == 1).ToList()[tmpJ].Pair);
                if (tmp != null)
                    bidVol = _data.ExchangeLists[NameExchange].BidAskListMarketDepth.Where(y => y.Type == 1).ToList()[tmpJ].Price * tmp.BaseVolume;
            }

            var maxCountAsk = _data.ExchangeLists[NameExchange].BidAskListMarketDepth.Where(x => x.Type == 2).ToList().Count;
            for (int j = 0; j < maxCountAsk; j++)
            {
                int tmpJ = j;
                var tmp = _data.Tickers.Values.FirstOrDefault(x => x.Pair.Instrument == _data.ExchangeLists[NameExchange].BidAskListMarketDepth.Where(y => y.Type == 2).ToList()[tmpJ].Pair);
                if (tmp != null)
                    askVol = _data.ExchangeLists[NameExchange].BidAskListMarketDepth.Where(y => y.Type == 2).ToList()[tmpJ].Price * tmp.BaseVolume;
            }
        }

        /// <summary>
        /// Returns true without any network work; the exchange objects are created later, in
        /// SubScribeTickAndQuote.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Caches LastIndexAllTrades in _lastCount and stamps _lastDateUpdate whenever the count
        /// has moved, for example from 40 to 41.
        /// </summary>
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            if (_lastCount != LastIndexAllTrades)
            {
                _lastCount = LastIndexAllTrades;
                _lastDateUpdate = DateTime.Now;
            }

            if ((DateTime.Now - _lastDateUpdate).TotalSeconds > 1)
            {
                _isConnectorPrivate = _isConnectorPrivate;
            }
        }
        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Backgaund work
        /// </summary>
        private void Work(object sender, DoWorkEventArgs e)
        {
            // This loop polls tickers with no delay between calls until the terminal reaches the
            // Stopped state or CancelAsync from Disconnect is requested.
            while (StateTerminal != StateTerminal.Stopped && !((BackgroundWorker)sender).CancellationPending)
            {
                // An exception from one update goes to ConnectError and the loop carries on with
                // the next call, so repeated network failures keep rewriting Error unless
                // ConnectError ignores the current state.
                try
                {
                    _data.UpdateTickers();
                    // Both stamps are taken only after UpdateTickers returns without throwing,
                    // whatever value it returned.
                    _lastTestReqest = DateTime.Now;
                    _lastDateUpdate = DateTime.Now;
                    if (update)
                    {
                        SetTicker();
                        update = false;
                    }
                }
                catch (Exception exception)
                {
                    ConnectError(exception);
                }
            }
        }

        /// <summary>
        /// Unlike Work, this loop requires the state to stay exactly Connected and never reads
        /// CancellationPending, so it ends only when the state changes, for example to Disconnect.
        /// Each pass first sleeps for _data.timeCheck.
        /// </summary>
        private void WorkPrivate(object sender, DoWorkEventArgs e)
        {
            while (StateTerminal != StateTerminal.Stopped && StateTerminal == StateTerminal.Connected)
            {
                Thread.Sleep(_data.timeCheck);
                try
                {
                    WorkPrivate();
                }
                catch (Exception exception)
                {
                    ConnectError(exception);
                }
            }
        }

        private void CheckReferalBalance()
        {
        }

        private void AddOrderBalance(IOrders order)
        {
        }

        private bool CheckUpdate()
        {
            return false;
        }

        private void WorkPrivate()
        {
        }

        /// <summary>
        /// Вывод средств
        /// </summary>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return false;
        }

        /// <summary>
        /// Получить данные для Вывода средств
        /// </summary>
        /// https://www.cryptopia.as/api/GetWithdrawInfo
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            // The instrument string is expected to have two parts joined by '_', and a value
            // without '_' makes cur[1] throw. For "LTC_BTC", cur[0] is "LTC", cur[1] is "BTC", and
            // the currency sent is "BTC".
            var tmp = _data.ConvertSecurityToInstrument(withdrawModel.Security);
            var cur = tmp.Split('_');
            var rez = ChangeChar(cur[1]);
            // The comparison uses the current culture and ignores case, so "btc" also counts. Any
            // other first part appends "BTC" to Symbol, and a repeated call on the same model
            // appends it again.
            if (!String.Equals(cur[0], "BTC", StringComparison.CurrentCultureIgnoreCase))
                withdrawModel.Symbol += "BTC";
            var result = _data.GetWithdrawInfo(_data.config.Login, rez, withdrawModel.Symbol, (decimal)withdrawModel.Amount);

            // A null result and a Success value other than "OK" both take this branch, because the
            // null-conditional chain yields null; the error line then shows an empty result.
            if (result?.Result?.Value<string>("Success") != "OK")
            {
                Error = "{'" + $"'{DateTime.Now}','{result?.Result}" + $"',,'{withdrawModel.Security.Currency}','{withdrawModel.Wallet}',{withdrawModel.Amount}){Environment.NewLine}";
                SendMes = true;
            }
            else
                withdrawModel.Address = (result.Result["Data"]["ConfirmationId"]).ToString();
        }

        /// <summary>
        /// Maps one currency code to the code the request expects: "HMQ" becomes "UNIT", and every
        /// other code passes through unchanged.
        /// </summary>
        private string ChangeChar(string symbol)
        {
            string rezult;
            switch (symbol)
            {
                case "HMQ":
                    rezult = "UNIT";
                    break;
                default:
                    rezult = symbol;
                    break;
            }

            return rezult;
        }

        /// <summary>
        /// Errors are dropped while the terminal is Configured or Disconnect, so a worker failing
        /// during shutdown does not set IsReconnect.
        /// </summary>
        private void ConnectError(Exception ex)
        {
            if (StateTerminal == StateTerminal.Configured || StateTerminal == StateTerminal.Disconnect)
                return;
            IsReconnect = true;
            // The timestamp is local time minus the span FromSeconds builds from _difTime. Both
            // workers' busy and cancel flags are added, so the text shows whether each poller was
            // still running or cancelling when the error occurred.
            Error = "{'" + (DateTime.Now - _difTime.FromSeconds()).ToString("yyyy-MM-dd HH:mm:ss") + "','" +
                    woker?.IsBusy + "','" + woker?.CancellationPending + "','" + wokerPrivate?.IsBusy + "','" +
                    wokerPrivate?.CancellationPending + "','" + ex + Environment.NewLine;
        }

        /// <summary>
        /// Only busy workers are cancelled. CancelAsync just sets CancellationPending, which Work
        /// checks on each pass, while WorkPrivate leaves its loop through the state change below.
        /// The state becomes Disconnect even when no worker was running.
        /// </summary>
        public override void Disconnect()
        {
            if (woker?.IsBusy ?? false)
            {
                if (_dsTimer != null)
                    _dsTimer.Tick -= _dsTimer_Tick;
                woker.CancelAsync();
                woker.Dispose();
                // Re-arms the one-time build, so reconnecting creates a fresh _data and ticker
                // poller.
                _firstInit = true;
            }

            if (wokerPrivate?.IsBusy ?? false)
            {
                if (_dsTimerPrivate != null)
                    _dsTimerPrivate.Tick -= _dsTimerPrivate_Tick;
                wokerPrivate.CancelAsync();
                wokerPrivate.Dispose();
            }
            StateTerminal = StateTerminal.Disconnect;
        }

        /// <summary>
        /// Does nothing unless the terminal is already Connected, and returns true in every case.
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            if (StateTerminal == StateTerminal.Connected)
            {
                lock (ThreadLocker)
                {
                    // Resets the trade counter to 0 inside ThreadLocker before new pollers start;
                    // _dsTimer_Tick compares its cached count against this value.
                    LastIndexAllTrades = 0;
                }
                // FlagStarted is cleared here and set again by SubScribeTickAndQuote. That call
                // must come before GetSymbolsSupplyData, which reads the _data.Tickers built
                // during subscription.
                brm.StateTerminalFlag.FlagStarted = false;
                SubScribeTickAndQuote(brm);
                GetSymbolsSupplyData();

                if (!_isConnectorPrivate)
                    _isConnectorPrivate = true;

                brm.CountTransactinsPerSecondFlag = true;
            }
            return true;
        }

        /// <summary>
        /// A null item is replaced by a new Security before the check. An item is rejected with
        /// false when one with the same Instrument and CodeClass is already listed; otherwise it is
        /// appended and true is returned.
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            ISecurity sec1 = secItem ?? new Security();
            ISecurity sec = securityTable.FirstOrDefault(x => x.Instrument == sec1.Instrument &&
                                                              x.CodeClass == sec1.CodeClass);
            if (sec != null)
                return false;

            securityTable.Add(sec1);

            return true;
        }

        /// <summary>
        /// Applies the same duplicate rule as AddSecurity to AllSecurityList.
        /// </summary>
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            ISecurity sec1 = secItem ?? new Security();
            ISecurity sec = AllSecurityList.FirstOrDefault(x => x.Instrument == sec1.Instrument && x.CodeClass == sec1.CodeClass);

            if (sec != null)
                return false;

            AllSecurityList.Add(sec1);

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


        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            return null;
        }

        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            return true;
        }

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            if (StateTerminal != StateTerminal.Connected)
                return;

            // The flag is set by ExecuteUserConnector when a settings path is given and by
            // Disconnect, so the first subscription after loading settings or after a disconnect
            // builds the data object and both pollers.
            if (_firstInit)
            {
                // Built with the current _proxySet, so the proxy settings loaded by
                // ExecuteUserConnector take effect here.
                _data = new DataCryptopia(_proxySet);

                // Blocks the calling thread until the first ticker load succeeds, retrying every
                // 2.5 seconds; an exception from UpdateTickers is not caught here.
                while (!_data.UpdateTickers())
                    Thread.Sleep(2500);

                if (!_isConnectorPrivate)
                    _isConnectorPrivate = true;

                // Cancellation support is enabled so that CancelAsync from Disconnect can end
                // Work.
                woker = new BackgroundWorker { WorkerSupportsCancellation = true };
                woker.DoWork += Work;
                woker.RunWorkerAsync();

                // Waits while the new worker reports a pending cancellation; a freshly started
                // worker has none, so this normally passes at once.
                while (woker?.CancellationPending ?? true)
                    Thread.Sleep(1000);

                // Account info is loaded only after the ticker poller is running, again retrying
                // every 2.5 seconds.
                while (!_data.UpdateAccountInfo())
                    Thread.Sleep(2500);

                _firstInit = false;
            }

            brm.StateTerminalFlag.FlagStarted = true;
            // Runs on every call that passes the state check, so each subscription replaces the
            // previous private worker and timer held in these fields.
            wokerPrivate = new BackgroundWorker { WorkerSupportsCancellation = true };
            wokerPrivate.DoWork += WorkPrivate;
            wokerPrivate.RunWorkerAsync();

            // A DispatcherTimer raises Tick on the dispatcher of the thread that creates it, here
            // the subscribing thread.
            _dsTimerPrivate = new Timer();
            _dsTimerPrivate.Tick += _dsTimerPrivate_Tick;
            _dsTimerPrivate.Interval = TimeSpan.FromMilliseconds(1000);
            _dsTimerPrivate.Start();
            return;
        }

        /// <summary>
        /// Needs _data, so it works only after the first SubScribeTickAndQuote has built it.
        /// </summary>
        public override DateTime GetServerTime()
        {
            return _data.GetServerTime();
        }

        public override void SaveSettings() { }

        public override void LoadSettings() { }

        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn) { }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
            return null;
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        { }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        { }

        /// <summary>
        /// Execute Partial Orders
        /// </summary>
        public override void ExecutePartialOrders(BaseRobotModel brmodel) { }

        public override void SetDealTradeList(BaseRobotModel brm)
        {
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
        }

        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
        }

        public override List<ISecurity> GetTableCurrentParam()
        {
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

        public List<ISecurity> GetAllSecurity()
        {
            return null;
        }

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return null;
        }

        #region IProxyTest

        public string GetOrderBookTestProxy()
        {
            return "";
        }

        public string GetSecurityTestProxy()
        {
            return "";
        }

        public string GetTickTestProxy()
        {
            return "";
        }

        public CryptoProxyExhange ProxyInfoExchange { get; set; }

        #endregion

        /// <summary>
        /// Each ticker key is split on '_' into symbol and class: "LTC_BTC" gives Symbol "LTC",
        /// CodeClass "BTC", and ShowName and Url "LTC_BTC". Entries are appended without a
        /// duplicate check, and a key without '_' throws.
        /// </summary>
        public override void GetSymbolsSupplyData()
        {
            foreach (KeyValuePair<string, Ticker> vv in _data.Tickers)
            {
                string[] ss = vv.Key.Split('_');
                AvalibleInstruments.Add(new AvalibleInstrumentsModel() { CodeClass = ss[1], Symbol = ss[0], ShowName = ss[0] + "_" + ss[1], Url = ss[0] + "_" + ss[1] });
            }
        }


        /// <summary>
        /// Returns a new list of the same 13 labels on every call, so callers may change it freely.
        /// </summary>
        public override List<string> GetTimeFramesSupplyData()
        {
            return new List<string>
            {
                "1Min", "3Min", "5Min", "15Min", "30Min", "1Hour", "2Hour", "3Hour",
                "4Hour", "6Hour", "8Hour", "12Hour", "Day"
            };
        }

        /// <summary>
        /// Builds its own DataCryptopia from _proxySet instead of using the shared _data, so it
        /// does not depend on the pollers having started.
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart,
            DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            var data = new DataCryptopia(_proxySet);
            var tmp = data.GetHistoryCandles(symbol.Symbol, timeFrame, deep, _proxySet.UseProxy);
            var tmp1 = ConvertExchangeToModelHistory(tmp);
            tmp1.TimeFrame = SelectTimeFrame(timeFrame);
            tmp1.Security = new Security { Code = symbol.Symbol, Instrument = symbol.Symbol, CodeClass = symbol.CodeClass };
            // The id string is the plain concatenation of NameExchange, Symbol and CodeClass:
            // "EX", "LTC" and "BTC" give "EXLTCBTC".
            tmp1.Security.SetIdTableFromStr(NameExchange + symbol.Symbol + symbol.CodeClass);
            return tmp1;
        }
        #endregion

    }
}
