/*
 * Decides when exit stops should be re-sent for the current position and then places them.
 * ShouldSendStop prunes tracked trades, kills exit orders whose size or side no longer fits, and
 * uses lastCheckedVolume, NextCheckTime and IsPaused to allow a resend at most about every two
 * seconds of server time while the volume is unchanged. When the volume has changed, it refuses
 * while any related order status is still Unknown. ProcessPositions sends a standard stop to each
 * untagged position, then a timed close.
 */
using Adapter.Config;
using ModulStops.Config;
using DralaTec;
using BelbeNor.Config;

namespace ModulStops.Logic
{
    public partial class LogicModulStops : ModulScriptModel
    {
        // нужно ли выставлять остановки по текущей позиции
        private bool ShouldSendStop()
        {
            // уберем сделки, выход по которым уже не активен
            for (int i = GetTradesCount(OpenTrades) - 1; i >= 0; i--)
            {
                // The loop runs from the end because RemoveTradeAt shifts later indices. A trade
                // is dropped only when its exit is inactive and its position carries the tag from
                // resource 5956, which the kill branches below set.
                if (!IsExitActive(GetPositionTrade(OpenTrades[i]))
                    && StringEquals(GetPositionInfo(GetPositionTrade(OpenTrades[i])), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(5956)))
                {
                    // The message is logged before the removal, while the trade is still in
                    // OpenTrades.
                    LogRobotMessage(this, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(5984));
                    RemoveTradeAt(OpenTrades, i);
                }
            }

            // остановки по факту выполнения каждой сделки
            if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendEachOrder))
            {
                for (int k = GetTradesCount(OpenTrades) - 1; k >= 0; k--)
                {
                    // An active exit with zero quantity does not count as a mismatch. For example,
                    // an opened quantity of 5 with an active stop of 3 counts as a mismatch, so it
                    // is killed.
                    bool stopMismatch = StringEquals(GetOrderTradeStatus(GetCloseOrderFromStopOrder(OpenTrades[k])), ConfigTermins.Active)
                        && GetOrderTradeQuantity(GetCloseOrderFromStopOrder(OpenTrades[k])) != 0
                        && AbsoluteValue(GetOrderTradeQuantity(GetCloseOrderFromStopOrder(OpenTrades[k]))) != AbsoluteValue(GetOrderTradeQuantity(GetOpenTradeModel(OpenTrades[k])));

                    if (stopMismatch
                        || (StringEquals(GetOrderTradeStatus(GetCloseOrderFromTrailingProfit(OpenTrades[k])), ConfigTermins.Active)
                            && GetOrderTradeQuantity(GetCloseOrderFromTrailingProfit(OpenTrades[k])) != 0
                            && AbsoluteValue(GetOrderTradeQuantity(GetCloseOrderFromTrailingProfit(OpenTrades[k]))) != AbsoluteValue(GetOrderTradeQuantity(GetOpenTradeModel(OpenTrades[k])))))
                    {
                        // The kill is applied to the whole position. The tag set next lets the
                        // pruning loop drop this trade once its exit goes inactive, and makes
                        // ProcessPositions skip the position.
                        CloseOrderWithKill(this, 0, GetPositionTrade(OpenTrades[k]), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6122));
                        SetPositionInfo(GetPositionTrade(OpenTrades[k]), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(5956));
                    }
                }
            }

            // объем позиции не изменился: выжидаем паузу перед новой проверкой
            if (lastCheckedVolume == positionVolume)
            {
                // The first call with an unchanged volume only records the server time and starts
                // the pause. It reports no resend.
                if (!IsPaused)
                {
                    NextCheckTime = GetServerTime(GetService(this));
                    IsPaused = true;
                    return false;
                }

                // The method keeps returning false until NextCheckTime plus two seconds is before
                // the current server time.
                if (!IsBefore(NextCheckTime.AddSeconds(2), GetServerTime(GetService(this))))
                    return false;

                // Ending the pause returns true without the standard-mode checks or the
                // bookkeeping at the end. The next unchanged call therefore starts a new pause,
                // giving one true about every two seconds.
                IsPaused = false;
                return true;
            }

            // стандартное последовательное выставление остановки
            if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart))
            {
                for (int k = GetTradesCount(OpenTrades) - 1; k >= 0; k--)
                {
                    // Any Unknown status returns false before the bookkeeping below.
                    // lastCheckedVolume stays old, so the next call runs these checks again.
                    if (StringEquals(GetOrderTradeStatus(GetCloseOrderFromStopOrder(OpenTrades[k])), ConfigTermins.Unknown)
                        || StringEquals(GetStopOrderTradeStatus(GetCloseStopOrderTrade(OpenTrades[k])), ConfigTermins.Unknown)
                        || StringEquals(GetOrderTradeStatus(GetCloseTradeModel(OpenTrades[k])), ConfigTermins.Unknown)
                        || StringEquals(GetTrailingProfitTradeStatus(GetCloseTrailingProfitTrade(OpenTrades[k])), ConfigTermins.Unknown)
                        || StringEquals(GetOrderTradeStatus(GetCloseOrderFromTrailingProfit(OpenTrades[k])), ConfigTermins.Unknown))
                        return false;

                    // остановка не соответствует объему или направлению позиции
                    bool stopMismatch = StringEquals(GetOrderTradeStatus(GetCloseOrderFromStopOrder(OpenTrades[k])), ConfigTermins.Active)
                        && (AbsoluteValue(GetOrderTradeQuantity(GetCloseOrderFromStopOrder(OpenTrades[k])) - GetOrderTradeBalance(GetCloseOrderFromStopOrder(OpenTrades[k]))) != AbsoluteValue(positionVolume)
                            || (positionVolume > CfgBelbeNor.MyEpsilon && StringEquals(GetOrderTradeOperation(GetCloseOrderFromStopOrder(OpenTrades[k])), ConfigTermins.Buy))
                            || (positionVolume < -CfgBelbeNor.MyEpsilon && StringEquals(GetOrderTradeOperation(GetCloseOrderFromStopOrder(OpenTrades[k])), ConfigTermins.Sell)));

                    // The filled part of the exit (quantity minus balance) must equal the absolute
                    // position volume, and the exit side must oppose the position. For example, a
                    // long volume of 10 with a stop of quantity 10 and balance 4 gives 6, which is
                    // not 10, so the stop is killed. A Buy exit on a long position is also killed.
                    if (stopMismatch
                        || (StringEquals(GetOrderTradeStatus(GetCloseOrderFromTrailingProfit(OpenTrades[k])), ConfigTermins.Active)
                            && (AbsoluteValue(GetOrderTradeQuantity(GetCloseOrderFromTrailingProfit(OpenTrades[k])) - GetOrderTradeBalance(GetCloseOrderFromTrailingProfit(OpenTrades[k]))) != AbsoluteValue(positionVolume)
                                || (positionVolume > CfgBelbeNor.MyEpsilon && StringEquals(GetOrderTradeOperation(GetCloseOrderFromTrailingProfit(OpenTrades[k])), ConfigTermins.Buy))
                                || (positionVolume < -CfgBelbeNor.MyEpsilon && StringEquals(GetOrderTradeOperation(GetCloseOrderFromTrailingProfit(OpenTrades[k])), ConfigTermins.Sell)))))
                    {
                        CloseOrderWithKill(this, 0, GetPositionTrade(OpenTrades[k]), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6122));
                        SetPositionInfo(GetPositionTrade(OpenTrades[k]), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(5956));
                        // Every kill in standard mode also clears OpenDealCloseRecords.
                        ClearDeals(OpenDealCloseRecords);
                    }
                }
            }

            // Recording the volume and starting the pause here makes the next call with the same
            // volume go through the two-second wait above.
            IsEnabled = true;
            LogRobotMessage(this, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6256));
            lastCheckedVolume = positionVolume;
            NextCheckTime = GetServerTime(GetService(this));
            IsPaused = true;
            return true;
        }

        // выставим остановки для всех подходящих позиций
        private void ProcessPositions()
        {
            // A zero volume also skips the timed close at the end.
            if (positionVolume == 0)
                return;

            // Each position is tested separately, so one position's tag does not affect the
            // others.
            foreach (var position in GetPositon())
            {
                // Positions carrying either info tag are left alone; only untagged ones get a
                // standard stop. A position without a working exit (rebuilt at start) first takes
                // the stops already working for it.
                if (StringNotEquals(GetPositionInfo(position), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(5898))
                    && StringNotEquals(GetPositionInfo(position), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(5956))
                    && (IsExitActive(position) || !ApplyStopsToPosition(position)))
                    SendStandardStopFromForm(this, 0, position, "");
            }

            // The timed close is sent once per call after the loop, whether or not any position
            // received a stop.
            SendTimedCloseFromForm(this, 0, "");
        }
    }
}
