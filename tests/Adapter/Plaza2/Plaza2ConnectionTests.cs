using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Adapter;
using Adapter.Config;
using Adapter.Plaza2;
using Adapter.Plaza2.Model;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using ru.micexrts.cgate;
using Xunit;
using static TerminalTestHelpers;

namespace Tests.AdapterTests
{
    /// <summary>
    /// Подключение Plaza2, как его ведут главное окно и окно AddNewTerminal: адрес роутера CGate в поле
    /// пути, флажки CGate, счета подключенного Plaza2; роботы торгуют через роутер CGate
    /// </summary>
    public class Plaza2ConnectionTests : IDisposable
    {
        // адрес роутера CGate на этой машине
        private const string Address = "p2tcp://127.0.0.1:4001;app_name=zenravo";

        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly List<AllTerminals> _started = new List<AllTerminals>();

        public void Dispose()
        {
            _started.SelectMany(all => all.Terminals).ToList().ForEach(t => t.Disconnect());
            Directory.Delete(_dir, true);
        }

        private AllTerminals Start()
        {
            var all = new AllTerminals(null) { PathSave = _dir };
            all.LoadTerminals();
            _started.Add(all);
            return all;
        }

        // подключенный Plaza2 со счетами роботов
        private static Plaza2 Connected(AllTerminals all, string name, params string[] accounts)
        {
            var item = new CgateItem
            {
                Name = name, TypeTerminal = Plaza2.NamePlaza2, IsUse = true, Path = Address,
                AccountsPairs = new ObservableCollection<AccountsPair>(accounts.Select(a => new AccountsPair { Account = a, ClientCode = a }))
            };
            var plaza2 = (Plaza2)all.AddTerminal(item);
            Assert.True(all.Connect(item));
            WaitFor(() => item.IsConnect);
            return plaza2;
        }

        // заявки (направление, цена) другого участника за роутером; соединение закрывает тест
        private static Action<int, double> OtherOrders(string client, string isin, int amount, out Connection connection)
        {
            connection = new Connection(Address);
            connection.Open("");
            var other = new Publisher(connection, "p2mq://FORTS_SRV");
            other.Open("");
            return (dir, price) =>
            {
                var msg = other.NewMessage(MessageKeyType.KeyName, "FutAddOrder");
                msg["client_code"] = client; msg["isin"] = isin; msg["dir"] = dir; msg["amount"] = amount;
                msg["price"] = price.ToString(CultureInfo.InvariantCulture); msg["ext_id"] = 1;
                other.Post(msg, PublishFlag.NeedReply);
            };
        }

        [Fact]
        public void ConnectionWithItsAddress_TakesAnAccountPlaza2Reports_TradesARobot_AndIsThereAfterRestart()
        {
            // брокер открыл клиента фирмы на бирже
            Router.Deposit("PZ7", 500000);
            var all = Start();

            // "Добавить Plaza2" (BtnAddPlaza2_Click); Save окна: имя, адрес из поля пути, флажки CGate
            var item = new CgateItem { TypeTerminal = Plaza2.NamePlaza2, IsUse = true, AccountsPairs = new ObservableCollection<AccountsPair>() };
            item.Name = "Plaza7";
            item.Path = Address;
            item.IsOrdersLog = true;
            item.IsTestPoligon = true;
            all.AddTerminal(item);
            all.SaveTerminals();
            var plaza2 = all.GetOrCreateTerminal(Plaza2.NamePlaza2).CurrentCgate;

            // "Подключить"; подключенный Plaza2 сообщает счета фирмы
            Assert.True(all.Connect(item));
            WaitFor(() => item.IsConnect && plaza2.FirmDictionary.ContainsKey("PZ7"));
            Assert.True(item.IsConnect);

            // редактирование (EditPlaza2): Load(CgateItem) предлагает счет из FirmDictionary/KindAccounts, Save кладет его в подключение
            var offered = new AccountsPair(false, "PZ7", plaza2.FirmDictionary["PZ7"], plaza2.KindAccounts["PZ7"], false);
            offered.AccountSys = offered.TypeClass;
            item.AccountsPairs.Add(offered);
            all.SaveTerminals();

            // покупка и продажа робота встречают заявки другого участника за роутером
            var OtherOrder = OtherOrders("OTHER7", "SIZ7", 3, out var otherConnection);
            // заявка исполнена раньше, чем приходит сделка: робот ждет цену сделки
            var script = Robot(all, "PZ7", out var robot);
            var pos = script.BuyAtLimit(new FinInfoInstrument { Seccode = "SIZ7", ClassCode = ConfigTermins.ClasscodeSpbfut }, 1, 91000, 3, "enter");
            var trade = robot.TradeList.Single();
            OtherOrder(2, 91000);
            WaitFor(() => trade.OpenPrice == 91000);
            Assert.Equal((ConfigTermins.Performed, 91000.0), (trade.StatusOpen, trade.OpenPrice));
            script.SellAtProfit(2, pos, 91500, "exit");
            OtherOrder(1, 91500);
            WaitFor(() => trade.ClosePrice == 91500);
            Assert.Equal((ConfigTermins.Performed, 91500.0), (trade.StatusClose, trade.ClosePrice));
            Assert.Equal(new[] { ConfigTermins.Buy, ConfigTermins.Sell }, plaza2.GetOrders().Where(o => o.ClientCode == "PZ7").Select(o => o.Operation));
            Assert.Equal(new[] { 273000.0, 274500.0 }, plaza2.GetTableDeals().Where(d => d.ClientCode == "PZ7").Select(d => d.Volume));
            otherConnection.Close();

            // выход из программы и следующий запуск: подключение с адресом, флажками и счетом подключается снова
            all.Disconnect(item);
            all.SaveTerminals();
            var next = Start();
            var restored = (CgateItem)next.GetTerminal(robot).ListTerminalInfo.Single();
            Assert.Equal(("Plaza7", Address, true, false, true), (restored.Name, restored.Path, restored.IsOrdersLog, restored.IsOption, restored.IsTestPoligon));
            Assert.Equal(ConfigTermins.ClasscodeSpbfut, restored.AccountsPairs.Single().AccountSys);
            Assert.True(next.Connect(restored));
            WaitFor(() => restored.IsConnect);
            Assert.True(restored.IsConnect);
        }

        [Fact]
        public void RobotOrderOfNoAmount_IsRefusedByTheExchange_AndNeverStandsInTheOrders()
        {
            var all = Start();
            var plaza2 = Connected(all, "Plaza8", "PZ8");

            var script = Robot(all, "PZ8", out var robot);
            var fin = new FinInfoInstrument { Seccode = "SIH8", ClassCode = ConfigTermins.ClasscodeSpbfut };
            script.BuyAtLimit(fin, 1, 80000, 0, "none");
            script.BuyAtLimit(fin, 1, 80000, 1, "one");
            // роутер отвечает на заявки по порядку: строка второй заявки приходит после ответа на первую
            WaitFor(() => plaza2.GetOrders().Any(o => o.ClientCode == "PZ8"));

            var order = Assert.Single(plaza2.GetOrders(), o => o.ClientCode == "PZ8");
            Assert.Equal((1.0, ConfigTermins.Active), (order.Quantity, order.Status));
            Assert.NotEqual(ConfigTermins.Performed, robot.TradeList[0].StatusOpen);
        }

        [Fact]
        public void RobotOnAMixedCaseCode_BuysAndSells_UnderTheCodeTheExchangeLists()
        {
            var all = Start();
            var plaza2 = Connected(all, "Plaza9", "PZ9");

            // другой участник ждет покупателя и продавца; биржа знает инструмент как SiU7
            var OtherOrder = OtherOrders("OTHER9", "SiU7", 3, out var otherConnection);
            OtherOrder(2, 91000);
            OtherOrder(1, 90000);
            WaitFor(() => plaza2.GetTableCurrentParam().Any(s => s.Seccode == "SiU7"));

            // инструмент робота хранит код заглавными (SIU7)
            var script = Robot(all, "PZ9", out var robot);
            var pos = script.BuyAtLimit(new FinInfoInstrument { Seccode = "SiU7", ClassCode = ConfigTermins.ClasscodeSpbfut }, 1, 91000, 3, "enter");
            var trade = robot.TradeList.Single();
            WaitFor(() => trade.OpenPrice == 91000);
            script.SellAtProfit(2, pos, 90000, "exit");
            // цену выхода и позицию робота одно обновление ставит по очереди
            WaitFor(() => trade.ClosePrice == 90000 && robot.CurPosition == 0);
            Assert.Equal((91000.0, 90000.0, 0.0), (trade.OpenPrice, trade.ClosePrice, robot.CurPosition));
            otherConnection.Close();
        }

        [Fact]
        public void RobotsOfTwoClientsOfTheConnection_TradingWithEachOther_BothGetTheDealAndPosition()
        {
            var all = Start();
            Connected(all, "Plaza10", "PZ10B", "PZ10S");
            var fin = new FinInfoInstrument { Seccode = "SIU0", ClassCode = ConfigTermins.ClasscodeSpbfut };

            // продавец ждет в книге, покупатель другого клиента той же фирмы его встречает
            var seller = Robot(all, "PZ10S", out var sellRobot);
            seller.ShortAtLimit(fin, 1, 90000, 2, "sell");
            var buyer = Robot(all, "PZ10B", out var buyRobot);
            buyer.BuyAtLimit(fin, 1, 90000, 2, "buy");

            WaitFor(() => buyRobot.CurPosition == 2 && sellRobot.CurPosition == -2);
            Assert.Equal((2.0, -2.0), (buyRobot.CurPosition, sellRobot.CurPosition));
            Assert.Equal(90000.0, sellRobot.TradeList.Single().OpenPrice);
        }

        [Fact]
        public void ConnectOnTheSecondRow_ConnectsThatRow_NotTheFirst()
        {
            var all = Start();
            CgateItem Row(string name) => new CgateItem { Name = name, TypeTerminal = Plaza2.NamePlaza2, IsUse = true, Path = Address, AccountsPairs = new ObservableCollection<AccountsPair>() };
            var first = Row("Plaza13");
            var second = Row("Plaza14");
            all.AddTerminal(first);
            all.AddTerminal(second);

            // "Подключить" на второй строке таблицы терминалов
            Assert.True(all.Connect(second));
            WaitFor(() => second.IsConnect || first.IsConnect);
            Assert.Equal((false, true), (first.IsConnect, second.IsConnect));
        }

        [Fact]
        public void RobotsStopExit_IsNotSentAtMarket_AndItsCancelLeavesTheLimitExitWorking()
        {
            var all = Start();
            var plaza2 = Connected(all, "Plaza6", "PZ6");
            var OtherOrder = OtherOrders("OTHER6", "SIM6", 1, out var otherConnection);
            var script = Robot(all, "PZ6", out var robot);
            script.Service = new DralaTec.Logic.ServicePropertiesModel { IsRealAction = true };
            var pos = script.BuyAtLimit(new FinInfoInstrument { Seccode = "SIM6", ClassCode = ConfigTermins.ClasscodeSpbfut }, 1, 90000, 1, "enter");
            OtherOrder(2, 90000);
            WaitFor(() => pos.Pos == 1);
            var trade = robot.TradeList.Single();

            // тейк-профит и стоп-лосс позиции; покупатель стоит выше стопа
            OtherOrder(1, 89950);
            script.SellAtProfit(2, pos, 90500, "take");
            script.SellAtStop(3, pos, 89000, "stop");
            WaitFor(() => trade.StatusClose == ConfigTermins.Active);
            Assert.Equal(1, pos.Pos);
            Assert.DoesNotContain(plaza2.GetTableDeals(), d => d.ClientCode == "PZ6" && d.Price == 89950);

            // снятие стоп-заявки не трогает работающий тейк-профит
            script.KillStopOrderClose(4, pos, "stop off");
            Thread.Sleep(300);
            all.UpdateRobot(robot);
            Assert.Equal(ConfigTermins.Active, trade.CloseTradeModel.Status);
            Assert.Equal(ConfigTermins.Active, plaza2.GetOrders().Single(o => o.ClientCode == "PZ6" && o.Price == 90500).Status);
            otherConnection.Close();
        }
    }
}
