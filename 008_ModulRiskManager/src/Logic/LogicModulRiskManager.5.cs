using Adapter;
using Adapter.Config;
using Adapter.ManagerData;
using Adapter.POCOS.NewObject;
using Adapter.Quik.Model.Tables;
using ModulRiskManager.Config;
using ModulRiskManager.Models;
using DralaTec;
using DralaTec.Data;
using DralaTec.DefaultTables;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Data;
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAllDealsOnSession()
        {
            // Resumes from the first unprocessed deal. _lastIndexDeal only advances at the end of
            // a fully handled deal, so an early return leaves that deal to be retried on the next
            // call.
            for (var index = _lastIndexDeal; index < _deals.Count; index++)
            {
                var deal = _deals[index];
                var order = GetOrder(deal);

                if (string.IsNullOrEmpty(order.OrderNumber))
                {
                    // If no order is found for the deal, wait until the deal is more than 5
                    // seconds older than server time. The method returns rather than continuing,
                    // so later deals also wait and deals stay in sequence.
                    if (!(deal.DealTime.AddSeconds(5d) < Terminal.ServerTime))
                        return;

                    order = new OrderModel();
                    order.Status = CfgBelbeNor.Active;

                    // The synthesized order stays Active while a later deal in the list still has
                    // the same order number. It is marked Performed only on its last deal.
                    bool isLastDeal = true;
                    for (int i = index + 1; i < _deals.Count; i++)
                    {
                        if (_deals[i].OrderNumber == deal.OrderNumber)
                        {
                            isLastDeal = false;
                            break;
                        }
                    }

                    if (isLastDeal)
                        order.Status = CfgBelbeNor.Performed;

                    order.OrderNumber = deal.OrderNumber;
                }

                PositionsAccount positionsAccount = SetPositionAccount(deal);
                if (positionsAccount == null)
                    continue;

                // When the account matches and the position quantity is non-zero, the deal is
                // replaced by a copy. The copy carries the position quantity, and its value is
                // price times that quantity.
                if (deal.Account == positionsAccount.Account
                    && Math.Abs(positionsAccount.Qty) > CfgBelbeNor.MyEpsilon)
                {
                    var d1 = new DealModel();
                    d1.DealTime = _deals[index].DealTime;
                    d1.OrderNumber = _deals[index].OrderNumber;
                    d1.Account = _deals[index].Account;
                    d1.ClassCode = _deals[index].ClassCode;
                    d1.Symbol = _deals[index].Symbol;
                    d1.Operation = _deals[index].Operation;
                    d1.TradeNumber = _deals[index].TradeNumber;
                    d1.Price = _deals[index].Price;
                    d1.Qty = positionsAccount.Qty;
                    d1.Comment = _deals[index].Comment;
                    d1.ClientCode = _deals[index].ClientCode;
                    d1.Value = _deals[index].Price * positionsAccount.Qty;
                    deal = d1;
                }

                CheckDeal(deal);

                // isFirst stays true only if the deal was never added to an existing open order.
                // Qty is the part being matched now, and remainder is what is still unmatched.
                bool isFirst = true;
                double qty = Math.Abs(deal.Qty);
                double remainder = Math.Abs(deal.Qty);

                foreach (TradesOpen trade in GetFormated().TradeList)
                {
                    if (trade.OpenOrder.Symbol != deal.Symbol)
                        continue;

                    // An empty close comment marks a trade that takes no more deals. It is set
                    // when a trade is fully closed and on every newly created trade.
                    if (trade.CloseOrder.Comment == "")
                        continue;

                    // A deal from the trade's own opening order on the same side increases the
                    // open position and does not close anything.
                    if (trade.OpenOrder.OrderNumber == deal.OrderNumber)
                    {
                        if (deal.Operation != trade.OpenOrder.Operation)
                            continue;

                        trade.OpenOrder.Volume = trade.OpenOrder.Volume + deal.Qty;
                        trade.OpenOrder.Qty = trade.OpenOrder.Qty + deal.Qty;
                        trade.OpenOrder.Status = order.Status;
                        AddDealOpen(trade, deal, 0d);
                        isFirst = false;
                        continue;
                    }

                    // Only deals on the opposite side can close a trade, and only while closed
                    // quantity is below open quantity.
                    if (deal.Operation == trade.OpenOrder.Operation)
                        continue;

                    if (!(trade.CloseOrder.Qty < trade.OpenOrder.Qty))
                        continue;

                    // The deal is capped at what is still open, and the excess carries to the next
                    // trade. Example: open volume 10, closed 4, deal 9 gives qty 6 now and
                    // remainder 3.
                    if (qty > Math.Round(trade.OpenOrder.Volume - trade.CloseOrder.Qty, CfgBelbeNor.RoundTo))
                    {
                        remainder = Math.Round(qty - (trade.OpenOrder.Volume - trade.CloseOrder.Qty), CfgBelbeNor.RoundTo);
                        qty = Math.Round(trade.OpenOrder.Volume - trade.CloseOrder.Qty, CfgBelbeNor.RoundTo);
                    }
                    else
                    {
                        remainder = 0d;
                    }

                    trade.CloseOrder.Volume = Math.Round(trade.CloseOrder.Volume + qty, CfgBelbeNor.RoundTo);
                    trade.CloseOrder.Qty = Math.Round(trade.CloseOrder.Qty + qty, CfgBelbeNor.RoundTo);
                    trade.CloseOrder.Status = Adapter.Config.ConfigTermins.Active;

                    // Open and close quantities are doubles, so equality is tested within
                    // MyEpsilon before marking both orders Performed.
                    if (Math.Abs(trade.CloseOrder.Qty - trade.OpenOrder.Qty) < CfgBelbeNor.MyEpsilon)
                    {
                        trade.CloseOrder.Status = Adapter.Config.ConfigTermins.Performed;
                        trade.OpenOrder.Status = Adapter.Config.ConfigTermins.Performed;
                        trade.CloseOrder.Comment = "";
                    }

                    // A partially closed trade keeps the number of the first order that started
                    // closing it.
                    if (string.IsNullOrEmpty(trade.CloseOrder.OrderNumber))
                        trade.CloseOrder.OrderNumber = order.OrderNumber;

                    trade.CloseOrder.Symbol = deal.Symbol;
                    trade.CloseOrder.Time = deal.DealTime;
                    trade.CloseOrder.Price = deal.Price;
                    trade.CloseOrder.Operation = deal.Operation;
                    trade.CloseOrder.OrderType = "70";

                    AddDealClose(trade, deal, qty);
                    SetMiddlePrice(trade);

                    // The leftover becomes the quantity to match against the next trade in the
                    // list.
                    qty = Math.Round(remainder, CfgBelbeNor.RoundTo);

                    if (Math.Abs(remainder) < CfgBelbeNor.MyEpsilon)
                        break;
                }

                // A new trade is opened only for quantity that neither added to an opening order
                // nor closed an existing trade. Qty holds that leftover here.
                if (isFirst && remainder > 0d)
                {
                    var item = new TradesOpen();
                    item.OpenOrder.Status = order.Status;
                    item.OpenOrder.OrderNumber = order.OrderNumber;
                    item.OpenOrder.Symbol = deal.Symbol;
                    item.OpenOrder.Qty = qty;
                    item.OpenOrder.Volume = qty;
                    item.OpenOrder.Time = deal.DealTime;
                    item.OpenOrder.Price = deal.Price;
                    item.OpenOrder.Operation = deal.Operation;
                    item.OpenOrder.OrderType = "60";

                    item.Instrument = new FinInfoInstrument();
                    item.Instrument.Symbol = positionsAccount.Symbol;
                    SetParamSecurity(item.Instrument);
                    SetParamFinInfo(item.Instrument);

                    AddDealOpen(item, deal, qty);
                    item.Instrument.SetRobot(GetFormated(), CfgModulRm.MainSetting);

                    GetFormated().TradeList.Add(item);
                    SetMiddlePrice(item);
                    item.CloseOrder.Comment = "";
                    GetFormated().Raise_AddTradesOpen(GetFormated().TradeList);
                }

                // Recorded only after the deal is fully applied, so each deal is applied once.
                _lastIndexDeal = index + 1;
            }

            SendAlertSymbol();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMiddlePrice(TradesOpen item)
        {
            if (item.OpenOrder.Qty > 0d || item.StopOrder.Qty > 0d || item.ProfitOrder.Qty > 0d)
            {
                // CountDeals caches the deal count at the last open-average calculation. The open
                // average is recomputed only when deals were added, while the close average is
                // recomputed on every call.
                if (item.CountDeals != item.Deals.Count)
                {
                    GetMiddlePrice(item, true);
                    item.CountDeals = item.Deals.Count;
                }

                if (item.CloseOrder.Qty > 0d)
                {
                    GetMiddlePrice(item, false);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetMiddlePrice(TradesOpen item, bool isOpen)
        {
            var dealsOpenCloses = item.Deals;
            double middlePrice = 0d, qty = 0d, SumValue = 0d;
            for (int i = 0; i < dealsOpenCloses.Count; i++)
            {
                if (isOpen)
                {
                    if (dealsOpenCloses[i].Type == Adapter.Config.ConfigTermins.DirectionOpenLong
                        || dealsOpenCloses[i].Type == Adapter.Config.ConfigTermins.DirectionOpenShort
                        || dealsOpenCloses[i].Type == Adapter.Config.ConfigTermins.DealOpen)
                    {
                        qty += dealsOpenCloses[i].DealQty;
                        SumValue += dealsOpenCloses[i].DealQty * dealsOpenCloses[i].DealPrice;
                    }
                }
                else
                {
                    if (dealsOpenCloses[i].Type == Adapter.Config.ConfigTermins.DirectionCloseLong
                        || dealsOpenCloses[i].Type == Adapter.Config.ConfigTermins.DirectionCloseShort
                        || dealsOpenCloses[i].Type == Adapter.Config.ConfigTermins.DealClose)
                    {
                        qty += dealsOpenCloses[i].DealQty;
                        SumValue += dealsOpenCloses[i].DealQty * dealsOpenCloses[i].DealPrice;
                    }
                }
            }

            // Rounding before the zero test keeps floating residue from producing a division by a
            // near-zero quantity. With no matching deals, both quantity and price stay 0.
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
