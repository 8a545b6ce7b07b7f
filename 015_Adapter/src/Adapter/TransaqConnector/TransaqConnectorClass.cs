using Adapter.Candle;
using Adapter.LogTransaqConnector;
using Adapter.TransaqConnector.Log;
using Adapter.TransaqConnector.Model;
using Adapter.TransaqConnector.Settings;
using DralaTec.Model;
using DralaTec.Model.BaseRobot;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.CommonSettings.Terminals;
using BelbeNor.Interface;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;

namespace Adapter.TransaqConnector
{
    public class TransaqConnectorClass : AbstractTerminal, ITerminal
    {
        internal Data DataProvider;
        public TransaqConnectorClass StaticTrCon;
        internal string PathSaveSettings;
        public ITxmlConnector OConn;
        private string _apDir; //application directory
        private History _history;

        public bool BConnecting;
        public bool BDisconnecting;
        public bool BConnected;
        private ChoiceTransactionTrCon choiceTransactionTrCon;
        internal TrConSettingModel commonSetting;

        private List<TrConItem> _useTrItems;
        private DateTime _lastCheckTime;
        private bool _addAdditionalLogOfTrasaction;
        private bool IsSendMessageHisoryNotLoad;
        private int _counter;
        private DateTime _startTime;
        private DateTime _endTime;

        /// <summary>
        /// Takes a file path, not a folder. Only its directory is kept, and the connector library
        /// is looked up under that directory's "libs" subfolder.
        /// </summary>
        public TransaqConnectorClass(string path)
        {
            // If the path has no directory part, the result is null and the library path is built
            // from "/libs/..." alone.
            path = System.IO.Path.GetDirectoryName(path);
            _apDir = path;
            // The platform accepts forward slashes here as separators. The file name names a
            // 64-bit library, so the host process is expected to run as 64-bit for it to load.
            var dll = _apDir + @"/libs/txmlconnector64.dll";

            // Set before the connector wrapper is created, so the instance is reachable through
            // this field from the start.
            StaticTrCon = this;

            // The connector wrapper is created before the symbol request, because the request goes
            // through this wrapper.
            OConn = new TxmlConnectorNet(dll);//Подключаем оболку
            // Runs before the history processing objects are assigned, so this call must not use
            // _historycalDataProcessing or dataGetter.
            GetSymbolsSupplyData();
            _historycalDataProcessing = new HistoricalDataProcessing();
            // The same instance serves as both the history processor and the data getter.
            dataGetter = _historycalDataProcessing;

            // The rows come in pairs: one for the current value and one suffixed " -1" for the
            // previous value. Key and caption are given the same text.
            Commentary.BlBl.AddRow("LastPrice", "LastPrice");
            Commentary.BlBl.AddRow("LastPrice -1", "LastPrice -1 ");
            Commentary.BlBl.AddRow("cci", "cci");
            Commentary.BlBl.AddRow("cci -1", "cci -1 ");
            Commentary.BlBl.AddRow("ra", "ra");
            Commentary.BlBl.AddRow("ra -1", "ra -1 ");
            Commentary.BlBl.AddRow("spred", "spred");
        }

        /// <summary>
        /// Получить настройки подключения к терминалу
        /// </summary>
        /// <returns></returns>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Returns null, not an empty list, so callers must check for null before iterating.
            return null;
        }

        /// <summary>
        /// Удаляет настройки подключения  к терминалу
        /// </summary>
        /// <param name="setiing"></param>
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
        }

        /// <summary>
        /// Добавляет навую запись настроек для подлючения к терминалу
        /// </summary>
        /// <param name="setiing"></param>
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
        }

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
        }

        /// <summary>
        /// Always reports success without opening a connection. BConnecting, BConnected and
        /// BDisconnecting are not changed here.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Время последнего подключения к TrCon
        /// </summary>
        public DateTime LastConnectTrCon { get; set; }

        /// <summary>
        /// Перепоздключение к серверу
        /// </summary>
        public void Reconnect()
        {
        }

        /// <summary>
        /// Подключение к терилам 
        /// </summary>
        /// <returns></returns>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Always returns true whatever the robot's state.
            return true;
        }

        private bool Connecting(TrConItem settingTrCon)
        {
            return true;
        }

        public override void Disconnect()
        {

        }

        /// <summary>
        /// Returns null for any instrument or class code.
        /// </summary>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            return null;
        }

        /// <summary>
        /// These order and stop lookups return null rather than empty collections. Both the
        /// filtered and the unfiltered forms behave this way.
        /// </summary>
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

        public List<AccountsPair> GetPairClienCodesAccount()
        {
            return null;
        }

        public IList<string> GetClienCodes()
        {
            return null;
        }

        public string GetAccount(string clientCode)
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
        /// A null result here means no transaction identifier was produced.
        /// </summary>
        public override string TransactionOrder(Adapter.Model.ParamOfTransactionModel paramOfTransaction, DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade)
        {
            return null;
        }

        public override void ExecuteUserConnector(string path)
        {
        }

        /// <summary>
        /// Always returns true, so transactions are never held back by a per-second limit at this
        /// point.
        /// </summary>
        public override bool SetTransactionsPerSecond(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, Adapter.Model.ParamOfTransactionModel paramOfTransaction)
        {
            return true;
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

        /// <summary>
        /// Подписка на техущие котировки
        /// </summary>
        /// <param name="sec"></param>
        private void SubScribeQuote(ISecurity sec)
        {
          
        }

        /// <summary>
        /// Подписка на котировки сразу нескольких инструментов
        /// </summary>
        ///<param name="secs"></param>
        private void SubScribeManyQuote(List<ISecurity> secs)
        {

        }

        /// <summary>
        /// Подпись в истории
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="timeFrame">таймфрейм подписки</param>
        /// <param name="typeTimeFrame">tick/sec/min</param>
        private void SubScribeHistory(ISecurity sec, int timeFrame, int subscribeTimeFrame, string typeTimeFrame)
        {

        }

        public void SubScribeTicks(List<ISecurity> secs)
        {
        }

        private void SubScribeTick(ISecurity sec)
        {

        }

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {

        }

        private void Sibscribes(BaseRobotModel brm, string symbol)
        {
        }

        public void SubSccribeManyQoute(List<ISecurity> secs)
        {
           
        }

        /// <summary>
        /// Every table getter below returns null. A caller that enumerates the result without a
        /// null check will throw.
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
        /// Starts at 0 and is never assigned in this class.
        /// </summary>
        private int DiffTime { get; set; } = 0;

        /// <summary>
        /// Время сервера
        /// </summary>
        private DateTime TestTime { get; set; }

        /// <summary>
        /// SetLastTime leaves this property unchanged, so it keeps the DateTime default.
        /// </summary>
        private DateTime LastTime { get; set; }

        private void SetLastTime(string msg, DateTime time)
        {

        }

        /// <summary>
        /// Returns default(DateTime), which is 01.01.0001 00:00:00, not the current server time.
        /// </summary>
        public override DateTime GetServerTime()
        {
            return default(DateTime);
        }

        /// <summary>
        /// These Add* methods always report success and leave the passed table unchanged.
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
        /// Возвращает все возможные ТФами с которыми можно работать в программе
        /// </summary>
        /// <returns></returns>
        public override List<string> GetTimeFramesSupplyData()
        {
            // Returns null, so no time frames are offered to the program.
            return null;
        }

        /// <summary>
        /// Returns null for any symbol, range or depth, including when instr is given.
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            return null;
        }

        public Candles GetHistoricalDataToDl(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd)
        {
            return null;
        }

        /// <summary>
        /// Called from the constructor, before the history processing objects exist.
        /// </summary>
        public override void GetSymbolsSupplyData()
        {
        }
    }
}
