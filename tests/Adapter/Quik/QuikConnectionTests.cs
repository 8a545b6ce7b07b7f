using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.Quik;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using Xunit;

namespace Tests.AdapterTests
{
    /// <summary>
    /// Подключения QUIK в таблице терминалов главного окна: "Подключить"/"Отключить" выбранного
    /// подключения через AllTerminals, заявки робота через его скрипт
    /// </summary>
    public class QuikConnectionTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly List<string> _alerts = new List<string>();
        private readonly AllTerminals _all;

        public QuikConnectionTests()
        {
            _all = new AllTerminals(null) { PathSave = _dir };
            _all.OnAlertSignals += (type, notice) => _alerts.Add(notice.Comment);
        }

        public void Dispose()
        {
            // подключения QUIK хранятся в общих настройках программы: тест убирает свои
            foreach (var terminal in _all.Terminals)
            {
                terminal.Disconnect();
                terminal.ListTerminalInfo.ToList().ForEach(terminal.DelTerminalSetting);
            }
            Directory.Delete(_dir, true);
        }

        // подключение из окна подключения QUIK; терминал есть, если в его папке лежит info.exe
        private QuikItem AddRow(string name, string account, bool hasTerminal)
        {
            var path = Directory.CreateDirectory(Path.Combine(_dir, name)).FullName;
            if (hasTerminal)
                File.WriteAllText(Path.Combine(path, "info.exe"), "");
            var item = new QuikItem
            {
                Name = name, TypeTerminal = QuikClass.NameQuik, IsUse = true, Path = path,
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = account, ClientCode = account } }
            };
            _all.AddTerminal(item);
            return item;
        }

        // покупка робота, чьи команды скрипта идут в AllTerminals
        private TradesOpen Buy(string account, out BaseRobotModel robot)
        {
            robot = new BaseRobotModel { Name = "R" + account, Account = account, ClientCode = account };
            robot.EventBaseScript.OnSomething += _all.SendTransaction;
            new ModulScriptModel { RobotModel = robot }.BuyAtLimit(new FinInfoInstrument { Seccode = "SBER", ClassCode = "TQBR" }, 1, 250.5, 3, "enter");
            return robot.TradeList.Single();
        }

        [Fact]
        public void ConnectOnOneRow_ConnectsOnlyThatRowWithItsNotice_AndItsRobotsBuyComesBackAsOrderAndDeal()
        {
            var good = AddRow("Quik1", "L01", true);
            var empty = AddRow("Quik2", "L02", false);

            Assert.True(_all.Connect(good));
            Assert.False(_all.Connect(empty));
            Assert.Equal((true, false), (good.IsConnect, empty.IsConnect));
            Assert.Equal(new[] { ConfigTermins.NoticeConnect + ": Quik Quik1" }, _alerts);

            var trade = Buy("L01", out var robot);
            Assert.Equal(ConfigTermins.Active, trade.StatusOpen);
            QuikDde.Poke(Cfg.DdeChannelOrders,
                new object[] { "ORDER_ID", "TRANS_ID", "TICKER", "PRICE", "QUANTITY", "BALANCE", "CLIENTCODE" },
                new object[] { 5001, Convert.ToDouble(trade.OpenTradeModel.Number), "SBER", 250.5, 3, 0, "L01" });
            QuikDde.Poke(Cfg.DdeChannelDealsList,
                new object[] { "TRADE_ID", "ORDER_ID", "TICKER", "OPERATION", "PRICE", "QUANTITY", "CLIENTCODE" },
                new object[] { 9001, 5001, "SBER", "B", 250.5, 3, "L01" });
            Assert.Equal(("5001", 250.5, 3.0), (trade.OpenNubmer, trade.OpenPrice, robot.CurPosition));

            _all.Disconnect(empty);
            Assert.True(good.IsConnect);
            _all.Disconnect(good);
            Assert.False(good.IsConnect);
            Assert.Equal(ConfigTermins.NoticeDisconnect + ": Quik Quik1", _alerts.Last());
        }

        [Fact]
        public void OrderThatTrans2QuikRefuses_IsCancelledNotLeftActive()
        {
            var good = AddRow("Quik1", "L01", true);
            AddRow("Quik2", "L02", false);
            _all.Connect(good);
            _all.Disconnect(good);

            // после "Отключить" библиотека транзакцию не принимает
            Assert.Equal(ConfigTermins.Cancel, Buy("L01", out _).StatusOpen);
            // у подключения, которое не подключали, терминала нет
            Assert.Equal(ConfigTermins.Cancel, Buy("L02", out _).StatusOpen);
        }

        [Fact]
        public void RobotsStopExit_DoesNotTakeTheNumberOfItsWorkingLimitExit()
        {
            var good = AddRow("Quik1", "L01", true);
            Assert.True(_all.Connect(good));
            var trade = Buy("L01", out var robot);
            QuikDde.Poke(Cfg.DdeChannelOrders,
                new object[] { "ORDER_ID", "TRANS_ID", "TICKER", "PRICE", "QUANTITY", "BALANCE", "CLIENTCODE" },
                new object[] { 5002, Convert.ToDouble(trade.OpenTradeModel.Number), "SBER", 250.5, 3, 0, "L01" });
            var script = new ModulScriptModel { RobotModel = robot };

            // тейк-профит и стоп-лосс позиции: стоп-заявка не уходит заявкой без цены
            script.SellAtProfit(2, trade.PositionTrade, 260, "take");
            var take = trade.CloseTradeModel.Number;
            script.SellAtStop(3, trade.PositionTrade, 240, "stop");

            Assert.Equal((take, ConfigTermins.Active), (trade.CloseTradeModel.Number, trade.CloseTradeModel.Status));
            Assert.Equal(ConfigTermins.Cancel, trade.CloseStopOrderTradeModel.Status);
        }

        [Fact]
        public void LiveRobotsStopExit_IsRefusedWithOneNoticeABar_NotOnEveryRunOfItsScript()
        {
            var good = AddRow("Quik1", "L01", true);
            Assert.True(_all.Connect(good));
            var trade = Buy("L01", out var robot);
            var notices = new List<string>();
            _all.OnSomething += notices.Add;
            var candles = new CandlesSeries();
            for (var minute = 0; minute < 5; minute++)
                candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1, 10, minute, 0), Open = 250, High = 250, Low = 250, Close = 250 });
            var script = new ModulScriptModel { RobotModel = robot, Candles = candles, Service = new DralaTec.Logic.ServicePropertiesModel { IsRealAction = true } };

            // живой робот повторяет стоп-лосс при каждом запуске скрипта: дважды на баре 3, раз на баре 4
            foreach (var bar in new[] { 3, 3, 4 })
                script.SellAtStop(bar, trade.PositionTrade, 240, "stop");

            Assert.Equal(2, notices.Count(n => n.StartsWith("Quik: стоп-заявка")));
        }
    }
}
