/*
 * Checks a robot's risk conditions against the day's statistics and blocks the robot until a
 * computed time when one fires. CheckDate runs once per cycle: it resets the per-condition state
 * when the server date changes and re-arms CheckStatus. CheckStatus then writes the block state to
 * the log once. CheckProfitLoss keeps only the conditions whose time window covers the current
 * time and sends each one by TypeRisk to a check. Most checks reduce to a threshold test in
 * CheckUp or CheckDown. A condition that fires goes through SetBlockingToDateTime, which marks the
 * condition, extends RiskRobotModel.StopRobotDateTime and sets the status text.
 */
using System;
using DralaTec;
using BelbeNor.Robot;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.Config;
using DralaTec.Model.Statistics;
using System.Runtime.CompilerServices;


namespace Adapter.Logic
{
    /// <summary>
    /// Правила риск-менеджера робота (RiskRobotModel.Conditions). Сработавшее условие хранит
    /// сообщение в ActivatedMessage и блокирует робота до RiskRobotModel.StopRobotDateTime.
    /// </summary>
    public class  LogicRiskManager
    {
        // Статусы
        bool _checkStatus = false;
        /// <summary>
        /// Set by CheckDate and CheckProfitLoss and read by every log or alert call, so one of
        /// those methods must run before any logging happens. _checkStatus works alongside it so
        /// that CheckStatus writes only once between CheckDate calls.
        /// </summary>
        private DralaTec.Script _script;
      

        /// <summary>
        /// Сброс состояния условий при смене торгового дня
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckDate(BaseRobotModel brm, IService service, ModulScriptModel script)
        {
            // Keeps the script so that AddLogAndAlert has a target for its log and alert.
            _script = script;

            // Only the date parts are compared. A last run at 23:59 on the previous day and a
            // server time of 00:01 today trigger the reset.
            if (brm.RiskRobotModel.LastDateWork.Date != service.ServerTime.Date)
            {
                // Once ActivatedMessage is emptied, CheckUp, CheckDown and the other checks can
                // fire again. The trailing state starts over from inactive with a zero peak.
                foreach (var ry in brm.RiskRobotModel.Conditions)
                {
                    ry.IsActiveTralling = false;
                    ry.MaxTrellingProfit = 0;
                    // new DateTime() is DateTime.MinValue.
                    ry.TimeActivationBlocking = new DateTime();
                    ry.ActivatedMessage = "";
                }

                // The full server time is stored, but only its date takes part in the next
                // comparison.
                brm.RiskRobotModel.LastDateWork = service.ServerTime;
            }

            // Clearing the flag lets the next CheckStatus call write again.
            _checkStatus = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckStatus(BaseRobotModel brm, IService service, ModulScriptModel script)
        {
            // Later calls do nothing until CheckDate clears the flag.
            if (_checkStatus)
                return;

            // A stop time earlier than the server time means the block has expired. The status is
            // then cleared, so the next firing condition writes a new status even if it does not
            // extend the stop time.
            if (brm.RiskRobotModel.StopRobotDateTime < service.ServerTime)
            {
                brm.RiskRobotModel.Status = "";
                AddLogAndAlert(brm,
                "Сбой в работе. Отсутствует связь с «Вложения мобайл». Робот остановлен");
            }
            else
            {
                // The block is still in force, and the current status text is logged with the
                // message.
                AddLogAndAlert(brm, "Неизменяемое состояние робота." + brm.RiskRobotModel.Status);
            }

            _checkStatus = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddLogAndAlert(BaseRobotModel brm, string msg)
        {
            // Тестовые роботы и роботы при первой инициализации не пишут лог и алерт
            if (brm.TypeRobot != Adapter.Config.ConfigTermins.TypeRobotTest)
            {
                // Both the log and the alert are skipped while the robot is initializing for the
                // first time.
                if (!brm.FirstInitialization)
                {
                    _script.AddLogRobot(msg);
                    _script.SendAlert(msg);
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckStatusTrade(BaseRobotModel brm, IService service)
        {
        }
        /// <summary>
        /// Устанавливаем блокировку роботу до заданного наперёд времени
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBlockingToDateTime(BaseRobotModel brm, RiskModel riskItem, IService service, string msg, string msgAlert)
        {
            // Records when this condition fired. CheckDate resets this value to MinValue.
            riskItem.TimeActivationBlocking = service.ServerTime;
            // A non-empty ActivatedMessage is what makes every check skip this condition until
            // CheckDate clears it on a new day.
            riskItem.ActivatedMessage = msg;

            AddLogAndAlert(brm, msgAlert);

            var brmRisk = brm.RiskRobotModel;

            // Stays at DateTime.MinValue when Action matches none of the three cases. It is then
            // never later than StopRobotDateTime, so the stop time is not changed.
            var timeEnd = new DateTime();

            if (riskItem.Action == CfgBelbeNor.RiskTypeActionStopEndDay)
            {
                // Midnight at the start of the next day. A firing at 14:30 blocks until 00:00:00
                // the following day.
                var dt = new DateTime(service.ServerTime.Year, service.ServerTime.Month, service.ServerTime.Day, 0, 0, 0);
                timeEnd = dt.AddDays(1);
            }

            if (riskItem.Action == CfgBelbeNor.RiskTypeActionStopEndTimeRisk)
            {
                // TimeEdnRisk supplies only the clock time, applied to today's date.
                // CheckProfitLoss lets a condition through only when the current time of day is
                // not past this end time, so the result is not earlier than now truncated to whole
                // seconds.
                var vp2 = riskItem.TimeEdnRisk;
                timeEnd = new DateTime(service.ServerTime.Year, service.ServerTime.Month, service.ServerTime.Day,
                    vp2.Hour, vp2.Minute, vp2.Second);
            }

            if (riskItem.Action == CfgBelbeNor.RiskTypeActionPausaSeconds)
            {
                // Rebuilding the value from its parts drops the fractional seconds of the server
                // time.
                var dt = new DateTime(service.ServerTime.Year, service.ServerTime.Month, service.ServerTime.Day,
                    service.ServerTime.Hour, service.ServerTime.Minute, service.ServerTime.Second);

                // For example, 10:15:07.8 with Pause 60 gives 10:16:07.
                timeEnd = dt.AddSeconds(riskItem.Pause);
            }

            // Блокировка только продлевается
            if (timeEnd > brmRisk.StopRobotDateTime)
            {
                //Устанавливаем дату раблокировки бота, и сообщение для оператора о блокировке 
                brmRisk.StopRobotDateTime = timeEnd;
                // The status is rewritten only when this condition extends the block, so it
                // describes the condition with the latest unblock time.
                brmRisk.Status = GetStatusBlocking(riskItem, brmRisk, service);
            }

            // When the status was cleared, for example by CheckStatus after a block expired, this
            // condition still sets the text even though the stop time was not extended.
            if (string.IsNullOrEmpty(brmRisk.Status))
            {
                // The text uses the current StopRobotDateTime, which may come from an earlier
                // condition.
                brmRisk.Status = GetStatusBlocking(riskItem, brmRisk, service);
            }

            // Set on every firing, whether or not the block was extended. When several conditions
            // fire, the last one decides this value.
            brmRisk.IsCloseAndKillOrdersOnRobot = riskItem.ClosePosAndKillOrders;
        }

        private static string GetStatusBlocking(RiskModel riskItem, RiskRobotModel brmRisk, IService service)
        {
            // The date is added only when the unblock falls on another day. An end-of-day block
            // reads as tomorrow's short date followed by 00:00:00.
            var date = brmRisk.StopRobotDateTime.Date != service.ServerTime.Date
                ? brmRisk.StopRobotDateTime.ToShortDateString() + " "
                : "";
            // TimeOfDay is a TimeSpan and prints as hh:mm:ss, with fractional seconds when
            // present.
            return riskItem.TypeRisk + " " + riskItem.Change + " Дата: " + date + brmRisk.StopRobotDateTime.TimeOfDay;
        }



        /// <summary>
        /// Проверка условий риска робота в их интервале времени
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckProfitLoss(BaseRobotModel brm, DralaTec.Script script, int numberPosition)
        {
            // The script is stored for the checks below, which log through _script.
            _script = script;

            // Conditions are handled in list order. Several may fire in one pass, and each later
            // one can change the stop time, the status and the close flag.
            foreach (var riskItem in brm.RiskRobotModel.Conditions)
            {
                if (!riskItem.IsUse)
                    continue;

                // Интервал включает концы и сравнивается по времени суток
                if (!(riskItem.TimeStartRisk.TimeOfDay <= script.Service.ServerTime.TimeOfDay))
                    continue;

                // TimeOfDay keeps the seconds. With an end time of 18:45:00, a check at 18:45:00.5
                // is already outside the window.
                if (!(riskItem.TimeEdnRisk.TimeOfDay >= script.Service.ServerTime.TimeOfDay))
                    continue;

                // A TypeRisk that matches none of the branches below is ignored.
                var type = riskItem.TypeRisk;
                if (type == CfgBelbeNor.RiskTypeDdByAccount)
                    CheckMoneyByAccount(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeChangeByAccount)
                    CheckChangeByAccount(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeDrowDawn)
                    CheckDrowDawn(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeDrowDawnFact)
                    CheckDrowDawnFact(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeProfit)
                    CheckProfit(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeProfitFact)
                    CheckProfitFact(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeTrallingProfit || type == CfgBelbeNor.RiskTypeTrallingProfitFact
                         || type == CfgBelbeNor.RiskTypeTrallingProfitFix)
                    CheckTrallingProfit(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeDefenseProfit || type == CfgBelbeNor.RiskTypeDefenseProfitFact
                         || type == CfgBelbeNor.RiskTypeDefenseProfitFix)
                    CheckDefenseProfit(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeCountDeals)
                    CheckCountDeals(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeCountLossDeals)
                    CheckCountLossDeals(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeCountProfitDealSeries)
                    CheckCountProfitDealSeries(brm, riskItem, script.Service);
                else if (type == CfgBelbeNor.RiskTypeCountLossDealsSeries)
                    CheckCountLossDealSeries(brm, riskItem, script.Service);
            }
        }

        /// <summary>
        /// Проверка, если доступные денеги <= указанной в параметра из условий риск машинки, то блокировка
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckMoneyByAccount(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Fires when the money on the account has fallen to the threshold or below. A
            // threshold of 5000 with 4800 available passes this test.
            if (!(risk.Change >= brm.StatisticDay.MoneyOnAccount))
                return;

            // Неизвестные (нулевые) средства не блокируют
            if (!(brm.StatisticDay.MoneyOnAccount > CfgBelbeNor.MyEpsilon))
                return;

            // The condition has already fired on this trading day.
            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            var msg = "Средства на торговом счете составляют " + brm.StatisticDay.MoneyOnAccount;
            var msgAlert = "Работа робота заблокирована. Порог: " + Math.Round(risk.Change, 2) +
                           ". Доступные средства: " + brm.StatisticDay.MoneyOnAccount;

            SetBlockingToDateTime(brm, risk, service, msg, msgAlert);
        }
        /// <summary>
        /// Изменение средств на счете в % к депо
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckChangeByAccount(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // CheckDown leaves Change as given for this type. A Change of -5 fires once
            // ChangeMoneyPercent reaches -5 or lower, for example -6.2.
            CheckDown(brm, risk, service, brm.StatisticDay.ChangeMoneyPercent, "Изменение средств на счете", "%");
        }

        /// <summary>
        /// Проверка просалок
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDrowDawn(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Неизвестный тип изменения не блокирует
            if (risk.TypePointChange != CfgBelbeNor.RiskTypePointChangeRubles &&
                risk.TypePointChange != CfgBelbeNor.RiskTypePointChangePercnet)
                return;

            // The type here is not a Fix type, so GetChange returns the actual result in percent
            // or in money.
            CheckDown(brm, risk, service, GetChange(brm, risk), "Суммарная просадка на заход", GetUnit(risk));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDrowDawnFact(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // This type has no unit test: any TypePointChange other than percent is measured in
            // money.
            CheckDown(brm, risk, service, GetChangeFact(brm, risk), "Фактическая просадка на заход", GetUnit(risk));
        }

        /// <summary>
        /// Прибыль
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // An unknown type of change leaves the profit condition inactive.
            if (risk.TypePointChange != CfgBelbeNor.RiskTypePointChangeRubles &&
                risk.TypePointChange != CfgBelbeNor.RiskTypePointChangePercnet)
                return;

            CheckUp(brm, risk, service, GetChange(brm, risk), "Суммарная прибыль на заход", GetUnit(risk));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckProfitFix(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Фиксированные пункты
            CheckUp(brm, risk, service, GetChangeFix(brm, risk), "Прибыль в пунктах на заход", "");
        }
        

        /// <summary>
        /// Anything other than the percent type of change is read as money.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckProfitFact(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Не фиксированные пункты
            CheckUp(brm, risk, service, GetChangeFact(brm, risk), "Фактическая прибыль на заход", GetUnit(risk));
        }
        /// <summary>
        /// Траллинг прибыли
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckTrallingProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Points for the Fix type, otherwise the actual result in percent or money.
            var reduction = GetChange(brm, risk);

            //Активируем траллинг
            if (!risk.IsActiveTralling && risk.ConditionActivation <= reduction)
            {
                _script.AddLogRobot("Траллинг прибыли активирован");
                // Activation is one-way. Only CheckDate turns it off again.
                risk.IsActiveTralling = true;
            }

            if (!risk.IsActiveTralling)
                return;

            //Устанавливаем максимальное значение для рассчётов траллинга прибыли
            if (risk.MaxTrellingProfit < reduction)
            {
                // Tracks the peak value reached since activation. CheckDate resets it to zero.
                risk.MaxTrellingProfit = reduction;
            }

            //Блокируем робота в случае, если условия его блокировки выполнены
            if (!(risk.Change <= risk.MaxTrellingProfit - reduction))
                return;

            // Example: with an activation level of 1000 and a Change of 300, the profit peaks at
            // 1500 and later falls to 1200. Then 1500 - 1200 = 300, which reaches the threshold,
            // so the robot is blocked.
            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            var unit = GetUnit(risk);
            // The current value shown here is the value after the fall, not the peak.
            var msg = "Минимальная траллинг бона составляет: " + reduction + unit;
            var msgAlert = "Траллинг прибыли: порог " + Math.Round(risk.Change, 2) + unit + ". Текущее значение: " + reduction + unit;

            SetBlockingToDateTime(brm, risk, service, msg, msgAlert);
        }
        /// <summary>
        /// Защита прибыли
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDefenseProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Uses the same unit choice as trailing: points for the Fix type, otherwise percent or
            // money.
            var reduction = GetChange(brm, risk);

            // This shares the IsActiveTralling flag, so CheckDate also disarms it.
            if (!risk.IsActiveTralling && risk.ConditionActivation <= reduction)
            {
                _script.AddLogRobot("Защита прибыли активирована");
                risk.IsActiveTralling = true;
            }

            //Блокируем робота в случае, если условия его блокировки выполнены
            if (!risk.IsActiveTralling)
                return;

            // The type is not a drawdown type, so the level is Change itself. With an activation
            // level of 2000 and a Change of 500, the robot is blocked once the profit has reached
            // 2000 and then falls to 500 or lower.
            CheckDown(brm, risk, service, reduction, "Минимальная защита прибыли", GetUnit(risk));
        }

        /// <summary>
        /// Результат дня в единицах условия: пункты для типов Fix, проценты или деньги по TypePointChange
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChange(object brm, object risk)
        {
            var riskItem = (RiskModel)risk;
            // Only the two Fix types switch to points. The trailing-profit Fix type goes through
            // CheckTrallingProfit, where GetChange is called.
            if (riskItem.TypeRisk == CfgBelbeNor.RiskTypeTrallingProfitFix || riskItem.TypeRisk == CfgBelbeNor.RiskTypeDefenseProfitFix)
                return GetChangeFix(brm, risk);
            return GetChangeFact(brm, risk);
        }
        /// <summary>
        /// Фактический результат дня: в процентах от входящих средств или в деньгах
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChangeFact(object brm, object risk)
        {
            var statistic = ((BaseRobotModel)brm).StatisticDay;
            // The percentage is taken relative to the money at entry. Any other type of change
            // falls back to the money result.
            if (((RiskModel)risk).TypePointChange == CfgBelbeNor.RiskTypePointChangePercnet)
                return statistic.RealCurProfitLossDayPercentFromEnterMoney;
            return statistic.RealCurProfitLossDay;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChangePlan(object brm, object risk)
        {
            return ((BaseRobotModel)brm).StatisticDay.CurProfitLossDay;
        }

        /// <summary>
        /// Результат дня в пунктах
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChangeFix(object brm, object risk)
        {
            // The arguments are not read; the value comes from the day's statistics in points.
            return ((BaseRobotModel)brm).StatisticDay.RealCurProfitLossDayPoint;
        }

        private static string GetUnit(RiskModel risk)
        {
            // Money and points carry no unit suffix in the messages.
            return risk.TypePointChange == CfgBelbeNor.RiskTypePointChangePercnet ? "%" : "";
        }

        /// <summary>
        /// Блокировка, когда значение опустилось до порога Change. Просадка - убыток |Change|:
        /// окно риска задаёт её положительной, панель прибыли/убытка - отрицательной
        /// </summary>
        private void CheckDown(BaseRobotModel brm, RiskModel risk, IService service, double value, string name, string unit)
        {
            // A drawdown of 3 or -3 both become a level of -3, so a value of -3.5 fires. Other
            // types that use CheckDown, such as the money-change and profit-defense checks, use
            // Change unchanged.
            var level = risk.TypeRisk == CfgBelbeNor.RiskTypeDrowDawn || risk.TypeRisk == CfgBelbeNor.RiskTypeDrowDawnFact
                ? -Math.Abs(risk.Change) : risk.Change;
            if (!(level >= value))
                return;

            // Blocks at most once per condition per trading day.
            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            // The threshold shown in the message is the adjusted level, rounded to 2 decimals.
            SetBlockingToDateTime(brm, risk, service, name + " составляет: " + value + unit,
                name + ": порог " + Math.Round(level, 2) + unit + ". Текущее значение: " + value + unit);
        }

        /// <summary>
        /// Блокировка, когда значение поднялось до порога Change
        /// </summary>
        private void CheckUp(BaseRobotModel brm, RiskModel risk, IService service, double value, string name, string unit)
        {
            // The test is inclusive. A deal-count threshold of 10 fires on the tenth deal.
            if (!(risk.Change <= value))
                return;

            // Once the condition has fired it stays quiet until CheckDate clears ActivatedMessage
            // on the next day.
            if (!string.IsNullOrEmpty(risk.ActivatedMessage))
                return;

            SetBlockingToDateTime(brm, risk, service, name + " составляет: " + value + unit,
                name + " достигла порога " + Math.Round(risk.Change, 2) + unit + ". Текущее значение: " + value + unit);
        }

        /// <summary>
        /// Количество сделок за день
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountDeals(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // The counts are converted to double and compared with Change as a threshold.
            CheckUp(brm, risk, service, brm.StatisticDay.CountDeals, "Количество сделок", "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountLossDeals(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Fires when the day's number of losing deals reaches Change.
            CheckUp(brm, risk, service, brm.StatisticDay.LossDeals, "Количество убыточных сделок", "");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountProfitDealSeries(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Uses the length of the current run of profitable deals, not the day's total.
            CheckUp(brm, risk, service, brm.StatisticDay.CurStreakDealProfit, "Серия прибыльных сделок", "");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountLossDealSeries(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Uses the length of the current run of losing deals, in the same way as the
            // profitable-run check.
            CheckUp(brm, risk, service, brm.StatisticDay.CurStreakDealLoss, "Серия убыточных сделок", "");
        }
    }
}
