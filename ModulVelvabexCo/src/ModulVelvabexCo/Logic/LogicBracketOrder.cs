/*
 * Runs a bracket manager around entry stop orders. Each Execute first checks server time and the
 * licence, then copies this instrument's and client's orders, stops and deals from the shared
 * tables into local lists. Each active stop-limit entry with no parent becomes a TradesOpen record
 * in RobotModel.TradeList. On the first pass only, existing active child orders whose ParentId
 * matches a trade's entry Id are attached to that trade. On later passes each trade gets a limit
 * take-profit and a stop-market or trailing stop, priced in whole price steps through
 * GetValuePointOrPercent and GetValueScale; these are replaced once from the real fill price,
 * after which gap cancel and break-even rules may apply.
 */
namespace ModulVelvabexCo.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Adapter.IbTws.Model;
    using ModulJallefenCo.Config;
    using DralaTec;
    using DralaTec.Model;
    using DralaTec.Model.Interfaces;
    using DralaTec.Model.OrderAndStopOrderModels;
    using BelbeNor.Config;
    using BelbeNor.Table;
    using BelbeNor.Models.Orders;
    
    /// <summary>
    /// Логика скрипта
    /// </summary>
    public class LogicBracketOrder : ModulScriptModel
    {
        #region Public

        /// <summary>
        /// Выполнить скрипт
        /// </summary>
        public override void Execute()
        {
            // Расчет параметров робота
            CalcBracketIbTws(); 
        }

        #endregion

        #region Calc bot

        /// <summary>
        /// Read cursors into RobotModel.TableDataForModul.Orders, Stops and Deals. CreateTable
        /// starts copying at these indices and leaves each one at its source count, so a later
        /// incremental call only scans rows added since then, unless CreateTable resets the cursors
        /// to zero.
        /// </summary>
        private int _lastIndexOrder;
        private int _lastIndexStopOrder;
        private int _lastIndexDeal;

        /// <summary>
        /// Does all per-call work in a fixed order: guards, table refresh, registration of new
        /// entry stops, then either the first-pass linking of child orders or the ongoing
        /// management of every trade, and finally the change event. Trades are matched to broker
        /// orders by comparing string Ids with ParentId.ToString(), so a trade's stored Ids must be
        /// in the same text form the adapter gives ParentId.
        /// </summary>
        private void CalcBracketIbTws()
        {
            // A Year of 1 means ServerTime still holds the default DateTime value, so no server
            // time has arrived yet. The pass is skipped because the licence date check and every
            // order timestamp below depend on it.
            if (Service.ServerTime.Year == 1)
                return;
            // The licence must be flagged valid, and its end date must not be earlier than today's
            // server date; an end date equal to today still passes. On failure the robot is
            // stopped and no order is touched in this call.
            if (!Cfg.IsLicense || Cfg.DateTimeEnd.Date < Service.ServerTime.Date)
            {
                RobotStop("Лицензия на модуль закончилась " + Cfg.DateTimeEnd.Date + ". Обратитесь в компанию velvabex.ru для продления");
                return;
            }
            // Refreshes MyTableOrders, MyTableStopOrders and MyTableDeals before they are scanned,
            // so the loops below only see rows for FinInfo.Seccode and RobotModel.ClientCode.
            CreateTable();
            // Set when at least one new TradesOpen is appended, so the change event at the end
            // fires only if the list grew in this call.
            bool isAdd = false;
            // Registers new entries. An active StopOrderModelIbTws with no parent and order type
            // "STP LMT" is treated as a bracket entry placed by hand; other stop types and the
            // children of another order are skipped here.
            for (int i = 0; i < MyTableStopOrders.Count; i++)
            {
                var stop = MyTableStopOrders[i];
                if (stop is StopOrderModelIbTws && stop.Status == CfgBelbeNor.Active)
                {
                    var ibStop = stop as StopOrderModelIbTws;
                    if (ibStop.ParentId == 0 && ibStop.OrderType == "STP LMT")
                    {
                        // Duplicate guard: an entry is added only if no trade already holds its
                        // Number in OpenStopOrderTradeModel. Repeated passes over the same rows,
                        // including full rebuilds of the local tables, therefore add each entry
                        // once.
                        var isCont = false;
                        foreach (var trade in RobotModel.TradeList)
                        {
                            if (trade.OpenStopOrderTradeModel.Number == ibStop.Number)
                            {
                                isCont = true;
                                break;
                            }
                        }
                        if (!isCont)
                        {
                            // Builds the trade from the stop order alone and leaves OpenTradeModel
                            // as the new TradesOpen has it. This is why later code prefers
                            // OpenStopOrderTradeModel whenever that model's status is Active or
                            // Performed.
                            var tradeOpen = new TradesOpen();
                            tradeOpen.Symbol = ibStop.Symbol;
                            tradeOpen.ClassCode = ibStop.ClassCode;
                            tradeOpen.Operation = ibStop.Operation;
                            tradeOpen.OpenStopOrderTradeModel.Number = ibStop.Number;
                            tradeOpen.OpenStopOrderTradeModel.Id = ibStop.Id;
                            tradeOpen.OpenStopOrderTradeModel.Status = ibStop.Status;
                            tradeOpen.OpenStopOrderTradeModel.Seccode = ibStop.Symbol;
                            tradeOpen.OpenStopOrderTradeModel.ClassCode = ibStop.ClassCode;
                            tradeOpen.OpenStopOrderTradeModel.Tag = "";
                            tradeOpen.OpenStopOrderTradeModel.IsHande = true;
                            tradeOpen.OpenStopOrderTradeModel.Price = ibStop.Price;
                            // A stop-limit can report a zero limit Price. In that case the entry
                            // price falls back to AuxPrice, so targets computed from
                            // OpenStopOrderTradeModel.Price are not built off zero; SignalPrice
                            // below still keeps the raw Price.
                            if (tradeOpen.OpenStopOrderTradeModel.Price < 0.000000001)
                                tradeOpen.OpenStopOrderTradeModel.Price = ibStop.AuxPrice;
                            tradeOpen.OpenStopOrderTradeModel.SignalPrice = ibStop.Price;
                            tradeOpen.OpenStopOrderTradeModel.Quantity = ibStop.Quantity;
                            tradeOpen.OpenStopOrderTradeModel.Balance = ibStop.Balance;
                            tradeOpen.OpenStopOrderTradeModel.Operation = ibStop.Operation;
                            // Keeps the broker stop object itself. Every FaProfile lookup further
                            // down casts this reference back to StopOrderModelIbTws.
                            tradeOpen.OpenStopOrderTradeModel.RefOnStopOrder = stop;
                            // Trades are only appended in this method, never removed, so TradeList
                            // grows by one per distinct entry stop Number.
                            RobotModel.TradeList.Add(tradeOpen);
                            isAdd = true;
                        }
                    }
                }
            }

            // _isStart is true only on the first call that gets past the guards. This branch
            // adopts child orders that already exist at the broker instead of sending new ones, so
            // a restart does not create duplicate brackets; the management in the else branch
            // starts on the following call.
            if (_isStart)
            {
                // Active child limit orders (ParentId not zero) become the take-profit of the
                // trade whose entry Id matches; the first matching trade wins and the loop stops
                // there.
                for (int i = 0; i < MyTableOrders.Count; i++)
                {
                    var order = MyTableOrders[i];
                    if (order is OrderModelIbTws && order.Status == CfgBelbeNor.Active)
                    {
                        var ibOrder = order as OrderModelIbTws;
                        if (ibOrder.ParentId != 0)
                        {
                            foreach (var trade in RobotModel.TradeList)
                            {
                                // Either the plain entry Id or the entry stop Id may match, and
                                // both are compared as strings against ParentId.ToString().
                                if (trade.OpenTradeModel.Id == ibOrder.ParentId.ToString() ||
                                    trade.OpenStopOrderTradeModel.Id == ibOrder.ParentId.ToString())
                                {
                                    // Тейк
                                    trade.Account = ibOrder.Account;
                                    trade.ClientCode = ibOrder.ClientCode;
                                    trade.Symbol = ibOrder.Symbol;
                                    trade.ClassCode = ibOrder.ClassCode;

                                    // The child order's Id goes into CloseTradeModel. The
                                    // management branch tests that Id to choose between sending a
                                    // new take-profit and resending this one.
                                    trade.CloseTradeModel.Number = ibOrder.Number;
                                    trade.CloseTradeModel.Id = ibOrder.Id;
                                    trade.CloseTradeModel.Status = ibOrder.Status;
                                    trade.CloseTradeModel.Seccode = ibOrder.Symbol;
                                    trade.CloseTradeModel.ClassCode = ibOrder.ClassCode;
                                    trade.CloseTradeModel.Tag = "";
                                    trade.CloseTradeModel.IsHande = true;
                                    trade.CloseTradeModel.Price = ibOrder.Price;
                                    trade.CloseTradeModel.SignalPrice = ibOrder.Price;
                                    trade.CloseTradeModel.Quantity = ibOrder.Quantity;
                                    trade.CloseTradeModel.Balance = ibOrder.Balance;
                                    trade.CloseTradeModel.Operation = ibOrder.Operation;
                                    trade.CloseTradeModel.RefOnOrder = ibOrder;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Same adoption for active child stops. A stop with TypeStop "TRAIL" fills
                // CloseTrallingProfitTradeModel, any other stop fills CloseStopOrderTradeModel;
                // the empty-Id test later then sees that leg as already placed.
                for (int i = 0; i < MyTableStopOrders.Count; i++)
                {
                    var stop = MyTableStopOrders[i];
                    if (stop is StopOrderModelIbTws && stop.Status == CfgBelbeNor.Active)
                    {
                        var ibStop = stop as StopOrderModelIbTws;
                        if (ibStop.ParentId != 0)
                        {
                            foreach (var trade in RobotModel.TradeList)
                            {
                                if (trade.OpenTradeModel.Id == ibStop.ParentId.ToString() ||
                                    trade.OpenStopOrderTradeModel.Id == ibStop.ParentId.ToString())
                                {
                                    // Стоп
                                    if (ibStop.TypeStop != "TRAIL")
                                    {
                                        trade.Account = ibStop.Account;
                                        trade.ClientCode = ibStop.ClientCode;
                                        trade.Symbol = ibStop.Symbol;
                                        trade.ClassCode = ibStop.ClassCode;
                                        trade.CloseStopOrderTradeModel.Number = ibStop.Number;
                                        trade.CloseStopOrderTradeModel.Id = ibStop.Id;
                                        trade.CloseStopOrderTradeModel.Status = ibStop.Status;
                                        trade.CloseStopOrderTradeModel.Seccode = ibStop.Symbol;
                                        trade.CloseStopOrderTradeModel.ClassCode = ibStop.ClassCode;
                                        trade.CloseStopOrderTradeModel.Tag = "";
                                        trade.CloseStopOrderTradeModel.IsHande = true;
                                        trade.CloseStopOrderTradeModel.Price = ibStop.Price;
                                        trade.CloseStopOrderTradeModel.SignalPrice = ibStop.Price;
                                        trade.CloseStopOrderTradeModel.Quantity = ibStop.Quantity;
                                        trade.CloseStopOrderTradeModel.Balance = ibStop.Balance;
                                        trade.CloseStopOrderTradeModel.Operation = ibStop.Operation;
                                        trade.CloseStopOrderTradeModel.RefOnStopOrder = stop;
                                    }
                                    else
                                    {
                                        trade.Account = ibStop.Account;
                                        trade.ClientCode = ibStop.ClientCode;
                                        trade.Symbol = ibStop.Symbol;
                                        trade.ClassCode = ibStop.ClassCode;
                                        trade.CloseTrallingProfitTradeModel.Number = ibStop.Number;
                                        trade.CloseTrallingProfitTradeModel.Id = ibStop.Id;
                                        trade.CloseTrallingProfitTradeModel.Status = ibStop.Status;
                                        trade.CloseTrallingProfitTradeModel.Seccode = ibStop.Symbol;
                                        trade.CloseTrallingProfitTradeModel.ClassCode = ibStop.ClassCode;
                                        trade.CloseTrallingProfitTradeModel.Tag = "";
                                        trade.CloseTrallingProfitTradeModel.IsHande = true;
                                        // For a trailing stop the activation price is taken from
                                        // TrailStopPrice, and no Price or SignalPrice is set on
                                        // the model.
                                        trade.CloseTrallingProfitTradeModel.PriceActivation = ibStop.TrailStopPrice;
                                        trade.CloseTrallingProfitTradeModel.Quantity = ibStop.Quantity;
                                        trade.CloseTrallingProfitTradeModel.Balance = ibStop.Balance;
                                        trade.CloseTrallingProfitTradeModel.Operation = ibStop.Operation;
                                        trade.CloseTrallingProfitTradeModel.RefOnStopOrder = stop;

                                        // The trailing offset, and whether it is in percent or
                                        // points, are taken from the broker order. Management
                                        // later compares PriceOtstup with StopBefore steps to
                                        // decide whether to resend.
                                        trade.CloseTrallingProfitTradeModel.PriceOtstup = ibStop.OtstupMaxMin;
                                        trade.CloseTrallingProfitTradeModel.TypeOtstup = ibStop.IsPercentOtstupMaxMin ? CfgBelbeNor.StopsTypePricePercent : CfgBelbeNor.StopsTypePricePoint;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Ongoing management, run for each trade on every call after the first. Steps
                // later in the loop body see the Ids, prices and Info mark set by earlier steps in
                // the same pass.
                foreach (var trade in RobotModel.TradeList)
                {
                    // Parameters for the closing legs default to the plain entry order. isBuy is
                    // the closing side, so it is true when the entry was a sell. pos is +1 for a
                    // buy entry and -1 for a sell and is used as the sign of the profit offset.
                    var vol = trade.OpenTradeModel.Quantity;
                    var isBuy = trade.OpenTradeModel.Operation != CfgBelbeNor.Buy;
                    var seccode = trade.OpenTradeModel.Seccode;
                    var classCode = trade.OpenTradeModel.ClassCode;
                    var pos = trade.OpenTradeModel.Operation == CfgBelbeNor.Buy ? 1 : -1;

                    // When the entry stop is active or filled, its quantity, side and instrument
                    // replace the plain entry's values.
                    if (trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Active ||
                        trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Performed)
                    {
                        vol = trade.OpenStopOrderTradeModel.Quantity;
                        isBuy = trade.OpenStopOrderTradeModel.Operation != CfgBelbeNor.Buy;
                        seccode = trade.OpenStopOrderTradeModel.Seccode;
                        classCode = trade.OpenStopOrderTradeModel.ClassCode;
                        pos = trade.OpenStopOrderTradeModel.Operation == CfgBelbeNor.Buy ? 1 : -1;
                    }

                    #region Гэп

                    // Gap cancel applies only to IbTws securities and only when UseCancelGap is
                    // on.
                    if (FinInfo.Security is SecurityIbTwsModel && UseCancelGap.ValueBool)
                    {
                        // The gap check only runs from 8 March to 1 November of the current year
                        // and inside a time-of-day window, measured on a clock shifted three hours
                        // from UTC.
                        var nyTime = DateTime.Now.ToUniversalTime().AddHours(3);

                        // переход на летнее
                        if ((new DateTime(nyTime.Year, 3, 8).Date <= nyTime.Date)
                            && (nyTime.Date < new DateTime(nyTime.Year, 11, 1).Date)
                            && (new DateTime(2021, 3, 8, 16, 30, 0).TimeOfDay <= nyTime.TimeOfDay)
                            && (nyTime.TimeOfDay < new DateTime(2021, 11, 1, 23, 0, 0).TimeOfDay))
                        {
                            // Needs a positive last price. A long entry stop that is still active
                            // is cancelled once the last price is more than GapCancel steps above
                            // its price; a short one is cancelled once the last price is more than
                            // that many steps below. Example: long stop at 50.00, GapCancel 10,
                            // MinStep 0.01 cancels once the last price exceeds 50.10.
                            if (FinInfo.Security.LastPrice > CfgBelbeNor.MyEpsilon)
                            {
                                // Если в лонге
                                if (trade.OpenStopOrderTradeModel.Operation == CfgBelbeNor.Buy &&
                                    FinInfo.Security.LastPrice > (trade.OpenStopOrderTradeModel.Price + GapCancel.Value * FinInfo.Security.MinStep) &&
                                    trade.OpenStopOrderTradeModel.Status == Adapter.Config.ConfigTermins.Active)
                                {
                                    AddLogRobot("Снятие лонг " + trade.OpenStopOrderTradeModel.Operation + "  " +
                                                FinInfo.Security.LastPrice + ">" +
                                                (trade.OpenStopOrderTradeModel.Price + GapCancel.Value * FinInfo.Security.MinStep) +
                                                " цена исп.=" + trade.OpenStopOrderTradeModel.PriceFilled +
                                                " цена = " + trade.OpenTradeModel.Price);
                                    // Cancels the entry through KillStopOrderOpen with the trade's
                                    // position, passing the reason text.
                                    KillStopOrderOpen(0, trade.PositionTrade, "Отмена при гэпе");
                                }
                                // Если в шорте
                                if (trade.OpenStopOrderTradeModel.Operation != CfgBelbeNor.Buy &&
                                    FinInfo.Security.LastPrice < (trade.OpenStopOrderTradeModel.Price - GapCancel.Value * FinInfo.Security.MinStep) &&
                                    trade.OpenStopOrderTradeModel.Status == Adapter.Config.ConfigTermins.Active)
                                {
                                    AddLogRobot("Снятие шорт " + trade.OpenStopOrderTradeModel.Operation + "  " +
                                                FinInfo.Security.LastPrice + "<" +
                                                (trade.OpenStopOrderTradeModel.Price - GapCancel.Value * FinInfo.Security.MinStep) +
                                                " цена исп.=" + trade.OpenStopOrderTradeModel.PriceFilled +
                                                " цена = " + trade.OpenTradeModel.Price);

                                    KillStopOrderOpen(0, trade.PositionTrade, "Отмена при гэпе");
                                }
                            }
                        }
                    }
                    #endregion

                    // Before-fill phase. It runs while the trade is not marked "Final" and its
                    // entry is still active. Targets come from the entry's order price and the
                    // Before parameters, so changing those parameters moves the pending bracket on
                    // the next call.
                    if (trade.Info != "Final")
                        if (trade.OpenTradeModel.Status == CfgBelbeNor.Active || 
                            trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Active)
                        {
                            var userID = trade.OpenTradeModel.Id;
                            // Profit is offset in the trade's direction and stop against it, both
                            // counted in price steps. Example: entry 100.00, ProfitBefore 100,
                            // StopBefore 50, MinStep 0.01 and a long (pos 1) give profit 101.00
                            // and stop 99.50; a short mirrors both. Math.Abs keeps a negative
                            // StopBefore from flipping the stop to the profit side.
                            var profit = GetValuePointOrPercent(trade.OpenTradeModel.Price, ProfitBefore.Value, "",  FinInfo, pos);
                            var stop = GetValuePointOrPercent(trade.OpenTradeModel.Price, Math.Abs(StopBefore.Value), "", FinInfo, -pos);
                            // An active entry stop supplies both the prices and userID, the value
                            // each close order carries in UserParam.
                            if (trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Active)
                            {
                                userID = trade.OpenStopOrderTradeModel.Id;
                                profit = GetValuePointOrPercent(trade.OpenStopOrderTradeModel.Price, ProfitBefore.Value, "", FinInfo, pos);
                                stop = GetValuePointOrPercent(trade.OpenStopOrderTradeModel.Price, Math.Abs(StopBefore.Value), "", FinInfo, -pos);
                            }

                            // No take-profit Id yet, so a new limit order is sent at the profit
                            // price. The Id returned by SendOrder is stored, which moves later
                            // passes to the resend path, and the status is set to Unknown.
                            if (string.IsNullOrEmpty(trade.CloseTradeModel.Id))
                            {
                                var ord = new SimpleOrderModel()
                                {
                                    Qty = vol,
                                    IsBuy = isBuy,
                                    Symbol = seccode,
                                    ClassCode = classCode,
                                    OrderPrice = profit,
                                    TypeOrders = CfgBelbeNor.EnumTypeOrders.Limit,
                                    UserParam = userID,
                                    Account = RobotModel.Account,
                                    ClientCode = RobotModel.ClientCode,
                                };
                                var ibOrder = new IbTwsParamSetting();
                                // FaProfile is copied from the entry stop so the close order uses
                                // the same profile. This cast needs RefOnStopOrder to be a
                                // StopOrderModelIbTws, as it is for trades registered above.
                                ibOrder.FaProfile = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                                ord.IbTwsOrder = ibOrder;
                                trade.CloseTradeModel.Id = SendOrder(ord);
                                trade.CloseTradeModel.SignalDate = Service.ServerTime;
                                trade.CloseTradeModel.Date = Service.ServerTime;
                                trade.CloseTradeModel.DateLocal = DateTime.UtcNow;
                                trade.CloseTradeModel.Status = CfgBelbeNor.Unknown;
                                trade.CloseTradeModel.Price = profit;
                                trade.CloseTradeModel.SignalPrice = trade.CloseTradeModel.Price;
                                AddLogRobot("Выставление профита до");
                            }
                            else if (!string.IsNullOrEmpty(trade.CloseTradeModel.Id) && trade.CloseTradeModel.Price > 0.0000000001 && trade.CloseTradeModel.Price != profit)
                            {
                                var ord = new SimpleOrderModel()
                                {
                                    Qty = vol,
                                    IsBuy = isBuy,
                                    Symbol = seccode,
                                    ClassCode = classCode,
                                    OrderPrice = profit,
                                    TypeOrders = CfgBelbeNor.EnumTypeOrders.Limit,
                                    UserParam = userID + ";" + trade.CloseTradeModel.Id,
                                    Account = RobotModel.Account,
                                    ClientCode = RobotModel.ClientCode,
                                };
                                var ibOrder = new IbTwsParamSetting();
                                ibOrder.FaProfile = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                                AddLogRobot("Изменение профита до ");
                                ord.IbTwsOrder = ibOrder;
                                SendOrder(ord);
                                trade.CloseTradeModel.Date = Service.ServerTime;
                                trade.CloseTradeModel.SignalDate = Service.ServerTime;
                                trade.CloseTradeModel.DateLocal = DateTime.UtcNow;
                                trade.CloseTradeModel.Status = CfgBelbeNor.Unknown;
                                trade.CloseTradeModel.Price = profit;
                                trade.CloseTradeModel.SignalPrice = trade.CloseTradeModel.Price;
                            }

                            // Если не использую треил тогда ставлю стоп
                            if (string.IsNullOrEmpty(trade.CloseStopOrderTradeModel.Id) &&
                                string.IsNullOrEmpty(trade.CloseTrallingProfitTradeModel.Id))
                            {
                                // Trailing variant: the trail distance is StopBefore whole steps
                                // (ValueInt) times MinStep, for example 50 × 0.01 = 0.50, passed
                                // in AuxPrice with TypeOrder "TRAIL". The order type from the
                                // initializer is replaced by Stop before sending, and PriceOtstup
                                // records the distance for the change check below.
                                if (UseTrail.ValueBool)
                                {
                                    // Стоп
                                    var ord = new SimpleOrderModel()
                                    {
                                        Qty = vol,
                                        IsBuy = isBuy,
                                        Symbol = seccode,
                                        ClassCode = classCode,
                                        TypeOrders = CfgBelbeNor.EnumTypeOrders.StopMarket,
                                        UserParam = userID,
                                        Account = RobotModel.Account,
                                        ClientCode = RobotModel.ClientCode
                                    };
                                    var ibOrder = new IbTwsParamSetting();
                                    ibOrder.AuxPrice = StopBefore.ValueInt * FinInfo.Security.MinStep;
                                    ibOrder.TypeOrder = "TRAIL";
                                    ibOrder.FaProfile = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                                    AddLogRobot("Выставление TRAIL до");

                                    ord.TypeOrders = CfgBelbeNor.EnumTypeOrders.Stop;
                                    ord.IbTwsOrder = ibOrder;
                                    trade.CloseTrallingProfitTradeModel.Id = SendOrder(ord);
                                    trade.CloseTrallingProfitTradeModel.Date = Service.ServerTime;
                                    trade.CloseTrallingProfitTradeModel.SignalDate = Service.ServerTime;
                                    trade.CloseTrallingProfitTradeModel.DateLocal = DateTime.UtcNow;
                                    trade.CloseTrallingProfitTradeModel.Status = CfgBelbeNor.Unknown;
                                    trade.CloseTrallingProfitTradeModel.PriceOtstup = StopBefore.ValueInt * FinInfo.Security.MinStep;
                                }
                                else
                                {
                                    // Plain stop-market at the computed stop price, with StopPrice
                                    // and StopFilled both set to it. The stored price lets a later
                                    // change of StopBefore be detected.
                                    var ibOrder = new IbTwsParamSetting();
                                    ibOrder.FaProfile = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                                    AddLogRobot("Выставление стоп до");

                                    trade.CloseStopOrderTradeModel.Id = SendOrder(new SimpleOrderModel()
                                    {
                                        Qty = vol,
                                        IsBuy = isBuy,
                                        Symbol = seccode,
                                        ClassCode = classCode,
                                        StopPrice = stop,
                                        StopFilled = stop,
                                        TypeOrders = CfgBelbeNor.EnumTypeOrders.StopMarket,
                                        UserParam = userID,
                                        Account = RobotModel.Account,
                                        ClientCode = RobotModel.ClientCode,
                                        IbTwsOrder = ibOrder
                                    });
                                    trade.CloseStopOrderTradeModel.SignalDate = Service.ServerTime;
                                    trade.CloseStopOrderTradeModel.Date = Service.ServerTime;
                                    trade.CloseStopOrderTradeModel.DateLocal = DateTime.UtcNow;
                                    trade.CloseStopOrderTradeModel.Status = CfgBelbeNor.Unknown;
                                    trade.CloseStopOrderTradeModel.Price = stop;
                                    trade.CloseStopOrderTradeModel.SignalPrice = stop;
                                }
                            }
                            else
                            {
                                // Стоп
                                if (!string.IsNullOrEmpty(trade.CloseStopOrderTradeModel.Id) && trade.CloseStopOrderTradeModel.Price > 0.0000000001 && trade.CloseStopOrderTradeModel.Price != stop)
                                {
                                    var ibOrder = new IbTwsParamSetting();
                                    ibOrder.FaProfile = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                                    AddLogRobot("Изменение стоп до");

                                    trade.CloseStopOrderTradeModel.Id = SendOrder(new SimpleOrderModel()
                                    {
                                        Qty = vol,
                                        IsBuy = isBuy,
                                        Symbol = seccode,
                                        ClassCode = classCode,
                                        StopPrice = stop,
                                        StopFilled = stop,
                                        TypeOrders = CfgBelbeNor.EnumTypeOrders.StopMarket,
                                        UserParam = userID + ";" + trade.CloseStopOrderTradeModel.Id,
                                        Account = RobotModel.Account,
                                        ClientCode = RobotModel.ClientCode,
                                        IbTwsOrder = ibOrder
                                    });
                                    trade.CloseStopOrderTradeModel.SignalDate = Service.ServerTime;
                                    trade.CloseStopOrderTradeModel.Date = Service.ServerTime;
                                    trade.CloseStopOrderTradeModel.DateLocal = DateTime.UtcNow;
                                    trade.CloseStopOrderTradeModel.Status = CfgBelbeNor.Unknown;
                                    trade.CloseStopOrderTradeModel.Price = stop;
                                    trade.CloseStopOrderTradeModel.SignalPrice = stop;
                                }

                                // The trailing stop exists and its stored distance differs from
                                // StopBefore steps × MinStep. The TRAIL order is resent with the
                                // new distance, and the returned Id is kept.
                                if (!string.IsNullOrEmpty(trade.CloseTrallingProfitTradeModel.Id) && trade.CloseTrallingProfitTradeModel.PriceOtstup > 0.0000000001 
                                    && trade.CloseTrallingProfitTradeModel.PriceOtstup != (StopBefore.ValueInt * FinInfo.Security.MinStep))
                                {
                                    var ord = new SimpleOrderModel()
                                    {
                                        Qty = vol,
                                        IsBuy = isBuy,
                                        Symbol = seccode,
                                        ClassCode = classCode,
                                        TypeOrders = CfgBelbeNor.EnumTypeOrders.StopMarket,
                                        UserParam = userID + ";" + trade.CloseTrallingProfitTradeModel.Id,
                                        Account = RobotModel.Account,
                                        ClientCode = RobotModel.ClientCode
                                    };
                                    var ibOrder = new IbTwsParamSetting();
                                    ibOrder.AuxPrice = StopBefore.ValueInt * FinInfo.Security.MinStep;
                                    ibOrder.TypeOrder = "TRAIL";
                                    ibOrder.FaProfile = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                                    AddLogRobot("Изменение TRAIL до");

                                    ord.TypeOrders = CfgBelbeNor.EnumTypeOrders.Stop;
                                    ord.IbTwsOrder = ibOrder;
                                    trade.CloseTrallingProfitTradeModel.Id = SendOrder(ord);
                                    trade.CloseTrallingProfitTradeModel.Date = Service.ServerTime;
                                    trade.CloseTrallingProfitTradeModel.SignalDate = Service.ServerTime;
                                    trade.CloseTrallingProfitTradeModel.DateLocal = DateTime.UtcNow;
                                    trade.CloseTrallingProfitTradeModel.Status = CfgBelbeNor.Unknown;
                                    trade.CloseTrallingProfitTradeModel.PriceOtstup = StopBefore.ValueInt * FinInfo.Security.MinStep;
                                }
                            }
                        }

                    if ((trade.OpenTradeModel.Status == CfgBelbeNor.Performed ||
                         trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Performed) ||
                        trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Active)
                    {
                        // Resizing from the real fill happens once. It needs a take-profit already
                        // sent, no "Final" mark yet, and a known fill price (RealPriceEnter above
                        // zero; an entry not yet filled has no position and no fill price).
                        if (!string.IsNullOrEmpty(trade.CloseTradeModel.Id) && string.IsNullOrEmpty(trade.Info) && trade.PositionTrade?.Statistic.RealPriceEnter > 0.0000001)
                        {
                            // Targets are recomputed from the real entry price with ProfitAfter
                            // and StopAfter instead of the order price. Example: a long filled at
                            // 100.05 with ProfitAfter 60, StopAfter 20 and MinStep 0.01 gives
                            // profit 100.65 and stop 99.85.
                            var userID = trade.OpenTradeModel.Id;
                            var profit = GetValuePointOrPercent(trade.PositionTrade.Statistic.RealPriceEnter, ProfitAfter.Value, "", FinInfo, pos);
                            var stop = GetValuePointOrPercent(trade.PositionTrade.Statistic.RealPriceEnter, Math.Abs(StopAfter.Value), "", FinInfo, -pos);
                            // The prices come from the fill price in both cases; only userID
                            // depends on which entry model is in use.
                            if (trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Active || trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Performed)
                            {
                                userID = trade.OpenStopOrderTradeModel.Id;
                                profit = GetValuePointOrPercent(trade.PositionTrade.Statistic.RealPriceEnter, ProfitAfter.Value, "", FinInfo, pos);
                                stop = GetValuePointOrPercent(trade.PositionTrade.Statistic.RealPriceEnter, Math.Abs(StopAfter.Value), "", FinInfo, -pos);
                            }
                            // Marking the trade "Final" before sending keeps this block and the
                            // before-fill block from running for it again, and it enables the
                            // break-even step.
                            trade.Info = "Final";

                            AddLogRobot("Изменение профит после");
                            // FaProfile is read once from the entry stop and reused for every
                            // order sent in this block.
                            var fa = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                            var ord = new SimpleOrderModel()
                            {
                                Qty = vol,
                                IsBuy = isBuy,
                                Symbol = seccode,
                                ClassCode = classCode,
                                OrderPrice = profit,
                                TypeOrders = CfgBelbeNor.EnumTypeOrders.Limit,
                                UserParam = userID + ";" + trade.CloseTradeModel.Id,
                                Account = RobotModel.Account,
                                ClientCode = RobotModel.ClientCode,
                                IbTwsOrder =
                                new IbTwsParamSetting()
                                {
                                    FaProfile = fa,
                                }
                            };
                            // Scaled take-profit, used only when StepVol and Step are positive and
                            // ProfitVol is below 100. The first level is ProfitVol percent of the
                            // entry stop quantity, each further level is StepVol percent, and
                            // levels are Step price steps apart. Example: quantity 200, ProfitVol
                            // 50, StepVol 25, Step 10, MinStep 0.01 give 100 at the first level,
                            // then 50 per level every 0.10. The int casts truncate, so a small
                            // quantity can give a size of 0.
                            if (StepVol.ValueInt > 0 && Step.ValueInt > 0 && ProfitVol.ValueInt < 100)
                            {
                                var volBig = new IbTwsParamSetting()
                                {
                                    ScaleInitLevelSize = (int)((trade.OpenStopOrderTradeModel.Quantity / 100.0) * ProfitVol.ValueInt),
                                    ScaleSubsLevelSize = (int)((trade.OpenStopOrderTradeModel.Quantity / 100.0) * StepVol.ValueInt),
                                    ScalePriceIncrement = Step.ValueInt * FinInfo.Security.MinStep,
                                    FaProfile = fa,
                                };
                                // This replaces the IbTwsOrder built above, and the replacement
                                // keeps the same FaProfile.
                                ord.IbTwsOrder = volBig;
                            }
                            // The new take-profit Id replaces the old one, which went out in
                            // UserParam after ';'.
                            trade.CloseTradeModel.Id = SendOrder(ord);
                            trade.CloseTradeModel.SignalDate = Service.ServerTime;
                            trade.CloseTradeModel.Date = Service.ServerTime;
                            trade.CloseTradeModel.DateLocal = DateTime.UtcNow;
                            trade.CloseTradeModel.Status = CfgBelbeNor.Unknown;
                            trade.CloseTradeModel.Price = profit;
                            trade.CloseTradeModel.SignalPrice = trade.CloseTradeModel.Price;

                            // Depending on UseTrail, the stop leg is resent either as TRAIL with
                            // StopAfter steps or as a stop-market at the after-fill stop price.
                            // Each carries the current Id of its own kind after ';'.
                            if (UseTrail.ValueBool)
                            {
                                // Трейл
                                ord = new SimpleOrderModel()
                                {
                                    Qty = vol,
                                    IsBuy = isBuy,
                                    Symbol = seccode,
                                    ClassCode = classCode,
                                    TypeOrders = CfgBelbeNor.EnumTypeOrders.StopMarket,
                                    UserParam = userID + ";" + trade.CloseTrallingProfitTradeModel.Id,
                                    Account = RobotModel.Account,
                                    ClientCode = RobotModel.ClientCode
                                };
                                var ibOrder = new IbTwsParamSetting();
                                ibOrder.AuxPrice = StopAfter.ValueInt * FinInfo.Security.MinStep;
                                ibOrder.TypeOrder = "TRAIL";
                                ibOrder.FaProfile = fa;

                                AddLogRobot("Изменение TRAIL после");


                                ord.TypeOrders = CfgBelbeNor.EnumTypeOrders.Stop;
                                ord.IbTwsOrder = ibOrder;
                                // The returned trailing Id and the StopAfter distance are stored.
                                trade.CloseTrallingProfitTradeModel.Id = SendOrder(ord);
                                trade.CloseTrallingProfitTradeModel.Date = Service.ServerTime;
                                trade.CloseTrallingProfitTradeModel.SignalDate = Service.ServerTime;
                                trade.CloseTrallingProfitTradeModel.DateLocal = DateTime.UtcNow;
                                trade.CloseTrallingProfitTradeModel.Status = CfgBelbeNor.Unknown;
                                trade.CloseTrallingProfitTradeModel.PriceOtstup = StopAfter.ValueInt * FinInfo.Security.MinStep;
                            }
                            else
                            {
                                AddLogRobot("Изменение стоп после");

                                // Стоп
                                ord = new SimpleOrderModel()
                                {
                                    Qty = vol,
                                    IsBuy = isBuy,
                                    Symbol = seccode,
                                    ClassCode = classCode,
                                    StopPrice = stop,
                                    StopFilled = stop,
                                    TypeOrders = CfgBelbeNor.EnumTypeOrders.StopMarket,
                                    UserParam = userID + ";" + trade.CloseStopOrderTradeModel.Id,
                                    Account = RobotModel.Account,
                                    ClientCode = RobotModel.ClientCode,
                                    IbTwsOrder =
                                        new IbTwsParamSetting()
                                        {
                                            FaProfile = fa,
                                        }
                                };
                                // The returned stop Id and the after-fill stop price are stored,
                                // and the break-even check reads both.
                                trade.CloseStopOrderTradeModel.Id = SendOrder(ord);
                                trade.CloseStopOrderTradeModel.Date = Service.ServerTime;
                                trade.CloseStopOrderTradeModel.SignalDate = Service.ServerTime;
                                trade.CloseStopOrderTradeModel.DateLocal = DateTime.UtcNow;
                                trade.CloseStopOrderTradeModel.Status = CfgBelbeNor.Unknown;
                                trade.CloseStopOrderTradeModel.Price = stop;
                                trade.CloseStopOrderTradeModel.SignalPrice = stop;
                            }
                        }
                    }

                    // Break-even applies only to a plain stop on a "Final" trade with a known fill
                    // price and last price. It triggers once price has moved Breakeven steps in
                    // the trade's favour. Example: a long filled at 100.00 with Breakeven 20 and
                    // MinStep 0.01 triggers at a last price of 100.20 or more; the short case
                    // triggers at 99.80 or less.
                    if (UseBreakEven.ValueBool)
                        if (!string.IsNullOrEmpty(trade.CloseStopOrderTradeModel.Id) && trade.Info == "Final" &&
                            trade.PositionTrade.Statistic.RealPriceEnter > 0.0000001 && FinInfo.Security.LastPrice > CfgBelbeNor.MyEpsilon &&
                            ((trade.OpenStopOrderTradeModel.Operation == CfgBelbeNor.Buy && trade.PositionTrade.Statistic.RealPriceEnter + (FinInfo.Security.MinStep * Breakeven.ValueInt) <= FinInfo.Security.LastPrice) ||
                             (trade.OpenStopOrderTradeModel.Operation != CfgBelbeNor.Buy && trade.PositionTrade.Statistic.RealPriceEnter - (FinInfo.Security.MinStep * Breakeven.ValueInt) >= FinInfo.Security.LastPrice)))
                        {
                            // As elsewhere, the entry stop's Id replaces the plain entry's Id when
                            // that stop is active or filled.
                            var userId = trade.OpenTradeModel.Id;
                            if (trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Active || trade.OpenStopOrderTradeModel.Status == CfgBelbeNor.Performed)
                            {
                                userId = trade.OpenStopOrderTradeModel.Id;
                            }
                            // A zero offset leaves the fill price itself, snapped to the step
                            // grid; for example 100.004 with MinStep 0.01 becomes 100.00.
                            var newStop = GetValuePointOrPercent(trade.PositionTrade.Statistic.RealPriceEnter, 0, "", FinInfo, -pos);
                            // For either side the stop is resent only while its stored price is
                            // more than 1e-9 away from newStop. The stored price is set to newStop
                            // after sending, so the move is made once.
                            if ((trade.OpenStopOrderTradeModel.Operation == CfgBelbeNor.Buy &&
                                 Math.Abs(trade.CloseStopOrderTradeModel.Price - newStop) > 0.000000001) ||
                                (trade.OpenStopOrderTradeModel.Operation != CfgBelbeNor.Buy &&
                                 Math.Abs(trade.CloseStopOrderTradeModel.Price - newStop) > 0.000000001))
                            {
                                // Logs the fill price, side, trigger level, last price and current
                                // stop price before the move.
                                if (trade.Info == "Final")
                                    AddLogRobot("ID=" + trade.CloseTradeModel.Id + " Цена позиции=" + trade.PositionTrade.Statistic.RealPriceEnter + " isBuy=" + (trade.OpenTradeModel.Operation == CfgBelbeNor.Buy) +
                                                " цена перевода в безубыток=" + (trade.PositionTrade.Statistic.RealPriceEnter + FinInfo.Security.MinStep * Breakeven.Value) +
                                                " текущая цена=" + FinInfo.Security.LastPrice +
                                                " текущая цена стопа=" + trade.CloseStopOrderTradeModel.Price);
                                AddLogRobot("Стоп, перенос в безубыток");
                                var fa = (trade.OpenStopOrderTradeModel.RefOnStopOrder as StopOrderModelIbTws).FaProfile;
                                var ord = new SimpleOrderModel()
                                {
                                    Qty = vol,
                                    IsBuy = isBuy,
                                    Symbol = seccode,
                                    ClassCode = classCode,
                                    StopPrice = newStop,
                                    StopFilled = newStop,
                                    TypeOrders = CfgBelbeNor.EnumTypeOrders.StopMarket,
                                    UserParam = userId + ";" + trade.CloseStopOrderTradeModel.Id,
                                    Account = RobotModel.Account,
                                    ClientCode = RobotModel.ClientCode,
                                    IbTwsOrder =
                                        new IbTwsParamSetting()
                                        {
                                            FaProfile = fa,
                                            UpdateId = trade.CloseStopOrderTradeModel.Id
                                        }
                                };
                                trade.CloseStopOrderTradeModel.Id = SendOrder(ord);
                                trade.CloseStopOrderTradeModel.Date = Service.ServerTime;
                                trade.CloseStopOrderTradeModel.SignalDate = Service.ServerTime;
                                trade.CloseStopOrderTradeModel.DateLocal = DateTime.UtcNow;
                                trade.CloseStopOrderTradeModel.Status = CfgBelbeNor.Unknown;
                                trade.CloseStopOrderTradeModel.Price = newStop;
                                trade.CloseStopOrderTradeModel.SignalPrice = newStop;
                            }
                        }
                }
            }

            // Notifies listeners with the whole TradeList, and only when new entries were
            // registered in this call.
            if (isAdd)
                RobotModel.Raise_AddTradesOpen(RobotModel.TradeList);
            // Cleared after each completed pass, including the first, so the adoption branch runs
            // once per instance. The early returns above leave it set.
            _isStart = false;
        }

        /// <summary>
        /// Local copies of this instrument's and this client's rows from the shared tables. The
        /// setters are public, and CreateTable recreates any list that is null.
        /// </summary>
        public List<IDeals> MyTableDeals { get; set; }

        public List<IOrders> MyTableOrders { get; set; }

        public List<IStop> MyTableStopOrders { get; set; }


        /// <summary>
        /// Fills the local tables from RobotModel.TableDataForModul, copying only rows whose Symbol
        /// equals FinInfo.Seccode and whose ClientCode equals RobotModel.ClientCode.
        /// </summary>
        private void CreateTable()
        {
            // Each list is created only when it is null, so a list assigned from outside is kept
            // until the reset below.
            if (MyTableOrders == null)
                MyTableOrders = new List<IOrders>();
            if (MyTableDeals == null)
                MyTableDeals = new List<IDeals>();
            if (MyTableStopOrders == null)
                MyTableStopOrders = new List<IStop>();
            // Outside pretrade emulation, as long as the order and deal sources have not shrunk
            // below their cursors, the local lists are dropped and rebuilt from index 0 on each
            // call. In emulation the lists are kept and only new rows are appended, unless the
            // stop source has become shorter than its cursor, which also forces a full rebuild.
            if ((!Service.IsPretradeEmulation && _lastIndexOrder <= RobotModel.TableDataForModul.Orders.Count 
                && _lastIndexDeal <= RobotModel.TableDataForModul.Deals.Count)
                || _lastIndexStopOrder > RobotModel.TableDataForModul.Stops.Count)
            {
                MyTableOrders = new List<IOrders>();
                MyTableDeals = new List<IDeals>();
                MyTableStopOrders = new List<IStop>();
                _lastIndexOrder = 0;
                _lastIndexStopOrder = 0;
                _lastIndexDeal = 0;
            }

            // The cursor moves past every scanned row, matched or not, so each row is looked at
            // once per build.
            for (var i = _lastIndexOrder; i < RobotModel.TableDataForModul.Orders.Count; i++)
            {
                if (FinInfo.Seccode == RobotModel.TableDataForModul.Orders[i].Symbol && 
                    RobotModel.TableDataForModul.Orders[i].ClientCode == RobotModel.ClientCode)
                    MyTableOrders.Add(RobotModel.TableDataForModul.Orders[i]);
                _lastIndexOrder = i + 1;
            }
            // Stops use the same filter and cursor rule as orders.
            for (var i = _lastIndexStopOrder; i < RobotModel.TableDataForModul.Stops.Count; i++)
            {
                if (FinInfo.Seccode == RobotModel.TableDataForModul.Stops[i].Symbol 
                    && RobotModel.TableDataForModul.Stops[i].ClientCode == RobotModel.ClientCode)
                    MyTableStopOrders.Add(RobotModel.TableDataForModul.Stops[i]);
                _lastIndexStopOrder = i + 1;
            }

            // Deals are gathered the same way.
            for (var i = _lastIndexDeal; i < RobotModel.TableDataForModul.Deals.Count; i++)
            {
                if (FinInfo.Seccode == RobotModel.TableDataForModul.Deals[i].Symbol && 
                    RobotModel.TableDataForModul.Deals[i].ClientCode == RobotModel.ClientCode)
                    MyTableDeals.Add(RobotModel.TableDataForModul.Deals[i]);
                _lastIndexDeal = i + 1;
            }
        }

        /// <summary>
        /// Returns price moved by pos × valueChange price steps and snapped to the step grid. pos
        /// gives the direction (+1 or -1), and a valueChange of 0 leaves only the rounding.
        /// Example: price 100.00, valueChange 50, MinStep 0.01 and pos -1 give 99.50.
        /// </summary>
        public double GetValuePointOrPercent(double price, double valueChange, string pointOrPercent, IFinInfoInstrument finIfno, int pos)
        {
            var res = 0.0;
                res = GetValueScale(finIfno, price + pos*valueChange*finIfno.Security.MinStep);
            return res;
        }

        /// <summary>
        /// Rounds price to the nearest multiple of MinStep, then rounds again to Accuracy decimals
        /// for fractional steps, or to a whole number for steps of 1 or more; this removes
        /// floating-point noise left by the multiplication. Math.Round uses banker's rounding here,
        /// so an exact half step goes to the even multiple. Example: MinStep 0.01, Accuracy 2,
        /// 100.237 → 10023.7 → 10024 → 100.24; MinStep 5, 1237 → 247.4 → 247 → 1235. A MinStep of 0
        /// gives NaN.
        /// </summary>
        public double GetValueScale(IFinInfoInstrument sec, double price)
        {
            double val;
            if (sec.Security.MinStep < 1)
                val = Math.Round(Math.Round(price / sec.Security.MinStep, 0) * sec.Security.MinStep, sec.Security.Accuracy);
            else
                val = Math.Round(Math.Round(price / sec.Security.MinStep, 0) * sec.Security.MinStep, 0);
            return val;
        }
        #endregion

        #region Настройки

        /// <summary>
        /// Настройки по умолчанию для параметров робота
        /// </summary>
        public override void SetSettingDefault()
        {
            // Default parameters: trading in both directions and no timeframe; the logic above
            // reads order tables and prices, not bars.
            DefaultParamModel.TypeTorg = CfgBelbeNor.TypeTorgLongAndShort;
            DefaultParamModel.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
        }

        /// <summary>
        /// Атрибуты робота.
        /// </summary>
        public override void GetAttributesStratetgy()
        {
            // Descriptive strategy attributes; nothing in this class reads them back.
            DesParamStratetgy.Author = "BrivaVio";
            DesParamStratetgy.Version = "1.0.0.2";
            DesParamStratetgy.DateRelease = "18.12.2019";
            DesParamStratetgy.DateChange = "24.11.2020";
            DesParamStratetgy.Description = "";
            DesParamStratetgy.Change = "";
            DesParamStratetgy.NameStrategy = "BracketOrder IbTws";
        }
        #endregion

        /// <summary>
        /// профит до.
        /// </summary>
        public ParamOptimization ProfitBefore = new ParamOptimization(100, 1, 5, 1.0, "Значение профита до", "", "");

        /// <summary>
        /// стоп до.
        /// </summary>
        public ParamOptimization StopBefore = new ParamOptimization(50, 1, 5, 1.0, "Значение стоп до", "", "");

        /// <summary>
        /// Профит после.
        /// </summary>
        public ParamOptimization ProfitAfter = new ParamOptimization(60, 1, 5, 1.0, "Значение профита после", "", "");

        /// <summary>
        /// Стоп после.
        /// </summary>
        public ParamOptimization StopAfter = new ParamOptimization(20, 1, 5, 1.0, "Значение стоп после", "", "");

        /// <summary>
        /// Объем первый выход профит.
        /// </summary>
        public ParamOptimization ProfitVol = new ParamOptimization(100, 1, 5, 1.0, "ОбъемПрофит", "", "");

        /// <summary>
        /// Шаг профита.
        /// </summary>
        public ParamOptimization Step = new ParamOptimization(0, 1, 5, 1.0, "ШагПрофит", "", "");

        /// <summary>
        /// Шаг объема.
        /// </summary>
        public ParamOptimization StepVol = new ParamOptimization(0, 1, 5, 1.0, "ШагОбъем", "", "");

        /// <summary>
        /// Нужно ли использовать треил.
        /// </summary>
        public ParamOptimization UseTrail = new ParamOptimization(false, "Исп. треил", "Сделка в одном периоде открывается только в одно направление", "");

        /// <summary>
        /// Шагов до отмены.
        /// </summary>
        public ParamOptimization GapCancel = new ParamOptimization(0, 1, 5, 1.0, "Отмена гэпа", "В шагах цены", "");

        /// <summary>
        /// Нужно ли использовать отмену гэпа.
        /// </summary>
        public ParamOptimization UseCancelGap = new ParamOptimization(false, "ИспОтменуГэпа", "", "");

        /// <summary>
        /// Сколько шагов до пробоя выставлять условие на ложный пробой.
        /// </summary>
        public ParamOptimization FalseProboyLevel = new ParamOptimization(0, 1, 5, 1.0, "УровеньЛожногоПробоя", "В шагах цены", "");

        /// <summary>
        /// Нужно ли использовать ложный пробой.
        /// </summary>
        public ParamOptimization UseFalseProboy = new ParamOptimization(false, "ИспЛожныйПробой", "", "");

        /// <summary>
        /// Безубыток, на сколько шагов двигать стоп на безубыток.
        /// </summary>
        public ParamOptimization Breakeven = new ParamOptimization(0, 1, 5, 1.0, "Безубыток", "В шагах цены", "");

        /// <summary>
        /// Нужно ли использовать безубыток.
        /// </summary>
        public ParamOptimization UseBreakEven = new ParamOptimization(false, "ИспБезубыток", "", "");

        /// <summary>
        /// Флаг, что робот первый раз запущен.
        /// </summary>
        private bool _isStart = true;

        /// <summary>
        /// Последне время проверки лицензии.
        /// </summary>
        private DateTime _lastTimeLic;

        /// <summary>
        /// Флаг, могу ли отправить время.
        /// </summary>
        private bool _sendTime;
    }
}
