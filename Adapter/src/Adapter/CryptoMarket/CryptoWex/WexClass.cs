/*
 * Polls an exchange through a DataWex source on a timer and fills the terminal's trade, parameter
 * and order-log tables. Connector settings set the depth values and proxy options and build the
 * DataWex instance, so SetTicker must run before polling, order sending or withdrawals. Each timer
 * tick advances a counter and starts the background worker. The worker pulls trades on every pass,
 * and parameters and the order log every tenth pass or while those tables are empty. New orders
 * are queued under _lockOrdersQueue, other order types go to SetTransactionsPerSecond at once, and
 * many table getters return true, null or empty lists.
 */
namespace Adapter.CryptoMarket.CryptoWex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Threading;
    using System.Linq;
    using System.Timers;
    using Adapter.Config;
    using Adapter.Model;
    using Adapter.Model.CryptoProxy;
    using DralaTec.Model;
    using DralaTec.Model.OrderAndStopOrderModels;
    using BelbeNor;
    using BelbeNor.Extantion;
    using BelbeNor.Models;
    using BelbeNor.Models.TimeFrameTransformModel;
    using BelbeNor.Table;
    using BelbeNor.Terminals;
    using BelbeNor.UserConnector;

    public class WexClass : AbstractTerminal, IProxyTest
    {
        /// <summary>
        /// Built by SetTicker and replaced on each call to it; the instance calls for trades,
        /// orders, withdrawals and pairs all go through it.
        /// </summary>
        DataWex _data;

        public string NameExchange = string.Empty;

        /// <summary>
        /// DoWork is bound to Work in the constructor, and a tick starts it only when it is not
        /// busy, so at most one poll pass runs at a time.
        /// </summary>
        private BackgroundWorker woker = new BackgroundWorker();

        /// <summary>
        /// Set once Work reaches the pair-loading step, and never cleared in this class, so later
        /// passes skip that step.
        /// </summary>
        bool _isGetAllSymbols;

        // Таймер
        private DispatcherTimer _dsTimer;
        // Время последнего обновления соединения
        private DateTime _lastDateUpdate;
        private int _lastCount; // кол-во обновлений таймера
        private string _instr; // инструмент

        /// <summary>
        /// Depths come from settings plus 200 (SetTicker, AddTerminalSetting) or unchanged from a
        /// BaseRobotFromFormModel (GetConnecTerminalToServer).
        /// </summary>
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;

        private bool _useProxy;

        /// <summary>
        /// Set by DelTerminalSetting; once true, TransactionOrder throws before queuing anything.
        /// </summary>
        public bool SendMes;

        public string Error;

        /// <summary>
        /// Seconds subtracted from UTC now in GetServerTime; with DifTime 3 the reported server
        /// time is UTC now minus 3 s, and 0 means no correction.
        /// </summary>
        public double DifTime;

        private CryptoProxyExhange _proxyInfoExchange;

        public WexClass()
        {
            // Nonce starts at the current Unix time in whole seconds, rounded, so 1000.6 s gives
            // 1001.
            Nonce = (int) Math.Round(TimeHelper.GetUnixTime(DateTime.Now).TotalSeconds, 0);

            // Work is wired here, before any tick can call RunWorkerAsync.
            woker.DoWork += Work;
        }

        public override void ExecuteUserConnector(string path)
        {
            // ShowDialog blocks until the form closes, and its connector list is then cast to
            // SettingUserCon and applied through SetTicker.
            var form = new FormForUserConnector(this, path);
            form.ShowDialog();
            SettingsUserCons = form.GetUserConnectors().ConvertAll(x => (SettingUserCon) x);
            SetTicker();
        }

        /// <summary>
        /// Each Find assumes its key exists in SettingsUserCons; an absent key yields null and a
        /// NullReferenceException on the member access.
        /// </summary>
        private void SetTicker()
        {
            // Example: a RateHistory ValueMin of 50 gives a history depth of 250; ticks and glass
            // follow the same rule.
            _historyDeep =
                SettingsUserCons.Find(
                    x => x.ParamName == TerminalsConstantValue.UserConnectorsKeys.RateHistory.ToString()).ValueMin +
                200;
            _tickDeep =
                SettingsUserCons.Find(
                    x => x.ParamName == TerminalsConstantValue.UserConnectorsKeys.RateTik.ToString()).ValueMin +
                200;
            _glassDeep =
                SettingsUserCons.Find(
                    x => x.ParamName == TerminalsConstantValue.UserConnectorsKeys.RateGlass.ToString()).ValueMin +
                200;

            NameExchange = SettingsUserCons.Find(x => x.ParamName == "NameExchange").ValueString;

            _useProxy = SettingsUserCons.Find(x => x.ParamName == "UseProxy").ValueBool;

            _useProxy = SettingsUserCons.Find(x => x.ParamName == "UseProxy").ValueBool;
            // The proxy settings and exchange name are read here, and the old DataWex instance is
            // dropped. DataWex.Params, Paramses and OrderLogs are static, so they are shared
            // between instances.
            _data = new DataWex(
                _useProxy,
                SettingsUserCons.Find(x => x.ParamName == "ProxyHost").ValueString,
                SettingsUserCons.Find(x => x.ParamName == "ProxyPort").ValueInt,
                SettingsUserCons.Find(x => x.ParamName == "ProxyUsername").ValueString,
                SettingsUserCons.Find(x => x.ParamName == "ProxyPassword").ValueString,
                NameExchange);
        }

        public override bool Connect()
        {
            // Returns true as soon as the thread starts, so the result does not say whether
            // ConnectAsync succeeded.
            new Thread(ConnectAsync).Start();
            return true;
        }

        private void _dsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Lets a System.Timers Elapsed event share the same handler as the dispatcher timer.
            _dsTimer_Tick(sender, e);
        }

        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            if (IsDisposed)
                return;

            // Treats a gap of more than 15 seconds since the previous tick as a lost connection:
            // it refreshes _lastDateUpdate, shows a message and returns, so the next tick polls again.
            // The check is skipped while no tick has set _lastDateUpdate yet.
            if (_lastDateUpdate != default(DateTime) && (DateTime.Now - _lastDateUpdate).TotalSeconds > 15)
            {
                _lastDateUpdate = DateTime.Now;
                System.Windows.MessageBox.Show("ForeignConnect");
                return;
            }

            // The counter and time stamp advance even when the worker is busy and the tick is
            // dropped. If tick 10 finds it busy, the parameter refresh waits until tick 20, unless
            // a table is empty.
            _lastCount++;
            _lastDateUpdate = DateTime.Now;

            try
            {
                if (woker.IsBusy)
                    return;

                // Any exception from starting the worker is ignored, and the next tick tries
                // again.
                woker.RunWorkerAsync(_lastCount);
            }
            catch
            {
            }
        }

        private void Work(object sender, DoWorkEventArgs e)
        {
            // The argument is the tick counter passed by _dsTimer_Tick.
            var count = Convert.ToInt32(e.Argument);

            // Capacity is reset at the start of each pass and checked after each fetch. A value
            // above zero stops the pass before its results reach the tables.
            _cancellation.Capacity = 0;

            if (CancelPending)
                return;

            if (TradesTable.Count > 0)
            {
                var newTrade = _data.GetTrades(_instr, _tickDeep);
                // Trades whose Id already appears in TradesTable[0].Trades48 are dropped before
                // the add. When the table is empty, the fetched list goes straight in through
                // AddRange.
                newTrade = newTrade.Where(z =>
                    !(TradesTable[0].Trades48 != null && (TradesTable[0].Trades48).Any(c => c.Id == z.Id))).ToList();
                if (_cancellation.Capacity > 0)
                    return;

                TradesTable.AddRangeWhereAbsent(newTrade);
            }
            else
            {
                var newTrades = _data.GetTrades(_instr, _tickDeep);
                if (_cancellation.Capacity > 0)
                    return;

                TradesTable.AddRange(newTrades);
            }

            // Example: count 20 refreshes parameters and order log; count 21 does so only if
            // ParamsTable or OrdersLog is empty.
            if (count%10 == 0 || ParamsTable.Count == 0 || OrdersLog.Count == 0)
            {
                var paramses = DataWex.Paramses;
                if (paramses == null)
                    return;
                if (_cancellation.Capacity > 0)
                    return;

                // True only on the first fill of ParamsTable. The same flag then chooses between
                // clearing and refilling OrdersLog and adding only entries with a new
                // NumberMarket.
                var needClean = ParamsTable.Count == 0;

                if (needClean)
                    ParamsTable.AddRange(paramses);
                else
                    ParamsTable.AddRangeWhereAbsent(paramses);

                var ordersLog = DataWex.OrderLogs;
                if (ordersLog == null)
                    return;
                // When the last tick stamp is more than 30 seconds old, the pass ends here, so the
                // order log and the pair load are both skipped.
                if ((DateTime.Now - _lastDateUpdate).TotalSeconds > 30)
                {
                    return;
                }

                if (needClean)
                {
                    OrdersLog.Clear();
                    foreach (var item in ordersLog)
                        ((SourceList<IOrderLog>) OrdersLog).Add(item);
                }
                else
                {
                    // Entries count as duplicates by NumberMarket alone, through a linear scan of
                    // OrdersLog for each incoming entry.
                    var toAdd = ordersLog.Where(z =>
                        OrdersLog.FirstOrDefault(y => y.NumberMarket == z.NumberMarket) == null).ToArray();

                    foreach (var item in toAdd)
                        ((SourceList<IOrderLog>) OrdersLog).Add(item);
                }
            }

            if (_isGetAllSymbols)
                return;
            _isGetAllSymbols = true;

            // TimeAllInstrum measures GetAllPairs plus the rebuild of listParams.
            var btm = DateTime.Now;
            _data.GetAllPairs();

            listParams.Clear();
            // listParams is rebuilt from the StringParam of each entry in the static
            // DataWex.Params.
            foreach (var item in DataWex.Params.Values)
            {
                listParams.Add(item.StringParam);
            }

            TimeAllInstrum = DateTime.Now - btm;
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // On a false result, WithdrawError is raised with the currency name and false is
            // returned; true means WithdrawSet reported success.
            var res = _data.WithdrawSet(withdrawModel.Wallet, withdrawModel.Amount, withdrawModel.CurrencyName);
            if (!res)
            {
                WithdrawError?.Invoke("" + withdrawModel.CurrencyName);
                return false;
            }

            return true;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            // The result is given only through events: WithdrawError when the lookup returns null,
            // WithdrawWallet otherwise, and never both.
            var wallets = _data.WithdrawGet(withdrawModel.CurrencyName);
            if (wallets == null)
            {
                WithdrawError?.Invoke("" + withdrawModel.CurrencyName);
            }

            if (wallets != null)
            {
                WithdrawWallet?.Invoke(wallets, "" + withdrawModel.CurrencyName);
            }
        }


        private void ConnectError(Exception ex)
        {
            // Reports the Writting status, appends the message to Error with no separator, and
            // reseeds Nonce from the clock before starting a new connect thread. Every call starts
            // another attempt.
            ConnectionStateChange?.Invoke(TerminalConnectionStatus.Writting);
            Error += ex.Message;
            Nonce = (int) Math.Round(TimeHelper.GetUnixTime(DateTime.Now).TotalSeconds, 0);
            new Thread(ConnectAsync).Start();
        }

        public override void Disconnect()
        {
            ConnectionStateChange?.Invoke(TerminalConnectionStatus.NotConnected);
            // The timer stops only if it was created. _data and the worker are left as they are,
            // and only AllSecurity is cleared.
            if (_dsTimer != null)
                _dsTimer.Stop();
            IsConnect = false;
            AllSecurity.Clear();
        }

        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            if (brm is BaseRobotFromFormModel)
            {
                // Form-model depths are taken as given, without the +200 that the settings paths
                // add. The method returns IsConnect unchanged.
                _historyDeep = (brm as BaseRobotFromFormModel).HistoryDeep;
                _tickDeep = (brm as BaseRobotFromFormModel).TikDeep;
                _glassDeep = (brm as BaseRobotFromFormModel).GlassDeep;
            }

            return IsConnect;
        }

        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // These Add overrides return true without touching the tables passed in.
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

        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            if (SendMes)
                throw new Exception("Connector PelrinorTerminalConnector.Bittrex message not found");

            // A New order is queued. Any other type runs SetTransactionsPerSecond while the lock
            // is held; the Move case locks the same object again, which Monitor allows on the same
            // thread.
            lock (_lockOrdersQueue)
            {
                if (paramOfTransaction.TransactionType == OType.New)
                {
                    OrdersQueue.Add(paramOfTransaction);
                }
                else
                {
                    SetTransactionsPerSecond(trade, paramOfTransaction);
                }
            }

            return string.Empty;
        }

        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            var res = false;

            // classCode is passed empty; GetSecurity ignores it and looks up DataWex.Params by
            // instrument.
            var sec = GetSecurity(paramOfTransaction.Instr, "");

            // Returns false when fewer than 500 units of GetStandardUnixTime have passed since
            // _transactionTimes.LastTimeQuery, or when the instrument is unknown.
            if (TimeHelper.GetStandardUnixTime() - _transactionTimes.LastTimeQuery < 500 || sec == null)
                return res;

            switch (paramOfTransaction.TransactionType)
            {
                case OType.Cancel:
                    {
                        // A NumberMarket of 0 is not sent and the method returns false. Otherwise
                        // res becomes true without checking the cancel result.
                        if (paramOfTransaction.NumberMarket != 0)
                        {
                            var resCancelOrder = _data.CancelOrderSet("" + paramOfTransaction.NumberMarket);

                            res = true;
                        }

                        break;
                    }
                case OType.New:
                    {
                        if (paramOfTransaction.IsStopOrder == 0)
                        {
                            var typeOrder = paramOfTransaction.Type;

                            // en-US formatting keeps '.' as the decimal separator, so 0.05 is sent
                            // as "0.05" on any machine culture.
                            var price = paramOfTransaction.Price.ToString(CultureInfo.CreateSpecificCulture("en-US"));

                            var resAddOrder = _data.AddTradeSet(sec.Name,
                                paramOfTransaction.Volume.ToString("", CultureInfo.CreateSpecificCulture("en-US")),
                                price,
                                typeOrder);

                            res = true;
                        }
                        else
                        {
                            var typeOrder = paramOfTransaction.Type;

                            var price = paramOfTransaction.Price.ToString(CultureInfo.CreateSpecificCulture("en-US"));

                            // Stop orders are placed with BaseType switched to DataWex.Stop, then
                            // restored, so later plain orders use the earlier type.
                            var beseType = _data.BaseType;

                            _data.BaseType = DataWex.Stop;

                            var resAddOrder = _data.AddTradeSet(sec.Name,
                                paramOfTransaction.Volume.ToString("", CultureInfo.CreateSpecificCulture("en-US")),
                                price,
                                typeOrder);

                            _data.BaseType = beseType;

                            if (SendMes)
                                throw new Exception("Connector PelrinorTerminalConnector.Bittrex message not found");

                            res = true;
                        }

                        break;
                    }
                case OType.Move:
                    {
                        // A Move is put back on the queue here rather than sent to the exchange.
                        lock (_lockOrdersQueue)
                        {
                            OrdersQueue.Add(paramOfTransaction);
                        }

                        break;
                    }
            }

            return res;
        }

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
        }

        public override DateTime GetServerTime()
        {
            // GetServerTime is UTC now shifted back by DifTime seconds, or plain UTC now when
            // DifTime is 0.
            return DifTime != 0 ? DateTime.Now.ToUniversalTime().AddSeconds(-DifTime) : DateTime.Now.ToUniversalTime();
        }

        public override void SaveSettings()
        {
        }

        public override void LoadSettings()
        {
            // The default list comes from the RateTime key's standard connector set, and its first
            // entry is marked active.
            var list = TerminalsConstantValue.UserConnectorsKeys.RateTime.StandardUserConnector();
            list[0].Active = true;
            SettingsUserCons = list;
        }

        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            // Blank or whitespace trade strings are not forwarded to SendTelegResult.
            if (!string.IsNullOrWhiteSpace(inn.CurrentTradeString))
                SendTelegResult(brm, inn.CurrentTradeString);
        }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Four entries: the first three allow 10 to 10000, and the last keeps the TerminalInfo
            // defaults.
            return new List<ITerminalInfo>
            {
                new TerminalInfo
                {
                    ValueMin = 10,
                    ValueMax = 10000
                },
                new TerminalInfo
                {
                    ValueMin = 10,
                    ValueMax = 10000
                },
                new TerminalInfo
                {
                    ValueMin = 10,
                    ValueMax = 10000
                },
                new TerminalInfo
                {
                }
            };
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            SendMes = true;
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            // Example: ValueMin 100 gives a history depth of 300, and ValueMax 500 gives a tick
            // depth of 700. A non-blank ValueString sets the glass depth from ValueMin, so it
            // would also become 300.
            if (setiing.ValueMin > 0)
                _historyDeep = (int) setiing.ValueMin + 200;
            if (setiing.ValueMax > 0)
                _tickDeep = (int) setiing.ValueMax + 200;
            if (setiing.ValueString != null && setiing.ValueString.Trim() != "")
                _glassDeep = (int) setiing.ValueMin + 200;
        }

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

        public override List<ISecurity> GetTableCurrentParam()
        {
            return null;
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
            // Delegates to the DataWex instance; the result depends on what it has gathered.
            return _data.GetTable();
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
            return _data.GetOrders();
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            // Client code and instrument are ignored, so every order from _data is returned.
            return GetOrders();
        }

        public override IList<IStop> GetStops()
        {
            return new List<IStop>();
        }

        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return new List<IStop>();
        }

        public List<ISecurity> GetAllSecurity()
        {
            return null;
        }

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // Looks up the static DataWex.Params dictionary. It returns null for a null or unknown
            // instrument, and any caller sharing those statics sees the same entries.
            if (instrument == null || !DataWex.Params.ContainsKey(instrument))
                return null;
            return DataWex.Params[instrument];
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

        public CryptoProxyExhange ProxyInfoExchange
        {
            get { return _proxyInfoExchange; }
            set { _proxyInfoExchange = value; }
        }

        public override void GetSymbolsSupplyData()
        {
            // When GetAllPairs returns null, SymbolsSupplyData keeps its previous value.
            var symbols = _data.GetAllPairs()?.ToList();
            if (symbols == null)
                return;
            SymbolsSupplyData = symbols;
        }

        public override List<string> GetTimeFramesSupplyData()
        {
            // Returns the static DataWex.TimeFrames list itself, not a copy made here.
            return DataWex.TimeFrames;
        }

        public override Candles GetHistoryData(
            AvalibleInstrumentsModel symbol,
            string timeFrame,
            DateTime dateStart,
            DateTime dateEnd,
            int deep,
            ForeignInstrumentModel instr = null)
        {
            return null;
        }
    }
}
