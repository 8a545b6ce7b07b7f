/*
 * Waits for the robot's position to settle, then keeps a net volume from the deals table and
 * passes it to the order emulator. Execute drives each cycle: it rebuilds tables and calls
 * UpdateStopState, and goes no further until that method latches StopRequested. UpdateStopState
 * compares the futures or share balance and the deal count against NetVolume and
 * ProcessedDealCount. After the latch, Execute keeps advancing those two values deal by deal. When
 * the stop type parameter changes or the net volume is flat, trades are closed or dropped before
 * the volume is sent on to ProcessPositions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using BelbeNor;
using BelbeNor.Table;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;

namespace ModulStops.Logic
{
    public partial class LogicModulStops : ModulScriptModel
    {
        //Размер лота.
        public ParamOptimization SizeLot;
        /// <summary>
        /// Its string value is copied into StopTypeName each full cycle, and a later change to it
        /// makes Execute close or drop the current trades.
        /// </summary>
        public ParamOptimization TypeStopSend;

        public ParamOptimization LevelCount;


        public ParamOptimization LevelPartValues;

        public ParamOptimization LevelProfitOtstup;

        public ParamOptimization LevelProfitOtstupType;

        public ParamOptimization LevelSlOtstup;

        public ParamOptimization LevelSlOtstupType;

        public ParamOptimization LevelSlSpred;

        public ParamOptimization LevelSlSpredType;

        public ParamOptimization LevelTpPriceActivation;

        public ParamOptimization LevelTpPriceActivationType;

        public ParamOptimization LevelTpIsActivation;

        public ParamOptimization LevelTpOtstup;

        public ParamOptimization LevelTpOtstupType;

        public ParamOptimization LevelTpSpred;

        public ParamOptimization LevelTpSpredType;

        /// <summary>
        /// Once set, UpdateStopState returns at once and Execute goes past its early return to
        /// process deals.
        /// </summary>
        private bool StopRequested;

        /// <summary>
        /// Counts consecutive checks that saw no change in volume or deal count, and also sets the
        /// wait in seconds after LastEventTime before the next check.
        /// </summary>
        private int DelaySeconds;

        /// <summary>
        /// Number of rows of MyTableDeals already counted into NetVolume; Execute starts reading
        /// new deals from this index.
        /// </summary>
        private int ProcessedDealCount;

        private DateTime LastEventTime;

        /// <summary>
        /// Signed net position: the futures balance, or the share balance in lots unless SizeLot is
        /// set, later moved by buy and sell deals.
        /// </summary>
        private double NetVolume;

        /// <summary>
        /// Empty until the first full pass of Execute, so that pass never counts as a change of
        /// stop type.
        /// </summary>
        private string StopTypeName;

        private double positionVolume;

        private double ReserveValue;

        private DateTime NextCheckTime;

        private bool IsPaused;

        private bool IsEnabled;

        private DateTime LastCheckTime;

        private List<TradesOpen> openTrades;

        private double LastProfit;

        private List<DealsOpenClose> OpenDealCloseRecords;

        private List<IDeals> PendingDeals;

        private List<IOrders> PendingOrders;

        private int OrdersTableIndex;

        private int DealsTableIndex;

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateStopState()
        {
            double volume = 0;

            // A check runs only once IsBefore reports LastEventTime plus DelaySeconds seconds as
            // before server time. With no change seen, DelaySeconds goes 1, 2, 3, 4 across checks
            // at about 0, 1, 2 and 3 seconds after LastEventTime, and the fourth check latches the
            // stop.
            if (!IsBefore(LastEventTime.AddSeconds(DelaySeconds), GetServerTime(GetService(this))))
            {
                return;
            }

            if (StopRequested)
            {
                return;
            }

            // LastEventTime is refreshed only when the counter is zero, so the growing wait is
            // measured from the last detected change.
            if (DelaySeconds == 0)
            {
                LastEventTime = GetServerTime(GetService(this));
            }

            volume = 0;

            if (GetPositionFutures(GetTables(this)) != null)
            {
                // If both the futures and the share tables exist, the counter grows by two per
                // check.
                DelaySeconds++;

                // Any shift in balance beyond the epsilon, or any new deal, restarts the settling
                // count.
                if (AbsoluteValue(NetVolume - GetBalance(GetPositionFutures(GetTables(this)))) > CfgBelbeNor.MyEpsilon
                    || ProcessedDealCount != GetDealsCount2(MyTableDeals))
                {
                    DelaySeconds = 0;
                    NetVolume = GetBalance(GetPositionFutures(GetTables(this)));
                    ProcessedDealCount = GetDealsCount2(MyTableDeals);
                }
            }

            if (GetPositionShares(GetTables(this)) != null)
            {
                DelaySeconds++;

                if (GetParamBool(SizeLot))
                {
                    volume = GetBalance(GetPositionShares(GetTables(this)));
                }
                else
                {
                    // Converts shares to lots, e.g. a balance of 300 with a lot size of 100 gives
                    // 3.
                    volume = GetBalance(GetPositionShares(GetTables(this))) / GetLotSize(GetInstrumentSecurity(GetFinInfo(this)));
                }

                if (AbsoluteValue(NetVolume - volume) > CfgBelbeNor.MyEpsilon
                    || ProcessedDealCount != GetDealsCount2(MyTableDeals))
                {
                    DelaySeconds = 0;
                    NetVolume = volume;
                    ProcessedDealCount = GetDealsCount2(MyTableDeals);
                }
            }

            // Debug robots latch at once, without waiting or logging. With no position table the
            // counter stays at zero, so only debug mode can latch.
            if (DelaySeconds > 3 || StringEquals(GetRobotType(GetRobotModel(this)), CfgBelbeNor.TypeRobotDebug))
            {
                StopRequested = true;

                if (StringNotEquals(GetRobotType(GetRobotModel(this)), CfgBelbeNor.TypeRobotDebug))
                {
                    LogRobotMessage(this, ConcatParts(new object[]
                        {
                            StringResources.Instance.GetString(5476), GetClientCode(GetRobotModel(this)),
                            StringResources.Instance.GetString(5562), NetVolume,
                            StringResources.Instance.GetString(280), volume,
                            StringResources.Instance.GetString(5644), ProcessedDealCount
                        }));
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            if (OpenTrades == null)
            {
                OpenTrades = ((BaseRobotModel)GetRobotModel(this)).TradeList;
            }

            RebuildTables();

            UpdateStopState();

            if (!StopRequested)
            {
                return;
            }

            // Each new deal row adjusts NetVolume: buys add their quantity and any other operation
            // subtracts it.
            for (int dealIndex = ProcessedDealCount; dealIndex < GetDealsCount2(MyTableDeals); dealIndex++)
            {
                if (StringEquals(GetDealOperation(MyTableDeals[dealIndex]), CfgBelbeNor.Buy))
                {
                    NetVolume += GetDealQuantity(MyTableDeals[dealIndex]);
                }
                else
                {
                    NetVolume -= GetDealQuantity(MyTableDeals[dealIndex]);
                }

                if (StringNotEquals(GetRobotType(GetRobotModel(this)), CfgBelbeNor.TypeRobotDebug))
                {
                    LogRobotMessage(this, ConcatParts(new object[]
                    {
                        StringResources.Instance.GetString(5666), GetClientCode(GetRobotModel(this)),
                        StringResources.Instance.GetString(5744), NetVolume,
                        StringResources.Instance.GetString(5802), dealIndex
                    }));
                }

                ProcessedDealCount++;
            }

            positionVolume = NetVolume;

            // A previous non-empty stop type that differs from the current parameter, or a flat
            // position, triggers the teardown.
            if ((!IsEmptyString(StopTypeName) && StringNotEquals(StopTypeName, GetParamString(TypeStopSend)))
                || AbsoluteValue(positionVolume) < CfgBelbeNor.MyEpsilon)
            {
                // Stays true only if no trade still has an active exit.
                bool clearTrades = true;

                for (int i = 0; i < GetTradesCount(((BaseRobotModel)GetRobotModel(this)).TradeList); i++)
                {
                    // Trades with an active exit get their orders and stop orders cancelled and
                    // are kept for now; the rest are removed.
                    if (IsExitActive(GetPositionTrade(OpenTrades[i])))
                    {
                        CloseOrderWithKill(this, 0, GetPositionTrade(OpenTrades[i]), StringResources.Instance.GetString(5812));
                        CloseStopOrderWithKill(this, 0, GetPositionTrade(OpenTrades[i]), StringResources.Instance.GetString(5812));
                        SetPositionInfo(GetPositionTrade(OpenTrades[i]), StringResources.Instance.GetString(5898));
                        clearTrades = false;
                    }
                    else
                    {
                        // Removing at i shifts the following trades down, so i is stepped back
                        // to check the trade that moves into slot i.
                        RemoveTradeAt(OpenTrades, i);
                        i--;
                    }
                }

                // Returning here leaves StopTypeName unchanged, so the next cycle enters this
                // branch again until no exit is active.
                if (!clearTrades)
                {
                    return;
                }

                ClearTrades(((BaseRobotModel)GetRobotModel(this)).TradeList);
            }

            StopTypeName = (string)GetParamString(TypeStopSend);

            double priceSum = 0;

            double quantity = 0;

            // Builds a quantity-weighted average entry price, e.g. 2 at 100 and 3 at 105 give 515
            // / 5 = 103.
            foreach (IPosition position in GetPositon())
            {
                priceSum += GetRealPriceEnter(GetPositionStatistic(position)) * GetStatisticQuantity(GetPositionStatistic(position));
                quantity = RoundValue(quantity + GetStatisticQuantity(GetPositionStatistic(position)), CfgBelbeNor.RoundTo);
            }

            // A zero or negative total quantity logs 0 instead of dividing.
            if (quantity > 0)
            {
                LogParamDebug(this, StringResources.Instance.GetString(5914), RoundValue(priceSum / quantity, 5));
            }
            else
            {
                LogParamDebug(this, StringResources.Instance.GetString(5914), 0);
            }

            LogParamDebug(this, StringResources.Instance.GetString(5934), positionVolume);

            // The emulator gets the signed net volume before ProcessPositions runs.
            SetEmulatorOpenOrder((IFinInfoInstrument)GetFinInfo(this), positionVolume, "");

            ProcessPositions();
        }
    }
}
