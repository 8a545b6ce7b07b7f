using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using Adapter.Plaza2;
using Adapter.Plaza2.Model;
using Adapter.Quik;
using Adapter.TransaqConnector;
using Adapter.TransaqConnector.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using ExchangeServer;
using ModulArbitrage.Config;
using ModulArbitrage.Logic;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;
using ru.micexrts.cgate;
using Xunit;
using static TerminalTestHelpers;
using ExmoEndPoints = Adapter.CryptoMarket.CryptoExmo.EndPoints;

namespace Tests.AdapterTests
{
    /// <summary>
    /// Позиция робота и позиции его скрипта - одна у всех коннекторов (AbstractTerminal.SetRobotPosition):
    /// количество, сторону дают IsLong/IsShort. Ее читает парный робот модуля ModulArbitrage.
    /// </summary>
    public class RobotPositionTests
    {
        /// <summary>
        /// The hedge must buy the market instrument at MarketOffer or higher.
        /// </summary>
        const double Bid = 100, Offer = 105, MarketBid = 200, MarketOffer = 201;

        static ObservableCollection<AccountsPair> Pairs(string account, string clientCode) =>
            new ObservableCollection<AccountsPair> { new AccountsPair { Account = account, ClientCode = clientCode } };

        /// <summary>
        /// Коннектор со своей заглушкой из stubs/: подключение из списка терминалов, котировки, встречная сделка
        /// </summary>
        abstract class Venue : IDisposable
        {
            public readonly AllTerminals All = new AllTerminals(null);
            public AbstractTerminal Terminal;
            /// <summary>
            /// These are QUIK's values. Other venues overwrite them before calling Connect.
            /// </summary>
            public string Account = "C1", ClientCode = "C1", ClassCode = "TQBR", Limit = "SBER", Market = "GAZP";

            protected void Connect(ITerminalInfo item)
            {
                // AddTerminal returns the terminal that Dispose later disconnects.
                Terminal = All.AddTerminal(item);
                Assert.True(All.Connect(item));
            }

            public abstract void Quote(string symbol, double bid, double offer);

            /// <summary>Другой участник покупает 2 лота по предложению: исполнена продажа робота</summary>
            public abstract void TakeLimitLeg(TradesOpen trade);

            public virtual void Dispose() => Terminal.Disconnect();
        }

        // QUIK: заявка уходит в trans2quik, таблицы терминала приходят по DDE
        class QuikVenue : Venue
        {
            readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "quik-" + Guid.NewGuid().ToString("N"))).FullName;

            public QuikVenue()
            {
                File.WriteAllText(Path.Combine(_dir, "info.exe"), "");
                Connect(new QuikItem { Name = "Q1", TypeTerminal = QuikClass.NameQuik, IsUse = true, Path = _dir, AccountsPairs = Pairs(Account, ClientCode) });
            }

            public override void Quote(string symbol, double bid, double offer) => QuikDde.Poke(Cfg.DdeChannelCurrentList,
                new object[] { "TICKER", "CLASSCODE", "PRICE_STEP", "BID", "OFFER" }, new object[] { symbol, ClassCode, 1, bid, offer });

            public override void TakeLimitLeg(TradesOpen trade)
            {
                // Order 5001 carries the robot's transaction id, quantity 2 and balance 0, so it
                // is fully filled. The deal that sells 2 at Offer follows it.
                QuikDde.Poke(Cfg.DdeChannelOrders,
                    new object[] { "ORDER_ID", "TRANS_ID", "TICKER", "PRICE", "QUANTITY", "BALANCE", "CLIENTCODE" },
                    new object[] { 5001, Convert.ToDouble(trade.OpenTradeModel.Number), Limit, Offer, 2, 0, ClientCode });
                QuikDde.Poke(Cfg.DdeChannelDealsList,
                    new object[] { "TRADE_ID", "ORDER_ID", "TICKER", "OPERATION", "PRICE", "QUANTITY", "CLIENTCODE" },
                    new object[] { 9001, 5001, Limit, "S", Offer, 2, ClientCode });
            }

            public override void Dispose()
            {
                base.Dispose();
                Directory.Delete(_dir, true);
            }
        }

        // TRANSAQ: сервер-заглушка сводит заявки робота и другого клиента
        class TransaqVenue : Venue
        {
            TransaqConnectorClass TrCon => (TransaqConnectorClass)Terminal;

            public TransaqVenue()
            {
                // свои инструменты: заявки остаются на сервере заглушки, общем для всех тестов
                Limit = "MGNT";
                // Different instruments from SBER and GAZP, so orders left on the shared stub
                // server by other tests do not match these.
                Market = "LKOH";
                TxmlConnectorStandIn.Build();
                Connect(new TrConItem { Name = "tr1", Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900, IsUse = true, AccountsPairs = Pairs(Account, ClientCode) });
            }

            // котировки сервер считает по книге заявок: другой клиент ставит покупку по bid и продажу по offer
            public override void Quote(string symbol, double bid, double offer)
            {
                Other(symbol, 'B', bid, 1);
                Other(symbol, 'S', offer, 1);
                // The security appears only after the book has orders on it.
                WaitFor(() => TrCon.GetSecurity(symbol, ClassCode) != null);
            }

            // запущенный робот подписывает котировки своих ног при изменении таблиц; затем другой клиент покупает
            // и продажу другого клиента по этой цене, стоящую в очереди первой
            public override void TakeLimitLeg(TradesOpen trade)
            {
                Quote(Market, MarketBid, MarketOffer);
                // The hedge needs the market offer before the limit leg fills.
                WaitFor(() => TrCon.GetSecurity(Market, ClassCode)?.Offer == MarketOffer);
                // Buying 3 = 1 lot from the other client's sale at Offer placed by Quote, which
                // stands first in the queue, plus the robot's 2.
                Other(Limit, 'B', Offer, 3);
            }

            void Other(string symbol, char side, double price, int qty) => TxmlConnectorStandIn.NewOrder(TrCon, ClassCode, symbol, "OTHER", side, price, qty);
        }

        // Plaza2: другой участник торгует через свое подключение к роутеру CGate
        class Plaza2Venue : Venue
        {
            readonly Connection _other = new Connection("router");
            readonly Publisher _publisher;

            public Plaza2Venue()
            {
                ClassCode = ConfigTermins.ClasscodeSpbfut;
                Limit = "SRZ9";
                Market = "GZZ9";
                var item = new CgateItem { Name = "P1", TypeTerminal = Plaza2.NamePlaza2, IsUse = true, Path = "router", AccountsPairs = Pairs(Account, ClientCode) };
                Connect(item);
                // The second connection opens only after the connector is connected.
                WaitFor(() => item.IsConnect);
                _other.Open("");
                _publisher = new Publisher(_other, "p2mq://FORTS_SRV");
                _publisher.Open("");
            }

            void Order(string symbol, int dir, double price, int amount)
            {
                var msg = _publisher.NewMessage(MessageKeyType.KeyName, "FutAddOrder");
                msg["client_code"] = "OTHER"; msg["isin"] = symbol; msg["dir"] = dir; msg["amount"] = amount;
                // Invariant culture keeps the decimal separator a dot on any locale.
                msg["price"] = price.ToString(CultureInfo.InvariantCulture); msg["ext_id"] = 1;
                _publisher.Post(msg, PublishFlag.NeedReply);
            }

            // Потоки заглушки не несут котировок: заявка на покупку другого участника - спрос, строка
            // инструмента, которую она открывает, получает котировку от теста
            public override void Quote(string symbol, double bid, double offer)
            {
                Order(symbol, 1, bid, 1);
                ISecurity row = null;
                // ждем по копии списка: поток заглушки добавляет строку, пока тест ждет
                WaitFor(() => (row = Terminal.GetTableCurrentParam().FirstOrDefault(s => s.Seccode == symbol)) != null);
                // The cast throws if the row is not a SecurityCGate.
                var security = (SecurityCGate)row;
                security.Bid = bid;
                security.Offer = offer;
            }

            public override void TakeLimitLeg(TradesOpen trade) => Order(Limit, 1, Offer, 2);

            public override void Dispose()
            {
                base.Dispose();
                _publisher.Close();
                _other.Close();
            }
        }

        // Криптобиржа: заявка исполняется, когда котировка ее пересекает
        class ExchangeVenue : Venue
        {
            readonly ExmoServer _server = new ExmoServer(ExmoEndPoints.UserInfo, ExmoEndPoints.NewOrder, ExmoEndPoints.CancelOrder,
                ExmoEndPoints.UserOpenOrders, ExmoEndPoints.UserTrades, ExmoEndPoints.Withdraw, ExmoEndPoints.DepositAdress);

            public ExchangeVenue()
            {
                Account = "pub";
                ClientCode = "sec";
                ClassCode = "Exmo";
                Limit = "BTC_USD";
                Market = "ETH_USD";
                // The BTC balance covers the 2-lot short of BTC_USD. The USD balance covers the
                // ETH_USD buy.
                _server.Market.Deposit("pub", "sec", "USD", 10000);
                _server.Market.Deposit("pub", "sec", "BTC", 10);
                // коннектор подключается, когда биржа дает котировки
                Quote(Limit, Bid, Offer);
                Connect(new QuikItem { TypeTerminal = ClassCode, Name = "Exmo pub", Path = _server.Url, IsUse = true, AccountsPairs = Pairs(Account, ClientCode) });
            }

            // котировка, которую коннектор прочел при опросе биржи
            public override void Quote(string symbol, double bid, double offer)
            {
                // The symbol is split as "BTC_USD" into "BTC" and "USD", so it must be two
                // 3-letter codes joined at index 3.
                _server.Market.Quote(symbol, symbol.Substring(0, 3), symbol.Substring(4), (decimal)bid, (decimal)offer);
                // Terminal is null while the constructor quotes before Connect, so there is
                // nothing to wait for.
                if (Terminal != null)
                    WaitFor(() => Terminal.GetSecurity(symbol, null)?.Bid == bid);
            }

            /// <summary>
            /// The bid rises to Offer and crosses the robot's sale at Offer.
            /// </summary>
            public override void TakeLimitLeg(TradesOpen trade) => Quote(Limit, Offer, Offer);

            public override void Dispose()
            {
                base.Dispose();
                _server.Dispose();
            }
        }

        static Venue Open(string connector)
        {
            switch (connector)
            {
                case "Quik": return new QuikVenue();
                case "Transaq": return new TransaqVenue();
                case "Plaza2": return new Plaza2Venue();
                // Any name other than the three above opens the exchange venue.
                default: return new ExchangeVenue();
            }
        }

        // лимитный инструмент в шорт 2 лота, рыночный в лонг 1 лот с проскальзыванием 2 шага; лимитная
        // позиция закрывается только при большой прибыли
        static LogicPairTrade PairLogic(Venue venue)
        {
            var logic = new LogicPairTrade();
            logic.MarketLim.ValueString = logic.ClassCodeLim.ValueString = venue.ClassCode;
            logic.SymbolLim.ValueString = venue.Limit;
            logic.DirectionLim.ValueString = CfgBelbeNor.DirectionShort;
            // Value and ValueInt are both set; the same goes for both lists of ValueLimCloseList.
            logic.QtyLim.Value = logic.QtyLim.ValueInt = 2;
            logic.ClientCodeMarket.ValueString = venue.ClientCode;
            logic.AccountMarket.ValueString = venue.Account;
            logic.ClassCodeList.ListString = new List<string> { venue.ClassCode };
            logic.SymbolList.ListString = new List<string> { venue.Market };
            logic.DirectionList.ListString = new List<string> { CfgBelbeNor.DirectionLong };
            logic.QtyList.ListDouble = new List<double> { 1 };
            logic.SlippageList.ListInt = new List<int> { 2 };
            logic.ConditionLimOpenList.ListString = new List<string>();
            logic.ConditionLimCloseList.ListString = new List<string> { CfgModulArbitrage.ConditionPairTradeProfit };
            // A profit of 1000 is never reached here, so the limit position stays open.
            logic.ValueLimCloseList.ListDouble = new List<double> { 1000 };
            logic.ValueLimCloseList.ListInt = new List<int> { 1000 };
            return logic;
        }

        public static TheoryData<string> Connectors => new TheoryData<string> { "Quik", "Transaq", "Plaza2", "Exchange" };

        [Theory]
        [MemberData(nameof(Connectors))]
        public void PairRobot_HedgesItsFilledLimitLeg_OnEveryConnector(string connector)
        {
            using (var venue = Open(connector))
            {
                venue.Quote(venue.Limit, Bid, Offer);
                venue.Quote(venue.Market, MarketBid, MarketOffer);
                var robot = new BaseRobotModel
                {
                    Name = "P1", Account = venue.Account, ClientCode = venue.ClientCode, Instrument = venue.Limit,
                    TypeClassCode = venue.ClassCode, TypeRobot = ConfigTermins.TypeRobotDebug
                };
                var logic = PairLogic(venue);
                // The logic is bound to the robot before its script places the limit order.
                new LogicModuls(venue.All).AddEvenForModuls(robot, null, logic);
                // лимитная нога: скрипт робота продает по предложению, затем робот запускается
                logic.ShortAtLimit(new FinInfoInstrument { Seccode = venue.Limit, ClassCode = venue.ClassCode }, 0, Offer, 2, "limit");
                // The script's sale of 2 at Offer is the robot's only trade so far.
                var limit = robot.TradeList.Single();
                // The robot runs only after the limit order exists.
                robot.IsRun = true;

                venue.TakeLimitLeg(limit);

                // покупка 1 лота рыночного инструмента (2 лота лимитной позиции * 1/2) не ниже предложения;
                // сделка робота появляется раньше, чем ее заявка ушла и получила номер
                TradesOpen hedge = null;
                // The list is read from a snapshot. The wait ends only when the hedge trade exists
                // and its order has a number.
                WaitFor(() => (hedge = robot.TradeList.ToArray().FirstOrDefault(t => t.Symbol == venue.Market))?.OpenTradeModel.Number != null);
                Assert.NotNull(hedge);
                // The sale of 2 fills, so the limit position is short 2.
                Assert.Equal((2.0, true), (limit.PositionTrade.Pos, limit.PositionTrade.IsShort));
                // исполненная заявка лимитной ноги не открывает ее снова, пока ее сделка не пришла
                Assert.Equal(new[] { venue.Limit, venue.Market }, robot.TradeList.Select(t => t.Symbol));
                var order = hedge.OpenTradeModel;
                Assert.Equal((CfgBelbeNor.Buy, 1.0), (order.Operation, order.Quantity));
                // A slippage of 2 steps lets the price be above MarketOffer, never below it.
                Assert.True(order.Price >= MarketOffer);
                Assert.NotNull(order.Number);
            }
        }

        [Fact]
        public void ScriptPosition_IsTheHeldQuantity_LongShortFlat_AndAFilledEntryWaitsForItsDeals()
        {
            var all = new AllTerminals(null);
            all.AddTerminal(new QuikItem { Name = "Q1", TypeTerminal = QuikClass.NameQuik, AccountsPairs = Pairs("C1", "C1") });
            var robot = new BaseRobotModel { Name = "R1", Account = "C1", ClientCode = "C1" };
            Position Trade(string operation, double opened, double closed)
            {
                // Only the side is set. Pos is left for UpdateRobot to compute.
                var position = new Position { IsLong = operation == CfgBelbeNor.Buy, IsShort = operation != CfgBelbeNor.Buy };
                var trade = new TradesOpen { Symbol = "SBER", Operation = operation, PositionTrade = position };
                if (opened > 0)
                    trade.Deals.Add(new DealsOpenClose { Direction = ConfigTermins.OpenPos, QuantityDeal = opened, PriceDeal = 100 });
                if (closed > 0)
                    trade.Deals.Add(new DealsOpenClose { Direction = ConfigTermins.ClosePos, QuantityDeal = closed, PriceDeal = 101 });
                robot.TradeList.Add(trade);
                return position;
            }
            var bought = Trade(CfgBelbeNor.Buy, 2, 0);
            var sold = Trade(CfgBelbeNor.Sell, 3, 0);
            var roundTrip = Trade(CfgBelbeNor.Buy, 1, 1);
            // заявка исполнена, ее сделка еще не пришла
            var awaited = Trade(CfgBelbeNor.Buy, 0, 0);
            // The order is filled, but with no deals the trade still holds 0.
            robot.TradeList.Last().StatusOpen = ConfigTermins.Performed;

            all.UpdateRobot(robot);

            Assert.Equal((2.0, 3.0, 0.0), (bought.Pos, sold.Pos, roundTrip.Pos));
            Assert.Equal((0.0, true), (awaited.Pos, awaited.EntryIsActive));
            // 2 - 3 + 0 + 0 = -1: bought 2, sold 3, the round trip is flat, and the awaited trade
            // holds nothing.
            Assert.Equal(-1, robot.CurPosition);
        }

        // Стратегия: без позиции ставит лимитный вход (покупка 2 по 99 или продажа 1 по 101), с позицией закрывает ее по рынку
        class LimitInMarketOut : Script
        {
            public bool IsLong;

            public override void Execute()
            {
                var open = GetPositon();
                if (open.Count == 0 && IsLong) BuyAtLimit(IndexBar, 99, 2, "in");
                else if (open.Count == 0) ShortAtLimit(IndexBar, 101, 1, "in");
                else if (IsLong) SellAtMarket(IndexBar, open[0], "out");
                else CoverAtMarket(IndexBar, open[0], "out");
            }
        }

        [Theory]
        [InlineData(true, 2)]
        [InlineData(false, -1)]
        public void RobotSavedWithAWorkingEntry_GetsItsPositionWhenTheEntryFillsAfterTheRestart_AndExits(bool isLong, double filled)
        {
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = Pairs("A1", "C1") });
            server.Connect();
            // Each quote comes at a new minute, so with a 1-minute timeframe it opens a new bar.
            void Quote(double price, int minute) => server.AddSecurity(server.GetTableCurrentParam(), new HistoryQuote { Seccode = "MTSS", ClassCode = "TQBR", LastPrice = price, TimeLastChange = new DateTime(2024, 1, 1, 10, minute, 0) });
            BaseRobotModel Start(BaseRobotModel robot)
            {
                robot.ScriptRobot = new LimitInMarketOut { IsLong = isLong };
                new LogicModuls(all).SetLogRobotOnandOff("Робот загружен", robot, false);
                return robot;
            }
            var before = Start(new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "MTSS", TypeClassCode = "TQBR", Timeframe = 1, TypeTimeframe = CfgBelbeNor.TypeTimeFrameMinutes, IsRun = true });
            // At 100 neither the buy at 99 nor the short at 101 fills.
            Quote(100, 0);

            // выход из программы с работающей заявкой входа (она остается у брокера) и запуск; затем вход исполняется
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rp-" + Guid.NewGuid().ToString("N"))).FullName;
            // The robot is saved while its entry order is still working.
            new ModulSolution.Config.History().SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { before }, dir, DataRobots.NameFileRobots);
            // The saved instance is stopped, so later quotes act only on the loaded robot.
            before.IsRun = false;
            var robot = Start(new ModulSolution.Config.History().LoadBaseRobotModel(dir, DataRobots.NameFileRobots).Single());
            // 98 crosses the buy of 2 at 99, giving 2. 102 crosses the short of 1 at 101, giving
            // -1.
            Quote(isLong ? 98 : 102, 1);
            Assert.Equal(filled, robot.CurPosition);
            // The next bar has a position, so the script exits at market.
            Quote(100, 2);

            var entry = isLong ? CfgBelbeNor.Buy : CfgBelbeNor.Sell;
            var exit = isLong ? CfgBelbeNor.Sell : CfgBelbeNor.Buy;
            // выход по сигналу скрипта, как без перезапуска
            Assert.Equal(new[] { entry, exit }, server.GetTableOrders().Take(2).Select(o => o.Operation));
            // Orders are entry then exit, with no second entry, and the position returns to 0.
            Assert.Equal((CfgBelbeNor.Performed, 0.0), (robot.TradeList[0].StatusClose, robot.CurPosition));
        }
    }
}
