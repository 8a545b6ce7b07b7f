using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using System.Web;
using System.Windows.Threading;
using System.Timers;
using System.Net.Http;
using System.Security.Cryptography;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor;
using Adapter.Model.CryptoProxy;
using Adapter.Model;
using Newtonsoft.Json;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;

namespace Adapter.CryptoMarket.CryptoLuno
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Данные gluno
    /// </summary>
    public class LunoClass : AbstractTerminal, Adapter.Config.IProxyTest
    {
        private DataLuno _data;
        public string NameExchange;
        private BackgroundWorker woker;
        private BackgroundWorker wokerPrivate;
        private DispatcherTimer _dsTimer;
        private DispatcherTimer _dsTimerPrivate;
        private bool _isConnectorPrivate;
        private DateTime _lastDateUpdate;
        private int _lastCount;
        private int _historyDeep;
        private int _tickDeep;
        private int _glassDeep;
        private bool _useProxy;
        private bool _firstInit;
        private DateTime _lastTestReqest;
        private bool update;
        private bool IsUpdateReferalBalance;
        private bool _existActiveOrders;
        private bool _newActiveOrder;
        private DateTime _lastTestReqestOrder;
        public bool SendMes;
        public string Error;
        /// <summary>
        /// Хранит последнее время обновления информации по бумагам (чтобы обновить не все а только по ходу дела)
        /// </summary>
        private DateTime _lastTimeUpdateSecurity;
        /// <summary>
        /// Разница между локальным временем и временем биржи
        /// </summary>
        public double _difTime ;        

        private CryptoProxyExhange arz;

        // ReSharper disable once InconsistentNaming
        /// <summary>
        /// Класс для доступа к данным gluno
        /// </summary>
        public LunoClass()
        {

        }

        public override void ExecuteUserConnector(string path)
        {
           
        }

        private void SetTicker()
        {
            
        }

        /// <summary>
        /// Подключение к источнику данных
        /// </summary>
        /// <returns>Успешно или нет осуществлено подключение</returns>
        public override bool Connect()
        {
            // Returns true without opening any channel, so callers treat the connector as
            // connected even though no data or timers are started.
            return true;
        }
  
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
        }

        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
        }

        private void Work(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Закрытие всплывающего окна и перезагрузка данных
        /// </summary>
        private void WorkPrivate(object sender, DoWorkEventArgs e)
        {
            
        }

        /// <summary>
        /// Опредление изменения кол-ва денег в позиции (для трастового коннектора)
        /// </summary>
        private void CheckReferalBalance()
        {
            
        }

        private void AddOrderBalance(IOrders order)
        {
            
        }

        /// <summary>
        /// Нужно ли обновить все заявки
        /// </summary>
        private bool CheckUpdate()
        {
            // Always true, so any caller that asks whether all orders need refreshing is always
            // told yes.
            return true;
        }

        private void WorkPrivate()
        {

        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            // Reports success for every withdrawModel, including null, while nothing is sent, so a
            // true result does not mean funds moved.
            return true;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {

        }

        private string ChangeChar(string symbol)
        {
            // Yields null for every symbol, including a valid one, so the result must not be used
            // as a key without a null check.
            return null;
        }

        private void ConnectError(Exception ex)
        {
        }

        /// <summary>
        /// Отключение от сервера
        /// </summary>
        public override void Disconnect()
        {
            
        }

        /// <summary>
        /// Отправляет информацию брокеру о доступных подключениях
        /// </summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Reports available connections as true for any brm without sending anything.
            return true;
        }
   
        /// <summary>
        /// Добавляет инструмент в таблицу обезличенных инструментов
        /// </summary>
        /// <param name="securityTable">Таблица обезличенных инструментов</param>
        /// <param name="secItem">Инструмент</param>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Returns true although secItem is never placed in securityTable; the list passed in
            // comes back unchanged.
            return true;
        }

        /// <summary>
        /// Добавляет обезличенный инструмент во все таблицы или позволяет убедится, что он там есть
        /// </summary>
        /// <returns>есть ли данный обезличенный инструмент</returns>
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            // Reports that the instrument is present for any secItem, including null, without
            // touching any table.
            return true;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            // Returns true and leaves positionSharesTable unchanged.
            return true;
        }

        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            // Returns true and leaves positionFutureTable unchanged.
            return true;
        }

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {
            // Returns true and leaves moneyShareTable unchanged.
            return true;
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            // Returns true and leaves moneyFutureTable unchanged.
            return true;
        }

        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            // Returns true and leaves orderTable unchanged.
            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            // Returns true and leaves dealTable unchanged.
            return true;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            // Returns true and leaves stopTable unchanged.
            return true;
        }

        /// <summary>
        /// Отправляет в Brocker запрос на совершение действия по ордеру
        /// </summary>
        /// <param name="paramOfTransaction">Действие</param>
        /// <param name="trade">Ордер</param>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // Null rather than an order identifier or message, so callers that read the result
            // must handle null.
            return null;
        }

        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            // Returns true whatever the trade and parameters are, so no rate limit is ever
            // reported as exceeded.
            return true;
        }
        /// <summary>
        /// Подписывает лист бумаг на получение обезличенных сделок
        /// </summary>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            
        }

        public override DateTime GetServerTime()
        {
            // default(DateTime) is DateTime.MinValue, so any time difference computed against this
            // value is meaningless; callers should treat MinValue as "no server time".
            return  default(DateTime);
        }

        #region Implementation of ISetting

        /// <summary>
        /// Сохраняет настройки приложения.
        /// </summary>
        public override void SaveSettings()
        {
            
        }

        /// <summary>
        /// Загружает настройки приложения.
        /// </summary>
        public override void LoadSettings()
        {
            
        }

        #endregion

        /// <summary>
        /// Запрашивает новую транзакцию у переопределенного метода и отправляет ее
        /// </summary>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            
        }

        /// <summary>
        /// Выводит информацию о настроках подключения.
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Null, not an empty list, so code that iterates the settings must check for null
            // first.
            return null;
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
        }

        /// <summary>
        /// Добавляет новую информацию о настройках подключения и сохраняет ее
        /// </summary>
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
        }

        #region IUserConnector
        /// <summary>
        /// Выполняет частичные ордера. Если брокер поддерживает процессонное исполнение ордера
        /// то здесь из TradesOpen берет поля с результатами вызовов к процессингу (ReqTransaction) 
        /// и происходит исполнение ордеров. Если же брокер не поддерживает процессонное выполнение 
        /// ордера то тогда надо переопределить метод SendTransaction, в котором выставлять ордера, 
        /// из-за того что в этом случае SendTransaction это единственный метод для выставления ордеров.
        /// </summary>
        /// <param name="brmodel">BaseRobotModel </param>
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
        }

        /// <summary>
        /// Запрашивает список сделок.
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            
        }

        /// <summary>
        /// Рассчитать позиции из входного стека
        /// </summary>
        // ReSharper disable once RedundantOverridenMember
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
        }

        public override List<ISecurity> GetTableCurrentParam()
        {
            // Null instead of an empty list; enumerating it directly throws.
            return null;
        }

        /// <summary>
        /// Таблица обезличенных сделок
        /// </summary>
        public override List<ITick> GetTableAllTradesOrTick()
        {
            // Null instead of an empty tick list.
            return null;
        }
        /// <summary>
        /// Таблица ордеров
        /// </summary>
        public override List<IOrders> GetTableOrders()
        {
            // Null instead of an empty order list.
            return null;
        }
        /// <summary>
        /// Таблица стопов
        /// </summary>
        public override List<IStop> GetTableStopOrders()
        {
            // Null instead of an empty stop list.
            return null;
        }
        /// <summary>
        /// Таблица сделок
        /// </summary>
        public override List<IDeals> GetTableDeals()
        {
            // Null instead of an empty deal list.
            return null;
        }
        /// <summary>
        /// Таблица опционов (в случае крипто валюта букв)
        /// </summary>
        public override List<ISecurity> GetTableOptions()
        {
            // Null instead of an empty option list.
            return null;
        }
        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            // Null instead of an empty money list.
            return null;
        }
        public override List<IPositionShares> GetTablePositionShares()
        {
            // Null instead of an empty position list.
            return null;
        }
        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            // Null instead of an empty money list.
            return null;
        }
        public override List<IPositionFutures> GetTablePositionFutures()
        {
            // Null instead of an empty position list.
            return null;
        }
        /// <summary>
        /// Запрос обьекта для, получения его свойств, его ордеров и деревьев решений,
        /// необходим для фун-ии обновления данных из коннектора 
        /// </summary>
        public override List<IOrders> GetOrders() 
        {
            // Null for every call, so callers get no orders and no empty list.
            return null;
        }
        /// <summary>
        /// Запрос обьекта для, получения его свойств, его ордеров и деревьев решений,
        /// необходим для фун-ии обновления данных из коннектора 
        /// </summary>
        /// <param name="clientCode">код клиента</param>
        /// <param name="instrument">код инструмента</param>
        public override List<IOrders> GetOrders(string clientCode, string instrument) 
        {
            // Null for any clientCode and instrument, including ones that exist.
            return null;
        }
        /// <summary>
        /// Запрос обьекта для, получения его свойств, его стоп-ордеров и деревьев решений,
        /// необходим для фун-ии обновления данных из коннектора 
        /// </summary>
        public override IList<IStop> GetStops() 
        {
            // Null for every call.
            return null;
        }
        /// <summary>
        /// Запрос обьекта для, получения его свойств, его стоп-ордеров и деревьев решений,
        /// необходим для фун-ии обновления данных из коннектора 
        /// </summary>
        /// <param name="clientCode">код клиента</param>
        /// <param name="account">счет клиента</param>
        public override IList<IStop> GetStops(string clientCode, string account) 
        {
            // Null for any clientCode and account.
            return null;
        }

        public List<ISecurity> GetAllSecurity()
        {
            // Null, not an empty list.
            return null;
        }

        /// <summary>
        /// Запрос инструмента по его коду и коду класса
        /// </summary>
        /// <param name="instrument">код инструмента</param>
        /// <param name="classCode">код класса</param>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // Null for any instrument and classCode, so a lookup miss and a lookup hit look the
            // same.
            return null;
        }
        #endregion

        public string GetOrderBookTestProxy()
        {
            // Null instead of a response body, so a proxy test that expects text must treat null
            // as no answer.
            return null;
        }

        public string GetSecurityTestProxy()
        {
            // Null, as for the order book test.
            return null;
        }

        public string GetTickTestProxy()
        {
            // Null, as for the order book test.
            return null;
        }

      
        public CryptoProxyExhange ProxyInfoExchange
        {
            get
            {
                // The getter always yields null regardless of any earlier assignment, because the
                // setter below keeps nothing; callers must check for null before using the proxy
                // settings.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Загрузить инструменты в таблицу
        /// </summary>
        public override void GetSymbolsSupplyData()
        {
            // Returns at once; no instruments are loaded into any table.
            return ;
        }
        /// <summary>
        /// Какие таймфреймы доступны.
        /// </summary>
        public override List<string> GetTimeFramesSupplyData()
        {
            // Null, so no timeframes are offered and callers must check for null before listing
            // them.
            return null;
        }
        /// <summary>
        /// Загрузить историю инструмента 
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            // Null for every symbol, timeframe, range and deep value, including dateStart later
            // than dateEnd.
            return null;
        }

     
    }
}
