using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Adapter.Telradex.Model.Stock;
using Adapter.Model;
using Adapter.TransaqConnector.Model;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using Candles = BelbeNor.Models.TimeFrameTransformModel.Candles;
using ITick = BelbeNor.Table.ITick;
using Security = Adapter.TransaqConnector.Model.Security;

namespace Adapter.TransaqConnector  
{
    /// <summary>
    /// Класс подключения и работы данного терминала 
    /// </summary>
    public class TelradexClass : AbstractTerminal, BelbeNor.Terminals.ITerminal
    { 
        /// <summary>
        /// Хранит информацию об эмитентах
        /// </summary>
        private EmitentsWarehouse _emitentsWarehouse;

        /// <summary>
        /// Расписание
        /// </summary>
        private Adapter.Telradex.Model.Schedule.Schedule _schedule;

        /// <summary>
        /// The path argument is not stored, and no field is assigned here, so
        /// _emitentsWarehouse and _schedule stay null after construction.
        /// </summary>
        public TelradexClass(string path)
        {
           
        }

        #region ================ ITerminalSettings ================

        /// <summary>
        /// Возвращает список доступных настроек подключения
        /// </summary>
        public override List<BelbeNor.Terminals.ITerminalInfo> GetTerminalSetting()
        {
            // Returns null rather than an empty list, so callers must check for null before
            // enumerating the settings.
            return null;
        }

        /// <summary>
        /// Удаляет настройку
        /// </summary>
        public override void DelTerminalSetting(BelbeNor.Terminals.ITerminalInfo setiing)
        {
            
        }

        /// <summary>
        /// Добавляет настройку
        /// </summary>
        public override void AddTerminalSetting(BelbeNor.Terminals.ITerminalInfo setiing)
        {
            
        }

        #endregion ================ ITerminalSettings ================

        /// <summary>
        /// Обработка частично исполненных ордеров робота
        /// </summary>
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
            
        }


        /// <summary>
        /// Подключает терминал
        /// </summary>
        public override bool Connect()
        {
            // Reports success without opening any connection, so a true result here does not mean
            // market data or orders are available.
            return true;
        }

        /// <summary>
        /// Подключает терминал к серверу для робота
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Returns true for any robot model, including null, without contacting a server.
            return true;
        }

        /// <summary>
        /// Выполняет подключение для конкретного робота
        /// </summary>
        /// <param name="settingTrCon">Настройки коннектора</param>
        /// <returns></returns>
        private bool Connecting(TrConItem settingTrCon)
        {
            // Always returns true and ignores settingTrCon, even when it is null.
            return true;
        }

        /// <summary>
        /// Отключает терминал
        /// </summary>
        public override void Disconnect()
        {
            
            
            
        }



        /// <summary>
        /// Возвращает инструмент по коду и классу
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="classCode"></param>
        /// <returns></returns>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // Returns null for every code and class pair, so a lookup cannot tell an unknown
            // instrument from a known one.
            return null;
        }




        /// <summary>
        /// Возвращает все активные заявки по всем клиентским счетам
        /// </summary>
        /// <returns></returns>
        public override List<IOrders> GetOrders()
        {
            // Returns null, not an empty list, so code that iterates the result must check for
            // null first.
            return null;
        }

        /// <summary>
        /// Возвращает все активные заявки по клиентскому счету
        /// </summary>
        /// <returns></returns>
        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            // Returns null whatever clientCode and instrument are, the same as the overload
            // without filters.
            return null;
        }

        

        

        /// <summary>
        /// Возвращает все активные стоп-заявки по всем клиентским счетам
        /// </summary>
        /// <returns></returns>
        public override IList<IStop> GetStops()
        {
            // Returns null, so callers should treat the result as possibly null rather than as an
            // empty stop list.
            return null;
        }

        /// <summary>
        /// Возвращает все активные стоп-заявки по клиентскому счету
        /// </summary>
        /// <returns></returns>
        public override IList<IStop> GetStops(string clientCode, string account)
        {
            // Returns null for every clientCode and account.
            return null;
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

        /// <summary>
        /// Транзакции по выставлению ордера, стоп-ордера
        /// </summary>
        /// <param name="paramOfTransaction"></param>
        /// <param name="trade"></param>
        /// <returns></returns>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // Returns null for every request, so callers cannot rely on getting a transaction
            // identifier or an error text.
            return null;
        }

        /// <summary>
        /// Запускает пользовательский коннектор
        /// </summary>
        /// <param name="path"></param>
        public override void ExecuteUserConnector(string path)
        {
        }

        /// <summary>
        /// Устанавливает параметры транзакции по заявке
        /// </summary>
        /// <param name="trade"></param>
        /// <param name="paramOfTransaction"></param>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            // Always returns true, so the per-second transaction limit never blocks a trade
            // through this path.
            return true;
        }

        /// <summary>
        /// Отправляет транзакцию для робота
        /// </summary>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
           
        }

        /// <summary>
        /// Leaves the robot's deal list as it is.
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
        }

        /// <summary>
        /// Получить информацию о статусе и остатке выставленной заявки
        /// </summary>
        /// <param name="brm"></param>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            
        }

        /// <summary>
        /// Собирает список позиций из таблицы сделок для перерисовки их на графике после перезапуска или подключения
        /// </summary>
        /// <param name="brm"></param>
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
             
        }


        #region ----------- подписка ----------------
        /// <summary>
        /// Subscribes to nothing, so no ticks or quotes reach the robot through this method.
        /// </summary>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            
        }
        #endregion ----------- подписка ----------------

        /// <summary>
        /// Does nothing for any symbol.
        /// </summary>
        private void Sibscribes(BaseRobotModel brm, string symbol)
        {
                       
        }

        #region -------------- Методы отправляют данные для заполнения таблиц в главный класс ТерминалПровайдер ---------------
        
        /// <summary>
        /// Текущие параметры инструментов
        /// </summary>
        /// <returns></returns>
        public override List<ISecurity> GetTableCurrentParam()
        {
            // Each table getter in this region returns null rather than an empty list, so the code
            // that builds tables from them must check for null.
            return null;
        }


        /// <summary>
        /// Все сделки
        /// </summary>
        /// <returns></returns>
        public override List<ITick> GetTableAllTradesOrTick()
        {
            // Returns null, so no tick or all-trades rows are supplied.
            return null;
        }


        /// <summary>
        /// Выставленные заявки
        /// </summary>
        /// <returns></returns>
        public override List<IOrders> GetTableOrders()
        {
            // Returns null, so the orders table gets no rows from here.
            return null;
        }

        /// <summary>
        /// Выставленные стоп-заявки
        /// </summary>
        /// <returns></returns>
        public override List<IStop> GetTableStopOrders()
        {
            // Returns null, so the stop-order table gets no rows from here.
            return null;
        }

        /// <summary>
        /// Cделки
        /// </summary>
        /// <returns></returns>
        public override List<IDeals> GetTableDeals()
        {
            // Returns null, so the deals table gets no rows from here.
            return null;
        }

        /// <summary>
        /// Таблица параметров опционов
        /// </summary>
        /// <returns></returns>
        public override List<ISecurity> GetTableOptions()
        {
            // Returns null, so the options table gets no rows from here.
            return null;
        }


        /// <summary>
        /// Таблица лимитов по деньгам
        /// </summary>
        /// <returns></returns>
        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            // Returns null, so no money limits are supplied for shares.
            return null;
        }

        /// <summary>
        /// Таблица позиций по бумагам
        /// </summary>
        /// <returns></returns>
        public override List<IPositionShares> GetTablePositionShares()
        {
            // Returns null, so no share positions are supplied.
            return null;
        }

        /// <summary>
        /// Таблица лимитов по деньгам для Фортс
        /// </summary>
        /// <returns></returns>
        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            // Returns null, so no money limits are supplied for futures.
            return null;
        }

        /// <summary>
        /// Таблица позиций для Фортс
        /// </summary>
        /// <returns></returns>
        public override List<IPositionFutures> GetTablePositionFutures()
        {
            // Returns null, so no futures positions are supplied.
            return null;
        }
        #endregion -------------- Методы отправляют данные для заполнения таблиц в главный класс ТерминалПровайдер ---------------

        /// <summary>
        /// Отдает время сервера чтобы отображать время в окне работы роботов
        /// </summary>
        /// <returns></returns>
        public override DateTime GetServerTime()
        {
            // Returns DateTime.MinValue (0001-01-01 00:00:00), so the robot window shows that
            // value instead of a server clock.
            return default(DateTime);
        }

        #region ------------ Добавление и изменение ------------

        /// <summary>
        /// Each Add method in this region returns true and never changes the passed table, so the
        /// list stays exactly as the caller gave it.
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Returns true even when the list or the item is null.
            return true;
        }

        /// <summary>
        /// Returns true for every item, including null.
        /// </summary>
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            // Returns true without adding posItem to the table.
            return true;
        }

        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            // Returns true without adding posItem to the table.
            return true;
        }

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyTiem)
        {
            // Returns true without adding the money item to the table.
            return true;
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            // Returns true without adding moneyItem to the table.
            return true;
        }

        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            // Returns true without adding orderItem, so orderTable keeps its count.
            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // Returns true without adding dealItem, so dealTable keeps its count.
            return true;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            // Returns true without adding stopItem, so stopTable keeps its count.
            return true;
        }
       

        #endregion ------------ Добавление и изменение ------------

        #region ------------- History --------------



        /// <summary>
        /// Таймфреймы которые умеет выдавать сервер
        /// </summary>
        /// <returns></returns>
        public override List<string> GetTimeFramesSupplyData()
        {
            // Returns null, so the caller gets no list of timeframes and must check for null.
            return null;
        }


        /// <summary>
        /// Возвращает исторические данные по бумаги
        /// </summary>
        /// <param name="symbol">Название инструмента</param>
        /// <param name="timeFrame">Таймфрейм</param>
        /// <param name="dateStart">С какого времени нужно взять данные</param>
        /// <param name="dateEnd">По какое</param>
        /// <param name="deep"></param>
        /// <param name="instr"></param>
        /// <returns></returns>
        public override Candles GetHistoryData(BelbeNor.AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, BelbeNor.ForeignInstrumentModel instr = null)
        {
            // Returns null for every range and depth, including when dateStart is later than
            // dateEnd or deep is zero.
            return null;
        }

        /// <summary>
        /// Получить исторические данные
        /// </summary>
        /// <returns></returns>
        public Candles GetHistoricalDataToDl(
            BelbeNor.AvalibleInstrumentsModel symbol,
            string timeFrame,
            DateTime dateStart,
            DateTime dateEnd)
        {
            // Returns null for every argument set.
            return null;
        }
        #endregion ------------- History --------------

        #region ------------------- Инструменты ----------- 
        /// <summary>
        /// Loads no symbols.
        /// </summary>
        public override void GetSymbolsSupplyData()
        {
        }

        #endregion ------------------- Инструменты ----------- 

        private void yc()
        {
        }

        private void RefreshEmitentsWarehouse()
        {
            
        }

        /// <summary>
        /// Хранилище эмитентов
        /// </summary>
        public EmitentsWarehouse EmitentsWarehouse
        {
            // Returns null until a value has been set, because nothing else assigns
            // _emitentsWarehouse.
            get { return _emitentsWarehouse; }
            // Stores the reference as given, so a null value is accepted and returned by later
            // reads.
            set { _emitentsWarehouse = value; }
        }
    }
}
