/*
 * Binds the broker's existing stop orders and close orders to the robot's open position, then
 * sends whatever standard stops are still missing. It also recomputes the position's average entry
 * price from the deal table. Binding walks the active stops from last to first and stops at the
 * first one that is already referenced by a trade or can be written into a free slot of the first
 * trade. It then scans the active orders for a close order. The average price walks deals from
 * newest to oldest until their signed quantities cover positionVolume.
 */
#region

using System.Collections.Generic;
using Adapter.Config;
using ModulStops.Config;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using BelbeNor.Config;
using BelbeNor.Table;

#endregion

namespace ModulStops.Logic
{
    public partial class LogicModulStops : ModulScriptModel
    {
        #region Поля и свойства

        /// <summary>
        /// Read only by the fallback in RecalculateResultLot, which uses it when exactly one open
        /// trade holding exactly one deal exists.
        /// </summary>
        private List<TradesOpen> OpenTrades { get; set; }

        #endregion

        #region Привязка стоп-заявок к позиции

        /// <summary>
        /// Returns false only when the stop send type is not standard, telling the caller this
        /// method did nothing; otherwise the working stops are bound and the missing ones sent.
        /// </summary>
        private bool ApplyStopsToPosition(IPosition position)
        {
            if (!StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart))
                return false;

            // Binding writes into TradeList[0], so it only runs when the robot has exactly one
            // trade; otherwise stops are just sent.
            var robot = (BaseRobotModel)GetRobotModel(this);
            if (GetTradesCount(robot.TradeList) != 1)
            {
                SendStandardStopFromForm(this, 0, position, "");
                return true;
            }

            var isBound = false;
            var tableData = (TableDataModulModel)GetModulTableData(robot);
            // A close id or close number equal to this decoded value is treated like an empty one,
            // never as a match.
            var ignoredValue = StringResources.Decoder.GetString(6314);

            // A stop qualifies only if it is active, has the same absolute quantity as the
            // position, opposes it, and has the robot's client code, account and instrument.
            for (var i = GetStopsCount(tableData.Stops) - 1; i >= 0; i--)
            {
                IStop stop = tableData.Stops[i];

                if (!StringEquals(GetStopStatus(stop), CfgBelbeNor.Active))
                    continue;
                if (AbsoluteValue(GetStopQuantity(stop)) != AbsoluteValue(positionVolume))
                    continue;

                // Стоп должен быть направлен против позиции
                var isOpposite = positionVolume < 0 && StringEquals(GetStopOperation(stop), CfgBelbeNor.Buy) ||
                                 positionVolume > 0 && StringEquals(GetStopOperation(stop), CfgBelbeNor.Sell);
                if (!isOpposite)
                    continue;
                if (!StringEquals(GetClientCode(robot), GetStopClientCode(stop)))
                    continue;
                if (!StringEquals(GetRobotAccount(robot), GetStopAccount(stop)))
                    continue;
                if (stop.Symbol != robot.Instrument)
                    continue;

                // If any trade already refers to this stop by close id, or by close number
                // matching the stop number or its order number, the stop counts as bound and
                // nothing is overwritten.
                foreach (var trade in robot.TradeList)
                {
                    if (!IsEmptyString(GetCloseId(trade)) && StringNotEquals(GetCloseId(trade), ignoredValue) &&
                        StringEquals(GetCloseId(trade), GetStopId(stop)))
                    {
                        isBound = true;
                        break;
                    }

                    // Also skips the number check when the close number equals the ignored value.
                    if (IsEmptyString(GetCloseNumber(trade)) || !StringNotEquals(GetCloseNumber(trade), ignoredValue))
                        continue;

                    if (StringEquals(GetCloseNumber(trade), GetStopNumber(stop)) ||
                        StringEquals(GetCloseNumber(trade), GetStopNumberOrder(stop)))
                    {
                        isBound = true;
                        break;
                    }
                }

                if (!isBound)
                {
                    // The stop is copied into the first trade's stop-order slot unless that slot
                    // already holds its number. It is marked with status Unknown, IsHande set to
                    // true, and the operation opposite to the trade's.
                    var stopTrade = GetCloseStopOrderTrade(robot.TradeList[0]);
                    if (StringNotEquals(GetStopTradeNumber(stopTrade), GetStopNumber(stop)))
                    {
                        SetStopTradeNumber(stopTrade, GetStopNumber(stop));
                        SetStopTradeId(stopTrade, GetStopId(stop));
                        SetStopTradeStatus(stopTrade, CfgBelbeNor.Unknown);
                        SetStopTradeSeccode(stopTrade, GetStopSymbol(stop));
                        SetStopTradeClassCode(stopTrade, GetStopClassCode(stop));
                        SetStopTradeTag(stopTrade, "");
                        SetStopTradeIsHande(stopTrade, true);
                        SetStopTradePrice(stopTrade, GetStopPrice(stop));
                        SetStopTradeSignalPrice(stopTrade, GetStopPrice(stop));
                        SetStopTradePriceFilled(stopTrade, GetStopOrderPrice(stop));
                        SetStopTradeQuantity(stopTrade, GetStopQuantity(stop));
                        SetStopTradeOperation(stopTrade,
                            StringEquals(GetTradeOperation(robot.TradeList[0]), CfgBelbeNor.Buy)
                                ? CfgBelbeNor.Sell
                                : CfgBelbeNor.Buy);
                        SetStopTradeRefOnStopOrder(stopTrade, stop);
                        isBound = true;
                    }
                }

                if (!isBound)
                {
                    // Reached only when the stop-order slot already carries this stop's number;
                    // the stop then goes into the trailing-profit slot. If that slot holds the
                    // number too, the loop moves on to the next stop.
                    var trailingProfit = GetCloseTrailingProfitTrade(robot.TradeList[0]);
                    if (StringNotEquals(GetTrailingProfitNumber(trailingProfit), GetStopNumber(stop)))
                    {
                        SetTrailingProfitNumber(trailingProfit, GetStopNumber(stop));
                        SetTrailingProfitId(trailingProfit, GetStopId(stop));
                        SetTrailingProfitStatus(trailingProfit, CfgBelbeNor.Unknown);
                        SetTrailingProfitSeccode(trailingProfit, GetStopSymbol(stop));
                        SetTrailingProfitClassCode(trailingProfit, GetStopClassCode(stop));
                        SetTrailingProfitTag(trailingProfit, "");
                        SetTrailingProfitIsHande(trailingProfit, true);
                        SetTrailingProfitPriceActivation(trailingProfit, GetStopPrice(stop));
                        SetTrailingProfitPriceFilled(trailingProfit, GetStopPrice(stop));
                        SetTrailingProfitPriceOffset(trailingProfit, GetStopOrderPrice(stop));
                        SetTrailingProfitPriceSpread(trailingProfit, GetStopSpread(stop));
                        SetTrailingProfitQuantity(trailingProfit, GetStopQuantity(stop));
                        SetTrailingProfitOperation(trailingProfit,
                            StringEquals(GetTradeOperation(robot.TradeList[0]), CfgBelbeNor.Buy)
                                ? CfgBelbeNor.Sell
                                : CfgBelbeNor.Buy);
                        SetTrailingProfitRefOnStopOrder(trailingProfit, stop);
                        isBound = true;
                    }
                }

                // Only one stop is bound per call; the first success ends the scan.
                if (isBound)
                    break;
            }

            // Рабочий тейк-профит позиции: активная заявка против нее на весь объем
            var closeOrder = robot.TradeList[0].CloseTradeModel;
            // Once a match writes a non-empty Number into closeOrder, every later order is
            // skipped, so at most the first matching order is copied.
            foreach (var order in tableData.Orders)
            {
                if (!IsEmptyString(closeOrder.Number) || order.Status != CfgBelbeNor.Active || AbsoluteValue(order.Balance) != AbsoluteValue(positionVolume)
                    || order.Operation != (positionVolume > 0 ? CfgBelbeNor.Sell : CfgBelbeNor.Buy) || order.Symbol != robot.Instrument
                    || order.ClientCode != robot.ClientCode || order.Account != robot.Account)
                    continue;
                closeOrder.Number = order.Number;
                closeOrder.Seccode = order.Symbol;
                closeOrder.ClassCode = order.ClassCode;
                closeOrder.Operation = order.Operation;
                // Price and SignalPrice both take the order price, and Quantity and Balance both
                // take its balance.
                closeOrder.Price = closeOrder.SignalPrice = order.Price;
                closeOrder.Quantity = closeOrder.Balance = order.Balance;
                closeOrder.Status = order.Status;
                isBound = true;
            }

            // Позиция с привязанными заявками имеет рабочий выход; стопы, которых нет, выставляются сразу
            if (isBound && position is DralaTec.Data.Position bound)
                bound.ExitIsActive = true;
            // Runs even when nothing was bound, so the send step always follows binding in
            // standard mode.
            SendStandardStopFromForm(this, 0, position, "");
            return true;
        }

        #endregion

        #region Просчет средней цены открытой позиции

        /// <summary>
        /// Stores the volume-weighted entry price of the current position in LastProfit.
        /// </summary>
        private void RecalculateResultLot()
        {
            // Zero volume only logs 0 and leaves LastProfit unchanged, which also avoids dividing
            // by zero below.
            if (positionVolume == 0)
            {
                LogParamDebug(this, StringResources.Decoder.GetString(6320), 0);
                return;
            }

            var sum = 0.0;
            var remaining = positionVolume;
            var lastPrice = 0.0;

            // Deals are walked newest first, signed +quantity for Buy and -quantity otherwise.
            // Opposite-side deals raise remaining and subtract from sum.
            for (var i = GetDealsCount2(MyTableDeals) - 1; i >= 0; i--)
            {
                var deal = MyTableDeals[i];
                var quantity = StringEquals(GetDealOperation(deal), ConfigTermins.Buy)
                    ? GetDealQuantity(deal)
                    : -GetDealQuantity(deal);

                // Сделка перекрывает остаток позиции
                if (remaining - quantity > 0 && remaining < -CfgBelbeNor.MyEpsilon ||
                    remaining - quantity < 0 && remaining > CfgBelbeNor.MyEpsilon)
                {
                    sum += GetDealPrice(deal) * remaining;
                    remaining = 0;
                    break;
                }

                // A deal that exactly covers the rest is counted whole.
                if (AbsoluteValue(remaining - quantity) < CfgBelbeNor.MyEpsilon)
                {
                    sum += GetDealPrice(deal) * quantity;
                    remaining = 0;
                    break;
                }

                // Rounding keeps float drift from leaving tiny remainders that would miss the
                // epsilon tests.
                remaining = RoundValue(remaining - quantity, CfgBelbeNor.RoundTo);
                sum += GetDealPrice(deal) * quantity;
                lastPrice = GetDealPrice(deal);
            }

            // If the deals run out first, the uncovered part is priced at the last price added in
            // the loop, which is the oldest deal used. It is zero when no deal was processed.
            sum += lastPrice * remaining;

            // With no usable deals, sum stays near zero. A single open trade with a single deal
            // then prices the whole remainder at that deal's open/close price.
            if (AbsoluteValue(sum) < CfgBelbeNor.MyEpsilon && AbsoluteValue(remaining) > CfgBelbeNor.MyEpsilon &&
                GetTradesCount(OpenTrades) == 1 && GetDealsOpenCloseCount(OpenTrades[0].Deals) == 1)
                sum = GetOpenClosePriceDeal(OpenTrades[0].Deals[0]) * remaining;

            // The absolute value makes short positions positive; in the example, 290/3 rounds to
            // the security's accuracy, about 96.67.
            LastProfit = RoundValue(AbsoluteValue(sum / positionVolume),
                GetSecurityAccuracy(GetInstrumentSecurity(GetFinInfo(this))));

            LogParamDebug(this, StringResources.Decoder.GetString(6320), LastProfit.ToString());
        }

        #endregion
    }
}
