using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using BelbeNor;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using System.Net.Http.Headers;
using System.Windows;
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using CookieContainer = System.Net.CookieContainer;

namespace Adapter.CryptoMarket.CryptoLiqui
{
    /// <summary>
    /// Класс терминала
    /// </summary>
    public class LiquiClass : AbstractTerminal , IProxyTest
    {

        #region Privat fields
        /// <summary>
        /// Holds exchange data for this connector; nothing in this class assigns it, so it stays
        /// null for the life of the instance.
        /// </summary>
        private DataLiqui _data;
        public string NameExchange;
        /// <summary>
        /// The workers and dispatcher timers below are declared but never created or started here,
        /// so the tick and work handlers are never wired to anything by this class.
        /// </summary>
        private BackgroundWorker woker;
        private BackgroundWorker wokerPrivate;
        private System.Windows.Threading.DispatcherTimer _dsTimer;
        private System.Windows.Threading.DispatcherTimer _dsTimerPrivate;
        private bool _isConnectorPrivate;
        private DateTime _lastDateUpdate;
        private int _lastCount;
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        private bool _useProxy;
        private bool _firstInit;
        private DateTime _lastTestReqest;
        /// <summary>
        /// None of these state flags is read or written by any method of this class; each keeps its
        /// default value.
        /// </summary>
        private bool update;
        private bool IsUpdateReferalBalance;
        private bool _existActiveOrders;
        private bool _newActiveOrder;
        private DateTime _lastTestReqestOrder;
        public  bool SendMes;
        public  string Error;
        private DateTime _lastTimeUpdateSecurity;
        /// <summary>
        /// Public field with an underscore name; no method here sets it, so it stays 0.
        /// </summary>
        public double _difTime;
        /// <summary>
        /// Backing field for proxy info, but ProxyInfoExchange neither reads nor writes it, so it
        /// stays null.
        /// </summary>
        private CryptoProxyExhange _proxyInfo;
        #endregion




        #region Constructor
       /// <summary>
       /// Конструктор
       /// </summary>
       public LiquiClass() : base()
        {
            // Fixed identifier for this exchange, set once on construction and not changed by any
            // method of this class.
            NameExchange = "CryptoLiqui";
        }
        #endregion

        #region Impl ITerminalAdapter













            /// <summary>
            /// Загружает пользовательские настройки
            /// </summary>
            public override void ExecuteUserConnector(string path)
            {
            }

        /// <summary>
        /// Устанавливает настройки из userSettings
        /// </summary>
        private void SetTicker()
            {
            }

            /// <summary>
            /// Подключает терминал к серверу
            /// </summary>
            /// <returns>Возвращает true, если подключение произошло успешно; в противном случае возвращает false.</returns>
            public override bool Connect()
            {
              // Reports success without opening any connection, so callers see a connected
              // terminal that delivers no data.
              return true;
            }

            /// <summary>
            ///  Выполняется каждый раз по таймеру
            /// </summary>
            public void _dsTimer_Tick(object sender, EventArgs args)
            {
            }

            /// <summary>
            ///  Выполняется каждый раз по таймеру приватного соединения
            /// </summary>
            public void _dsTimerPrivate_Tick(object sender, EventArgs args)
            {
            }
            

            /// <summary>
            /// Выполносяется чере таймер, реализует основной функционал 
            /// </summary>
            private void Work(object sender, DoWorkEventArgs e)
            {
               
            }

             /// <summary>
            /// Выполносяется чере таймер, реализует основной функционал  приватного соединения
            /// </summary>
            private void WorkPrivate(object sender, DoWorkEventArgs e)
            {
                
            }

            /// <summary>
            /// Empty; no method of this class calls it.
            /// </summary>
            private void CheckReferalBalance()
            {
               
            }

            /// <summary>
            /// Empty; no method of this class calls it.
            /// </summary>
            private void AddOrderBalance(IOrders order)
            {
              
            }



            /// <summary>
            /// Выполняет действия для приватного соединения по процессу работы таймера
            /// </summary>
            private bool CheckUpdate()
            {
               // Always true, so any caller gating private work on this result always proceeds.
               return true;
            }

            /// <summary>
            /// Выполняет действия по процессу работы таймера
            /// </summary>
            private void WorkPrivate()
            {
                
            }

            /// <summary>
            /// Отправка запроса Withdraw
            /// </summary>
            public bool Withdraw(CryptoWithdrawModel withdrawModel)
            {
                // Reports the withdrawal as sent even though no request is made; a caller cannot
                // tell from this result whether funds moved.
                return true;
            }

        /// <summary>
        /// Проверка статуса Withdraw
        /// </summary>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
            {
              
            }


            /// <summary>
            /// Always returns null for any symbol, so a caller that uses the result as a string
            /// must handle null.
            /// </summary>
            private string ChangeChar(string symbol)
            {
                return null;
            }

            /// <summary>
            /// Empty, so an exception passed in is silently dropped.
            /// </summary>
            private void ConnectError(Exception ex)
            {
               
            }

            /// <summary>
            /// Отключает терминал
            /// </summary>
            public override void Disconnect()
            {
               
            }


            /// <summary>
            /// Возвращает true если соединение с сервером установлено, false в противном случае.
            /// </summary>
            public override bool GetConnecTerminalToServer(BaseRobotModel brm)
            {
                // Always reports a live server link regardless of brm, matching Connect.
                return true;
            }

            /// <summary>
            /// Добавляет инструмент в список инструментов.
            /// </summary>
            public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
            {
             // Reports the item as added but leaves securityTable unchanged.
             return true;
            }

            /// <summary>
            /// Добавляет инструмент в список инструментов.
            /// </summary>
            public override bool CheckAddSecurityToAll(ISecurity secItem)
            {
               // Accepts every instrument without checking secItem.
               return true;
            }

            /// <summary>
            /// Добавляет позицию по бумагам по счету
            /// </summary>
            public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
            {
                // The Add* overrides below follow the same rule: they return true and leave both
                // the table and the item unchanged.
                return true;
            }
            /// <summary>
            /// Добавляет позицию по срочному рынку по счету
            /// </summary>
            public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
            {
                return true;
            }
            /// <summary>
            /// Добавляет баланс по бумагам
            /// </summary>
            public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
            {
                return true;
            }
            /// <summary>
            /// Добавляет баланс по срочному рынку
            /// </summary>
            public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
            {
                return true;
            }

            /// <summary>
            /// Добавляет запись об ордере.
            /// </summary>
            public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
            {
                // An order is reported as recorded while orderTable stays unchanged, so later
                // order lookups will not find it.
                return true;
            }

            /// <summary>
            /// Добавляет запись о сделке.
            /// </summary>
            public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
            {
                return true;
            }
            /// <summary>
            /// Добавляет стоп ордер
            /// </summary>
            public override bool AddStop(List<IStop> stopTable, IStop stopItem)
            {
                return true;
            }

            /// <summary>
            /// Отправка транзакции
            /// </summary>
            public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
            {
              // Null is returned in place of a transaction or order id; callers must treat null as
              // "nothing sent".
              return null;
            }

            /// <summary>
            /// Заполняет значение кол-ва транзакций за сегодняшний день
            /// </summary>
            public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
            {
                // Reports success without recording any transaction count.
                return true;
            }

            /// <summary>
            /// Подписывает на получения данных по бумагам
            /// </summary>
            public override void SubScribeTickAndQuote(BaseRobotModel brm)
            {
                
            }


            /// <summary>
            /// Возвращает время сервера
            /// </summary>
            public override DateTime GetServerTime()
            {
                // Returns default(DateTime), which is 01.01.0001 00:00:00, not the server clock;
                // time differences computed from it will be huge.
                return new DateTime();

            }

            /// <summary>
            /// Сохраняет найстроки терминала в xml
            /// </summary>
            public override void SaveSettings()
            {
               
                
            }

            /// <summary>
            /// Загружает настройки терминала из XML
            /// </summary>
            public override void LoadSettings()
            {
                
            }

            /// <summary>
            /// Выполнение различных транзакций
            /// </summary>
            /// <param name="brm"></param>
            /// <param name="inn"></param>
            public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
            {

                
            }

            /// <summary>
            /// Возвращает настройки терминала
            /// </summary>
            public override List<ITerminalInfo> GetTerminalSetting()
            {
                // Null rather than an empty list, so callers iterating the settings must check for
                // null first.
                return null;
            }

            /// <summary>
            /// Удаляет настройку терминала
            /// </summary>
            public override void DelTerminalSetting(ITerminalInfo setiing)
            {

            }

            /// <summary>
            /// Добавляет настройку терминала
            /// </summary>
            public override void AddTerminalSetting(ITerminalInfo setiing)
            {
               
            }

            /// <summary>
            /// Выполняет действия для сохранения частично исполненных заявок
            /// </summary>
            public override void ExecutePartialOrders(BaseRobotModel brmodel)
            {
               
            }

            /// <summary>
            /// Запрашивает и устанавливает новые сделки
            /// </summary>
            public override void SetDealTradeList(BaseRobotModel brm)
            {
               
            }

            /// <summary>
            /// Запрашивает и устанавливает статус и баланс заявок
            /// </summary>
            public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
            {
               
            }

            /// <summary>
            /// Empty; positions are never derived from the trade list.
            /// </summary>
            public override void GetPositionFromTradeList(BaseRobotModel brm)
            {
              
            }
            #endregion

            #region Impl IDataSourceTicksAndOrders



            /// <summary>
            /// Возвращает таблицы Current Params - инструменты
            /// </summary>
            public override List<ISecurity> GetTableCurrentParam()
            {
                // Every table getter below returns null rather than an empty list, so callers must
                // null-check before enumerating or counting.
                return null;
            }
            /// <summary>
            ///     Возвращает таблицу тиков  и обезличенных сделок.
            /// </summary>
            public override List<ITick> GetTableAllTradesOrTick()
            {
                   return null;
            }
            /// <summary>
            /// Таблица заявок
            /// </summary>
            public override List<IOrders> GetTableOrders()
            {
                   return null;
            }

            /// <summary>
            ///     Возвращает таблицу cтоп заявок.
            /// </summary>
            public override List<IStop> GetTableStopOrders()
            {
               return null;
            }

            /// <summary>
            /// Таблица сделок
            /// </summary>
            public override List<IDeals> GetTableDeals()
            {
              return null;

            }
            /// <summary>
            ///     Возвращает таблицу опционов.
            /// </summary>
            public override List<ISecurity> GetTableOptions()
            {
              return null;
            }
            /// <summary>
            /// Таблица с названиями валют торгующихся на фондовой бирже.
            /// </summary>
            public override List<IMoneyShares> GetTableLimitMoneyShares()
            {
              return null;
            }
            /// <summary>
            /// Таблица с позицией на фондовой бирже
            /// </summary>
            public override List<IPositionShares> GetTablePositionShares()
            {
               return null;
            }
            /// <summary>
            ///  Возвращает таблицу с названиями расчетных валют торгующихся на срочной бирже.
            /// </summary>
            public override List<IMoneyFutures> GetTableLimitMoneyFurures()
            {
              return null;
            }
            /// <summary>
            /// Таблица с позицией на срочной бирже
            /// </summary>
            public override List<IPositionFutures> GetTablePositionFutures()
            {
                return null;
            }

            /// <summary>
            ///  Вернет заявки
            /// </summary>
            public override List<IOrders> GetOrders()
            {
                 // Null here as well; an empty order list would be the safer shape for callers,
                 // but this method gives none.
                 return null;
            }


            /// <summary>
            /// Вернет заявки
            /// </summary>
            public override List<IOrders> GetOrders(string clientCode, string instrument)
            {
              
               // Ignores clientCode and instrument and returns null for every filter.
               return null;
            }

            /// <summary>
            /// Возвращает стоп-заявки
            /// </summary>
            public override IList<IStop> GetStops()
            {
               // Declared as IList but still null, not an empty collection.
               return null;
            }

            /// <summary>
            /// Возвращает стоп-заявки
            /// </summary>
            public override IList<IStop> GetStops(string clientCode, string account)
            {
                // Ignores both filters and returns null.
                return null;
            }

            /// <summary>
            /// Вернет список инструментов
            /// </summary>
            public List<ISecurity> GetAllSecurity()
            {

                // Not an override, so it is reachable only through a LiquiClass reference; returns
                // null.
                return null;
            }

            /// <summary>
            /// Возвращает инструмент по его коду и классу
            /// </summary>
            public override ISecurity GetSecurity(string instrument, string classCode)
            {
             // Null for any code and class, so a lookup by instrument always fails.
             return null;
            }
            #endregion

            #region Impl IProxyTest

            /// <summary>
            /// The three proxy test methods return null instead of response text, so a proxy check
            /// that expects a body gets none.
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
            /// Getter always returns null and the setter discards the value, so proxy settings
            /// assigned here are never kept.
            /// </summary>
            public CryptoProxyExhange ProxyInfoExchange
            {
                get { return null; }
                set { }
            }

            #endregion

            #region Private methods

            /// <summary>
            /// Получает символы с биржи
            /// </summary>
            public override void GetSymbolsSupplyData()
            {
               
            }
            #endregion

            #region TimeFrame

            /// <summary>
            /// Поставляет в Ets доступные таймфреймы для биржи
            /// </summary>
            public override List<string> GetTimeFramesSupplyData()
             {
                // No timeframes are offered; callers get null rather than an empty list.
                return null;
            }

            #endregion

            #region Data

            /// <summary>
            /// Получает данные по историческим бары фиксированного таймфрэйма
            /// </summary>
            public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
            {
                // Null for every symbol, range and deep value, so history loading must handle a
                // missing Candles result.
                return null;
            }

            #endregion
    }
    }
