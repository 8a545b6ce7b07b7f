using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DralaTec;
using BelbeNor.Robot;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using System.Windows.Controls;
using System.Runtime.CompilerServices;


namespace Adapter.Logic
{
    /// <summary>
    /// Evaluates one task's risk rules. Each RiskModel keeps its state in string fields: Parameter1
    /// holds the last seen value or the start count, Parameter2 holds the limit or the finish
    /// count, and Parameter3 holds "true" or "false" as the breached flag.
    /// </summary>
    public class  LogicRiskManager
    {
        // Статусы
        bool _checkStatus = false;
        private DralaTec.Script _script;
      


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckDate(BaseRobotModel brm, IService service, ModulScriptModel script)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckStatus(BaseRobotModel brm, IService service, ModulScriptModel script)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddLogAndAlert(BaseRobotModel brm, string msg)
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckStatusTrade(BaseRobotModel brm, IService service)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBlockingToDateTime(BaseRobotModel brm, RiskModel riskItem, IService service, string msg, string msgAlert)
        {
            string dtEnd = DateTime.Now.AddDays(Convert.ToDouble(riskItem.EndSettings)).ToString();
            // EndSettings counts days unless Parameter5 is "1", in which case it counts minutes.
            // Example: EndSettings "30" blocks for 30 days, or for 30 minutes. The end time is
            // stored as text in the current culture's format.
            if (riskItem.Parameter5.Equals("1")) { dtEnd = DateTime.Now.AddMinutes(Convert.ToDouble(riskItem.EndSettings)).ToString(); } //В минутах

            // BLOCKINGDATE is added only once. It has to exist before the next line, because
            // FirstOrDefault there is dereferenced without a null check.
            if (brm.ParameterRobot.All(f => f.MyName != "BLOCKINGDATE")) { brm.ParameterRobot.Add(new Param() { MyName = "BLOCKINGDATE", TrueValue1 = null, TrueValue2 = null, TypeValue = TypeValue.DataTime }); }

            brm.ParameterRobot.FirstOrDefault(f => f.MyName == "BLOCKINGDATE").TrueValue1 = dtEnd;
            ServiceForRobots.LogginInner.LogMessage(string.Format("EndSettings.Price=Deals. {0} {1}", _script._nameStrategy, msg), brm.Logger);

            // The UpdateExtValues signal carries the whole ParameterRobot list. It has to be sent
            // after BLOCKINGDATE is set so receivers see the new end time.
            AddLogAndAlert(brm, msgAlert);
            // Сигнал 
            brm.SignalList().Add(new SignalModel()
            {
                TechtaskName = brm.TechtaskName,
                SignalTyp = SignalTyp.UpdateExtValues,

                //Области в которые будет посылаться данный сигнал
                Note = new Dictionary<string, object>() { { "Индикаторы", brm }, { "Алерт", null }, { "Логирование", null }, { "ЛогСигналов", null } },
                // Перечень параметров
                ParameterSignal = new Dictionary<string, object>() { { "Столбец", brm.ParameterRobot }, { "Знач", brm.TechtaskName } }
            });
        }





        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckProfitLoss(BaseRobotModel brm, DralaTec.Script script)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckMoneyByAccount(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // This logs before the empty-tab check, so a task with no tabs still leaves a log
            // entry.
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check MONEY curVal {0:0.00} ,plan {1:0},res {2},{3}", Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3), ((TabsSecurity2)brm).TabAlls.Count), ((TabsSecurity2)brm).Tab.Logger);
            if (((TabsSecurity2)brm).TabAlls.Count == 0) return;
            ITab tab = ((TabsSecurity2)brm).TabAlls.Keys.FirstOrDefault();
            // A limit of zero switches the rule off. A flag that is already "true" stays latched,
            // because nothing below runs until something else resets it.
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            double currentValue = 0.0;
            double planValue = 0.0;
            planValue = Convert.ToDouble(risk.Parameter2);
            currentValue = GetChange(brm, risk);
            // If the value has not changed since the last stored one, no comparison is made. When
            // the value equals the limit, CompareTo returns 0 and the flag is left as it was.
            if (Convert.ToDouble(risk.Parameter1) != currentValue)
            {
                var resProfit = currentValue.CompareTo(planValue);

                // Breach means strictly above the limit.
                if (resProfit == 1)
                {
                    //ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage("Check MONEY +", tab.Logger);
                    AddLogAndAlert(brm, string.Format("{0} EndSettings.Risk{1}=ПРЕВЫШЕДЕН", brm.TechtaskName, risk.RiskMethod));
                    // The flag is set after the alert, so this breach alerts once and later calls
                    // return at the guard above.
                    risk.Parameter3 = "true";
                }
                else if (resProfit == -1)
                {
                    //HE ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage("Check MONEY -", tab.Logger);
                    risk.Parameter3 = "false";
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckChangeByAccount(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // В % к депо            
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check CHANGE curVal {0:0.00} ,plan {1},res {2}  {3}", Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3), ((TabsSecurity2)brm).TabAlls.Count), ((TabsSecurity2)brm).Tab.Logger);
            if (((TabsSecurity2)brm).TabAlls.Count == 0) return;
            ITab tab = ((TabsSecurity2)brm).TabAlls.Keys.FirstOrDefault();
            // Same rules as the money check: a zero limit or a latched flag skips the rule.
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            double currentValue = 0.0;
            double planValue = 0.0;
            planValue = Convert.ToDouble(risk.Parameter2);
            // The change and the money checks read the same GetChange value and differ only in
            // their messages.
            currentValue = GetChange(brm, risk);
            if (Convert.ToDouble(risk.Parameter1) != Convert.ToDouble(currentValue))
            {
                var resProfit = Convert.ToDouble(currentValue).CompareTo(Convert.ToDouble(planValue));

                if (resProfit == 1)
                {
                    //ВЫПОЛНЕНО
                    AddLogAndAlert(brm, string.Format("{0} Risk{1}=ПРЕВЫШЕДЕН", brm.TechtaskName, risk.RiskMethod));
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check CHANGE + {0}", risk.Parameter3), tab.Logger);
                    risk.Parameter3 = "true";
                }
                else if (resProfit == -1)
                {
                    //HE ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check CHANGE - {0}", risk.Parameter3), tab.Logger);
                    risk.Parameter3 = "false";
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDrowDawn(BaseRobotModel brm, RiskModel risk, IService service)
        {
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check deals Drow {0} curVal=>{1}  parameter=>{2}, Result {3}", brm.TechtaskName, Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3)), ((TabsSecurity2)brm).Tab.Logger);
            // There is no tab-count check here, so this rule also runs for tasks with no tabs.
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            double currentValue = 0.0;
            double planValue = 0.0;
            currentValue = GetChange(brm, risk);
            planValue = Convert.ToDouble(risk.Parameter2);
            if (Convert.ToDouble(risk.Parameter1) != currentValue)
            {
                // Есть ли риск просадки
                var resDrow = currentValue.CompareTo(planValue);
                // Drawdown breaches when the value falls strictly below Parameter2. This rule only
                // ever sets the flag to "true" and never clears it.
                if (resDrow == -1)
                {
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check deals Drow {0} Просадка превышена", brm.TechtaskName), brm.Logger);
                    AddLogAndAlert(brm, string.Format("{0} Risk{1}=ПРЕВЫШЕНА", brm.TechtaskName, risk.RiskMethod));
                    risk.Parameter3 = "true";
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDrowDawnFact(BaseRobotModel brm, RiskModel risk, IService service)
        {
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check deals Drow {0} curVal=>{1}  parameter=>{2}, Result {3}", brm.TechtaskName, Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3)), ((TabsSecurity2)brm).Tab.Logger);
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            // Шаблон DrowDawnFact

            double currentValue = 0.0;
            double planValue = 0.0;
            planValue = Convert.ToDouble(risk.Parameter2);
            // The fixed-drawdown check uses GetChangeFix instead of GetChange. Otherwise its rules
            // match CheckDrowDawn.
            currentValue = GetChangeFix(brm, risk);
            if (Convert.ToDouble(risk.Parameter1) != currentValue)
            {
                // Есть ли риск просадки
                var resDrow = currentValue.CompareTo(planValue);
                if (resDrow == -1)
                {
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check deals Drow {0} Просадка превышена", brm.TechtaskName), brm.Logger);
                    AddLogAndAlert(brm, string.Format("{0} Риск{1}=ПРЕВЫШЕН", brm.TechtaskName, risk.RiskMethod));
                    risk.Parameter3 = "true";
                }
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckProfitFix(BaseRobotModel brm, RiskModel risk, IService service)
        {
                // Фиксированные пункты                      
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check PROFIT curVal {0:0.00} ,plan {1},res {2},{3}", Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3), ((TabsSecurity2)brm).TabAlls.Count), ((TabsSecurity2)brm).Tab.Logger);
            if (((TabsSecurity2)brm).TabAlls.Count == 0) return;
            ITab tab = ((TabsSecurity2)brm).TabAlls.Keys.FirstOrDefault();
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            // The fixed-profit check compares GetChangeFix against the limit. Reaching the limit
            // is reported as done (ВЫПОЛНЕН), not as exceeded.
            var currentValue = GetChangeFix(brm, risk);
            var planValue = Convert.ToDouble(risk.Parameter2);
            if (Convert.ToDouble(risk.Parameter1) != currentValue)
            {
                var resProfit = currentValue.CompareTo(planValue);

                if (resProfit == 1)
                {
                    //ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage("Check PROFIT +", tab.Logger);
                    AddLogAndAlert(brm, string.Format(" {0} EndSettings.Risk{1}=ВЫПОЛНЕН", brm.TechtaskName, risk.RiskMethod));
                    risk.Parameter3 = "true";
                }
                else if (resProfit == -1)
                {
                    //HE ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage("Check PROFIT -", tab.Logger);
                    risk.Parameter3 = "false";
                }
            }
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckProfitFact(BaseRobotModel brm, RiskModel risk, IService service)
        {
            // Не фиксированные пункты
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check PROFITFACT curVal {0:0.00} ,plan {1},res {2},{3}", Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3), ((TabsSecurity2)brm).TabAlls.Count), ((TabsSecurity2)brm).Tab.Logger); ;
            if (((TabsSecurity2)brm).TabAlls.Count == 0) return;
            ITab tab = ((TabsSecurity2)brm).TabAlls.Keys.FirstOrDefault();
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            double currentValue =0.0;
            double planValue = 0.0;
            planValue = Convert.ToDouble(risk.Parameter2);
            // The actual-profit check uses GetChangeFact. Above the limit sets the flag, below
            // clears it, and equal leaves it as it was.
            currentValue = GetChangeFact(brm, risk);
            if (Convert.ToDouble(risk.Parameter1) != currentValue)
            {
                var resProfit = currentValue.CompareTo(planValue);
                
                if (resProfit == 1)
                {

                    //ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage("Check PROFITFACT +", tab.Logger); ;
                    AddLogAndAlert(brm, string.Format(" {0} EndSettings.Risk{1}=ВЫПОЛНЕН", brm.TechtaskName, risk.RiskMethod));
                    risk.Parameter3 = "true";
                }
                else if (resProfit == -1)
                {
                //HE ВЫПОЛНЕНО
                ServiceForRobots.LogginInner.LogMessage("Check PROFITFACT -", tab.Logger); ;
                    risk.Parameter3 = "false";
                }
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckTrallingProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {

            ServiceForRobots.LogginInner.LogMessage(string.Format("Check ProfitShift curVal {0:0.00} ,plan {1},res {2},{3}", Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3), ((TabsSecurity2)brm).TabAlls.Count), ((TabsSecurity2)brm).Tab.Logger); ;

            if (((TabsSecurity2)brm).TabAlls.Count == 0) return;
            ITab tab = ((TabsSecurity2)brm).TabAlls.Keys.FirstOrDefault();
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            double currentValue = 0.0;
            double planValue = 0.0;
            planValue = Convert.ToDouble(risk.Parameter2);
            currentValue = GetChange(brm, risk);
            if (Convert.ToDouble(risk.Parameter1) != currentValue)
            {
                var resProfit = currentValue.CompareTo(planValue);
                // A positive value is handled before the comparison with the limit. So the
                // "exceeded" branch below is reached only when the current value is zero or less.
                if (Convert.ToDouble(currentValue) > 0)
                {
                    // Есть если профит увеличился
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check ProfitShift +"), ((TabsSecurity2)brm).Tab.Logger); ;
                    if (risk.Parameter4 == "1")
                    {
                        // Trailing shift. The limit moves by half the change in value. Example:
                        // Parameter2=100, Parameter1=40, current=60 gives 100 + (40-60)/2 = 90.
                        // This must run before Parameter1 is overwritten on the next line, because
                        // it reads the old value.
                        risk.Parameter2 = (double.Parse(risk.Parameter2) + (double.Parse(risk.Parameter1) - currentValue) / 2).ToString();
                    }
                    risk.Parameter1 = currentValue.ToString();
                    // Parameter5 is used as a format string, with TechtaskName as {0}. A brace in
                    // it that does not match a placeholder makes string.Format throw.
                    AddLogAndAlert(brm, string.Format(risk.Parameter5, brm.TechtaskName));
                    // The value grew, so the rule is re-armed rather than flagged.
                    risk.Parameter3 = "false"; ;
                }
                else if (resProfit == 1)
                {
                    //ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check ProfitShift +"), tab.Logger); ;
                    AddLogAndAlert(brm, string.Format("{0} EndSettings.Risk{1}=ПРЕВЫШЕН", brm.TechtaskName, risk.RiskMethod));
                    risk.Parameter3 = "true";
                }
                else if (resProfit == -1)
                {
                //HE ВЫПОЛНЕНО
                ServiceForRobots.LogginInner.LogMessage(string.Format("Check ProfitShift -"), tab.Logger); ;
                risk.Parameter3 = "false";
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDefenseProfit(BaseRobotModel brm, RiskModel risk, IService service)
        {
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check DefenseProfit curVal {0:0.00} ,plan {1},res {2},{3}", Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3), ((TabsSecurity2)brm).TabAlls.Count), ((TabsSecurity2)brm).Tab.Logger); ;

            if (((TabsSecurity2)brm).TabAlls.Count == 0) return;
            ITab tab = ((TabsSecurity2)brm).TabAlls.Keys.FirstOrDefault();
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            double currentValue = 0.0;
            double planValue = 0.0;
            planValue = Convert.ToDouble(risk.Parameter2);
            currentValue = GetChange(brm, risk);
            if (Convert.ToDouble(risk.Parameter1) != currentValue)
            {
                var resProfit = currentValue.CompareTo(planValue);
                // Same as the trailing check, but the limit in Parameter2 stays fixed. Only the
                // last value is stored.
                if (Convert.ToDouble(currentValue) > 0)
                {
                    // Есть если профит увеличился
                    risk.Parameter1 = currentValue.ToString();
                    // Parameter5 is again a format string with TechtaskName as {0}.
                    AddLogAndAlert(brm, string.Format(risk.Parameter5, brm.TechtaskName));
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check DefenseProfit +"), ((TabsSecurity2)brm).Tab.Logger); ;
                    risk.Parameter3 = "false"; ;
                }
                else if (resProfit == 1)
                {
                    //ВЫПОЛНЕНО
                    //Если остался 1 таб и в нем 1 выставляется условие стопа
                    AddLogAndAlert(brm, string.Format("{0} Risk{1}=ПРЕВЫШЕН", brm.TechtaskName, risk.RiskMethod));
                    risk.Parameter3 = "true";
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check DefenseProfit +"), ((TabsSecurity2)brm).Tab.Logger); ;
                }
                else if (resProfit == -1)
                {
                    //HE ВЫПОЛНЕНО
                    ServiceForRobots.LogginInner.LogMessage(string.Format("Check DefenseProfit -"), ((TabsSecurity2)brm).Tab.Logger); ;
                    risk.Parameter3 = "false";
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChange(object brm, object risk)
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChangeFact(object brm, object risk)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChangePlan(object brm, object risk)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetChangeFix(object brm, object risk)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountDeals(BaseRobotModel brm, RiskModel risk, IService service)
        {
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check deals {0} curVal=>{1}  parameter={2}, Result2=> {3}", brm.TechtaskName, Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3)), brm.Logger);
            // A zero limit or a latched flag skips deal counting.
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            double value = 0;
            foreach (ITab tab in ((TabsSecurity2)brm).TabAlls.Keys)
            {
                try
                {
                    // Each pass overwrites value, so only the last tab's position is kept. A
                    // failure on one tab is logged and the loop goes on.
                    value = ((TabsSecurity2)brm).TabAlls[tab].PortfolioValuesPreFact.CurrentPosition;
                }
                catch (Exception ex) { ServiceForRobots.LogginInner.LogMessage(string.Format("ERROR GETTING  CHANGE"), tab.Logger); ; }
            }

            // Ищем в портфеле tab, и вычисляем pnl для брокерского портфеля 
            var result = service.Portfolios.Where(p => p.Number == brm.PortfolioName).FirstOrDefault().Positions.Where(e => e.SecurityName.Equals(risk.FuturesTiker));

            // Parameter1 is added to VariationMargin. Convert.ToInt32(double) rounds to the
            // nearest integer, with halves going to even. Example: "3" + 2.7 gives 3 + 3 = 6, and
            // 2.5 would add only 2.
            int cntDeal = Convert.ToInt32(risk.Parameter1) + Convert.ToInt32(Convert.ToDouble(result.FirstOrDefault().VariationMargin));
            // The limit breaches only when the count is strictly greater. Example: a count of 6
            // against a Parameter2 of 6 is not a breach.
            bool resCount = cntDeal.CompareTo(Convert.ToInt32(risk.Parameter2)) > 0;
            if (resCount)
            {
                AddLogAndAlert(brm, string.Format("{0} Risk{1}=ПРЕВЫШЕН", brm.TechtaskName, risk.RiskMethod));
                ServiceForRobots.LogginInner.LogMessage(string.Format("Check deals true"), brm.Logger);
                // The result is written as bool.ToString(), that is "True" or "False".
                // Convert.ToBoolean at the guard reads it back without regard to case.
                risk.Parameter3 = resCount.ToString();
            }
            else
            {
                ServiceForRobots.LogginInner.LogMessage(string.Format("Check deals false"), brm.Logger);
                risk.Parameter3 = resCount.ToString();
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountLossDeals(BaseRobotModel brm, RiskModel risk, IService service)
        {
            ServiceForRobots.LogginInner.LogMessage(string.Format(" {0} Count LossDeals curVal=>{1}  parameter={2}, Result {3}", brm.TechtaskName, Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3)), brm.Logger);
            if (Convert.ToDouble(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }

            double value = 0;
            foreach (ITab tab in ((TabsSecurity2)brm).TabAlls.Keys)
            {
                // Unlike CheckCountDeals, this loop sums the positions over all tabs, and an error
                // is not caught.
                value += ((TabsSecurity2)brm).TabAlls[tab].PortfolioValuesPreFact.CurrentPosition;
            }

            // Ищем в портфеле tab, и вычисляем pnl для брокерского портфеля 
            var result = service.Portfolios.Where(p => p.Number == brm.PortfolioName).FirstOrDefault().Positions.Where(e => e.SecurityName.Equals(risk.FuturesTiker));

            // The same count rule as CheckCountDeals: Parameter1 plus the rounded VariationMargin,
            // compared strictly above Parameter2.
            int cntDeal = Convert.ToInt32(risk.Parameter1) + Convert.ToInt32(Convert.ToDouble(result.FirstOrDefault().VariationMargin));
            bool resCount = cntDeal.CompareTo(Convert.ToInt32(risk.Parameter2)) > 0;
            if (resCount)
            {
                AddLogAndAlert(brm, string.Format("{0} Risk{1}=ПРЕВЫШЕН", brm.TechtaskName, risk.RiskMethod));
                ServiceForRobots.LogginInner.LogMessage(string.Format("Check LossDeals true"), brm.Logger);
                risk.Parameter3 = resCount.ToString();
            }
            else
            {
                ServiceForRobots.LogginInner.LogMessage(string.Format("Check LossDeals false"), brm.Logger);
                risk.Parameter3 = resCount.ToString();
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountProfitDealSeries(BaseRobotModel brm, RiskModel risk, IService service)
        {
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check countProfitDealSeries {0} curVal=>{1}  parameter={2}, Result {3}", brm.TechtaskName, Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3)), brm.Logger);
            // Parameter1 is the streak length that flags and starts signals, and Parameter2 is the
            // length that clears. Zero in either one switches the rule off.
            if (Convert.ToInt32(risk.Parameter1) == 0 || Convert.ToInt32(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            int signalSell = ((TabsSecurity2)brm).SignalSell; int signalBuy = ((TabsSecurity2)brm).SignalBuy;

            // With fewer than 3 history entries, no streak is evaluated.
            if ((((TabsSecurity2)brm).History.Count < 3))
            {
                return;
            }
            // These repeat the Convert.ToInt32 reads above, which have already thrown on text that
            // is not a number. So TryParse here does not default anything.
            int.TryParse(risk.Parameter1, out int cntStart); // начало
            int.TryParse(risk.Parameter2, out int cntFinish); // конец
            // Остальное по списку сделок 
            int plusDeal = 0, countDeals = 0, countDealsUp = 0, countDealsAtChanel = 0;
            // Deals are read only from the first tab of core. Without a BaseTab there, the rule is
            // skipped.
            BaseTab tabTest = ((TabsSecurity2)brm).core.Tabs.FirstOrDefault() as BaseTab; if (tabTest == null) return;
            // The loop iterates a copy taken at this moment, so deals added while it runs are not
            // seen.
            ConcurrentQueue<IPosition> positions = new ConcurrentQueue<IPosition>(tabTest.DealsToCheckStatistic);
            foreach (IPosition position in positions)
            {
                if (position != null)
                    if (position.CloseOrders.Count == 0 || position.ExitRule ==  "ForMin" ||position.ExitRule == "OnExit")
                    {
                        // Open deals and ForMin or OnExit exits neither extend nor break the
                        // streak.
                        continue;
                    }
                    else
                    if ((position.MaxPortfolioMoneyGreen < ((TabsSecurity2)brm).Tab.Securiti.FutPriceStep) || position.ExitRule.Contains("Channel"))
                    {
                        // Deals whose peak stayed below one price step, or that closed by a
                        // channel rule, are counted apart and leave the streak as it is.
                        countDealsAtChanel++;
                    }
                    else if (position.ResultForStatistic > 0)
                    {
                        plusDeal++;
                        // Example: a close at 105 and a stop at 100 give a threshold of 5, so a
                        // result of 6 counts as "up". countDealsUp is not reset when the streak
                        // breaks.
                        if (position.ResultForStatistic > position.CloseOrders.Last().Price - position.StopOrders.Last().Price)
                        {
                            countDealsUp++;
                        }
                    }
                    else { plusDeal = 0; }
                // Запуск стратегии

                if (plusDeal == Convert.ToInt32(risk.Parameter1) && countDealsUp == Convert.ToInt32(risk.Parameter1) && signalSell == 0)
                {
                    signalSell = -1;
                    ((TabsSecurity2)brm).SignalSell = signalSell;
                    // Each tab gets the signal, a start time delayed by StartDelay, and an empty
                    // Sells list.
                    foreach (ITab tab in ((TabsSecurity2)brm).TabAlls.Keys) { ((TabsSecurity2)brm).TabAlls[tab].SignalSell = signalSell; ((TabsSecurity2)brm).TabAlls[tab].StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); ((TabsSecurity2)brm).TabAlls[tab].SettingsStrategy.Sells.Clear(); }

                    // When there are no tabs in TabAlls, core.Tabs are set instead.
                    if (((TabsSecurity2)brm).TabAlls.Count() == 0)
                    {
                        foreach (BaseTab tab in ((TabsSecurity2)brm).core.Tabs) { tab.SignalSell = signalSell; tab.StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); tab.SettingsStrategy.Sells.Clear(); }
                    }
                    ((TabsSecurity2)brm).DealFixLineDown = ((TabsSecurity2)brm).PriceDown;
                }
                // Buy is switched on under the same streak condition, independently of sell.
                if (plusDeal == Convert.ToInt32(risk.Parameter1) && countDealsUp == Convert.ToInt32(risk.Parameter1) && signalBuy == 0)
                {
                     signalBuy = 1;
               ((TabsSecurity2)brm).SignalBuy = signalBuy;
                    foreach (ITab tab in ((TabsSecurity2)brm).TabAlls.Keys) { ((TabsSecurity2)brm).TabAlls[tab].SignalBuy = signalBuy; ((TabsSecurity2)brm).TabAlls[tab].StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); ((TabsSecurity2)brm).TabAlls[tab].SettingsStrategy.Buys.Clear(); }
                    if (((TabsSecurity2)brm).TabAlls.Count() == 0)
                    {
                        foreach (BaseTab tab in ((TabsSecurity2)brm).core.Tabs) { tab.SignalBuy = signalBuy; tab.StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); tab.SettingsStrategy.Buys.Clear(); }
                    }
                    ((TabsSecurity2)brm).DealFixLineUp = ((TabsSecurity2)brm).PriceUp;
                }
            }
            // The time is taken after the loop. The check below looks for history entries that
            // entered later than this moment.
            DateTime time = DateTime.Now;
            // Reaching the finish count clears the flag, but only while no history entry has
            // entered after the time above.
            if (plusDeal == cntFinish)
            {
                if (((TabsSecurity2)brm).History.Any(p => p.TimeEnter > time))
                {
                }
                else
                {
                    ServiceForRobots.LogginInner.LogMessage(string.Format("strategySettings.SeriesProfitDealsChecked {0} false {1}", brm.TechtaskName, Convert.ToBoolean(risk.Parameter3)), brm.Logger);

                    risk.Parameter3 = "false";
                }
            }
            else
            {
                // Reaching exactly the start count sets the flag and alerts. A streak that passes
                // the start count within the loop without ending on it does not.
                if (plusDeal == cntStart)
                {
                    risk.Parameter3 = "true";
                    AddLogAndAlert(brm, string.Format("{0} Risk{1}=ПРЕВЫШЕН", brm.TechtaskName, risk.RiskMethod));
                    ServiceForRobots.LogginInner.LogMessage(string.Format("strategySettings.SeriesProfitDealsChecked {0} true {1}", brm.TechtaskName,risk.Parameter3), brm.Logger);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCountLossDealSeries(BaseRobotModel brm, RiskModel risk, IService service)
        {
            ServiceForRobots.LogginInner.LogMessage(string.Format("Check CountLossDealSeries {0} curVal=>{1}  parameter={2}, Result {3}", brm.TechtaskName, Convert.ToSingle(risk.Parameter1), Convert.ToSingle(risk.Parameter2), Convert.ToBoolean(risk.Parameter3)), brm.Logger);
            // Parameter1 is the loss streak length that flags, and Parameter2 is the length that
            // clears. Zero in either one switches the rule off.
            if (Convert.ToInt32(risk.Parameter1) == 0 || Convert.ToInt32(risk.Parameter2) == 0 || Convert.ToBoolean(risk.Parameter3))
            {
                return;
            }
            int signalSell = ((TabsSecurity2)brm).SignalSell; int signalBuy = ((TabsSecurity2)brm).SignalBuy;

            if ((((TabsSecurity2)brm).History.Count < 3))
            {
                return;
            }
            int minusDeal = 0, countDealsUp = 0;
            // As in the profit series, only the first BaseTab of core is read.
            BaseTab tabTest = ((TabsSecurity2)brm).core.Tabs.FirstOrDefault() as BaseTab; if (tabTest == null) return;
            ConcurrentQueue<IPosition> positions = new ConcurrentQueue<IPosition>(tabTest.DealsToCheckStatistic);
            foreach (IPosition position in positions)
            {
                if (position != null)
                if (position.CloseOrders.Count == 0 || position.ExitRule == "ForMin" || position.ExitRule == "OnExit")
                {
                    continue;
                }
                // A deal with a negative result extends the loss streak, and any other result
                // breaks it.
                if (position.ResultForStatistic < 0)
                {
                    minusDeal++;
                    // Example: a close at 95 and a stop at 100 give -5, so a result of -6 counts.
                    if (position.ResultForStatistic < position.CloseOrders.Last().Price - position.StopOrders.Last().Price)
                    {
                        countDealsUp++;
                    }
                }
                else { minusDeal = 0; }
                // Запуск стратегии
                if (minusDeal == Convert.ToInt32(risk.Parameter1) && countDealsUp == Convert.ToInt32(risk.Parameter1) && signalSell == 0)
                {
                    signalSell = -1;
                    ((TabsSecurity2)brm).SignalSell = signalSell;
                    // This branch sets the sell signal but clears the Buys list of each tab.
                    foreach (ITab tab in ((TabsSecurity2)brm).TabAlls.Keys) { ((TabsSecurity2)brm).TabAlls[tab].SignalSell = signalSell; ((TabsSecurity2)brm).TabAlls[tab].StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); ((TabsSecurity2)brm).TabAlls[tab].SettingsStrategy.Buys.Clear(); }
                    if (((TabsSecurity2)brm).TabAlls.Count() == 0)
                    {
                        foreach (BaseTab tab in ((TabsSecurity2)brm).core.Tabs) { tab.SignalSell = signalSell; tab.StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); tab.SettingsStrategy.Buys.Clear(); }
                    }
                    ((TabsSecurity2)brm).DealFixLineDown = ((TabsSecurity2)brm).PriceDown;
                }
                // Buy is set under the same loss streak condition, and it also clears Buys.
                if (minusDeal == Convert.ToInt32(risk.Parameter1) && countDealsUp == Convert.ToInt32(risk.Parameter1) && signalBuy == 0)
                {
                    signalBuy = 1;
                ((TabsSecurity2)brm).SignalBuy = signalBuy;
                {
                    foreach (ITab tab in ((TabsSecurity2)brm).TabAlls.Keys) { ((TabsSecurity2)brm).TabAlls[tab].SignalBuy = signalBuy; ((TabsSecurity2)brm).TabAlls[tab].StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); ((TabsSecurity2)brm).TabAlls[tab].SettingsStrategy.Buys.Clear(); }
                    if (((TabsSecurity2)brm).TabAlls.Count() == 0)
                    {
                        foreach (BaseTab tab in ((TabsSecurity2)brm).core.Tabs) { tab.SignalBuy = signalBuy; tab.StartTime = DateTime.Now.Add(((TabsSecurity2)brm).StartDelay); tab.SettingsStrategy.Buys.Clear(); }
                    }
                }
                    ((TabsSecurity2)brm).DealFixLineUp = ((TabsSecurity2)brm).PriceUp;
                }
            }
            DateTime time = DateTime.Now;
            // Reaching Parameter2 clears the flag unless a history entry has entered after the
            // time taken above.
            if (minusDeal == Convert.ToInt32(risk.Parameter2))
            {
                if (((TabsSecurity2)brm).History.Any(p => p.TimeEnter > time))
                {
                }
                else
                {
                    risk.Parameter3 = "false";
                }
            }
            else { if (minusDeal == Convert.ToInt32(risk.Parameter1)) { risk.Parameter3 = "true"; AddLogAndAlert(brm, string.Format("{0} Risk{1}=ПРЕВЫШЕН", brm.TechtaskName, risk.RiskMethod)); } }
        }
    }
}
