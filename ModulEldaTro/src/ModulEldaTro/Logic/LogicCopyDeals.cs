/*
 * Copies the robot's own client code trading from a master account to a sub account on each
 * Execute pass, reading either the orders table or the deals table from a saved index, depending
 * on TypeCopy. For each new row that falls inside a short time window, the GetParamCopy overloads
 * go through the configured master/sub instrument pairs. For each match they call GetDir and
 * GetVolume, then place a market or limit order for the sub symbol with the sub account and client
 * code attached. Limit orders copied from master orders are kept in _activeOrders, and later
 * passes cancel or drop them as the master order changes. The first live pass only records the
 * current table sizes, so history is not copied. The instrument, volume type, volume, direction
 * and slippage lists are parallel and read by the same index; instrument entries have the form
 * "SYMBOL [CLASS]".
 */
using System;
using System.Collections.Generic;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using BelbeNor.Config;
using BelbeNor.Table;
using ModulEldaTro.Config;
using Adapter.Config;

namespace ModulEldaTro.Logic
{
    /// <summary>
    /// A module script whose parameters are ParamOptimization fields built in the constructor.
    /// Those fields are read through ValueString, ValueBool, ListString, ListDouble and ListInt
    /// wherever the copying logic needs them.
    /// </summary>
    public class LogicCopyDeals : ModulScriptModel
    {
        #region Параметры
        /// <summary>
        /// Klient код субсчета
        /// </summary>
        public ParamOptimization SubClientCode;
        /// <summary>
        /// Номер саб аккаунта
        /// </summary>
        public ParamOptimization SubAccount;
        /// <summary>
        /// Тип инструментов мастер счета
        /// </summary>
        public ParamOptimization MasterAccountIsLotSize;
        /// <summary>
        /// Тип инструметов субсчета
        /// </summary>
        public ParamOptimization SubAccountIsLotSize;
        /// <summary>
        /// Копировать сделки без обнаружения закрывающей сделкиже
        /// </summary>
        public ParamOptimization IsCopyDealsWithOutDetectedClose;
        /// <summary>
        /// Тип копирования
        /// </summary>
        public ParamOptimization TypeCopy;
        /// <summary>
        /// Инструменты мастера
        /// </summary>
        public ParamOptimization MasterInstrList;
        /// <summary>
        /// Инструменты дочернего
        /// </summary>
        public ParamOptimization SubInstrList;
        /// <summary>
        /// Тип торгов
        /// </summary>
        public ParamOptimization TypeTorgList;
        /// <summary>
        /// Тип расчета объема
        /// </summary>
        public ParamOptimization TypeVolumeList;
        /// <summary>
        /// Объем
        /// </summary>
        public ParamOptimization VolumeList;
        /// <summary>
        /// Тип торгуемых сторон
        /// </summary>
        public ParamOptimization TypeDirectionList;
        /// <summary>
        /// Сколько пунктов сдвига в лимитных ордерах
        /// </summary>
        public ParamOptimization SlippageList;
        #endregion

        #region Дополнительные переменный
        /// <summary>
        /// Position in AllTables.Orders from which the next pass starts reading master orders. It
        /// is only advanced after a row passes the time checks, and it is clamped when the table
        /// shrinks.
        /// </summary>
        private int _lastOrderIndex;
        /// <summary>
        /// Same as _lastOrderIndex, but for AllTables.Deals when copying by deals.
        /// </summary>
        private int _lastDealIndex;

        /// <summary>
        /// Stays false until the first pass outside pretrade emulation, which only skips existing
        /// rows. Under emulation it stays false, the skip never runs and reading starts from index
        /// 0.
        /// </summary>
        private bool _start;

        /// <summary>
        /// Pairs each master order with the sub account limit order placed for it. Only
        /// GetParamCopy(IOrders) fills it, and only in limit mode. The last loop of Execute walks
        /// it to mirror master cancellations and to drop settled pairs.
        /// </summary>
        private List<OrdersActive> _activeOrders;
        #endregion

        #region Логика
        /// <summary>
        /// One pass runs in a fixed order: the one-time skip, index clamping, copying new master
        /// rows, pruning TradeList, then following up on copied limit orders.
        /// </summary>
        public override void Execute()
        {
            BaseRobotModel robotModel = RobotModel;

            // On the first live pass the index of the active copy type is set to the current table
            // size, so only rows arriving later are copied. The other index stays 0.
            if (!Service.IsPretradeEmulation && !_start)
            {
                if (TypeCopy.ValueString == CfgModulEldaTro.CopyOpen)
                {
                    _lastOrderIndex = AllTables.Orders.Count;
                    AddLogRobot("Пропущено заявок мастера: " + AllTables.Orders.Count);
                }

                if (TypeCopy.ValueString == CfgModulEldaTro.CopyDeal)
                {
                    _lastDealIndex = AllTables.Deals.Count;
                    AddLogRobot("Пропущено сделок мастера: " + AllTables.Deals.Count);
                }

                _start = true;
                // Returning here means nothing is copied on the pass that set the indexes.
                return;
            }

            // If the table was cleared or shrank, the index is pulled back to its size. For
            // example, an index of 50 with 10 rows becomes 10, so rows appended after that are
            // read.
            if (_lastOrderIndex > AllTables.Orders.Count)
                _lastOrderIndex = AllTables.Orders.Count;

            if (_lastDealIndex > AllTables.Deals.Count)
                _lastDealIndex = AllTables.Deals.Count;

            if (TypeCopy.ValueString == CfgModulEldaTro.CopyOpen)
            {
                // The window check works as follows: rows from another date, or 15 seconds old or
                // more, are skipped. A row younger than 2 seconds stops the loop unless copying
                // without close detection. Example at server time 10:00:20: a row at 10:00:04 is
                // skipped (04+15 ≤ 20), a row at 10:00:19 breaks (19+2 ≥ 20) and waits for a later
                // pass, and a row at 10:00:10 is copied.
                for (int i = _lastOrderIndex; i < AllTables.Orders.Count; i++)
                {
                    IOrders order = AllTables.Orders[i];
                    // A continue here does not move _lastOrderIndex. Skipped rows are covered only
                    // when a later row in the same pass advances the index, so otherwise they are
                    // checked again on the next pass.
                    if (order.Time.Date != Service.ServerTime.Date)
                        continue;
                    if (order.Time.AddSeconds(15) <= Service.ServerTime)
                        continue;
                    if (order.Time.AddSeconds(2) >= Service.ServerTime && !IsCopyDealsWithOutDetectedClose.ValueBool)
                        break;

                    // Only orders of the robot's own client code are copied. Rows of other clients
                    // still advance the index below.
                    if (robotModel.ClientCode == order.ClientCode)
                        GetParamCopy(order);

                    // The index is set to one past the row just handled, so a copied row is never
                    // copied twice by later passes.
                    _lastOrderIndex = i + 1;
                }
            }

            if (TypeCopy.ValueString == CfgModulEldaTro.CopyDeal)
            {
                // The same window rules as the order loop, but applied to DateTrade and
                // _lastDealIndex. Example: a deal 1 second old stops the loop and is retried on
                // the next pass.
                for (int i = _lastDealIndex; i < AllTables.Deals.Count; i++)
                {
                    IDeals deal = AllTables.Deals[i];
                    if (deal.DateTrade.Date != Service.ServerTime.Date)
                        continue;
                    if (deal.DateTrade.AddSeconds(15) <= Service.ServerTime)
                        continue;
                    if (deal.DateTrade.AddSeconds(2) >= Service.ServerTime && !IsCopyDealsWithOutDetectedClose.ValueBool)
                        break;

                    // Only deals of the robot's own client code are passed to the deal overload of
                    // GetParamCopy.
                    if (robotModel.ClientCode == deal.ClientCode)
                        GetParamCopy(deal);

                    _lastDealIndex = i + 1;
                }
            }

            // Trades are removed once fully filled, meaning the placed order has no unfilled
            // balance left, or once cancelled. The loop walks backwards so RemoveAt does not skip
            // items.
            for (int m = robotModel.TradeList.Count - 1; m >= 0; m--)
            {
                if (robotModel.TradeList[m].OpenTradeModel.Number != null && Math.Abs(robotModel.TradeList[m].OpenTradeModel.Balance) < CfgBelbeNor.MyEpsilon
                    || robotModel.TradeList[m].StatusOpen == ConfigTermins.Cancel)
                {
                    robotModel.TradeList.RemoveAt(m);
                    // The updated TradeList is raised after each single removal, so one pass may
                    // raise it several times.
                    robotModel.Raise_AddTradesOpen(robotModel.TradeList);
                }
            }

            // Walks backwards because matching pairs are removed with RemoveAt during the walk.
            for (int m = _activeOrders.Count - 1; m >= 0; m--)
            {
                OrdersActive orderActive = _activeOrders[m];
                // A pair whose sub order was never created is skipped here, so it is neither
                // cancelled nor removed.
                if (orderActive.OrdersSubAccount == null)
                    continue;

                // A connector may put a new row in place of a changed order (TRANSAQ), so the
                // master order is read again by its number.
                foreach (IOrders order in AllTables.Orders)
                    if (order.Number == orderActive.ActiveOrderMaster.Number)
                        orderActive.ActiveOrderMaster = order;

                // A master order that is cancelled while the copied sub order is still active gets
                // the sub order killed. The pair stays in the list until a later pass sees the sub
                // order cancelled.
                if (orderActive.ActiveOrderMaster.Status == CfgBelbeNor.Cancel
                    && orderActive.OrdersSubAccount.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Active)
                {
                    KillOrderOpen(0, orderActive.OrdersSubAccount, "Отмена сделки мастером");
                }

                // Because && binds tighter than ||, this reads as (master cancelled and sub
                // cancelled) or master performed. A performed master removes the pair whatever the
                // sub order's state is.
                if (orderActive.ActiveOrderMaster.Status == CfgBelbeNor.Cancel
                    && orderActive.OrdersSubAccount.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Cancelled
                    || orderActive.ActiveOrderMaster.Status == CfgBelbeNor.Performed)
                {
                    _activeOrders.RemoveAt(m);
                }
            }
        }
        /// <summary>
        /// Получить даные для копирования из ордера(заявки)
        /// мастера
        /// </summary>
        private void GetParamCopy(IOrders order)
        {
            // Handles one master order. Each instrument pair whose master symbol and class code
            // match the order produces one sub account order, so duplicate pairs give duplicate
            // copies.
            BaseRobotModel robotModel = RobotModel;

            for (int index = 0; index < MasterInstrList.ListString.Count; index++)
            {
                // Entries without a space have no class part and are skipped. The sub entry at the
                // same index must also have both parts, because it is split the same way below.
                if (MasterInstrList.ListString[index].Split(' ').Length <= 1)
                    continue;

                // Parsing example: "ABC [XYZ]" gives the symbol "ABC" and, once the brackets are
                // stripped, the class code "XYZ".
                string masterSymbol = MasterInstrList.ListString[index].Split(' ')[0];
                string masterClassCode =
                    ((MasterInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");
                string subSymbol = SubInstrList.ListString[index].Split(' ')[0];
                string subClassCode =
                    ((SubInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");

                // Here both the symbol and the class code must match. The deal overload compares
                // the symbol only.
                if (masterSymbol != order.Symbol || order.ClassCode != masterClassCode)
                    continue;

                AddLogRobot("Копирование заявки мастера № " + order.Number);

                ISecurity masterSecurity = GetSecurity(masterSymbol, masterClassCode);
                ISecurity subSecurity = GetSecurity(subSymbol, subClassCode);
                if (masterSecurity == null || subSecurity == null)
                {
                    // Logs which lookup failed as two flags, for example "False / True" when only
                    // the sub instrument was not found.
                    AddLogRobot((masterSecurity == null).ToString() + " / " + (subSecurity == null).ToString());
                    continue;
                }

                string direction = GetDir(index, order);
                double volume = GetVolume(index, order);
                // The base price for slippage is the master order price. The master instrument's
                // last price is used when the order price is zero.
                double price = order.Price;
                if (order.Symbol != masterSecurity.Seccode || Math.Abs(order.Price) < double.Epsilon)
                    price = masterSecurity.LastPrice;

                // Any order type other than limit sends market orders and keeps no pair for
                // follow-up. A direction that is neither Buy nor Sell places nothing.
                if (robotModel.OrderOpenCloseType.OpenManagmentOrders.OrderType != ConfigTermins.OrderLimit)
                {
                    if (direction == CfgModulEldaTro.Buy)
                    {
                        BuyAtMarket(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, volume,
                            GetComment(order),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }

                    if (direction == CfgModulEldaTro.Sell)
                    {
                        ShortAtMarket(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, volume,
                            GetComment(order),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }
                    // Skips pair tracking for market copies and moves on to the next instrument
                    // pair.
                    continue;
                }

                // The pair is created before the order is placed and added at the end even if no
                // direction matched, in which case OrdersSubAccount stays null.
                OrdersActive orderActive = new OrdersActive { ActiveOrderMaster = order };

                // When the master price is zero or sits at a price limit of the sub instrument,
                // the limit price is the master instrument's upper limit for buys or lower limit
                // for sells. Without that limit it is the last price shifted by slippage, as below;
                // crypto instruments get 0 in this method.
                if (Math.Abs(order.Price) < double.Epsilon
                    || Math.Abs(order.Price - subSecurity.MaxPrice) < double.Epsilon
                    || Math.Abs(order.Price - subSecurity.MinPrice) < double.Epsilon)
                {
                    double limitPrice = 0;
                    if (direction == CfgModulEldaTro.Buy)
                    {
                        // Limit-price example for a buy with no master upper limit: price 100,
                        // slippage 3 and minimum step 0.5 give 101.5.
                        if (masterSecurity.MaxPrice > 0 && !masterSecurity.IsCrypto)
                            limitPrice = masterSecurity.MaxPrice;
                        else if (!masterSecurity.IsCrypto)
                            limitPrice = price + SlippageList.ListInt[index] * masterSecurity.MinStep;

                        orderActive.OrdersSubAccount = BuyAtLimit(
                            new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, limitPrice, volume,
                            GetComment(order),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }

                    if (direction == CfgModulEldaTro.Sell)
                    {
                        // For a sell at a price limit, the master lower limit is used when it is
                        // positive. Otherwise the price is shifted down, for example 100 − 3 × 0.5
                        // = 98.5.
                        if (masterSecurity.MinPrice > 0 && !masterSecurity.IsCrypto)
                            limitPrice = masterSecurity.MinPrice;
                        else if (!masterSecurity.IsCrypto)
                            limitPrice = price - SlippageList.ListInt[index] * masterSecurity.MinStep;

                        orderActive.OrdersSubAccount = ShortAtLimit(
                            new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, limitPrice, volume,
                            GetComment(order),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }
                }
                else
                {
                    if (direction == CfgModulEldaTro.Buy)
                    {
                        // The normal case places a buy above the base price by slippage × master
                        // minimum step. The step comes from the master instrument even though the
                        // order goes to the sub symbol.
                        orderActive.OrdersSubAccount = BuyAtLimit(
                            new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0,
                            price + SlippageList.ListInt[index] * masterSecurity.MinStep, volume,
                            GetComment(order),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }

                    if (direction == CfgModulEldaTro.Sell)
                    {
                        // The sell counterpart sits below the base price by the same number of
                        // master steps.
                        orderActive.OrdersSubAccount = ShortAtLimit(
                            new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0,
                            price - SlippageList.ListInt[index] * masterSecurity.MinStep, volume,
                            GetComment(order),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }
                }

                // Keeps the pair so later passes can follow the master order's status.
                _activeOrders.Add(orderActive);
            }
        }
        /// <summary>
        /// Получить ISecurity по имени и коду класса
        /// </summary>
        private ISecurity GetSecurity(string symbol, string classcode)
        {
            // A linear search that returns the first row matching both symbol and class code, or
            // null when none matches. Callers check for null before use.
            for (int i = 0; i < AllTables.Securuties.Count; i++)
            {
                if (AllTables.Securuties[i].Seccode == symbol)
                {
                    if (AllTables.Securuties[i].ClassCode == classcode)
                        return AllTables.Securuties[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Получить даные для копирования из сделки
        /// мастера
        /// </summary>
        private void GetParamCopy(IDeals deal)
        {
            // The deal counterpart of the order overload, with these differences: it matches on
            // symbol only, writes no log, keeps no pairs, so copied deal orders are not followed
            // up, and at a price limit it has no slippage fallback.
            BaseRobotModel robotModel = RobotModel;

            for (int index = 0; index < MasterInstrList.ListString.Count; index++)
            {
                if (MasterInstrList.ListString[index].Split(' ').Length <= 1)
                    continue;

                string masterSymbol = MasterInstrList.ListString[index].Split(' ')[0];
                string masterClassCode =
                    ((MasterInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");
                string subSymbol = SubInstrList.ListString[index].Split(' ')[0];
                string subClassCode =
                    ((SubInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");

                // The class code is not compared here, so a pair whose master symbol matches but
                // whose class differs still copies the deal.
                if (masterSymbol != deal.Symbol)
                    continue;

                ISecurity masterSecurity = GetSecurity(masterSymbol, masterClassCode);
                ISecurity subSecurity = GetSecurity(subSymbol, subClassCode);
                if (masterSecurity == null || subSecurity == null)
                    continue;

                string direction = GetDir(index, deal);
                double volume = GetVolume(index, deal);
                double price = deal.Price;
                if (deal.Symbol != masterSecurity.Seccode || Math.Abs(deal.Price) < double.Epsilon)
                    price = masterSecurity.LastPrice;

                if (robotModel.OrderOpenCloseType.OpenManagmentOrders.OrderType != ConfigTermins.OrderLimit)
                {
                    if (direction == CfgModulEldaTro.Buy)
                    {
                        BuyAtMarket(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, volume,
                            GetComment(deal),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }

                    if (direction == CfgModulEldaTro.Sell)
                    {
                        ShortAtMarket(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, volume,
                            GetComment(deal),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }
                    continue;
                }

                // A zero deal price, or one equal to a sub instrument limit, takes the limit-price
                // path. limitPrice stays 0 when the master limit is not positive.
                if (Math.Abs(deal.Price) < double.Epsilon
                    || Math.Abs(deal.Price - subSecurity.MaxPrice) < double.Epsilon
                    || Math.Abs(deal.Price - subSecurity.MinPrice) < double.Epsilon)
                {
                    double limitPrice = 0;
                    if (direction == CfgModulEldaTro.Buy)
                    {
                        if (masterSecurity.MaxPrice > 0)
                            limitPrice = masterSecurity.MaxPrice;

                        BuyAtLimit(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, limitPrice, volume,
                            GetComment(deal),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }

                    if (direction == CfgModulEldaTro.Sell)
                    {
                        if (masterSecurity.MinPrice > 0)
                            limitPrice = masterSecurity.MinPrice;

                        ShortAtLimit(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0, limitPrice, volume,
                            GetComment(deal),
                            new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                    }
                    // Skips the slippage orders below once a limit-price order has been placed.
                    continue;
                }

                // Same slippage rule as for orders: the deal price, or the last price when it is
                // zero, plus or minus slippage × master minimum step.
                if (direction == CfgModulEldaTro.Buy)
                {
                    BuyAtLimit(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0,
                        price + SlippageList.ListInt[index] * masterSecurity.MinStep, volume,
                        GetComment(deal),
                        new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                }

                if (direction == CfgModulEldaTro.Sell)
                {
                    ShortAtLimit(new FinInfoInstrument { Seccode = subSymbol, ClassCode = subClassCode }, 0,
                        price - SlippageList.ListInt[index] * masterSecurity.MinStep, volume,
                        GetComment(deal),
                        new AddInfoToOrder { Account = SubAccount.ValueString, ClientCode = SubClientCode.ValueString });
                }
            }
        }
        /// <summary>
        /// Получить направление во вновь открытой позиции
        /// </summary>
        private string GetDir(int index, IOrders order)
        {
            // Gives the sub order's side. An opening order, or any order when close detection is
            // off, keeps the master side, or takes the opposite side when the pair's direction
            // type is not codirectional. A closing order instead takes the side that reduces the
            // sub position.
            BaseRobotModel robotModel = RobotModel;
            IPos masterPos = GetPosition(order.Symbol, robotModel.ClientCode);
            bool isOpen = SetDirPos(masterPos, order);
            // The master side is the default and is returned unchanged when it is neither Buy nor
            // Sell.
            string dirOrderToSub = order.Operation;

            if (isOpen || IsCopyDealsWithOutDetectedClose.ValueBool)
            {
                if (TypeDirectionList.ListString[index] != CfgModulEldaTro.TypeCodirectionalTrue)
                {
                    if (order.Operation == CfgModulEldaTro.Buy)
                        dirOrderToSub = CfgModulEldaTro.Sell;
                    else if (order.Operation == CfgModulEldaTro.Sell)
                        dirOrderToSub = CfgModulEldaTro.Buy;
                }
                return dirOrderToSub;
            }

            // The closing case reads the sub position by the sub symbol and the sub client code.
            // With no position row, the master side is returned.
            IPos subPos = GetPosition(SubInstrList.ListString[index].Split(' ')[0], SubClientCode.ValueString);
            if (subPos == null)
                return dirOrderToSub;

            // A long sub position is closed with a sell and a short one with a buy. A flat
            // position keeps the master side, and the direction setting is not applied on this
            // path.
            if (subPos.Balance > 0)
                dirOrderToSub = CfgModulEldaTro.Sell;

            if (subPos.Balance < 0)
                dirOrderToSub = CfgModulEldaTro.Buy;

            return dirOrderToSub;
        }
        /// <summary>
        /// Получить направление в открытой позиции
        /// </summary>
        private string GetDir(int index, IDeals deal)
        {
            // Unlike the order overload, no positions are read. The deal side is kept for
            // codirectional pairs and flipped otherwise.
            string balance = deal.Operation;

            if (TypeDirectionList.ListString[index] == CfgModulEldaTro.TypeCodirectionalTrue)
                return balance;

            if (deal.Operation == CfgModulEldaTro.Buy)
                balance = CfgModulEldaTro.Sell;
            else if (deal.Operation == CfgModulEldaTro.Sell)
                balance = CfgModulEldaTro.Buy;

            return balance;
        }
        /// <summary>
        /// Получить строку комментарий
        /// </summary>
        private string GetComment(IOrders order)
        {
            // The comment tags the sub order with the copy prefix followed by the master order
            // number.
            return CfgModulEldaTro.CopyOrderMaster + order.Number;
        }
        /// <summary>
        /// Получить строку комментарий
        /// </summary>
        private string GetComment(IDeals deal)
        {
            // Tags with the deal's trade number, so deal copies carry a different prefix from
            // order copies.
            return CfgModulEldaTro.CopyDealMaster + deal.NumberTrade;
        }
        /// <summary>
        /// Получить объем во вновь открытой позиции
        /// </summary>
        private double GetVolume(int index, IOrders order)
        {
            // Computes the sub order quantity in two branches. A closing branch sizes the exit
            // from the master and sub positions. An opening branch sizes the entry from the volume
            // type of this pair.
            BaseRobotModel robotModel = RobotModel;
            IPos masterPos = GetPosition(order.Symbol, robotModel.ClientCode);
            bool isOpen = SetDirPos(masterPos, order);

            string subSymbol = SubInstrList.ListString[index].Split(' ')[0];
            string subClassCode =
                ((SubInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");
            ISecurity subSecurity = GetSecurity(subSymbol, subClassCode);
            // subSecurity is non-null here because GetParamCopy returns earlier for this pair when
            // the lookup fails.
            FinInfoInstrument subFinInfo = new FinInfoInstrument
            {
                Security = subSecurity,
                Seccode = subSecurity.Seccode,
                ClassCode = subSecurity.ClassCode
            };

            // Sub account funds come from GetMoney. A result of 0 leaves deposit-based volume at
            // 0.
            double money = GetMoney(SubClientCode.ValueString);
            IPos subPos = GetPosition(subSymbol, SubClientCode.ValueString);

            // fullCost is the sub instrument's cost per unit from GetFullCost at the order price.
            // When that is zero or the symbols differ, the last price is used instead.
            double fullCost = GetFullCost(subFinInfo, order.Price);
            if (order.Symbol != subFinInfo.Seccode || Math.Abs(fullCost) < double.Epsilon)
                fullCost = GetFullCost(subFinInfo, subFinInfo.Security.LastPrice);

            double volume = 0;

            // Closing branch: reached only when SetDirPos did not take the order as opening. It
            // returns 0 when the sub account has no position row.
            if (!isOpen)
            {
                if (subPos == null || IsCopyDealsWithOutDetectedClose.ValueBool)
                    return volume;

                double closeVolume = 0;
                string masterSymbol = MasterInstrList.ListString[index].Split(' ')[0];
                string masterClassCode =
                    ((MasterInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");
                ISecurity masterSecurity = GetSecurity(masterSymbol, masterClassCode);
                FinInfoInstrument masterFinInfo = new FinInfoInstrument
                {
                    Security = masterSecurity,
                    Seccode = masterSecurity.Seccode,
                    ClassCode = masterSecurity.ClassCode
                };

                // Both balances are turned into lots only when the client code differs from the
                // account. Otherwise they are used as stored.
                double masterBalance = GetBalanceOnLotSize(masterFinInfo, robotModel.ClientCode != robotModel.Account,
                    masterPos.Balance);
                double subBalance = GetBalanceOnLotSize(subFinInfo, SubClientCode.ValueString != SubAccount.ValueString,
                    subPos.Balance);

                // Full close: the master position equals the order's unfilled balance, so the
                // whole sub position is closed. Example: master 5, order balance 5, sub −3 gives
                // 3.
                if (Math.Abs(Math.Abs(masterBalance) - order.Balance) < CfgBelbeNor.MyEpsilon)
                {
                    if (Math.Abs(subBalance) < CfgBelbeNor.MyEpsilon)
                        return 0;

                    return Math.Abs(subBalance);
                }

                // Partial close: the master position is larger than the order's remaining balance
                // and the order works against it. The sub volume is then the same share of the sub
                // position as the order is of the master position before it began filling.
                if (Math.Abs(masterBalance) > order.Balance
                    && (masterBalance > 0 && order.Operation == ConfigTermins.Sell
                        || masterBalance < 0 && order.Operation == ConfigTermins.Buy))
                {
                    // The divisor adds back the filled part (Quantity − Balance). Example: master
                    // long 7 after 1 of a 4-lot sell filled gives 4 / (7 + 1) = 50%.
                    double percent = order.Quantity / (Math.Abs(masterBalance) + (order.Quantity - order.Balance)) * 100d;
                    // Convert.ToInt32 rounds to the nearest whole number, with ties to even. For a
                    // sub balance of −6 at 50% the result is 3, and for 5 at 50% it is 2.
                    return Math.Abs(Convert.ToInt32(subBalance / 100d * percent));
                }

                // In every other case the full sub position is the starting point, and the volume
                // type below adds to it.
                volume = Math.Abs(subBalance);

                // Each later matching rule overwrites closeVolume. Example: master long 2 with a
                // buy order balance of 3 gives 3 + 2 = 5.
                if (Math.Abs(order.Balance) < CfgBelbeNor.MyEpsilon)
                    closeVolume = order.Quantity - Math.Abs(masterBalance);

                if (masterBalance < 0 && order.Operation == ConfigTermins.Sell)
                    closeVolume = order.Balance + Math.Abs(masterBalance);

                if (masterBalance > 0 && order.Operation == ConfigTermins.Sell)
                    closeVolume = order.Balance - Math.Abs(masterBalance);

                if (masterBalance > 0 && order.Operation == ConfigTermins.Buy)
                    closeVolume = order.Balance + Math.Abs(masterBalance);

                if (masterBalance < 0 && order.Operation == ConfigTermins.Buy)
                    closeVolume = order.Balance - Math.Abs(masterBalance);

                // The master volume is rounded to the master instrument's lot accuracy before it
                // is used for sizing.
                closeVolume = CfgBelbeNor.GetLotAccuracy(closeVolume, masterFinInfo.Security.LotSize);

                // Deposit type works as follows: the master deposit is the shares balance,
                // replaced by the futures open-position limit when that is positive. The cost of
                // closeVolume is taken as a percentage of that deposit and applied to the sub
                // funds, then scaled by the pair's Volume percent.
                if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeDeposit)
                {
                    double deposit = 0;
                    if (Tables.MoneyShares != null)
                        deposit = Tables.MoneyShares.Balance;

                    if (Tables.MoneyFutures != null && Tables.MoneyFutures.LimitOpenPosition > 0)
                        deposit = Tables.MoneyFutures.LimitOpenPosition;

                    double cost = order.Price * closeVolume *
                                  GetKoefForQuantity(masterFinInfo, robotModel.ClientCode != robotModel.Account);
                    // A zero order price, or one at a master price limit when limits are set, is
                    // valued at the last price instead.
                    if (Math.Abs(order.Price) < double.Epsilon
                        || masterFinInfo.Security.MaxPrice > 0
                        && (Math.Abs(masterFinInfo.Security.MaxPrice - order.Price) < double.Epsilon
                            || Math.Abs(masterFinInfo.Security.MinPrice - order.Price) < double.Epsilon))
                    {
                        cost = masterFinInfo.Security.LastPrice * closeVolume *
                               GetKoefForQuantity(masterFinInfo, robotModel.ClientCode != robotModel.Account);
                    }

                    double percent = cost / deposit * 100d;
                    // Example: cost 10,000 of a 100,000 deposit is 10%, applied to 50,000 of sub
                    // funds gives 5,000. At a fullCost of 250 that is 20 units, and 50% Volume
                    // makes 10.
                    volume += Convert.ToInt32(money / 100d * percent / fullCost * (VolumeList.ListDouble[index] / 100d));
                }

                // In this branch the contract, money and reference types add unrounded values,
                // while the deposit type above is rounded.
                if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeContract)
                    volume += VolumeList.ListDouble[index];

                if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeMoney)
                    volume += VolumeList.ListDouble[index] / fullCost;

                // Reference contracts add a percentage of the master close volume. Example: 6 ×
                // 50% = 3.
                if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeRefContracts)
                    volume += closeVolume * (VolumeList.ListDouble[index] / 100d);

                return volume;
            }

            // Opening branch: the same four volume types, based on the full order quantity. Each
            // result is rounded to a whole number, and an unknown type leaves 0.
            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeDeposit)
            {
                double deposit = 0;
                if (Tables.MoneyShares != null)
                    deposit = Tables.MoneyShares.Balance;

                if (Tables.MoneyFutures != null && Tables.MoneyFutures.LimitOpenPosition > 0)
                    deposit = Tables.MoneyFutures.LimitOpenPosition;

                string masterSymbol = MasterInstrList.ListString[index].Split(' ')[0];
                string masterClassCode =
                    ((MasterInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");
                ISecurity masterSecurity = GetSecurity(masterSymbol, masterClassCode);
                FinInfoInstrument masterFinInfo = new FinInfoInstrument
                {
                    Security = masterSecurity,
                    Seccode = masterSecurity.Seccode,
                    ClassCode = masterSecurity.ClassCode
                };

                // The master cost is price × quantity × GetKoefForQuantity. Example: price 50, 3
                // lots, lot size 10 gives 1,500 when the client code differs from the account.
                double cost = order.Price * order.Quantity *
                              GetKoefForQuantity(masterFinInfo, robotModel.ClientCode != robotModel.Account);
                if (Math.Abs(order.Price) < double.Epsilon
                    || masterFinInfo.Security.MaxPrice > 0
                    && (Math.Abs(masterFinInfo.Security.MaxPrice - order.Price) < double.Epsilon
                        || Math.Abs(masterFinInfo.Security.MinPrice - order.Price) < double.Epsilon))
                {
                    cost = masterFinInfo.Security.LastPrice * order.Quantity *
                           GetKoefForQuantity(masterFinInfo, robotModel.ClientCode != robotModel.Account);
                }

                double percent = cost / deposit * 100d;
                volume += Convert.ToInt32(money / 100d * percent / fullCost * (VolumeList.ListDouble[index] / 100d));
            }

            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeContract)
                volume += Convert.ToInt32(VolumeList.ListDouble[index]);

            // Money type: the configured amount divided by the cost per unit. Example: 10,000 /
            // 3,000 = 3.33, rounded to 3.
            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeMoney)
                volume += Convert.ToInt32(VolumeList.ListDouble[index] / fullCost);

            // Reference contracts: a percentage of the master quantity. Example: 7 × 50% = 3.5,
            // which rounds to 4 under ties to even.
            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeRefContracts)
                volume += Convert.ToInt32(order.Quantity * (VolumeList.ListDouble[index] / 100d));

            return volume;
        }
        /// <summary>
        /// Получить VOLUME в открытой позиции
        /// </summary>
        private double GetVolume(int index, IDeals deal)
        {
            // Follows the opening branch of the order overload, using the deal quantity. No
            // positions are checked, so every deal is sized as an entry.
            BaseRobotModel robotModel = RobotModel;

            string subSymbol = SubInstrList.ListString[index].Split(' ')[0];
            string subClassCode =
                ((SubInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");
            ISecurity subSecurity = GetSecurity(subSymbol, subClassCode);
            FinInfoInstrument subFinInfo = new FinInfoInstrument
            {
                Security = subSecurity,
                Seccode = subSecurity.Seccode,
                ClassCode = subSecurity.ClassCode
            };

            // Sub account funds are read the same way as for orders, through GetMoney with the sub
            // client code.
            double money = GetMoney(SubClientCode.ValueString);

            double fullCost = GetFullCost(subFinInfo, deal.Price);
            // Falls back to the sub last price when the deal symbol differs from the sub symbol or
            // the cost at the deal price is zero.
            if (deal.Symbol != subFinInfo.Seccode || Math.Abs(fullCost) < double.Epsilon)
                fullCost = GetFullCost(subFinInfo, subFinInfo.Security.LastPrice);

            double volume = 0;

            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeDeposit)
            {
                double deposit = 0;
                if (Tables.MoneyShares != null)
                    deposit = Tables.MoneyShares.Balance;

                if (Tables.MoneyFutures != null && Tables.MoneyFutures.LimitOpenPosition > 0)
                    deposit = Tables.MoneyFutures.LimitOpenPosition;

                string masterSymbol = MasterInstrList.ListString[index].Split(' ')[0];
                string masterClassCode =
                    ((MasterInstrList.ListString[index].Split(' ')[1]).Replace("[", "")).Replace("]", "");
                ISecurity masterSecurity = GetSecurity(masterSymbol, masterClassCode);
                FinInfoInstrument masterFinInfo = new FinInfoInstrument
                {
                    Security = masterSecurity,
                    Seccode = masterSecurity.Seccode,
                    ClassCode = masterSecurity.ClassCode
                };

                double cost = deal.Price * deal.Quantity *
                              GetKoefForQuantity(masterFinInfo, robotModel.ClientCode != robotModel.Account);
                if (Math.Abs(deal.Price) < double.Epsilon
                    || masterFinInfo.Security.MaxPrice > 0
                    && (Math.Abs(masterFinInfo.Security.MaxPrice - deal.Price) < double.Epsilon
                        || Math.Abs(masterFinInfo.Security.MinPrice - deal.Price) < double.Epsilon))
                {
                    cost = masterFinInfo.Security.LastPrice * deal.Quantity *
                           GetKoefForQuantity(masterFinInfo, robotModel.ClientCode != robotModel.Account);
                }

                double percent = cost / deposit * 100d;
                // Same deposit formula as for orders: master deal cost as a share of the master
                // deposit, applied to sub funds and the pair's Volume percent, then rounded.
                volume += Convert.ToInt32(money / 100d * percent / fullCost * (VolumeList.ListDouble[index] / 100d));
            }

            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeContract)
                volume += Convert.ToInt32(VolumeList.ListDouble[index]);

            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeMoney)
                volume += Convert.ToInt32(VolumeList.ListDouble[index] / fullCost);

            if (TypeVolumeList.ListString[index] == CfgModulEldaTro.TypeVolumeRefContracts)
                volume += Convert.ToInt32(deal.Quantity * (VolumeList.ListDouble[index] / 100d));

            return volume;
        }
        /// <summary>
        /// Получить кол-во инструментов с учетом лота
        /// </summary>
        private double GetBalanceOnLotSize(IFinInfoInstrument finInfo, bool isMicex, double balance)
        {
            // The balance is divided by the lot size and then rounded to lot accuracy.
            if (isMicex)
                return CfgBelbeNor.GetLotAccuracy(balance / finInfo.Security.LotSize, finInfo.Security.LotSize);

            // When the flag is false the balance is returned unchanged.
            return balance;
        }
        /// <summary>
        /// Multiplier that turns a quantity into units for cost: the lot size when the flag is set,
        /// otherwise 1.
        /// </summary>
        private double GetKoefForQuantity(IFinInfoInstrument finInfo, bool isMicex)
        {
            if (isMicex)
                return finInfo.Security.LotSize;

            return 1;
        }
        /// <summary>
        /// Установить направление(поиск открывающей позиции из мастера)
        /// </summary>
        private bool SetDirPos(IPos masterPos, IOrders order)
        {
            // This method returns true when the order is taken as opening a position. It is always
            // true while copying without close detection. It is also true on a flat master
            // position (no position row yet is flat too) with an active order, and when a buy or
            // sell sits inside a long or short balance at least as large as the order.
            if (IsCopyDealsWithOutDetectedClose.ValueBool)
                return true;

            // Example: a flat master with an active order counts as opening. A performed order on
            // a flat master falls through to the checks below.
            if (Math.Abs(masterPos?.Balance ?? 0) < CfgBelbeNor.MyEpsilon
                && order.Status == ConfigTermins.Active)
                return true;

            // Example: master long 10 with an active buy of 4 gives true. Master long 3 with a buy
            // of 4 gives false, and the order is treated as closing.
            if (masterPos?.Balance > 0
                && order.Operation == CfgModulEldaTro.Buy
                && masterPos.Balance >= order.Quantity
                && (order.Status == ConfigTermins.Active || order.Status == ConfigTermins.Performed))
                return true;

            if (masterPos?.Balance < 0
                && order.Operation == CfgModulEldaTro.Sell
                && Math.Abs(masterPos.Balance) >= order.Quantity
                && (order.Status == ConfigTermins.Active || order.Status == ConfigTermins.Performed))
                return true;

            // Anything else, such as a sell against a long position, counts as closing and sends
            // GetDir and GetVolume into their position-based paths.
            return false;
        }
        /// <summary>
        /// Получить позицию
        /// </summary>
        private IPos GetPosition(string symbol, string clientCode)
        {
            // Futures positions are searched before shares, and the first row matching client code
            // and symbol wins. The class code is not compared, and null means no position.
            for (int i = 0; i < AllTables.PositionFutures.Count; i++)
            {
                if (AllTables.PositionFutures[i].ClientCode == clientCode
                    && AllTables.PositionFutures[i].Symbol == symbol)
                {
                    return AllTables.PositionFutures[i];
                }
            }

            for (int i = 0; i < AllTables.PositionShares.Count; i++)
            {
                if (AllTables.PositionShares[i].ClientCode == clientCode
                    && AllTables.PositionShares[i].Symbol == symbol)
                {
                    return AllTables.PositionShares[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Получить MONEY
        /// </summary>
        private double GetMoney(string clientCode)
        {
            // Futures funds come first: a row whose Account equals the given code, or a row of the
            // Bts limit type for the sub account, returns its open-position limit. Otherwise the
            // shares balance for the client code is returned, and 0 when nothing matches.
            for (int i = 0; i < AllTables.MoneyFutures.Count; i++)
            {
                if (AllTables.MoneyFutures[i].Account == clientCode)
                    return AllTables.MoneyFutures[i].LimitOpenPosition;

                if (AllTables.MoneyFutures[i].TypeLimit == CfgModulEldaTro.Bts
                    && AllTables.MoneyFutures[i].Account == SubAccount.ValueString)
                    return AllTables.MoneyFutures[i].LimitOpenPosition;
            }

            for (int i = 0; i < AllTables.MoneyShares.Count; i++)
            {
                if (AllTables.MoneyShares[i].ClientCode == clientCode)
                    return AllTables.MoneyShares[i].Balance;
            }

            return 0;
        }
        #endregion

        #region Конструктор
        public LogicCopyDeals()
        {
            // Each parameter gets a default, a label, a group and a description. The list
            // parameters start empty, so nothing is copied until instrument pairs are configured.
            SubClientCode =
                new ParamOptimization
                ("", "Доп.Клиент код",
                    false, "Дополнительные параметры", "Klient код субсчета");
            SubAccount =
                new ParamOptimization
                ("", "Доп.Субаккаунт",
                    false, "Дополнительные параметры", "Номер саб счета");
            MasterAccountIsLotSize =
                new ParamOptimization(false, "Тип инструментов мастер счета",
                    "Дополнительные параметры", "Доп.Тип инструменат мастер счета");
            SubAccountIsLotSize =
                new ParamOptimization(false, "Тип инструметов субсчета",
                    "Дополнительные параметры", "Доп.Тип инструметов субсчета");
            // Defaults to true, which makes SetDirPos treat every order as opening.
            IsCopyDealsWithOutDetectedClose =
                new ParamOptimization(true, "Копировать сделки без обнаружения закрывающей сделкиже", "Дополнительные параметры", "Доп.Копировать сделки без обнаружения закрывающей сделки");
            // Defaults to copying by orders. The list holds both choices that Execute compares
            // against.
            TypeCopy =
                new ParamOptimization(CfgModulEldaTro.CopyOpen, new List<string> { CfgModulEldaTro.CopyDeal, CfgModulEldaTro.CopyOpen },
                    "Тип копирования", "Параметры", "Тип копирования");
            MasterInstrList = new ParamOptimization("", new List<string>(),
                "Инструменты мастера", "Доп.Параметры расчета объемов", "Инструменты мастера");
            SubInstrList = new ParamOptimization("", new List<string>(),
                "Инструменты дочернего", "Доп.Параметры расчета объемов", "Инструменты дочернего");
            TypeTorgList = new ParamOptimization("", new List<string>(),
                "Тип торгов", "Доп.Параметры расчета объемов", "Тип торгов");
            TypeVolumeList = new ParamOptimization("", new List<string>(),
                "Тип расчета объема", "Доп.Параметры расчета объемов", "Тип расчета объема");
            VolumeList = new ParamOptimization("", new List<double>(),
                "Объем", "Доп.Параметры расчета объемов", "Объем");
            TypeDirectionList = new ParamOptimization("", new List<string>(),
                "Тип торгуемых сторон", "Доп.Параметры расчета объемов", "Тип торгуемых сторон");
            SlippageList = new ParamOptimization("", new List<int>(),
                "Сколько пунктов сдвига в лимитных ордерах", "Доп.Параметры работы", "Сколько пунктов сдвига в лимитных ордерах");
            // Created before any Execute pass, so the follow-up loop always has a list to walk.
            _activeOrders = new List<OrdersActive>();
            // Called last, after every parameter field has been assigned.
            RaiseParamOptimization();
        }
        #endregion

        #region Вложенные классы
        /// <summary>
        /// Pairs a master order with the sub order placed for it. ActiveOrderMaster is swapped for
        /// the latest matching row on each pass.
        /// </summary>
        private class OrdersActive
        {
            public IOrders ActiveOrderMaster { get; set; }

            /// <summary>
            /// The result of BuyAtLimit or ShortAtLimit. Its EntryOrderStatus decides whether to
            /// cancel the sub order or drop the pair.
            /// </summary>
            public IPosition OrdersSubAccount { get; set; }
        }
        #endregion
    }
}
