/*
 * Tests that a risk-manager robot, attached to a test trading server the way the module attaches
 * it, acts on risk conditions, instrument limits and trading-time windows. The constructor
 * registers a test terminal with two accounts, quotes two symbols and attaches the logic to the
 * robot. It then sets the robot's symbol list and long/short limit params, which the constructor
 * must fill before Param can find them. Each test places orders on the robot's account A1 and
 * calls Run, whose passes place and kill an order on account A2. It then checks balances, order
 * statuses, trades, statistics, logs and the Off param on the shared `_all`, `_server` and
 * `_robot`.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using TrConItem = Adapter.TransaqConnector.Model.TrConItem;
using BelbeNor.Config;
using BelbeNor.Table;
using Security = BelbeNor.Table.TableClass.Security;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using ModulRiskManager.Config;
using ModulRiskManager.Logic;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulRiskManagerTests
{
    // Робот риск-менеджера на тестовом сервере, подключенный к логике модулей так, как его подключает модуль
    public class LogicModulRiskManagerTests
    {
        readonly AllTerminals _all = new AllTerminals(null);
        readonly TestConnectorClass _server;
        readonly BaseRobotModel _robot = new BaseRobotModel { Name = "RM", Account = "A1", ClientCode = "C1", TypeRobot = ConfigTermins.TypeRobotRobot, FirstInitialization = false };

        public LogicModulRiskManagerTests()
        {
            // AddTerminal returns the base terminal type; the cast to TestConnectorClass throws if
            // NameServerTest builds anything else.
            var info = new TrConItem { TypeTerminal = AbstractTerminal.NameServerTest };
            // A2 exists only for Run's filler orders, so the passes change terminal tables without
            // touching the robot's A1 positions.
            info.AccountsPairs.Add(new AccountsPair { Account = "A1", ClientCode = "C1" });
            info.AccountsPairs.Add(new AccountsPair { Account = "A2", ClientCode = "C2" });
            _server = (TestConnectorClass)_all.AddTerminal(info);
            _server.Connect();
            // The bid/offer spread of 2 drives the figures asserted later: market buys fill at
            // 101, market sells at 99.
            Quote("SBER", 99, 101);
            Quote("GAZP", 149, 151);

            // новый робот получает параметры логики, лимиты - как их пишет вкладка лимитов
            new LogicModuls(_all).AddEvenForModuls(_robot, null, new LogicModulRiskManager());
            // One symbol with one long and one short limit of 10; GAZP is quoted but given no
            // limit, which the instrument-limit test relies on.
            Param(NameParamLogicModulRisk.Symbol).ListString = new[] { "SBER" }.ToList();
            Param(NameParamLogicModulRisk.LimiListLong).ListInt = new[] { 10 }.ToList();
            Param(NameParamLogicModulRisk.LimiListShort).ListInt = new[] { 10 }.ToList();
        }

        /// <summary>
        /// Single throws if no param, or more than one, carries the name, so a misspelt name fails
        /// loudly.
        /// </summary>
        ParamOptimization Param(string name) => _robot.ParamOptimizationsRobot.Single(p => p.NameParam == name);

        void Quote(string symbol, double bid, double offer)
        {
            // LotSize 1 makes quantities equal shares, so balances compare directly with order
            // quantities.
            _server.AddSecurity(_server.GetTableCurrentParam(), new Security { Seccode = symbol, ClassCode = "TQBR", Bid = bid, Offer = offer, LastPrice = bid, IsTrade = true, LotSize = 1 });
        }

        string Order(string account, string symbol, char operation, double quantity, double price = 0)
        {
            // A positive price makes a limit order, zero a market order; the client code is
            // derived by swapping 'A' for 'C', so "A1" gives "C1" to match the account pairs. The
            // returned order number is used for kills and status lookups.
            return _server.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = price > 0 ? ConfigTermins.Limit : ConfigTermins.Market,
                Account = account, ClientCode = account.Replace('A', 'C'), Symbol = symbol, ClassCode = "TQBR", Operation = operation, Price = price, Quantity = quantity
            }, null);
        }

        // запуск робота и смены таблиц терминала (заявка другого счета выставлена и снята), по которым работает логика
        void Run(int passes)
        {
            _robot.IsRun = true;
            // Each pass places an A2 limit buy at 50, far under the bid of 99 so it rests, and
            // kills it at once by the number Order returned.
            for (var i = 0; i < passes; i++)
                _server.TransactionOrder(new ParamOfTransactionModel { TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = Order("A2", "SBER", 'B', 1, 50) }, null);
        }

        /// <summary>
        /// Sums every A1 entry for the symbol, giving 0 when the position table has none.
        /// </summary>
        double Balance(string symbol) => _all.PositionSharesList.Where(p => p.Account == "A1" && p.Symbol == symbol).Sum(p => p.Balance);

        // просадка дня: панель прибыли/убытка хранит её отрицательной, окно риска - положительной
        [Theory]
        [InlineData(-1000)]
        [InlineData(1000)]
        public void LossPastTheDayLimit_ClosesPositionsAndBlocksTrading_AndTheViolationIsRecorded(double change)
        {
            // The whole-day time span keeps the condition active whatever the server time of day.
            // Both signs of Change must trigger, as the two InlineData cases show.
            var risk = new RiskModel
            {
                IsUse = true, TypeRisk = CfgBelbeNor.RiskTypeDrowDawnFact, TypePointChange = CfgBelbeNor.RiskTypePointChangeMoney, Change = change,
                Action = CfgBelbeNor.RiskTypeActionStopEndDay, ClosePosAndKillOrders = true,
                TimeStartRisk = new DateTime(2017, 1, 1, 0, 0, 0), TimeEdnRisk = new DateTime(2017, 1, 1, 23, 59, 59)
            };
            _robot.RiskRobotModel.Conditions = new ObservableCollection<RiskModel> { risk };
            // A market buy of 5 opens the position, and a limit buy of 2 at 60, below the bid,
            // stays resting as the order the rule must cancel.
            Order("A1", "SBER", 'B', 5);
            var waiting = Order("A1", "SBER", 'B', 2, 60);
            // Before the loss is set, six passes must leave both the position and the resting
            // order alone.
            Run(6);
            Assert.Equal(5, Balance("SBER"));
            Assert.Equal(ConfigTermins.Active, _all.Orders.Single(o => o.Number == waiting).Status);

            // A day loss of 1500 exceeds 1000 whichever sign the condition's Change carries.
            _robot.StatisticDay.RealCurProfitLossDay = -1500;
            Run(2);

            Assert.Equal(0, Balance("SBER"));
            Assert.Equal(ConfigTermins.Cancel, _all.Orders.Single(o => o.Number == waiting).Status);
            // A stop time still ahead of server time, together with Status equal to the Off param,
            // shows trading is blocked for the rest of the day.
            Assert.True(_robot.RiskRobotModel.StopRobotDateTime > _server.GetServerTime());
            Assert.Equal(_robot.RiskRobotModel.Status, Param(LocalData.Off).ValueString);
            Assert.False(string.IsNullOrEmpty(risk.ActivatedMessage));
            // The log entry must carry the actual loss figure.
            Assert.Contains(_robot.PersonalLogs, l => l.Message.Contains("-1500"));
        }

        [Fact]
        public void DealsPerDayRule_BlocksTradingAfterTheDaysSecondClosedDeal()
        {
            // Change 2 here is a count of deals, not money.
            var risk = new RiskModel
            {
                IsUse = true, TypeRisk = CfgBelbeNor.RiskTypeCountDeals, Change = 2, Action = CfgBelbeNor.RiskTypeActionStopEndDay,
                TimeStartRisk = new DateTime(2017, 1, 1, 0, 0, 0), TimeEdnRisk = new DateTime(2017, 1, 1, 23, 59, 59)
            };
            _robot.RiskRobotModel.Conditions = new ObservableCollection<RiskModel> { risk };
            // The robot is run through six passes before its first deal, as in the other trading
            // tests.
            Run(6);
            Order("A1", "SBER", 'B', 1);
            Order("A1", "SBER", 'S', 1);
            Run(4);
            // One buy-sell round trip counts as one deal, and a losing one: bought at 101, sold at
            // 99.
            Assert.Equal(1, _robot.StatisticDay.CountDeals);
            Assert.Equal(1, _robot.StatisticDay.LossDeals);
            Assert.True(string.IsNullOrEmpty(risk.ActivatedMessage));

            Order("A1", "SBER", 'B', 1);
            Order("A1", "SBER", 'S', 1);
            Run(4);
            Assert.Equal(2, _robot.StatisticDay.CountDeals);
            // Worked figure: each round trip loses 101 - 99 = 2, so two give -4, compared to six
            // decimal places.
            Assert.Equal(-4, _robot.StatisticDay.RealCurProfitLossDay, 6);
            Assert.False(string.IsNullOrEmpty(risk.ActivatedMessage));
            Assert.True(_robot.RiskRobotModel.StopRobotDateTime > _server.GetServerTime());
            Assert.Equal(_robot.RiskRobotModel.Status, Param(LocalData.Off).ValueString);
        }

        [Fact]
        public void DealOverTheInstrumentLimit_IsCancelled_AndAnInstrumentWithoutLimitIsReported()
        {
            // Instrument limits only apply once this flag is set.
            Param(NameParamLogicModulRisk.UseRmLimitInstr).ValueBool = true;
            Order("A1", "SBER", 'B', 15);
            Order("A1", "GAZP", 'B', 3);
            // инструмент без лимита попадает в сообщение на проходе после проверки
            Run(7);
            // Buying 15 against a long limit of 10 leaves 10, so the excess 5 is cancelled. GAZP,
            // with no limit, keeps all 3 and is only reported.
            Assert.Equal(10, Balance("SBER"));
            Assert.Equal(3, Balance("GAZP"));
            Assert.Contains(_robot.PersonalLogs, l => l.Message == "SBER" + StyleAndControls.Properties.Resource.LimitInstrumenntLong);
            Assert.Contains(_robot.PersonalLogs, l => l.Message == "GAZP" + StyleAndControls.Properties.Resource.LimitifHasBeenExceeded);
        }

        // вторая сделка той же заявки дополняет сделку робота, открытую первой, а не открывает новую
        [Fact]
        public void SecondFillOfTheSameOrder_AddsToTheTradeItOpened()
        {
            Run(6);
            var number = Order("A1", "SBER", 'B', 2);
            Run(4);
            var first = _server.GetTableDeals().Last();
            // A second deal with the same order number, quantity 1 at the offer, simulates a later
            // fill of that order.
            _server.AddDeal(_server.GetTableDeals(), new BelbeNor.Table.TableClass.Deal { NumberTrade = "900", Order = number, DateTrade = first.DateTrade, ClassCode = "TQBR", Symbol = "SBER", Operation = first.Operation, Account = "A1", ClientCode = "C1", Price = 101, Quantity = 1 });
            ((Adapter.Model.Tables.PositionSharesModel)_server.GetTablePositionShares().Single(p => p.Account == "A1")).Balance = 3;
            Run(4);

            // A single trade of 3 shows the extra fill joined the open trade instead of opening a
            // second one.
            Assert.Equal(3, _robot.TradeList.Single().OpenTradeModel.Quantity);
        }

        // встречные сделки закрывают сделку, открытую сделкой счета, и после обновления ее заявки терминалом; избыток открывает новую
        [Fact]
        public void OppositeDeals_CloseTheTradeADealOpened_AndTheExcessOpensANewOne()
        {
            Run(6);
            // Worked case: long 2 at 101, then sells of 1 and 2, 3 in all. The first 2 sold close
            // the trade at 99 and the remaining 1 opens a new sell trade.
            foreach (var (operation, quantity) in new[] { ('B', 2), ('S', 1), ('S', 2) })
            {
                Order("A1", "SBER", operation, quantity);
                Run(4);
            }

            var trades = _robot.TradeList;
            Assert.Equal((ConfigTermins.Performed, 2.0, 99.0), (trades[0].CloseTradeModel.Status, trades[0].CloseTradeModel.Quantity, trades[0].ClosePrice));
            Assert.Equal((ConfigTermins.Sell, 1.0), (trades[1].OpenTradeModel.Operation, trades[1].OpenTradeModel.Quantity));
            Assert.Equal(2, trades.Count);
        }

        // позиция счета без записанных сделок: сделка сверки датирована прошлым днем, а не текущей сессией
        [Fact]
        public void SharePositionWithoutDeals_IsBalancedByADealOfThePreviousDay()
        {
            // A position of 5 appears with no deals behind it, so the logic must create a
            // balancing trade.
            _server.AddPositionShare(_server.GetTablePositionShares(), new Adapter.Model.Tables.PositionSharesModel { Symbol = "SBER", Account = "A1", ClientCode = "C1", Balance = 5 });
            Run(6);

            // The balancing trade is dated midnight of the day before server time.
            Assert.Equal(_server.GetServerTime().Date.AddDays(-1), _robot.TradeList.Single().OpenTradeModel.Date);
        }

        // советник: после возврата позиции к нулю новое превышение лимита снова дает сигнал
        [Fact]
        public void Advisor_AlertsAgain_WhenTheLimitIsBrokenAfterThePositionWentFlat()
        {
            // As an advisor the robot is expected to signal breaches; the test counts log messages
            // rather than checking cancellations.
            _robot.TypeRobot = CfgBelbeNor.TypeRobotSovetnic;
            Param(NameParamLogicModulRisk.UseRmLimitInstr).ValueBool = true;
            Run(6);
            // Buy 15, sell 15, buy 15 breaks the limit of 10 twice with a flat position in
            // between, so exactly two alerts are expected.
            foreach (var operation in new[] { 'B', 'S', 'B' })
            {
                Order("A1", "SBER", operation, 15);
                Run(6);
            }

            Assert.Equal(2, _robot.PersonalLogs.Count(l => l.Message == "SBER" + StyleAndControls.Properties.Resource.LimitInstrumenntLong));
        }

        // включенное окно времени робота (все дни недели), заявка счета ждет, шесть проходов логики: статус заявки и состояние робота
        (string, string) WaitingOrderWithWindow(string typeAction, DateTime start, DateTime end, Action<TimeOpenPozModel> set = null)
        {
            // Every weekday is switched on, so only the time span decides whether the window
            // matches.
            var window = new TimeOpenPozModel
            {
                IsUse = true, TypeAction = typeAction, TimeStart = start, TimeEnd = end,
                IsTorgMonday = true, IsTorgTuesday = true, IsTorgWednesday = true, IsTorgThursday = true, IsTorgFriday = true, IsTorgSaturday = true, IsTorgSunday = true
            };
            // The optional callback adjusts the window before it is added, letting tests set extra
            // fields.
            set?.Invoke(window);
            _robot.TimeTradeModel.TimeOpenPozModelslist.Add(window);
            // A limit buy at 60 rests below the bid, so its status after the passes shows whether
            // the logic killed it.
            var waiting = Order("A1", "SBER", 'B', 2, 60);
            Run(6);
            return (_all.Orders.Single(o => o.Number == waiting).Status, Param(LocalData.Off).ValueString);
        }

        [Fact]
        public void TradingOutsideTheAllowedTime_IsBlocked()
        {
            var now = _server.GetServerTime();
            // The one-minute window starts an hour ahead, so the current time falls outside it.
            // The resting order must be cancelled and the Off param set to "TRADE_NOT_ALLOWED".
            Assert.Equal((ConfigTermins.Cancel, "TRADE_NOT_ALLOWED"), WaitingOrderWithWindow(CfgBelbeNor.TypeTimeActionOpen, now.AddHours(1), now.AddHours(1).AddMinutes(1)));
        }

        [Fact]
        public void WindowMadeInTheTimeDialog_AllowsTradingInsideIt()
        {
            // окно, как его оставляют вкладка времени (новая строка) и окно диапазона, включено в таблице
            Assert.Equal((ConfigTermins.Active, ""), WaitingOrderWithWindow(CfgBelbeNor.TypeTimeActionOpen, DateTime.Parse("00:00"), DateTime.Parse("23:59"), window =>
            {
                window.IsKillOrdersForClose = true;
                window.TypeActionAfterTimeTrade = TypeActionAfterTimeTrade.KillOpenAndCloseOrder;
            }));
        }

        // включенное окно закрытия (как окна по умолчанию нового робота) действует в свое время, а не запрещает торговлю весь день
        [Fact]
        public void CloseWindowSwitchedOn_LeavesTradingAllowedOutsideIt()
        {
            var now = _server.GetServerTime();
            // The same future window as the blocked case, but of the close type, leaves the order
            // active and the Off param empty.
            Assert.Equal((ConfigTermins.Active, ""), WaitingOrderWithWindow(CfgBelbeNor.TypeTimeActionKillAndClose, now.AddHours(1), now.AddHours(1).AddMinutes(1)));
        }

        [Fact]
        public void TradeIsAllow_RefusesOnlyWhenAnEnabledWindowMisses()
        {
            // This instance gets its own Service with a fixed server time, a Tuesday at noon, and
            // is checked directly without the test server.
            var logic = new LogicModulRiskManager { Service = new DralaTec.Logic.ServicePropertiesModel { ServerTime = new DateTime(2024, 3, 5, 12, 0, 0) } };
            var windows = _robot.TimeTradeModel.TimeOpenPozModelslist;
            // A disabled window is ignored, so trading is allowed.
            windows.Add(new TimeOpenPozModel { IsUse = false, TypeAction = CfgBelbeNor.TypeTimeActionOpen });
            Assert.True(logic.TradeIsAllow(_robot));

            // An enabled window from 10:00 to 18:00 on Mondays only misses Tuesday, so trading is
            // refused.
            windows.Add(new TimeOpenPozModel { IsUse = true, TypeAction = CfgBelbeNor.TypeTimeActionOpen, TimeStart = new DateTime(1, 1, 1, 10, 0, 0), TimeEnd = new DateTime(1, 1, 1, 18, 0, 0), IsTorgMonday = true });
            Assert.False(logic.TradeIsAllow(_robot));

            // Adding Tuesday makes noon fall inside the window again.
            windows.Last().IsTorgTuesday = true;
            Assert.True(logic.TradeIsAllow(_robot));
            // 6 * 3600 = 21600; read as seconds this pulls the usable end from 18:00 back to
            // 12:00, so noon is refused again.
            windows.Last().TimeBeforeEnd = 6 * 3600;
            Assert.False(logic.TradeIsAllow(_robot));
        }

        [Fact]
        public void Robots_AreSavedAndReadBack()
        {
            // A fresh folder per run keeps saved robots from other runs out of the load.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            _robot.RiskRobotModel.Conditions = new ObservableCollection<RiskModel> { new RiskModel { IsUse = true, TypeRisk = CfgBelbeNor.RiskTypeDrowDawnFact, Change = -1000 } };
            _robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel { TypeAction = CfgBelbeNor.TypeTimeActionOpen, TypeActionAfterTimeTrade = TypeActionAfterTimeTrade.KillOpenAndCloseOrder });
            var history = new History();
            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { _robot }, dir, "\\RM\\StratObrab\\");

            // Loading with the same sub-path as the save must return exactly the one saved robot.
            var robot = history.LoadBaseRobotModel(dir, "\\RM\\StratObrab\\").Single();
            Assert.Equal("A1", robot.Account);
            Assert.Equal(-1000, robot.RiskRobotModel.Conditions.Single().Change);
            Assert.Equal(TypeActionAfterTimeTrade.KillOpenAndCloseOrder, robot.TimeTradeModel.TimeOpenPozModelslist.Last().TypeActionAfterTimeTrade);
            Assert.Equal(new[] { "SBER" }, robot.ParamOptimizationsRobot.Single(p => p.NameParam == NameParamLogicModulRisk.Symbol).ListString);
            // NameVariable ties the saved param back to the logic's SymbolList member.
            Assert.Equal(nameof(LogicModulRiskManager.SymbolList), robot.ParamOptimizationsRobot.Single(p => p.NameParam == NameParamLogicModulRisk.Symbol).NameVariable);
            Assert.NotEqual(Guid.Empty, robot.GuidRobotItem);
            // A different sub-path finds nothing, so robots are stored under their own sub-path.
            Assert.Empty(history.LoadBaseRobotModel(dir, "\\other\\"));
        }
    }
}
