using ETSTester.ModelWindow;
using Logic;
using BelbeNor.Helper;
using InteractiveTester.Logic.NotifyObserver;
using ETSTester.ModelWindow.AuxilliaryModel;
using BelbeNor.BaseClass;
using ETSTester.Logic;
using DralaTec.Model.TipeReview;
using DralaTec.Model.Statistics;
using DralaTec.Model.Statistics.ParallelStatistic;
using ETSTester.ModelWindow.ViewModel.Desk;
using DralaTec.Data;
using ETSTester.Data;
using System.Collections.Concurrent;
using System.Windows;
using DralaTec.Helper;
using DralaTec.Logic.Test.Repository;
using BelbeNor.Connector;
using DralaTec.Logic.Extensions;
using ETSTester.ModelWindow.ViewModel;
using ETSTester.Helper;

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
