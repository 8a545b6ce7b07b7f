using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using Adapter.Plaza2.Model;
using Adapter.Quik;
using BelbeNor.Config;
using BelbeNor.Table;
using DralaTec.Data;
using DralaTec.Model;
using ModulArbitrage.Config;
using ModulArbitrage.Logic;
using ModulSolution.Logic;
using Xunit;
using static TerminalTestHelpers;

namespace Tests.ModulArbitrageTests
{
    public class PairTradeTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test has its own terminals, server,
        /// robot and logic.
        /// </summary>
        readonly AllTerminals _all = new AllTerminals(null);
        readonly TestConnectorClass _server;
        readonly BaseRobotModel _robot = new BaseRobotModel
        {
            Name = "P1", Account = "A1", ClientCode = "C1", Instrument = "SBER", TypeClassCode = "TQBR",
            TypeRobot = ConfigTermins.TypeRobotDebug
        };
        readonly LogicPairTrade _logic = new LogicPairTrade();

        public PairTradeTests()
        {
            _server = (TestConnectorClass)_all.AddTerminal(new QuikItem
            {
                TypeTerminal = AbstractTerminal.NameServerTest,
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } }
            });
            _server.Connect();
            // лимитный инструмент SBER в лонг 2 лота, рыночный GAZP в шорт 1 лот
            _logic.MarketLim.ValueString = _logic.ClassCodeLim.ValueString = "TQBR";
            _logic.SymbolLim.ValueString = "SBER";
            _logic.DirectionLim.ValueString = CfgBelbeNor.DirectionLong;
            _logic.QtyLim.Value = _logic.QtyLim.ValueInt = 2;
            _logic.ClientCodeMarket.ValueString = "C1";
            _logic.AccountMarket.ValueString = "A1";
            _logic.ClassCodeList.ListString = new List<string> { "TQBR" };
            _logic.SymbolList.ListString = new List<string> { "GAZP" };
            _logic.DirectionList.ListString = new List<string> { CfgBelbeNor.DirectionShort };
            _logic.QtyList.ListDouble = new List<double> { 1 };
            _logic.SlippageList.ListInt = new List<int> { 2 };
            // открытие при разнице цен открытия и закрытия не меньше 4 шагов
            _logic.ConditionLimOpenList.ListString = new List<string> { CfgModulArbitrage.ConditionPairTradeMinSpred };
            _logic.ValueLimOpenList.ListDouble = new List<double> { 4 };
            _logic.ValueLimOpenList.ListInt = new List<int> { 4 };
            _logic.ConditionLimCloseList.ListString = new List<string>();
            // GAZP is quoted before the logic starts, so the hedge has a price when it is needed.
            Quote("GAZP", 200, 201);
            var modules = new LogicModuls(_all);
            // The logic is attached while the robot is stopped, and IsRun is then set.
            modules.AddEvenForModuls(_robot, null, _logic);
            _robot.IsRun = true;
        }

        void Quote(string seccode, double bid, double offer)
        {
            // котировка известного инструмента меняет его строку, как у коннекторов терминалов
            var sec = _server.GetTableCurrentParam().OfType<SecurityCGate>().FirstOrDefault(s => s.Seccode == seccode) ?? new SecurityCGate { Seccode = seccode, ClassCode = "TQBR", MinStep = 1, LotSize = 1, Accuracy = 2 };
            sec.Bid = sec.LastPrice = bid;
            sec.Offer = offer;
            _server.AddSecurity(_server.GetTableCurrentParam(), sec);
        }

        IOrders[] Orders(string seccode) => _server.GetTableOrders().Where(o => o.Symbol == seccode).ToArray();

        [Fact]
        public void SpreadConditionMet_SendsTheLimitOrderOnTheFirstInstrument()
        {
            Quote("SBER", 100, 105);

            var limit = Orders("SBER").Single();
            // The offer-bid gap of 105 - 100 = 5 is at least 4 steps, so a buy of 2 lots goes at
            // the bid of 100.
            Assert.Equal(new object[] { CfgBelbeNor.Buy, 100.0, 2.0 }, new object[] { limit.Operation, limit.Price, limit.Quantity });
            // рыночный инструмент - только после исполнения лимитной заявки
            Assert.Empty(Orders("GAZP"));
        }

        [Fact]
        public void LimitOrderFilled_HedgesTheMarketInstrument()
        {
            Quote("SBER", 100, 105);
            // предложение дошло до цены заявки - она исполнена
            Quote("SBER", 99, 100);

            // шорт 1 лот (2 лота лимитного * 1/2) по спросу 200 минус 2 шага проскальзывания
            var hedge = Orders("GAZP").Single();
            // The price is 200 - 2 steps × 1 = 198.
            Assert.Equal(new object[] { CfgBelbeNor.Sell, 198.0, 1.0, "A1", "C1" }, new object[] { hedge.Operation, hedge.Price, hedge.Quantity, hedge.Account, hedge.ClientCode });
        }

        [Fact]
        public void MarketInstrumentQuotedAfterTheRobotsFirstRun_IsHedged()
        {
            // рыночный LKOH терминал узнает после первого запуска логики (по котировке SBER)
            _logic.SymbolList.ListString = new List<string> { "LKOH" };
            // The gap of 103 - 100 = 3 is below 4 steps. This runs the logic before LKOH exists,
            // and the later gap of 5 opens the trade, giving a hedge at 300 - 2 = 298.
            Quote("SBER", 100, 103);
            Quote("LKOH", 300, 301);
            Quote("SBER", 100, 105);
            Quote("SBER", 99, 100);

            var hedge = Orders("LKOH").Single();
            Assert.Equal(new object[] { CfgBelbeNor.Sell, 298.0, 1.0 }, new object[] { hedge.Operation, hedge.Price, hedge.Quantity });
        }

        [Theory]
        [InlineData(true, 99, 100)]
        [InlineData(false, 105, 106)]
        public void LimitLegFilledAndHedged_QuotesThatMoveThePrice_SendNoFurtherEntry(bool isLong, double fillBid, double fillOffer)
        {
            // The fill quote reaches the entry price from the other side: an offer of 100 for a
            // long, a bid of 105 for a short.
            _logic.DirectionLim.ValueString = isLong ? CfgBelbeNor.DirectionLong : CfgBelbeNor.DirectionShort;
            Quote("SBER", 100, 105);
            Quote("SBER", fillBid, fillOffer);
            Assert.Single(Orders("GAZP"));

            // цена входа уходит от исполненной, выход не исполняется
            Quote("SBER", 98, 107);
            Quote("SBER", 97, 110);

            // одна заявка входа лимитного инструмента, ни повторной, ни нулевой
            Assert.Single(_robot.TradeList.ToArray(), t => t.Symbol == "SBER");
        }

        [Fact]
        public void SpreadConditionNotMet_SendsNothing()
        {
            // The gap of 3 steps is below the 4-step condition.
            Quote("SBER", 100, 103);

            Assert.Empty(_server.GetTableOrders());
        }

        [Fact]
        public void RobotList_IsSavedAndReadBack_WithNewGuids()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "m001_" + Path.GetRandomFileName())).FullName;
            var history = new History();
            var guid = _robot.GuidRobotItem = System.Guid.NewGuid();

            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { _robot }, dir, "robots.xml");
            var loaded = history.LoadBaseRobotModel(dir, "robots.xml").Single();

            Assert.Equal(new object[] { "P1", "SBER", "A1" }, new object[] { loaded.Name, loaded.Instrument, loaded.Account });
            Assert.Equal("SBER", loaded.ParamOptimizationsRobot.Single(p => p.NameParam == _logic.SymbolLim.NameParam).ValueString);
            // Loading assigns a new guid, so the guid is not kept.
            Assert.NotEqual(guid, loaded.GuidRobotItem);
        }

        [Fact]
        public void RobotList_ReadFromADamagedFile_IsNotTakenForAnEmptyList()
        {
            var parent = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "m001_" + Path.GetRandomFileName())).FullName;
            var dir = Path.Combine(parent, "save");
            var history = new History();
            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { _robot }, dir, "robots.xml");
            // файл роботов поврежден: обрезан на середине
            var file = Directory.GetFiles(parent, "*robots.xml", SearchOption.AllDirectories).Single();
            var text = File.ReadAllText(file);
            // Cutting the file in half leaves XML that cannot be parsed.
            File.WriteAllText(file, text.Substring(0, text.Length / 2));

            // пустой список при запуске модуля затер бы файл при выходе (ArbitrageMenuPlugin.Save)
            Assert.ThrowsAny<System.Exception>(() => history.LoadBaseRobotModel(dir, "robots.xml"));
        }

        [Fact]
        public void PairOpen_ReadBackAtStart_ClosesTheHedgeWhenTheLimitLegExits()
        {
            Quote("SBER", 100, 105);
            Quote("SBER", 99, 100);
            // хедж исполнен, выход лимитного инструмента работает
            Quote("GAZP", 199, 200);
            // The filled short hedge of 1 lot leaves a GAZP balance of -1.
            Assert.Equal(-1, _server.GetTablePositionShares().Single(p => p.Symbol == "GAZP").Balance);
            // сохранение при закрытии программы и загрузка при запуске (ModArbitrage.Save/Load)
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "m001_" + Path.GetRandomFileName())).FullName;
            new History().SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { _robot }, dir, "history.xml");
            // The old robot is stopped, so only the loaded one reacts to the quotes.
            _robot.IsRun = false;
            var robot = new History().LoadBaseRobotModel(dir, "history.xml").Single();
            new LogicModuls(_all).AddEvenForModuls(robot, null, new LogicPairTrade());
            robot.IsRun = true;

            // выход исполнен: робот закрывает и хедж
            Quote("SBER", 104, 106);
            Quote("SBER", 104, 106);
            Quote("GAZP", 201, 202);

            // Both positions must end flat.
            Assert.Equal(new[] { 0.0, 0.0 }, new[] { "SBER", "GAZP" }.Select(s => _server.GetTablePositionShares().Single(p => p.Symbol == s).Balance));
        }

        // QUIK: заявки уходят в trans2quik, таблицы приходят по DDE; tickers - лимитный и рыночные инструменты по 100/105
        static void OnQuik(string account, string[] tickers, System.Action<AllTerminals> run)
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "m001_" + Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(dir, "info.exe"), "");
            var all = new AllTerminals(null);
            var item = new QuikItem { Name = "Q1", TypeTerminal = QuikClass.NameQuik, IsUse = true, Path = dir, AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = account, ClientCode = account } } };
            var quik = all.AddTerminal(item);
            Assert.True(all.Connect(item));
            // The terminal is disconnected and its folder deleted even when run fails.
            try
            {
                foreach (var symbol in tickers)
                    QuikDde.Poke(Cfg.DdeChannelCurrentList, new object[] { "TICKER", "CLASSCODE", "PRICE_STEP", "BID", "OFFER" }, new object[] { symbol, "TQBR", 1, 100, 105 });
                run(all);
            }
            finally
            {
                quik.Disconnect();
                Directory.Delete(dir, true);
            }
        }

        // лимитный инструмент в direction qty лотов, рыночные - в legDirection по 1 лоту с проскальзыванием 2 шага
        static LogicPairTrade PairOnQuik(AllTerminals all, BaseRobotModel robot, string direction, string legDirection, params string[] legs)
        {
            var logic = new LogicPairTrade();
            logic.MarketLim.ValueString = logic.ClassCodeLim.ValueString = "TQBR";
            logic.SymbolLim.ValueString = robot.Instrument;
            logic.DirectionLim.ValueString = direction;
            logic.QtyLim.Value = logic.QtyLim.ValueInt = 2;
            logic.ClientCodeMarket.ValueString = logic.AccountMarket.ValueString = robot.Account;
            // Each per-leg list has one entry per leg, so they line up by index.
            logic.ClassCodeList.ListString = legs.Select(l => "TQBR").ToList();
            logic.SymbolList.ListString = legs.ToList();
            logic.DirectionList.ListString = legs.Select(l => legDirection).ToList();
            logic.QtyList.ListDouble = legs.Select(l => 1.0).ToList();
            logic.SlippageList.ListInt = legs.Select(l => 2).ToList();
            logic.ConditionLimOpenList.ListString = new List<string>();
            logic.ConditionLimCloseList.ListString = new List<string>();
            new LogicModuls(all).AddEvenForModuls(robot, null, logic);
            return logic;
        }

        // другой участник исполняет заявку робота по DDE
        static void FillOnQuik(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, int id, string ticker, string operation, double price, string client)
        {
            // TRANS_ID carries the robot's order number, which ties the row to its order. A
            // BALANCE of 0 marks it fully filled.
            QuikDde.Poke(Cfg.DdeChannelOrders, new object[] { "ORDER_ID", "TRANS_ID", "TICKER", "PRICE", "QUANTITY", "BALANCE", "CLIENTCODE" },
                new object[] { id, System.Convert.ToDouble(trade.OpenTradeModel.Number), ticker, price, 2, 0, client });
            // The deal id is order id + 4000, so it never equals an order id used in these tests.
            QuikDde.Poke(Cfg.DdeChannelDealsList, new object[] { "TRADE_ID", "ORDER_ID", "TICKER", "OPERATION", "PRICE", "QUANTITY", "CLIENTCODE" },
                new object[] { id + 4000, id, ticker, operation, price, 2, client });
        }

        [Fact]
        public void LimitLegFilled_SendsEveryHedgeLeg_WhileTheFirstRests_OnQuik()
        {
            OnQuik("C1", new[] { "MTSS", "AFLT", "ALRS" }, all =>
            {
                // лимитный MTSS в шорт 2 лота, рыночные AFLT и ALRS в лонг по 1 лоту
                var robot = new BaseRobotModel { Name = "P2", Account = "C1", ClientCode = "C1", Instrument = "MTSS", TypeClassCode = "TQBR", TypeRobot = ConfigTermins.TypeRobotDebug };
                var logic = PairOnQuik(all, robot, CfgBelbeNor.DirectionShort, CfgBelbeNor.DirectionLong, "AFLT", "ALRS");
                // The limit sell of 2 at 105 is placed directly, since no open condition is set.
                logic.ShortAtLimit(new FinInfoInstrument { Seccode = "MTSS", ClassCode = "TQBR" }, 0, 105, 2, "limit");
                var limit = robot.TradeList.Single();
                robot.IsRun = true;

                // другой участник покупает 2 лота: продажа робота исполнена, заявки ног никто не исполняет
                FillOnQuik(limit, 5101, "MTSS", "S", 105, "C1");

                // DDE rows arrive asynchronously, so the test waits for three numbered orders: the
                // limit and the two legs.
                WaitFor(() => robot.TradeList.ToArray().Count(t => t.OpenTradeModel.Number != null) == 3);
                Assert.Equal(new[] { "MTSS", "AFLT", "ALRS" }, robot.TradeList.Select(t => t.Symbol));
                // Each leg buys 1 lot at the offer of 105 + 2 steps = 107.
                Assert.All(robot.TradeList.Skip(1), t => Assert.Equal((CfgBelbeNor.Buy, 1.0, 107.0), (t.OpenTradeModel.Operation, t.OpenTradeModel.Quantity, t.OpenTradeModel.Price)));
            });
        }

        [Fact]
        public void QuotesChangedAfterTheRobotsFirstRun_PriceTheHedge_OnQuik()
        {
            OnQuik("C7", new[] { "PHOR", "TATN" }, all =>
            {
                // лимитный PHOR в лонг 2 лота, рыночный TATN в шорт 1 лот
                var robot = new BaseRobotModel { Name = "P3", Account = "C7", ClientCode = "C7", Instrument = "PHOR", TypeClassCode = "TQBR", TypeRobot = ConfigTermins.TypeRobotDebug };
                PairOnQuik(all, robot, CfgBelbeNor.DirectionLong, CfgBelbeNor.DirectionShort, "TATN");
                robot.IsRun = true;
                // робот запущен и ставит лимитную заявку по спросу 100
                QuikDde.Poke(Cfg.DdeChannelCurrentList, new object[] { "TICKER", "CLASSCODE", "PRICE_STEP", "BID", "OFFER" }, new object[] { "PHOR", "TQBR", 1, 100, 105 });
                WaitFor(() => robot.TradeList.ToArray().Any(t => t.OpenTradeModel.Number != null));
                var limit = robot.TradeList.Single();

                // QUIK присылает новую строку котировок TATN, затем покупка робота исполнена
                QuikDde.Poke(Cfg.DdeChannelCurrentList, new object[] { "TICKER", "CLASSCODE", "PRICE_STEP", "BID", "OFFER" }, new object[] { "TATN", "TQBR", 1, 210, 211 });
                FillOnQuik(limit, 5201, "PHOR", "B", 100, "C7");

                // хедж - по новому спросу 210 минус 2 шага
                WaitFor(() => robot.TradeList.ToArray().Count(t => t.OpenTradeModel.Number != null) == 2);
                var hedge = robot.TradeList.Last().OpenTradeModel;
                // The hedge uses the TATN bid that arrived after the start, 210 - 2 = 208, not a
                // quote taken earlier.
                Assert.Equal((CfgBelbeNor.Sell, 1.0, 208.0), (hedge.Operation, hedge.Quantity, hedge.Price));
            });
        }
    }
}
