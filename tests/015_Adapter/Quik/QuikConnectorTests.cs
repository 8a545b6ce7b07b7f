using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Adapter.Model;
using Adapter.Quik;
using BelbeNor.Table;
using NDde.Client;
using Xunit;

// Без QUIK: его таблицы приходят по DDE от клиента теста, библиотека trans2quik - ее заглушка
public class QuikConnectorTests
{
    private static QuikClass NewQuik(List<string> messages)
    {
        var quik = new QuikClass();
        quik.AddTerminalSetting(new QuikItem
        {
            Name = "Q1",
            TypeTerminal = QuikClass.NameQuik,
            Path = "/no/quik",
            AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "L01", ClientCode = "C1" } }
        });
        quik.OnTerminalMessage += (sender, e) => messages.Add(e.Message);
        return quik;
    }

    // Таблица в формате XlTable: размеры, затем ячейки по строкам
    private static void Poke(string topic, params object[][] rows)
    {
        var data = new List<byte>();
        void Block(int type, byte[] bytes)
        {
            data.AddRange(BitConverter.GetBytes((ushort)type));
            data.AddRange(BitConverter.GetBytes((ushort)bytes.Length));
            data.AddRange(bytes);
        }
        Block(16, BitConverter.GetBytes((ushort)rows.Length).Concat(BitConverter.GetBytes((ushort)rows[0].Length)).ToArray());
        foreach (var cell in rows.SelectMany(row => row))
        {
            if (cell is string text)
                Block(2, new[] { (byte)text.Length }.Concat(Encoding.ASCII.GetBytes(text)).ToArray());
            else
                Block(1, BitConverter.GetBytes(Convert.ToDouble(cell)));
        }
        using (var client = new DdeClient(Cfg.DdeServer, topic))
        {
            client.Connect();
            client.Poke("R1C1", data.ToArray(), 1);
        }
    }

    [Fact]
    public void DdeRowsBecomeSecuritiesOrdersDealsAndPositions()
    {
        var quik = NewQuik(new List<string>());
        quik.Connect();
        try
        {
            Poke(Cfg.DdeChannelCurrentList,
                new object[] { "TICKER", "CLASSCODE", "LOTSIZE", "PRICE_STEP" },
                new object[] { "SBER", "TQBR", 10, 0.01 });
            Poke(Cfg.DdeChannelOrders,
                new object[] { "ORDER_ID", "TRANS_ID", "TICKER", "PRICE", "QUANTITY", "BALANCE", "CLIENTCODE" },
                new object[] { 5001, 7, "SBER", 250.5, 3, 1, "C1" });
            Poke(Cfg.DdeChannelDealsList,
                new object[] { "TRADE_ID", "ORDER_ID", "TICKER", "OPERATION", "PRICE", "QUANTITY", "CLIENTCODE" },
                new object[] { 9001, 5001, "SBER", "B", 250.5, 2, "C1" });
            Poke(Cfg.DdeChannelPositionToClientAccount,
                new object[] { "FIRM_ID", "TICKER", "POSITION", "NET", "REAL_VARMARGIN" },
                new object[] { "SPBFUT", "SiZ4", 1, -2, 150 });
            // позиции по бумагам: колонки по порядку, без строки заголовка
            Poke(Cfg.DdeChannelLimiteToEmitent, new object[] { "MC01", "C1", 0, "GAZP", 0, 40, 0, 0, 0, 0 });

            var security = quik.GetSecurity("SBER", "TQBR");
            Assert.Equal(10, security.LotSize);
            Assert.Equal(0.01, security.MinStep);

            var order = Assert.Single(quik.GetTableOrders());
            Assert.Equal(("5001", "7", "SBER", 250.5, 3.0, 1.0), (order.Number, order.Id, order.Symbol, order.Price, order.Quantity, order.Balance));

            var deal = Assert.Single(quik.GetTableDeals());
            Assert.Equal(("9001", "5001", "B", 2.0), (deal.NumberTrade, deal.Order, deal.Operation, deal.Quantity));

            var future = Assert.Single(quik.GetTablePositionFutures());
            Assert.Equal(("SiZ4", -2.0, 0.0, 2.0, 150.0), (future.Symbol, future.Balance, future.CurrentLongPos, future.CurrentShortPos, future.VariableMarga));

            var share = Assert.Single(quik.GetTablePositionShares());
            Assert.Equal(("GAZP", "C1", 40.0), (share.Symbol, share.ClientCode, share.Balance));
            Assert.Equal("MC01", quik.FirmDictionary["C1"]);

            // строка с тем же номером заменяет прежнюю
            Poke(Cfg.DdeChannelOrders,
                new object[] { "ORDER_ID", "TICKER", "BALANCE" },
                new object[] { 5001, "SBER", 0 });
            Assert.Equal(0, Assert.Single(quik.GetTableOrders()).Balance);
        }
        finally
        {
            quik.Disconnect();
        }
    }

    [Fact]
    public void OrderGoesToTrans2QuikAsTransactionString()
    {
        var messages = new List<string>();
        var quik = NewQuik(messages);
        quik.Connect();
        try
        {
            var number = quik.TransactionOrder(new ParamOfTransactionModel
            {
                Account = "L01", ClientCode = "C1", ClassCode = "TQBR", Symbol = "SBER", Operation = 'B', Quantity = 3, Comment = "bot1"
            }, null);

            // Без QUIK библиотека отклоняет транзакцию, и ответ несет отправленную строку
            var reply = Assert.Single(messages, m => m.Contains("транзакция " + number));
            Assert.Contains("TRANS2QUIK_DLL_NOT_CONNECTED", reply);
            Assert.Contains("bot1#Idqfx6NewOrderC1#Z8bt3XNewOrderL01#Wwht1UNewOrderTQBR#Idqfx6NewOrderSBER", reply);
            Assert.Contains("#Ed1vutNewOrderB", reply);
            Assert.Contains("#Ga6b6JNewOrder3", reply);

            // Счета, которого нет в подключениях, терминалы не принимают
            quik.TransactionOrder(new ParamOfTransactionModel { Account = "L02", ClientCode = "C2", Symbol = "SBER" }, null);
            Assert.Contains(messages, m => m.Contains("нет подключения для счета L02 C2"));
        }
        finally
        {
            quik.Disconnect();
        }
    }

    [Fact]
    public void ConnectionWithoutQuikReportsTheFailure()
    {
        var messages = new List<string>();
        var quik = NewQuik(messages);
        try
        {
            Assert.False(quik.Connect());
            Assert.False(quik.IsConnect);
            Assert.Contains(messages, m => m.StartsWith("Quik Q1: нет подключения") && m.Contains("TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND"));
        }
        finally
        {
            quik.Disconnect();
        }
    }
}
