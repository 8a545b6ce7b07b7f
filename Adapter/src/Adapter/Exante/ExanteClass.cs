/*
 * Implements the AbstractTerminal and ITerminal contract for a connector in which each member
 * returns a fixed value without doing any work. The class holds no fields, so no call depends on
 * an earlier one and no order of calls is required. Connect, GetConnecTerminalToServer, the Add
 * methods, CheckAddSecurityToAll and SetTransactionsPerSecond report true. The table and lookup
 * getters return null, GetServerTime returns a default DateTime, and the void overrides return
 * immediately.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Table;
using BelbeNor.Models;
using Adapter.Model;
using BelbeNor.Terminals;
using DralaTec;

namespace Adapter.Exante
{
    public class ExanteClass : AbstractTerminal, ITerminal
    {
        /// <summary>
        /// The path argument is neither stored nor read; only the implicit parameterless base
        /// constructor runs.
        /// </summary>
        public ExanteClass(string path)
        {

        }

        /// <summary>
        /// Returns at once, without reading path.
        /// </summary>
        public override void ExecuteUserConnector(string path) { }

        public override List<ITerminalInfo> GetTerminalSetting() { return null; }

        public override void DelTerminalSetting(ITerminalInfo setiing) { }

        public override void AddTerminalSetting(ITerminalInfo setiing) { }

        public override void ExecutePartialOrders(BaseRobotModel brmodel) { }

        /// <summary>
        /// Reports success without opening any connection, so a caller's connected check passes.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Returns true whatever brm holds, since brm is never read.
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            return true;
        }

        public override void Disconnect()
        {

        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must check for null before
        /// enumerating the result.
        /// </summary>
        public List<AccountsPair> GetPairClienCodesAccount()
        {
            return null;
        }

        public IList<string> GetClienCodes()
        {
            return null;
        }

        public override void SaveSettings()
        {

        }

        public override void LoadSettings()
        {

        }

        /// <summary>
        /// Returns null in place of a transaction result string; neither paramOfTransaction nor
        /// trade is read.
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            return null;
        }

        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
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

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {

        }

        /// <summary>
        /// Returns default(DateTime), equal to DateTime.MinValue, rather than a time read from any
        /// server.
        /// </summary>
        public override DateTime GetServerTime()
        {
            return new DateTime();
        }

        /// <summary>
        /// Returns null, so the set of supported timeframes is never available.
        /// </summary>
        public override List<string> GetTimeFramesSupplyData()
        {
            return null;
        }

        /// <summary>
        /// Ignores every argument, including the optional instr, and returns null instead of a
        /// candle set.
        /// </summary>
        public override BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            return null;
        }

        public override void GetSymbolsSupplyData()
        {

        }

        /// <summary>
        /// Each table getter from here down returns null instead of an empty list.
        /// </summary>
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

        /// <summary>
        /// Reports the item as added but leaves securityTable unchanged; each Add override below
        /// also returns true without touching its list.
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            return true;
        }

        /// <summary>
        /// Returns true for any secItem, including null, since the argument is not examined.
        /// </summary>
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

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyTiem)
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
        /// Returns null for any instrument and classCode.
        /// </summary>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return null;
        }

        public override List<IOrders> GetOrders()
        {
            return null;
        }

        /// <summary>
        /// Returns null for any clientCode and instrument, the same as the parameterless overload.
        /// </summary>
        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            return null;
        }

        public override IList<IStop> GetStops()
        {
            return null;
        }

        /// <summary>
        /// Returns null for any clientCode and account, the same as the parameterless GetStops.
        /// </summary>
        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return null;
        }

        /// <summary>
        /// Returns true without recording or limiting any rate for trade.
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            return true;
        }
    }
}
