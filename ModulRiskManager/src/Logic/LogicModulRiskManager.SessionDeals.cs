/*
 * Matches the session's deals against the robot's trade list: a deal either adds to a trade opened
 * by the same order, closes part or all of opposite-side trades on its symbol, or opens a new
 * trade with what is left. Deals are read from _deals starting at _lastIndexDeal, which moves past
 * each deal that completes, so repeated calls pick up only new entries. After a trade changes,
 * SetMiddlePrice has GetMiddlePrice rebuild its volume-weighted open and close prices from the
 * deals recorded on the trade.
 */
using Adapter;
using Adapter.Config;
using Adapter.Quik.Model.Tables;
using ModulRiskManager.Config;
using ModulRiskManager.Models;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Table;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Robot model of Risk manager.
    /// </summary>
    public partial class LogicModulRiskManager : ModulScriptModel
    {
        /// <summary>
        /// Works through unprocessed deals in list order; when it returns early, SendAlertSymbol is
        /// not called and _lastIndexDeal stays on the waiting deal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAllDealsOnSession()
        {
            for (var index = _lastIndexDeal; index < _deals.Count; index++)
            {
                var deal = _deals[index];
                var order = GetOrder(deal);

                if (string.IsNullOrEmpty(order.Number))
                {
                    // A deal whose order is not yet known gets five seconds of server time; until
                    // then the method returns so the same deal is retried on a later call.
                    if (!(deal.DateTrade.AddSeconds(5d) < Service.ServerTime))
                        return;

                    order = new OrderModel();
                    order.Status = CfgBelbeNor.Active;

                    // The order built from the deal is Active while a later deal in the list
                    // carries the same order number, and Performed when this is its last deal.
                    bool isLastDeal = true;
                    for (int i = index + 1; i < _deals.Count; i++)
                    {
                        if (_deals[i].Order == deal.Order)
                        {
                            isLastDeal = false;
                            break;
                        }
                    }

                    if (isLastDeal)
                        order.Status = CfgBelbeNor.Performed;

                    order.Number = deal.Order;
                }

                PositionsAccount positionsAccount = SetPositionAccount(deal);
                // A deal with no position account is skipped; continue bypasses the index update,
                // so the deal is passed over only once a later deal completes, or revisited next
                // call if it is the last.
                if (positionsAccount == null)
                    continue;

                // For the position account's own account with a non-zero entry position, a copy
                // replaces the deal, taking quantity and volume from EnterPos, so the entry in
                // _deals keeps its values.
                if (deal.Account == positionsAccount.FinInfo.Account
                    && Math.Abs(positionsAccount.EnterPos) > CfgBelbeNor.MyEpsilon)
                {
                    var dealCopy = new DealModel();
                    dealCopy.DateTrade = _deals[index].DateTrade;
                    dealCopy.Order = _deals[index].Order;
                    dealCopy.Account = _deals[index].Account;
                    dealCopy.ClassCode = _deals[index].ClassCode;
                    dealCopy.Symbol = _deals[index].Symbol;
                    dealCopy.Operation = _deals[index].Operation;
                    dealCopy.NumberTrade = _deals[index].NumberTrade;
                    dealCopy.Price = _deals[index].Price;
                    dealCopy.Quantity = positionsAccount.EnterPos;
                    dealCopy.Comment = _deals[index].Comment;
                    dealCopy.ClientCode = _deals[index].ClientCode;
                    dealCopy.Volume = _deals[index].Price * positionsAccount.EnterPos;
                    deal = dealCopy;
                }

                CheckDeal(deal);

                bool isFirst = true;
                // qty is the amount applied to the current trade and remainder what is left after
                // it; both start at the deal's absolute size.
                double qty = Math.Abs(deal.Quantity);
                double remainder = Math.Abs(deal.Quantity);

                foreach (TradesOpen trade in RobotModel.TradeList)
                {
                    if (trade.OpenTradeModel.Seccode != deal.Symbol)
                        continue;

                    // An empty close comment marks a trade that takes no more deals. It is set
                    // when a trade is fully closed; a newly created trade has none (null).
                    if (trade.CloseTradeModel.Tag == "")
                        continue;

                    // A trade opened by this same order absorbs the deal on its own side: Quantity
                    // and Balance grow by the signed deal quantity, and isFirst is cleared so no
                    // new trade is opened for it.
                    if (trade.OpenTradeModel.Number == deal.Order)
                    {
                        if (deal.Operation != trade.OpenTradeModel.Operation)
                            continue;

                        trade.OpenTradeModel.Quantity = trade.OpenTradeModel.Quantity + deal.Quantity;
                        trade.OpenTradeModel.Balance = trade.OpenTradeModel.Balance + deal.Quantity;
                        trade.OpenTradeModel.Status = order.Status;
                        AddDealOpen(trade, deal, 0d);
                        isFirst = false;
                        continue;
                    }

                    // Only deals on the opposite side can close a trade, and only while closed
                    // quantity is below open quantity. Quantity holds what the deals filled;
                    // Balance is the order's unfilled remainder, which the terminal updates.
                    if (deal.Operation == trade.OpenTradeModel.Operation)
                        continue;

                    if (!(trade.CloseTradeModel.Quantity < trade.OpenTradeModel.Quantity))
                        continue;

                    // Example: qty 10 against open 6 and closed 2 leaves 4 to close here, so qty
                    // becomes 4 and remainder 6; with qty 3 the whole deal fits and remainder is
                    // 0.
                    if (qty > Math.Round(trade.OpenTradeModel.Quantity - trade.CloseTradeModel.Quantity, CfgBelbeNor.RoundTo))
                    {
                        remainder = Math.Round(qty - (trade.OpenTradeModel.Quantity - trade.CloseTradeModel.Quantity), CfgBelbeNor.RoundTo);
                        qty = Math.Round(trade.OpenTradeModel.Quantity - trade.CloseTradeModel.Quantity, CfgBelbeNor.RoundTo);
                    }
                    else
                    {
                        remainder = 0d;
                    }

                    trade.CloseTradeModel.Quantity = Math.Round(trade.CloseTradeModel.Quantity + qty, CfgBelbeNor.RoundTo);
                    trade.CloseTradeModel.Balance = Math.Round(trade.CloseTradeModel.Balance + qty, CfgBelbeNor.RoundTo);
                    trade.CloseTradeModel.Status = Adapter.Config.ConfigTermins.Active;

                    // When closed quantity reaches open quantity within MyEpsilon both sides
                    // become Performed and the empty Tag keeps later deals off this trade.
                    if (Math.Abs(trade.CloseTradeModel.Quantity - trade.OpenTradeModel.Quantity) < CfgBelbeNor.MyEpsilon)
                    {
                        trade.CloseTradeModel.Status = Adapter.Config.ConfigTermins.Performed;
                        trade.OpenTradeModel.Status = Adapter.Config.ConfigTermins.Performed;
                        trade.CloseTradeModel.Tag = "";
                    }

                    // Only the first closing order's number is kept; later partial closes leave it
                    // unchanged.
                    if (string.IsNullOrEmpty(trade.CloseTradeModel.Number))
                        trade.CloseTradeModel.Number = order.Number;

                    trade.CloseTradeModel.Seccode = deal.Symbol;
                    trade.CloseTradeModel.Date = deal.DateTrade;
                    trade.CloseTradeModel.Price = deal.Price;
                    trade.CloseTradeModel.Operation = deal.Operation;
                    trade.CloseTypeOrder = "70";

                    AddDealClose(trade, deal, qty);
                    SetMiddlePrice(trade);

                    // The leftover carries on to the next matching trade, and the loop ends once
                    // nothing is left.
                    qty = Math.Round(remainder, CfgBelbeNor.RoundTo);

                    if (Math.Abs(remainder) < CfgBelbeNor.MyEpsilon)
                        break;
                }

                // A new trade opens when no trade of the same order took the deal and quantity is
                // left after closing, e.g. a sell of 10 against a buy trade with 4 still open
                // closes 4 and opens a new sell trade of 6.
                if (isFirst && remainder > 0d)
                {
                    var item = new TradesOpen();
                    item.OpenTradeModel.Status = order.Status;
                    item.OpenTradeModel.Number = order.Number;
                    item.OpenTradeModel.Seccode = deal.Symbol;
                    item.OpenTradeModel.Balance = qty;
                    item.OpenTradeModel.Quantity = qty;
                    item.OpenTradeModel.Date = deal.DateTrade;
                    item.OpenTradeModel.Price = deal.Price;
                    item.OpenTradeModel.Operation = deal.Operation;
                    item.OpenTypeOrder = "60";

                    item.FinInfo = new FinInfoInstrument();
                    item.FinInfo.Seccode = positionsAccount.Symbol;
                    // Security and financial parameters are set on FinInfo before AddDealOpen and
                    // the commission call that follow.
                    SetParamSecurity(item.FinInfo);
                    SetParamFinInfo(item.FinInfo);

                    AddDealOpen(item, deal, qty);
                    item.FinInfo.SetComissionOnConatract(RobotModel, CfgModulRm.MainSetting);

                    RobotModel.TradeList.Add(item);
                    SetMiddlePrice(item);
                    item.CloseTradeModel.Tag = null;
                    RobotModel.Raise_AddTradesOpen(RobotModel.TradeList);
                }

                _lastIndexDeal = index + 1;
            }

            SendAlertSymbol();
        }

        /// <summary>
        /// Recomputes average prices only while the trade, its stop order or its trailing profit
        /// order still has a positive quantity or balance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMiddlePrice(TradesOpen item)
        {
            if (item.OpenTradeModel.Quantity > 0d || item.OpenStopOrderTradeModel.Balance > 0d || item.OpenTrallingProfitTradeModel.Balance > 0d)
            {
                // The open average is rebuilt only when deals were added since the last rebuild,
                // tracked by CountDealsForMiddle; the close average is rebuilt on every call while
                // the close balance is positive.
                if (item.CountDealsForMiddle != item.Deals.Count)
                {
                    GetMiddlePrice(item, true);
                    item.CountDealsForMiddle = item.Deals.Count;
                }

                if (item.CloseTradeModel.Balance > 0d)
                {
                    GetMiddlePrice(item, false);
                }
            }
        }

        /// <summary>
        /// Computes a volume-weighted average over deals whose Direction marks them as opening
        /// (isOpen) or closing, and writes it with the total to the open or close fields of the
        /// trade; e.g. 2 at 100 and 3 at 110 give 530 / 5 = 106.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetMiddlePrice(TradesOpen item, bool isOpen)
        {
            var dealsOpenCloses = item.Deals;
            double middlePrice = 0d, qty = 0d, SumValue = 0d;
            for (int i = 0; i < dealsOpenCloses.Count; i++)
            {
                if (isOpen)
                {
                    if (dealsOpenCloses[i].Direction == Adapter.Config.ConfigTermins.DirectionOpenLong
                        || dealsOpenCloses[i].Direction == Adapter.Config.ConfigTermins.DirectionOpenShort
                        || dealsOpenCloses[i].Direction == Adapter.Config.ConfigTermins.DealOpen)
                    {
                        qty += dealsOpenCloses[i].QuantityDeal;
                        SumValue += dealsOpenCloses[i].QuantityDeal * dealsOpenCloses[i].PriceDeal;
                    }
                }
                else
                {
                    if (dealsOpenCloses[i].Direction == Adapter.Config.ConfigTermins.DirectionCloseLong
                        || dealsOpenCloses[i].Direction == Adapter.Config.ConfigTermins.DirectionCloseShort
                        || dealsOpenCloses[i].Direction == Adapter.Config.ConfigTermins.DealClose)
                    {
                        qty += dealsOpenCloses[i].QuantityDeal;
                        SumValue += dealsOpenCloses[i].QuantityDeal * dealsOpenCloses[i].PriceDeal;
                    }
                }
            }

            // The total is rounded to RoundTo before dividing, while the summed value is not; with
            // no matching deals both quantity and price are stored as 0.
            qty = Math.Round(qty, CfgBelbeNor.RoundTo);

            if (qty > 0d)
                middlePrice = SumValue / qty;

            if (isOpen)
            {
                item.OpenQty = qty;
                item.OpenPrice = middlePrice;
            }
            else
            {
                item.CloseQty = qty;
                item.ClosePrice = middlePrice;
            }
        }
    }
}
