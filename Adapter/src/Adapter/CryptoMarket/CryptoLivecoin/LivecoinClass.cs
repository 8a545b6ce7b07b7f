/*
 * Exposes the Livecoin exchange to the terminal framework as an AbstractTerminal that also
 * implements IProxyTest. Construction records the exchange name from the enum and creates a
 * DataLivecoin container. A CryptoProxyExhange for the exchange is built in a field initializer.
 * The overridden connection, transaction, table and history members each return a fixed result
 * (true, null, an empty list or default(DateTime)) without reading their arguments, so a caller
 * sees a connector that reports success and hands back no records. The private BackgroundWorker
 * handler forwards its DoWork event to the parameterless WorkPrivate, which returns immediately.
 */
using Adapter.Config;
using Adapter.CryptoMarket.CryptoLivecoin.Data;
using Adapter.Data;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using DralaTec;
using DralaTec.ConstForAll;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.AdditionalWindows;
using BelbeNor.Data;
using BelbeNor.Log;
using BelbeNor.Models.LimitedModels;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using StyleAndControls.DesktopWindow.General;
using System;
using System.Collections.Generic;

namespace Adapter.CryptoMarket.CryptoLivecoin
{
    public class LivecoinClass : AbstractTerminal, IProxyTest
    {
        /// <summary>
        /// Assigned once in the constructor and not replaced by any member of this class.
        /// </summary>
        private DataLivecoin _data;

        /// <summary>
        /// Public and writable, so other code can overwrite the value the constructor sets; it
        /// holds the enum member name as text.
        /// </summary>
        public string NameExchange;

        /// <summary>
        /// Both workers are declared without initialisers and stay null until assigned; Work and
        /// WorkPrivate(object, DoWorkEventArgs) have the signature their DoWork event expects.
        /// </summary>
        System.ComponentModel.BackgroundWorker woker;
        System.ComponentModel.BackgroundWorker wokerPrivate;

        /// <summary>
        /// Both timers stay null until assigned; _dsTimer_Tick and _dsTimerPrivate_Tick match the
        /// EventHandler signature a DispatcherTimer.Tick subscription needs.
        /// </summary>
        System.Windows.Threading.DispatcherTimer _dsTimer;
        System.Windows.Threading.DispatcherTimer _dsTimerPrivate;

        private bool _isConnectorPrivate = false;


        /// <summary>
        /// Starts at DateTime.MinValue, so any real timestamp compares as later than it.
        /// </summary>
        DateTime _lastDateUpdate = DateTime.MinValue;

        int _lastCount;

        int _historyDeep = 500;

        int _tickDeep = 500;

        int _glassDeep = 20;

        bool _useProxy;

        private bool _firstInit = true;

        /// <summary>
        /// Takes DateTime.Now when the instance is constructed, unlike the MinValue timestamps, so
        /// it begins at the object's creation time.
        /// </summary>
        DateTime _lastTestReqest = DateTime.Now;

        bool update = false;

        bool IsUpdateReferalBalance = false;

        private bool _existActiveOrders;

        private bool _newActiveOrder;

        DateTime _lastTestReqestOrder = DateTime.Now;

        public bool SendMes = false;

        public string Error;

        /// <summary>
        /// Starts at DateTime.MinValue, like _lastDateUpdate.
        /// </summary>
        private DateTime _lastTimeUpdateSecurity = DateTime.MinValue;

        /// <summary>
        /// Public and starting at zero, so adding it to a time leaves that time unchanged until
        /// something assigns a value.
        /// </summary>
        public double _difTime = 0;

        #region Proxy

        /// <summary>
        /// The same base address is passed for both address arguments of the proxy description.
        /// </summary>
        private CryptoProxyExhange axe = new CryptoProxyExhange(Enums.ExchangeName.livecoin, "https://api.livecoin.net", "https://api.livecoin.net");
        #endregion
        /// <summary>
        /// Конструктор
        /// </summary>
        public LivecoinClass()
        {
            // ToString on an enum value yields the member name, so NameExchange becomes the text
            // of Enums.ExchangeName.livecoin.
            this.NameExchange = Enums.ExchangeName.livecoin.ToString();
            // Each instance gets its own DataLivecoin, so two connectors never share this
            // container.
            _data = new DataLivecoin();
        }

        /// <summary>
        /// The path argument is ignored and the method returns at once.
        /// </summary>
        public override void ExecuteUserConnector(string path)
        {
        }

        private void SetTicker()
        {

        }

        /// <summary>
        /// Подключение к коннектору
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            // Reports success unconditionally; no timer or worker is created or started here, so
            // callers proceed as if connected.
            return true;
        }

        /// <summary>
        /// Each tick runs an empty body, so subscribing this handler has no effect.
        /// </summary>
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
         
        }

       

        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
          
        }      

        private void Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
          
        }

        private void WorkPrivate(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Calls the parameterless overload; C# selects it by argument count, so this is not a
            // recursive call.
            WorkPrivate();
        }

        /// <summary>
        /// Проверка актуальности счета
        /// </summary>
        private void CheckReferalBalance()
        {
         
        }

        private void AddOrderBalance(IOrders order)
        {
          
        }

        private bool CheckUpdate()
        {
            // Returns true on every call, so any check built on it always passes.
            return true;
        }

        private void WorkPrivate()
        {

        }

        #region Реализация торговых операций

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // The withdrawal model is not inspected and true is returned for any input, including
            // null.
            return true;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {

        }
        

        private string ChangeChar(string symbol)
        {
            // Returns null for every symbol, so callers must check for null before using the
            // result.
            return null;
        }

        #endregion

        private void ConnectError(Exception ex)
        {
            

        }

        /// <summary>
        /// Запрос на отключение коннектора
        /// </summary>
        public override void Disconnect()
        {

        }

        #region Перегрузка методов

        /// <summary>
        /// Добавление информации о подключаемом терминале
        /// </summary>
        /// <param name="brm"></param>
        /// <returns></returns>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Returns true without recording anything from brm.
            return true;
        }

        /// <summary>
        /// Returns true without adding secItem to securityTable, so the list passed in is left
        /// unchanged; the other Add overrides below behave the same way with their own lists.
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            return true;
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            // Reports every security, including null, as accepted.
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

        /// <summary>
        /// Создание потока и отправка транзакции
        /// </summary>
        /// <param name="paramOfTransaction"></param>
        /// <param name="trade"></param>
        /// <returns></returns>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // Returns null instead of a transaction result string for any parameters.
            return null;
        }

        /// <summary>
        /// Установка транзакции в очередь
        /// </summary>
        /// <param name="trade"></param>
        /// <param name="paramOfTransaction"></param>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            // Returns true without queuing the trade.
            return true;
        }

        /// <summary>
        /// Подписка на котировки тиков и стакана для робота
        /// </summary>
        /// <param name="brm"></param>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
          
        }

        /// <summary>
        /// Получить время сервера
        /// </summary>
        /// <returns></returns>
        public override DateTime GetServerTime()
        {
            // default(DateTime) equals DateTime.MinValue, so a time difference computed against it
            // spans the whole calendar range.
            return default(DateTime);
        }

        /// <summary>
        /// Сохранение настроек
        /// </summary>
        public override void SaveSettings()
        {

        }

        /// <summary>
        /// Загрузка настроек
        /// </summary>
        public override void LoadSettings()
        {

        }

        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {

        }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Allocates a new empty list on each call, so callers never get null and any changes
            // to the list are not kept.
            return new List<ITerminalInfo>();
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {

        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {

        }

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {

        }

        /// <summary>
        /// Установка торговли ордерок
        /// </summary>
        /// <param name="brm"></param>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
          
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
          
        }

        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
          
        }


        #region Таблицы

        /// <summary>
        /// Получить и запомнить весь список инструментов и в том числе информационный раздел, если он указан в конфиге
        /// </summary>
        /// <returns></returns>
        public override List<ISecurity> GetTableCurrentParam()
        {
            // Like the other table getters below, each call returns a fresh empty list rather than
            // null.
            return new List<ISecurity>();
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
            return new List<ITick>();
        }

        public override List<IOrders> GetTableOrders()
        {
            return new List<IOrders>();
        }

        public override List<IStop> GetTableStopOrders()
        {
            return new List<IStop>();
        }

        public override List<IDeals> GetTableDeals()
        {
            return new List<IDeals>();
        }

        public override List<ISecurity> GetTableOptions()
        {
            return new List<ISecurity>();
        }

        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            return new List<IMoneyShares>();
        }

        public override List<IPositionShares> GetTablePositionShares()
        {
            return new List<IPositionShares>();
        }

        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            return new List<IMoneyFutures>();
        }

        public override List<IPositionFutures> GetTablePositionFutures()
        {
            return new List<IPositionFutures>();
        }
        #endregion

        public override List<IOrders> GetOrders()
        {
            // Both GetOrders overloads ignore their arguments and return a new empty list.
            return new List<IOrders>();
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            return new List<IOrders>();
        }

        /// <summary>
        /// Получить заявки
        /// </summary>
        /// <returns></returns>
        public override IList<IStop> GetStops()
        {
            // Both GetStops overloads return a new empty list typed as IList<IStop>.
            return new List<IStop>();
        }

        /// <summary>
        /// Получить заявки
        /// </summary>
        /// <param name="clientCode"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return new List<IStop>();
        }

        /// <summary>
        /// Получить список всех инструментов
        /// </summary>
        /// <returns></returns>
        public List<ISecurity> GetAllSecurity()
        {
            // Returns an empty list, not null, so enumerating the result is always possible.
            return new List<ISecurity>();
        }

        /// <param name="instrument">Инструменты</param>
        /// <param name="classCode">Код класса</param>
        /// <returns></returns>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // Returns null for any instrument and class code, so callers must null-check before
            // reading security fields.
            return null;
        }

       
        /// <summary>
        ///  Тестовая отправка запроса на прокси для котировок
        /// </summary>
        /// <returns></returns>
        public string GetOrderBookTestProxy()
        {
            // Each of the three proxy test methods returns null rather than a response string.
            return null;
        }
        /// <summary>
        /// Тестовая отправка запроса на прокси для инструментов
        /// </summary>
        /// <returns></returns>
        public string GetSecurityTestProxy()
        {
            return null;
        }

        /// <summary>
        /// Тестовая отправка запроса на прокси для сделок
        /// </summary>
        /// <returns></returns>
        public string GetTickTestProxy()
        {
            return null;
        }

        /// <summary>
        /// Обязательно должен быть при наследовании от
        /// </summary>
        public CryptoProxyExhange ProxyInfoExchange
        {
            get
            {
                // Reads return null even though the axe field holds a proxy description, and
                // assigned values are discarded by the setter.
                return null;
            }
            set
            {

            }
        }
        #endregion

        /// <summary>
        /// Returns at once without loading any symbols.
        /// </summary>
        public override void GetSymbolsSupplyData()
        {

        }

        public override  List<string> GetTimeFramesSupplyData()
        {  
            // An empty list means callers receive no selectable time frames.
            return new List<string>();
        }      

        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {

            // Returns null for any symbol, time frame and date range, so callers must check for
            // null before reading candles.
            return null;
            
        }


    }
}
