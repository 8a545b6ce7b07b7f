/*
 * Simulates a trading server inside the program. It keeps its own tables of instruments, orders,
 * stop orders, deals and positions, and fills orders against the latest quote of their instrument.
 * Quotes arrive through AddSecurity, which records the quote time as server time and runs Execute
 * for that instrument. Execute first turns stop orders whose stop price was crossed into new
 * orders through NewOrder, then fills crossing active orders through SetDeals. Robots place and
 * cancel orders through SendTransaction and TransactionOrder, and GetStatusAndBalanceOrder and
 * SetDealTradeList copy statuses, balances and deals back into the robot's trades.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using Adapter.Config;
using Adapter.Model;
using Adapter.Model.Tables;
using BelbeNor;
using BelbeNor.Models;
using BelbeNor.Terminals;
using BelbeNor.Config;
using DralaTec.Data;
using Command = DralaTec.Config.Cfg.EnumTypeCommand;

namespace Adapter.ConnectorForTest
{
    /// <summary>
    /// Коннектор тестового сервера (NameServerTest): хранит данные ему инструменты и котировки,
    /// принимает заявки и стоп-заявки, исполняет рыночные и пересекающие котировку лимитные заявки,
    /// ведет сделки и позиции, снимает заявки по запросу.
    /// </summary>
    public class TestConnectorClass : AbstractTerminal
    {
        #region Переменные

        /// <summary>
        /// Номер последней заявки (стоп-заявки)
        /// </summary>
        long id;
        /// <summary>
        /// Номер последней сделки
        /// </summary>
        long idDeal;

        /// <summary>
        /// Активные заявки
        /// </summary>
        List<Orders> _activeOrders;

        /// <summary>
        /// These lists are handed out as they are by the GetTable and GetOrders/GetStops methods,
        /// so callers see the same instances the connector changes; ClearData swaps them for new
        /// empty lists.
        /// </summary>
        List<ISecurity> _securities;
        List<ITick> _ticks;
        List<IOrders> _orders;
        List<IStop> _stops;
        List<IDeals> _deals;
        List<IPositionShares> _positionShares;
        List<IPositionFutures> _positionFutures;
        List<IMoneyShares> _moneyShares;
        List<IMoneyFutures> _moneyFutures;

        /// <summary>
        /// Рыночные заявки
        /// </summary>
        HashSet<IOrders> _marketOrders;

        /// <summary>
        /// Время последней котировки
        /// </summary>
        DateTime _serverTime;
        #endregion

        #region КОНСТРУКТОР
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestConnectorClass()
        {
            // The server list holds only the test server name; ClearData then seeds both number
            // counters and creates every table empty.
            NameTerminalServer = new List<string> { NameServerTest };
            ClearData();
        }
        #endregion

        #region ОБЩИЙ МЕТОД
        /// <summary>
        /// Очистка данных
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearData()
        {
            // номера растут и от запуска к запуску, как у сервера: сделки роботов, прочитанные при запуске, не совпадут с новыми
            id = idDeal = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            // _activeOrders keeps only orders still waiting to fill, while _orders keeps every
            // order ever placed; SetDeals and CancelOrder remove from the first but never from the
            // second.
            _activeOrders = new List<Orders>();
            _securities = new List<ISecurity>();
            _ticks = new List<ITick>();
            _orders = new List<IOrders>();
            _stops = new List<IStop>();
            _deals = new List<IDeals>();
            _positionShares = new List<IPositionShares>();
            _positionFutures = new List<IPositionFutures>();
            _moneyShares = new List<IMoneyShares>();
            _moneyFutures = new List<IMoneyFutures>();
            _marketOrders = new HashSet<IOrders>();
        }

        /// <summary>
        /// Загрузка последний транзакций по инструменту
        /// </summary>
        /// <param name="brm"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateOrders(BaseRobotModel brm)
        {
            // For each distinct symbol in the robot's trades, the first instrument with that code
            // (any class code, case ignored) is matched again against its current quote; symbols
            // with no known instrument are skipped.
            foreach (var symbol in brm.TradeList.Select(t => t.Symbol).Distinct().ToList())
            {
                var sec = _securities.FirstOrDefault(s => SameSymbol(s.Seccode, symbol));
                if (sec != null)
                    Execute(sec);
            }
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
            // The search covers active orders first, then stop orders still Active. A filled or
            // cancelled order is no longer in _activeOrders and a triggered stop is Performed, so
            // such numbers change nothing and raise no message or table change.
            var order = _activeOrders.FirstOrDefault(o => o.Number == id);
            if (order != null)
            {
                // A cancelled order leaves the active list but stays in _orders with status
                // Cancel, which SetStatus later copies into the robot's model.
                order.Status = ConfigTermins.Cancel;
                _activeOrders.Remove(order);
            }
            else
            {
                var stop = _stops.OfType<StopOrder>().FirstOrDefault(s => s.Number == id && s.Status == ConfigTermins.Active);
                if (stop == null) return;
                stop.Status = ConfigTermins.Cancel;
            }
            TerminalMessage(this, new MessageEventArgs { Message = "Снята заявка " + id });
            ChangeTables();
        }

        /// <summary>
        /// Исполнение заявки по котировке инструмента
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetDeals(Orders order, ISecurity sec)
        {
            // The whole remaining balance fills in one deal at one price. For example, a buy of 10
            // with Offer 101 and Bid 100 fills at 101, giving a volume of 1010; with Offer 0 it
            // fills at LastPrice.
            var isBuy = order.Operation == ConfigTermins.Buy;
            var price = GetPrice(sec, isBuy);

            // Deal numbers come from their own counter, idDeal, which is incremented before use.
            AddDeal(_deals, new Deal
            {
                NumberTrade = (++idDeal).ToString(),
                Order = order.Number,
                DateTrade = GetServerTime(),
                ClassCode = order.ClassCode,
                Symbol = order.Symbol,
                Operation = order.Operation,
                Account = order.Account,
                ClientCode = order.ClientCode,
                Price = price,
                Quantity = order.Balance,
                Volume = price * order.Balance,
                Comment = order.Comment
            });

            // Positions are keyed by symbol, account and client code, and every fill is booked in
            // the share positions table.
            var pos = _positionShares.OfType<PositionSharesModel>().FirstOrDefault(p =>
                p.Symbol == order.Symbol && p.Account == order.Account && p.ClientCode == order.ClientCode);
            if (pos == null)
            {
                pos = new PositionSharesModel { Symbol = order.Symbol, Account = order.Account, ClientCode = order.ClientCode };
                AddPositionShare(_positionShares, pos);
            }
            // Balance is signed: buys add and sells subtract, so a flat position that sells 5
            // becomes -5, and a buy of 5 then brings it back to 0.
            pos.Balance += isBuy ? order.Balance : -order.Balance;
            pos.CurrentOst = pos.Balance;
            // The acquisition price is overwritten with the latest fill price rather than
            // averaged.
            pos.PriceAcquisition = price;
            pos.LastTimeUpdate = GetServerTime();

            // Zero balance, Performed status and removal from the active list together mark the
            // order as filled for SetStatus and for later Execute passes.
            order.Balance = 0;
            order.Status = ConfigTermins.Performed;
            _activeOrders.Remove(order);
            TerminalMessage(this, new MessageEventArgs { Message = "Исполнена заявка " + order.Number + " по цене " + price });
        }

        /// <summary>
        /// Исполняет заявки и стоп-заявки инструмента, которые пересекает его котировка
        /// </summary>
        private void Execute(ISecurity sec)
        {
            // Stops are handled before orders, and the order loop reads _activeOrders after the
            // stop loop has finished, so an order created by a triggered stop can fill in the same
            // call.
            var changed = false;
            foreach (var stop in _stops.OfType<StopOrder>().Where(s => s.Status == ConfigTermins.Active && SameSymbol(s.Symbol, sec.Seccode) && s.ClassCode == sec.ClassCode).ToList())
            {
                var isBuy = stop.Operation == ConfigTermins.Buy;
                // The trigger price is the last trade price when it is positive, otherwise Offer
                // for a buy stop and Bid for a sell stop.
                var price = sec.LastPrice > 0 ? sec.LastPrice : (isBuy ? sec.Offer : sec.Bid);
                // A buy stop triggers when the price is at or above StopPrice and a sell stop when
                // it is at or below; for example, a buy stop at 105 waits at 104 and triggers at
                // 105. A zero price never triggers.
                if (price <= 0 || (isBuy ? price < stop.StopPrice : price > stop.StopPrice)) continue;

                stop.Status = ConfigTermins.Performed;
                // The stop's Price becomes the limit of the new order, and a Price of zero or less
                // makes it a market order. The new order's number is kept on the stop so
                // GetOrderFromStop can find it.
                stop.NumberOrder = NewOrder(stop.Symbol, stop.ClassCode, stop.Account, stop.ClientCode,
                    stop.Operation, stop.Price, stop.Quantity, stop.Price <= 0, "Стоп-заявка " + stop.Number).Number;
                changed = true;
            }
            // The snapshot is taken with ToList because SetDeals removes filled orders from
            // _activeOrders during the loop.
            foreach (var order in _activeOrders.Where(o => SameSymbol(o.Symbol, sec.Seccode) && o.ClassCode == sec.ClassCode).ToList())
            {
                var isBuy = order.Operation == ConfigTermins.Buy;
                var price = GetPrice(sec, isBuy);
                // Market orders fill at any positive price. A buy limit fills when the offer is at
                // or below its price and a sell limit when the bid is at or above it; for example,
                // a buy limit at 100 waits at Offer 101 and fills at Offer 99 for 99, the quote
                // rather than the limit.
                if (price <= 0 || (!_marketOrders.Contains(order) && (isBuy ? price > order.Price : price < order.Price))) continue;
                SetDeals(order, sec);
                changed = true;
            }
            // Tables are refreshed once per call, and only when a stop triggered or an order
            // filled.
            if (changed) ChangeTables();
        }

        /// <summary>
        /// Цена исполнения: предложение для покупки, спрос для продажи, без котировки - последняя цена
        /// </summary>
        private static double GetPrice(ISecurity sec, bool isBuy)
        {
            var price = isBuy ? sec.Offer : sec.Bid;
            // A side quote of zero falls back to LastPrice, which may be zero as well; callers
            // treat a result of zero or less as no quote.
            return price > 0 ? price : sec.LastPrice;
        }

        private void Execute(ParamOfTransactionModel param)
        {
            // With no instrument for the symbol and class code, the order stays active until a
            // quote for it arrives through AddSecurity.
            var sec = GetSecurity(param.Symbol, param.ClassCode);
            if (sec != null) Execute(sec);
        }

        /// <summary>
        /// Orders and stop orders share the id counter, so their numbers never repeat across the
        /// two tables.
        /// </summary>
        private Orders NewOrder(string symbol, string classCode, string account, string clientCode, string operation,
            double price, double quantity, bool isMarket, string comment)
        {
            var order = new Orders
            {
                Number = (++id).ToString(),
                Time = GetServerTime(),
                Symbol = symbol,
                ClassCode = classCode,
                Account = account,
                ClientCode = clientCode,
                Operation = operation,
                Price = price,
                Quantity = quantity,
                Balance = quantity,
                Status = ConfigTermins.Active,
                Comment = comment
            };
            // Balance starts equal to Quantity and is cut to zero only by SetDeals. The market
            // flag lives in _marketOrders rather than on the order, and Execute checks it there.
            AddOrder(_orders, order);
            _activeOrders.Add(order);
            if (isMarket) _marketOrders.Add(order);
            TerminalMessage(this, new MessageEventArgs { Message = "Выставлена заявка " + order.Number + " " + symbol });
            return order;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ISecurity GetSecurity(string instrument, string ClassCode)
        {
            // A null class code matches any class, and the first instrument found wins.
            return _securities.FirstOrDefault(s => SameSymbol(s.Seccode, instrument) && (ClassCode == null || s.ClassCode == ClassCode));
        }

        /// <summary>
        /// Код инструмента без учета регистра: инструмент робота (FinInfoInstrument) хранит код заглавными
        /// </summary>
        private static bool SameSymbol(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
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
            // A null command is treated as empty, so it matches no kill command and is not
            // SendOrder.
            var command = inn.NameSignalOrCommand ?? "";
            // Without inn.Pos there is no trade, which marks a plain order from a module rather
            // than a robot trade.
            var trade = inn.Pos == null ? null : brm.TradeList.FirstOrDefault(t => t.PositionTrade == inn.Pos);

            // снятие заявок
            string kill = null;
            // The kill commands differ from one another, so at most one of them sets the number.
            // When the targeted model or number is missing, kill stays null and the command
            // continues to the placement logic below.
            if (command == Command.KillOrder.ToString()) kill = inn.Order?.Number;
            if (command == Command.KillStopOrder.ToString()) kill = inn.StopOrder?.Number;
            if (command == Command.KillOrderOpen.ToString()) kill = trade?.OpenTradeModel?.Number;
            if (command == Command.KillStopOrderOpen.ToString()) kill = trade?.OpenStopOrderTradeModel?.Number;
            if (command == Command.KillOrderClose.ToString()) kill = trade?.CloseTradeModel?.Number;
            if (command == Command.KillStopOrderClose.ToString()) kill = trade?.CloseStopOrderTradeModel?.Number;
            if (kill != null)
            {
                // Cancellation goes through TransactionOrder so every cancel follows the same
                // path, and it returns without running Execute.
                TransactionOrder(new ParamOfTransactionModel { TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = kill, Bot = brm }, trade);
                return;
            }

            // заявка сделки робота (скрипт кладет ее в сделку) или простая заявка модуля
            var isStop = inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.Stop || inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.StopMarket;
            // Commands starting with "Buy" or "Short" use the trade's open-side models, and all
            // others use the close-side models.
            var isOpen = command.StartsWith("Buy") || command.StartsWith("Short");
            OrderTradeModel order = null;
            StopOrderTradeModel stop = null;
            // the test server keeps no trailing profit: the command is refused, the trade's take-profit keeps working
            if (trade != null && !command.Contains("Tralling"))
            {
                order = isOpen ? trade.OpenTradeModel : trade.CloseTradeModel;
                stop = isOpen ? trade.OpenStopOrderTradeModel : trade.CloseStopOrderTradeModel;
            }
            // Without a trade, only SendOrder is accepted. With a trade, the model for the order
            // type must exist and have a positive quantity; a null model makes the lifted
            // comparison null, which is not true, so the command is refused. A trailing command
            // leaves both models null and is refused this way.
            if (trade == null ? command != Command.SendOrder.ToString() : (isStop ? stop?.Quantity > 0 != true : order?.Quantity > 0 != true))
            {
                TerminalMessage(this, new MessageEventArgs { Message = "Команда не поддерживается тестовым сервером: " + command });
                // заявка сделки, которую сервер не принял, снята: робот ее не ждет
                if (order != null && !isStop) CancelUnsent(trade, order);
                // Only a refused opening stop order is marked Cancel, together with the trade's
                // open status.
                if (stop != null && isStop && isOpen) trade.StatusOpen = stop.Status = ConfigTermins.Cancel;
                return;
            }

            // For stop orders Price carries StopFilled, the limit used after triggering, and
            // PriceStop carries the trigger. Account and client code fall back to the robot's own,
            // and the comment prefers the simple order id.
            var param = new ParamOfTransactionModel
            {
                TypeOrder = isStop ? ConfigTermins.TypeRequestForTransactionStopLimit : ConfigTermins.TypeRequestForTransactionOrder,
                IsMarketOrder = inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.Market ? ConfigTermins.Market : ConfigTermins.Limit,
                Account = inn.Account ?? brm.Account,
                ClientCode = inn.ClientCode ?? brm.ClientCode,
                Symbol = inn.Symbol,
                ClassCode = inn.ClassCode,
                Operation = inn.Operation == ConfigTermins.Buy ? 'B' : 'S',
                Price = isStop ? inn.StopFilled : inn.OrderPrice,
                PriceStop = inn.StopOrderPrice,
                Quantity = inn.Lot,
                Comment = inn.IdSimpleOrder ?? inn.Comment,
                Bot = brm
            };
            // Writing the number and Active status into the trade's model is what lets
            // GetStatusAndBalanceOrder and SetDealTradeList match it to server orders and deals
            // later.
            var number = TransactionOrder(param, trade);
            if (stop != null && isStop)
            {
                stop.Number = number;
                stop.Status = ConfigTermins.Active;
            }
            else if (order != null)
            {
                order.Number = number;
                order.Status = ConfigTermins.Active;
            }
            // рыночная заявка исполняется сразу по котировке
            Execute(param);
        }

        /// <summary>
        /// Статусы и остатки заявок и стоп-заявок в сделках робота
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            // Matching runs first so the statuses copied below reflect the current quotes.
            UpdateOrders(brm);
            foreach (var trade in brm.TradeList.ToList())
            {
                // The order created by a triggered stop is rebuilt on every call; while the stop
                // has not triggered, the previous model is kept.
                trade.OpenOrderFromStopOrderTradeModel = GetOrderFromStop(trade.OpenStopOrderTradeModel) ?? trade.OpenOrderFromStopOrderTradeModel;
                trade.CloseOrderFromStopOrderTradeModel = GetOrderFromStop(trade.CloseStopOrderTradeModel) ?? trade.CloseOrderFromStopOrderTradeModel;
                SetStatus(trade.OpenTradeModel);
                SetStatus(trade.OpenOrderFromStopOrderTradeModel);
                SetStatus(trade.CloseTradeModel);
                SetStatus(trade.CloseOrderFromStopOrderTradeModel);

                // The open side prefers the direct order and falls back to the order created by
                // the open stop; models without a number are ignored.
                var open = Sent(trade.OpenTradeModel) ?? Sent(trade.OpenOrderFromStopOrderTradeModel);
                if (open != null)
                {
                    trade.OpenNubmer = open.Number;
                    trade.StatusOpen = open.Status;
                    trade.OpenQty = open.Quantity;
                    trade.OpenBalance = open.Balance;
                }
                // закрывает позицию исполненная заявка закрытия (тейк-профит или заявка стопа); остальные снимаются
                var close = new[] { Sent(trade.CloseTradeModel), Sent(trade.CloseOrderFromStopOrderTradeModel) }
                    .Where(m => m != null).OrderBy(m => m.Status != ConfigTermins.Performed).FirstOrDefault();
                if (close?.Status == ConfigTermins.Performed)
                {
                    // Once one closing order has filled, both the close order and the close stop
                    // are cancelled; numbers that are already filled or triggered are ignored by
                    // CancelOrder.
                    foreach (var number in new[] { trade.CloseTradeModel?.Number, trade.CloseStopOrderTradeModel?.Number }.Where(n => n != null))
                        CancelOrder(number);
                    // Statuses are read again because CancelOrder has just changed them.
                    SetStatus(trade.CloseTradeModel);
                    if (trade.CloseStopOrderTradeModel != null)
                        trade.CloseStopOrderTradeModel.Status = _stops.FirstOrDefault(st => st.Number == trade.CloseStopOrderTradeModel.Number)?.Status ?? trade.CloseStopOrderTradeModel.Status;
                }
                if (close != null)
                {
                    trade.CloseNubmer = close.Number;
                    trade.StatusClose = close.Status;
                    trade.CloseQty = close.Quantity;
                    trade.CloseBalance = close.Balance;
                }
            }
        }

        /// <summary>
        /// Заявка, отправленная на сервер (у пустой заявки сделки нет номера)
        /// </summary>
        private static OrderTradeModel Sent(OrderTradeModel model)
        {
            return model?.Number == null ? null : model;
        }

        private void SetStatus(OrderTradeModel model)
        {
            // Status and balance are copied from the server order with the same number; an unknown
            // number leaves the model unchanged.
            var order = model == null ? null : _orders.FirstOrDefault(o => o.Number == model.Number);
            if (order == null) return;
            model.Status = order.Status;
            model.Balance = order.Balance;
        }

        /// <summary>
        /// Заявка, выставленная сработавшей стоп-заявкой
        /// </summary>
        private OrderTradeModel GetOrderFromStop(StopOrderTradeModel stopModel)
        {
            // The stop's status is synced even when it has not triggered; only a stop with
            // NumberOrder leads to an order.
            var stop = stopModel == null ? null : _stops.FirstOrDefault(s => s.Number == stopModel.Number);
            if (stop == null) return null;
            stopModel.Status = stop.Status;
            if (stop.NumberOrder == null) return null;
            var number = stopModel.NumberLinkedOrder = stop.NumberOrder;
            // First cannot miss here, because NewOrder adds the order to _orders before its number
            // is stored on the stop.
            var order = _orders.First(o => o.Number == number);
            return new OrderTradeModel
            {
                Number = number, Seccode = order.Symbol, ClassCode = order.ClassCode, Operation = order.Operation,
                Price = order.Price, Quantity = order.Quantity, Balance = order.Balance, Status = order.Status, Date = order.Time
            };
        }

        /// <summary>
        /// Сделки заявок робота в его сделках
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetDealTradeList(BaseRobotModel brm)
        {
            foreach (var trade in brm.TradeList)
            {
                // Deals of the opening order come from the direct order, or from the stop's order
                // when there is none; both closing sources are checked, since either may have
                // filled.
                SetTradeDeals(trade, Sent(trade.OpenTradeModel) ?? Sent(trade.OpenOrderFromStopOrderTradeModel), ConfigTermins.OpenPos);
                SetTradeDeals(trade, Sent(trade.CloseTradeModel), ConfigTermins.ClosePos);
                SetTradeDeals(trade, Sent(trade.CloseOrderFromStopOrderTradeModel), ConfigTermins.ClosePos);

                SetTradePrices(trade);
            }
        }

        private void SetTradeDeals(TradesOpen trade, OrderTradeModel model, string direction)
        {
            if (model == null) return;
            foreach (var deal in _deals.Where(d => d.Order == model.Number))
            {
                // Deduplication by deal number lets this run on every call while adding each deal
                // once; the same item goes into both lists.
                if (trade.Deals.Any(d => d.NumberDeal == deal.NumberTrade)) continue;
                var item = new DealsOpenClose
                {
                    Direction = direction,
                    NumberDeal = deal.NumberTrade,
                    DateDeal = deal.DateTrade,
                    NumberOrderDeal = deal.Order,
                    SeccodeDeal = deal.Symbol,
                    OperationDeal = deal.Operation,
                    PriceDeal = deal.Price,
                    QuantityDeal = deal.Quantity,
                    VolumeDeal = deal.Volume,
                    CommentDeal = deal.Comment
                };
                trade.Deals.Add(item);
                trade.DealsForRowDetails.Add(item);
            }
        }

        /// <summary>
        /// Позиция робота по его сделкам
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            SetRobotPosition(brm);
        }

        /// <summary>
        /// Заявка на тестовый сервер: новая заявка, стоп-заявка или снятие. Возвращает номер заявки.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            var p = paramOfTransaction;
            // Any operation code other than 'B' is treated as a sell.
            var operation = p.Operation == 'B' ? ConfigTermins.Buy : ConfigTermins.Sell;

            // Both kill types go to CancelOrder, which searches orders and then stops. The
            // requested number is returned even when nothing was cancelled.
            if (p.TypeOrder == ConfigTermins.TypeRequestForTransactionKillOrder || p.TypeOrder == ConfigTermins.TypeRequestForTransactionKillStopOrder)
            {
                CancelOrder(p.OrderNumberForKill);
                return p.OrderNumberForKill;
            }

            if (p.TypeOrder == ConfigTermins.TypeRequestForTransactionStopLimit)
            {
                // Stop orders draw their number from the same counter as orders.
                var stop = new StopOrder
                {
                    Number = (++id).ToString(),
                    Time = GetServerTime(),
                    Symbol = p.Symbol,
                    ClassCode = p.ClassCode,
                    Account = p.Account,
                    ClientCode = p.ClientCode,
                    Operation = operation,
                    StopPrice = p.PriceStop,
                    Price = p.Price,
                    Quantity = p.Quantity,
                    Status = ConfigTermins.Active
                };
                AddStop(_stops, stop);
                TerminalMessage(this, new MessageEventArgs { Message = "Выставлена стоп-заявка " + stop.Number + " " + p.Symbol });
                // Immediate matching runs here only for orders outside a robot trade;
                // SendTransaction runs it for trade orders.
                if (trade == null) Execute(p);
                return stop.Number;
            }

            // Any other request type is reported and yields a null number.
            if (p.TypeOrder != ConfigTermins.TypeRequestForTransactionOrder)
            {
                TerminalMessage(this, new MessageEventArgs { Message = "Транзакция не поддерживается тестовым сервером: " + p.TypeOrder });
                return null;
            }

            var order = NewOrder(p.Symbol, p.ClassCode, p.Account, p.ClientCode, operation, p.Price, p.Quantity,
                p.IsMarketOrder == ConfigTermins.Market, p.Comment);
            if (trade == null) Execute(p);
            return order.Number;
        }

        /// <summary>
        /// Инструмент с котировкой: новый добавляется, известный получает новую котировку
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            // Instruments are matched by exact code and class code, and a known one is replaced
            // with the new object rather than updated field by field.
            var index = securityTable.FindIndex(s => s.Seccode == secItem.Seccode && s.ClassCode == secItem.ClassCode);
            if (index < 0) securityTable.Add(secItem);
            else securityTable[index] = secItem;
            // Only the connector's own instrument table drives server time and matching; any other
            // table just stores the item.
            if (securityTable != _securities) return true;
            // The quote's change time becomes server time, so in a history test orders and deals
            // carry the candle time.
            _serverTime = secItem.TimeLastChange;
            Execute(secItem);
            // новая котировка - изменение таблицы текущих параметров, как у коннекторов терминалов
            ChangeTables();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            // Тестовый сервер принимает любой инструмент
            return true;
        }

        /// <summary>
        /// Each of these table methods delegates to Add, so adding the same item twice leaves a
        /// single entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            return Add(positionSharesTable, posItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            return Add(positionFutureTable, posItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyTiem)
        {
            return Add(moneyShareTable, moneyTiem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return Add(moneyFutureTable, moneyItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            return Add(orderTable, orderItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            return Add(dealTable, dealItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return Add(stopTable, stopItem);
        }

        private static bool Add<T>(List<T> table, T item)
        {
            // Contains uses the item's Equals; on a duplicate the table is left unchanged and
            // false is returned.
            if (table.Contains(item)) return false;
            table.Add(item);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetSymbolsSupplyData()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<string> GetTimeFramesSupplyData()
        {
            // No time frames are offered, matching GetHistoryData, which returns no history.
            return new List<string>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoryData(AvalibleInstrumentsModel symbol,
            string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            // Истории на тестовом сервере нет
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ExecuteUserConnector(string path)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            // Тестовый сервер не ограничивает число транзакций в секунду
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // The shared settings list is returned as it is, so callers can change it directly.
            return ListTerminalInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            ListTerminalInfo.Remove(setiing);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            // A setting already in the list is not added a second time.
            if (!ListTerminalInfo.Contains(setiing)) ListTerminalInfo.Add(setiing);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
            // Тестовый сервер исполняет заявку целиком
        }
        #endregion

        #region НАЧАЛО И КОНЕЦ СЕССИИ В НОВОМ КВИКЕ

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Connect()
        {
            // Connecting only sets the flag and reports it; nothing is checked.
            IsConnect = true;
            TerminalMessage(this, new MessageEventArgs { Message = "Подключен " + NameServerTest });
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // The robot argument is ignored and the connector-wide flag is returned.
            return IsConnect;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Disconnect()
        {
            IsConnect = false;
            TerminalMessage(this, new MessageEventArgs { Message = "Отключен " + NameServerTest });
        }
        #endregion

        #region Управление биржевыми функциями
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IOrders> GetOrders()
        {
            return _orders;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            // Client code and symbol are compared exactly, with case, unlike the case-free
            // matching used for quotes.
            return _orders.Where(o => o.ClientCode == clientCode && o.Symbol == instrument).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IList<IStop> GetStops()
        {
            return _stops;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IList<IStop> GetStops(string clientCode, string account)
        {
            // The result is a new list filtered on client code and account, so changing it does
            // not change the stop table.
            return _stops.Where(s => s.ClientCode == clientCode && s.Account == account).ToList();
        }


        #endregion

        #region Работа с хранилищем
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SaveSettings()
        {
            // Настроек у тестового сервера нет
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
            // Котировки тестового сервера приходят через AddSecurity
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ISecurity> GetTableCurrentParam()
        {
            return _securities;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ITick> GetTableAllTradesOrTick()
        {
            return _ticks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IOrders> GetTableOrders()
        {
            return _orders;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IStop> GetTableStopOrders()
        {
            return _stops;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IDeals> GetTableDeals()
        {
            return _deals;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<ISecurity> GetTableOptions()
        {
            // Options are not kept, and a new empty list is returned on each call.
            return new List<ISecurity>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            return _moneyShares;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IPositionShares> GetTablePositionShares()
        {
            return _positionShares;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            return _moneyFutures;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<IPositionFutures> GetTablePositionFutures()
        {
            return _positionFutures;
        }
        #endregion

        /// <summary>
        /// Время сервера - время последней котировки (в тесте на истории - время текущей свечи);
        /// пока котировок со временем нет - текущее время
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DateTime GetServerTime()
        {
            // The default DateTime value means no quote time has been seen since start-up.
            return _serverTime == default(DateTime) ? DateTime.Now : _serverTime;
        }
    }

    /// <summary>
    /// Стоп-заявка тестового сервера
    /// </summary>
    public class StopOrder : IStop
    {
        /// <summary>
        /// The connector sets and reads only Number, Time, Symbol, ClassCode, Account, ClientCode,
        /// Operation, StopPrice, Price, Quantity, Status and NumberOrder; it never touches the
        /// other properties.
        /// </summary>
        public bool AnotherServer { get; set; }
        public DateTime DateTimeKill { get; set; }
        public int KillCount { get; set; }
        public string Number { get; set; }
        public DateTime Time { get; set; }
        public string TypeStop { get; set; }
        public string Symbol { get; set; }
        public string ClassCode { get; set; }
        public string Operation { get; set; }
        public string Account { get; set; }
        public string ClientCode { get; set; }
        /// <summary>
        /// StopPrice is the trigger checked against the quote, while Price is the limit of the
        /// order created when the stop triggers, with zero or less meaning a market order.
        /// </summary>
        public double StopPrice { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; }
        public double Balance { get; set; }
        public double FilledQuantity { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Номер заявки, выставленной при срабатывании
        /// </summary>
        public string NumberOrder { get; set; }
        /// <summary>
        /// Status starts as Active and becomes Performed when triggered or Cancel when cancelled;
        /// only Active stops are checked in Execute or cancelled.
        /// </summary>
        public string Status { get; set; }
        public string Result { get; set; }
        public string Id { get; set; }
        public double Spread { get; set; }
        public double OtstupMaxMin { get; set; }
        public double TpActivationPrice { get; set; }
        public bool IsPercentOtstupMaxMin { get; set; }
        public bool IsPercentSpread { get; set; }
    }
}
