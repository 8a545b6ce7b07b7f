/*
 * Scans candles bar by bar for named multi-candle price patterns and places orders around the
 * price level where a pattern completes. Execute reads the pattern names from StringParams and
 * looks each one up with FindPatternByName. It hands each pattern to TryMatchPattern, which walks
 * back from the current bar matching every pattern step against the level through IsLevelMatch; on
 * a full match it appends a TradePosition to the shared trades list. Execute then passes over
 * trades on that same bar. With UseFilter off, a position gets one limit order for the next bar;
 * with it on, the position is followed across bars and gets an order only after the price moves
 * away from the level, returns past it and moves further. Whenever long or short positions are
 * open, risk, stop and time exits are sent for bar + 1.
 */
using Adapter.Config;
using ModulLevelCandle.Data;
using ModulLevelCandle.Models;
using DralaTec;
using DralaTec.Config;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using BelbeNor.Config;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CandlePatternTrading
{
    /// <summary>
    /// Keeps its state in fields between Execute calls: the trades list of pending level positions
    /// and lastBar. Each tunable is an object field holding a ParamOptimization and is read through
    /// a cast.
    /// </summary>
    class CandlePatternStrategy : ModulScriptModel
    {
        /// <summary>
        /// ListString gives the pattern names tried on each bar, in list order.
        /// </summary>
        public object StringParams;
        /// <summary>
        /// LongDeviation, NearDeviation, ShortDeviation and MaxDeviation are step counts used only
        /// by IsLevelMatch as tolerances.
        /// </summary>
        public object LongDeviation;
        public object NearDeviation;
        public object ShortDeviation;
        public object MaxDeviation;
        /// <summary>
        /// Step count added to the level for long orders and subtracted from it for short orders,
        /// in both branches of Execute.
        /// </summary>
        public object EntryOffset;
        /// <summary>
        /// Step count used only when UseFilter is off, to drop a position whose next-bar open is
        /// too far past the level.
        /// </summary>
        public object BreakoutOffset;
        public object UseFilter;
        /// <summary>
        /// Bar count: a position whose PositionSide is still 0 is dropped once more than this many
        /// bars have passed since its entry bar.
        /// </summary>
        public object MaxBarsAfter;
        /// <summary>
        /// Bar count limit for positions whose PositionSide is already set.
        /// </summary>
        public object MaxBarsBack;
        /// <summary>
        /// Compared with Depth, which is a step count, not a bar count; the first bar where Depth
        /// reaches it becomes ExitBar.
        /// </summary>
        public object MinBars;
        /// <summary>
        /// Compared with Shift in steps; reaching it sets Attempts, which starts the order
        /// attempts.
        /// </summary>
        public object MaxTrades;
        /// <summary>
        /// Filled by TryMatchPattern; Execute removes entries once an order is placed or a limit
        /// runs out.
        /// </summary>
        List<TradePosition> trades;
        double lastLevelPrice;
        /// <summary>
        /// When bar equals this value, the pattern and trade work is skipped. It starts at 0, so on
        /// the first run bar 0 gets no pattern work.
        /// </summary>
        int lastBar;
        /// <summary>
        /// Rebuilt on each match and copied into the new position's label.
        /// </summary>
        string patternLabel;

        public override void Execute()
        {
            // Stops one bar before the last candle, because every order and every open-price check
            // reads bar + 1.
            for (int bar = IndexBar; bar < CandleCount - 1; bar++)
            {
                if (bar != lastBar)
                {
                    for (int nameIndex = 0; nameIndex < ((ParamOptimization)StringParams).ListString.Count; nameIndex++)
                    {
                        string patternName = ((ParamOptimization)StringParams).ListString[nameIndex];
                        PatternModel pattern = FindPatternByName(patternName);
                        // A pattern is tried only once bar is at least its step count, so a
                        // three-step pattern is first tried at bar 3. An unknown name gives null
                        // and is skipped.
                        if (pattern == null || pattern.CandlePatternModelsList.Count > bar)
                        {
                            continue;
                        }
                        // The result is ignored; a match shows up only as a new entry in trades,
                        // which the loop below handles on this same bar.
                        TryMatchPattern(pattern, bar);
                    }

                        // Walks backward so that RemoveAt leaves the indexes still to be visited
                        // unchanged. This loop runs once on each bar, after every listed name has
                        // been tried.
                        for (int tradeIndex = trades.Count - 1; tradeIndex >= 0; tradeIndex--)
                        {
                            TradePosition position = trades[tradeIndex];
                            // Filter branch. Each position passes through stages that are recorded
                            // as bar indexes in ExitBar, PositionSide and Attempts, where 0 means
                            // the stage is not reached yet.
                            if (((ParamOptimization)UseFilter).ValueBool)
                            {
                                // A position created on this bar waits until the next bar.
                                if (position.EntryBar() == bar)
                                {
                                    continue;
                                }
                                // Until PositionSide is set, Depth is recomputed every bar as
                                // whole steps past the level in the trade direction: high above
                                // the level for a long, low below it for a short. Example: level
                                // 100.0, high 101.2 and step 0.5 give (int)2.4 = 2.
                                if (position.PositionSide() == 0)
                                {
                                    if (position.IsClosed())
                                    {
                                        position.SetDepth((int)((Candles.HighSeries[bar] - position.Price()) / FinInfo.Security.MinStep));
                                    }
                                    else
                                    {
                                        position.SetDepth((int)((position.Price() - Candles.LowSeries[bar]) / FinInfo.Security.MinStep));
                                    }
                                }
                                // ExitBar is set once, on the first bar where Depth reaches
                                // MinBars.
                                if (position.ExitBar() == 0 && GetParamIntValue(MinBars) <= position.Depth())
                                {
                                    position.SetExitBar(bar);
                                }
                                // Long case: after the move away on an earlier bar, a later low
                                // below the level stores this bar in PositionSide.
                                if (position.IsClosed() && position.Price() > Candles.LowSeries[bar]
                                    && position.PositionSide() == 0 && position.ExitBar() > 0 && position.ExitBar() < bar)
                                {
                                    position.SetPositionSide(bar);
                                }
                                // Short case: a later high above the level stores this bar in
                                // PositionSide.
                                if (!position.IsClosed() && position.Price() < Candles.HighSeries[bar]
                                    && position.PositionSide() == 0 && position.ExitBar() > 0 && position.ExitBar() < bar)
                                {
                                    position.SetPositionSide(bar);
                                }
                                // Counts bars since entry. Example: with entry 10 and MaxBarsAfter
                                // 4, a position still without PositionSide is removed at bar 15.
                                if (position.PositionSide() == 0 && GetParamIntValue(MaxBarsAfter) < bar - position.EntryBar())
                                {
                                    trades.RemoveAt(tradeIndex);
                                    continue;
                                }
                                if (position.PositionSide() > 0 && GetParamIntValue(MaxBarsBack) < bar - position.EntryBar())
                                {
                                    trades.RemoveAt(tradeIndex);
                                    continue;
                                }
                                // From the bar after PositionSide, and only while Attempts is 0,
                                // Shift is the depth in steps back past the level: low below it
                                // for a long, high above it for a short.
                                if (position.PositionSide() > 0 && position.PositionSide() < bar && position.Attempts() == 0)
                                {
                                    if (position.IsClosed())
                                    {
                                        position.SetShift((int)((position.Price() - Candles.LowSeries[bar]) / FinInfo.Security.MinStep));
                                    }
                                    else
                                    {
                                        position.SetShift((int)((Candles.HighSeries[bar] - position.Price()) / FinInfo.Security.MinStep));
                                    }
                                }
                                // Attempts stores the first bar where Shift reaches MaxTrades;
                                // from then on an order is tried on every bar.
                                if (position.PositionSide() > 0 && position.PositionSide() < bar &&
                                    position.Attempts() == 0 && GetParamIntValue(MaxTrades) <= position.Shift())
                                {
                                    position.SetAttempts(bar);
                                }

                                // A long sends BuyGreater and a short sends ShortLess for bar + 1,
                                // at the level moved by EntryOffset steps. The position is removed
                                // only when an order comes back; otherwise it is retried until the
                                // MaxBarsBack check drops it.
                                IPosition order = null;
                                if (position.IsClosed() && position.Attempts() > 0)
                                {
                                    order = BuyGreater(bar + 1, position.Price() + GetParamIntValue(EntryOffset) * FinInfo.Security.MinStep, 1,
                                        string.Concat(position.Label(), position.EntryBar(), position.ExitBar(), position.PositionSide(), position.Attempts()), null);
                                }
                                if (!position.IsClosed() && position.Attempts() > 0)
                                {
                                    order = ShortLess(bar + 1, position.Price() - GetParamIntValue(EntryOffset) * FinInfo.Security.MinStep, 1,
                                        string.Concat(position.Label(), position.EntryBar(), position.ExitBar(), position.PositionSide(), position.Attempts()), null);
                                }
                                if (order != null)
                                {
                                    trades.RemoveAt(tradeIndex);
                                }
                            }
                            else
                            {
                                // Non-filter branch: a position lives only on its entry bar, so
                                // any older one is dropped, including one whose limit order was
                                // not placed.
                                if (bar > position.EntryBar())
                                {
                                    trades.RemoveAt(tradeIndex);
                                    continue;
                                }
                                // Entry is skipped, and the position dropped, when the next bar
                                // opens at or above the level plus BreakoutOffset steps for a long,
                                // or at or below the level minus BreakoutOffset steps for a short.
                                if (position.IsClosed()
                                    ? !(Candles.OpenSeries[bar + 1] < position.Price() + GetParamIntValue(BreakoutOffset) * FinInfo.Security.MinStep)
                                    : !(Candles.OpenSeries[bar + 1] > position.Price() - GetParamIntValue(BreakoutOffset) * FinInfo.Security.MinStep))
                                {
                                    trades.RemoveAt(tradeIndex);
                                    continue;
                                }
                                // A long sends BuyAtLimit above the level and a short sends
                                // ShortAtLimit below it, both for bar + 1. Example: level 100.0,
                                // step 0.5 and EntryOffset 5 give a buy limit at 102.5.
                                if (position.IsClosed())
                                {
                                    if (BuyAtLimit(bar + 1, position.Price() + GetParamIntValue(EntryOffset) * FinInfo.Security.MinStep, 1,
                                        string.Concat(position.Label(), position.Price(), position.EntryBar(), " "), null) != null)
                                    {
                                        trades.RemoveAt(tradeIndex);
                                    }
                                }
                                else
                                {
                                    if (ShortAtLimit(bar + 1, position.Price() - GetParamIntValue(EntryOffset) * FinInfo.Security.MinStep, 1,
                                        string.Concat(position.Label(), position.Price(), position.EntryBar(), " "), null) != null)
                                    {
                                        trades.RemoveAt(tradeIndex);
                                    }
                                }
                            }
                        }
                }

                // Runs on every bar, including bars skipped by the lastBar check, so exits for
                // open positions are always sent for bar + 1.
                if (LongPos.Count != 0 || ShortPos.Count != 0)
                {
                    SendClosePosOnRiskFromForm(bar + 1, "");
                    SendStandartStopFromForm(bar + 1, "");
                    SendTimePosCloseFromForm(bar + 1, "");
                }
                lastBar = bar;
            }
        }
        /// <summary>
        /// Функция инциализации пееремнных по которым будет строится оптимизация, доопределяем имена переменных - смотрите выше
        /// </summary>
        public CandlePatternStrategy()
        {
            // The list starts empty; the pattern names come from this parameter's ListString.
            StringParams = new ParamOptimization("", new List<string>() { }, "Слова разделенные запятыми-->коэф1", "", "");
            LongDeviation = new ParamOptimization(1, 0, 5, 1, "Отскок на условия лонг", "", "");
            NearDeviation = new ParamOptimization(2, 0, 5, 1, "Отскок от вершины/впадины  лонг", "", "");
            ShortDeviation = new ParamOptimization(3, 0, 5, 1, "Отскок на условия шорт", "", "");
            MaxDeviation = new ParamOptimization(4, 0, 5, 1, "Отскок от вершины/впадины  шорт", "", "");
            EntryOffset = new ParamOptimization(5, 0, 5, 1, "Тип условия открытия через свечу", "", "");
            MaxTrades = new ParamOptimization(4, 0, 5, 1, "Порог длины ложного тренда", "", "");
            MaxBarsAfter = new ParamOptimization(4, 0, 5, 1, "Максимальный отскок при пробое", "", "");
            MaxBarsBack = new ParamOptimization(4, 0, 5, 1, "Максимальный отскок от вершины/впадины  при ложном пробое", "", "");
            MinBars = new ParamOptimization(4, 0, 5, 1, "Отскок от вершины/впадины ", "", "");
            BreakoutOffset = new ParamOptimization(6, 0, 5, 1, "Условия открытия через N свечей", "", "");
            // Its ValueBool chooses between the two branches of the trade loop in Execute.
            UseFilter = new ParamOptimization(false, "Проверять ложные пробои", "", "");
            patternLabel = "";
            // Created here because Execute and TryMatchPattern use it without a null check.
            trades = new List<TradePosition>();

        }
        /// <summary>
        /// Tries to complete the pattern so that it ends at bar. The last step fixes the level from
        /// bar's price; earlier steps are matched backward from bar - 1, each close enough to the
        /// step after it and within the allowed days. On success it adds a TradePosition to trades
        /// and returns true. It returns false when there is no match, and also on any exception,
        /// which the outer catch swallows.
        /// </summary>
        bool TryMatchPattern(PatternModel pattern, int bar)
        {

            try
            {
                if (pattern.CandlePatternModelsList.Count == 0)
                {
                    return false;
                }
                // Used only when DeepDaysAnalize is not positive.
                DateTime patternDate = Candles.DateTimeCandle[bar].Date;
                int dayCount = 0;
                // The level defaults to the close; the last step's TypePrice can switch it to the
                // high, low or open.
                double levelPrice = Candles.CloseSeries[bar];
                if (pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TypePrice == CandleSettings.TypeCandlePriceHigh)
                {
                    levelPrice = Candles.HighSeries[bar];
                }
                if (pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TypePrice == CandleSettings.TypeCandlePriceLow)
                {
                    levelPrice = Candles.LowSeries[bar];
                }
                if (pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TypePrice == CandleSettings.TypeCandlePriceOpen)
                {
                    levelPrice = Candles.OpenSeries[bar];
                }
                int modelIndex;

                // TmpNumberCandle is scratch state on the shared PatternModel; resetting it keeps
                // indexes from an earlier search out of this one.
                for (int index = pattern.CandlePatternModelsList.Count - 1; index >= 0; index--)
                {
                    pattern.CandlePatternModelsList[index].TmpNumberCandle = -1;
                }



                pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TmpNumberCandle = bar;

                // modelIndex is the next step to match, walking from the second-last step toward
                // 0. For a one-step pattern it is already -1, so the search is skipped and the
                // pattern matches at once.
                modelIndex = pattern.CandlePatternModelsList.Count - 2;
                if (pattern.CandlePatternModelsList.Count > 1)
                {
                    for (int candle = bar - 1; candle >= 0; candle--)
                    {
                        if (pattern.DeepDaysAnalize > 0)
                        {
                            // A day boundary is counted when candle has a different date from
                            // candle - 1, and the search fails once the count exceeds
                            // DeepDaysAnalize. With DeepDaysAnalize 1 the search reaches back into
                            // the previous day but fails at that day's first candle.
                            if (candle > 0 && Candles.DateTimeCandle[candle].Date != Candles.DateTimeCandle[candle - 1].Date)
                            {
                                dayCount++;
                            }

                            if (dayCount > pattern.DeepDaysAnalize)
                            {
                                return false;
                            }

                        }
                        else
                        {
                            // Without DeepDaysAnalize the search must stay inside bar's own date.
                            if (patternDate != Candles.DateTimeCandle[candle].Date)
                            {
                                return false;
                            }
                        }
                        try
                        {
                            // The gap between candle and the bar where the following step matched
                            // may be at most DistanceFromCandle + 1. Example: with the following
                            // step at 50 and DistanceFromCandle 2, candles 49 to 47 pass and
                            // candle 46 fails. Reaching candle 0 also fails. The empty catch
                            // swallows any exception from this check.
                            if ((candle != 0) && (pattern.CandlePatternModelsList[modelIndex].DistanceFromCandle + 1 >= pattern.CandlePatternModelsList[modelIndex + 1].TmpNumberCandle - candle))
                            {


                            }
                            else
                            {
                                return false;
                            }
                        }
                        catch
                        {
                        }
                        // The four checks run in the order close, high, low, open, and each one
                        // moves modelIndex on a match. One candle can therefore fill several
                        // consecutive steps when their price types come in that order; a candle
                        // that matches no step is passed over.
                        if (modelIndex >= 0 && pattern.CandlePatternModelsList[modelIndex].TypePrice == CandleSettings.TypeCandlePriceClose
                            && IsLevelMatch(levelPrice, pattern.CandlePatternModelsList[modelIndex], Candles.CloseSeries[candle], pattern.TypeTorg))
                        {
                            pattern.CandlePatternModelsList[modelIndex].TmpNumberCandle = candle;
                            modelIndex--;
                        }
                        if (modelIndex >= 0 && pattern.CandlePatternModelsList[modelIndex].TypePrice == CandleSettings.TypeCandlePriceHigh
                            && IsLevelMatch(levelPrice, pattern.CandlePatternModelsList[modelIndex], Candles.HighSeries[candle], pattern.TypeTorg))
                        {
                            pattern.CandlePatternModelsList[modelIndex].TmpNumberCandle = candle;
                            modelIndex--;
                        }
                        if (modelIndex >= 0 && pattern.CandlePatternModelsList[modelIndex].TypePrice == CandleSettings.TypeCandlePriceLow
                               && IsLevelMatch(levelPrice, pattern.CandlePatternModelsList[modelIndex], Candles.LowSeries[candle], pattern.TypeTorg))
                        {
                            pattern.CandlePatternModelsList[modelIndex].TmpNumberCandle = candle;
                            modelIndex--;
                        }
                        if (modelIndex >= 0 && pattern.CandlePatternModelsList[modelIndex].TypePrice == CandleSettings.TypeCandlePriceOpen
                            && IsLevelMatch(levelPrice, pattern.CandlePatternModelsList[modelIndex], Candles.OpenSeries[candle], pattern.TypeTorg))
                        {
                            pattern.CandlePatternModelsList[modelIndex].TmpNumberCandle = candle;
                            modelIndex--;
                        }

                        if (modelIndex < 0)
                        {
                            break;
                        }
                    }
                }


                // Reached after a full backward match, or at once for a one-step pattern.
                if (modelIndex < 0)
                {
                    // The label joins the pattern name, a fixed text and the matched candle
                    // indexes from step Count - 2 down to 0.
                    patternLabel = pattern.NamePattern + "т.цены - ";
                    for (int index = pattern.CandlePatternModelsList.Count - 2; index >= 0; index--)
                    {
                        patternLabel = patternLabel + pattern.CandlePatternModelsList[index].TmpNumberCandle + " ";
                    }

                    lastLevelPrice = levelPrice;
                    List<TradePosition> tradeList = trades;
                    TradePosition position = new TradePosition();
                    position.SetLabel(patternLabel);
                    position.SetEntryBar(bar);
                    // True marks a long pattern; any other TypeTorg is handled as a short by
                    // Execute.
                    position.SetClosed(pattern.TypeTorg == ConfigTermins.TypeTorgLong ? true : false);
                    position.SetPrice(levelPrice);
                    tradeList.Add(position);

                    return (true);
                }
            }
            catch
            {
            }

            return (false);
        }


        /// <summary>
        /// Compares a price with the level according to the model's deviation key. FirstKey needs
        /// equality within epsilon. SecondKey needs the price at or above the level, by at most
        /// LongDeviation (long) or ShortDeviation (short) steps. ThirdKey needs the price at or
        /// below the level, by at most NearDeviation or MaxDeviation steps. FourthKey accepts
        /// either side, each within its own limit. For
        /// example, with SecondKey, a long, level 100.0, step 0.5 and LongDeviation 1, prices 100.0
        /// to 100.5 match.
        /// </summary>
        bool IsLevelMatch(double level, CandlePatternModel model, double price, string typeTorg)
        {

            // The keys are compared as strings after casts. A model whose key equals none of the
            // four never matches, and a typeTorg other than long or short can match only through
            // FirstKey.
            if ((string)model.DivationFromLevel == (string)Resources.ResourceKeys.FirstKey && Math.Abs(level - price) < CfgBelbeNor.MyEpsilon)
            {
                return (true);
            }
            if ((string)model.DivationFromLevel == (string)Resources.ResourceKeys.SecondKey || (string)model.DivationFromLevel == (string)Resources.ResourceKeys.FourthKey)
            {
                if (typeTorg == ConfigTermins.TypeTorgLong && price - level <= GetParamIntValue(LongDeviation) * FinInfo.Security.MinStep && price - level >= 0)
                {
                    return (true);
                }
                if (typeTorg == ConfigTermins.TypeTorgShort && price - level <= GetParamIntValue(ShortDeviation) * FinInfo.Security.MinStep && price - level >= 0)
                {
                    return (true);
                }
            }
            if ((string)model.DivationFromLevel == (string)Resources.ResourceKeys.ThirdKey || (string)model.DivationFromLevel == (string)Resources.ResourceKeys.FourthKey)
            {
                if (typeTorg == ConfigTermins.TypeTorgLong && level - price <= GetParamIntValue(NearDeviation) * FinInfo.Security.MinStep && level - price >= 0)
                {
                    return (true);
                }
                if (typeTorg == ConfigTermins.TypeTorgShort && level - price <= GetParamIntValue(MaxDeviation) * FinInfo.Security.MinStep && level - price >= 0)
                {
                    return (true);
                }
            }

            return (false);
        }

        PatternModel FindPatternByName(string name)
        {
            // Returns the first pattern with exactly this name, or null, which Execute skips.
            return ModulLevelCandle.Data.StataticDataPattern.StaticPatternList.FirstOrDefault((item) => item.NamePattern == name);
        }

        static int GetParamIntValue(object param)
        {
            // The cast throws InvalidCastException if the field does not hold a ParamOptimization.
            return ((ParamOptimization)param).ValueInt;
        }

        /// <summary>
        /// Holds one pending position. Execute reads 0 in exitBar, positionSide and attempts as
        /// "stage not reached" and any other value as the bar where that stage was reached.
        /// </summary>
        private class TradePosition
        {
            /// <summary>
            /// True for a long pattern and false for a short; Execute takes every price direction
            /// and order type from it.
            /// </summary>
            private bool isClosed;
            /// <summary>
            /// The level price fixed by TryMatchPattern; every depth, shift and order price is
            /// measured from it.
            /// </summary>
            private double price;
            private string label;
            private int entryBar;
            private int exitBar;
            private int positionSide;
            private int attempts;
            /// <summary>
            /// Step distance of the move away from the level, recomputed each bar until
            /// positionSide is set.
            /// </summary>
            private int depth;
            /// <summary>
            /// Step distance of the move back past the level, measured while attempts is 0.
            /// </summary>
            private int shift;

            public bool IsClosed()
            {
                return isClosed;
            }

            public void SetClosed(bool value)
            {
                isClosed = value;
            }

            public double Price()
            {
                return price;
            }

            public void SetPrice(double value)
            {
                price = value;
            }

            public string Label()
            {
                return label;
            }

            public void SetLabel(string value)
            {
                label = value;
            }

            public int EntryBar()
            {
                return entryBar;
            }

            public void SetEntryBar(int value)
            {
                entryBar = value;
            }

            public int ExitBar()
            {
                return exitBar;
            }

            public void SetExitBar(int value)
            {
                exitBar = value;
            }

            public int PositionSide()
            {
                return positionSide;
            }

            public void SetPositionSide(int value)
            {
                positionSide = value;
            }

            public int Attempts()
            {
                return attempts;
            }

            public void SetAttempts(int value)
            {
                attempts = value;
            }

            public int Depth()
            {
                return depth;
            }

            public void SetDepth(int value)
            {
                depth = value;
            }

            public int Shift()
            {
                return shift;
            }

            public void SetShift(int value)
            {
                shift = value;
            }
        }

    }
}
