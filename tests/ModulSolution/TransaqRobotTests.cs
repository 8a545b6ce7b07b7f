using System;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using Adapter.ConnectorForTest;
using BelbeNor.Config;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Model;
using ModulSolution.Logic;
using ModulSolution.Model.HistoryTest;
using Xunit;

namespace Tests.ModulSolutionTests
{
    // Свечи живого робота стратегии по котировкам терминала
    [Collection("ModulSolution")]
    public class TransaqRobotTests
    {
        /// <summary>
        /// The script places no orders, so the candle comes from quotes alone.
        /// </summary>
        class NoOrders : Script
        {
            public override void Execute()
            {
            }
        }

        [Fact]
        public void TickCandle_CountsTheRobotsDeals_NotOtherTableChanges()
        {
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
            server.Connect();
            // A tick timeframe of 3 closes a candle after three changes of WTCK.
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "WTCK", TypeClassCode = "TQBR", Timeframe = 3, TypeTimeframe = CfgBelbeNor.TypeTimeFrameTicks, IsRun = true, ScriptRobot = new NoOrders() };
            new LogicModuls(all).SetLogRobotOnandOff("Робот загружен", robot, false);
            // Every quote has its own second, so each one is a separate change of the table.
            void Quote(string code, double price, int second) => server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = code, ClassCode = "TQBR", LastPrice = price, TimeLastChange = new DateTime(2024, 1, 1, 10, 0, second) });

            // котировка другого инструмента - не сделка инструмента робота: свеча из 3 тиков - три его сделки
            Quote("WTCK", 100, 1);
            Quote("WTCK", 101, 2);
            // The other instrument's quote lands between the robot's ticks. If it counted, it
            // would take the place of one WTCK tick, and the single candle asserted below would
            // not hold 100 to 102.
            Quote("WOTH", 50, 3);
            Quote("WTCK", 102, 4);

            var candle = robot.FinInfoBaseInstruments.FinInfo.Candles.Candles.Single();
            // Ticks 100, 101, 102 give open 100, high 102, low 100, close 102.
            Assert.Equal(new[] { 100.0, 102, 100, 102 }, new[] { candle.Open, candle.High, candle.Low, candle.Close });
        }
    }
}
