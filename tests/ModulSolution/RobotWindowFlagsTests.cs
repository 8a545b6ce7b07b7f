using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using Adapter.Plaza2.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Model;
using ModulSolution.Logic;
using OptionRehedger;
using Xunit;

namespace Tests.ModulSolutionTests
{
    /// <summary>
    /// xUnit runs the tests of the "ModulSolution" collection one at a time, never in parallel with
    /// each other.
    /// </summary>
    [Collection("ModulSolution")]
    public class RobotWindowFlagsTests
    {
        // Робот-сетка (OptionRehedger) с исполненным уровнем: позиция, работающие заявки и стоп; окно робота
        // "Остановить и ждать закрытия" (RobotWindow.MnitCloseAndStop_OnClick, KillOrdersClosePos)
        [Fact]
        public void CloseAndStop_CancelsTheOrders_ClosesThePosition_DeletesTheTrades_AndStopsTheRobot()
        {
            var brm = GridRobot("WFLG", out var server, out var modules);
            void Quote(double price) => RobotWindowFlagsTests.Quote(server, "WFLG", price);
            // The quote at 99 fills the buy level, giving the long of 2 lots checked below.
            foreach (var price in new[] { 100.0, 100, 99, 99 })
                Quote(price);
            Assert.Equal(2, brm.CurPosition);
            // Three remain working after the fill: the unfilled sell level at 101, plus the profit
            // at 103 and the stop at 96 of the filled buy.
            Assert.Equal(3, server.GetTableOrders().Count(o => o.Status == ConfigTermins.Active) + server.GetTableStopOrders().Count(s => s.Status == ConfigTermins.Active));

            // окно: IsStoprobot, затем KillOrdersClosePos для работающего робота
            brm.IsStoprobot = true;
            modules.SetLogRobotOnandOff("Остановить и ждать закрытия.", brm, false);
            brm.IsDelTradeOpenFromTradeList = true;
            // The per-trade flags are set while the robot is off. It is then switched back on, so
            // the next quotes carry out the cancel, close and delete.
            brm.IsRun = false;
            for (int i = 0; i < brm.TradeList.Count; i++)
            {
                brm.TradeList[i].IsKillOrdersTradeOpen = true;
                brm.TradeList[i].IsClosePosTradeOpen = true;
                brm.TradeList[i].IsDelTradeOpen = true;
            }
            brm.IsRun = true;
            Quote(100);
            Quote(100);

            // After the two quotes no order or stop may still be working.
            Assert.DoesNotContain(server.GetTableOrders(), o => o.Status == ConfigTermins.Active);
            Assert.DoesNotContain(server.GetTableStopOrders(), s => s.Status == ConfigTermins.Active);
            var close = server.GetTableOrders().Last();
            // The last order is the market sell of 2 that flattens the long.
            Assert.Equal((ConfigTermins.Sell, 2.0, ConfigTermins.Performed), (close.Operation, close.Quantity, close.Status));
            // IsRun ends false: with IsStoprobot set, the robot stops once its position is closed
            // and its trades are deleted.
            Assert.Equal((0.0, 0, false), (brm.CurPosition, brm.TradeList.Count, brm.IsRun));
        }

        // Запущенный робот-сетка (OptionRehedger): покупка 2 от 99 и продажа 2 от 101, у покупки профит 103 и стоп 96.
        // byStartButton - как новый робот окна: подключен к логике до диалога, где ему задан счет, и запущен кнопкой "Старт"
        private static BaseRobotModel GridRobot(string seccode, out TestConnectorClass server, out LogicModuls modules, bool byStartButton = false)
        {
            var all = new AllTerminals(null);
            server = (TestConnectorClass)all.AddTerminal(new QuikItem { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
            server.Connect();
            // With byStartButton the robot has no account or client code when it is connected to
            // the logic. It gets them only afterwards, as in the dialog.
            var brm = new BaseRobotModel { Name = "R1", Account = byStartButton ? null : "A1", ClientCode = byStartButton ? null : "C1", Instrument = seccode, TypeClassCode = "TQBR", TypeRobot = CfgBelbeNor.TypeRobotDebug };
            brm.OrderOpenCloseType.OpenManagmentOrders.OrderType = ConfigTermins.OrderLimit;
            brm.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;
            brm.StopOrdersForRobot.TypeStopLimit = ConfigTermins.LinkedOrder;
            modules = new LogicModuls(all);
            modules.AddEvenForModuls(brm, null, (ModulScriptModel)new InstanceLogicModGridOrders().GetScriptForTest());
            (brm.Account, brm.ClientCode) = ("A1", "C1");
            void Param(string name, System.Action<ParamOptimization> set) => set(brm.ParamOptimizationsRobot.Single(p => p.NameParam == name));
            Param("LEVELS", p => p.ListDouble = new[] { 99.0, 101 }.ToList());
            Param("OPERATIONLEVELS", p => p.ListString = new[] { "BUY", "SELL" }.ToList());
            Param("TYPEORDERLEVELS", p => p.ListString = new[] { "Лимитная", "Лимитная" }.ToList());
            Param("QTYLEVELS", p => p.ListDouble = new[] { 2.0, 2 }.ToList());
            // Profit and stop go level by level. The buy at 99 gets profit 103 and stop 96. The
            // sell at 101 gets profit 98 and stop 104.
            Param("PROFITLEVELS", p => p.ListDouble = new[] { 103.0, 98 }.ToList());
            Param("STOPLEVELS", p => p.ListDouble = new[] { 96.0, 104 }.ToList());
            Param("TYPELEVELACTION", p => p.ListInt = new[] { 0, 0 }.ToList());
            Param("TYPECURLEVELACTION", p => p.ListInt = new[] { 0, 0 }.ToList());
            Param("LEVELLASTACTIONTIME", p => p.ListString = new[] { "", "" }.ToList());
            Param("DISTANCEMARKETADD", p => p.ValueInt = 1);
            // With byStartButton the start log is written while IsRun is still false, and the
            // robot is switched on only after it.
            brm.IsRun = !byStartButton;
            modules.SetLogRobotOnandOff("STARTROBOT", brm, false);
            brm.IsRun = true;
            return brm;
        }

        private static void Quote(TestConnectorClass server, string seccode, double price) =>
            server.AddSecurity(server.GetTableCurrentParam(), new SecurityCGate { Seccode = seccode, ClassCode = "TQBR", Bid = price, Offer = price, LastPrice = price, MinStep = 1, LotSize = 1, Accuracy = 2 });

        // Окно правки робота при смене инструмента или счета ставит роботу новый скрипт (AddNewRobot: _robot.ScriptRobot = _script);
        // логика подключает его к роботу и его сохраненным параметрам, как при запуске
        [Fact]
        public void ScriptPutByTheRobotsEditDialog_TradesForTheRobot_WithItsSavedParams()
        {
            var brm = GridRobot("WED1", out var server, out _);
            // Quotes go only to WED2, so a position of 2 shows the new script trades the new
            // instrument with the grid levels saved on the robot.
            brm.Instrument = "WED2";
            brm.ScriptRobot = new InstanceLogicModGridOrders().GetScriptForTest();
            foreach (var price in new[] { 100.0, 100, 99, 99 })
                Quote(server, "WED2", price);
            Assert.Equal(2, brm.CurPosition);
        }

        // Кнопка "Старт" окна пишет лог запуска, пока робот еще остановлен, и затем включает его
        [Fact]
        public void NewRobotStartedByTheStartButton_Trades()
        {
            var brm = GridRobot("WST1", out var server, out _, byStartButton: true);
            foreach (var price in new[] { 100.0, 100, 99, 99 })
                Quote(server, "WST1", price);
            Assert.Equal(2, brm.CurPosition);
        }
    }
}
