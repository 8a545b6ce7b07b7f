/*
 * Trades a list of configured price levels, or a price grid built around the last price, by
 * placing entry orders when the price reaches or crosses a level and then attaching profit or stop
 * exits to the positions that result. Execute runs on every call. It keeps a TrackedOrder list
 * with one entry per level, then chooses history-bar replay, live level or grid handling, or
 * adviser handling, based on the service mode and SignalParams. The per-level lists (Level,
 * SideParams, OrderTypeParams, VolumeParams, LevelProfit, LevelAction, LevelCurAction, TimeParams)
 * are read with the same index, so their lengths must match. previousPrice carries the last price
 * from the previous call so crossings can be detected between calls, and RegisterLevelAction with
 * CanActOnLevel limits how often each level may act.
 */
using System;
using System.Collections.Generic;
using Adapter.Config;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using BelbeNor.Config;
using BelbeNor.Table;

namespace LevelStrategies
{
    internal class LevelStrategy : ModulScriptModel
    {
        /// <summary>
        /// Price of each level. Its count drives every per-level loop and the size of
        /// trackedOrders, and FindLevelByEntryPrice and FindLevelByInfo match positions back to an
        /// index in this list.
        /// </summary>
        public ParamOptimization Level = new ParamOptimization("", new List<double>(), "Уровень:", "", "");
        /// <summary>
        /// Exit price for each level, found by the index a position maps to. It is passed to
        /// SellAtProfit and CoverAtProfit and checked against the exchange price limits before
        /// stops are sent.
        /// </summary>
        public ParamOptimization LevelProfit = new ParamOptimization("", new List<double>(), "Профит:", "", "");
        /// <summary>
        /// Per-level side string. "." selects the buy calls (BuyAtLimit, BuyGreater, SellAtProfit)
        /// and any other value selects the short ones. It is also copied into TrackedOrder as its
        /// comment.
        /// </summary>
        public ParamOptimization SideParams = new ParamOptimization("", new List<string>(), "Дополнительно:", "", "");
        /// <summary>
        /// Per-level order volume, passed as the quantity of every level entry order.
        /// </summary>
        public ParamOptimization VolumeParams = new ParamOptimization("", new List<double>(), "Доп. уровень:", "", "");
        /// <summary>
        /// Per-level order kind. "BuyAll" places limit-style entries, and "7AllClose" places
        /// BuyGreater or ShortLess entries only while CheckTrackedOrder reports the level as
        /// active.
        /// </summary>
        public ParamOptimization OrderTypeParams = new ParamOptimization("", new List<string>(), "Дополнительные действия с уровнем:", "", "");
        /// <summary>
        /// Per-level limit on registered actions. Zero means unlimited, and a level whose index is
        /// beyond this list is never limited.
        /// </summary>
        public ParamOptimization LevelAction = new ParamOptimization("", new List<string>(), "Действия с уровнем:", "", "");
        /// <summary>
        /// Per-level count of actions so far, incremented by RegisterLevelAction and compared with
        /// LevelAction in CanActOnLevel.
        /// </summary>
        public ParamOptimization LevelCurAction = new ParamOptimization("", new List<string>(), "Действия с уровнем:", "", "");
        /// <summary>
        /// Per-level text of the last position entry time that was counted, so the same position is
        /// not counted twice.
        /// </summary>
        public ParamOptimization TimeParams = new ParamOptimization("", new List<string>(), "Запомнить время:", "", "");
        public ParamOptimization LevelCreate = new ParamOptimization("", new List<bool>(), "Текущее действие:", "", "");
        /// <summary>
        /// Its value, taken modulo the grid step, sets how far the grid is offset from multiples of
        /// the step.
        /// </summary>
        public ParamOptimization StepParams = new ParamOptimization(1.0, 0.0, 5.0, 1.0, "Точка входа:", "", "");
        public ParamOptimization OffsetParams = new ParamOptimization(1.0, 0.0, 5.0, 1.0, "Расстояния между заявками", "", "");
        /// <summary>
        /// Quantity used for every grid order in SendGridOrders.
        /// </summary>
        public ParamOptimization ThresholdParams = new ParamOptimization(1.0, 0.0, 5.0, 1.0, "Минимальная цена в лотах:", "", "");
        /// <summary>
        /// Grid step in ticks. It is multiplied by Security.MinStep to get the price step in
        /// ProcessGrid.
        /// </summary>
        public ParamOptimization TickSizeParams = new ParamOptimization(1.0, 0.0, 5.0, 1.0, "Размер шага:", "", "");
        public ParamOptimization TakeProfitParams = new ParamOptimization(1.0, 0.0, 5.0, 1.0, "Размер ошибки между уровнями", "", "");
        public ParamOptimization UseLimitOrders = new ParamOptimization(false, "Включить заявки с условием:", "", "");
        public ParamOptimization UseStopOrders = new ParamOptimization(false, "Включить стоп-заявки:", "", "");
        public ParamOptimization CloseOnTimeParams = new ParamOptimization("Символ;Класс;Клиент;Счет", "Символ;Класс;Код клиента;Счет;Ticker;Class;ClientCode;Account;Тикер;Класс;Код клиента;Счет", false, "", "");
        /// <summary>
        /// Hysteresis width in ticks for "7AllClose" levels in CheckTrackedOrder. Zero or less
        /// turns the hysteresis off, so those levels always count as active.
        /// </summary>
        public ParamOptimization SpreadParams = new ParamOptimization(0.0, 0.0, 5.0, 1.0, "Размер лимитированной заявки:", "", "");
        /// <summary>
        /// Distance in ticks within which a limit-mode level counts as near the last price in
        /// ProcessLevels.
        /// </summary>
        public ParamOptimization SlippageParams = new ParamOptimization(1.0, 0.0, 5.0, 1.0, "Смена цены без доп. уровня", "", "");
        public ParamOptimization RangeParams = new ParamOptimization(1.0, 0.0, 5.0, 1.0, "Размер(+-)", "", "");
        public ParamOptimization UseTrailing = new ParamOptimization(false, "Вкл. котнтроля бирж. уровня", "", "");
        /// <summary>
        /// Selects the mode. "farAfter" runs level trading and "farBefor" runs the grid. Other
        /// values place no level or grid orders here.
        /// </summary>
        public ParamOptimization SignalParams = new ParamOptimization("farAfter", "ClouBefBar;farBefor;farPosMax;farPosMin;farAfter", false, "", "");
        /// <summary>
        /// Number of grid prices generated on each enabled side.
        /// </summary>
        public ParamOptimization MaxOrdersParams = new ParamOptimization(3.0, 0.0, 5.0, 1.0, "Количество ожиданий баров", "", "");
        /// <summary>
        /// When on, profit and stop exits are sent only for positions whose entry order is Pending
        /// or PendingCancel.
        /// </summary>
        public ParamOptimization UseMassCancel = new ParamOptimization(false, "Массовая отмена заявок", "Описание параметра", "");

        /// <summary>
        /// Last price seen at the end of the previous Execute call. It starts at 0 and is seeded
        /// with LastPrice on the first call, so no false crossing is seen from zero.
        /// </summary>
        private double previousPrice;
        // Создание экземпляра объекта для хранения уровня и действия со стоп-заявками
        private List<TrackedOrder> trackedOrders = new List<TrackedOrder>();

        private ISecurity Security
        {
            get { return FinInfo.Security; }
        }

        private double LastPrice
        {
            get { return FinInfo.Security.LastPrice; }
        }

        private bool IsStopType(string type)
        {
            return RobotModel.StopOrdersForRobot.TypeStopLimit == type;
        }

        private bool IsOpenOrderType(string type)
        {
            return RobotModel.OrderOpenCloseType.OpenManagmentOrders.OrderType == type;
        }

        /// <summary>
        /// Applies a hysteresis switch to "7AllClose" levels and returns whether the level may
        /// send. Any other order type, or a SpreadParams of zero or less, returns true. An active
        /// "." level goes inactive once the price rises above the level, and re-arms only after the
        /// price falls SpreadParams ticks below it. "Ext" mirrors this. For example, with level
        /// 100, MinStep 0.01 and SpreadParams 5, a "." level re-arms at 99.95 or lower and turns
        /// off again above 100.
        /// </summary>
        private bool CheckTrackedOrder(int index)
        {
            // profit here holds the level price copied in Execute, not the LevelProfit value.
            TrackedOrder order = trackedOrders[index];
            if (order.GetSignal() != "7AllClose")
                return true;
            if (SpreadParams.ValueInt <= 0)
                return true;

            if (order.GetIsActive())
            {
                if (order.GetComment() == "." && LastPrice > order.GetProfit())
                    order.SetIsActive(false);
                if (order.GetComment() == "Ext" && LastPrice < order.GetProfit())
                    order.SetIsActive(false);
            }
            else
            {
                // A new TrackedOrder starts inactive, so a "." level first needs the price to sit
                // at least SpreadParams ticks below it.
                if (order.GetComment() == "." && LastPrice <= order.GetProfit() - Security.MinStep * SpreadParams.ValueInt)
                    order.SetIsActive(true);
                if (order.GetComment() == "Ext" && LastPrice >= order.GetProfit() + Security.MinStep * SpreadParams.ValueInt)
                    order.SetIsActive(true);
            }
            return order.GetIsActive();
        }

        public override void Execute()
        {
            // Nothing is traded during pretrade emulation.
            if (Service.IsPretradeEmulation)
                return;

            // previousPrice starts at 0, so the first real call copies the current price into it.
            if (CfgBelbeNor.MyEpsilon > previousPrice)
                previousPrice = LastPrice;

            // The tracked list is rebuilt only when the number of levels changes. A rebuild resets
            // every active flag to false, while a change of level values at the same count keeps
            // the old TrackedOrder data.
            if (trackedOrders.Count != Level.ListDouble.Count)
            {
                trackedOrders.Clear();
                for (int i = 0; i < Level.ListDouble.Count; i++)
                {
                    TrackedOrder order = new TrackedOrder();
                    order.SetProfit(Level.ListDouble[i]);
                    order.SetSignal(OrderTypeParams.ListString[i]);
                    order.SetComment(SideParams.ListString[i]);
                    trackedOrders.Add(order);
                }
            }

            // Outside real action, the bars from IndexBar up to the one before the last are
            // replayed, each using its next bar's close.
            if (!Service.IsRealAction)
            {
                for (int bar = IndexBar; bar < CandleCount - 1; bar++)
                {
                    if (SignalParams.ValueString == "farAfter")
                        ProcessHistoryBar(bar);
                }
            }
            else if (!Service.IsTypeRobotAdviser)
            {
                if (SignalParams.ValueString == "farAfter")
                    ProcessLevels();
                if (SignalParams.ValueString == "farBefor")
                    ProcessGrid();
                ParamDebug("farPosMin", previousPrice);
                ParamDebug("ticks", LastPrice);
            }

            // In adviser mode only "farAfter" is handled, and through ProcessAdviserLevels rather
            // than ProcessLevels.
            if (Service.IsTypeRobotAdviser)
            {
                if (SignalParams.ValueString == "farAfter")
                    ProcessAdviserLevels();
                ParamDebug("farPosMin", previousPrice);
                ParamDebug("ticks", LastPrice);
            }

            // Saved last, so the next call compares the new price with this one to detect
            // crossings.
            previousPrice = LastPrice;
        }

        /// <summary>
        /// Replays one historical bar. A level triggers when the close of bar+1 crosses it relative
        /// to the close of bar, and orders go to bar+1. The level is stored in the order info so
        /// FindLevelByInfo can map the position back afterwards.
        /// </summary>
        private void ProcessHistoryBar(int bar)
        {
            for (int i = 0; i < Level.ListDouble.Count; i++)
            {
                // Called before CanActOnLevel so the hysteresis state keeps updating even for
                // levels that are currently blocked.
                bool isTriggered = CheckTrackedOrder(i);
                double level = Level.ListDouble[i];
                if (!CanActOnLevel(i))
                    continue;

                string orderType = OrderTypeParams.ListString[i];
                string side = SideParams.ListString[i];
                // crossDown means the close fell from above the level at bar to at or below it at
                // bar+1. crossUp is the reverse.
                bool crossDown = Candles.CloseSeries[bar + 1] <= level && Candles.CloseSeries[bar] > level;
                bool crossUp = Candles.CloseSeries[bar + 1] >= level && Candles.CloseSeries[bar] < level;

                bool send = false;
                // "BuyAll" "." enters on a downward cross and "Ext" on an upward one. "7AllClose"
                // uses the opposite directions.
                if (orderType == "BuyAll")
                    send = (crossDown && side == ".") || (crossUp && side == "Ext");
                if (!send && orderType == "7AllClose")
                    send = (crossUp && side == ".") || (crossDown && side == "Ext");
                if (!send)
                    continue;

                // Concatenates the level and the order type, for example 100.5 and "BuyAll" give
                // "100.5BuyAll" (the number format follows the current culture).
                string comment = Level.ListDouble[i] + orderType;
                if (orderType == "BuyAll")
                {
                    AddInfoToOrder info = new AddInfoToOrder();
                    info.Info = level.ToString();
                    if (side == ".")
                        BuyAtLimit(FinInfo, bar + 1, level, VolumeParams.ListDouble[i], comment, info);
                    else
                        ShortAtLimit(FinInfo, bar + 1, level, VolumeParams.ListDouble[i], comment, info);
                }
                // "7AllClose" entries also need the tracked hysteresis flag.
                if (orderType == "7AllClose" && isTriggered)
                {
                    AddInfoToOrder info = new AddInfoToOrder();
                    info.Info = level.ToString();
                    if (side == ".")
                        BuyGreater(FinInfo, bar + 1, level, VolumeParams.ListDouble[i], comment, info);
                    else
                        ShortLess(FinInfo, bar + 1, level, VolumeParams.ListDouble[i], comment, info);
                }
            }

            // Without stop orders, each long or short position whose info matches a level gets a
            // profit exit at that level's LevelProfit. Otherwise stops are sent through
            // SendLevelStops.
            if (IsStopType(ConfigTermins.StopOrderNotUse))
            {
                foreach (IPosition position in LongPos)
                {
                    // Positions whose info matches no level are skipped.
                    int index = FindLevelByInfo(position);
                    if (index < 0)
                        continue;
                    SellAtProfit(bar + 1, position, LevelProfit.ListDouble[index], "", null);
                    RegisterLevelAction(index, position);
                }
                foreach (IPosition position in ShortPos)
                {
                    int index = FindLevelByInfo(position);
                    if (index < 0)
                        continue;
                    CoverAtProfit(bar + 1, position, LevelProfit.ListDouble[index], "", null);
                    RegisterLevelAction(index, position);
                }
            }
            if (!IsStopType(ConfigTermins.StopOrderNotUse))
                SendLevelStops(false);

            SendTimePosCloseFromForm(bar + 1, "ExtrСlose");
            SendClosePosOnRiskFromForm(bar + 1, ".");
        }

        /// <summary>
        /// Live handling of levels. With limit entries, an order is sent when the price is near the
        /// level or already past it on the entry side. With market or non-physical entries, an
        /// order is sent when the price crossed the level between previousPrice and LastPrice.
        /// </summary>
        private void ProcessLevels()
        {
            for (int i = 0; i < Level.ListDouble.Count; i++)
            {
                bool isTriggered = CheckTrackedOrder(i);
                double level = Level.ListDouble[i];
                if (!CanActOnLevel(i))
                    continue;

                string orderType = OrderTypeParams.ListString[i];
                string side = SideParams.ListString[i];

                if (IsOpenOrderType(ConfigTermins.OrderLimit) && IsWithinPriceLimits(level))
                {
                    // Near means within SlippageParams ticks, or already at or past the level on
                    // the side the entry expects. For example, "BuyAll" "." with LastPrice 99.9
                    // and level 100 counts as near.
                    bool isNear = Math.Abs(LastPrice - level) <= SlippageParams.ValueInt * Security.MinStep
                        || (orderType == "BuyAll" && ((LastPrice <= level && side == ".") || (LastPrice >= level && side == "Ext")))
                        || (orderType == "7AllClose" && ((LastPrice >= level && side == ".") || (LastPrice <= level && side == "Ext")));
                    if (isNear)
                    {
                        // When there are no stop orders, or take-profit limit orders are used, a
                        // near level always sends. Otherwise the price must still be strictly on
                        // the far side of the level.
                        bool send = IsStopType(ConfigTermins.StopOrderNotUse)
                            || IsStopType(ConfigTermins.TakeProfitLimitOrder)
                            || (orderType == "BuyAll" && ((LastPrice > level && side == ".") || (LastPrice < level && side == "Ext")))
                            || (orderType == "7AllClose" && ((LastPrice < level && side == ".") || (LastPrice > level && side == "Ext")));
                        if (send)
                            SendLevelOrders(i, level, isTriggered);
                    }
                }

                if (IsOpenOrderType(ConfigTermins.OrderMarket) || !RobotModel.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder)
                {
                    // Crossing test across calls. For example, "BuyAll" "." at level 100 with
                    // previousPrice 100.2 and LastPrice 99.9 sends.
                    bool crossed = (orderType == "BuyAll"
                            && ((LastPrice <= level && previousPrice > level && side == ".")
                                || (LastPrice >= level && previousPrice < level && side == "Ext")))
                        || (orderType == "7AllClose"
                            && ((LastPrice >= level && previousPrice < level && side == ".")
                                || (LastPrice <= level && previousPrice > level && side == "Ext")));
                    if (crossed)
                        SendLevelOrders(i, level, isTriggered);
                }
            }

            // Live profit exits check price limits and order status, and live stops check order
            // status.
            if (IsStopType(ConfigTermins.StopOrderNotUse))
                SendLevelProfits(true);
            if (!IsStopType(ConfigTermins.StopOrderNotUse))
                SendLevelStops(true);

            SendTimePosCloseFromForm(0, "ExtrСlose");
            SendClosePosOnRiskFromForm(0, ".");
        }

        /// <summary>
        /// Adviser variant. "BuyAll" sends whenever the price is at or past the level, without
        /// needing a cross, while "7AllClose" needs a cross between previousPrice and LastPrice.
        /// </summary>
        private void ProcessAdviserLevels()
        {
            for (int i = 0; i < Level.ListDouble.Count; i++)
            {
                bool isTriggered = CheckTrackedOrder(i);
                double level = Level.ListDouble[i];
                if (!CanActOnLevel(i))
                    continue;

                string orderType = OrderTypeParams.ListString[i];
                string side = SideParams.ListString[i];
                bool crossed = (orderType == "BuyAll"
                        && ((LastPrice <= level && side == ".") || (LastPrice >= level && side == "Ext")))
                    || (orderType == "7AllClose"
                        && ((LastPrice >= level && previousPrice < level && side == ".")
                            || (LastPrice <= level && previousPrice > level && side == "Ext")));
                if (crossed)
                    SendLevelOrders(i, level, isTriggered);
            }

            if (IsStopType(ConfigTermins.StopOrderNotUse))
                SendLevelProfits(false);
            if (!IsStopType(ConfigTermins.StopOrderNotUse))
                SendLevelStops(false);

            SendTimePosCloseFromForm(0, "ExtrСlose");
            SendClosePosOnRiskFromForm(0, ".");
        }

        /// <summary>
        /// Builds grid prices from the current price. Long trading puts limit prices at and below
        /// the price and stop prices above it, short trading mirrors this, and orders not on the
        /// new grid are cancelled before entries are sent.
        /// </summary>
        private void ProcessGrid()
        {
            List<double> prices = new List<double>();
            string direction = "";
            // For example, MinStep 0.01 and TickSizeParams 10 give a step of 0.1.
            double step = TickSizeParams.ValueInt * Security.MinStep;

            if (RobotModel.TypeTorg == CfgBelbeNor.TypeTorgLong)
            {
                direction = ".";
                double offset = StepParams.Value % step;
                // Snaps the price down to a step multiple and adds the offset. With LastPrice
                // 100.57, step 0.1 and offset 0.03 this gives 100.53.
                double price = LastPrice - LastPrice % step + offset;
                if (UseLimitOrders.ValueBool)
                {
                    if (price > LastPrice)
                        price -= step;
                    // With MaxOrdersParams 3 the example gives 100.53, 100.43 and 100.33.
                    for (int q = 0; q < MaxOrdersParams.ValueInt; q++)
                        prices.Add(price - step * q);
                }
                if (UseStopOrders.ValueBool)
                {
                    // The same price variable is shared, so the stop side starts from the
                    // limit-adjusted value. In the example 100.53 moves up to 100.63, giving
                    // 100.63, 100.73 and 100.83.
                    if (price < LastPrice)
                        price += step;
                    for (int q = 0; q < MaxOrdersParams.ValueInt; q++)
                        prices.Add(price + step * q);
                }
                KillUnlistedOrders(LongPos, prices);
            }

            if (RobotModel.TypeTorg == CfgBelbeNor.TypeTorgShort)
            {
                direction = "Ext";
                double offset = StepParams.Value % step;
                double price = LastPrice - LastPrice % step + offset;
                if (UseLimitOrders.ValueBool)
                {
                    if (price < LastPrice)
                        price += step;
                    for (int q = 0; q < MaxOrdersParams.ValueInt; q++)
                        prices.Add(price + step * q);
                }
                if (UseStopOrders.ValueBool)
                {
                    if (price > LastPrice)
                        price -= step;
                    for (int q = 0; q < MaxOrdersParams.ValueInt; q++)
                        prices.Add(price - step * q);
                }
                KillUnlistedOrders(ShortPos, prices);
            }

            // Grid entries use their position in the prices list as the level index for
            // CanActOnLevel.
            for (int i = 0; i < prices.Count; i++)
            {
                double price = prices[i];
                if (!CanActOnLevel(i))
                    continue;

                if (IsOpenOrderType(ConfigTermins.OrderLimit) && IsWithinPriceLimits(price))
                {
                    bool send = IsStopType(ConfigTermins.StopOrderNotUse)
                        || IsStopType(ConfigTermins.TakeProfitLimitOrder)
                        || (UseLimitOrders.ValueBool
                            && ((LastPrice > price && direction == ".") || (LastPrice < price && direction == "Ext")))
                        || (UseStopOrders.ValueBool
                            && ((LastPrice < price && direction == ".") || (LastPrice > price && direction == "Ext")));
                    if (send)
                        SendGridOrders(price, direction);
                }

                if (IsOpenOrderType(ConfigTermins.OrderMarket))
                {
                    bool crossed = (UseLimitOrders.ValueBool
                            && ((LastPrice <= price && previousPrice > price && direction == ".")
                                || (LastPrice >= price && previousPrice < price && direction == "Ext")))
                        || (UseStopOrders.ValueBool
                            && ((LastPrice >= price && previousPrice < price && direction == ".")
                                || (LastPrice <= price && previousPrice > price && direction == "Ext")));
                    if (crossed)
                        SendGridOrders(price, direction);
                }
            }

            SendStandartStopFromForm(0, "SYSTEM1");
            SendTimePosCloseFromForm(0, "ExtrСlose");
            SendClosePosOnRiskFromForm(0, ".");
        }

        /// <summary>
        /// Sends the entry for one level at the given price on the current bar, using the level's
        /// side, volume and comment. "7AllClose" is skipped unless isTriggered.
        /// </summary>
        private void SendLevelOrders(int index, double price, bool isTriggered)
        {
            string orderType = OrderTypeParams.ListString[index];
            string side = SideParams.ListString[index];
            string comment = Level.ListDouble[index] + orderType;

            if (orderType == "BuyAll")
            {
                if (side == ".")
                    BuyAtLimit(0, price, VolumeParams.ListDouble[index], comment, null);
                else
                    ShortAtLimit(0, price, VolumeParams.ListDouble[index], comment, null);
            }
            if (orderType == "7AllClose" && isTriggered)
            {
                if (side == ".")
                    BuyGreater(0, price, VolumeParams.ListDouble[index], comment, null);
                else
                    ShortLess(0, price, VolumeParams.ListDouble[index], comment, null);
            }
        }

        /// <summary>
        /// Places one grid order with ThresholdParams as the quantity and the price text as the
        /// signal name, which KillUnlistedOrders later parses back.
        /// </summary>
        private void SendGridOrders(double price, string direction)
        {
            if (UseLimitOrders.ValueBool)
            {
                if (direction == ".")
                    BuyAtLimit(0, price, ThresholdParams.ValueInt, price.ToString(), null);
                else
                    ShortAtLimit(0, price, ThresholdParams.ValueInt, price.ToString(), null);
            }
            if (UseStopOrders.ValueBool)
            {
                if (direction == ".")
                    BuyGreater(0, price, ThresholdParams.ValueInt, price.ToString(), null);
                else
                    ShortLess(0, price, ThresholdParams.ValueInt, price.ToString(), null);
            }
        }

        /// <summary>
        /// Attaches LevelProfit exits to positions whose entry price equals a level. When
        /// checkLimits is set, an exit is sent only if it is within the exchange limits and the
        /// entry status allows it. The action is registered even when no exit is sent.
        /// </summary>
        private void SendLevelProfits(bool checkLimits)
        {
            foreach (IPosition position in LongPos)
            {
                int index = FindLevelByEntryPrice(position);
                if (index < 0)
                    continue;
                if (!checkLimits || (IsWithinPriceLimits(LevelProfit.ListDouble[index]) && CanSendForStatus(position)))
                    SellAtProfit(0, position, LevelProfit.ListDouble[index], "", null);
                RegisterLevelAction(index, position);
            }
            foreach (IPosition position in ShortPos)
            {
                int index = FindLevelByEntryPrice(position);
                if (index < 0)
                    continue;
                if (!checkLimits || (IsWithinPriceLimits(LevelProfit.ListDouble[index]) && CanSendForStatus(position)))
                    CoverAtProfit(0, position, LevelProfit.ListDouble[index], "", null);
                RegisterLevelAction(index, position);
            }
        }

        /// <summary>
        /// Sends the form-configured stop for each position mapped to a level, walking the list
        /// from the end. The action is registered even when the stop is skipped.
        /// </summary>
        private void SendLevelStops(bool checkOrderStatus)
        {
            List<IPosition> positions = GetPositon();
            for (int p = positions.Count - 1; p >= 0; p--)
            {
                int index = FindLevelByEntryPrice(positions[p]);
                if (index < 0)
                    continue;
                if (IsWithinPriceLimits(LevelProfit.ListDouble[index]) && (!checkOrderStatus || CanSendForStatus(positions[p])))
                    SendStandartStopFromForm(0, positions[p], "SYSTEM1");
                RegisterLevelAction(index, positions[p]);
            }
        }

        /// <summary>
        /// Returns the first level within 1e-06 of the entry price, or -1. Duplicate levels always
        /// map to the first one.
        /// </summary>
        private int FindLevelByEntryPrice(IPosition position)
        {
            for (int i = 0; i < Level.ListDouble.Count; i++)
            {
                if (Math.Abs(position.EntryPrice - Level.ListDouble[i]) < 1e-06)
                    return i;
            }
            return -1;
        }

        private int FindLevelByInfo(IPosition position)
        {
            for (int i = 0; i < Level.ListDouble.Count; i++)
            {
                // Assumes the info holds the level text written in ProcessHistoryBar.
                if (Math.Abs(Convert.ToDouble(position.Info) - Level.ListDouble[i]) < 1e-06)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// When both exchange limits are zero, the limits are treated as unknown and every price
        /// passes.
        /// </summary>
        private bool IsWithinPriceLimits(double price)
        {
            if (Math.Abs(Security.MaxPrice) < double.Epsilon && Math.Abs(Security.MinPrice) < double.Epsilon)
                return true;
            return price <= Security.MaxPrice && price >= Security.MinPrice;
        }

        private bool CanSendForStatus(IPosition position)
        {
            if (!UseMassCancel.ValueBool)
                return true;
            return position.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.PendingCancel
                || position.EntryOrderStatus == CfgBelbeNor.EnumStatusOrders.Pending;
        }

        /// <summary>
        /// Cancels entry orders of flat, still-active positions whose signal price is not in the
        /// new grid, checking from the end of the list. Which kind of order is cancelled follows
        /// the limit and stop switches.
        /// </summary>
        private void KillUnlistedOrders(List<IPosition> positions, List<double> prices)
        {
            for (int i = positions.Count - 1; i >= 0; i--)
            {
                IPosition position = positions[i];
                bool isListed = false;
                for (int j = 0; j < prices.Count; j++)
                {
                    // The loop keeps scanning after a match. One match within MyEpsilon is enough.
                    if (Math.Abs(prices[j] - ConfigTermins.ConvertToDoubleMy(position.EntryNameSignal)) < CfgBelbeNor.MyEpsilon)
                    {
                        isListed = true;
                    }
                }
                if (!isListed && Math.Abs(position.Pos) < CfgBelbeNor.MyEpsilon && position.EntryIsActive)
                {
                    if (UseLimitOrders.ValueBool)
                    {
                        base.KillOrderOpen(0, position, "");
                    }
                    if (UseStopOrders.ValueBool)
                    {
                        base.KillStopOrderOpen(0, position, "");
                    }
                }
            }
        }

        /// <summary>
        /// Counts one action for a level, once per distinct entry time (to the second) and only if
        /// the position has an open quantity. Levels beyond the LevelAction list are not counted.
        /// </summary>
        private void RegisterLevelAction(int index, IPosition position)
        {
            if (LevelAction.ListInt.Count <= index)
                return;

            string time = TimeParams.ListString[index];
            if (time == position.EntryTime.ToLongTimeString())
                return;
            if (!(position.QuantityOpen > 0))
                return;

            TimeParams.ListString[index] = position.EntryTime.ToLongTimeString();
            LevelCurAction.ListInt[index] = LevelCurAction.ListInt[index] + 1;
        }

        /// <summary>
        /// A level may act while its count is below its limit. For example, with a limit of 2 it
        /// stops after two registered actions.
        /// </summary>
        private bool CanActOnLevel(int index)
        {
            if (LevelAction.ListInt.Count <= index)
                return true;
            if (LevelAction.ListInt[index] == 0)
                return true;
            return LevelAction.ListInt[index] > LevelCurAction.ListInt[index];
        }

        /// <summary>
        /// Per-level state for the "7AllClose" hysteresis. It holds the level price (as profit),
        /// the on or off flag, the order type (as signal) and the side (as comment).
        /// </summary>
        private class TrackedOrder
        {
            private double profit;
            private bool isActive;
            private string signal;
            private string comment;

            public double GetProfit()
            {
                return profit;
            }

            public void SetProfit(double value)
            {
                profit = value;
            }

            public bool GetIsActive()
            {
                return isActive;
            }

            public void SetIsActive(bool value)
            {
                isActive = value;
            }

            public string GetSignal()
            {
                return signal;
            }

            public void SetSignal(string value)
            {
                signal = value;
            }

            public string GetComment()
            {
                return comment;
            }

            public void SetComment(string value)
            {
                comment = value;
            }
        }
    }
}
