/*
 * Decides whether a robot may open positions at the current moment by checking that moment against
 * the robot's list of time windows. TradeIsAllow walks the windows and calls IsDayTrade for the
 * weekday check.
 */
using System;
using System.Linq;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.Config;

namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Фильтр активности робота
    /// </summary>
    public class LogicModulRmTime
    {
        #region Методы-удобства
        /// <summary>
        /// Определение активности модуля
        /// </summary>
        /// <param name="brModel">Базовый класс робота для работы с сигналами</param>
        /// <param name="modul">Модуль</param>
        /// <returns>True - активен </returns>
        public bool TradeIsAllow(BaseRobotModel brModel, DralaTec.ModulScriptModel modul)
        {
            // An empty window list means no time limits are set, so trading is allowed.
            if (brModel.TimeTradeModel.TimeOpenPozModelslist.Count <= 0)
                return true;

            // The module service's server time is the default clock; IgnorTimeExchange switches it
            // to the local machine clock.
            var curDate = modul.Service.ServerTime;
            if (brModel.TimeTradeModel.IgnorTimeExchange)
                curDate = DateTime.Now;

            foreach (var timeModel in brModel.TimeTradeModel.TimeOpenPozModelslist)
            {
                // Windows that are switched off take no part in the decision.
                if (!timeModel.IsUse)
                    continue;
                // Only time of day is compared. For example, start 10:00, end 18:45 and
                // TimeBeforeEnd 300 allow 10:00 up to but not including 18:40.
                if (timeModel.TypeAction == CfgBelbeNor.TypeTimeActionOpen
                    && curDate.TimeOfDay >= timeModel.TimeStart.TimeOfDay
                    && curDate.TimeOfDay < timeModel.TimeEnd.AddSeconds(-timeModel.TimeBeforeEnd).TimeOfDay
                    && IsDayTrade(timeModel, curDate))
                {
                    // The first matching window is enough.
                    return true;
                }
            }
            // This is also reached when every window is disabled or is not of the open action
            // type.
            return false;
        }

        /// <summary>
        /// Запрос на торгвоый день
        /// </summary>
        /// <param name="timeModel">Модель с датой старта и завершения</param>
        /// <param name="curDate">Текущая дата с учетом биржевого времени</param>
        /// <returns>True - торговый день разрешен</returns>
        private static bool IsDayTrade(TimeOpenPozModel timeModel, DateTime curDate)
        {
            if ((curDate.DayOfWeek == System.DayOfWeek.Monday && timeModel.IsTorgMonday) 
                ||
                (curDate.DayOfWeek == System.DayOfWeek.Tuesday && timeModel.IsTorgTuesday) 
                ||
                (curDate.DayOfWeek == System.DayOfWeek.Wednesday && timeModel.IsTorgWednesday) 
                ||
                (curDate.DayOfWeek == System.DayOfWeek.Thursday && timeModel.IsTorgThursday) 
                ||
                (curDate.DayOfWeek == System.DayOfWeek.Friday && timeModel.IsTorgFriday) 
                ||
                (curDate.DayOfWeek == System.DayOfWeek.Saturday && timeModel.IsTorgSaturday) 
                ||
                (curDate.DayOfWeek == System.DayOfWeek.Sunday && timeModel.IsTorgSunday) 
                )
                return true;
            // The flag for the current weekday is not set on this window.
            return false;
        }

        #endregion
    }
}
