/*
 * Builds a robot's statistics for the current day from its own executions. Execute resets the day
 * when the date changes, then replays every distinct execution per instrument in time order,
 * keeping signed position, cash flow and opened volume. Each return of the position to zero on
 * today's date yields a closed deal. Deals past those already in TradeDealsCloseList go to
 * StatisticCalc, and SetBaseStat then recomputes averages and percentages. All state lives in
 * brmodel.StatisticDay, which ClearDataNewDay empties.
 */
using BelbeNor.BaseClass;
using DralaTec.Model.Statistics;
using DralaTec.Data;
using System.Collections.Concurrent;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Config;

namespace DralaTec.Logic.Test
{
    /// <summary>
    /// Статистика робота за день (BaseRobotModel.StatisticDay) по его сделкам, закрытым за текущий день
    /// сервера: каждая закрытая сделка входит в статистику один раз, в новый день статистика обнуляется.
    /// Прибыль сделки - разница продаж и покупок ее исполнений (как в статистике теста на истории).
    /// </summary>
    public class LogikStatisticDay
    {
        #region Главная функция логики робота

        public void Execute(DralaTec.Model.BaseRobotModel brmodel)
        {
            // Without a script service the local clock decides which day is current.
            var time = brmodel.ScriptRobot?.Service?.ServerTime ?? DateTime.Now;
            var stat = brmodel.StatisticDay;
            // Only the calendar date is compared, so any call on a new day resets the totals and
            // stamps the new date.
            if (stat.DateStatistic.Date != time.Date)
            {
                ClearDataNewDay(brmodel);
                stat.DateStatistic = time;
            }
            // итоги дня обнулены без его сделок (очистка робота) - сделки дня входят в них заново
            if (stat.TradeDealsCloseList == null || stat.TradeDealsCloseList.Count != stat.CountDeals)
                stat.TradeDealsCloseList = new List<IStatisticDeal>();

            // исполнения робота (каждое один раз) по инструментам во времени: позиция от нуля до нуля - одна
            // сделка; в статистику - закрытые сегодня и еще не вошедшие в нее
            var seen = new HashSet<string>();
            var deals = new List<Tuple<StatisticDeals, FinInfoInstrument>>();
            // Lists are copied before reading. A deal with a number passes only the first time,
            // because HashSet.Add returns false for repeats, so a deal shared by several trades
            // counts once. Deals without a number are never filtered.
            var rows = brmodel.TradeList.ToList().SelectMany(t => t.Deals.ToList().Select(d => new { Trade = t, Deal = d }))
                .Where(x => x.Deal.NumberDeal == null || seen.Add(x.Deal.NumberDeal));
            // A deal's own security code wins over the trade's symbol when grouping.
            foreach (var symbol in rows.GroupBy(x => x.Deal.SeccodeDeal ?? x.Trade.Symbol))
            {
                double pos = 0, value = 0, quantity = 0;
                var isLong = false;
                foreach (var x in symbol.OrderBy(x => x.Deal.DateDeal))
                {
                    var sign = x.Deal.OperationDeal == CfgBelbeNor.Buy ? 1 : -1;
                    var qty = x.Deal.QuantityDeal;
                    // One fill may close a position and open the reverse one. Example: pos 3, sell
                    // 5. The first pass takes part 3, pos becomes 0 and a deal is emitted. The
                    // second pass starts a short with part 2 and pos -2.
                    while (qty > CfgBelbeNor.MyEpsilon)
                    {
                        // At flat the next part fixes the direction, and the running sums restart.
                        if (Math.Abs(pos) < CfgBelbeNor.MyEpsilon)
                        {
                            isLong = sign > 0;
                            value = quantity = 0;
                        }
                        // закрывающая часть - не больше позиции, остаток открывает обратную
                        var part = pos * sign < 0 ? Math.Min(qty, Math.Abs(pos)) : qty;
                        pos += sign * part;
                        // Buys subtract cost and sells add proceeds, so at flat value is the
                        // deal's profit. Example: buy 2 at 100 gives -200, sell 2 at 105 gives
                        // +10.
                        value -= sign * part * x.Deal.PriceDeal;
                        // Only opening-side volume counts, so value / quantity is profit per unit;
                        // in the example 10 / 2 = 5.
                        if (sign > 0 == isLong)
                            quantity += part;
                        qty -= part;
                        // A deal belongs to the day of its closing fill. Opening fills from
                        // earlier days still enter its value.
                        if (Math.Abs(pos) < CfgBelbeNor.MyEpsilon && x.Deal.DateDeal.Date == time.Date)
                            deals.Add(Tuple.Create(new StatisticDeals
                            {
                                Symbol = symbol.Key, IsLong = isLong, Quantity = quantity, DateTimeExit = x.Deal.DateDeal,
                                ProfitLoss = value, RealProfitLoss = value, ProfitLossPoint = value / quantity, RealProfitLossPoint = value / quantity,
                                IsDealClose = true, IsDealAddToDayStatistic = true
                            }, x.Trade.FinInfo));
                    }
                }
            }
            // Deals sorted by exit time; as many as the list already holds are skipped, so only
            // later closes are added.
            foreach (var deal in deals.OrderBy(d => d.Item1.DateTimeExit).Skip(stat.TradeDealsCloseList.Count))
                StatisticCalc(stat, deal.Item1, deal.Item2);
            SetBaseStat(stat);
        }
        #region Метод расчета статистики

        /// <summary>
        /// Средние и проценты дня по его итогам
        /// </summary>
        static void SetBaseStat(object stat)
        {
            var st = (StatisticDayModel)stat;
            // With no deals the previous values stay, and nothing is divided by zero.
            if (st.CountDeals == 0)
                return;
            st.ProfitDealsPercents = 100.0 * st.ProfitDeals / st.CountDeals;
            st.LossDealsPercents = 100.0 * st.LossDeals / st.CountDeals;
            st.AvaregeProfitLoss = st.RealAvaregeProfitLoss = st.NetProfitLoss / st.CountDeals;
            st.AvaregeProfitLossPoint = st.RealAvaregeProfitLossPoint = st.NetProfitLossPoint / st.CountDeals;
            // Zero counts of profit or loss deals give an average of 0.
            st.AvaregeProfit = st.RealAvaregeProfit = st.ProfitDeals == 0 ? 0 : st.GrossProfit / st.ProfitDeals;
            st.AvaregeLoss = st.RealAvaregeLoss = st.LossDeals == 0 ? 0 : st.GrossLoss / st.LossDeals;
        }

        /// <summary>
        /// Сделка в статистике дня: деньги - по стоимости шага цены инструмента, без нее - разница цен на объем.
        /// Прибыльная сделка продолжает серию прибыльных и прерывает серию убыточных, убыточная - наоборот.
        /// </summary>
        void StatisticCalc(StatisticDayModel stat, IStatisticDeal item, FinInfoInstrument finInfo)
        {
            var security = finInfo?.Security;
            // Example: 5 points per unit, MinStep 0.5, PointCost 2, LotSize 10, Quantity 2 give 5
            // / 0.5 * 2 * 10 * 2 = 400. A LotSize of zero or less counts as 1.
            var money = security != null && security.MinStep > 0 && security.PointCost > 0
                ? item.ProfitLossPoint / security.MinStep * security.PointCost * (security.LotSize > 0 ? security.LotSize : 1) * item.Quantity
                : item.ProfitLoss;
            var point = item.ProfitLossPoint;

            (stat.TradeDealsCloseList ?? (stat.TradeDealsCloseList = new List<IStatisticDeal>())).Add(item);
            stat.CountDeals++;
            // A deal with zero money counts as a loss.
            if (money > 0)
            {
                stat.ProfitDeals++;
                stat.GrossProfit = stat.RealGrossProfit = stat.GrossProfit + money;
                stat.GrossProfitPoint = stat.RealGrossProfitPoint = stat.GrossProfitPoint + point;
                stat.CurStreakDealProfit++;
                stat.MaxStreakDealProfit = Math.Max(stat.MaxStreakDealProfit, stat.CurStreakDealProfit);
                stat.CurStreakProfit = stat.RealCurStreakProfit = stat.CurStreakProfit + money;
                stat.CurStreakProfitPoint = stat.RealCurStreakProfitPoint = stat.CurStreakProfitPoint + point;
                // A profit ends the loss streak and clears its sums; the loss branch does the
                // reverse.
                stat.CurStreakDealLoss = 0;
                stat.CurStreakLoss = stat.RealCurStreakLoss = stat.CurStreakLossPoint = stat.RealCurStreakLossPoint = 0;
            }
            else
            {
                stat.LossDeals++;
                stat.GrossLoss = stat.RealGrossLoss = stat.GrossLoss + money;
                stat.GrossLossPoint = stat.RealGrossLossPoint = stat.GrossLossPoint + point;
                stat.CurStreakDealLoss++;
                stat.MaxStreakDealLoss = Math.Max(stat.MaxStreakDealLoss, stat.CurStreakDealLoss);
                stat.CurStreakLoss = stat.RealCurStreakLoss = stat.CurStreakLoss + money;
                stat.CurStreakLossPoint = stat.RealCurStreakLossPoint = stat.CurStreakLossPoint + point;
                stat.CurStreakDealProfit = 0;
                stat.CurStreakProfit = stat.RealCurStreakProfit = stat.CurStreakProfitPoint = stat.RealCurStreakProfitPoint = 0;
            }

            // итог дня и его максимум и минимум за день
            stat.CurProfitLossDay = stat.RealCurProfitLossDay = stat.NetProfitLoss = stat.RealNetProfitLoss = stat.CurProfitLossDay + money;
            // Net and current day totals are the same running sum.
            stat.CurProfitLossDayPoint = stat.RealCurProfitLossDayPoint = stat.NetProfitLossPoint = stat.RealNetProfitLossPoint = stat.CurProfitLossDayPoint + point;
            stat.MaxProfit = stat.RealMaxProfit = Math.Max(stat.MaxProfit, stat.CurProfitLossDay);
            stat.MaxProfitPoint = stat.RealMaxProfitPoint = Math.Max(stat.MaxProfitPoint, stat.CurProfitLossDayPoint);
            // Drawdown is the lowest running total after any deal. Example: deals -50 then +80
            // give a drawdown of -50 and a maximum of 30.
            stat.MaxDrownDown = stat.RealMaxDrownDown = Math.Min(stat.MaxDrownDown, stat.CurProfitLossDay);
            stat.MaxDrownDownPoint = stat.RealMaxDrownDownPoint = Math.Min(stat.MaxDrownDownPoint, stat.CurProfitLossDayPoint);
        }

        #endregion

        #endregion

        #region Функции вызываемые в начале, или в конце дня

        /// <summary>
        /// Новый день: итоги дня и его закрытые сделки обнуляются, деньги на счете остаются
        /// </summary>
        public void ClearDataNewDay(DralaTec.Model.BaseRobotModel brmodel)
        {
            brmodel.StatisticDay.ClearStatistic();
            // A fresh empty list matches the zeroed count, so Execute does not rebuild it again.
            brmodel.StatisticDay.TradeDealsCloseList = new List<IStatisticDeal>();
        }
       
        #endregion
    }
}
