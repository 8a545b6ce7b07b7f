using System;
using System.Collections.Generic;
using System.Linq;
using Adapter.Config;
using Adapter.Logic;
using Adapter.Model;
using BelbeNor;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;

namespace Adapter
{
    /// <summary>
    /// Базовый класс коннекторов. AllTerminals создает коннектор по настройкам терминала, подает ему
    /// настройки (ListTerminalInfo) и обращается к нему через эти члены.
    /// Коннектор добавляет свои общие члены в свою часть partial-класса.
    /// </summary>
    public abstract partial class AbstractTerminal : ITerminal
    {
        /// <summary>
        /// Имя тестового сервера (тестовый коннектор)
        /// </summary>
        public const string NameServerTest = "ServerTest";

        /// <summary>
        /// Имена серверов, которые обслуживает коннектор
        /// </summary>
        public List<string> NameTerminalServer { get; set; } = new List<string>();

        /// <summary>
        /// Настройки терминалов (счета), поданные коннектору
        /// </summary>
        public List<ITerminalInfo> ListTerminalInfo { get; } = new List<ITerminalInfo>();

        /// <summary>
        /// Клиент данных криптобиржи коннектора
        /// </summary>
        public CryptoMarket.RequestCryptoAsync BaseDataClass { get; protected set; }

        /// <summary>
        /// Имя адаптера в настройках пользователя (тип терминала его настроек, у криптобиржи - биржа)
        /// </summary>
        public string NameUserAdapter => ListTerminalInfo.Count > 0 ? ListTerminalInfo[0].TypeTerminal : null;

        /// <summary>
        /// Тип настроек пользователя (1 - quik, 2 - cgate, 3 - IqFeed)
        /// </summary>
        public int IdSettingUser { get; set; }

        private bool _isConnect;

        /// <summary>
        /// Есть ли подключение; его изменение сообщает OnConnectionChanged
        /// </summary>
        public bool IsConnect
        {
            get { return _isConnect; }
            set
            {
                if (_isConnect == value) return;
                _isConnect = value;
                OnConnectionChanged?.Invoke(this);
            }
        }

        /// <summary>
        /// Коннектор подключился или отключился
        /// </summary>
        public event Action<AbstractTerminal> OnConnectionChanged;

        /// <summary>
        /// Настройки сервера терминала
        /// </summary>
        public StrConfiguration StrConfiguration { get; set; } = new StrConfiguration();

        /// <summary>
        /// Общие функции по роботам
        /// </summary>
        public CommonFunction CommonLogic { get; } = new CommonFunction();

        /// <summary>
        /// Сообщение коннектора (ответ на транзакцию, подключение, ошибка)
        /// </summary>
        public event EventHandler<MessageEventArgs> OnTerminalMessage;

        /// <summary>
        /// Изменились таблицы коннектора (заявки, сделки, стоп-заявки)
        /// </summary>
        public event Action<AbstractTerminal> OnChangeTables;

        protected void TerminalMessage(object sender, MessageEventArgs e)
        {
            OnTerminalMessage?.Invoke(sender, e);
        }

        protected void ChangeTables()
        {
            OnChangeTables?.Invoke(this);
        }

        #region Подключение
        public abstract bool Connect();
        public abstract void Disconnect();
        public abstract bool GetConnecTerminalToServer(BaseRobotModel brm);
        public abstract DateTime GetServerTime();
        #endregion

        #region Транзакции робота
        public abstract void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn);
        public abstract string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade);
        public abstract bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction);
        public abstract void GetStatusAndBalanceOrder(BaseRobotModel brm);
        public abstract void SetDealTradeList(BaseRobotModel brm);
        public abstract void GetPositionFromTradeList(BaseRobotModel brm);
        public abstract void ExecutePartialOrders(BaseRobotModel brmodel);
        public abstract void SubScribeTickAndQuote(BaseRobotModel brm);

        /// <summary>
        /// Цены и время входа и выхода сделки робота - средние по ее сделкам открытия и закрытия
        /// </summary>
        protected static void SetTradePrices(TradesOpen trade)
        {
            var open = trade.Deals.Where(d => d.Direction == ConfigTermins.OpenPos).ToList();
            if (open.Count > 0)
            {
                trade.OpenPrice = open.Sum(d => d.PriceDeal * d.QuantityDeal) / open.Sum(d => d.QuantityDeal);
                trade.OpenDateTime = open.Last().DateDeal;
            }
            var close = trade.Deals.Where(d => d.Direction == ConfigTermins.ClosePos).ToList();
            if (close.Count > 0)
            {
                trade.ClosePrice = close.Sum(d => d.PriceDeal * d.QuantityDeal) / close.Sum(d => d.QuantityDeal);
                trade.CloseDateTime = close.Last().DateDeal;
            }
        }

        /// <summary>
        /// Номера транзакций, которые брокер не принял
        /// </summary>
        private readonly HashSet<string> _refused = new HashSet<string>();

        protected void Refuse(string number)
        {
            lock (_refused) _refused.Add(number);
        }

        /// <summary>
        /// Заявки робота по таблице заявок коннектора (строка - по номеру заявки или номеру транзакции):
        /// номер, состояние и остаток - в заявки и сделки робота; заявка без строки, которую брокер не
        /// принял, снята
        /// </summary>
        protected void SetRobotOrdersByNumberOrTransaction(BaseRobotModel brm, List<IOrders> orders)
        {
            foreach (var trade in brm.TradeList)
            {
                foreach (var model in new[] { trade.OpenTradeModel, trade.CloseTradeModel })
                {
                    var order = model?.Number == null ? null : orders.FirstOrDefault(o => o.Number == model.Number || o.Id == model.Number);
                    if (order == null)
                    {
                        SetRefused(model);
                        continue;
                    }
                    model.Number = order.Number;
                    model.Status = order.Status;
                    model.Balance = order.Balance;
                }
                if (trade.OpenTradeModel?.Number != null)
                {
                    trade.OpenNubmer = trade.OpenTradeModel.Number;
                    trade.StatusOpen = trade.OpenTradeModel.Status;
                    trade.OpenBalance = trade.OpenTradeModel.Balance;
                }
                if (trade.CloseTradeModel?.Number != null)
                {
                    trade.CloseNubmer = trade.CloseTradeModel.Number;
                    trade.StatusClose = trade.CloseTradeModel.Status;
                    trade.CloseBalance = trade.CloseTradeModel.Balance;
                }
            }
        }

        /// <summary>
        /// Заявка робота, которой нет в таблице заявок: если брокер ее не принял, она снята и робот ее не ждет
        /// </summary>
        protected void SetRefused(OrderTradeModel model)
        {
            lock (_refused)
                if (model?.Number != null && _refused.Contains(model.Number)) model.Status = ConfigTermins.Cancel;
        }

        /// <summary>
        /// Заявка робота, которая не ушла брокеру (нет номера транзакции), снята: робот ее не ждет
        /// </summary>
        protected static void CancelUnsent(TradesOpen trade, OrderTradeModel order)
        {
            order.Status = ConfigTermins.Cancel;
            if (order == trade.OpenTradeModel) trade.StatusOpen = order.Status;
            else trade.StatusClose = order.Status;
        }

        /// <summary>
        /// Позиция робота (со знаком: покупка плюс, продажа минус) и позиции его скрипта по сделкам
        /// его заявок (GetPositionFromTradeList каждого коннектора)
        /// </summary>
        protected static void SetRobotPosition(BaseRobotModel brm)
        {
            // сделка без позиции (вход прочитанного при запуске робота), сделки которой пришли, получает ее, как при загрузке
            if (brm.TradeList.Any(t => t.PositionTrade == null && t.Deals.Count > 0))
                brm.SetPositionsFromTradeList();
            double pos = 0;
            foreach (var trade in brm.TradeList)
            {
                var sign = trade.Operation == ConfigTermins.Buy ? 1 : -1;
                var opened = trade.Deals.Where(d => d.Direction == ConfigTermins.OpenPos).Sum(d => d.QuantityDeal);
                var closed = trade.Deals.Where(d => d.Direction == ConfigTermins.ClosePos).Sum(d => d.QuantityDeal);
                pos += sign * (opened - closed);

                // позиция скрипта
                if (!(trade.PositionTrade is Position position)) continue;
                position.QuantityOpen = opened;
                position.QuantityClose = closed;
                // позиция - количество, сторону дают IsLong/IsShort (короткая позиция не отрицательна)
                position.Pos = opened - closed;
                var statistic = position.Statistic as DralaTec.Model.Statistics.StatisticDeals;
                if (opened > 0) position.EntryPrice = trade.OpenPrice;
                if (opened > 0 && statistic != null) statistic.PriceEnter = statistic.RealPriceEnter = trade.OpenPrice;
                // исполненная заявка, сделки которой еще не пришли, - вход еще исполняется
                if (trade.StatusOpen != null)
                    position.EntryIsActive = trade.StatusOpen == ConfigTermins.Active || trade.StatusOpen == ConfigTermins.Performed && opened <= 0;
                if (closed > 0)
                {
                    position.ExitPrice = trade.ClosePrice;
                    position.ExitTime = trade.CloseDateTime;
                    if (statistic != null) statistic.PriceExit = statistic.RealPriceExit = trade.ClosePrice;
                }
                if (trade.StatusClose != null) position.ExitIsActive = trade.StatusClose == ConfigTermins.Active;
            }
            brm.CurPosition = pos;
        }
        #endregion

        #region Добавление строк в таблицы
        public abstract bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem);
        public abstract bool CheckAddSecurityToAll(ISecurity secItem);
        public abstract bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem);
        public abstract bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem);
        public abstract bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem);
        public abstract bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem);
        public abstract bool AddOrder(List<IOrders> orderTable, IOrders orderItem);
        public abstract bool AddDeal(List<IDeals> dealTable, IDeals dealItem);
        public abstract bool AddStop(List<IStop> stopTable, IStop stopItem);
        #endregion

        #region Таблицы
        public abstract ISecurity GetSecurity(string instrument, string classCode);
        public abstract List<IOrders> GetOrders();
        public abstract List<IOrders> GetOrders(string clientCode, string instrument);
        public abstract IList<IStop> GetStops();
        public abstract IList<IStop> GetStops(string clientCode, string account);
        public abstract List<ISecurity> GetTableCurrentParam();
        public abstract List<ITick> GetTableAllTradesOrTick();
        public abstract List<IOrders> GetTableOrders();
        public abstract List<IStop> GetTableStopOrders();
        public abstract List<IDeals> GetTableDeals();
        public abstract List<ISecurity> GetTableOptions();
        public abstract List<IMoneyShares> GetTableLimitMoneyShares();
        public abstract List<IPositionShares> GetTablePositionShares();
        public abstract List<IMoneyFutures> GetTableLimitMoneyFurures();
        public abstract List<IPositionFutures> GetTablePositionFutures();
        #endregion

        #region Поставщик данных
        public abstract void GetSymbolsSupplyData();
        public abstract List<string> GetTimeFramesSupplyData();
        public abstract Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart,
            DateTime dateEnd, int deep, ForeignInstrumentModel instr = null);
        public abstract void ExecuteUserConnector(string path);
        #endregion

        #region Настройки
        public abstract void SaveSettings();
        public abstract void LoadSettings();
        public abstract List<ITerminalInfo> GetTerminalSetting();
        public abstract void DelTerminalSetting(ITerminalInfo setiing);
        public abstract void AddTerminalSetting(ITerminalInfo setiing);
        #endregion
    }

    /// <summary>
    /// Текст сообщения коннектора
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
