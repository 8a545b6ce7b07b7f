/*
 * Connects to the Exmo exchange and keeps in-memory tables of pairs, positions, orders and deals
 * for the trading terminal. Connect loads tickers through DataExmo and fails if the pair table
 * stays empty. It then starts a BackgroundWorker whose Work hands PollExchange a cycle: refresh
 * tickers, poll every key pair's balances, orders and trades, then stamp _lastDateUpdate. Errors
 * go to ConnectError, which clears IsConnect. TransactionOrder places or cancels orders on the
 * exchange and updates the local order table straight away. Most tables the exchange lacks return
 * null, and most unused Add methods return true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Adapter.Config;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;

namespace Adapter.CryptoMarket.CryptoExmo
{
    /// <summary>
    /// Коннектор биржи Exmo: котировки пар, остатки и активные заявки счетов (ключи счета: Account -
    /// публичный, ClientCode - секретный), заявки и вывод средств. Адрес REST берется из Path
    /// настройки терминала.
    /// </summary>
    public class ExmoClass : AbstractTerminal, Config.IProxyTest
    {
        #region private
        /// <summary>
        /// Класс работы с публичным REST-ом Exmo
        /// </summary>
        private DataExmo _dataExmo;
        /// <summary>
        /// Название адаптера
        /// </summary>
        public string NameExchange;

        /// <summary>
        /// Created once by the first Connect and reused by later calls. Disconnect only asks it to
        /// stop.
        /// </summary>
        private System.ComponentModel.BackgroundWorker woker;
        private bool cac;
        /// <summary>
        /// Таймер запроса приватной информации с биржи Exmo
        /// </summary>
        private DispatcherTimer _dsTimer;

        /// <summary>
        /// Private polling is done by WorkPrivate inside each worker cycle, not by a timer
        /// callback, and _dsTimer_Tick does nothing.
        /// </summary>
        private bool _isConnectorPrivate;

        /// <summary>
        /// Written at the end of each successful worker cycle, after both the ticker refresh and
        /// the private poll have finished.
        /// </summary>
        private DateTime _lastDateUpdate;
        private int _lastCount;
        #endregion

        #region Настройки коннектора
        /// <summary>
        /// Инструмент для поиска исторических данных
        /// </summary>
        private string _instr;
        /// <summary>
        /// Глубина запрашиваемой исторической информации 
        /// </summary>
        private int _historyDeep;
        /// <summary>
        /// Глобина запрашиваемой истории по 
        /// сделкам - тикам
        /// </summary>
        private int _tickDeep;
        /// <summary>
        /// Глубилна запрашиваемой истории по 
        /// стаканам
        /// </summary>
        private int _glassDeep;
        private bool _useProxy;
        #endregion

        #region Необходимые поля

        /// <summary>
        /// Первый вход в систему
        /// </summary>
        private bool _firstInit;
        /// <summary>
        /// Время последнего теста
        /// </summary>
        internal DateTime _lastTestReqest;
        #endregion

        #region Вывод заявок
        private bool update;
        internal List<BelbeNor.Table.TableClass.Orders> CancelOrders;
        internal bool CancelOrder;
        private bool CheckCancelOrder;
        private bool IsUpdateReferalBalance;
        public bool SendMes;
        public string Error;
        public double DifTime;
        #endregion

        #region Временное пополнение таблицы StopOrder
        private DateTime _lastTimeUpdate;

        #endregion

        private bool _addAdditionalLogOfTrasaction;
        private CryptoProxyExhange _cryptoProxyExhange;

        /// <summary>
        /// Tables shared between the worker thread and the readers. _securities, _positions and
        /// _orders are locked on themselves wherever this class touches them, and readers get
        /// copies.
        /// </summary>
        private readonly List<ISecurity> _securities = new List<ISecurity>();
        private readonly List<IPositionShares> _positions = new List<IPositionShares>();
        private readonly List<IOrders> _orders = new List<IOrders>();
        private readonly List<IDeals> _deals = new List<IDeals>();

        /// <summary>
        /// DataExmo receives this instance, so it exists before any call to Connect or
        /// TransactionOrder.
        /// </summary>
        public ExmoClass()
        {
            NameExchange = "Exmo";
            _dataExmo = new DataExmo(this);
        }

        /// <summary>
        /// Адрес REST биржи
        /// </summary>
        public string UrlApi => ListTerminalInfo.Select(t => t.Path).FirstOrDefault(p => !string.IsNullOrEmpty(p)) ?? "https://api.exmo.com/v1/";

        public bool UseLogs
        {
            // The getter always reports true and the setter discards its value, so changing
            // logging from outside has no effect.
            get => true;
            set { }
        }

        public override void ExecuteUserConnector(string path)
        {
        }

        /// <summary>
        /// A null result from GetTickers leaves the table as it is. Each returned ticker goes
        /// through AddSecurity, which replaces any row with the same Seccode. Exceptions from
        /// GetTickers are not caught here, so the caller handles them.
        /// </summary>
        private void SetTicker()
        {
            var tickers = _dataExmo.GetTickers();
            if (tickers == null) return;
            // Locked because the worker refreshes this list while GetTableCurrentParam copies it
            // on other threads.
            lock (_securities)
                foreach (var sec in tickers)
                    AddSecurity(_securities, sec);
        }

        /// <summary>
        /// Котировки пар, затем опрос биржи в фоне
        /// </summary>
        public override bool Connect()
        {
            // A failed ticker request marks the connector disconnected through ConnectError and
            // stops Connect before the worker starts.
            try
            {
                SetTicker();
            }
            catch (Exception ex)
            {
                ConnectError(ex);
                return false;
            }
            // Checks the whole table, not just this fetch. After an earlier successful connect, a
            // null GetTickers result still passes because the old rows remain.
            if (GetTableCurrentParam().Count == 0)
            {
                ConnectError(new Exception("нет котировок"));
                return false;
            }
            // DoWork is subscribed only when the worker is created, so repeated Connect calls do
            // not attach Work twice.
            if (woker == null)
            {
                woker = new System.ComponentModel.BackgroundWorker { WorkerSupportsCancellation = true };
                woker.DoWork += Work;
            }
            // RunWorkerAsync throws if the worker is already busy, so a second Connect while
            // polling just re-marks the connector as connected.
            if (!woker.IsBusy)
                woker.RunWorkerAsync();
            IsConnect = true;
            return true;
        }

        public void _dsTimer_Tick(object sender, EventArgs args)
        {

        }

        private void Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Inside the cycle, tickers come before private data and the timestamp comes last. If
            // either request throws, _lastDateUpdate keeps its old value and the exception goes to
            // ConnectError as the error handler.
            PollExchange(woker, () => { SetTicker(); WorkPrivate(); _lastDateUpdate = DateTime.Now; }, ConnectError);
        }

        /// <summary>
        /// Остатки, активные заявки и сделки каждого счета
        /// </summary>
        private void WorkPrivate()
        {
            // One PollAccount call per key pair, each with three fetchers. The active-orders
            // fetcher ignores its symbols argument. The trades fetcher returns an empty list
            // without a request when it is given no symbols.
            foreach (var pair in KeyPairs)
                PollAccount(pair, NameExchange, _positions, _orders, _deals,
                    () => _dataExmo.GetAccountInfo(pair.Account, pair.ClientCode),
                    symbols => _dataExmo.GetActiveOrders(pair.Account, pair.ClientCode),
                    symbols => symbols.Count == 0 ? new List<Deal>() : _dataExmo.GetUserTrades(pair.Account, pair.ClientCode, symbols));
        }

        private void CheckReferalBalance()
        {
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // A failed withdrawal is reported with the error text from DataExmo, and the same flag
            // is returned to the caller.
            var result = _dataExmo.Withdraw(withdrawModel);
            if (!result.result)
                TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " Withdraw: " + result.error });
            return result.result;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            _dataExmo.GetWallet(withdrawModel);
        }

        /// <summary>
        /// Keeps the last error text in Error and reports it with the exchange name in front, e.g.
        /// "Exmo нет котировок".
        /// </summary>
        private void ConnectError(Exception ex)
        {
            IsConnect = false;
            Error = ex.Message;
            TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " " + ex.Message });
        }

        public override void Disconnect()
        {
            // The null check covers a Disconnect before any Connect. CancelAsync only requests a
            // stop, so a cycle already running may still finish, while IsConnect is cleared at
            // once.
            woker?.CancelAsync();
            IsConnect = false;
        }

        /// <summary>
        /// Always reports the terminal as linked to the server, whatever robot model is given.
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm) => true;

        /// <summary>
        /// Строка заменяет прежнюю строку того же инструмента
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Replace-by-key keeps one row per Seccode: a second row for the same pair removes the
            // first before it is added.
            securityTable.RemoveAll(s => s.Seccode == secItem.Seccode);
            securityTable.Add(secItem);
            return true;
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            // The key is Account plus Symbol, so the same symbol held in two accounts stays as two
            // rows.
            positionSharesTable.RemoveAll(p => p.Account == posItem.Account && p.Symbol == posItem.Symbol);
            positionSharesTable.Add(posItem);
            return true;
        }

        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem) => true;

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {
            return true;
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return true;
        }

        /// <summary>
        /// Добавление заявки в таблицу
        /// </summary>
        /// <param name="orderTable">Таблица с которой работаем</param>
        /// <param name="orderItem">Заявка</param>
        /// <returns></returns>
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            // One row per order Number, so a new row for an existing number replaces the old one.
            // The method always returns true.
            orderTable.RemoveAll(o => o.Number == orderItem.Number);
            orderTable.Add(orderItem);
            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // The deal row is matched by NumberTrade through SetRow, whose result is returned.
            return SetRow(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
        }


        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }

        /// <summary>
        /// Новая заявка или снятие заявки; возвращает номер заявки на бирже (null - ошибка)
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // Cancel branch. On failure the DataExmo error is reported and null returned. On
            // success only rows of type Orders with the killed number are marked Cancel locally,
            // and the killed number is returned as the result.
            if (paramOfTransaction.TypeOrder == ConfigTermins.TypeRequestForTransactionKillOrder)
            {
                if (!_dataExmo.CancelUserOrder(paramOfTransaction.OrderNumberForKill, paramOfTransaction.Account, paramOfTransaction.ClientCode))
                {
                    TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " " + _dataExmo.Error });
                    return null;
                }
                lock (_orders)
                    foreach (var order in _orders.OfType<Orders>().Where(o => o.Number == paramOfTransaction.OrderNumberForKill))
                        order.Status = ConfigTermins.Cancel;
                return paramOfTransaction.OrderNumberForKill;
            }

            // PostNewOrder gives the exchange order number, or null with the reason left in
            // _dataExmo.Error.
            var number = _dataExmo.PostNewOrder(paramOfTransaction);
            if (number == null)
            {
                TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " " + _dataExmo.Error });
                return null;
            }
            // The local row is added before the next poll, with the whole quantity as Balance and
            // Active status, so GetOrders shows the order at once. AddOrder replaces any earlier
            // row with the same number.
            lock (_orders)
                AddOrder(_orders, new Orders
                {
                    Number = number,
                    Account = paramOfTransaction.Account,
                    ClientCode = paramOfTransaction.ClientCode,
                    ClassCode = NameExchange,
                    Symbol = paramOfTransaction.Symbol,
                    Operation = paramOfTransaction.Operation.ToString(),
                    Price = paramOfTransaction.Price,
                    Quantity = paramOfTransaction.Quantity,
                    Balance = paramOfTransaction.Quantity,
                    Status = ConfigTermins.Active,
                    Time = DateTime.Now,
                    Comment = paramOfTransaction.Comment
                });
            return number;
        }

        /// <summary>
        /// Always true, so no per-second transaction limit is applied to the trade.
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction) => true;

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
        }

        /// <summary>
        /// Биржа работает по времени компьютера
        /// </summary>
        public override DateTime GetServerTime() => DateTime.Now;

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
        public override List<ITerminalInfo> GetTerminalSetting() => ListTerminalInfo.ToList();

        /// <summary>
        /// Removes the setting from ListTerminalInfo directly, while adding goes through
        /// AddExchangeSetting.
        /// </summary>
        public override void DelTerminalSetting(ITerminalInfo setiing)
    {
            ListTerminalInfo.Remove(setiing);
    }

        public override void AddTerminalSetting(ITerminalInfo setiing)
    {
            AddExchangeSetting(setiing);
    }

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
        }



        /// <summary>
        /// The robot receives a copy of the deals table produced by GetTableDeals.
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
            SetRobotDeals(brm, GetTableDeals());
        }

        /// <summary>
        /// The robot receives a copy of the orders table taken under its lock.
        /// </summary>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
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
            // A copy is returned so callers can iterate without holding the lock while the worker
            // keeps updating the list.
            lock (_securities) return _securities.ToList();
        }

        public override List<ITick> GetTableAllTradesOrTick() => null;

        public override List<IOrders> GetTableOrders()
        {
            lock (_orders) return _orders.ToList();
        }

        public override List<IStop> GetTableStopOrders() => null;

        /// <summary>
        /// Deals are read through Rows, unlike the other tables, which are copied under a lock
        /// here.
        /// </summary>
        public override List<IDeals> GetTableDeals() => Rows(_deals);

        public override List<ISecurity> GetTableOptions() => null;

        public override List<IMoneyShares> GetTableLimitMoneyShares() => null;

        public override List<IPositionShares> GetTablePositionShares()
        {
            lock (_positions) return _positions.ToList();
        }

        public override List<IMoneyFutures> GetTableLimitMoneyFurures() => null;

        public override List<IPositionFutures> GetTablePositionFutures() => null;

        public override List<IOrders> GetOrders() => GetTableOrders();

        /// <summary>
        /// The instrument argument is compared with Symbol, and the filter runs over a copy of the
        /// table.
        /// </summary>
        public override List<IOrders> GetOrders(string clientCode, string instrument) =>
            GetTableOrders().Where(o => o.ClientCode == clientCode && o.Symbol == instrument).ToList();

        public override IList<IStop> GetStops() => null;

        public override IList<IStop> GetStops(string clientCode, string account) => null;

        public List<ISecurity> GetAllSecurity() => null;

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // classCode is ignored. The first row with a matching Seccode is returned, or null
            // when the pair is unknown.
            return GetTableCurrentParam().FirstOrDefault(s => s.Seccode == instrument);
        }

        /// <summary>
        /// The three proxy test requests return null instead of a response body, so a proxy check
        /// receives no text to compare.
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
        /// Reads always give null and writes are dropped; the _cryptoProxyExhange field is never
        /// set through this property.
        /// </summary>
        public CryptoProxyExhange ProxyInfoExchange
        {
            get => null;
            set { }
        }

        public override void GetSymbolsSupplyData() { }

        public override List<string> GetTimeFramesSupplyData() => null;

        /// <summary>
        /// No candles are ever produced, whatever the range, depth or foreign instrument; the
        /// optional instr defaults to null.
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null) => null;
    }
}
