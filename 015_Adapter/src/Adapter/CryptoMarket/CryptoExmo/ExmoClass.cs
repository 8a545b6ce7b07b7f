using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Logs;
using BelbeNor.Model.TableEventArgs;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Models.Trace;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using BelbeNor.Type;
using BelbeNor.UserConnector;
using TimeFrame = Adapter.Model.TimeFrame;

namespace Adapter.CryptoMarket.CryptoExmo
{
    /// <summary>
    /// Exchange adapter whose every terminal operation returns a fixed value: true, null, default
    /// or nothing. Callers cannot tell success from absence of support by the result alone.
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

        private System.ComponentModel.BackgroundWorker woker;
        private bool cac;
        /// <summary>
        /// Таймер запроса приватной информации с биржи Exmo
        /// </summary>
        private DispatcherTimer _dsTimer;

        private bool _isConnectorPrivate;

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

        public ExmoClass()
        {
        }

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

        private void SetTicker()
        {
        }

        /// <summary>
        /// Reports a successful connection without opening any channel, so code that waits for data
        /// after this call receives none.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        public void _dsTimer_Tick(object sender, EventArgs args)
        {

        }

        private void Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
        }

        private void WorkPrivate()
        {
        }

        private void CheckReferalBalance()
        {
        }

        /// <summary>
        /// Returns true although no withdrawal request is built or sent; the model passed in is not
        /// read.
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

        /// <summary>
        /// Always reports the terminal as linked to the server, whatever robot model is given.
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm) => true;

        /// <summary>
        /// The Add* methods return true without touching the table they receive, so lists passed in
        /// stay unchanged.
        /// </summary>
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
        /// Returns null instead of a transaction identifier; callers that use the result as a key
        /// must handle null.
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            return null;
        }

        /// <summary>
        /// Always true, so no per-second transaction limit is applied to the trade.
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction) => true;

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
        }

        /// <summary>
        /// Returns DateTime.MinValue (default), not a server clock; time differences computed from
        /// it will be large.
        /// </summary>
        public override DateTime GetServerTime() => default(DateTime);

        public override void SaveSettings()
        {
        }

        public override void LoadSettings()
        {
        }

        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
        }


        /// <summary>
        /// Null rather than an empty list, so enumerating the result directly throws
        /// NullReferenceException.
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting() => null;

        /// <summary>
        /// Deleting or adding a terminal setting changes nothing, and GetTerminalSetting keeps
        /// returning null afterwards.
        /// </summary>
        public override void DelTerminalSetting(ITerminalInfo setiing)
    {
    }

        public override void AddTerminalSetting(ITerminalInfo setiing)
    {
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

        /// <summary>
        /// Every table getter below returns null, not an empty collection; callers need a null
        /// check before Count or foreach.
        /// </summary>
        public override List<ISecurity> GetTableCurrentParam() => null;

        public override List<ITick> GetTableAllTradesOrTick() => null;

        public override List<IOrders> GetTableOrders() => null;

        public override List<IStop> GetTableStopOrders() => null;

        public override List<IDeals> GetTableDeals() => null;

        public override List<ISecurity> GetTableOptions() => null;

        public override List<IMoneyShares> GetTableLimitMoneyShares() => null;

        public override List<IPositionShares> GetTablePositionShares() => null;

        public override List<IMoneyFutures> GetTableLimitMoneyFurures() => null;

        public override List<IPositionFutures> GetTablePositionFutures() => null;

        public override List<IOrders> GetOrders() => null;

        public override List<IOrders> GetOrders(string clientCode, string instrument) => null;

        public override IList<IStop> GetStops() => null;

        public override IList<IStop> GetStops(string clientCode, string account) => null;

        public List<ISecurity> GetAllSecurity() => null;

        /// <summary>
        /// No lookup is done for any instrument and class code pair; the result is always null.
        /// </summary>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return null;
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
