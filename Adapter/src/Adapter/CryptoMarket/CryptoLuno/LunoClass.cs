using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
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
            NameExchange = "Luno";
            _data = new DataLuno(this);
        }

        /// <summary>
        /// Адрес REST биржи из настроек подключения
        /// </summary>
        public string UrlApi => ExchangeUrl("https://api.luno.com");

        private readonly List<ISecurity> _securities = new List<ISecurity>();
        private readonly List<IPositionShares> _positions = new List<IPositionShares>();
        private readonly List<IOrders> _orders = new List<IOrders>();
        private readonly List<IDeals> _deals = new List<IDeals>();

        public override void ExecuteUserConnector(string path)
        {
           
        }

        private void SetTicker()
        {
            var tickers = _data.GetTickers() ?? throw new Exception(_data.Error);
            foreach (var security in tickers)
                AddSecurity(_securities, security);
        }

        /// <summary>
        /// Подключение к источнику данных
        /// </summary>
        /// <returns>Успешно или нет осуществлено подключение</returns>
        public override bool Connect()
        {
            try
            {
                SetTicker();
                IsConnect = GetTableCurrentParam().Count > 0;
            }
            catch (Exception ex)
            {
                ConnectError(ex);
                return false;
            }
            // опрос биржи в фоне
            if (woker == null)
            {
                woker = new BackgroundWorker { WorkerSupportsCancellation = true };
                woker.DoWork += Work;
            }
            if (IsConnect && !woker.IsBusy)
                woker.RunWorkerAsync();
            return IsConnect;
        }
  
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
        }

        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {
        }

        private void Work(object sender, DoWorkEventArgs e)
        {
            PollExchange(woker, () => { SetTicker(); WorkPrivate(); _lastDateUpdate = DateTime.Now; }, ConnectError);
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
            foreach (var pair in KeyPairs)
                PollAccount(pair, NameExchange, _positions, _orders, _deals,
                    () => _data.GetAccountInfo(pair.Account, pair.ClientCode),
                    symbols => _data.GetActiveOrders(pair.Account, pair.ClientCode),
                    symbols =>
                    {
                        var deals = symbols.Select(symbol => _data.GetUserDeals(pair.Account, pair.ClientCode, symbol)).ToList();
                        return deals.Any(d => d == null) ? null : deals.SelectMany(d => d).ToList();
                    });
        }

        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            if (_data.Withdraw(withdrawModel))
                return true;
            TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " Withdraw: " + _data.Error });
            return false;
        }

        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            _data.GetWallet(withdrawModel);
        }

        private string ChangeChar(string symbol)
        {
            // Yields null for every symbol, including a valid one, so the result must not be used
            // as a key without a null check.
            return null;
        }

        private void ConnectError(Exception ex)
        {
            IsConnect = false;
            Error = ex.Message;
            TerminalMessage(this, new MessageEventArgs { Message = NameExchange + " " + ex.Message });
        }

        /// <summary>
        /// Отключение от сервера
        /// </summary>
        public override void Disconnect()
        {
            woker?.CancelAsync();
            IsConnect = false;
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
            // Строка заменяет строку того же инструмента
            return SetRow(securityTable, secItem, s => s.Seccode == secItem.Seccode);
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
            return SetRow(positionSharesTable, posItem, p => p.Account == posItem.Account && p.Symbol == posItem.Symbol);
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
            return SetRow(orderTable, orderItem, o => o.Number == orderItem.Number);
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            return SetRow(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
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
            return PlaceOrder(paramOfTransaction, _orders, NameExchange, () => _data.PostNewOrder(paramOfTransaction),
                () => _data.CancelOrder(paramOfTransaction), () => _data.Error);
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
            // Биржа работает по времени компьютера
            return DateTime.Now;
        }

        #region Implementation of ISetting

        /// <summary>
        /// Сохраняет настройки приложения.
        /// </summary>
        public override void SaveSettings()
        {
            SaveExchangeSettings();
        }

        /// <summary>
        /// Загружает настройки приложения.
        /// </summary>
        public override void LoadSettings()
        {
            LoadExchangeSettings();
        }

        #endregion

        /// <summary>
        /// Запрашивает новую транзакцию у переопределенного метода и отправляет ее
        /// </summary>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            SendRobotOrder(brm, inn);
        }

        /// <summary>
        /// Выводит информацию о настроках подключения.
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Подключения биржи
            return ListTerminalInfo.ToList();
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            ListTerminalInfo.Remove(setiing);
        }

        /// <summary>
        /// Добавляет новую информацию о настройках подключения и сохраняет ее
        /// </summary>
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            AddExchangeSetting(setiing);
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
            SetRobotDeals(brm, GetTableDeals());
        }

        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            SetRobotOrders(brm, GetTableOrders());
        }

        /// <summary>
        /// Рассчитать позиции из входного стека
        /// </summary>
        // ReSharper disable once RedundantOverridenMember
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            SetRobotPosition(brm);
        }

        public override List<ISecurity> GetTableCurrentParam()
        {
            // Таблицы, которых у биржи нет, отдают null
            return Rows(_securities);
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
            return Rows(_orders);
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
            return Rows(_deals);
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
            return Rows(_positions);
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
            return GetTableOrders();
        }
        /// <summary>
        /// Запрос обьекта для, получения его свойств, его ордеров и деревьев решений,
        /// необходим для фун-ии обновления данных из коннектора 
        /// </summary>
        /// <param name="clientCode">код клиента</param>
        /// <param name="instrument">код инструмента</param>
        public override List<IOrders> GetOrders(string clientCode, string instrument) 
        {
            return GetTableOrders().Where(o => o.ClientCode == clientCode && o.Symbol == instrument).ToList();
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
            return GetTableCurrentParam().FirstOrDefault(s => s.Seccode == instrument);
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
