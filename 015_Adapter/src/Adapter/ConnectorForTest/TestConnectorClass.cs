using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using QuikSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using AsyncMessageClient;
using QuikSharp.DataStructures;
using QuikSharp.DataStructures.Transaction;
using DralaTec.Model;
using DralaTec.ViewModel;
using DralaTec.Table;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.RobotsFunctionForm.Cancellation;
using BelbeNor.LogTable;
using BelbeNor.Table;
using Connector.Terminal;
using BelbeNor.Table.TableClass;
using Adapter.Model;
using Adapter.Function;
using BelbeNor;
using System.Windows;
using CsQuery.ExtensionMethods.Internal;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections;
using BelbeNor.Terminals;

namespace Adapter.ConnectorForTest
{
    /// <summary>
    /// Every member is a stub: actions do nothing, Add and check methods accept any input, and
    /// queries return null rather than empty lists, so callers must handle null before iterating.
    /// </summary>
    public class TestConnectorClass : AbstractTerminal
    {
        #region Переменные

        /// <summary>
        /// Never assigned or read here; keeps the default value 0.
        /// </summary>
        int id;
        /// <summary>
        /// Never assigned or read here; keeps the default value 0.
        /// </summary>
        int idDeal;

        /// <summary>
        /// Declared but never assigned or read in this class, so it stays null.
        /// </summary>
        List<Orders> _activeOrders;
        #endregion

        #region КОНСТРУКТОР
        /// <summary>
        /// NoInlining keeps every method a distinct frame, as on all other members of this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestConnectorClass()
        {
            // The only server name this connector exposes is the test server name from the base
            // class.
            NameTerminalServer = new List<string> { NameServerTest };
        }
        #endregion

        #region ОБЩИЙ МЕТОД
        /// <summary>
        /// Очистка данных
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearData()
        {

        }

        /// <summary>
        /// Загрузка последний транзакций по инструменту
        /// </summary>
        /// <param name="brm"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateOrders(BaseRobotModel brm)
        {

        }
        /// <summary>
        /// Запись транзации в глассе котировок
        /// </summary>
        /// <param name="brm"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetOrdersToGlass(BaseRobotModel brm)
        {
        }

        /// <summary>
        /// Отозвать транзакцию
        /// </summary>
        /// <param name="id"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CancelOrder(string id)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetDeals(Orders order, ISecurity sec)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ISecurity GetSecurity(string instrument, string ClassCode)
        {
            // No security lookup is done; any instrument and class code yields null.
            return null;
        }

        #endregion

        #region ОБЩИЕ МЕТОДЫ ТЕРМИНАЛА
        /// <summary>
        /// Выставить транзакции
        /// </summary>
        /// <param name="brm"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {

        }

        /// <summary>
        /// Order status and balance are never updated on the robot model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetDealTradeList(BaseRobotModel brm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // Null means no transaction identifier was produced, because no order is sent.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Always reports the security as accepted, yet it is never added to securityTable.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            // Every security passes this check unconditionally.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyTiem)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            // Always reports success without touching orderTable, so the table stays as the caller
            // passed it.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetSymbolsSupplyData()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<string> GetTimeFramesSupplyData()
        {
            // No time frames are offered; null rather than an empty list, so enumerate only after
            // a null check.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoryData(AvalibleInstrumentsModel symbol,
            string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            // Returns null instead of an empty candle set; a caller that reads candle counts or
            // bars without a null check will throw.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ExecuteUserConnector(string path)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            // The transactions-per-second limit is never enforced; every request is allowed.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // No saved terminal settings exist; callers receive null.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {

        }
        #endregion

        #region НАЧАЛО И КОНЕЦ СЕССИИ В НОВОМ КВИКЕ

        /// <summary>
        /// Session start and end are no-ops; only the return value matters to callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Connect()
        {
            // Connecting always succeeds and opens no session, so tests can proceed without a live
            // terminal.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Always reports the terminal as connected to its server, whatever the robot model
            // holds.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Disconnect()
        {

        }
        #endregion

        #region Управление биржевыми функциями
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IOrders> GetOrders()
        {
            // Null, not an empty list, signals that there are no orders.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            // The client code and instrument filters are ignored; the result is always null.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IList<IStop> GetStops()
        {
            // As with orders, null stands for no stop orders.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IList<IStop> GetStops(string clientCode, string account)
        {
            // Both filter arguments are ignored.
            return null;
        }


        #endregion

        #region Работа с хранилищем
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SaveSettings()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LoadSettings()
        {

        }

        #endregion

        #region ТАБЛИЦЫ

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ISecurity> GetTableCurrentParam()
        {
            // Every table query below returns null rather than an empty list.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ITick> GetTableAllTradesOrTick()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IOrders> GetTableOrders()
        {
            // No orders table exists for this connector.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IStop> GetTableStopOrders()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IDeals> GetTableDeals()
        {
            // No deals are ever recorded, so the deals table is null.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ISecurity> GetTableOptions()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IPositionShares> GetTablePositionShares()
        {
            // No positions are held, so the position tables are null.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IPositionFutures> GetTablePositionFutures()
        {
            return null;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DateTime GetServerTime()
        {
            // Returns DateTime.MinValue (0001-01-01 00:00:00), not the current time, so any time
            // arithmetic against the server clock sees a value far in the past.
            return default(DateTime);
        }
    }

}
