using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.Tables;
using Adapter.Quik.LuaApi;
using Adapter.Quik.Model.Tables;
using Adapter.Quik.Providers;
using Adapter.Quik.Providers.QuikIo;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;

namespace Adapter.Quik
{
    /// <summary>
    /// Подключение к терминалам QUIK: заявки уходят через библиотеку trans2quik (своя копия на
    /// каждое подключение из настроек), таблицы (инструменты, заявки, сделки, позиции, лимиты)
    /// приходят по DDE
    /// </summary>
    public class QuikClass : AbstractTerminal
    {
        /// <summary>
        /// Тип терминала в настройках подключения (QuikItem.TypeTerminal)
        /// </summary>
        public const string NameQuik = "Quik";

        internal Data Data;
        internal DdeProvider DdeProvider;
        internal QuikTerminals QuikTerminals;

        private int _transId;

        /// <summary>
        /// Подключение QUIK подключилось или отключилось (у каждого подключения свой терминал)
        /// </summary>
        public event Action<QuikItem> OnItemConnectionChanged;

        /// <summary>
        /// Фирма по коду клиента (из таблиц QUIK)
        /// </summary>
        public Dictionary<string, string> FirmDictionary { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Вид счета по коду клиента (из таблиц QUIK)
        /// </summary>
        public Dictionary<string, string> KindAccounts { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Подключение QUIK, которому передаются портфели
        /// </summary>
        public Func<string, QuikClass> TraderAdapter { get; }

        public QuikClass()
        {
            IdSettingUser = 1;
            NameTerminalServer.Add(NameQuik);
            // Every portfolio name maps to this same connection.
            TraderAdapter = name => this;
            Data = new Data(this) { CurrentList = new List<ISecurity>() };
            DdeProvider = new DdeProvider();
            QuikTerminals = new QuikTerminals(Data);
            QuikTerminals.OnTerminalsConnectionChanged += OnConnectionChanged;
            QuikTerminals.OnTerminalsTransaction += OnTransaction;
            Model.Tables.Quik.DdeChannelPositionShares.OnPosSet += PosSet;
            Model.Tables.Quik.DdeChannelStopOrderList.OnStopOrderSet += StopOrderSet;
            // The flag passed in is ignored; every disconnection of either channel gives the same
            // message.
            Model.Tables.Quik.DdeChannelPositionShares.OnDisconnected += isConnected => NotifyDdeDisconnection();
            Model.Tables.Quik.DdeChannelStopOrderList.OnDisconnected += isConnected => NotifyDdeDisconnection();
        }

        #region Сообщения

        internal void NotifyMessage(string message)
        {
            TerminalMessage(this, new MessageEventArgs { Message = message });
        }

        public void NotifyDdeDisconnection()
        {
            NotifyMessage("Quik: канал DDE отключен");
        }

        private void OnConnectionChanged(string msgError, string name, bool isConnect, object sender)
        {
            // Takes the first setting with this name. An unknown name still gets the message
            // below.
            var item = ListTerminalInfo.OfType<QuikItem>().FirstOrDefault(i => i.Name == name);
            NotifyMessage("Quik " + name + (isConnect ? ": подключен" : ": нет подключения. " + msgError));
            // Repeated reports of the same state stop here, so OnItemConnectionChanged fires only
            // on a change.
            if (item == null || item.IsConnect == isConnect)
                return;
            item.IsConn = item.IsConnect = isConnect;
            // The terminal counts as connected while any one connection is.
            IsConnect = ListTerminalInfo.OfType<QuikItem>().Any(i => i.IsConnect);
            OnItemConnectionChanged?.Invoke(item);
        }

        private void OnTransaction(object error, int tid, double orderId, string msgError)
        {
            // Номер заявки из ответа на транзакцию
            var order = Data.OrdersList.OfType<OrderModel>().FirstOrDefault(o => o.Id == tid.ToString());
            // Orders are matched by the transaction id kept in Id. A zero or negative order number
            // leaves the old number in place.
            if (order != null && orderId > 0)
                order.Number = orderId.ToString();
            // Only a non-zero int result refuses the order; a null or non-int error does not.
            if (error is int result && result != 0)
                Refuse(tid.ToString());
            NotifyMessage("Quik: транзакция " + tid + ": " + msgError);
            // Tables are refreshed after every reply, whether it failed or not.
            ChangeTables();
        }

        #endregion

        #region Подключение

        public override bool Connect()
        {
            // The list is rebuilt on each connect, so connection indexes follow the current
            // settings order.
            Data.T2QItems = ListTerminalInfo.OfType<QuikItem>().ToList();
            DdeProvider.Connect(this);
            return QuikTerminals.Connects();
        }

        /// <summary>
        /// Подключение, выбранное в таблице терминалов: подключается только его терминал (DDE у подключений общий)
        /// </summary>
        public bool Connect(QuikItem item)
        {
            Data.T2QItems = ListTerminalInfo.OfType<QuikItem>().ToList();
            DdeProvider.Connect(this);
            // IndexOf gives -1 when the item is not among the settings.
            return QuikTerminals.Connect(((List<QuikItem>)Data.T2QItems).IndexOf(item));
        }

        public void Disconnect(QuikItem item)
        {
            // The index is -1 when no list has been built yet or the item is absent.
            QuikTerminals.Disconnect((Data.T2QItems as List<QuikItem>)?.IndexOf(item) ?? -1);
            // DDE is shared by all connections, so it closes only once IsConnect reports that none
            // is connected.
            if (!IsConnect)
                DdeProvider.Disconnect();
        }

        public override void Disconnect()
        {
            QuikTerminals.Disconnect();
            DdeProvider.Disconnect();
            IsConnect = false;
        }

        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            var items = (List<QuikItem>)Data.T2QItems;
            // Picks the first connection whose account pairs hold both the robot's account and its
            // client code. Before the first Connect the list is null and the result is false.
            var index = items?.FindIndex(i => i.AccountsPairs != null &&
                i.AccountsPairs.Any(p => p.Account == brm.Account && p.ClientCode == brm.ClientCode)) ?? -1;
            return index >= 0 && QuikTerminals.IsConnectQuikToServer(index);
        }

        public override DateTime GetServerTime()
        {
            // Local machine time; the QUIK server time is not read.
            return DateTime.Now;
        }

        /// <summary>
        /// Запущен ли терминал QUIK (info.exe)
        /// </summary>
        public bool IsProcessQuik()
        {
            // The process name is given without extension. Any running info.exe counts, not only
            // one named in the settings.
            return Process.GetProcessesByName("info").Length > 0;
        }

        /// <summary>
        /// Есть ли терминал QUIK по пути (файл info.exe или папка с ним)
        /// </summary>
        public bool HasExistQuikInFile(string path)
        {
            // The path may name info.exe itself or the folder that holds it.
            return !string.IsNullOrEmpty(path) && (File.Exists(path) || File.Exists(System.IO.Path.Combine(path, "info.exe")));
        }

        /// <summary>
        /// Торговые счета, о которых сообщает терминал (таблица лимитов по счетам, TRDACCID), по
        /// одному на счет; фирма идет в текст для списков
        /// </summary>
        private List<AccountsPair> TerminalAccounts() => Data.LimitMoneyFuturesList
            .GroupBy(m => m.Account)
            .Select(g => new AccountsPair { Account = g.Key, FirmName = g.First().Company, AccountClientCode = g.Key + " " + g.First().Company })
            .ToList();

        /// <summary>
        /// Accounts are rebuilt from the limits table on every call. An index taken from GetCount
        /// stays valid for GetAccount only while that table is unchanged.
        /// </summary>
        public int GetCount() => TerminalAccounts().Count;

        public AccountsPair GetAccount(int i) => TerminalAccounts()[i];

        #endregion

        #region Транзакции

        /// <summary>
        /// Заявка робота: уходит в QUIK, заявка сделки робота получает номер транзакции
        /// </summary>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            // A null command counts as empty: it is neither Kill nor opening, so the trade's
            // closing order is used.
            var command = inn.NameSignalOrCommand ?? "";
            // Without a position no robot trade is found. The order is still sent, but no robot
            // order gets its number.
            var trade = inn.Pos == null ? null : brm.TradeList.FirstOrDefault(t => t.PositionTrade == inn.Pos);
            // снятие заявки или стоп-заявки не уходит в QUIK новой заявкой и не подменяет номер заявки робота
            if (command.StartsWith("Kill"))
                return;
            // Only the Buy and Short prefixes open; every other command closes.
            var isOpen = command.StartsWith("Buy") || command.StartsWith("Short");
            if (inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.Stop || inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.StopMarket)
            {
                // транзакция QUIK - только новая заявка: стоп-заявка робота не уходит заявкой без цены и не подменяет номер заявки выхода
                NotifyMessage("Quik: стоп-заявка не поддерживается " + inn.Symbol + " " + inn.ClientCode);
                var stop = trade == null ? null : isOpen ? trade.OpenStopOrderTradeModel : trade.CloseStopOrderTradeModel;
                if (stop != null) stop.Status = ConfigTermins.Cancel;
                // Only an opening stop copies its Cancel status into StatusOpen.
                if (stop != null && isOpen) trade.StatusOpen = stop.Status;
                return;
            }
            var order = trade == null ? null : isOpen ? trade.OpenTradeModel : trade.CloseTradeModel;
            // 'B' is used only for an exact Buy operation; anything else sells.
            var number = TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder,
                IsMarketOrder = inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.Market ? ConfigTermins.Market : ConfigTermins.Limit,
                Account = inn.Account ?? brm.Account,
                ClientCode = inn.ClientCode ?? brm.ClientCode,
                Symbol = inn.Symbol,
                ClassCode = inn.ClassCode,
                Operation = inn.Operation == ConfigTermins.Buy ? 'B' : 'S',
                Price = inn.OrderPrice,
                Quantity = inn.Lot,
                Comment = inn.Comment,
                Bot = brm
            }, trade);
            if (order == null) return;
            // The robot order keeps the transaction id as its number.
            order.Number = number;
            order.Status = ConfigTermins.Active;
        }

        /// <summary>
        /// Отправляет транзакцию в терминал подключения ее счета; возвращает номер транзакции
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            // Ids start at 1 for each QuikClass instance and grow by one per transaction.
            paramOfTransaction.TrandId = ++_transId;
            // A negative result means no connection serves this account; the id is still returned.
            if (QuikTerminals.SendOrder(paramOfTransaction) < 0)
            {
                NotifyMessage("Quik: нет подключения для счета " + paramOfTransaction.Account + " " + paramOfTransaction.ClientCode);
                Refuse(paramOfTransaction.TrandId.ToString());
            }
            return paramOfTransaction.TrandId.ToString();
        }

        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            // There is no rate limit: every transaction is allowed.
            return true;
        }

        /// <summary>
        /// Номер, статус и остаток заявок сделок робота из таблицы заявок (по номеру заявки или транзакции)
        /// </summary>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            SetRobotOrdersByNumberOrTransaction(brm, Data.OrdersList);
        }

        /// <summary>
        /// Сделки заявок робота в его сделках
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
            foreach (var trade in brm.TradeList)
            {
                SetDeals(trade, trade.OpenTradeModel, ConfigTermins.OpenPos);
                SetDeals(trade, trade.CloseTradeModel, ConfigTermins.ClosePos);
                SetTradePrices(trade);
            }
        }

        private void SetDeals(TradesOpen trade, OrderTradeModel model, string direction)
        {
            // An order without a number has no deals yet.
            if (model?.Number == null) return;
            // Deals already in the trade are skipped by trade number, so repeated calls add
            // nothing twice. The matching list is taken before any add.
            foreach (var deal in Data.DealList.Where(d => d.Order == model.Number && trade.Deals.All(t => t.NumberDeal != d.NumberTrade)).ToList())
            {
                var item = new DealsOpenClose
                {
                    Direction = direction, NumberDeal = deal.NumberTrade, DateDeal = deal.DateTrade, NumberOrderDeal = deal.Order,
                    SeccodeDeal = deal.Symbol, OperationDeal = deal.Operation, PriceDeal = deal.Price, QuantityDeal = deal.Quantity,
                    VolumeDeal = deal.Volume, CommentDeal = deal.Comment
                };
                trade.Deals.Add(item);
                trade.DealsForRowDetails.Add(item);
            }
        }

        /// <summary>
        /// Позиция робота по его сделкам
        /// </summary>
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            SetRobotPosition(brm);
        }

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
        }

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
        }

        #endregion

        #region Строки таблиц от DDE

        private void PosSet(PositionResult pos)
        {
            if (pos.ClientCode != null)
            {
                // The latest row for a client code wins.
                FirmDictionary[pos.ClientCode] = pos.FirmId;
                KindAccounts[pos.ClientCode] = pos.AccountType?.ToString();
            }
            // Balance is long minus short, with a missing side counting as 0: long 10 and short 3
            // give 7.
            AddPositionShare(Data.PositionSharesList, new PositionSharesModel
            {
                Firm = pos.FirmId,
                ClientCode = pos.ClientCode,
                Symbol = pos.SecCode,
                Balance = pos.PosLong.GetValueOrDefault() - pos.PosShort.GetValueOrDefault(),
                LastTimeUpdate = DateTime.Now
            });
        }

        private void StopOrderSet(StopOrderModels stop)
        {
            // A stop without a time gets the arrival time. Any inactive stop counts as Performed.
            AddStop(Data.StopOrderList, new StopOrderModel
            {
                Number = stop.OrderNum?.ToString(),
                Time = stop.DateTime_ ?? DateTime.Now,
                ClientCode = stop.ClientCode,
                ClassCode = stop.ClassCode,
                Symbol = stop.SecCode,
                StopPrice = stop.ConditionPrice.GetValueOrDefault(),
                Price = stop.OrderPrice.GetValueOrDefault(),
                Quantity = stop.OrderQty.GetValueOrDefault(),
                NumberOrder = stop.ExecutedOrderNum?.ToString(),
                Status = stop.Active ? ConfigTermins.Active : ConfigTermins.Performed,
                Comment = stop.OrderText
            });
        }

        /// <summary>
        /// Добавляет строку или заменяет строку с тем же ключом
        /// </summary>
        private bool Set<T>(List<T> table, T item, Func<T, bool> sameKey)
        {
            // The first row with the same key is replaced. Returns true only when a row is added;
            // ChangeTables fires either way.
            var index = table.FindIndex(row => sameKey(row));
            if (index < 0) table.Add(item);
            else table[index] = item;
            ChangeTables();
            return index < 0;
        }

        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            return Set(securityTable, secItem, s => s.Seccode == secItem.Seccode && s.ClassCode == secItem.ClassCode);
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            // Checks CurrentList, whatever table the security would go to.
            return GetSecurity(secItem.Seccode, secItem.ClassCode) == null;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            return Set(positionSharesTable, posItem, p => p.Symbol == posItem.Symbol && p.ClientCode == posItem.ClientCode);
        }

        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            return Set(positionFutureTable, posItem, p => p.Symbol == posItem.Symbol && p.ClientCode == posItem.ClientCode);
        }

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {
            return Set(moneyShareTable, moneyItem, m => m.Firm == moneyItem.Firm && m.ClientCode == moneyItem.ClientCode && m.Currency == moneyItem.Currency);
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return Set(moneyFutureTable, moneyItem, m => m.Account == moneyItem.Account && m.Currency == moneyItem.Currency);
        }

        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            // Keyed by order number alone, so a null number matches any order whose number is
            // null.
            return Set(orderTable, orderItem, o => o.Number == orderItem.Number);
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            return Set(dealTable, dealItem, d => d.NumberTrade == dealItem.NumberTrade);
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return Set(stopTable, stopItem, s => s.Number == stopItem.Number);
        }

        #endregion

        #region Таблицы

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // A null classCode matches any class; the first match wins.
            return Data.CurrentList.FirstOrDefault(s => s.Seccode == instrument && (classCode == null || s.ClassCode == classCode));
        }

        public override List<IOrders> GetOrders()
        {
            // Returns the live list, not a copy, so changes made by the caller reach Data.
            return Data.OrdersList;
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            return Data.OrdersList.Where(o => o.ClientCode == clientCode && o.Symbol == instrument).ToList();
        }

        public override IList<IStop> GetStops()
        {
            return Data.StopOrderList;
        }

        public override IList<IStop> GetStops(string clientCode, string account)
        {
            // A null account matches stops of any account.
            return Data.StopOrderList.Where(s => s.ClientCode == clientCode && (account == null || s.Account == account)).ToList();
        }

        public override List<ISecurity> GetTableCurrentParam() => Data.CurrentList;

        public override List<ITick> GetTableAllTradesOrTick() => Data.AllTrades;

        public override List<IOrders> GetTableOrders() => Data.OrdersList;

        public override List<IStop> GetTableStopOrders() => Data.StopOrderList;

        public override List<IDeals> GetTableDeals() => Data.DealList;

        /// <summary>
        /// Returns a new empty list on each call, since there is no options table.
        /// </summary>
        public override List<ISecurity> GetTableOptions() => new List<ISecurity>();

        public override List<IMoneyShares> GetTableLimitMoneyShares() => Data.LimitMoneySharesList;

        public override List<IPositionShares> GetTablePositionShares() => Data.PositionSharesList;

        public override List<IMoneyFutures> GetTableLimitMoneyFurures() => Data.LimitMoneyFuturesList;

        public override List<IPositionFutures> GetTablePositionFutures() => Data.PositionFuturesList;

        #endregion

        #region Поставщик данных (у QUIK истории нет)

        public override void GetSymbolsSupplyData()
        {
        }

        public override List<string> GetTimeFramesSupplyData()
        {
            return new List<string>();
        }

        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart,
            DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            // QUIK gives no history, so there are no candles.
            return null;
        }

        public override void ExecuteUserConnector(string path)
        {
        }

        #endregion

        #region Настройки

        /// <summary>
        /// Файл подключений QUIK (StaticAdapter.Settings.Quik, их правит и окно NewQuikView)
        /// </summary>
        public string PathSaveSettings { get; set; }

        public override void SaveSettings()
        {
            new Settings.History(Data, PathSaveSettings).Save();
        }

        public override void LoadSettings()
        {
            new Settings.History(Data, PathSaveSettings).Load();
        }

        public override List<ITerminalInfo> GetTerminalSetting()
        {
            return StaticAdapter.Settings.Quik.Cast<ITerminalInfo>().ToList();
        }

        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            // Removes the setting both from this terminal and from the saved QUIK settings.
            ListTerminalInfo.Remove(setiing);
            StaticAdapter.Settings.Quik.Remove(setiing as QuikItem);
        }

        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            // Duplicates are skipped; only QuikItem settings reach the saved QUIK list.
            if (!ListTerminalInfo.Contains(setiing)) ListTerminalInfo.Add(setiing);
            if (setiing is QuikItem item && !StaticAdapter.Settings.Quik.Contains(item))
                StaticAdapter.Settings.Quik.Add(item);
        }

        #endregion
    }
}
