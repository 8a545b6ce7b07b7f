/*
 * Tests for the stops module, run on a test connector and a single robot that trades SBER on
 * account A1/C1. The constructor connects the test terminal, publishes a quote of 100, and sets
 * every stop distance to be counted in price points. It then attaches LogicModulStops to the robot
 * and starts it. Each test sets stop parameters, moves the account position with direct market
 * orders through Trade, and sends price updates through Quote. It then checks the connector's
 * stop-order, order, deal and position tables. The read-back tests save the robot with History and
 * start the loaded copy on the same terminals.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using Adapter.Plaza2.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using DralaTec.Model;
using ModulSolution.Logic;
using ModulStops.Config;
using ModulStops.Logic;
using Xunit;

namespace Tests.ModulStopsTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts with its own connected
    /// terminal, a fresh robot and an entry price of 100.
    /// </summary>
    public class StopsTests
    {
        /// <summary>
        /// Holds the test connector. ReadBackAtStart registers its loaded robot on this same
        /// object, so the restarted robot sees the same server tables.
        /// </summary>
        readonly AllTerminals _all = new AllTerminals(null);
        /// <summary>
        /// Serves quotes, fills market orders and exposes the stop-order, order, deal and position
        /// tables that the assertions read.
        /// </summary>
        readonly TestConnectorClass _server;
        /// <summary>
        /// Account, client code, instrument and class match the AccountsPair below and the values
        /// used in Quote and Trade. Without that match the robot would not see the account
        /// position.
        /// </summary>
        readonly BaseRobotModel _robot = new BaseRobotModel
        {
            Name = "S1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR",
            // отладочный робот принимает позицию счета сразу, без выдержки в несколько секунд
            TypeRobot = CfgBelbeNor.TypeRobotDebug
        };
        /// <summary>
        /// Tests change this module's settings directly before trading: the send mode, the level
        /// lists and SizeLot.
        /// </summary>
        readonly LogicModulStops _logic = new LogicModulStops();

        public StopsTests()
        {
            // NameServerTest selects the test connector, and the account pair registers A1/C1 on
            // it.
            var info = new QuikItem { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } };
            _server = (TestConnectorClass)_all.AddTerminal(info);
            _server.Connect();
            // Bid, offer and last are all 100, so the first market order in each test enters at
            // 100. All expected prices below are offsets from that entry.
            Quote(100);
            var stops = _robot.StopOrdersForRobot;
            // Limit, stop-loss and take-profit distances are taken from the robot's own settings.
            stops.LimitTypeCalculation = stops.SlTypeCalculation = stops.TpTypeCalculation = ConfigTermins.TypeCalculationTrader;
            // Distances are in price points, so SlOtstup = 3 after an entry at 100 gives a stop at
            // 97.
            stops.LimitPriceType = stops.SlOtstupType = stops.TpOtstupFromMinMaxType = CfgBelbeNor.StopsTypePricePoint;
            var modules = new LogicModuls(_all);
            modules.AddEvenForModuls(_robot, null, _logic);
            _robot.IsRun = true;
            // The start message written here is the only log entry a quiet robot has. The
            // failure-log test relies on this.
            modules.SetLogRobotOnandOff("STARTROBOT", _robot, false);
        }

        /// <summary>
        /// Adds or replaces the SBER row with bid, offer and last all equal to price, a step of 1
        /// and a lot of 1. Tests call it again after trades to hand the module a price update for
        /// the new position.
        /// </summary>
        void Quote(double price)
        {
            _server.AddSecurity(_server.GetTableCurrentParam(), new SecurityCGate { Seccode = "SBER", ClassCode = "TQBR", Bid = price, Offer = price, LastPrice = price, MinStep = 1, LotSize = 1, Accuracy = 2 });
        }

        // Сделка по счету робота мимо модуля (рыночная заявка терминала)
        void Trade(char operation, double qty)
        {
            // 'B' buys and 'S' sells at market on the robot's account. This moves the account
            // position without the module placing the order.
            _server.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = ConfigTermins.Market,
                Account = "A1", ClientCode = "C1", Symbol = "SBER", ClassCode = "TQBR", Operation = operation, Quantity = qty
            }, null);
        }

        // связанные стоп (3 пункта от входа) и тейк-профит (5 пунктов)
        void StopAndTakeProfit()
        {
            // A linked order pairs a stop with a take-profit: 100 + 5 = 105 for the profit and 100
            // - 3 = 97 for the stop.
            _robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.LinkedOrder;
            _robot.StopOrdersForRobot.LimitPrice = 5;
            _robot.StopOrdersForRobot.SlOtstup = 3;
        }

        /// <summary>
        /// Only active stops are counted, so cancelled or triggered stops drop out of every check
        /// that uses this.
        /// </summary>
        StopOrder[] ActiveStops => _server.GetTableStopOrders().OfType<StopOrder>().Where(s => s.Status == ConfigTermins.Active).ToArray();

        [Fact]
        public void PositionOfTheAccount_GetsStopAndTakeProfit_AtTheConfiguredDistance()
        {
            StopAndTakeProfit();

            Trade('B', 2);

            var stop = ActiveStops.Single();
            Assert.Equal(new object[] { ConfigTermins.Sell, 97.0, 2.0 }, new object[] { stop.Operation, stop.StopPrice, stop.Quantity });
            // The take-profit is an ordinary limit order, so it is looked up in the orders table
            // and not among the stops.
            var profit = _server.GetTableOrders().Single(o => o.Status == ConfigTermins.Active);
            Assert.Equal(new object[] { ConfigTermins.Sell, 105.0, 2.0 }, new object[] { profit.Operation, profit.Price, profit.Quantity });
        }

        [Fact]
        public void PositionOpenedAgainAfterAClose_GetsItsStopAndTakeProfit()
        {
            StopAndTakeProfit();
            Trade('B', 2);
            Trade('S', 2);
            Quote(100);

            Trade('B', 2);
            Quote(100);

            // Single checks that nothing from the first, closed position is left behind: one stop
            // and one profit order, both at the original distances.
            var stop = ActiveStops.Single();
            Assert.Equal(new object[] { ConfigTermins.Sell, 97.0, 2.0 }, new object[] { stop.Operation, stop.StopPrice, stop.Quantity });
            Assert.Single(_server.GetTableOrders(), o => o.Status == ConfigTermins.Active);
        }

        /// <summary>
        /// The SMAL class has no security row, so there is no price step or accuracy to build a
        /// stop price from. The robot must keep no trades and log the reason.
        /// </summary>
        [Fact]
        public void StopsThatCannotBeSet_AreReportedInTheRobotLog()
        {
            // робот настроен на другой класс: строки с шагом цены и точностью для его инструмента нет
            _robot.TypeClassCode = "SMAL";
            // позиция в штуках: лот инструмента не нужен
            _logic.SizeLot.ValueBool = true;
            StopAndTakeProfit();

            Trade('B', 2);

            Assert.Empty(_robot.TradeList);
            // стопы не выставлены, и причина - в логе робота рядом с записью о запуске
            Assert.Contains(_robot.PersonalLogs, l => l.Message != "STARTROBOT");
        }

        /// <summary>
        /// Trailing at 3 points: the entry at 100 gives 97. The price rises to 105 and the stop
        /// moves to 102, then holds when the price falls back to 103. The old 97 stop must be
        /// cancelled, not left active.
        /// </summary>
        [Fact]
        public void TrailingStop_FollowsTheBestPrice_AndStaysWhenThePriceFalls()
        {
            _robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.TrallingProfit;
            _robot.StopOrdersForRobot.TpOtstupFromMinMax = 3;
            Trade('B', 2);
            Assert.Equal(97, ActiveStops.Single().StopPrice);

            Quote(105);
            Quote(103);

            Assert.Equal(102, ActiveStops.Single().StopPrice);
            Assert.Contains(_server.GetTableStopOrders(), s => s.StopPrice == 97 && s.Status == ConfigTermins.Cancel);
        }

        [Fact]
        public void StopOfTheAccountPosition_Triggers_AndClosesThePositionOnce()
        {
            StopAndTakeProfit();
            Trade('B', 2);

            // A price of 96 is below the 97 stop. The deal sum is buys minus sells, so 2 - 2 = 0
            // means the position was closed exactly once; a second close would give -2.
            Quote(96);

            Assert.Empty(ActiveStops);
            Assert.Equal(0, _server.GetTableDeals().Where(d => d.Symbol == "SBER").Sum(d => d.Operation == ConfigTermins.Buy ? d.Quantity : -d.Quantity));
        }

        [Fact]
        public void ClosedPosition_RemovesItsStops()
        {
            StopAndTakeProfit();
            Trade('B', 2);

            // Closing by hand must cancel both the stop and the take-profit and empty the robot's
            // trade list.
            Trade('S', 2);
            Quote(100);

            Assert.Empty(ActiveStops);
            Assert.DoesNotContain(_server.GetTableOrders(), o => o.Status == ConfigTermins.Active);
            Assert.Empty(_robot.TradeList);
        }

        /// <summary>
        /// Fixed sums are split over the volume: a loss of 6 over 2 shares is 3 per share, giving
        /// 97, and a profit of 10 over 2 is 5 per share, giving 105.
        /// </summary>
        [Fact]
        public void FixedSumStopAndProfit_AreTheSumSharedOverThePositionVolume_FromTheEntry()
        {
            var stops = _robot.StopOrdersForRobot;
            stops.TypeStopLimit = ConfigTermins.LinkedOrder;
            stops.SlTypeCalculation = stops.LimitTypeCalculation = ConfigTermins.TypeCalculationFixSumm;
            stops.SlOtstupFromEnterMoney = 6;
            stops.LimitFromEnterMoney = 10;

            Trade('B', 2);

            Assert.Equal(97, ActiveStops.Single().StopPrice);
            Assert.Equal(105, _server.GetTableOrders().Single(o => o.Status == ConfigTermins.Active).Price);
        }

        /// <summary>
        /// Once the price reaches entry + 4 = 104, the stop moves to entry + 1 = 101. It must not
        /// move back down when the price returns to 103.
        /// </summary>
        [Fact]
        public void StopMovedToBreakeven_StaysThere_WhenThePriceFallsBack()
        {
            _robot.StopOrdersForRobot.TypeStopLimit = ConfigTermins.StopLimit;
            _robot.StopOrdersForRobot.SlOtstup = 3;
            _robot.StopOrdersForRobot.SlBreakeven = 4;
            _robot.StopOrdersForRobot.SlBreakevenType = CfgBelbeNor.StopsTypePricePoint;
            _robot.StopOrdersForRobot.SlBreakevenOtstup = 1;
            Trade('B', 2);

            Quote(104);
            Quote(103);

            Assert.Equal(101, ActiveStops.Single().StopPrice);
        }

        // Два уровня: 25 % объема со стопом в 3 пункта, 75 % - в 6 пунктов
        void TwoLevels(double firstLevelProfit)
        {
            // In many-level mode the position is split by LevelPartValues. With 4 shares, level
            // one gets 1 share with its stop at 97 and level two gets 3 shares with its stop at
            // 94. A profit offset of 0 places no profit order for that level.
            _logic.TypeStopSend.ValueString = CfgModulAutoStop.TypeStopSendManyLevel;
            _logic.LevelCount.ValueInt = 2;
            _logic.LevelPartValues.ListDouble.AddRange(new[] { 25d, 75d });
            _logic.LevelSlOtstup.ListDouble.AddRange(new[] { 3d, 6d });
            _logic.LevelSlOtstupType.ListString.AddRange(new[] { CfgBelbeNor.StopsTypePricePoint, CfgBelbeNor.StopsTypePricePoint });
            _logic.LevelProfitOtstup.ListDouble.AddRange(new[] { firstLevelProfit, 0d });
            _logic.LevelProfitOtstupType.ListString.AddRange(new[] { CfgBelbeNor.StopsTypePricePoint, CfgBelbeNor.StopsTypePricePoint });
        }

        [Fact]
        public void ManyLevelMode_PlacesOneStopPerLevel_AtTheLevelOffsetForItsPartOfTheVolume()
        {
            TwoLevels(0);

            Trade('B', 4);
            Quote(100);

            // The descending sort makes the comparison independent of table order: "S 97 1" sorts
            // above "S 94 3".
            Assert.Equal(new[] { "S 97 1", "S 94 3" }, ActiveStops.Select(s => $"{s.Operation} {s.StopPrice} {s.Quantity}").OrderByDescending(s => s));
        }

        [Fact]
        public void ManyLevelMode_StopOfOneLevelFilled_KillsItsProfit_AndLeavesTheOtherLevelsStop()
        {
            TwoLevels(5);
            Trade('B', 4);

            // At 96 only the level-one stop (97, 1 share) fills, so its 105 profit order is
            // cancelled and 4 - 1 = 3 shares stay covered by the 94 stop.
            Quote(96);
            Quote(96);

            Assert.Equal(new[] { "S 94 3" }, ActiveStops.Select(s => $"{s.Operation} {s.StopPrice} {s.Quantity}"));
            Assert.DoesNotContain(_server.GetTableOrders(), o => o.Status == ConfigTermins.Active);
            Assert.Equal(3, _server.GetTablePositionShares().Where(p => p.Symbol == "SBER").Sum(p => p.Balance));
        }

        [Fact]
        public void ManyLevelMode_PositionClosed_KillsTheStopOfALevelBehindALevelWithoutExit()
        {
            // первый уровень без стопа и профита, второй - со стопом в 6 пунктов
            TwoLevels(0);
            // Level one now has neither stop nor profit, so only the level-two stop exists.
            // Closing all 4 shares must still remove it.
            _logic.LevelSlOtstup.ListDouble[0] = 0;
            Trade('B', 4);
            Quote(100);
            Assert.Equal(new[] { "S 94 3" }, ActiveStops.Select(s => $"{s.Operation} {s.StopPrice} {s.Quantity}"));

            Trade('S', 4);
            Quote(100);
            Quote(100);

            Assert.Empty(ActiveStops);
        }

        // сохранение как в ModStops.Save: без первичных позиций, затем запуск программы с прочитанным роботом
        void ReadBackAtStart()
        {
            // A GUID in "N" format (32 hex digits) gives each run its own temporary folder.
            var dir = Path.Combine(Path.GetTempPath(), "stops_" + System.Guid.NewGuid().ToString("N"));
            // The deep clone lets first-initialization deals be dropped from the saved copy
            // without touching the live robot.
            var saved = (BaseRobotModel)ConfigTermins.DeepClone(_robot);
            saved.TradeList.RemoveAll(t => t.IsFirstInitializationDeal);
            new History().SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { saved }, dir, "/Стопы/BaseRobotModel");
            // Stops the live robot. Its loaded copy is then wired to a new module and started the
            // same way as in the constructor.
            _robot.IsRun = false;
            var robot = new History().LoadBaseRobotModel(dir, "/Стопы/BaseRobotModel").Single();
            var modules = new LogicModuls(_all);
            modules.AddEvenForModuls(robot, null, new LogicModulStops());
            robot.IsRun = true;
            modules.SetLogRobotOnandOff("STARTROBOT", robot, false);
        }

        [Fact]
        public void RobotWithAPositionAndItsStop_ReadBackAtStart_KeepsOneStopThatStillTriggers()
        {
            StopAndTakeProfit();
            Trade('B', 2);
            Assert.Single(ActiveStops);
            ReadBackAtStart();

            // After the restart, further updates must not add a second stop or a second profit
            // order, and the restored stop must still fire at 96 and flatten the position.
            Quote(100);
            Quote(99);
            Assert.Single(ActiveStops);
            Assert.Single(_server.GetTableOrders(), o => o.Status == ConfigTermins.Active);
            Quote(96);

            Assert.Empty(ActiveStops);
            Assert.DoesNotContain(_server.GetTableOrders(), o => o.Status == ConfigTermins.Active);
            Assert.Equal(0, _server.GetTablePositionShares().Where(p => p.Symbol == "SBER").Sum(p => p.Balance));
        }

        [Fact]
        public void ManyLevelRobot_ReadBackAtStart_KeepsTheLevelStopsWorking_WithoutSecondOnes()
        {
            TwoLevels(5);
            Trade('B', 4);
            Quote(100);
            ReadBackAtStart();

            Quote(100);
            // Both level stops and the single level-one profit order survive the restart without
            // duplicates. A price of 93 is below both 97 and 94, so all 4 shares close.
            Quote(99);
            Assert.Equal(new[] { "S 97 1", "S 94 3" }, ActiveStops.Select(s => $"{s.Operation} {s.StopPrice} {s.Quantity}").OrderByDescending(s => s));
            Assert.Single(_server.GetTableOrders(), o => o.Status == ConfigTermins.Active);
            Quote(93);

            Assert.Equal(0, _server.GetTablePositionShares().Where(p => p.Symbol == "SBER").Sum(p => p.Balance));
        }

        [Fact]
        public void FreshPosition_GetsItsOwnStop_AndTheStopOfAnotherInstrumentOnTheAccountStaysWorking()
        {
            // The LKOH sell stop at 6900 with limit 6890 belongs to the same account. Setting up
            // the SBER stop must not cancel it.
            StopAndTakeProfit();
            // LKOH 2 of the same account, protected by its own stop S 2
            _server.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionStopLimit, Account = "A1", ClientCode = "C1",
                Symbol = "LKOH", ClassCode = "TQBR", Operation = 'S', PriceStop = 6900, Price = 6890, Quantity = 2
            }, null);

            Trade('B', 2);

            // Sorted, "LKOH 6900" comes before "SBER 97". Both stops must still be active.
            Assert.Equal(new[] { "LKOH 6900", "SBER 97" }, ActiveStops.Select(s => $"{s.Symbol} {s.StopPrice}").OrderBy(s => s));
        }

        [Fact]
        public void Robots_SavedAndReadBack()
        {
            var dir = Path.Combine(Path.GetTempPath(), "stops_" + System.Guid.NewGuid().ToString("N"));
            // SlOtstup = 7 differs from the other tests, so the round trip can show that it was
            // read back and not just defaulted.
            _robot.StopOrdersForRobot.SlOtstup = 7;
            _logic.TypeStopSend.ValueString = CfgModulAutoStop.TypeStopSendManyLevel;
            var history = new History();

            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { _robot }, dir, "/Стопы/BaseRobotModel");
            var robot = history.LoadBaseRobotModel(dir, "/Стопы/BaseRobotModel").Single();

            Assert.Equal(new object[] { "S1", "SBER", 7.0 }, new object[] { robot.Name, robot.Instrument, robot.StopOrdersForRobot.SlOtstup });
            // параметры логики хранятся в роботе и возвращаются в новую логику модуля
            var logic = new LogicModulStops();
            new LogicModuls(_all).AddEvenForModuls(robot, null, logic);
            // AddEvenForModuls copies the module settings stored in the robot into the new logic,
            // which restores the many-level send mode.
            Assert.Equal(CfgModulAutoStop.TypeStopSendManyLevel, logic.TypeStopSend.ValueString);
            // Loading from a path where nothing was saved gives an empty collection.
            Assert.Empty(new History().LoadBaseRobotModel(dir, "/нет"));
        }
    }
}
