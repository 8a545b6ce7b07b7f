using System;
using System.Collections.ObjectModel;
using Adapter.Logic;
using BelbeNor.Config;
using DralaTec;
using DralaTec.Logic;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using Xunit;

namespace Tests.AdapterTests
{
    public class LogicRiskManagerTests
    {
        /// <summary>
        /// 12:30 lies inside the 10:00–18:00 risk window. Only the time of day counts, since the
        /// window is dated 2017.
        /// </summary>
        static readonly DateTime Now = new DateTime(2024, 3, 5, 12, 30, 0);

        static (LogicRiskManager logic, BaseRobotModel robot, ModulScriptModel script, RiskModel risk) Robot(string typeRisk, double change, string action)
        {
            var robot = new BaseRobotModel { Name = "R1", FirstInitialization = false };
            var risk = new RiskModel
            {
                IsUse = true, TypeRisk = typeRisk, TypePointChange = CfgBelbeNor.RiskTypePointChangeMoney, Change = change,
                Action = action, Pause = 30, ClosePosAndKillOrders = true,
                TimeStartRisk = new DateTime(2017, 1, 1, 10, 0, 0), TimeEdnRisk = new DateTime(2017, 1, 1, 18, 0, 0)
            };
            robot.RiskRobotModel.Conditions = new ObservableCollection<RiskModel> { risk };
            var script = new ModulScriptModel { RobotModel = robot, Service = new ServicePropertiesModel { ServerTime = Now } };
            var logic = new LogicRiskManager();
            // The day is initialised before any check, as the running robot does.
            logic.CheckDate(robot, script.Service, script);
            return (logic, robot, script, risk);
        }

        [Fact]
        public void LossPastTheLimit_BlocksRobotToEndOfDay()
        {
            // With a limit of -1000, a loss of -900 is not past the limit and -1500 is. The stop
            // lasts until the next midnight.
            var (logic, robot, script, risk) = Robot(CfgBelbeNor.RiskTypeDrowDawnFact, -1000, CfgBelbeNor.RiskTypeActionStopEndDay);
            robot.StatisticDay.RealCurProfitLossDay = -900;
            logic.CheckProfitLoss(robot, script, -1);
            Assert.Equal(DateTime.MinValue, robot.RiskRobotModel.StopRobotDateTime);

            robot.StatisticDay.RealCurProfitLossDay = -1500;
            logic.CheckProfitLoss(robot, script, -1);
            Assert.Equal(Now.Date.AddDays(1), robot.RiskRobotModel.StopRobotDateTime);
            Assert.True(robot.RiskRobotModel.IsCloseAndKillOrdersOnRobot);
            Assert.False(string.IsNullOrEmpty(risk.ActivatedMessage));
            // The robot log records the loss value that triggered the stop.
            Assert.Contains(robot.PersonalLogs, l => l.Message.Contains("-1500"));
        }

        [Fact]
        public void CountOfDeals_PausesRobot_OnlyInsideRiskTime_AndOncePerDay()
        {
            var (logic, robot, script, risk) = Robot(CfgBelbeNor.RiskTypeCountDeals, 3, CfgBelbeNor.RiskTypeActionPausaSeconds);
            robot.StatisticDay.CountDeals = 3;
            ((ServicePropertiesModel)script.Service).ServerTime = Now.Date.AddHours(20);
            logic.CheckProfitLoss(robot, script, -1);
            Assert.Equal(DateTime.MinValue, robot.RiskRobotModel.StopRobotDateTime);

            ((ServicePropertiesModel)script.Service).ServerTime = Now;
            logic.CheckProfitLoss(robot, script, -1);
            // The pause is 30 seconds from server time, not from local time.
            Assert.Equal(Now.AddSeconds(30), robot.RiskRobotModel.StopRobotDateTime);

            // сработавшее условие не продлевает блокировку до смены дня
            ((ServicePropertiesModel)script.Service).ServerTime = Now.AddMinutes(5);
            logic.CheckProfitLoss(robot, script, -1);
            Assert.Equal(Now.AddSeconds(30), robot.RiskRobotModel.StopRobotDateTime);

            ((ServicePropertiesModel)script.Service).ServerTime = Now.AddDays(1);
            // A new day clears the activation message.
            logic.CheckDate(robot, script.Service, script);
            Assert.Equal("", risk.ActivatedMessage);
        }

        [Fact]
        public void TrallingProfit_BlocksAfterGivingBackChangeFromMaximum()
        {
            var (logic, robot, script, risk) = Robot(CfgBelbeNor.RiskTypeTrallingProfitFact, 300, CfgBelbeNor.RiskTypeActionStopEndDay);
            // Tralling switches on once profit reaches 1000. With a maximum of 1200 and a change
            // of 300 it triggers below 900: 1000 does not, 850 does.
            risk.ConditionActivation = 1000;
            robot.StatisticDay.RealCurProfitLossDay = 1200;
            logic.CheckProfitLoss(robot, script, -1);
            Assert.True(risk.IsActiveTralling);
            robot.StatisticDay.RealCurProfitLossDay = 1000;
            logic.CheckProfitLoss(robot, script, -1);
            Assert.Equal(DateTime.MinValue, robot.RiskRobotModel.StopRobotDateTime);
            robot.StatisticDay.RealCurProfitLossDay = 850;
            logic.CheckProfitLoss(robot, script, -1);
            Assert.Equal(Now.Date.AddDays(1), robot.RiskRobotModel.StopRobotDateTime);

            // на следующий день траллинг считается от максимума нового дня
            ((ServicePropertiesModel)script.Service).ServerTime = Now.AddDays(1);
            logic.CheckDate(robot, script.Service, script);
            robot.StatisticDay.RealCurProfitLossDay = 1000;
            logic.CheckProfitLoss(robot, script, -1);
            robot.StatisticDay.RealCurProfitLossDay = 880;
            logic.CheckProfitLoss(robot, script, -1);
            // The new day's maximum is 1000, and 880 gives back only 120, so the stop date stays
            // at the start of that day.
            Assert.Equal(Now.Date.AddDays(1), robot.RiskRobotModel.StopRobotDateTime);
        }
    }
}
