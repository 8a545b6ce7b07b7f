/*
 * Tests for the copy and set/reset-position robots on a test trading server, and for saving and
 * loading robots and account groups. Each test gets a fresh AllTerminals with one test terminal
 * holding master A1/C1, sub A2/C2 and quotes for two symbols. Helpers place orders, sum position
 * rows and list a client's orders. CopyRobot and SetResetRobot attach a logic through LogicModuls,
 * set its parameters and start the robot. After that, posting a quote or an order drives another
 * pass, so tests repeat Quote where they need the robots to act again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using Adapter.Quik.Model.Tables;
using TrConItem = Adapter.TransaqConnector.Model.TrConItem;
using BelbeNor.Config;
using BelbeNor.Table;
using Security = BelbeNor.Table.TableClass.Security;
using DralaTec;
using DralaTec.Model;
using ModulEldaTro.Config;
using ModulEldaTro.DataProviderPivodDu;
using ModulEldaTro.Logic;
using ModulEldaTro.Models;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulEldaTroTests
{
    // Роботы модуля на тестовом сервере: мастер-счет A1/C1, субсчет A2/C2
    public class EldaTroTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with its own terminals, server
        /// tables and positions.
        /// </summary>
        readonly AllTerminals _all = new AllTerminals(null);
        readonly TestConnectorClass _server;

        public EldaTroTests()
        {
            var info = new TrConItem { TypeTerminal = AbstractTerminal.NameServerTest };
            info.AccountsPairs.Add(new AccountsPair { Account = "A1", ClientCode = "C1" });
            info.AccountsPairs.Add(new AccountsPair { Account = "A2", ClientCode = "C2" });
            // The cast relies on AddTerminal returning a TestConnectorClass for the test server
            // type.
            _server = (TestConnectorClass)_all.AddTerminal(info);
            _server.Connect();
            Quote("SBER", 99, 101, 1);
            Quote("GAZP", 149, 151, 10);
        }

        void Quote(string symbol, double bid, double offer, double lot)
        {
            // Bid is also the last price, and step and point cost are 1. The lot size is what
            // differs: 1 for SBER and 10 for GAZP.
            _server.AddSecurity(_server.GetTableCurrentParam(), new Security { Seccode = symbol, ClassCode = "TQBR", Bid = bid, Offer = offer, LastPrice = bid, MinStep = 1, PointCost = 1, LotSize = lot });
        }

        void Order(string client, string symbol, char operation, double quantity, double price = 0)
        {
            // A positive price gives a limit order and zero a market order. The account comes from
            // the client code by swapping C for A, so C2 trades on A2.
            _server.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = price > 0 ? ConfigTermins.Limit : ConfigTermins.Market,
                Account = client.Replace('C', 'A'), ClientCode = client, Symbol = symbol, ClassCode = "TQBR", Operation = operation, Price = price, Quantity = quantity
            }, null);
        }

        double Position(string client, string symbol) =>
            _server.GetTablePositionShares().Where(p => p.ClientCode == client && p.Symbol == symbol).Sum(p => p.Balance);

        IOrders[] OrdersOf(string client) => _server.GetTableOrders().Where(o => o.ClientCode == client).ToArray();

        // Робот копирования, как его подключает модуль: параметры логики - параметры робота
        BaseRobotModel CopyRobot(string typeCopy, string orderType, string master, string sub, string typeVolume, double volume, string direction, int slippage = 0, bool withOutClose = true)
        {
            // The robot sits on the master account. The logic holds the sub account and one-entry
            // lists of master/sub instrument, volume, direction and slippage.
            var robot = new BaseRobotModel { Name = "copy", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR" };
            robot.OrderOpenCloseType.OpenManagmentOrders.OrderType = orderType;
            var modules = new LogicModuls(_all);
            var logic = new LogicCopyDeals();
            modules.AddEvenForModuls(robot, null, logic);
            logic.TypeCopy.ValueString = typeCopy;
            logic.SubAccount.ValueString = "A2";
            logic.SubClientCode.ValueString = "C2";
            logic.IsCopyDealsWithOutDetectedClose.ValueBool = withOutClose;
            logic.MasterInstrList.ListString = new List<string> { master };
            logic.SubInstrList.ListString = new List<string> { sub };
            logic.TypeVolumeList.ListString = new List<string> { typeVolume };
            logic.TypeTorgList.ListString = new List<string> { ConfigTermins.TypeTorgLongAndShort };
            logic.VolumeList.ListDouble = new List<double> { volume };
            logic.TypeDirectionList.ListString = new List<string> { direction };
            logic.SlippageList.ListInt = new List<int> { slippage };
            robot.IsRun = true;
            modules.SetLogRobotOnandOff("STARTROBOT", robot, false);
            // первый проход только запоминает уже бывшие заявки и сделки
            Quote("SBER", 99, 101, 1);
            return robot;
        }

        [Fact]
        public void CopyDeal_MasterDealOfTheDay_IsCopiedToTheSubAccount_WithInstrumentMapping()
        {
            // This master deal happens before the robot starts, so only the later buy of 2 may be
            // copied.
            Order("C1", "SBER", 'B', 1);
            CopyRobot(CfgModulEldaTro.CopyDeal, ConfigTermins.OrderMarket, "SBER [TQBR]", "GAZP [TQBR]", CfgModulEldaTro.TypeVolumeContract, 3, CfgModulEldaTro.TypeCodirectionalTrue);

            Order("C1", "SBER", 'B', 2);

            // сделка до запуска не копируется, новая - рыночной заявкой в инструмент субсчета
            Assert.Equal(3, Position("C2", "GAZP"));
            // Single shows the earlier deal was skipped. The fixed contract volume gives 3
            // whatever the master traded, and the comment ties the copy to the master's last trade
            // number.
            var copy = OrdersOf("C2").Single();
            Assert.Equal(new object[] { ConfigTermins.Buy, 3.0, CfgModulEldaTro.CopyDealMaster + _server.GetTableDeals().Last(d => d.ClientCode == "C1").NumberTrade }, new object[] { copy.Operation, copy.Quantity, copy.Comment });
        }

        [Fact]
        public void CopyDeal_NotCodirectional_TradesTheOppositeSide_AndSharesOfTheMasterVolume()
        {
            CopyRobot(CfgModulEldaTro.CopyDeal, ConfigTermins.OrderMarket, "SBER [TQBR]", "SBER [TQBR]", CfgModulEldaTro.TypeVolumeRefContracts, 50, CfgModulEldaTro.TypeCodirectionalFalse);

            // At 50 percent of master volume and the opposite direction, a master buy of 4 becomes
            // a sub sell of 2.
            Order("C1", "SBER", 'B', 4);
            // сделка по другому инструменту и другого клиента не копируется
            Order("C1", "GAZP", 'B', 4);
            Order("C2", "SBER", 'S', 1);

            // The sub position is the copied -2 plus the sub's own sell of 1, and those are the
            // only two orders of C2.
            Assert.Equal(-3, Position("C2", "SBER"));
            Assert.Equal(new[] { 2.0, 1.0 }, OrdersOf("C2").Select(o => o.Quantity).OrderByDescending(q => q).ToArray());
        }

        [Fact]
        public void CopyOpen_MasterOrder_IsCopiedAsLimitOrder_ShiftedBySlippage()
        {
            CopyRobot(CfgModulEldaTro.CopyOpen, ConfigTermins.OrderLimit, "SBER [TQBR]", "SBER [TQBR]", CfgModulEldaTro.TypeVolumeContract, 2, CfgModulEldaTro.TypeCodirectionalTrue, 2);

            // A limit sell at 102 with slippage 2 and step 1 is copied at 102 - 2 = 100. With bid
            // 99 it stays active.
            Order("C1", "SBER", 'S', 5, 102);
            Quote("SBER", 99, 101, 1);

            var copy = OrdersOf("C2").Single();
            Assert.Equal(new object[] { ConfigTermins.Sell, 100.0, 2.0, ConfigTermins.Active }, new object[] { copy.Operation, copy.Price, copy.Quantity, copy.Status });
            Assert.StartsWith(CfgModulEldaTro.CopyOrderMaster, copy.Comment);
        }

        // рыночная заявка мастера (цена 0) по акции без ценовых лимитов: лимитная копия от последней цены со сдвигом, и она исполняется
        [Theory]
        [InlineData('B', 101.0, 2.0)]
        [InlineData('S', 97.0, -2.0)]
        public void CopyOpen_MasterMarketOrder_WithoutPriceLimits_IsCopiedFromTheLastPrice(char operation, double price, double position)
        {
            CopyRobot(CfgModulEldaTro.CopyOpen, ConfigTermins.OrderLimit, "SBER [TQBR]", "SBER [TQBR]", CfgModulEldaTro.TypeVolumeContract, 2, CfgModulEldaTro.TypeCodirectionalTrue, 2);

            // With price 0 the copy starts from the last price, 99, and moves 2 up for a buy or
            // down for a sell. That gives 101 and 97, and both fill against the quoted offer and
            // bid.
            Order("C1", "SBER", operation, 5);
            Quote("SBER", 99, 101, 1);

            var copy = OrdersOf("C2").Single();
            Assert.Equal(new object[] { operation == 'B' ? ConfigTermins.Buy : ConfigTermins.Sell, price, position }, new object[] { copy.Operation, copy.Price, Position("C2", "SBER") });
        }

        [Fact]
        public void CopyOpen_MasterCancelsItsOrder_TheSubOrderIsCancelledToo()
        {
            CopyRobot(CfgModulEldaTro.CopyOpen, ConfigTermins.OrderLimit, "SBER [TQBR]", "SBER [TQBR]", CfgModulEldaTro.TypeVolumeContract, 2, CfgModulEldaTro.TypeCodirectionalTrue);
            // A buy limit at 95 is below the offer of 101, so the master order and its copy both
            // stay active.
            Order("C1", "SBER", 'B', 5, 95);
            Quote("SBER", 99, 101, 1);
            Assert.Equal(ConfigTermins.Active, OrdersOf("C2").Single().Status);

            // No quote follows the kill, so the order-table change it makes is enough for the copy
            // to be cancelled.
            _server.TransactionOrder(new ParamOfTransactionModel { TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = OrdersOf("C1").Single().Number }, null);

            Assert.Equal(ConfigTermins.Cancel, OrdersOf("C2").Single().Status);
        }

        [Fact]
        public void CopyOpen_WithCloseDetection_ClosingMasterOrder_ClosesTheSubPositionInLots()
        {
            // Both accounts hold GAZP before the robot starts. Close detection is on because
            // withOutClose is false.
            Order("C1", "GAZP", 'B', 10);
            Order("C2", "GAZP", 'B', 40);
            // окно копирования не задает роботу инструмент: у логики нет своего инструмента
            CopyRobot(CfgModulEldaTro.CopyOpen, ConfigTermins.OrderMarket, "GAZP [TQBR]", "GAZP [TQBR]", CfgModulEldaTro.TypeVolumeContract, 7, CfgModulEldaTro.TypeCodirectionalTrue, 0, false).Instrument = null;

            // The master sells its whole position, so the sub must close all of its own.
            Order("C1", "GAZP", 'S', 10);
            // заявка моложе двух секунд ждет, пока ее сделки не отразятся в позиции
            Assert.Single(OrdersOf("C2"));
            // Waiting past two seconds lets the master order age before the next pass.
            Thread.Sleep(2100);
            Quote("GAZP", 149, 151, 10);

            // позиция мастера закрыта целиком - субсчет закрывает всю свою позицию: 40 штук = 4 лота
            var close = OrdersOf("C2").Last();
            Assert.Equal(new object[] { ConfigTermins.Sell, 4.0 }, new object[] { close.Operation, close.Quantity });
        }

        // заявка моложе двух секунд ждет следующего прохода, даже если за ней в таблице идет более старая заявка
        [Fact]
        public void CopyOpen_WithCloseDetection_YoungOrderFollowedByAnOlderOne_IsCopiedOnALaterPass()
        {
            CopyRobot(CfgModulEldaTro.CopyOpen, ConfigTermins.OrderLimit, "SBER [TQBR]", "SBER [TQBR]", CfgModulEldaTro.TypeVolumeContract, 2, CfgModulEldaTro.TypeCodirectionalTrue, 0, false);

            Order("C1", "SBER", 'B', 5, 95);
            // A five-second-old order of client C3 is placed after the young master order, so the
            // scan meets an old order behind a young one.
            _server.AddOrder(_server.GetTableOrders(), new BelbeNor.Table.TableClass.Orders { Number = "900", Time = _server.GetServerTime().AddSeconds(-5), Symbol = "SBER", ClassCode = "TQBR", Account = "A3", ClientCode = "C3", Operation = ConfigTermins.Buy, Price = 95, Quantity = 1, Balance = 1, Status = ConfigTermins.Active });
            Quote("SBER", 99, 101, 1);
            Thread.Sleep(2100);
            // After the wait the master order is old enough and is copied at its own price with
            // the fixed volume of 2.
            Quote("SBER", 99, 101, 1);

            var copy = OrdersOf("C2").Single();
            Assert.Equal(new object[] { ConfigTermins.Buy, 95.0, 2.0 }, new object[] { copy.Operation, copy.Price, copy.Quantity });
        }

        // Робот установки/сброса позиции с параметрами, как их пишет окно робота
        BaseRobotModel SetResetRobot(double target, double maxQty, double down, double up, double timeout = 0)
        {
            // The robot is the debug type by default; one test clears the type to run it as a
            // robot from the window.
            var robot = new BaseRobotModel { Name = "pos", Account = "A2", ClientCode = "C2", Instrument = "SBER", TypeClassCode = "TQBR", TypeRobot = CfgBelbeNor.TypeRobotDebug };
            var modules = new LogicModuls(_all);
            modules.AddEvenForModuls(robot, null, new LogicSetResetPosition());
            void Set(string name, double value)
            {
                // Each named parameter gets the number in both Value and ValueInt. Single fails
                // unless the logic created exactly one parameter of that name.
                var param = robot.ParamOptimizationsRobot.Single(p => p.NameParam == name);
                param.Value = value;
                param.ValueInt = (int)value;
            }
            Set(ConfigTermins.TargetPosition, target);
            Set(ConfigTermins.MaxQuantityOrder, maxQty);
            Set(ConfigTermins.DownRange, down);
            Set(ConfigTermins.UpRange, up);
            Set(ConfigTermins.SendOrderTimeout, timeout);
            robot.IsRun = true;
            modules.SetLogRobotOnandOff("STARTROBOT", robot, false);
            return robot;
        }

        [Fact]
        public void SetResetPosition_TradesFromTheCurrentPosition_TowardTheTarget_InStepsOfMaxQty()
        {
            Order("C2", "SBER", 'B', 1);
            // The position goes from 1 toward 6 with at most 3 per order: first 3, then the
            // remaining 2.
            SetResetRobot(6, 3, 101, 110);

            for (var i = 0; i < 4; i++)
                Quote("SBER", 99, 101, 1);

            Assert.Equal(6, Position("C2", "SBER"));
            // The first order is the test's own buy, and the robot's two orders are priced 101.
            Assert.Equal(new[] { 1.0, 3.0, 2.0 }, OrdersOf("C2").Select(o => o.Quantity).ToArray());
            Assert.All(OrdersOf("C2").Skip(1), o => Assert.Equal(101, o.Price));
        }

        // робот из окна (не отладочный) сверяет позицию, пока она не устоится; у счета еще нет строки позиции
        [Fact]
        public void SetResetPosition_WithoutAPositionRow_SynchronisesAtZero_AndTrades()
        {
            var robot = SetResetRobot(3, 3, 101, 110);
            robot.TypeRobot = null;

            // Up to 30 passes run 300 ms apart, stopping as soon as the position reaches 3.
            for (var i = 0; i < 30 && Position("C2", "SBER") < 3; i++)
            {
                Thread.Sleep(300);
                Quote("SBER", 99, 101, 1);
            }

            Assert.Equal(3, Position("C2", "SBER"));
        }

        [Fact]
        public void SetResetPosition_AfterAFill_WaitsTheOrderTimeout()
        {
            // A timeout of 60 keeps a second order from being sent after the first fill of 3 for
            // the rest of the test.
            SetResetRobot(6, 3, 101, 110, 60);

            for (var i = 0; i < 3; i++)
                Quote("SBER", 99, 101, 1);

            Assert.Equal(3, Position("C2", "SBER"));
            Assert.Single(OrdersOf("C2"));
        }

        [Fact]
        public void SetResetPosition_AbovePositionSellsAtTheUpperRange_AndWaitsOutsideIt()
        {
            // The account is long 4 with target 0 and range 90-105. The robot sells all 4 at the
            // upper bound 105, and that order stays active at bid 99.
            Order("C2", "SBER", 'B', 4);
            SetResetRobot(0, 10, 90, 105);

            Quote("SBER", 99, 101, 1);
            var sell = OrdersOf("C2").Last();
            Assert.Equal(new object[] { ConfigTermins.Sell, 105.0, 4.0, ConfigTermins.Active }, new object[] { sell.Operation, sell.Price, sell.Quantity, sell.Status });

            // A bid of 106 fills the sell. With the price above the range and the target reached,
            // no further order is sent.
            Quote("SBER", 106, 107, 1);
            Assert.Equal(0, Position("C2", "SBER"));
            Assert.Equal(2, OrdersOf("C2").Length);
        }

        /// <summary>
        /// Ends with a separator because callers append file and folder names directly.
        /// </summary>
        static string NewDir() => Path.Combine(Path.GetTempPath(), "eldatro_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        // Save и Load модуля: каждый робот записан в файл своего вида один раз и после загрузки
        // исполняется один раз на каждое изменение таблиц терминала
        [Fact]
        public void Robots_SavedOnceAndReadBack_RunOncePerMasterDeal()
        {
            var dir = NewDir();
            var history = new History();
            var robot = CopyRobot(CfgModulEldaTro.CopyDeal, ConfigTermins.OrderMarket, "SBER [TQBR]", "GAZP [TQBR]", CfgModulEldaTro.TypeVolumeContract, 3, CfgModulEldaTro.TypeCodirectionalTrue);
            // The copy robot and a set/reset robot are written to their own files. The original is
            // then stopped so that only the loaded robot can copy.
            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { robot }, dir, "RobotsCopyDeal.xml");
            history.SaveSetResetPostion(new ObservableCollection<BaseRobotModel> { new BaseRobotModel { Name = "pos" } }, dir, "SetResetPostion.xml");
            robot.IsRun = false;

            var read = history.LoadBaseRobotModel(dir, "RobotsCopyDeal.xml").Single();
            Assert.Equal("pos", history.LoadSetResetPostion(dir, "SetResetPostion.xml").Single().Name);
            var logic = new LogicCopyDeals();
            // The loaded robot gets a fresh logic, and the parameters asserted below come back
            // into it from the file.
            new LogicModuls(_all).AddEvenForModuls(read, null, logic);
            // This first pass records the existing orders and deals; the master buy after it is
            // the one to copy.
            Quote("SBER", 99, 101, 1);
            Order("C1", "SBER", 'B', 1);
            Quote("SBER", 99, 101, 1);

            // параметры логики возвращаются из файла, копия сделки - одна
            Assert.Equal(new object[] { "C2", "GAZP [TQBR]" }, new object[] { logic.SubClientCode.ValueString, logic.SubInstrList.ListString.Single() });
            Assert.Equal(3, OrdersOf("C2").Single().Quantity);
        }

        // Окно групп счетов: новая группа и правка идут через копию группы (ConfigTermins.DeepClone),
        // счета - по кодам клиентов терминала; Save/Load модуля пишут и читают группы
        [Fact]
        public void AccountGroups_CreatedEditedAndReadBack()
        {
            var dir = NewDir();
            var history = new History();
            var data = new DataEldaTro();
            var group = new AccountGroupModel();
            var edit = (AccountGroupModel)ConfigTermins.DeepClone(group);
            edit.SubAccounts.Add(new SubAccountModel { SubClientCode = "C2", SubAccount = _all.GetAccount("C2") });
            Accept(group, edit, "G1", "C1");
            data.AccountGroupModels.Add(group);

            edit = (AccountGroupModel)ConfigTermins.DeepClone(group);
            edit.SubAccounts[0].InstrumentSubAccount.Add(new InstrumentSubAccountModel { MasterInstrument = "SBER TQBR", SubInstrument = "GAZP TQBR", Volume = 3 });
            // до подтверждения группа не меняется
            Assert.Empty(group.SubAccounts[0].InstrumentSubAccount);
            Accept(group, edit, "G2", "C1");
            history.SaveAccountGroupModel(data.AccountGroupModels, dir, "AccountGroup.xml");

            // Reading back replaces the collection. The name G2 from the second Accept and the
            // added instrument must survive.
            data.AccountGroupModels = history.LoadAccountGroupModel(dir, "AccountGroup.xml");
            var read = data.AccountGroupModels.Single();
            var instr = read.SubAccounts.Single().InstrumentSubAccount.Single();
            Assert.Equal(new object[] { "G2", "A1", 1, "A2", "GAZP TQBR", 3.0 }, new object[] { read.Name, read.MasterAccount, read.CountSubAccount, read.SubAccounts[0].SubAccount, instr.SubInstrument, instr.Volume });
        }

        // Подтверждение окна AddNewAccountGroup: субсчета копии, мастер-счет по коду клиента
        void Accept(AccountGroupModel group, AccountGroupModel edit, string name, string master)
        {
            // The group takes the same sub account objects as the edit copy, not clones of them.
            group.SubAccounts.Clear();
            foreach (var sub in edit.SubAccounts)
                group.SubAccounts.Add(sub);
            group.CountSubAccount = group.SubAccounts.Count;
            group.MasterClientCode = master;
            // The master account is looked up from the client code through AllTerminals: C1 gives
            // A1.
            group.MasterAccount = _all.GetAccount(master);
            group.Name = name;
            group.TypeProduct = CfgModulEldaTro.NameSumMenuCopyDeals;
        }

        [Fact]
        public void AccountGroups_UnreadableFile_GivesNoGroups()
        {
            var dir = NewDir();
            Directory.CreateDirectory(dir + "SerializeData");
            // Writes truncated XML into the SerializeData folder. Loading it returns an empty
            // collection instead of throwing.
            File.WriteAllText(dir + "SerializeData" + Path.DirectorySeparatorChar + "AccountGroup.xml", "<ArrayOfAccountGroupModel><Acc");

            Assert.Empty(new History().LoadAccountGroupModel(dir, "AccountGroup.xml"));
        }

        // Сводная показывает позиции по фьючерсам счетов всех терминалов
        [Fact]
        public void Summary_ShowsTheFuturesPositionsOfTheAccountsOfEveryTerminal()
        {
            var info = new TrConItem { TypeTerminal = AbstractTerminal.NameServerTest };
            info.AccountsPairs.Add(new AccountsPair { Account = "A3", ClientCode = "C3" });
            // Adds a second test terminal with its own account, A3/C3.
            var second = _all.AddTerminal(info);
            _server.AddPositionFuture(_server.GetTablePositionFutures(), new PositionFuturesModel { ClientCode = "C1", Symbol = "SiH5", Balance = 2 });
            second.AddPositionFuture(second.GetTablePositionFutures(), new PositionFuturesModel { ClientCode = "C3", Symbol = "SiH5", Balance = -1 });

            // The combined table lists the positions of both terminals in the order the terminals
            // were added.
            Assert.Equal(new[] { "C1 2", "C3 -1" }, _all.GetTablePositionFutures().Select(p => p.ClientCode + " " + p.Balance).ToArray());
        }
    }
}
