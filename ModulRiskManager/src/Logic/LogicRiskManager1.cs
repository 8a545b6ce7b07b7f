/*
 * Watches a trading robot's daily risk conditions and blocks the robot when one of them is met.
 * CheckDate resets the conditions once per server date and re-enables one status report;
 * CheckStatus then logs once whether the current block has expired. CheckProfitLoss walks the
 * enabled conditions that are inside their time window and sends each to a check by its type.
 * These checks compare account money or the day's profit or loss, in rubles or percent, against
 * the condition's threshold. A check that fires calls SetBlockingToDateTime, which marks the
 * condition, logs and alerts, and moves the robot's StopRobotDateTime forward. _script is shared:
 * CheckStatus logs through it without setting it, so CheckDate or CheckProfitLoss must run first.
 */
using System;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Statistics;
using BelbeNor.Robot;

namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Holds only the once-per-day report flag and the script used for logging; all risk state
    /// lives on the robot's RiskRobotModel and its conditions.
    /// </summary>
    public class LogicRiskManager1 
    {

        /// <summary>
        /// Set once CheckStatus has reported, so it reports only once; every CheckDate call clears
        /// it.
        /// </summary>
        private bool _checkStatus;
        /// <summary>
        /// Logging and alert target, replaced on each CheckDate and CheckProfitLoss call.
        /// </summary>
        private Script _script;

        #region Check Risk Parameter

        /// <summary>
        /// Сброс состояния условий при смене торгового дня
        /// </summary>
        public void CheckDate(BaseRobotModel brm, IService service, ModulScriptModel script)
        {
            _script = script;

            // LastDateWork is compared by calendar date only, so the reset below runs once per
            // server date, on the first call of that date.
            var dt = brm.RiskRobotModel.LastDateWork;

            if (dt.Date != service.ServerTime.Date)
            {
                foreach (var ry in brm.RiskRobotModel.Conditions)
                {
                    // Clearing ActivatedMessage re-arms every condition; each check returns early
                    // while that message is non-empty, so a condition fires at most once per day.
                    // MaxTrellingProfit is reset here as well.
                    ry.IsActiveTralling = false;
                    ry.MaxTrellingProfit = 0;
                    // The default DateTime marks a condition that has not blocked today.
                    ry.TimeActivationBlocking = new DateTime();
                    ry.ActivatedMessage = "";
                }

                // The full server time is stored, but only its date matters for the next
                // comparison.
                brm.RiskRobotModel.LastDateWork = service.ServerTime;
            }

            // This runs on every call, not only on a new date, so each CheckDate allows one more
            // CheckStatus report.
            _checkStatus = false;
        }

        public void CheckStatus(BaseRobotModel brm, IService service, ModulScriptModel script)
        {
            if (_checkStatus)
                return;

            // A StopRobotDateTime in the past means the block has expired, so the status text is
            // cleared; otherwise the current block reason is logged.
            if (brm.RiskRobotModel.StopRobotDateTime < service.ServerTime)
            {
                brm.RiskRobotModel.Status = "";
                AddLogAndAlert(brm,
                "Сбой в работе. Отсутствует связь с «Вложения мобайл». Робот остановлен");
            }
            else
            {
                AddLogAndAlert(brm, "Неизменяемое состояние робота." + brm.RiskRobotModel.Status);
            }

            _checkStatus = true;
        }

        private void AddLogAndAlert(BaseRobotModel brm, string msg)
        {
            // Nothing is logged or alerted for the test robot type or while the robot is still in
            // its first initialization.
            if (brm.TypeRobot != Adapter.Config.ConfigTermins.TypeRobotTest)
            {
                if (!brm.FirstInitialization)
                {
                    _script.AddLogRobot(msg);
                    _script.SendAlert(msg);
                }
            }
        }

        /// <summary>
        /// Устанавливаем блокировку роботу до заданного наперёд времени
        /// </summary>
        private void SetBlockingToDateTime(BaseRobotModel brm, RiskModel riskItem, IService service, string msg,
            string msgAlert)
        {
            // The non-empty ActivatedMessage makes the condition's check return early until
            // CheckDate clears it on the next date.
            riskItem.TimeActivationBlocking = service.ServerTime;
            riskItem.ActivatedMessage = msg;

            AddLogAndAlert(brm, msgAlert);

            var brmRisk = brm.RiskRobotModel;

            // Actions other than the three handled below leave timeEnd at DateTime.MinValue, which
            // never exceeds StopRobotDateTime, so they do not extend the block.
            var timeEnd = new DateTime();

            if (riskItem.Action == BelbeNor.Config.CfgBelbeNor.RiskTypeActionStopEndDay)
            {
                // End-of-day blocking lasts until midnight: at server time 14:20 the block ends at
                // 00:00 of the next day.
                var dt = new DateTime(service.ServerTime.Year, service.ServerTime.Month, service.ServerTime.Day, 0, 0, 0);
                timeEnd = dt.AddDays(1);
            }

            if (riskItem.Action == BelbeNor.Config.CfgBelbeNor.RiskTypeActionStopEndTimeRisk)
            {
                var timeEndRisk = riskItem.TimeEdnRisk;
                // Today's date is combined with the clock time of the condition's end time; if
                // that time has already passed, timeEnd lies in the past.
                timeEnd = new DateTime(service.ServerTime.Year, service.ServerTime.Month, service.ServerTime.Day,
                    timeEndRisk.Hour, timeEndRisk.Minute, timeEndRisk.Second);
            }

            if (riskItem.Action == BelbeNor.Config.CfgBelbeNor.RiskTypeActionPausaSeconds)
            {
                // Fractions of a second are dropped before adding the pause: at 14:20:05.7 with
                // Pause 300, the block ends at 14:25:05.
                var dt = new DateTime(service.ServerTime.Year, service.ServerTime.Month, service.ServerTime.Day,
                    service.ServerTime.Hour, service.ServerTime.Minute, service.ServerTime.Second);

                timeEnd = dt.AddSeconds(riskItem.Pause);
            }

            // A block can only be extended, never shortened: a later condition with an earlier end
            // leaves StopRobotDateTime and Status as they are.
            if (timeEnd > brmRisk.StopRobotDateTime)
            {
                //Устанавливаем дату раблокировки бота, и сообщение для оператора о блокировке 
                brmRisk.StopRobotDateTime = timeEnd;
                brmRisk.Status = riskItem.TypeRisk + " " + riskItem.Change + " Дата: " +
                                 brmRisk.StopRobotDateTime.TimeOfDay;

                // The date is added to the status only when the block ends on a later date, for
                // example an end-of-day block.
                if (timeEnd.Date != service.ServerTime.Date)
                {
                    brmRisk.Status = riskItem.TypeRisk + " " + riskItem.Change + " Дата: " +
                                     brmRisk.StopRobotDateTime.ToShortDateString() + " " +
                                     brmRisk.StopRobotDateTime.TimeOfDay;
                }
            }

            // Fills in a status when none was set above, for example after CheckStatus cleared an
            // expired block, or when this block did not extend the current one.
            if (string.IsNullOrEmpty(brmRisk.Status))
            {
                brmRisk.Status = riskItem.TypeRisk + " " + riskItem.Change + " Дата: " +
                                 brmRisk.StopRobotDateTime.TimeOfDay;

                if (timeEnd.Date != service.ServerTime.Date)
                {
                    brmRisk.Status = riskItem.TypeRisk + " " + riskItem.Change + " Дата: " +
                                     brmRisk.StopRobotDateTime.ToShortDateString() + " " +
                                     brmRisk.StopRobotDateTime.TimeOfDay;
                }
            }

            // The latest triggered condition decides this flag, even if it did not extend the
            // block.
            brmRisk.IsCloseAndKillOrdersOnRobot = riskItem.ClosePosAndKillOrders;
        }

        /// <summary>
        /// Проверка прибыль-убыток
        /// </summary>
        public void CheckProfitLoss(BaseRobotModel brm, Script script)
        {
            _script = script;

            foreach (var riskItem in brm.RiskRobotModel.Conditions)
            {
                if (!riskItem.IsUse)
                    continue;

                var dt = riskItem.TimeStartRisk;
                // Bounds are inclusive on clock time only. With start 10:00 and end 18:45, a check
                // runs at 12:30 but not at 19:00. A window whose start is later than its end
                // matches no time.
                if (!(dt.TimeOfDay <= script.Service.ServerTime.TimeOfDay))
                    continue;

                dt = riskItem.TimeEdnRisk;
                if (!(dt.TimeOfDay >= script.Service.ServerTime.TimeOfDay))
                    continue;

                // The types are tested independently rather than as else-if, so the item goes to
                // every check whose type constant matches.
                if (riskItem.TypeRisk == BelbeNor.Config.CfgBelbeNor.RiskTypeDdByAccount)
                    CheckMoneyByAccount(brm, riskItem, script.Service);

                if (riskItem.TypeRisk == BelbeNor.Config.CfgBelbeNor.RiskTypeDrowDawn)
                    CheckDrowDawn(brm, riskItem, script.Service);

                if (riskItem.TypeRisk == BelbeNor.Config.CfgBelbeNor.RiskTypeProfit)
                    CheckProfit(brm, riskItem, script.Service);

                if (riskItem.TypeRisk == BelbeNor.Config.CfgBelbeNor.RiskTypeTrallingProfit)
                    CheckTrallingProfit(brm, riskItem, script.Service);

                if (riskItem.TypeRisk == BelbeNor.Config.CfgBelbeNor.RiskTypeDefenseProfit)
                    CheckDefenseProfit(brm, riskItem, script.Service);
            }
        }

        /// <summary>
        /// Проверка, если доступные денеги <= указанной в параметра из условий риск машинки, то блокировка
        /// </summary>
        private void CheckMoneyByAccount(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // The block fires when money falls to the threshold or below. With Change 50000 it
            // fires at 48000 but not at 52000.
            if (!(risk.Change >= brm.StatisticDay.MoneyOnAccount))
                return;

            // Money at or below MyEpsilon is treated as not yet known, so it never blocks.
            if (!(brm.StatisticDay.MoneyOnAccount > BelbeNor.Config.CfgBelbeNor.MyEpsilon))
                return;

            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            var msg = "Средства на торговом счете составляют " + brm.StatisticDay.MoneyOnAccount;
            var msgAlert = "Работа робота заблокирована. Порог: " + Math.Round(risk.Change, 2) +
                           ". Доступные средства: " + brm.StatisticDay.MoneyOnAccount;

            SetBlockingToDateTime(brm, risk, service, msg, msgAlert);
        }

        /// <summary>
        /// Проверка просалок
        /// </summary>
        private void CheckDrowDawn(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Rubles by default; in percent mode the day's result as a percent of the entered
            // money is used instead.
            var reduction = brm.StatisticDay.RealCurProfitLossDay;

            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                var profitLossDay = brm.StatisticDay;
                reduction = profitLossDay.RealCurProfitLossDayPercentFromEnterMoney;
            }

            // The raw values are compared, so a loss threshold must be negative. With Change
            // -5000, a day result of -6000 blocks, and -4000 does not.
            if (!(risk.Change >= reduction))
                return;

            // A TypePointChange other than rubles or percent never blocks.
            if (risk.TypePointChange != BelbeNor.Config.CfgBelbeNor.RiskTypePointChangeRubles &&
                risk.TypePointChange != BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
                return;

            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            var msg = "Суммарная просадка на заход составляет: " + reduction;
            var msgAlert = "Просадка достигла порога " + Math.Round(risk.Change, 2) + ". Текущее значение: " + reduction;

            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                msg = "Суммарная просадка на заход составляет: " + reduction + "%";
                msgAlert = "Просадка достигла порога " + Math.Round(risk.Change, 2) + "%. Текущее значение: " +
                           reduction + "%";
            }

            SetBlockingToDateTime(brm, risk, service, msg, msgAlert);
        }

        /// <summary>
        /// Прибыль
        /// </summary>
        private void CheckProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
            var real = brm.StatisticDay.RealCurProfitLossDay;

            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                var profitLossDay = brm.StatisticDay;
                real = profitLossDay.RealCurProfitLossDayPercentFromEnterMoney;
            }

            // Fires when the day result reaches the threshold or more. With Change 3000, a result
            // of 3500 blocks.
            if (!(risk.Change <= real))
                return;

            if (risk.TypePointChange != BelbeNor.Config.CfgBelbeNor.RiskTypePointChangeRubles &&
                risk.TypePointChange != BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
                return;

            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            var msg = "Суммарная прибыль на заход составляет: " + real;
            var msgAlert = "Прибыль достигла порога " + Math.Round(risk.Change, 2) + ". Текущее значение: " + real;

            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                msg = "Суммарная просадка на заход составляет: " + real + "%";
                msgAlert = "Прибыль достигла порога " + Math.Round(risk.Change, 2) + "%. Текущее значение: " +
                           real + "%";
            }

            SetBlockingToDateTime(brm, risk, service, msg, msgAlert);
        }

        /// <summary>
        /// Траллинг прибыли
        /// </summary>
        private void CheckTrallingProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
            var reduction = brm.StatisticDay.RealCurProfitLossDay;

            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                var profitLossDay = brm.StatisticDay;
                reduction = profitLossDay.RealCurProfitLossDayPercentFromEnterMoney;
            }

            //Активируем траллинг
            if (!risk.IsActiveTralling && risk.ConditionActivation <= reduction &&
                (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangeRubles ||
                 risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet))
            {
                _script.AddLogRobot("Траллинг прибыли активирован");
                risk.IsActiveTralling = true;
            }

            if (!risk.IsActiveTralling)
                return;

            //Устанавливаем максимальное значение для рассчётов траллинга прибыли
            if (risk.MaxTrellingProfit < reduction)
            {
                risk.MaxTrellingProfit = reduction;
            }

            //Блокируем робота в случае, если условия его блокировки выполнены
            if (!(risk.Change <= risk.MaxTrellingProfit - reduction))
                return;

            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            var msg = "Минимальная траллинг бона составляет: " + reduction;
            var msgAlert = "Траллинг прибыли: порог " + Math.Round(risk.Change, 2) + ". Текущее значение: " + reduction;

            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                msg = "Минимальная траллинг бона составляет: " + reduction + "%";
                msgAlert = "Траллинг прибыли: порог " + Math.Round(risk.Change, 2) + "%. Текущее значение: " +
                           reduction + "%";
            }

            SetBlockingToDateTime(brm, risk, service, msg, msgAlert);
        }

        /// <summary>
        /// Защита прибыли
        /// </summary>
        private void CheckDefenseProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
            var reduction = brm.StatisticDay.RealCurProfitLossDay;

            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                var profitLossDay = brm.StatisticDay;
                reduction = profitLossDay.RealCurProfitLossDayPercentFromEnterMoney;
            }

            // Activation matches profit trailing, but no peak is kept: after activation the fixed
            // floor in Change is the trigger.
            if (!risk.IsActiveTralling && risk.ConditionActivation <= reduction &&
                (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangeRubles ||
                 risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet))
            {
                _script.AddLogRobot("Защита прибыли активирована");
                risk.IsActiveTralling = true;
            }

            //Блокируем робота в случае, если условия его блокировки выполнены
            if (!risk.IsActiveTralling)
                return;

            // With ConditionActivation 2000 and Change 1000, once the result has reached 2000 and
            // then falls to 1000 or lower, the robot is blocked.
            if (!(risk.Change >= reduction))
                return;

            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            var msg = "Минимальная защита прибыли составляет: " + reduction;
            var msgAlert = "Защита прибыли: порог " + Math.Round(risk.Change, 2) + ". Текущее значение: " + reduction;

            // In percent mode the same texts are built with a percent sign after the values.
            if (risk.TypePointChange == BelbeNor.Config.CfgBelbeNor.RiskTypePointChangePercnet)
            {
                msg = "Минимальная защита прибыли составляет: " + reduction + "%";
                msgAlert = "Защита прибыли: порог " + Math.Round(risk.Change, 2) + "%. Текущее значение: " +
                           reduction + "%";
            }

            SetBlockingToDateTime(brm, risk, service, msg, msgAlert);
        }
        #endregion
    }
}
