using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.Quik;
using Adapter.Quik.Providers.QuikIo.Quik_0;
using BelbeNor.Table;
using DralaTec.Model;
using Xunit;

// Без QUIK: его таблицы приходят по DDE от клиента теста, библиотека trans2quik - ее заглушка
public class QuikConnectorTests
{
    private readonly AllTerminals _all = new AllTerminals(null);
    private readonly List<string> _messages = new List<string>();

    // Подключение QUIK из настроек создает AllTerminals
    private QuikClass NewQuik()
    {
        _all.OnSomething += _messages.Add;
        return (QuikClass)_all.AddTerminal(new QuikItem
        {
            Name = "Q1",
            TypeTerminal = QuikClass.NameQuik,
            Path = "/no/quik",
            AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "L01", ClientCode = "C1" } }
        });
    }

    private static void Poke(string topic, params object[][] rows) => QuikDde.Poke(topic, rows);

    [Fact]
    public void DdeRowsBecomeSecuritiesOrdersDealsAndPositions()
    {
        var quik = NewQuik();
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

            var security = _all.GetSecurity("SBER", "TQBR");
            Assert.Equal(10, security.LotSize);
            Assert.Equal(0.01, security.MinStep);

            var order = Assert.Single(_all.Orders);
            Assert.Equal(("5001", "7", "SBER", 250.5, 3.0, 1.0), (order.Number, order.Id, order.Symbol, order.Price, order.Quantity, order.Balance));

            var deal = Assert.Single(quik.GetTableDeals());
            Assert.Equal(("9001", "5001", "B", 2.0), (deal.NumberTrade, deal.Order, deal.Operation, deal.Quantity));

            var future = Assert.Single(quik.GetTablePositionFutures());
            Assert.Equal(("SiZ4", -2.0, 0.0, 2.0, 150.0), (future.Symbol, future.Balance, future.CurrentLongPos, future.CurrentShortPos, future.VariableMarga));

            var share = Assert.Single(_all.PositionSharesList);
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
    public void BlankRowOfFuturesPositionsLeavesTheRowsAfterIt()
    {
        var quik = NewQuik();
        quik.Connect();
        try
        {
            Poke(Cfg.DdeChannelPositionToClientAccount,
                new object[] { "TICKER", "NET" }, new object[] { null, null }, new object[] { "RIZ4", 3 });
            var position = Assert.Single(quik.GetTablePositionFutures());
            Assert.Equal(("RIZ4", 3.0), (position.Symbol, position.Balance));
        }
        finally
        {
            quik.Disconnect();
        }
    }

    [Fact]
    public void ConnectionDialogOffersEachTradeAccountOfTheLimitsTableOnce()
    {
        var quik = NewQuik();
        quik.Connect();
        try
        {
            Poke(Cfg.DdeChannelLimiteByAccount,
                new object[] { "FIRM_ID", "TRDACCID", "CURRCODE" },
                new object[] { "SPBFUT", "A1", "SUR" },
                new object[] { "SPBFUT", "A1", "USD" },
                new object[] { "SPBFUT", "A2", "SUR" });

            Assert.Equal(2, quik.GetCount());
            Assert.Equal(("A2", "SPBFUT", "A2 SPBFUT"), (quik.GetAccount(1).Account, quik.GetAccount(1).FirmName, quik.GetAccount(1).AccountClientCode));
        }
        finally
        {
            quik.Disconnect();
        }
    }

    [Fact]
    public void RobotOrderGoesToTrans2QuikAsTransactionString()
    {
        var quik = NewQuik();
        quik.Connect();
        try
        {
            _all.SendTransaction(new InnerClassForTranslateParam { Symbol = "SBER", ClassCode = "TQBR", Operation = ConfigTermins.Buy, Lot = 3, Comment = "bot1" },
                new BaseRobotModel { Name = "R1", Account = "L01", ClientCode = "C1" });

            // Без QUIK библиотека отклоняет транзакцию, и ответ несет отправленную строку
            var reply = Assert.Single(_messages, m => m.StartsWith("Quik: транзакция 1:"));
            Assert.Contains("TRANS2QUIK_DLL_NOT_CONNECTED", reply);
            Assert.Contains("bot1#Idqfx6NewOrderC1#Z8bt3XNewOrderL01#Wwht1UNewOrderTQBR#Idqfx6NewOrderSBER", reply);
            Assert.Contains("#Ed1vutNewOrderB", reply);
            Assert.Contains("#Ga6b6JNewOrder3", reply);

            // Счета, которого нет в подключениях, терминалы не принимают
            quik.TransactionOrder(new ParamOfTransactionModel { Account = "L02", ClientCode = "C2", Symbol = "SBER" }, null);
            Assert.Contains(_messages, m => m.Contains("нет подключения для счета L02 C2"));
        }
        finally
        {
            quik.Disconnect();
        }
    }

    [Fact]
    public void ConnectionWithoutQuikReportsTheFailure()
    {
        var quik = NewQuik();
        try
        {
            Assert.False(quik.Connect());
            Assert.False(quik.IsConnect);
            Assert.Contains(_messages, m => m.StartsWith("Quik Q1: нет подключения") && m.Contains("TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND"));
        }
        finally
        {
            quik.Disconnect();
        }
    }

    [Fact]
    public void SyncTransactionWithoutQuikReturnsTheFailure()
    {
        ulong orderNum = 0;
        var transId = 0;
        // Без QUIK библиотека не принимает транзакцию, и вызов говорит почему
        Assert.Equal(Trans2Quik0Bit64.TRANS2QUIK_DLL_NOT_CONNECTED,
            Trans2Quik0Bit64.send_sync_transaction_test("TRANS_ID=1;ACTION=NEW_ORDER;SECCODE=SBER", ref orderNum, ref transId));
    }
}
