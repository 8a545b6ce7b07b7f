/*
 * Places entry orders at a set of price levels and attaches exits to the positions they open, one
 * pass per call of Execute. In progression mode the levels come from parallel parameter lists:
 * price, type, direction, quantity, profit and stop. Each level can be capped by a fill count that
 * CalcLevelAction keeps and СheckOpenPosOnLevelAction enforces. In unlimited-grid mode a fixed
 * number of lines is computed around the last price on every call, and CheckLevelUnlimitGrid
 * cancels pending entries whose line has left the grid. Execute chooses between a live branch, a
 * bar-by-bar history branch and an adviser branch. These branches share _prevPrice, the stop
 * activation latches in _levels and the two helper checks. _prevPrice is written last, so every
 * crossing test compares the current price with the previous call's price.
 */
using DralaTec;
using System;
using System.Collections.Generic;
using System.Linq;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using Adapter;
using BelbeNor.BaseClass;

using Adapter.Config;


using BelbeNor;
using BelbeNor.Config;

namespace OptionRehedger.Logic
{
    /// <summary>
    /// Strategy module whose host calls Execute. Its settings are public object fields that the
    /// constructor fills with ParamOptimization instances and that are cast back to
    /// ParamOptimization at every use.
    /// </summary>
    internal class LogikOptionRehedger : ModulScriptModel
    {
        #region Параметры

        /// <summary>
        /// Level and the Level* fields below are parallel lists indexed by level number. Execute
        /// reads LevelType, LevelDir, LevelQty, LevelProfit and LevelStop by the index of Level, so
        /// each must have at least as many entries as Level.
        /// </summary>
        public object Level;
        public object LevelProfit;
        public object LevelStop;
        public object LevelDir;
        public object LevelQty;
        public object LevelType;
        /// <summary>
        /// LevelAction caps how many fills a level may produce, where 0 or a missing entry means no
        /// cap. LevelCurAction holds the fills counted so far. LevelLastActionTime holds the entry
        /// time of the last counted fill. CalcLevelAction writes the last two, and
        /// СheckOpenPosOnLevelAction compares them with the cap.
        /// </summary>
        public object LevelAction;
        public object LevelCurAction;
        public object LevelLastActionTime;
        public object LevelCreate;
        /// <summary>
        /// Anchors the unlimited grid. Only its remainder modulo the grid step is used, so grid
        /// lines keep the same offset from multiples of the step as the start price.
        /// </summary>
        public object PriceStart;
        public object CountLevel;
        public object Qty;
        /// <summary>
        /// Grid spacing in minimum price steps. Execute multiplies it by the security's MinStep.
        /// </summary>
        public object StepLedder;
        public object Profit;
        public object IsLimit;
        public object IsStop;
        public object TypeCreateOrders;
        public object DistanceActiveStopLimit;
        /// <summary>
        /// Counted in minimum price steps: how close the last price must be to a progression level
        /// before its order is placed in limit-order mode.
        /// </summary>
        public object DistanceActiveOpenOrderLevel;
        public object DistanceActiveCloseOrderLevel;
        public object IsKillOrderAndStopOrderOnStopRobot;
        public object TypeGrid;
		
        /// <summary>
        /// Number of grid lines built on each enabled side (limit lines and stop lines) of the
        /// unlimited grid.
        /// </summary>
        public object CountActiveLevel;
		
        /// <summary>
        /// When true, exits for progression levels in live trading wait until the entry order is
        /// executed or cancelled, so a partly filled entry gets no exit yet.
        /// </summary>
        public object IsFullComplete;

        /// <summary>
        /// Last price at the end of the previous Execute. It is 0 before the first call, and
        /// Execute then seeds it with the current price so that no crossing is reported on that
        /// call.
        /// </summary>
        private double _prevPrice;

        /// <summary>
        /// Runtime state per progression level, index-aligned with the Level list. It keeps each
        /// stop level's activation latch from one call to the next.
        /// </summary>
        private List<GridLevel> _levels;
        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CheckActivationStop(int i)
        {
            var isExecute = true;

            // i indexes _levels, so callers must pass an index below _levels.Count. Execute keeps
            // that count equal to the Level list.
            if (_levels[i].TypeLimit != Constants.LevelStop)
                return isExecute;

            if (((ParamOptimization)DistanceActiveStopLimit).ValueInt <= 0)
                return isExecute;

            double distance = FinInfo.Security.MinStep * ((ParamOptimization)DistanceActiveStopLimit).ValueInt;

            if (!_levels[i].IsActivationStop)
            {
                // цена отошла от уровня на заданное расстояние
                if (_levels[i].Dir == Constants.Buy && FinInfo.Security.LastPrice <= _levels[i].Price - distance)
                    _levels[i].IsActivationStop = true;

                if (_levels[i].Dir == Constants.Sell && FinInfo.Security.LastPrice >= _levels[i].Price + distance)
                    _levels[i].IsActivationStop = true;
            }
            else
            {
                // цена вернулась за уровень
                if (_levels[i].Dir == Constants.Buy && FinInfo.Security.LastPrice > _levels[i].Price)
                    _levels[i].IsActivationStop = false;

                if (_levels[i].Dir == Constants.Sell && FinInfo.Security.LastPrice < _levels[i].Price)
                    _levels[i].IsActivationStop = false;
            }

            isExecute = _levels[i].IsActivationStop;
            return isExecute;
        }
        
        #region Выполнение логики

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            // During pretrade emulation nothing runs, including the _prevPrice update at the end.
            if (Service.IsPretradeEmulation)
                return;

            if (_prevPrice < CfgBelbeNor.MyEpsilon)
                _prevPrice = FinInfo.Security.LastPrice;

            // The lists are read fresh on every call, so edits to levels take effect on the next
            // pass.
            var levels = ((ParamOptimization)Level).ListDouble;
            var levelType = ((ParamOptimization)LevelType).ListString;
            var levelDir = ((ParamOptimization)LevelDir).ListString;
            var levelQty = ((ParamOptimization)LevelQty).ListDouble;
            var levelProfit = ((ParamOptimization)LevelProfit).ListDouble;
            var levelStop = ((ParamOptimization)LevelStop).ListDouble;
            var security = FinInfo.Security;

            // _levels is rebuilt only when the number of levels changes. A rebuild resets every
            // stop latch to unarmed. When the count stays the same, the existing entries and their
            // latches are kept.
            if (_levels.Count != levels.Count)
            {
                _levels.Clear();

                for (int a = 0; a < levels.Count; a++) //прокручиваем все уровни
                {
                    _levels.Add(new GridLevel
                    {
                        Price = levels[a],
                        TypeLimit = levelType[a],
                        Dir = levelDir[a],
                    });
                }
            }

            if (Service.IsRealAction && !Service.IsTypeRobotAdviser)
            {
                // Progression: each configured level places its own entry with its own quantity.
                if (((ParamOptimization)TypeGrid).ValueString == Constants.Progressia)
                {
                    for (int e = 0; e < levels.Count; e++)
                    {
                        // Called before the fill-cap check, so the latch follows the price even
                        // for levels that are currently capped.
                        bool isActivationStop = CheckActivationStop(e);
                        double price = levels[e];

                        if (!СheckOpenPosOnLevelAction(e))
                            continue;

                        var openOrders = RobotModel.OrderOpenCloseType.OpenManagmentOrders;
                        var typeStopLimit = RobotModel.StopOrdersForRobot.TypeStopLimit;
                        // This price_type string is sent as the entry's signal name. The next
                        // check matches it against EntryNameSignal, which ties positions back to
                        // their level.
                        string name = price.ToString() + "_" + levelType[e];
                        // A level whose position is open (its entry filled) does not enter again
                        // until that position is closed.
                        if (GetPositon().Any(p => p.EntryNameSignal == name && Math.Abs(p.Pos) > CfgBelbeNor.MyEpsilon))
                            continue;
                        bool isLimitType = levelType[e] == Constants.LevelLimit;
                        bool isStopType = levelType[e] == Constants.LevelStop;
                        bool isBuy = levelDir[e] == Constants.Buy;
                        bool isSell = levelDir[e] == Constants.Sell;
                        double lastPrice = security.LastPrice;

                        // When the security's MaxPrice and MinPrice are both zero, no bounds
                        // apply. Otherwise the level must lie within [MinPrice, MaxPrice].
                        bool isInRange = (Math.Abs(security.MaxPrice) < double.Epsilon && Math.Abs(security.MinPrice) < double.Epsilon)
                                         || (price <= security.MaxPrice && price >= security.MinPrice);

                        // Limit-order mode places orders ahead of the price. If open orders are
                        // limit orders but not physical, this block and the crossing block below
                        // can both run in the same pass.
                        if (openOrders.OrderType == ConfigTermins.OrderLimit && isInRange)
                        {
                            //уровень рядом с ценой или уже пройден
                            bool isNear = Math.Abs(lastPrice - price) <= ((ParamOptimization)DistanceActiveOpenOrderLevel).ValueInt * security.MinStep
                                          || (isLimitType && ((lastPrice <= price && isBuy) || (lastPrice >= price && isSell)))
                                          || (isStopType && ((lastPrice >= price && isBuy) || (lastPrice <= price && isSell)));

                            // With no stop orders, or take-profit limit orders, any near level is
                            // placed. Otherwise price must still be strictly on the waiting side.
                            // For example, a buy limit at 100 is placed at a last price of 101 but
                            // not at 100 or 99.
                            bool isPlace = typeStopLimit == ConfigTermins.StopOrderNotUse
                                           || typeStopLimit == ConfigTermins.TakeProfitLimitOrder
                                           || (isLimitType && ((lastPrice > price && isBuy) || (lastPrice < price && isSell)))
                                           || (isStopType && ((lastPrice < price && isBuy) || (lastPrice > price && isSell)));

                            if (isNear && isPlace)
                            {
                                if (isLimitType)
                                {
                                    if (isBuy)
                                        BuyAtLimit(0, price, levelQty[e], name, null);
                                    else
                                        ShortAtLimit(0, price, levelQty[e], name, null);
                                }

                                // Stop entries also require the armed latch from
                                // CheckActivationStop.
                                if (isStopType && isActivationStop)
                                {
                                    if (isBuy)
                                        BuyGreater(0, price, levelQty[e], name, null);
                                    else
                                        ShortLess(0, price, levelQty[e], name, null);
                                }
                            }
                        }

                        // Market or non-physical orders go only when price crosses the level
                        // between calls. Example: buy limit at 100 with previous price 100.5 and
                        // last 99.8 is a cross. A previous price of 99.9 is not, because it was
                        // not above the level.
                        if (openOrders.OrderType == ConfigTermins.OrderMarket || !openOrders.IsPhysicalOrder)
                        {
                            //цена пересекла уровень
                            bool isCross = (isLimitType && ((lastPrice <= price && _prevPrice > price && isBuy) || (lastPrice >= price && _prevPrice < price && isSell)))
                                           || (isStopType && ((lastPrice >= price && _prevPrice < price && isBuy) || (lastPrice <= price && _prevPrice > price && isSell)));

                            if (isCross)
                            {
                                if (isLimitType)
                                {
                                    if (isBuy)
                                        BuyAtLimit(0, price, levelQty[e], name, null);
                                    else
                                        ShortAtLimit(0, price, levelQty[e], name, null);
                                }

                                if (isStopType && isActivationStop)
                                {
                                    if (isBuy)
                                        BuyGreater(0, price, levelQty[e], name, null);
                                    else
                                        ShortLess(0, price, levelQty[e], name, null);
                                }
                            }
                        }
                    }

                    // With no stop orders, each long position is tied to the first level whose
                    // price equals its entry price within 1e-6. Its take-profit is then sent at
                    // that level's profit price.
                    if (RobotModel.StopOrdersForRobot.TypeStopLimit == ConfigTermins.StopOrderNotUse)
                    {
                        foreach (var pos in LongPos)
                        {
                            for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                            {
                                if (!(Math.Abs(pos.EntryPrice - levels[levelIndex]) < 1e-06))
                                    continue;

                                double profit = levelProfit[levelIndex];
                                bool isProfitInRange = (Math.Abs(security.MaxPrice) < double.Epsilon && Math.Abs(security.MinPrice) < double.Epsilon)
                                                       || (profit <= security.MaxPrice && profit >= security.MinPrice);

                                // The profit order needs the profit price within the security
                                // bounds. If IsFullComplete is on, it also needs a finished entry
                                // order.
                                if (isProfitInRange && (!((ParamOptimization)IsFullComplete).ValueBool
                                                        || pos.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Executed
                                                        || pos.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Canceled))
                                    SellAtProfit(0, pos, profit, "", null);

                                // CalcLevelAction runs for every matched position, whether or not
                                // an exit was sent. break stops at the first match, so two levels
                                // with the same price share the lower index.
                                CalcLevelAction(levelIndex, pos);
                                break;
                            }
                        }

                        // Short positions use the same matching and conditions as longs, closing
                        // with CoverAtProfit.
                        foreach (var pos in ShortPos)
                        {
                            for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                            {
                                if (!(Math.Abs(pos.EntryPrice - levels[levelIndex]) < 1e-06))
                                    continue;

                                double profit = levelProfit[levelIndex];
                                bool isProfitInRange = (Math.Abs(security.MaxPrice) < double.Epsilon && Math.Abs(security.MinPrice) < double.Epsilon)
                                                       || (profit <= security.MaxPrice && profit >= security.MinPrice);

                                if (isProfitInRange && (!((ParamOptimization)IsFullComplete).ValueBool
                                                        || pos.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Executed
                                                        || pos.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Canceled))
                                    CoverAtProfit(0, pos, profit, "", null);

                                CalcLevelAction(levelIndex, pos);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // When stop orders are used, the standard stop form receives the matched
                        // level's profit and stop prices. Positions are walked from last to first.
                        var positions = GetPositon();

                        for (int posIndex = positions.Count - 1; posIndex >= 0; posIndex--)
                        {
                            for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                            {
                                if (!(Math.Abs(positions[posIndex].EntryPrice - levels[levelIndex]) < 1e-06))
                                    continue;

                                double profit = levelProfit[levelIndex];
                                bool isProfitInRange = (Math.Abs(security.MaxPrice) < double.Epsilon && Math.Abs(security.MinPrice) < double.Epsilon)
                                                       || (profit <= security.MaxPrice && profit >= security.MinPrice);

                                if (isProfitInRange && (!((ParamOptimization)IsFullComplete).ValueBool
                                                        || positions[posIndex].EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Executed
                                                        || positions[posIndex].EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Canceled))
                                    SendStandartStopFromForm(0, positions[posIndex], Constants.StandartStop, levelProfit[levelIndex], levelStop[levelIndex], levelProfit[levelIndex]);

                                CalcLevelAction(levelIndex, positions[posIndex]);
                                break;
                            }
                        }
                    }

                    // The time-based close and the risk close run after level handling on every
                    // live progression pass.
                    SendTimePosCloseFromForm(0, Constants.TimePosClose);
                    SendClosePosOnRiskFromForm(0, Constants.ClosePosOnRisk);
                }

                // Unlimited grid: lines are recomputed from the last price on each call, and the
                // trade direction comes from the robot's TypeTorg.
                if (((ParamOptimization)TypeGrid).ValueString == Constants.UnlimitGrid)
                {
                    var gridLevels = new List<double>();
                    string dir = "";
                    // Example: StepLedder 10 and MinStep 1 give a step of 10. Later examples use
                    // these values.
                    double stepPrice = ((ParamOptimization)StepLedder).ValueInt * security.MinStep;
                    int countActiveLevel = ((ParamOptimization)CountActiveLevel).ValueInt;

                    if (RobotModel.TypeTorg == CfgBelbeNor.TypeTorgLong)
                    {
                        dir = Constants.Buy;
                        // Rounds the last price down to a multiple of the step and adds the start
                        // offset. Example: PriceStart 1005 gives shift 5, so a last price of 1023
                        // gives 1020 + 5 = 1025.
                        double shift = ((ParamOptimization)PriceStart).Value % stepPrice;
                        double longPrice = security.LastPrice - security.LastPrice % stepPrice + shift;

                        if (((ParamOptimization)IsLimit).ValueBool)
                        {
                            // Limit buy lines must start at or below the price: 1025 moves to
                            // 1015, giving 1015, 1005 and 995 with CountActiveLevel 3.
                            if (longPrice > security.LastPrice)
                                longPrice -= stepPrice;

                            for (int levelIndex = 0; levelIndex < countActiveLevel; levelIndex++)
                                gridLevels.Add(longPrice - stepPrice * levelIndex);
                        }

                        if (((ParamOptimization)IsStop).ValueBool)
                        {
                            // Stop buy lines start at or above the price. longPrice may already
                            // have been lowered by the limit block, so 1015 moves back to 1025,
                            // giving 1025, 1035 and 1045.
                            if (longPrice < security.LastPrice)
                                longPrice += stepPrice;

                            for (int levelIndex = 0; levelIndex < countActiveLevel; levelIndex++)
                                gridLevels.Add(longPrice + stepPrice * levelIndex);
                        }

                        // Cancels pending long entries whose price no longer appears in the
                        // freshly built lines.
                        CheckLevelUnlimitGrid(LongPos, gridLevels);
                    }

                    if (RobotModel.TypeTorg == CfgBelbeNor.TypeTorgShort)
                    {
                        dir = Constants.Sell;
                        double shift = ((ParamOptimization)PriceStart).Value % stepPrice;
                        // Uses the same rounding as the long side: a last price of 1023 gives
                        // 1025. Limit sell lines are then 1025, 1035 and 1045, and stop sell lines
                        // are 1015, 1005 and 995.
                        double shortPrice = security.LastPrice - security.LastPrice % stepPrice + shift;

                        if (((ParamOptimization)IsLimit).ValueBool)
                        {
                            if (shortPrice < security.LastPrice)
                                shortPrice += stepPrice;

                            for (int levelIndex = 0; levelIndex < countActiveLevel; levelIndex++)
                                gridLevels.Add(shortPrice + stepPrice * levelIndex);
                        }

                        if (((ParamOptimization)IsStop).ValueBool)
                        {
                            if (shortPrice > security.LastPrice)
                                shortPrice -= stepPrice;

                            for (int levelIndex = 0; levelIndex < countActiveLevel; levelIndex++)
                                gridLevels.Add(shortPrice - stepPrice * levelIndex);
                        }

                        CheckLevelUnlimitGrid(ShortPos, gridLevels);
                    }

                    for (int gridIndex = 0; gridIndex < gridLevels.Count; gridIndex++)
                    {
                        double price = gridLevels[gridIndex];
                        // A grid line whose position is open (its entry filled) does not enter
                        // again until that position is closed.
                        if (GetPositon().Any(p => p.EntryNameSignal == price.ToString() && Math.Abs(p.Pos) > CfgBelbeNor.MyEpsilon))
                            continue;

                        // The fill cap is looked up by the line's position in gridLevels, not by
                        // its price. LevelAction entries therefore follow the index as the grid
                        // moves.
                        if (!СheckOpenPosOnLevelAction(gridIndex))
                            continue;

                        var orderType = RobotModel.OrderOpenCloseType.OpenManagmentOrders.OrderType;
                        var typeStopLimit = RobotModel.StopOrdersForRobot.TypeStopLimit;
                        // Limit lines are added to gridLevels first, stop lines after them.
                        bool isLimit = ((ParamOptimization)IsLimit).ValueBool && gridIndex < countActiveLevel;
                        // With both flags on, indices below countActiveLevel are limit lines and
                        // the rest are stop lines. With only IsStop on, every line is a stop line.
                        bool isStop = ((ParamOptimization)IsStop).ValueBool && (!((ParamOptimization)IsLimit).ValueBool || gridIndex >= countActiveLevel);
                        // Grid quantity is the Qty parameter (lots, as the level panel writes it)
                        // and is the same for every grid level.
                        double qty = ((ParamOptimization)Qty).Value;
                        double lastPrice = security.LastPrice;

                        bool isInRange = (Math.Abs(security.MaxPrice) < double.Epsilon && Math.Abs(security.MinPrice) < double.Epsilon)
                                         || (price <= security.MaxPrice && price >= security.MinPrice);

                        // Grid limit-mode orders need no nearness check. Every line in range is
                        // sent on each pass, but only when stop orders are off or set to
                        // take-profit limit.
                        if (orderType == ConfigTermins.OrderLimit && isInRange
                            && (typeStopLimit == ConfigTermins.StopOrderNotUse || typeStopLimit == ConfigTermins.TakeProfitLimitOrder))
                        {
                            if (isLimit)
                            {
                                if (dir == Constants.Buy)
                                    BuyAtLimit(0, price, qty, price.ToString(), null);
                                else
                                    ShortAtLimit(0, price, qty, price.ToString(), null);
                            }

                            if (isStop)
                            {
                                if (dir == Constants.Buy)
                                    BuyGreater(0, price, qty, price.ToString(), null);
                                else
                                    ShortLess(0, price, qty, price.ToString(), null);
                            }
                        }

                        // Market-order grid: a line fires only on a crossing between _prevPrice
                        // and the last price. The stop test runs only when the limit test did not
                        // find a cross.
                        if (orderType == ConfigTermins.OrderMarket)
                        {
                            //цена пересекла уровень
                            bool isCross = false;

                            if (isLimit)
                                isCross = (lastPrice <= price && _prevPrice > price && dir == Constants.Buy)
                                          || (lastPrice >= price && _prevPrice < price && dir == Constants.Sell);

                            if (!isCross && isStop)
                                isCross = (lastPrice >= price && _prevPrice < price && dir == Constants.Buy)
                                          || (lastPrice <= price && _prevPrice > price && dir == Constants.Sell);

                            if (isCross)
                            {
                                if (isLimit)
                                {
                                    if (dir == Constants.Buy)
                                        BuyAtLimit(0, price, qty, price.ToString(), null);
                                    else
                                        ShortAtLimit(0, price, qty, price.ToString(), null);
                                }

                                if (isStop)
                                {
                                    if (dir == Constants.Buy)
                                        BuyGreater(0, price, qty, price.ToString(), null);
                                    else
                                        ShortLess(0, price, qty, price.ToString(), null);
                                }
                            }
                        }
                    }

                    // Grid exits use the standard stop form for all positions, with no per-line
                    // profit or stop values.
                    SendStandartStopFromForm(0, Constants.StandartStop);
                    SendTimePosCloseFromForm(0, Constants.TimePosClose);
                    SendClosePosOnRiskFromForm(0, Constants.ClosePosOnRisk);
                }
            }

            if (!Service.IsRealAction)
            {
                // History branch: for each bar from IndexBar to the second-to-last, the bar's
                // close is compared with the next bar's close. Orders are placed on the next bar.
                for (int barIndex = IndexBar; barIndex < CandleCount - 1; barIndex++)
                {
                    // The grid type is checked inside the bar loop, so with any other type the
                    // loop runs but does nothing.
                    if (((ParamOptimization)TypeGrid).ValueString != Constants.Progressia)
                        continue;

                    for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                    {
                        // The latch reads the security's current LastPrice, so its state does not
                        // change from bar to bar within one call.
                        bool isActivationStop = CheckActivationStop(levelIndex);
                        double price = levels[levelIndex];

                        if (!СheckOpenPosOnLevelAction(levelIndex))
                            continue;

                        string name = price.ToString() + "_" + levelType[levelIndex];
                        bool isLimitType = levelType[levelIndex] == Constants.LevelLimit;
                        bool isStopType = levelType[levelIndex] == Constants.LevelStop;
                        bool isBuy = levelDir[levelIndex] == Constants.Buy;
                        bool isSell = levelDir[levelIndex] == Constants.Sell;
                        double closeCur = Candles.CloseSeries[barIndex];
                        double closeNext = Candles.CloseSeries[barIndex + 1];

                        //свеча пересекла уровень
                        bool isCross = (isLimitType && ((closeNext <= price && closeCur > price && isBuy) || (closeNext >= price && closeCur < price && isSell)))
                                       || (isStopType && ((closeNext >= price && closeCur < price && isBuy) || (closeNext <= price && closeCur > price && isSell)));

                        if (!isCross)
                            continue;

                        if (isLimitType)
                        {
                            if (isBuy)
                                BuyAtLimit(FinInfo, barIndex + 1, price, levelQty[levelIndex], name, new AddInfoToOrder { Info = price.ToString() });
                            else
                                ShortAtLimit(FinInfo, barIndex + 1, price, levelQty[levelIndex], name, new AddInfoToOrder { Info = price.ToString() });
                        }

                        if (isStopType && isActivationStop)
                        {
                            if (isBuy)
                                BuyGreater(FinInfo, barIndex + 1, price, levelQty[levelIndex], name, new AddInfoToOrder { Info = price.ToString() });
                            else
                                ShortLess(FinInfo, barIndex + 1, price, levelQty[levelIndex], name, new AddInfoToOrder { Info = price.ToString() });
                        }
                    }

                    if (RobotModel.StopOrdersForRobot.TypeStopLimit == ConfigTermins.StopOrderNotUse)
                    {
                        foreach (var pos in LongPos)
                        {
                            for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                            {
                                // Matches by Info rather than EntryPrice, so a position is tied to
                                // its level even if it filled away from the level price.
                                if (!(Math.Abs(Convert.ToDouble(pos.Info) - levels[levelIndex]) < 1e-06))
                                    continue;

                                SellAtProfit(barIndex + 1, pos, levelProfit[levelIndex], "", null);
                                // On the long side the stop is always sent. On the short side
                                // below, it is sent only when the level's stop price is positive.
                                SellAtStop(barIndex + 1, pos, levelStop[levelIndex], "", null);
                                CalcLevelAction(levelIndex, pos);
                                break;
                            }
                        }

                        foreach (var pos in ShortPos)
                        {
                            for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                            {
                                if (!(Math.Abs(Convert.ToDouble(pos.Info) - levels[levelIndex]) < 1e-06))
                                    continue;

                                CoverAtProfit(barIndex + 1, pos, levelProfit[levelIndex], "", null);
                                if (levelStop[levelIndex] > 1e-09)
                                    CoverAtStop(barIndex + 1, pos, levelStop[levelIndex], "", null);
                                CalcLevelAction(levelIndex, pos);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With stop orders in use, positions are matched by entry price and given
                        // the standard stop form on the next bar, provided the level's profit
                        // price is in range.
                        var positions = GetPositon();

                        for (int posIndex = positions.Count - 1; posIndex >= 0; posIndex--)
                        {
                            for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                            {
                                if (!(Math.Abs(positions[posIndex].EntryPrice - levels[levelIndex]) < 1e-06))
                                    continue;

                                double profit = levelProfit[levelIndex];
                                bool isProfitInRange = (Math.Abs(security.MaxPrice) < double.Epsilon && Math.Abs(security.MinPrice) < double.Epsilon)
                                                       || (profit <= security.MaxPrice && profit >= security.MinPrice);

                                if (isProfitInRange)
                                    SendStandartStopFromForm(barIndex + 1, positions[posIndex], Constants.StandartStop);

                                CalcLevelAction(levelIndex, positions[posIndex]);
                                break;
                            }
                        }
                    }

                    // The time-based close and the risk close are evaluated for each bar at the
                    // following bar.
                    SendTimePosCloseFromForm(barIndex + 1, Constants.TimePosClose);
                    SendClosePosOnRiskFromForm(barIndex + 1, Constants.ClosePosOnRisk);
                }
            }

            // Adviser branch: progression levels only, with all orders sent at index 0.
            if (Service.IsTypeRobotAdviser && ((ParamOptimization)TypeGrid).ValueString == Constants.Progressia)
            {
                for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                {
                    bool isActivationStop = CheckActivationStop(levelIndex);
                    double price = levels[levelIndex];

                    if (!СheckOpenPosOnLevelAction(levelIndex))
                        continue;

                    string name = price.ToString() + "_" + levelType[levelIndex];
                    bool isLimitType = levelType[levelIndex] == Constants.LevelLimit;
                    bool isStopType = levelType[levelIndex] == Constants.LevelStop;
                    bool isBuy = levelDir[levelIndex] == Constants.Buy;
                    bool isSell = levelDir[levelIndex] == Constants.Sell;
                    double lastPrice = security.LastPrice;

                    // Limit levels here fire whenever price is at or through the level, with no
                    // previous-price condition. Stop levels fire on a crossing in either
                    // direction, whatever their Dir. isBuy then picks the order side. Example: a
                    // sell stop at 50 with prices moving from 49 to 51 still sends ShortLess.
                    bool isCross = (isLimitType && ((lastPrice <= price && isBuy) || (lastPrice >= price && isSell)))
                                   || (isStopType && ((lastPrice >= price && _prevPrice < price) || (lastPrice <= price && _prevPrice > price)));

                    if (!isCross)
                        continue;

                    if (isLimitType)
                    {
                        if (isBuy)
                            BuyAtLimit(0, price, levelQty[levelIndex], name, null);
                        else
                            ShortAtLimit(0, price, levelQty[levelIndex], name, null);
                    }

                    if (isStopType && isActivationStop)
                    {
                        if (isBuy)
                            BuyGreater(0, price, levelQty[levelIndex], name, null);
                        else
                            ShortLess(0, price, levelQty[levelIndex], name, null);
                    }
                }

                if (RobotModel.StopOrdersForRobot.TypeStopLimit == ConfigTermins.StopOrderNotUse)
                {
                    foreach (var pos in LongPos)
                    {
                        for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                        {
                            if (!(Math.Abs(pos.EntryPrice - levels[levelIndex]) < 1e-06))
                                continue;

                            // Profit orders are named NameParam.Profit. Long stops are named
                            // Constants.StopLoss and are sent only when the stop price is
                            // positive. The short stop below reuses the profit name.
                            SellAtProfit(0, pos, levelProfit[levelIndex], NameParam.Profit, null);

                            if (levelStop[levelIndex] > 1e-09)
                                SellAtStop(0, pos, levelStop[levelIndex], Constants.StopLoss, null);

                            CalcLevelAction(levelIndex, pos);
                            break;
                        }
                    }

                    foreach (var pos in ShortPos)
                    {
                        for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                        {
                            if (!(Math.Abs(pos.EntryPrice - levels[levelIndex]) < 1e-06))
                                continue;

                            CoverAtProfit(0, pos, levelProfit[levelIndex], NameParam.Profit, null);

                            if (levelStop[levelIndex] > 1e-09)
                                CoverAtStop(0, pos, levelStop[levelIndex], NameParam.Profit, null);

                            CalcLevelAction(levelIndex, pos);
                            break;
                        }
                    }
                }
                else
                {
                    // Same as the live stop-order path, except that the standard stop form gets no
                    // per-level prices and IsFullComplete is not checked.
                    var positions = GetPositon();

                    for (int posIndex = positions.Count - 1; posIndex >= 0; posIndex--)
                    {
                        for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
                        {
                            if (!(Math.Abs(positions[posIndex].EntryPrice - levels[levelIndex]) < 1e-06))
                                continue;

                            double profit = levelProfit[levelIndex];
                            bool isProfitInRange = (Math.Abs(security.MaxPrice) < double.Epsilon && Math.Abs(security.MinPrice) < double.Epsilon)
                                                   || (profit <= security.MaxPrice && profit >= security.MinPrice);

                            if (isProfitInRange)
                                SendStandartStopFromForm(0, positions[posIndex], Constants.StandartStop);

                            CalcLevelAction(levelIndex, positions[posIndex]);
                            break;
                        }
                    }
                }

                SendTimePosCloseFromForm(0, Constants.TimePosClose);
                SendClosePosOnRiskFromForm(0, Constants.ClosePosOnRisk);
            }

            // Stored last, so the next call's crossing tests compare against this price.
            _prevPrice = FinInfo.Security.LastPrice; //запоминаем предыдущую цену
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckLevelUnlimitGrid(List<IPosition> positions, List<double> level)
        {
            for (int a = positions.Count - 1; a >= 0; a--)
            {
                IPosition position = positions[a];
                bool isFound = false;

                for (int i = 0; i < level.Count; i++)
                {
                    if (Math.Abs(level[i] - ConfigTermins.ConvertToDoubleMy(position.EntryNameSignal)) < CfgBelbeNor.MyEpsilon)
                        isFound = true;
                }

                //уровень заявки больше не входит в сетку
                if (!isFound && Math.Abs(position.Pos) < CfgBelbeNor.MyEpsilon && position.EntryIsActive)
                {
                    if (((ParamOptimization)IsLimit).ValueBool)
                        KillOrderOpen(0, position, "");

                    if (((ParamOptimization)IsStop).ValueBool)
                        KillStopOrderOpen(0, position, "");
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalcLevelAction(int i, IPosition pos)
        {
            if (((ParamOptimization)LevelAction).ListInt.Count <= i)
                return;

            var lastActionTime = ((ParamOptimization)LevelLastActionTime).ListString;

            // The comparison uses ToLongTimeString text, which holds no date, so two entries on
            // the same level with the same time-of-day text count once.
            if (lastActionTime[i] == pos.EntryTime.ToLongTimeString())
                return;

            // A position with no open quantity is neither counted nor recorded, so it can be
            // counted later once it fills.
            if (!(pos.QuantityOpen > 0d))
                return;

            lastActionTime[i] = pos.EntryTime.ToLongTimeString();

            var curAction = ((ParamOptimization)LevelCurAction).ListInt;
            curAction[i] = curAction[i] + 1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool СheckOpenPosOnLevelAction(int i)
        {
            var levelAction = ((ParamOptimization)LevelAction).ListInt;

            if (levelAction.Count <= i)
                return true;

            if (levelAction[i] == 0)
                return true;

            return levelAction[i] > ((ParamOptimization)LevelCurAction).ListInt[i];
        }

        #endregion

        /// <summary>
        /// Runtime state of one progression level. Price, TypeLimit and Dir are copied from the
        /// parameter lists when _levels is rebuilt.
        /// </summary>
        class GridLevel
        {
            public double Price { get; set; }
            /// <summary>
            /// Stop activation latch, set and cleared only by CheckActivationStop.
            /// </summary>
            public bool IsActivationStop { get; set; }

            /// <summary>
            /// Лимит или стоп
            /// </summary>
            public string TypeLimit { get; set; }
            /// <summary>
            /// Лонг или шорт
            /// </summary>
            public string Dir { get; set; }
        }

        /// <summary>
        /// конструктор
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LogikOptionRehedger()
        {
            // Builds every parameter with its defaults. The level lists start empty, so Execute
            // builds no progression levels and places no progression orders until they are filled.
            Level = new ParamOptimization("", new List<double>(), NameParam.Level, "", "");
            LevelProfit = new ParamOptimization("", new List<double>(), NameParam.LevelProfit, "", "");
            LevelStop = new ParamOptimization("", new List<double>(), NameParam.LevelStop, "", "");

            LevelDir = new ParamOptimization("", new List<string>(), NameParam.LevelDir, "", "");
            LevelQty = new ParamOptimization("", new List<double>(), NameParam.LevelQty, "", "");
            LevelType = new ParamOptimization("", new List<string>(), NameParam.LevelType, "", "");
            LevelAction = new ParamOptimization("", new List<string>(), NameParam.LevelAction, "", "");
            LevelCurAction = new ParamOptimization("", new List<string>(), NameParam.LevelCurAction, "", "");
            LevelLastActionTime = new ParamOptimization("", new List<string>(), NameParam.LevelLastActionTime, "", "");
            LevelCreate = new ParamOptimization("", new List<bool>(), NameParam.LevelCreate, "", "");

            TypeCreateOrders = new ParamOptimization(Constants.Limit, Constants.Stop, false, "", "");

            // The numeric parameters share the same arguments apart from their names.
            // DistanceActiveStopLimit defaults to 0, so stop levels need no activation until it is
            // raised.
            PriceStart = new ParamOptimization(1, 0, 5, 1, NameParam.PriceStart, "", ""); //Цена старта (начала расстановки заявок)
            CountLevel = new ParamOptimization(1, 0, 5, 1, NameParam.CountLevel, "", "");
            Qty = new ParamOptimization(1, 0, 5, 1, NameParam.Qty, "", "");

            StepLedder = new ParamOptimization(1, 0, 5, 1, NameParam.StepGrid, "", "");
            Profit = new ParamOptimization(1, 0, 5, 1, NameParam.Profit, "", "");
            IsLimit = new ParamOptimization(false, NameParam.IsLimit, "", "");//Открыват лимитный заявками

            IsStop = new ParamOptimization(false, NameParam.IsStop, "", "");//Открывать позиции стоп заявками

            DistanceActiveStopLimit = new ParamOptimization(0, 0, 5, 1, NameParam.DistanceActiveStopLimit, "", "");//Расстояние в шагах цены для активации стоп заявок
            DistanceActiveOpenOrderLevel = new ParamOptimization(1, 0, 5, 1, NameParam.DistanceActiveOpenOrderLevel, "", "");
            DistanceActiveCloseOrderLevel = new ParamOptimization(1, 0, 5, 1, NameParam.DistanceActiveCloseOrderLevel, "", "");

            IsKillOrderAndStopOrderOnStopRobot = new ParamOptimization(false, NameParam.IsKillOrderAndStopOrderOnStopRobot, "", "");

            TypeGrid = new ParamOptimization(Constants.Progressia, Constants.ProgressiaArifmetika, false,"", "");

            CountActiveLevel = new ParamOptimization(3, 0, 5, 1, NameParam.CountActiveLevel, "", "");

            IsFullComplete = new ParamOptimization(false, NameParam.IsFullComplete, NameGroup.Action, "");

            // Created here because Execute reads _levels.Count on its first call.
            _levels = new List<GridLevel>();
        }
    }
}
