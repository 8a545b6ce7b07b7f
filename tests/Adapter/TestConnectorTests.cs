using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using Adapter.Model.Tables;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using Xunit;

namespace Tests.AdapterTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with its own AllTerminals,
    /// server, robot and a SBER quote of 99/101.
    /// </summary>
    public class TestConnectorTests
    {
        // Инструмент с котировкой и настройки терминала, которые программа получает от коннекторов и окна настроек
        class SecurityRow : ISecurity
        {
        public string Isin { get; set; } public string Seccode { get; set; } public string ShortName { get; set; }
        public string ClassCode { get; set; } public int Accuracy { get; set; } public double MinAmount { get; set; }
        public double MaxAmount { get; set; } public double MinStep { get; set; } public double MaxPrice { get; set; }
        public double MinPrice { get; set; } public double LastPrice { get; set; } public double LastChangePercent { get; set; }
        public double ClosePrice { get; set; } public double OpenPrice { get; set; } public double GoSell { get; set; }
        public double GoBuy { get; set; } public double PointCost { get; set; } public string TradingStatus { get; set; }
        public string Status { get; set; } public bool IsTrade { get; set; } public double LotSize { get; set; }
        public double Bid { get; set; } public double Offer { get; set; } public DateTime TimeLastChange { get; set; }
        public double PriceQuotation { get; set; } public double TheorPrice { get; set; } public string BaseActive { get; set; }
        public string TypeOption { get; set; } public double Strike { get; set; } public double Volatility { get; set; }
        public DateTime DateExpire { get; set; } public double PrevLastPrice { get; set; } public string LastNumberTrade { get; set; }
        public Dictionary<string, object> DicValue { get; set; } public int NumBids { get; set; } public int NumOffers { get; set; }
        public int NumTrades { get; set; } public double VolatToday { get; set; } public DateTime NextCoupon { get; set; }
        public DateTime MatDate { get; set; } public int CouponPeriod { get; set; } public double Yield { get; set; }
        public double Duration { get; set; } public double Accuedint { get; set; } public double SecFaceValue { get; set; }
        public double CouponValue { get; set; } public string SecType { get; set; } public string QuotesBasis { get; set; }
        public string TypePriceBond { get; set; } public int DaysToMatDateBond { get; set; } public double MinNational { get; set; }
        public bool IsCrypto { get; set; }
        }

        readonly AllTerminals _all = new AllTerminals(null);
        readonly TestConnectorClass _server;
        readonly BaseRobotModel _robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1" };
        readonly ModulScriptModel _script;
        readonly FinInfoInstrument _fin = new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR" };

        public TestConnectorTests()
        {
            // The pair A1/C1 matches the robot's Account and ClientCode, which is how its orders
            // reach this server. Pairs like A2 or A9 find no terminal.
            var info = new TerminalRow { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = new ObservableCollection<AccountsPair>() };
            info.AccountsPairs.Add(new AccountsPair { Account = "A1", ClientCode = "C1" });
            _server = (TestConnectorClass)_all.AddTerminal(info);
            _server.Connect();
            // Starting quote: bid 99, offer 101, LastPrice (99 + 101) / 2 = 100.
            Quote(99, 101);
            // так модуль связывает команды скрипта робота с терминалами
            _robot.EventBaseScript.OnSomething += _all.SendTransaction;
            _script = new ModulScriptModel { RobotModel = _robot };
        }

        /// <summary>
        /// Each call replaces the SBER/TQBR quote. Resting orders and stops whose price the new
        /// quote reaches are filled at that moment.
        /// </summary>
        void Quote(double bid, double offer)
        {
            _server.AddSecurity(_server.GetTableCurrentParam(), new SecurityRow { Seccode = "SBER", ClassCode = "TQBR", Bid = bid, Offer = offer, LastPrice = (bid + offer) / 2 });
        }

        [Fact]
        public void RobotMarketOrder_FillsAgainstQuote_AndComesBackAsDealAndPosition()
        {
            // A market buy of 2 fills at the offer, 101.
            var pos = (Position)_script.BuyAtMarket(_fin, 1, 2, "enter");

            var trade = _robot.TradeList.Single();
            Assert.Equal(ConfigTermins.Performed, trade.StatusOpen);
            Assert.Equal(101, trade.Deals.Single().PriceDeal);
            Assert.Equal(2, _robot.CurPosition);
            Assert.Equal(101, pos.EntryPrice);
            Assert.False(pos.EntryIsActive);
            Assert.Equal(2, pos.Pos);
            Assert.Equal(2, ((PositionSharesModel)_all.PositionSharesList.Single()).Balance);
            // The robot's open number is the number of the order the terminal holds.
            Assert.Equal(trade.OpenNubmer, _all.Orders.Single().Number);
        }

        [Fact]
        public void LimitOrderThatDoesNotCross_Waits_FillsWhenQuoteCrosses_OrIsCancelled()
        {
            // Neither order crosses 99/101: the buy at 95 is under the offer and the short at 105
            // is over the bid. Both rest.
            var waiting = _script.BuyAtLimit(_fin, 1, 95, 1, "wait");
            var later = _script.ShortAtLimit(_fin, 1, 105, 3, "later");
            var trades = _robot.TradeList;
            Assert.All(trades, t => Assert.Equal(ConfigTermins.Active, t.StatusOpen));
            Assert.Equal(0, _robot.CurPosition);

            // Bid 106 reaches the short at 105. It fills at the bid, 106, not at its limit. The
            // buy at 95 is still under offer 107.
            Quote(106, 107);
            Assert.Equal(ConfigTermins.Performed, trades[1].StatusOpen);
            Assert.Equal(106, trades[1].OpenPrice);
            Assert.Equal(-3, _robot.CurPosition);

            _script.KillOrderOpen(2, waiting);
            Assert.Equal(ConfigTermins.Cancel, trades[0].StatusOpen);
            Assert.Equal(CfgStatusCancel, ((Position)waiting).EntryOrderStatus);
            // Offer 91 would have filled the buy at 95. No deal proves the cancelled order left
            // the book.
            Quote(90, 91);
            Assert.Empty(trades[0].Deals);
        }

        /// <summary>
        /// The position reports its order status in BelbeNor's enum, not in ConfigTermins like the
        /// trade.
        /// </summary>
        static readonly BelbeNor.Config.CfgBelbeNor.EnumStatusOrders CfgStatusCancel = BelbeNor.Config.CfgBelbeNor.EnumStatusOrders.Canceled;

        [Fact]
        public void StopOrder_TriggersWhenPriceReachesIt_AndClosesThePosition()
        {
            var pos = (Position)_script.BuyAtMarket(_fin, 1, 2, "enter");
            // Bid 98 leaves the stop at 97 waiting. Quote 96/97 triggers it, and the exit fills at
            // bid 96, below the stop price.
            _script.SellAtStop(2, pos, 97, "stop");
            var trade = _robot.TradeList.Single();
            Assert.Equal(ConfigTermins.Active, trade.CloseStopOrderTradeModel.Status);

            Quote(98, 99);
            Assert.Equal(2, _robot.CurPosition);

            Quote(96, 97);
            Assert.Equal(ConfigTermins.Performed, trade.CloseStopOrderTradeModel.Status);
            Assert.Equal(ConfigTermins.Performed, trade.StatusClose);
            Assert.Equal(96, trade.ClosePrice);
            Assert.Equal(0, _robot.CurPosition);
            Assert.Equal(96, pos.ExitPrice);
            Assert.False(pos.ExitIsActive);
        }

        [Fact]
        public void StopBesideTakeProfit_ClosesWithItsOwnDeals_AndWithdrawsTheTakeProfit()
        {
            var pos = (Position)_script.BuyAtMarket(_fin, 1, 2, "enter");
            // Take at 110 and stop at 97 guard the same 2 lots. Whichever closes them has to
            // withdraw the other.
            _script.SellAtProfit(2, pos, 110, "take");
            _script.SellAtStop(2, pos, 97, "stop");
            var trade = _robot.TradeList.Single();

            Quote(96, 97);
            Assert.Equal(0, _robot.CurPosition);
            Assert.Equal((ConfigTermins.Performed, 96.0), (trade.StatusClose, trade.ClosePrice));
            Assert.Equal(ConfigTermins.Cancel, trade.CloseTradeModel.Status);

            // снятый тейк-профит не открывает позицию снова
            Quote(111, 112);
            Assert.Equal(0, _robot.CurPosition);
            Assert.Single(trade.Deals, d => d.Direction == ConfigTermins.ClosePos);
        }

        [Fact]
        public void TrailingProfitBesideTakeProfit_IsRefused_AndThePositionClosesOnce()
        {
            var pos = (Position)_script.BuyAtMarket(_fin, 1, 2, "enter");
            _script.SellAtProfit(2, pos, 110, "take");
            // A trailing profit is refused while the take at 110 exists. Quote 111 must then close
            // the 2 lots once, giving balance 0, not -2.
            _script.SellAtTrallingProfit(2, pos, 105, 2, false, "trail");

            Quote(111, 112);
            Assert.Equal(0, ((PositionSharesModel)_all.PositionSharesList.Single()).Balance);
            Assert.Equal(0, _robot.CurPosition);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RobotOrderOfZeroLots_IsCancelled_AndTheRobotDoesNotWaitOnIt(bool isStop)
        {
            // With true, the entry is a stop-type BuyGreater at 105; with false, a limit at 95.
            // Zero lots must end as Cancel in both cases.
            var pos = (Position)(isStop ? _script.BuyGreater(_fin, 1, 105, 0, "none") : _script.BuyAtLimit(_fin, 1, 95, 0, "none"));
            Assert.Equal((ConfigTermins.Cancel, false), (_robot.TradeList.Single().StatusOpen, pos.EntryIsActive));
        }

        [Fact]
        public void OrderOnCodeOfAnotherCase_Fills_AndShortPositionIsItsQuantity()
        {
            // инструмент робота хранит код заглавными (SIH6), сервер знает его как SiH6
            _server.AddSecurity(_server.GetTableCurrentParam(), new SecurityRow { Seccode = "SiH6", ClassCode = "SPBFUT", Bid = 80000, Offer = 80010 });
            var pos = (Position)_script.ShortAtMarket(new FinInfoInstrument { Seccode = "SiH6", ClassCode = "SPBFUT" }, 1, 2, "short");

            Assert.Equal(-2, _robot.CurPosition);
            // A short at market fills at bid 80000. Pos holds the quantity 2, with IsShort set,
            // while CurPosition is -2.
            Assert.Equal((2.0, true, 80000.0), (pos.Pos, pos.IsShort, pos.EntryPrice));
        }

        [Fact]
        public void ManualOrder_GoesToTheTerminalOfTheAccount_AndIsKilledByNumber()
        {
            var terminal = _all.GetTerminal(null, "A1", "C1");
            // A manual order bypasses the robot. The returned number is the key for the kill
            // below.
            var number = terminal.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = ConfigTermins.Limit,
                Account = "A1", ClientCode = "C1", Symbol = "SBER", ClassCode = "TQBR", Operation = 'S', Price = 120, Quantity = 5
            }, null);
            Assert.Equal(ConfigTermins.Active, _all.Orders.Single().Status);
            // A2/C1 is not among the server's account pairs.
            Assert.Null(_all.GetTerminal(null, "A2", "C1"));

            terminal.TransactionOrder(new ParamOfTransactionModel { TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = number }, null);
            Assert.Equal(ConfigTermins.Cancel, _all.Orders.Single().Status);
            Assert.Contains("TQBR", _all.GetClasscodeList());
            Assert.Equal(new[] { "C1" }, _all.GetClienCodes());
        }
    
        [Fact]
        public void ScriptAlert_GoesToNotices_AndRobotWithoutTerminalGetsMessage()
        {
            var alerts = new List<BelbeNor.CommonSettings.Notice.NoticeModel>();
            var messages = new List<string>();
            _all.OnAlertSignals += (type, notice) => alerts.Add(notice);
            _all.OnSomething += messages.Add;

            _script.SendAlert("внимание");
            Assert.Equal("внимание", alerts.Single().Comment);

            // A9/C9 belongs to no terminal. The order is dropped and a message naming the account
            // goes out instead.
            var stranger = new BaseRobotModel { Account = "A9", ClientCode = "C9" };
            stranger.EventBaseScript.OnSomething += _all.SendTransaction;
            new ModulScriptModel { RobotModel = stranger }.BuyAtMarket(_fin, 1, 1, "enter");
            Assert.Contains(messages, m => m.Contains("A9"));
            Assert.Empty(_all.Orders);
        }
    }
}
