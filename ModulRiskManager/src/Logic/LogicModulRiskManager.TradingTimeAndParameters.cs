/*
 * Decides from a robot's schedule of time windows, compared against the server time, whether it
 * may open positions and when it must be stopped for a scheduled close. TradeIsAllow checks the
 * open windows of a passed robot model, while CheckTimeWork uses the close windows of the module's
 * own RobotModel to push its risk model into a stopped, close-and-kill state until the active
 * window ends. Both methods share the weekday filter IsDayTrade. The constructor sets default
 * values for the risk-manager parameters, creates the empty working collections, and then fills
 * each parameter's typed lists through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DralaTec;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Table;
using Adapter.Logic;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;

namespace ModulRiskManager.Logic
{
    public partial class LogicModulRiskManager : ModulScriptModel
    {
        #region Методы
        /// <summary>
        /// Определят факт возможности торгов (трейдинг открыт согласно расписанию, что-то подобное"
        /// </summary>
        /// <returns></returns>
        public bool TradeIsAllow(BaseRobotModel brModel)
        {
            // Only the time of day of the server time is compared with the windows; the date
            // matters only through its weekday in IsDayTrade.
            var curDate = Service.ServerTime;
            // With no windows configured there is no schedule to check, so trading is allowed.
            if (brModel.TimeTradeModel.TimeOpenPozModelslist.Count <= 0)
                return true;

            // A list holding only close windows also leaves this false.
            var isTimeLimited = false;
            foreach (var posModel in brModel.TimeTradeModel.TimeOpenPozModelslist)
            {
                // Both bounds are strict, and the end is moved earlier by TimeBeforeEnd seconds:
                // for a window 10:00–18:45 with TimeBeforeEnd 300, this window matches only after
                // 10:00:00 and before 18:40:00, so exactly 10:00:00 does not match.
                if (posModel.IsUse &&
                    posModel.TypeAction == CfgBelbeNor.TypeTimeActionOpen &&
                    curDate.TimeOfDay > posModel.TimeStart.TimeOfDay &&
                    curDate.TimeOfDay < posModel.TimeEnd.AddSeconds(-posModel.TimeBeforeEnd).TimeOfDay &&
                    IsDayTrade(posModel, curDate))
                    return true;

                // Any enabled open window that did not match marks trading as time-limited, so the loop
                // keeps looking for another window that does match instead of failing at once; close
                // windows act at their own time (CheckTimeWork) and do not limit trading.
                if (posModel.IsUse && posModel.TypeAction == CfgBelbeNor.TypeTimeActionOpen)
                    isTimeLimited = true;
            }
            // Trading is refused only when at least one open window is enabled and none of them
            // matched; if every open window is disabled, trading stays allowed.
            return !isTimeLimited;
        }

        /// <summary>
        /// Окно закрытия позиций (снятие заявок и закрытие) по расписанию: робот блокируется до конца
        /// окна, позиции закрывает и заявки снимает KillOrderAndClosePos и ClosePosition
        /// </summary>
        private void CheckTimeWork()
        {
            // Unlike TradeIsAllow, the start bound here is inclusive, the end is exclusive, and
            // TimeBeforeEnd is not applied.
            var curDate = Service.ServerTime;
            var risk = RobotModel.RiskRobotModel;
            // Windows come from the module's own RobotModel, not from a passed model.
            foreach (var posModel in RobotModel.TimeTradeModel.TimeOpenPozModelslist)
            {
                // Skips everything except an enabled kill-and-close window that contains the
                // current time on an allowed weekday.
                if (!posModel.IsUse || posModel.TypeAction != CfgBelbeNor.TypeTimeActionKillAndClose ||
                    curDate.TimeOfDay < posModel.TimeStart.TimeOfDay || curDate.TimeOfDay >= posModel.TimeEnd.TimeOfDay ||
                    !IsDayTrade(posModel, curDate))
                    continue;
                // Builds the absolute end as today's date plus the window's end time: at server
                // time 18:42, a window ending at 18:50 gives today at 18:50:00.
                var timeEnd = curDate.Date + posModel.TimeEnd.TimeOfDay;
                // The stop time only moves later. On repeated calls inside the same window,
                // timeEnd equals StopRobotDateTime and is skipped, so the log and alert fire once
                // per window; with overlapping windows, the latest end wins.
                if (timeEnd <= risk.StopRobotDateTime)
                    continue;
                risk.StopRobotDateTime = timeEnd;
                // Set together with the stop time; this method never clears it.
                risk.IsCloseAndKillOrdersOnRobot = true;
                // The status is the window's DayTorg value, a space, and the end time (for example
                // "... 18:50:00"), and the same text goes into the alert.
                risk.Status = posModel.DayTorg + " " + timeEnd.TimeOfDay;
                AddLogAndAlert("TIME_CLOSE " + risk.Status);
            }
        }

        /// <summary>
        /// Возвращает true, мы находимся в дне торгов.
        /// </summary>
        /// <param name="timeModel">TimeOpenPozModel</param>
        /// <param name="curDate"></param>
        /// <returns></returns>
        private static bool IsDayTrade(object timeModel, DateTime curDate)
        {
            #region getname
            // The object parameter is cast to TimeOpenPozModel on every check, so any other type
            // throws InvalidCastException. Only the branch for the current weekday can match, and
            // it returns true only if that day's flag is set.
            if (curDate.DayOfWeek == DayOfWeek.Monday && ((TimeOpenPozModel)timeModel).IsTorgMonday)
                return true;
            if (curDate.DayOfWeek == DayOfWeek.Tuesday && ((TimeOpenPozModel)timeModel).IsTorgTuesday)
                return true;
            if (curDate.DayOfWeek == DayOfWeek.Wednesday && ((TimeOpenPozModel)timeModel).IsTorgWednesday)
                return true;
            if (curDate.DayOfWeek == DayOfWeek.Thursday && ((TimeOpenPozModel)timeModel).IsTorgThursday)
                return true;
            if (curDate.DayOfWeek == DayOfWeek.Friday && ((TimeOpenPozModel)timeModel).IsTorgFriday)
                return true;
            if (curDate.DayOfWeek == DayOfWeek.Saturday && ((TimeOpenPozModel)timeModel).IsTorgSaturday)
                return true;
            if (curDate.DayOfWeek == DayOfWeek.Sunday && ((TimeOpenPozModel)timeModel).IsTorgSunday)
                return true;
            #endregion
            // Reached when the flag for the current weekday is off.
            return false;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Gives every risk parameter a default and creates the working state; nothing here reads
        /// the server or the robot.
        /// </summary>
        public LogicModulRiskManager()
        {
            // List parameters take their defaults as semicolon-separated text, paired with an
            // empty list of an element type.
            SymbolList = new ParamOptimization("SBER;RI", new List<string>(), NameParamLogicModulRisk.Symbol);
            UseRmLimitInstr = new ParamOptimization(false, NameParamLogicModulRisk.UseRmLimitInstr);
            LimiListShort =
                new ParamOptimization("5;10;20;30", new List<int>(),
                    NameParamLogicModulRisk.LimiListShort);
            LimiListLong =
                new ParamOptimization("20;30;50", new List<int>(), NameParamLogicModulRisk.LimiListLong);
            VioaltionIsRunList = new ParamOptimization("True;False", new List<bool>(),
                NameParamLogicModulRisk.ViolationIsRunList);
            ViolationNumberList = new ParamOptimization(string.Empty, new List<int>(),
                NameParamLogicModulRisk.ViolationNumberList);
            VioaltionCount = new ParamOptimization(0, 1, 1, 1, NameParamLogicModulRisk.ViolationCount);
            VioaltionLastUse = new ParamOptimization(0, 1, 1, 1, NameParamLogicModulRisk.ViolationLastUse);
            ViolationPausaList = new ParamOptimization("False;True", new List<int>(),
                NameParamLogicModulRisk.ViolationPausaList);
            // Time parameters take their defaults as HH:mm:ss text.
            ViolationStartTimePausa = new ParamOptimization("11:34:00", NameParamLogicModulRisk.ViolationStartTimePausa, false);
            ViolationEndTimePausa = new ParamOptimization("12:00:20", NameParamLogicModulRisk.ViolationEndTimePausa, false);
            ViolationDecreaseLimitList =
                new ParamOptimization("10;20;50", new List<double>(), NameParamLogicModulRisk.ViolationDecreaseLimitList);
            ViolationPeriodDecreaseLimitList =
                new ParamOptimization("10;15", new List<int>(), NameParamLogicModulRisk.ViolationPeriodDecreaseLimitList);
            ViolationStartTimeDecreaseLimit = new ParamOptimization("11:34:00",
                NameParamLogicModulRisk.ViolationStartTimeDecreaseLimit, false);
            ViolationEndTimeDecreaseLimit =
                new ParamOptimization("12:00:20", NameParamLogicModulRisk.ViolationEndTimeDecreaseLimit, false);
            ViolationActionList = new ParamOptimization("True;False", new List<string>(),
                NameParamLogicModulRisk.ViolationActionList);
            ViolationClosePosList =
                new ParamOptimization("False;False", new List<bool>(), NameParamLogicModulRisk.ViolationClosePosList);
            BlockingIsRunList = new ParamOptimization("True;False", new List<bool>(),
                NameParamLogicModulRisk.BlockingIsRunList);
            BlockingCount = new ParamOptimization(0, 1, 1, 1, NameParamLogicModulRisk.BlockingCount);
            BlockingLastUse = new ParamOptimization(0, 1, 1, 1, NameParamLogicModulRisk.BlockingLastUse);
            BlockingCountBlockList = new ParamOptimization("10;11", new List<int>(),
                NameParamLogicModulRisk.BlockingCountBlockList);
            BlockingRuleList = new ParamOptimization("=;>;>=;<;<=", new List<string>(),
                NameParamLogicModulRisk.BlockingRuleList);
            BlockingTypeBlockList =
                new ParamOptimization("0;1;2;3;4", new List<string>(), NameParamLogicModulRisk.BlockingTypeBlockList);
            BlockingPeriodBlockList = new ParamOptimization("1;2", new List<int>(),
                NameParamLogicModulRisk.BlockingPeriodBlockList);
            BlockingPeriodUchetaList =
                new ParamOptimization("0;0", new List<string>(), NameParamLogicModulRisk.BlockingPeriodUchetaList);
            BlockingStartTimePausa = new ParamOptimization("05:00:00", NameParamLogicModulRisk.BlockingStartTimePausa, false);
            BlockingEndTimePausa = new ParamOptimization("06:00:50", NameParamLogicModulRisk.BlockingEndTimePausa, false);

            // The working collections are created empty before any calculation, and _isFirstCalc
            // starts true.
            _limitInstRm = new List<LimitInst>();
            _isFirstCalc = true;
            _deals = new List<IDeals>();
            _posFut = new List<IPositionFutures>();
            _lastSynchPos = new List<PositionsAccount>();
            _posShareses = new List<IPositionShares>();
            _orders = new List<IOrders>();
            _stopOrders = new List<IStop>();
            _logicRiskManager = new LogicRiskManager();
            _alertInstr = new List<string>();
            SizeLot = new ParamOptimization(true, NameParamLogicModulRisk.SizeLot);
            Restart = new ParamOptimization(true, LocalData.Restart, LocalData.Restart);
            Status = new ParamOptimization(string.Empty, LocalData.Off, false);

            // Параметры-списки начинают с переданных им пустых списков: лимиты и окна настроек читают их
            foreach (var param in GetType().GetFields().Select(f => f.GetValue(this)).OfType<ParamOptimization>())
            {
                // GetFields() returns only public fields, so parameters held in properties or
                // non-public fields are not touched here, and OfType drops null fields. Each typed
                // list is set only while it is still null. The as cast yields null when Source is
                // a different list type, so a parameter gets at most the one list that matches its
                // Source type.
                param.ListString = param.ListString ?? param.Source as List<string>;
                param.ListInt = param.ListInt ?? param.Source as List<int>;
                param.ListBool = param.ListBool ?? param.Source as List<bool>;
                param.ListDouble = param.ListDouble ?? param.Source as List<double>;
            }
        }
        #endregion
    }
}
