/*
 * Builds emulated stop trades for the robot's open position and may then raise the robot model's
 * add-trades event with its trade list. SetEmulatorOpenOrder either hands off to SetLevelOrders
 * for the many-level mode, or walks the deal table from newest to oldest. It fills one open-trade
 * record per matching deal, and adds one extra remainder trade when some volume is left uncovered.
 * SetLevelOrders splits the position into per-level trades and rebuilds them only when
 * positionVolume differs from the stored levelVolume. Both paths share OpenTrades, positionVolume
 * and levelVolume, and both call RecalculateResultLot before reading positionVolume.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Adapter.Config;
using ModulStops.Config;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModulStops.Logic
{
    public partial class LogicModulStops : ModulScriptModel
    {

        /// <summary>
        /// Поставить стопы автоматом на открывающую заявку.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public  void SetEmulatorOpenOrder(IFinInfoInstrument finInfo, double size, string signal)
        {
            // The many-level mode returns here, so none of the per-deal or remainder logic below
            // applies to it.
            if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendManyLevel))
            {
                SetLevelOrders(finInfo);
                return;
            }

            // Turns true only when a trade with an empty tag is added to OpenTrades; together with
            // a flat position, it decides whether the add-trades event is raised at the end.
            bool isStopsAdded = false;
            List<string> notAcceptedOrders = new List<string>();

            try
            {
                RecalculateResultLot();
                // Holds the volume still to be covered by stops; only the Standard branch reduces
                // it.
                var myPostionInstrument = AbsoluteValue(positionVolume);
                // Scans from the newest deal backwards, so in Standard mode the newest matching
                // deal takes the whole position.
                for (var i = GetDealsCount2(MyTableDeals) - 1; i >= 0; i--)
                {
                    IDeals deali = MyTableDeals[i];
                    // A short position matches only sell deals and a long one only buy deals; the
                    // myPostionInstrument > 0 test keeps a flat position from matching anything.
                    if (positionVolume < CfgBelbeNor.MyEpsilon && myPostionInstrument > 0 && StringEquals(GetDealOperation(deali), ConfigTermins.Sell)
                        || positionVolume > -CfgBelbeNor.MyEpsilon && myPostionInstrument > 0 && StringEquals(GetDealOperation(deali), ConfigTermins.Buy))
                    {
                        // The trade record is looked up by the deal's order number, so several
                        // deals of one order resolve to the same record.
                        TradesOpen TradesAll = FindOpenTrade(GetDealOrder(deali).ToString());

                        if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart))
                        {
                            // Standard mode gives the full remaining volume to this one trade and
                            // zeroes the remainder. The loop therefore stops after this deal and
                            // the remainder block is skipped; in other modes the remainder stays
                            // at the full position.
                            SetOrderQuantity(GetOpenTradeModel(TradesAll), AbsoluteValue(myPostionInstrument));
                            myPostionInstrument = 0;
                            // Partial-execution orders are cleared only when the record already
                            // carries this deal's order number, that is, when an existing trade is
                            // being refreshed.
                            if (ObjectsEqual(GetOrderNumber(GetOpenTradeModel(TradesAll)), GetDealOrder(deali)))
                            {
                                ClearPartialExecutionOrders(TradesAll.ClosePartOrderTradeModel);
                                ClearPartialExecutionOrders(TradesAll.OpenPartOrderTradeModel);
                            }
                            // In Standard mode the order price becomes the instrument's last price
                            // instead of the deal price.
                            SetOrderPrice(GetOpenTradeModel(TradesAll), GetSecurityLastPrice(GetInstrumentSecurity(GetFinInfo(this))));
                        }
                        // Read before SetOrderTag below overwrites the tag; an empty tag marks a
                        // record that has not been tagged yet and so is added to OpenTrades
                        // further down.
                        var isOpenTakeProfit = IsEmptyString(GetOrderTag(GetOpenTradeModel(TradesAll)));
                        SetTradeOpenClassCode(TradesAll, GetInstrumentClassCode(finInfo));
                        SetTradeOpenSymbol(TradesAll, GetInstrumentSeccode(finInfo));
                        // The balance is set equal to the quantity, so the order counts as not
                        // filled at all.
                        SetOrderBalance(GetOpenTradeModel(TradesAll), GetOrderTradeQuantity(GetOpenTradeModel(TradesAll)));
                        SetOrderOperation(GetOpenTradeModel(TradesAll), positionVolume > 0d ? StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6372) : StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6354));
                        SetOrderStatus(GetOpenTradeModel(TradesAll), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6386));
                        SetOrderSeccode(GetOpenTradeModel(TradesAll), GetInstrumentSeccode(finInfo));
                        SetOrderClassCode(GetOpenTradeModel(TradesAll), GetInstrumentClassCode(finInfo));
                        SetOrderNumber(GetOpenTradeModel(TradesAll), GetDealOrder(deali));
                        SetOrderTag(GetOpenTradeModel(TradesAll), GetDealOrder(deali));
                        // Standard mode replaces the deal-order tag with a fixed resource string.
                        if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart))
                        {
                            SetOrderTag(GetOpenTradeModel(TradesAll), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6408));
                        }
                        SetOrderDate(GetOpenTradeModel(TradesAll), GetDealTradeDate(deali));
                        SetOrderId(GetOpenTradeModel(TradesAll), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6444));
                        // Stops are applied to every matching trade, but only newly tagged trades
                        // are added to OpenTrades.
                        ApplyStopsToTrades(TradesAll);
                        if (isOpenTakeProfit)
                        {
                            if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart))
                            {
                                // Deals already recorded (the same count, every deal number
                                // agreeing at the same index) are not added again; the trade is
                                // registered either way.
                                var isTakeSignaleEquees = GetDealsOpenCloseCount(OpenDealCloseRecords) == GetDealsOpenCloseCount(TradesAll.Deals);
                                for (var j = 0; isTakeSignaleEquees && j < GetDealsOpenCloseCount(OpenDealCloseRecords); j++)
                                {
                                    if (!ObjectsEqual(GetDealOpenCloseNumber(OpenDealCloseRecords[j]), GetDealOpenCloseNumber(TradesAll.Deals[j])))
                                        isTakeSignaleEquees = false;
                                }
                                if (!isTakeSignaleEquees)
                                {
                                    foreach (DealsOpenClose tradese in TradesAll.Deals)
                                    {
                                        OpenDealCloseRecords.Add(tradese);
                                    }
                                }
                            }
                            // Appended after any existing trades; the remainder trade below is
                            // inserted at the front instead.
                            OpenTrades.Add(TradesAll);
                            isStopsAdded = true;
                        }

                        if (myPostionInstrument == 0)
                            break;
                    }
                }

                // Any uncovered volume gets one extra trade whose order number is the literal 222,
                // with a synthetic opening deal priced at the last price and dated by server time.
                if (myPostionInstrument != 0)
                {
                    // Значит не обработали все стопы.
                    // Выставить на остаток стоп.
                    TradesOpen TradesAll = FindOpenTrade(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6452));
                    SetOrderQuantity(GetOpenTradeModel(TradesAll), AbsoluteValue(myPostionInstrument));
                    var isOpenTakeProfit = IsEmptyString(GetOrderTag(GetOpenTradeModel(TradesAll)));
                    SetTradeOpenSymbol(TradesAll, GetInstrumentSeccode(finInfo));
                    SetTradeOpenClassCode(TradesAll, GetInstrumentClassCode(finInfo));
                    SetOrderBalance(GetOpenTradeModel(TradesAll), AbsoluteValue(myPostionInstrument));
                    SetOrderOperation(GetOpenTradeModel(TradesAll), positionVolume > 0d ? StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6372) : StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6354));
                    SetOrderStatus(GetOpenTradeModel(TradesAll), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6386));
                    SetOrderSeccode(GetOpenTradeModel(TradesAll), GetInstrumentSeccode(finInfo));
                    SetOrderClassCode(GetOpenTradeModel(TradesAll), GetInstrumentClassCode(finInfo));
                    // True when a Standard-mode record already carries the remainder tag; its
                    // deals are then cleared and replaced by the new synthetic deal.
                    var isStopSymbol = StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart) &&
                                       ObjectsEqual(GetOrderTag(GetOpenTradeModel(TradesAll)), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6452));
                    SetOrderNumber(GetOpenTradeModel(TradesAll), 222.ToString());
                    SetOrderTag(GetOpenTradeModel(TradesAll), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6452));
                    SetOrderId(GetOpenTradeModel(TradesAll), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6444));
                    DealsOpenClose dealsOpen = new DealsOpenClose();
                    SetDealDirection(dealsOpen, positionVolume > 0d ? StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6492) : StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6462));
                    SetDealOpenCloseDate(dealsOpen, GetServerTime(GetService(this)));
                    SetDealOpenCloseOperation(dealsOpen, positionVolume > 0d ? ConfigTermins.Buy : ConfigTermins.Sell);
                    SetDealOpenCloseQuantity(dealsOpen, GetOrderTradeQuantity(GetOpenTradeModel(TradesAll)));
                    notAcceptedOrders.Add(222.ToString());
                    // Refreshes an existing remainder trade in place; it is not added to
                    // OpenTrades again.
                    if (isStopSymbol)
                    {
                        ClearDeals(TradesAll.Deals);
                        SetDealOpenClosePrice(dealsOpen, GetSecurityLastPrice(GetInstrumentSecurity(GetFinInfo(this))));
                        SetDealOpenCloseNumber(dealsOpen, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6522));
                        SetDealOpenCloseNumberOrder(dealsOpen, 222.ToString());
                        SetDealOpenCloseSeccode(dealsOpen, GetOrderSeccode(GetOpenTradeModel(TradesAll)));
                        // The signal price and order price are seeded from the synthetic deal only
                        // when no signal price is set yet (absolute value below MyEpsilon).
                        if (AbsoluteValue(GetOrderSignalPrice(GetOpenTradeModel(TradesAll))) < CfgBelbeNor.MyEpsilon)
                        {
                            SetOrderSignalPrice(GetOpenTradeModel(TradesAll), GetOpenClosePriceDeal(dealsOpen));
                            SetOrderPrice(GetOpenTradeModel(TradesAll), GetOpenClosePriceDeal(dealsOpen));
                        }
                        TradesAll.Deals.Add(dealsOpen);
                    }
                    // A fresh remainder record gets the same synthetic deal, is dated by server
                    // time and goes to the front of OpenTrades.
                    if (isOpenTakeProfit)
                    {
                        SetDealOpenClosePrice(dealsOpen, GetSecurityLastPrice(GetInstrumentSecurity(GetFinInfo(this))));
                        SetDealOpenCloseNumber(dealsOpen, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6522));
                        SetDealOpenCloseNumberOrder(dealsOpen, 222.ToString());
                        SetDealOpenCloseSeccode(dealsOpen, GetOrderSeccode(GetOpenTradeModel(TradesAll)));
                        if (AbsoluteValue(GetOrderSignalPrice(GetOpenTradeModel(TradesAll))) < CfgBelbeNor.MyEpsilon)
                        {
                            SetOrderSignalPrice(GetOpenTradeModel(TradesAll), GetOpenClosePriceDeal(dealsOpen));
                            SetOrderPrice(GetOpenTradeModel(TradesAll), GetOpenClosePriceDeal(dealsOpen));
                        }
                        TradesAll.Deals.Add(dealsOpen);
                        SetOrderDate(GetOpenTradeModel(TradesAll), GetServerTime(GetService(this)));
                        OpenTrades.Insert(0, TradesAll);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the event check below still runs with
                // whatever was added before the failure.
                LogRobotMessage(this, ex.Message);
            }

            // A flat position raises the event even when nothing was added, so listeners also see
            // cleared trades.
            if (isStopsAdded || AbsoluteValue(positionVolume) < CfgBelbeNor.MyEpsilon)
            {
                var robotModel = (BaseRobotModel)GetRobotModel(this);
                robotModel.Raise_AddTradesOpen(robotModel.TradeList);
            }
        }

        /// <summary>
        /// По усреднению с разными уровнями: позиция делится на LevelCount сделок, сделка уровня i получает
        /// LevelPartValues[i] процентов объема по средней цене позиции, ее стопы выставляет SendStandardStopFromForm.
        /// Сделки уровней строятся один раз на объем позиции; при другом объеме их заявки снимаются и они строятся заново.
        /// </summary>
        private void SetLevelOrders(IFinInfoInstrument finInfo)
        {
            RecalculateResultLot();
            // Level trades exist for exactly this volume already, so nothing is rebuilt or resent.
            if (GetTradesCount(OpenTrades) > 0 && AbsoluteValue(positionVolume - levelVolume) < CfgBelbeNor.MyEpsilon)
                return;
            // Объем уменьшил сработавший выход уровня: другой выход этого уровня снимается, уровень убирается, остальные уровни остаются
            var filled = OpenTrades.FindAll(t => t.CloseStopOrderTradeModel?.Status == ConfigTermins.Performed || t.CloseTradeModel?.Status == ConfigTermins.Performed);
            // The filled branch needs the same sign (the product is positive) and a smaller
            // absolute volume. Example: levelVolume 10 and a level exit fills, leaving 7: that
            // level goes and the others stay. A flip from 10 to -5 fails the sign test and
            // rebuilds everything.
            if (filled.Count > 0 && positionVolume * levelVolume > 0 && AbsoluteValue(positionVolume) < AbsoluteValue(levelVolume))
            {
                foreach (TradesOpen levelTrade in filled)
                {
                    // Both the close order and the stop order of the filled level are cancelled,
                    // so no exit of that level stays working.
                    CloseOrderWithKill(this, 0, GetPositionTrade(levelTrade), "");
                    CloseStopOrderWithKill(this, 0, GetPositionTrade(levelTrade), "");
                    OpenTrades.Remove(levelTrade);
                    ((FinInfoCollection)GetRobotFinInfoInstruments(GetRobotModel(this))).Positions.Remove(levelTrade.PositionTrade);
                }
                // The new volume is stored so the next call returns early instead of rebuilding;
                // no event is raised on this path.
                levelVolume = positionVolume;
                return;
            }
            foreach (TradesOpen levelTrade in OpenTrades)
            {
                // Orders are cancelled only for trades whose exit is active; the rest are just
                // dropped by ClearTrades.
                if (levelTrade.PositionTrade?.ExitIsActive != true)
                    continue;
                CloseOrderWithKill(this, 0, GetPositionTrade(levelTrade), "");
                CloseStopOrderWithKill(this, 0, GetPositionTrade(levelTrade), "");
            }
            // Trades and positions are both reset before rebuilding, so old levels never mix with
            // new ones.
            ClearTrades(OpenTrades);
            ((FinInfoCollection)GetRobotFinInfoInstruments(GetRobotModel(this))).Positions = new List<IPosition>();
            levelVolume = positionVolume;
            for (var i = 0; i < LevelCount.ValueInt; i++)
            {
                // Уровень без объема сделки не получает; номер уровня - в теге заявки сделки
                TradesOpen trade = new TradesOpen();
                // Level volume is the absolute position times the level percentage, rounded to
                // whole units. Example: position 10 with parts 50, 30 and 20 gives 5, 3 and 2;
                // position 1 with part 30 gives 0.3, which rounds to 0.
                SetOrderQuantity(GetOpenTradeModel(trade), RoundValue(AbsoluteValue(positionVolume) * LevelPartValues.ListDouble[i] / 100, 0));
                // Levels that round below one unit are skipped, so OpenTrades can hold fewer
                // trades than LevelCount.
                if (GetOrderTradeQuantity(GetOpenTradeModel(trade)) < 1)
                    continue;
                // The level index goes into the tag, so each trade keeps its level even when
                // skipped levels leave gaps.
                SetOrderTag(GetOpenTradeModel(trade), i.ToString());
                SetTradeOpenSymbol(trade, GetInstrumentSeccode(finInfo));
                SetTradeOpenClassCode(trade, GetInstrumentClassCode(finInfo));
                DealsOpenClose deal = new DealsOpenClose();
                SetDealOpenCloseOperation(deal, positionVolume > 0d ? ConfigTermins.Buy : ConfigTermins.Sell);
                SetDealOpenCloseQuantity(deal, GetOrderTradeQuantity(GetOpenTradeModel(trade)));
                // Every level's opening deal takes the same price from LastProfit.
                SetDealOpenClosePrice(deal, LastProfit);
                trade.Deals.Add(deal);
                OpenTrades.Add(trade);
            }
            // The rebuild path always raises the event; the early-return paths never do.
            var robotModel = (BaseRobotModel)GetRobotModel(this);
            robotModel.Raise_AddTradesOpen(robotModel.TradeList);
        }

        /// <summary>
        /// Мои сделки
        /// </summary>
        public List<IDeals> MyTableDeals
        {
            // The getter hands back the PendingDeals list reference itself, which the reverse scan
            // in SetEmulatorOpenOrder indexes directly; the setter replaces that reference.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return PendingDeals; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { PendingDeals = value; }
        }

        /// <summary>
        /// Мои заявки
        /// </summary>
        public List<IOrders> MyTableOrders
        {
            // Reads and writes the PendingOrders reference, in the same way MyTableDeals does for
            // PendingDeals.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return PendingOrders; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { PendingOrders = value; }
        }
    }
}
