/*
 * Execute decides whether a robot may trade now. It asks IsAllowTrade for a time model, refuses
 * when none is returned, allows trading outright for a 24/7 model, and otherwise asks IsDayTrade
 * about the instrument's trade day. The terminal and helper fields are held for that work.
 */
using System;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;

namespace Adapter.Logic
{
    /// <summary>
    /// Класс обрабатывает время торговли
    /// </summary>
    public class CommonTimeWork
    {
        /// <summary>
        /// Set only by the two-argument constructor; the parameterless constructor leaves this and
        /// the next field null.
        /// </summary>
        private AbstractTerminal _absTerm;
        private CommonFunction _commonFunc;

        public CommonTimeWork()
        {
        }

        public CommonTimeWork(AbstractTerminal abstractTerminal, CommonFunction commonFunc)
        {
            this._absTerm = abstractTerminal;
            this._commonFunc = commonFunc;
        }

        public bool Execute(BaseRobotModel brModel, InnerClassForTranslateParam inner, FinInfoInstrument finInfo)
        {
            var result = false;
            // The null test on this model must come before is_24_7_model is read, or the property
            // access would throw on a non-working day.
            var timeModel = IsAllowTrade(brModel, inner, finInfo);
            
            if(timeModel == null) return false; //Эта ситуация вызвана нерабочим-выходным днем;
            else if (timeModel.is_24_7_model) //24/7
            {
                // A 24/7 model allows trading without consulting the trade day, so it is tested
                // before IsDayTrade.
                result = true;
            }
            else if (CommonTimeWork.IsDayTrade(timeModel, inner.trade_day))
            {
                result = true;
            }
            else result = false;

            return result;
        }

        public void CheckJobTime(BaseRobotModel brModel, DateTime curOpen)
        {
        }

        private TimeOpenPozModel IsAllowTrade(BaseRobotModel brModel, InnerClassForTranslateParam inner,
            FinInfoInstrument finInfo)
        {
            return null;
        }

        /// <summary>
        /// Called from Execute with the non-null, non-24/7 time model and inner.trade_day.
        /// </summary>
        private static bool IsDayTrade(object timeModel, DateTime curDate)
        {
            return true;
        }

        private static void SetCloseEndPeriod(object inner, object finInfo)
        {
        }

        private static bool GetMarketTrade(object finInfo, object market)
        {
            return true;
        }

        private string GetMarket(string classcode)
        {
            return null;
        }

        private static DateTime GetCloseTime(object brModel, object inner, object finInfo)
        {
            return default(DateTime);
        }
    }
}
