using BelbeNor.BaseClass;
using DralaTec.Model.Statistics;
using DralaTec.Data;
using System.Collections.Concurrent;
using System.Windows;

namespace DralaTec.Logic.Test
{
    /// <summary>
    /// Holds the daily statistics entry points for a robot under test. Every method body is empty,
    /// so calling any of them changes no state.
    /// </summary>
    public class LogikStatisticDay
    {
        #region Главная функция логики робота

        public void Execute(DralaTec.Model.BaseRobotModel brmodel)
        {
            
        }
        #region Метод расчета статистики

        static void SetBaseStat(object stat)
        {
            
        }

        /// <summary>
        /// Takes the day's statistics, one deal and the instrument's financial info. The body is
        /// empty, so the statistics stay as they were.
        /// </summary>
        void StatisticCalc(StatisticDayModel stat, IStatisticDeal item, FinInfoInstrument finInfo)
        {
           
        }

        #endregion

        #endregion

        #region Функции вызываемые в начале, или в конце дня

        /// <summary>
        /// Runs at the start of a new day. The body is empty, so no figures are cleared.
        /// </summary>
        public void ClearDataNewDay(DralaTec.Model.BaseRobotModel brmodel)
        {
            
        }
       
        #endregion
    }
}
