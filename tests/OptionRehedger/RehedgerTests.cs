using System.Collections.Generic;
using System.IO;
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
using OptionRehedger.Config;
using Xunit;

namespace Tests.OptionRehedgerTests
{
    public class RehedgerTests
    {
        readonly AllTerminals _all = new AllTerminals(null);
        readonly TestConnectorClass _server;
        readonly BaseRobotModel _robot = new BaseRobotModel
        {
            Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR", TypeRobot = CfgBelbeNor.TypeRobotDebug
        };
        readonly LogicModuls _modules;

        public RehedgerTests()
        {
            var info = new QuikItem { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } };
            _server = (TestConnectorClass)_all.AddTerminal(info);
            _server.Connect();
            _robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = ConfigTermins.OrderLimit;
            _robot.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;
            _robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.LinkedOrder;
            _modules = new LogicModuls(_all);
            // логика модуля, как ее дает плагин для робота
            _modules.AddEvenForModuls(_robot, null, (ModulScriptModel)new InstanceLogicModGridOrders().GetScriptForTest());
        }

        ParamOptimization Param(string name) => _robot.ParamOptimizationsRobot.Single(p => p.NameParam == name);

        // Уровни так, как их пишет панель уровней робота
        void Levels(params (double level, string dir, double profit, double stop)[] levels)
        {
            // These parameters are parallel lists. Index i describes level i in each of them, so
            // all must have the same length.
            Param("LEVELS").ListDouble = levels.Select(l => l.level).ToList();
            Param("OPERATIONLEVELS").ListString = levels.Select(l => l.dir).ToList();
            Param("TYPEORDERLEVELS").ListString = levels.Select(l => "Лимитная").ToList();
            Param("QTYLEVELS").ListDouble = levels.Select(l => 2.0).ToList();
            Param("PROFITLEVELS").ListDouble = levels.Select(l => l.profit).ToList();
            Param("STOPLEVELS").ListDouble = levels.Select(l => l.stop).ToList();
            Param("TYPELEVELACTION").ListInt = levels.Select(l => 0).ToList();
            Param("TYPECURLEVELACTION").ListInt = levels.Select(l => 0).ToList();
            Param("LEVELLASTACTIONTIME").ListString = levels.Select(l => "").ToList();
            // DISTANCEMARKETADD is set to 1 for every test that calls Levels.
            Param("DISTANCEMARKETADD").ValueInt = 1;
        }

        void Start()
        {
            _robot.IsRun = true;
            _modules.SetLogRobotOnandOff("STARTROBOT", _robot, false);
        }

        void Quote(double price)
        {
            _server.AddSecurity(_server.GetTableCurrentParam(), new SecurityCGate { Seccode = "SBER", ClassCode = "TQBR", Bid = price, Offer = price, LastPrice = price, MinStep = 1, LotSize = 1, Accuracy = 2 });
        }

        /// <summary>
        /// Active orders are sorted by price, each as operation, price and quantity.
        /// </summary>
        object[][] Active => _server.GetTableOrders().Where(o => o.Status == ConfigTermins.Active).OrderBy(o => o.Price)
            .Select(o => new object[] { o.Operation, o.Price, o.Quantity }).ToArray();

        [Fact]
        public void Progression_PlacesTheLevels_ThenTakeProfitAndStopOfTheFilledLevel()
        {
            // Each tuple is level, direction, take-profit, stop.
            Levels((99, "BUY", 103, 96), (101, "SELL", 98, 104));
            Start();

            Quote(100);
            Quote(100);

            // The buy limit is at 99, below the price, and the sell limit is at 101, above it.
            Assert.Equal(new[] { new object[] { ConfigTermins.Buy, 99.0, 2.0 }, new object[] { ConfigTermins.Sell, 101.0, 2.0 } }, Active);

            Quote(99);
            Quote(99);

            // The 99 buy filled, so its take-profit sell at 103 and its stop at 96 appear, and the
            // 101 sell stays.
            Assert.Equal(new[] { new object[] { ConfigTermins.Sell, 101.0, 2.0 }, new object[] { ConfigTermins.Sell, 103.0, 2.0 } }, Active);
            var stop = _server.GetTableStopOrders().Single(s => s.Status == ConfigTermins.Active);
            Assert.Equal(new object[] { ConfigTermins.Sell, 96.0, 2.0 }, new object[] { stop.Operation, stop.StopPrice, stop.Quantity });
        }
    

        // Бесконечная сетка на покупку лимитными заявками: старт 102, шаг 5, два уровня по 3 лота, без стопов
        void UnlimitedLongGrid()
        {
            // The grid lines are 102 + 5k: 112, 117, 122, 127, and so on.
            Param("TYPEGRID").ValueString = CfgLedder.TypeGridUnlimit;
            Param("TYPEORDER").ValueBool = true;
            Param("STEPLADDER").ValueInt = 5;
            Param("PRICESTART").Value = 102;
            // количество уровней и лоты - как их пишет панель уровней
            Param("COUNTLEVERLEDGE").ValueInt = 2;
            Param("QTY").Value = 3;
            _robot.TypeTorg = CfgBelbeNor.TypeTorgLong;
            _robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.StopOrderNotUse;
            // With no arguments every level list is empty, so only the grid places orders.
            Levels();
            Start();
        }

        [Fact]
        public void UnlimitedGrid_MovesItsOrdersWithThePrice()
        {
            UnlimitedLongGrid();

            // сетка от цены старта 102 с шагом 5: ниже цены 118 - 117 и 112
            Quote(118);
            Assert.Equal(new[] { new object[] { ConfigTermins.Buy, 112.0, 3.0 }, new object[] { ConfigTermins.Buy, 117.0, 3.0 } }, Active);

            // At 128 the lines move to 127 and 122, and the two earlier orders are cancelled.
            Quote(128);
            Assert.Equal(new[] { new object[] { ConfigTermins.Buy, 122.0, 3.0 }, new object[] { ConfigTermins.Buy, 127.0, 3.0 } }, Active);
            Assert.Equal(2, _server.GetTableOrders().Count(o => o.Status == ConfigTermins.Cancel));
        }

        // Сетка и лимитными, и стоп-заявками: лимитные покупки - на линиях ниже цены, стоп-покупки - выше
        [Fact]
        public void UnlimitedGrid_WithLimitAndStopOrders_BuysAtLimitBelowThePrice_AndAtStopAboveIt()
        {
            // This is set before UnlimitedLongGrid because that method starts the robot.
            Param("ISSTOPORDER").ValueBool = true;
            UnlimitedLongGrid();

            Quote(118);

            // ни одной лимитной покупки выше цены, которая исполнилась бы сразу
            Assert.Equal(new[] { new object[] { ConfigTermins.Buy, 112.0, ConfigTermins.Active }, new object[] { ConfigTermins.Buy, 117.0, ConfigTermins.Active } },
                _server.GetTableOrders().OrderBy(o => o.Price).Select(o => new object[] { o.Operation, o.Price, o.Status }));
            // The stop buys go on the lines above 118: 122 and 127.
            Assert.Equal(new[] { 122.0, 127.0 }, _server.GetTableStopOrders().Where(s => s.Status == ConfigTermins.Active && s.Operation == ConfigTermins.Buy).Select(s => s.StopPrice).OrderBy(p => p));
        }

        // Исполненная линия сетки с открытой позицией не покупает снова, пока цена стоит на ней
        [Fact]
        public void UnlimitedGrid_LineWithOpenPosition_IsNotEnteredAgain()
        {
            UnlimitedLongGrid();
            Quote(118);
            // At 117 the line's buy fills. The repeated quotes at 117 must not send a second order
            // to that line.
            Quote(117);
            Quote(117);
            Quote(117);

            Assert.Single(_server.GetTableOrders(), o => o.Price == 117.0);
        }

        [Fact]
        public void LevelsAndRobots_SavedAndReadBack()
        {
            // The folder is deleted after loading, so the check below relies on the loaded robot
            // alone.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rehedger_" + System.Guid.NewGuid().ToString("N"))).FullName + "/";
            Levels((99, "BUY", 103, 96), (101, "SELL", 98, 104));
            var history = new History();

            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { _robot }, dir, "ModuleTitleParam");
            var robot = history.LoadBaseRobotModel(dir, "ModuleTitleParam").Single();
            Directory.Delete(dir, true);

            Assert.Equal(new object[] { "R1", "SBER" }, new object[] { robot.Name, robot.Instrument });
            // уровни возвращаются в новую логику робота, и она выставляет по ним заявки
            robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.LinkedOrder;
            // The first robot is stopped, otherwise its orders would add to the reloaded robot's
            // in Active.
            _robot.IsRun = false;
            _modules.AddEvenForModuls(robot, null, (ModulScriptModel)new InstanceLogicModGridOrders().GetScriptForTest());
            robot.IsRun = true;
            _modules.SetLogRobotOnandOff("STARTROBOT", robot, false);
            Quote(100);
            Assert.Equal(new[] { new object[] { ConfigTermins.Buy, 99.0, 2.0 }, new object[] { ConfigTermins.Sell, 101.0, 2.0 } }, Active);
        }
    

        [Fact]
        public void Progression_LevelWithItsActionsUsedUp_IsNotPlacedAgain()
        {
            Levels((99, "BUY", 103, 96));
            // A limit of 1 action. After the take-profit, TYPECURLEVELACTION reaches 1 and no new
            // order goes to 99.
            Param("TYPELEVELACTION").ListInt = new List<int> { 1 };
            Start();
            Quote(100);
            Quote(99);
            Quote(99);

            // профит исполнен, цена вернулась к уровню
            Quote(103);
            Quote(100);

            Assert.Equal(new List<int> { 1 }, Param("TYPECURLEVELACTION").ListInt);
            Assert.DoesNotContain(Active, o => (double)o[1] == 99.0);
            // Only the original 99 order exists in the table.
            Assert.Single(_server.GetTableOrders(), o => o.Price == 99.0);
        }

        // Без связанных стопов (выход - свой профит робота) уровень с открытой позицией не покупает снова,
        // пока цена стоит на уровне; после закрытия позиции профитом уровень снова входит
        [Fact]
        public void Progression_WithoutLinkedStops_LevelWithOpenPosition_IsNotEnteredAgain()
        {
            Levels((99, "BUY", 103, 96));
            // There are no stops, so the only exit is the robot's take-profit at 103.
            _robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.StopOrderNotUse;
            Start();
            Quote(100);
            Quote(99);
            Quote(99);
            Quote(99);
            // 98 is past the level, and still no second buy is sent.
            Quote(98);

            Assert.Single(_server.GetTableOrders(), o => o.Price == 99.0);
            Assert.Equal(new[] { new object[] { ConfigTermins.Sell, 103.0, 2.0 } }, Active);

            Quote(103);
            Quote(100);
            // After the take-profit at 103 and the return to 100, the level enters again, giving a
            // second 99 order.
            Assert.Equal(2, _server.GetTableOrders().Count(o => o.Price == 99.0));
        }
    }
}
