using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.ConnectorForTest;
using Adapter.Plaza2.Model;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Data;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Portfels;
using ModulSolution.Config;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;
using Xunit;

namespace Tests.ModulSolutionTests
{
    [Collection("ModulSolution")]
    public class RobotsTests
    {
        // Настройки тестового терминала, которые программа получает из окна настроек
        // Логика модуля: покупает по лимиту, затем на каждом событии терминала видит позицию робота
        class BuyModule : ModulScriptModel
        {
            public readonly FinInfoInstrument Fin = new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR" };
            /// <summary>
            /// -1 marks that Execute has not run since the module was created.
            /// </summary>
            public double SeenPosition = -1;

            public override void Execute()
            {
                SeenPosition = RobotModel.CurPosition;
            }
        }

        // Стратегия с индикатором: видит последнюю свечу и скользящую среднюю последнего бара
        class MaStrategy : Script
        {
            public CreateInidicator Ma = new CreateInidicator(EnumIndicators.MovingAvarage, 0, "");
            public CandleModel Last;
            public double SeenMa;

            public override void Execute()
            {
                // IndexBar is the last closed bar, not the candle still forming.
                Last = Candles.Candles[IndexBar];
                SeenMa = Ma.param.LinesIndicators[0].PriceSeries[IndexBar];
                // сигнал повторяется на каждом запуске: пока его заявка стоит, живой робот ее не повторяет
                BuyAtLimit(IndexBar, 90, 1, "in");
            }
        }

        // Стратегия: без позиции покупает, с позицией продает
        class InAndOut : Script
        {
            public override void Execute()
            {
                var open = GetPositon();
                if (open.Count == 0)
                    BuyAtMarket(IndexBar, 1, "in");
                else
                    SellAtMarket(IndexBar, open[0], "out");
            }
        }

        static string NewDir()
        {
            // Each call makes a fresh temp folder, so files saved by different tests never meet.
            // The folders are not deleted here.
            var dir = Path.Combine(Path.GetTempPath(), "ms_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void RobotsAndPortfels_SavedAndReadBack()
        {
            var dir = NewDir();
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER" };
            robot.TradeList.Add(new TradesOpen { Symbol = "SBER", IsFirstInitializationDeal = false });
            robot.TradeList.Add(new TradesOpen { Symbol = "GAZP" });
            var history = new History();

            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { robot }, dir, "Robots");
            var robots = history.LoadBaseRobotModel(dir, "Robots");

            Assert.Equal("R1", robots.Single().Name);
            // The trade list keeps its order through save and load.
            Assert.Equal(new[] { "SBER", "GAZP" }, robots.Single().TradeList.Select(t => t.Symbol));

            var portfels = new ObservableCollection<PortfelRobotModel> { new PortfelRobotModel { Name = "P1", Account = "A1", CountRobots = 3 } };
            history.SavePorfelsParams(portfels, Path.Combine(dir, "Portfels.xml"));
            var portfel = history.LoadPortfels(Path.Combine(dir, "Portfels.xml")).Single();
            Assert.Equal(new object[] { "P1", "A1", 3 }, new object[] { portfel.Name, portfel.Account, portfel.CountRobots });
        }

        [Fact]
        public void ModuleDescriptions_SavedAsRobotParam_AreReadBack()
        {
            var file = Path.Combine(NewDir(), "Moduls.xml");
            var history = new History();
            history.Save(new ObservableCollection<StrategyParams>
            {
                new StrategyParams { IsModul = true, NameRobot = "Стопы", Author = "A", Version = "1.0" },
                new StrategyParams { NameRobot = "Пары" }
            }, file);

            var moduls = history.Load(file);

            Assert.Equal(new[] { "Стопы", "Пары" }, moduls.Select(m => m.NameRobot));
            Assert.True(moduls[0].IsModul);
            Assert.Equal("1.0", moduls[0].Version);
        }

        [Fact]
        public void ModuleRobot_LogicRunsWhenAQuoteFillsItsOrder_OnTheTestConnector()
        {
            var all = new AllTerminals(null);
            var info = new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } };
            var server = (TestConnectorClass)all.AddTerminal(info);
            server.Connect();
            server.AddSecurity(server.GetTableCurrentParam(), new SecurityCGate { Seccode = "SBER", ClassCode = "TQBR", Bid = 99, Offer = 101 });
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1" };
            var module = new BuyModule();
            var logic = new LogicModuls(all);

            logic.AddEvenForModuls(robot, null, module);
            robot.IsRun = true;
            logic.SetLogRobotOnandOff("STARTROBOT", robot, false);
            module.BuyAtLimit(module.Fin, 1, 100, 2, "enter");
            // The order is sent, but no terminal event has arrived since, so Execute has not run
            // yet.
            Assert.Equal(-1, module.SeenPosition);

            // Offer 100 reaches the buy limit at 100 and fills 2 lots. The resulting event runs
            // Execute, which sees position 2.
            server.AddSecurity(server.GetTableCurrentParam(), new SecurityCGate { Seccode = "SBER", ClassCode = "TQBR", Bid = 98, Offer = 100 });

            Assert.Equal(2, module.SeenPosition);
            Assert.Same(robot, logic.BaseRobotModelList.Single());
            // The start message must land in the robot's own log.
            Assert.Contains(robot.PersonalLogs, l => l.Message == "STARTROBOT");
        }

        [Fact]
        public void StrategyRobot_BuildsItsCandlesFromQuotes_AndCalculatesItsIndicator_OnTheTestConnector()
        {
            var all = new AllTerminals(null);
            var info = new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } };
            var server = (TestConnectorClass)all.AddTerminal(info);
            server.Connect();
            // скрипт стратегии робота, как его ставят окна добавления робота
            var script = new MaStrategy();
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes, ScriptRobot = script };
            var logic = new LogicModuls(all);
            // Period 2 must be set before the start, while the indicator has not been calculated.
            script.Ma.param.Parameters.Find(p => p.Name == "Period").Value = 2;
            robot.IsRun = true;
            logic.SetLogRobotOnandOff("STARTROBOT", robot, false);

            // котировка 10:02 закрывает свечу 10:01: она - бар скрипта
            foreach (var quote in new[] { (10, 100.0), (40, 102.0), (65, 104.0), (125, 105.0) })
                server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = "SBER", ClassCode = "TQBR", LastPrice = quote.Item2, TimeLastChange = new DateTime(2024, 1, 1, 10, 0, quote.Item1 % 60).AddMinutes(quote.Item1 / 60) });

            var first = robot.FinInfoBaseInstruments.FinInfo.Candles.Candles[0];
            // The 10:00 candle is built from 100 and 102: open 100, high 102, low 100, close 102.
            Assert.Equal(new[] { 100.0, 102, 100, 102 }, new[] { first.Open, first.High, first.Low, first.Close });
            Assert.Equal(new DateTime(2024, 1, 1, 10, 1, 0), script.Last.DateTime);
            // The 10:01 candle has only the quote at 104.
            Assert.Equal(104, script.Last.Close);
            Assert.Equal(1, robot.IndexBar);
            // A period-2 average over the closes 102 and 104 gives 103.
            Assert.Equal(103, script.SeenMa, 9);
            // The limit buy at 90 repeats on every bar but stays a single trade while its order is
            // working.
            Assert.Single(robot.TradeList);
        }

        [Fact]
        public void StrategyRobotLongAtExit_ClosesAndTradesAgainAfterARestart_OnTheTestConnector()
        {
            AllTerminals all = null;
            TestConnectorClass server = null;
            // Connect builds a new AllTerminals and test server, as a program start does. The
            // second call replaces both.
            void Connect()
            {
                all = new AllTerminals(null);
                server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
                server.Connect();
            }
            void Quote(double price, int minute) => server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = "SBER", ClassCode = "TQBR", LastPrice = price, TimeLastChange = new DateTime(2024, 1, 1, 10, minute, 0) });
            BaseRobotModel Start(BaseRobotModel robot)
            {
                robot.ScriptRobot = new InAndOut();
                new LogicModuls(all).SetLogRobotOnandOff("Робот загружен", robot, false);
                return robot;
            }
            Connect();
            var before = Start(new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes, IsRun = true });
            Quote(100, 0);
            // A single quote is enough for InAndOut to buy 1.
            Assert.Equal(1, before.CurPosition);

            // выход из программы с длинной позицией и новый запуск: роботы - из файла Robots, тестовый сервер - новый
            var dir = NewDir();
            new History().SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { before }, dir, DataRobots.NameFileRobots);
            before.IsRun = false;
            Connect();
            var robot = Start(new History().LoadBaseRobotModel(dir, DataRobots.NameFileRobots).Single());
            // The quote 101 at 10:01 closes the 10:00 candle: the read-back robot sees its long
            // and sells. Then 102 at 10:02 finds it flat and it buys again.
            Quote(101, 1);
            Quote(102, 2);

            // The new server holds only orders sent after the restart: the sell that closes the
            // read-back long, then the new buy.
            Assert.Equal(new[] { CfgBelbeNor.Sell, CfgBelbeNor.Buy }, server.GetTableOrders().Select(o => o.Operation));
            // The trade read back from the file plus the new one, and a long of 1 again.
            Assert.Equal((2, 1.0), (robot.TradeList.Count, robot.CurPosition));
        }

        [Fact]
        public void LiveStrategyRobot_ClosedTradeBecomesOneStatisticDeal()
        {
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
            server.Connect();
            void Quote(double price, int minute) => server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = "STATD", ClassCode = "TQBR", LastPrice = price, TimeLastChange = new DateTime(2024, 1, 1, 10, minute, 0) });
            var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "STATD", TypeClassCode = "TQBR", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes, IsRun = true, ScriptRobot = new InAndOut() };
            new LogicModuls(all).SetLogRobotOnandOff("Робот загружен", robot, false);
            Quote(100, 0);
            Quote(103, 1);
            // Buying at 100 and selling at 103 makes one long deal of 1 lot with profit 3.
            Assert.Single(robot.StatisticRobot.TradeDealsList);
            // следующий проход (робот снова покупает) - сделка в статистике не повторяется
            Quote(104, 2);

            var deal = robot.StatisticRobot.TradeDealsList.Single();
            Assert.Equal((true, 3.0, 1), (deal.IsLong, deal.ProfitLoss, robot.CountDeals));
        }

        [Fact]
        public void RobotReadBackWithAWorkingEntry_GetsItsFill()
        {
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } } });
            server.Connect();
            void Quote(double price) => server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = "SBER", ClassCode = "TQBR", LastPrice = price, TimeLastChange = DateTime.Now });
            Quote(100);
            var before = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR" };
            // The robot is not connected to LogicModuls, so this subscription is what carries its
            // order to the test server.
            before.EventBaseScript.OnSomething += all.SendTransaction;
            // A buy limit at 99 for 1 lot. The last quote, 100, leaves it working.
            new ModulScriptModel { RobotModel = before }.BuyAtLimit(new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR" }, 1, 99, 1, "in");

            // выход из программы с работающей заявкой входа (она остается у брокера) и запуск
            var dir = NewDir();
            new History().SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { before }, dir, DataRobots.NameFileRobots);
            var robot = new History().LoadBaseRobotModel(dir, DataRobots.NameFileRobots).Single();
            robot.IsRun = true;
            new LogicModuls(all).SetLogRobotOnandOff("Робот загружен", robot, false);
            // The quote at 98 fills the limit after the read-back. The trade loaded from the file
            // must pick up that fill.
            Quote(98);

            Assert.Equal((CfgBelbeNor.Performed, 1.0), (robot.TradeList.Single().StatusOpen, robot.CurPosition));
        }
    }
}
