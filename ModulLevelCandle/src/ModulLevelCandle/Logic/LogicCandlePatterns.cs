/*
 * Scans bars for named candle patterns, turns each match into a pending price level, and trades
 * that level either right away or after a bounce, breakout and false-breakout sequence. Execute
 * walks the bars and, for each bar, looks up patterns by name through FindPattern.
 * CheckConditionForPattern then walks history backward to bind every pattern element to an earlier
 * bar, using CheckCandlePriceOnLevel to compare prices with the level taken from the signal bar,
 * and appends a LevelModel to the shared _levels list. In the same pass Execute moves every
 * pending level through its states and removes it once an order returns a position or a bar limit
 * runs out. Tunables are ParamOptimization objects built in the constructor; tick-based ones are
 * scaled by the security's MinStep.
 */
using System;
using System.Collections.Generic;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Config;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using Adapter.Config;
using ModulLevelCandle.Models;
using ModulLevelCandle.Data;
using DevExpress.Xpf.Docking;

namespace ModulLevelCandle.Logic
{
#region LogicCandlePatterns
    /// <summary>
    /// Логика торговли по паттернам
    /// </summary>
    internal class LogicCandlePatterns : Script
    {
        /// <summary>
        /// Tunables are held as object and cast to ParamOptimization at each use; integer ones are
        /// read with ValueInt and multiplied by FinInfo.Security.MinStep to become price distances.
        /// </summary>
        public object ListPatterns;
        public object DevationLongUpLevel;
        public object DevationLongDownLevel;
        public object DevationShortUpLevel;
        public object DevationShortDownLevel;
        public object ConditionDevationTypeOrder;
        public object IgnoreSignalValue;
        /// <summary>
        /// Read with ValueBool: false enters at the level on the bar after the signal, true waits
        /// for a bounce, a breakout and then a false breakout.
        /// </summary>
        public object UseFlaseProboy;
        public object MaxDistanceToCandleProboy;
        /// <summary>
        /// Bar limits counted from BarSignal; the first applies while no breakout has happened, the
        /// second after one.
        /// </summary>
        public object MaxDistanceToCandleReturn;
        /// <summary>
        /// Minimum depths in MinStep units that a bounce and a false breakout must reach before
        /// their bar is recorded.
        /// </summary>
        public object DeepOtskok;
        public object DeepFalseProboy;

        /// <summary>
        /// CheckConditionForPattern appends entries and Execute removes them, which is why Execute
        /// walks this list from the end.
        /// </summary>
        private List<LevelModel> _levels; // Набор уровней, с которыми необходимо делать сравнения
        private double _level; // текущий проверяемый уровень
        private int _lastBarScan; // последний отсканированный бар
        private string _comment; // комментарии сделки

        #region Основной блок
        /// <summary>
        /// Стратегия
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            // Stops one bar short of the last candle because every order and risk call targets
            // indexBar + 1, which must exist.
            for (int indexBar = IndexBar; indexBar < CandleCount - 1; indexBar++)
            {
                // The guard keeps the bar already scanned from adding duplicate levels when
                // Execute starts again at it; the risk calls below still run for that bar.
                if (indexBar != _lastBarScan)
                {
                    string pattern;
                    for (int i = 0; i < ((ParamOptimization)ListPatterns).ListString.Count; i++)
                    {
                        pattern = ((ParamOptimization)ListPatterns).ListString[i];
                        // FindPattern returns the first pattern whose NamePattern equals the name.
                        PatternModel patternModel = FindPattern(pattern);
                        // истории недостаточно для паттерна
                        if (patternModel.CandlePatternModelsList.Count > indexBar)
                            continue;

                        // The boolean result is ignored; a match shows up as a new entry in
                        // _levels, which the loop below handles on this same bar.
                        CheckConditionForPattern(patternModel, indexBar);
                    }

                        #region Блок проверки
                        // Walking backward lets RemoveAt(j) drop an entry without shifting the
                        // entries still to be visited.
                        for (int j = _levels.Count - 1; j >= 0; j--)
                        {
                            LevelModel level = _levels[j];

                            #region Вход от уровня
                            if (((ParamOptimization)UseFlaseProboy).ValueBool == false)
                            {
                                // In this mode only a level signalled on the current bar can
                                // trade; older ones are dropped.
                                if (indexBar > level.BarSignal)
                                {
                                    _levels.RemoveAt(j);
                                    continue;
                                }

                                // Enter only if the next bar opens below level + IgnoreSignalValue
                                // steps for a long, above level - IgnoreSignalValue steps for a short.
                                // Example: level 100, IgnoreSignalValue 6, MinStep 0.01 gives open < 100.06.
                                if (level.IsLong
                                    ? Candles.OpenSeries[indexBar + 1] < level.Level + ((ParamOptimization)IgnoreSignalValue).ValueInt * FinInfo.Security.MinStep
                                    : Candles.OpenSeries[indexBar + 1] > level.Level - ((ParamOptimization)IgnoreSignalValue).ValueInt * FinInfo.Security.MinStep)
                                {
                                    // Trade comment carries the pattern text, level and signal
                                    // bar.
                                    string comment = level.Signal + " Level=" + level.Level + " BarSignal=" + level.BarSignal + ", ";
                                    if (level.IsLong)
                                    {
                                        // Long limit at the level plus ConditionDevationTypeOrder
                                        // steps, e.g. level 100, value 5, MinStep 0.01 gives
                                        // 100.05. If the call returns null the level stays, but
                                        // the check above drops it on the next bar.
                                        if (BuyAtLimit(indexBar + 1, level.Level + ((ParamOptimization)ConditionDevationTypeOrder).ValueInt * FinInfo.Security.MinStep, 1, comment, null) != null)
                                            _levels.RemoveAt(j);
                                    }
                                    else
                                    {
                                        // Short mirror: limit at the level minus
                                        // ConditionDevationTypeOrder steps.
                                        if (ShortAtLimit(indexBar + 1, level.Level - ((ParamOptimization)ConditionDevationTypeOrder).ValueInt * FinInfo.Security.MinStep, 1, comment, null) != null)
                                            _levels.RemoveAt(j);
                                    }
                                }
                                else
                                {
                                    // The next open lies beyond the tolerance, so the signal is
                                    // dropped without an order.
                                    _levels.RemoveAt(j);
                                }
                                continue;
                            }
                            #endregion

                            // In false-breakout mode tracking begins on the bar after the signal,
                            // so every bar index used below is at least 1, and 0 can mean "not
                            // yet".
                            if (level.BarSignal == indexBar)
                                continue;

                            #region Отскок
                            // Until a breakout is seen, the bounce depth is remeasured on every
                            // bar, so it reflects the current bar rather than the largest move.
                            // For a long, level 100, high 100.05 and MinStep 0.01 give 5. The int
                            // cast truncates, and the value goes negative when price stays on the
                            // other side.
                            if (level.BarProboy == 0)
                            {
                                if (level.IsLong)
                                {
                                    level.DeepOtskok = (int)((Candles.HighSeries[indexBar] - level.Level) / FinInfo.Security.MinStep);
                                }
                                else
                                {
                                    level.DeepOtskok = (int)((level.Level - Candles.LowSeries[indexBar]) / FinInfo.Security.MinStep);
                                }
                            }
                            // The first bar whose depth reaches DeepOtskok becomes BarOtskok and
                            // is never replaced.
                            if (level.BarOtskok == 0 && ((ParamOptimization)DeepOtskok).ValueInt <= level.DeepOtskok)
                            {
                                level.BarOtskok = indexBar;
                            }
                            #endregion

                            #region Пробой
                            // A long breakout is a low below the level on a bar strictly after the
                            // bounce bar; a short one is a high above the level. Only the first
                            // such bar is kept.
                            if (level.IsLong)
                            {
                                if (level.Level > Candles.LowSeries[indexBar] &&
                                    level.BarProboy == 0 && level.BarOtskok > 0 && level.BarOtskok < indexBar)
                                {
                                    level.BarProboy = indexBar;
                                }
                            }
                            else
                            {
                                if (level.Level < Candles.HighSeries[indexBar] &&
                                    level.BarProboy == 0 && level.BarOtskok > 0 && level.BarOtskok < indexBar)
                                {
                                    level.BarProboy = indexBar;
                                }
                            }

                            // Both limits count from BarSignal. With MaxDistanceToCandleProboy 4
                            // and BarSignal 10, a level with no breakout is dropped at bar 15.
                            if (level.BarProboy == 0 && indexBar - level.BarSignal > ((ParamOptimization)MaxDistanceToCandleProboy).ValueInt)
                            {
                                _levels.RemoveAt(j);
                                continue;
                            }
                            // After a breakout the level lives only while indexBar - BarSignal
                            // stays within MaxDistanceToCandleReturn.
                            if (level.BarProboy > 0 && indexBar - level.BarSignal > ((ParamOptimization)MaxDistanceToCandleReturn).ValueInt)
                            {
                                _levels.RemoveAt(j);
                                continue;
                            }
                            #endregion

                            #region Ложный пробой
                            // Measured only on bars after the breakout bar and until a false
                            // breakout is recorded; for a long it is how far the low reaches below
                            // the level, in steps.
                            if (level.BarProboy > 0 && level.BarProboy < indexBar && level.BarFalseProboy == 0)
                            {
                                if (level.IsLong)
                                {
                                    level.DeepFalseProboy = (int)((level.Level - Candles.LowSeries[indexBar]) / FinInfo.Security.MinStep);
                                }
                                else
                                {
                                    level.DeepFalseProboy = (int)((Candles.HighSeries[indexBar] - level.Level) / FinInfo.Security.MinStep);
                                }
                            }
                            // The first bar deep enough becomes BarFalseProboy and stays set.
                            if (level.BarProboy > 0 && level.BarProboy < indexBar &&
                                level.BarFalseProboy == 0 && ((ParamOptimization)DeepFalseProboy).ValueInt <= level.DeepFalseProboy)
                            {
                                level.BarFalseProboy = indexBar;
                            }
                            #endregion

                            IPosition position = null;
                            // Once BarFalseProboy is set, an entry is tried on every bar until a
                            // position comes back or an expiry check removes the level.
                            if (level.BarFalseProboy > 0)
                            {
                                string comment = "Signal=" + level.Signal + " BarSignal=" + level.BarSignal + " BarOtskok=" + level.BarOtskok
                                    + " BarProboy=" + level.BarProboy + " BarFalseProboy=" + level.BarFalseProboy;
                                if (level.IsLong)
                                {
                                    // BuyGreater for the next bar at the level plus
                                    // ConditionDevationTypeOrder steps; ShortLess below mirrors it
                                    // under the level.
                                    position = BuyGreater(indexBar + 1, level.Level + ((ParamOptimization)ConditionDevationTypeOrder).ValueInt * FinInfo.Security.MinStep, 1, comment, null);
                                }
                                else
                                {
                                    position = ShortLess(indexBar + 1, level.Level - ((ParamOptimization)ConditionDevationTypeOrder).ValueInt * FinInfo.Security.MinStep, 1, comment, null);
                                }
                            }
                            // The level is removed only when the entry call returns a position.
                            if (position != null)
                            {
                                _levels.RemoveAt(j);
                            }
                        }
                        #endregion
                }

                // Risk, stop and time exits are sent for the next bar whenever any position is
                // open, whether or not this bar was scanned.
                if (LongPos.Count != 0 || ShortPos.Count != 0)
                {
                    SendClosePosOnRiskFromForm(indexBar + 1, "");
                    SendStandartStopFromForm(indexBar + 1, "");
                    SendTimePosCloseFromForm(indexBar + 1, "");
                }
                _lastBarScan = indexBar;
            }
        }
        #endregion

        #region Вспомогательные
        /// <summary>
        /// Проверить выполнение условий паттерна
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CheckConditionForPattern(PatternModel pattern, int bar)
        {
            // Any exception during matching is swallowed, and the method then returns false
            // without adding a level.
            try
            {
                if (pattern.CandlePatternModelsList.Count == 0)
                {
                    return false;
                }

                // Date of the signal bar, used by the same-day rule when DeepDaysAnalize is 0.
                DateTime lastDateTime = Candles.DateTimeCandle[bar].Date;
                int countOld = 0;

                // The level is the signal bar's Close unless the last element asks for High, Low
                // or Open.
                double level = Candles.CloseSeries[bar];
                if (pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TypePrice == Cfg.TypeCandlePriceHigh)
                {
                    level = Candles.HighSeries[bar];
                }
                if (pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TypePrice == Cfg.TypeCandlePriceLow)
                {
                    level = Candles.LowSeries[bar];
                }
                if (pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TypePrice == Cfg.TypeCandlePriceOpen)
                {
                    level = Candles.OpenSeries[bar];
                }

                //сбрасываем условия нахождения
                for (int i = pattern.CandlePatternModelsList.Count - 1; i >= 0; i--)
                {
                    // Pattern objects are shared across bars, so bindings from an earlier attempt
                    // are cleared before this one.
                    pattern.CandlePatternModelsList[i].TmpNumberCandle = -1;
                }
                //последний элемент паттерна привязываем к текущему бару
                pattern.CandlePatternModelsList[pattern.CandlePatternModelsList.Count - 1].TmpNumberCandle = bar;
                // numberPrice is the next element to bind, moving from the second-to-last element
                // toward the first.
                int numberPrice = pattern.CandlePatternModelsList.Count - 2;
                // A one-element pattern skips the scan; numberPrice is already -1, so it matches
                // at once with the level from this bar.
                if (pattern.CandlePatternModelsList.Count > 1)
                {
                    for (int i = bar - 1; i >= 0; i--)
                    {
                        // A positive DeepDaysAnalize lets the pattern span day changes, up to that
                        // many.
                        if (pattern.DeepDaysAnalize > 0)
                        {
                            //считаем смену дней
                            if (i > 0)
                            {
                                // countOld counts date changes crossed. With DeepDaysAnalize 1,
                                // the scan stops at the first bar of the day before the signal
                                // day, because that bar's change brings countOld to 2 before the
                                // bar is checked.
                                if (Candles.DateTimeCandle[i].Date != Candles.DateTimeCandle[i - 1].Date)
                                    countOld++;
                            }

                            if (countOld > pattern.DeepDaysAnalize)
                                return false;
                        }
                        else
                        {
                            //паттерн должен уложиться в один день
                            if (lastDateTime.Date != Candles.DateTimeCandle[i].Date)
                                return false;
                        }
                        
                    try
                    {
                        // Bar 0 is never bound to an element, so reaching it fails the match.
                        if (i == 0)
                            return false;
                        // An element may lie at most DistanceFromCandle + 1 bars before the
                        // element bound after it. With DistanceFromCandle 2 and the later element
                        // at bar 50, bar 47 passes (3 < 3 is false) and bar 46 fails.
                        if (pattern.CandlePatternModelsList[numberPrice].DistanceFromCandle + 1 <
                           pattern.CandlePatternModelsList[numberPrice + 1].TmpNumberCandle - i)
                            return false;
                    }
                    catch { }

//bar Close
                        if (numberPrice >= 0 &&
                        pattern.CandlePatternModelsList[numberPrice].TypePrice == Cfg.TypeCandlePriceClose &&
                        CheckCandlePriceOnLevel(level, pattern.CandlePatternModelsList[numberPrice], Candles.CloseSeries[i], pattern.TypeTorg))
                        {
                            // After a bind, the checks that follow test the next element against
                            // the same bar, so one bar can satisfy several consecutive elements if
                            // their price types come in the order Close, High, Low, Open.
                            pattern.CandlePatternModelsList[numberPrice].TmpNumberCandle = i;
                            numberPrice--;
                        }

//bar High
                        if (numberPrice >= 0 &&
                        pattern.CandlePatternModelsList[numberPrice].TypePrice == Cfg.TypeCandlePriceHigh &&
                        CheckCandlePriceOnLevel(level, pattern.CandlePatternModelsList[numberPrice], Candles.HighSeries[i], pattern.TypeTorg))
                        {
                            pattern.CandlePatternModelsList[numberPrice].TmpNumberCandle = i;
                            numberPrice--;
                        }

//bar Low
                        if (numberPrice >= 0 &&
                        pattern.CandlePatternModelsList[numberPrice].TypePrice == Cfg.TypeCandlePriceLow &&
                        CheckCandlePriceOnLevel(level, pattern.CandlePatternModelsList[numberPrice], Candles.LowSeries[i], pattern.TypeTorg))
                        {
                            pattern.CandlePatternModelsList[numberPrice].TmpNumberCandle = i;
                            numberPrice--;
                        }

//bar Open
                        if (numberPrice >= 0 &&
                        pattern.CandlePatternModelsList[numberPrice].TypePrice == Cfg.TypeCandlePriceOpen &&
                        CheckCandlePriceOnLevel(level, pattern.CandlePatternModelsList[numberPrice], Candles.OpenSeries[i], pattern.TypeTorg))
                        {
                            pattern.CandlePatternModelsList[numberPrice].TmpNumberCandle = i;
                            numberPrice--;
                        }

                        // Every element is bound, so the scan can stop.
                        if (numberPrice < 0)
                            break;
                    }
                }

                if (numberPrice < 0)
                {
                    // The comment lists the bars bound to the earlier elements, latest first.
                    _comment = pattern.NamePattern + " (";
                    for (int j = pattern.CandlePatternModelsList.Count - 2; j >= 0; j--)
                    {
                        _comment += pattern.CandlePatternModelsList[j].TmpNumberCandle
                            + ", ";
                    }
                    _level = level;

                    // The new level is long only when TypeTorg equals TypeTorgLong; any other
                    // value makes it short.
                    _levels.Add(new LevelModel()
                    {
                        Signal = _comment,
                        BarSignal = bar,
                        IsLong = pattern.TypeTorg == Adapter.Config.ConfigTermins.TypeTorgLong,
                        Level = level
                    });
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Удовлетворяет ли условиям
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CheckCandlePriceOnLevel(double level, CandlePatternModel candlePatternModel, double priceForLevel, string typeTorg)
        {
            // Zero deviation means the price must equal the level within CfgBelbeNor.MyEpsilon.
            if (candlePatternModel.DivationFromLevel == ModulLevelCandle.Config.CfgModulCandlePattern.TypeDeavetionZero && 
                Math.Abs(level - priceForLevel) < CfgBelbeNor.MyEpsilon)
                return true;

            //отклонение выше уровня
            if (candlePatternModel.DivationFromLevel == ModulLevelCandle.Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus)
            {
                // OnlyPlus needs a price at or above the level by no more than the up deviation
                // for the trade side. With MinStep 1, level 100 and DevationLongUpLevel 1, a long
                // accepts 100 or 101 but rejects 102 and 99.
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgLong &&
                    priceForLevel - level <= ((ParamOptimization)DevationLongUpLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    priceForLevel - level >= 0)
                    return true;
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgShort &&
                    priceForLevel - level <= ((ParamOptimization)DevationShortUpLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    priceForLevel - level >= 0)
                    return true;
            }

            //отклонение ниже уровня
            if (candlePatternModel.DivationFromLevel == ModulLevelCandle.Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus)
            {
                // OnlyMinus mirrors this: the price must sit at or below the level, within the
                // down deviation for the side.
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgLong &&
                    level - priceForLevel <= ((ParamOptimization)DevationLongDownLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    level - priceForLevel >= 0)
                    return true;
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgShort &&
                    level - priceForLevel <= ((ParamOptimization)DevationShortDownLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    level - priceForLevel >= 0)
                    return true;
            }

            //отклонение в обе стороны
            if (candlePatternModel.DivationFromLevel == ModulLevelCandle.Config.CfgModulCandlePattern.TypeDeavetionAll)
            {
                // TypeDeavetionAll accepts either band: below the level within the down deviation
                // or above it within the up deviation.
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgLong &&
                    level - priceForLevel <= ((ParamOptimization)DevationLongDownLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    level - priceForLevel >= 0)
                    return true;
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgShort &&
                    level - priceForLevel <= ((ParamOptimization)DevationShortDownLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    level - priceForLevel >= 0)
                    return true;
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgLong &&
                    priceForLevel - level <= ((ParamOptimization)DevationLongUpLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    priceForLevel - level >= 0)
                    return true;
                if (typeTorg == Adapter.Config.ConfigTermins.TypeTorgShort &&
                    priceForLevel - level <= ((ParamOptimization)DevationShortUpLevel).ValueInt * this.FinInfo.Security.MinStep &&
                    priceForLevel - level >= 0)
                    return true;
            }
            // Reached when no band fits, or when typeTorg is neither long nor short.
            return false;
        }
        /// <summary>
        /// Ищем текущий паттерн по наименованию
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PatternModel FindPattern(string name)
        {
            PatternModel model = null;
            // Linear scan of the static pattern list; returns null when no name matches.
            for (int i = 0; i < StataticDataPattern.StaticPatternList.Count; i++)
            {
                model = StataticDataPattern.StaticPatternList[i];
                if (model.NamePattern == name)
                    return model;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// State of one signalled level as Execute moves it from signal to bounce, breakout, false
        /// breakout and entry.
        /// </summary>
        class LevelModel
        {
            public bool IsLong { get; set; }
            public double Level { get; set; }
            public string Signal { get; set; }
            public int BarSignal { get; set; }

            /// <summary>
            /// Bar indices where each stage was first reached; 0 means the stage has not happened.
            /// </summary>
            public int BarOtskok { get; set; }
            public int BarProboy { get; set; }
            public int BarFalseProboy { get; set; }

            /// <summary>
            /// Depths in MinStep units, refreshed by Execute until the matching stage is recorded.
            /// </summary>
            public int DeepOtskok { get; set; }
            public int DeepFalseProboy { get; set; }
        }

        #region Конструктор
        /// <summary>
        /// Builds every tunable and empty state; Execute casts the object fields back to
        /// ParamOptimization.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LogicCandlePatterns()
            : base()
        {
            // Starts with an empty list of pattern names, so Execute looks up no pattern until
            // names are added.
            ListPatterns = new ParamOptimization("", new List<string>(), "Выбрать формируемый паттерн", "", "");
            // Numeric tunables read with ValueInt in Execute and CheckCandlePriceOnLevel.
            DevationLongUpLevel = new ParamOptimization(1d, 0d, 5d, 1d, "DevationLongUpLevel", "Devation", "");
            DevationLongDownLevel = new ParamOptimization(2d, 0d, 5d, 1d, "DevationLongDownLevel", "Devation", "");
            DevationShortUpLevel = new ParamOptimization(3d, 0d, 5d, 1d, "DevationShortUpLevel", "Devation", "");
            DevationShortDownLevel = new ParamOptimization(4d, 0d, 5d, 1d, "DevationShortDownLevel", "Devation", "");
            ConditionDevationTypeOrder = new ParamOptimization(5d, 0d, 5d, 1d, "ConditionDevationTypeOrder", "Devation", "");
            IgnoreSignalValue = new ParamOptimization(6d, 0d, 5d, 1d, "IgnoreSignalValue", "Devation", "");
            // Starts false, so Execute uses the direct entry path by default.
            UseFlaseProboy = new ParamOptimization(false, "UseFlaseProboy", "", "");
            MaxDistanceToCandleProboy = new ParamOptimization(4d, 0d, 5d, 1d, "MaxDistanceToCandleProboy", "", "");
            MaxDistanceToCandleReturn = new ParamOptimization(4d, 0d, 5d, 1d, "MaxDistanceToCandleReturn", "", "");
            DeepOtskok = new ParamOptimization(4d, 0d, 5d, 1d, "DeepOtskok", "", "");
            DeepFalseProboy = new ParamOptimization(4d, 0d, 5d, 1d, "DeepFalseProboy", "", "");
            // Starts with no pending levels.
            _levels = new List<LevelModel>();
            _comment = "";
        }
        #endregion
    }
    #endregion
}
