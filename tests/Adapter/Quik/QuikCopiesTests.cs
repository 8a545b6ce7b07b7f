using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Adapter;
using Adapter.Config;
using Adapter.Model;
using Adapter.Quik;
using BelbeNor.Table;
using DralaTec.Data;
using DralaTec.Model.OrderAndStopOrderModels;
using Xunit;

namespace Tests.AdapterTests
{
    /// <summary>
    /// Семь подключений QUIK в таблице терминалов: у каждого своя копия trans2quik (строки 3, 4, 6 и 7 -
    /// копии 2, 3, 5 и 6), подключения через AllTerminals, заявки из скрипта робота
    /// </summary>
    public class QuikCopiesTests : IDisposable
    {
        // терминал QUIK отвечает через копию библиотеки своей строки (заглушка stubs/Trans2Quik)
        [DllImport("libtrans2quik_2.so", EntryPoint = "QUIK_REPLY")]
        private static extern void Reply3(int replyCode, uint transId, ulong orderNum, string message);
        /// <summary>
        /// Each terminal row has its own copy of the library, so a reply must go through the copy
        /// of the row that placed the order. Reply3, Reply4, Reply6 and Reply7 all bind the same
        /// entry point in different files.
        /// </summary>
        [DllImport("libtrans2quik_3.so", EntryPoint = "QUIK_REPLY")]
        private static extern void Reply4(int replyCode, uint transId, ulong orderNum, string message);
        [DllImport("libtrans2quik_5.so", EntryPoint = "QUIK_REPLY")]
        private static extern void Reply6(int replyCode, uint transId, ulong orderNum, string message);
        [DllImport("libtrans2quik_6.so", EntryPoint = "QUIK_REPLY")]
        private static extern void Reply7(int replyCode, uint transId, ulong orderNum, string message);

        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own directory.
        /// Dispose deletes it.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly List<string> _alerts = new List<string>();
        private readonly AllTerminals _all;
        private readonly List<QuikItem> _rows;

        public QuikCopiesTests()
        {
            // Settings are saved under the test directory.
            _all = new AllTerminals(null) { PathSave = _dir };
            // Tests check only the comment of the most recent notice.
            _all.OnAlertSignals += (type, notice) => _alerts.Add(notice.Comment);
            // у каждой строки свой терминал (info.exe в ее папке) и свой счет
            _rows = Enumerable.Range(1, 7).Select(n =>
            {
                var path = Directory.CreateDirectory(Path.Combine(_dir, "QC" + n)).FullName;
                // An empty file is enough to mark the row's folder, which is its Path.
                File.WriteAllText(Path.Combine(path, "info.exe"), "");
                var item = new QuikItem
                {
                    Name = "QC" + n, TypeTerminal = QuikClass.NameQuik, IsUse = true, Path = path,
                    AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "QA" + n, ClientCode = "QA" + n } }
                };
                // Rows are registered in order 1 to 7, so row n is _rows[n - 1].
                _all.AddTerminal(item);
                return item;
            }).ToList();
        }

        public void Dispose()
        {
            foreach (var terminal in _all.Terminals)
            {
                terminal.Disconnect();
                // The loop runs over a snapshot of the list, so removing settings does not disturb
                // the enumeration.
                terminal.ListTerminalInfo.ToList().ForEach(terminal.DelTerminalSetting);
            }
            // This runs last, after every terminal is disconnected and its settings are removed.
            Directory.Delete(_dir, true);
        }

        // покупка робота со счетом строки
        private TradesOpen Buy(int row)
        {
            // The robot's account "QA" + row ties the order to that row's terminal. Each row
            // trades its own instrument. Single() fails unless the buy produced exactly one trade.
            TerminalTestHelpers.Robot(_all, "QA" + row, out var robot).BuyAtLimit(new FinInfoInstrument { Seccode = "QCPY" + row, ClassCode = "TQBR" }, 1, 99.5, 1, "enter");
            return robot.TradeList.Single();
        }

        public static TheoryData<int> Rows => new TheoryData<int> { 3, 4, 7 };

        // строка 6 (копия 5): библиотека передает номер транзакции и заявки значениями
        public static TheoryData<int> ReplyRows => new TheoryData<int> { 3, 4, 6, 7 };

        [Theory]
        [MemberData(nameof(Rows))]
        public void Row_ConnectsAndDisconnects_WithItsNoticeAndState(int row)
        {
            // Theory rows are 1-based.
            var item = _rows[row - 1];
            Assert.True(_all.Connect(item));
            // Comparing state and notice as one tuple shows both values when the assertion fails.
            Assert.Equal((true, ConfigTermins.NoticeConnect + ": Quik QC" + row), (item.IsConnect, _alerts.Last()));
            _all.Disconnect(item);
            Assert.Equal((false, ConfigTermins.NoticeDisconnect + ": Quik QC" + row), (item.IsConnect, _alerts.Last()));
        }

        [Theory]
        [MemberData(nameof(ReplyRows))]
        public void OrderQuikRefuses_OnRow_IsCancelled(int row)
        {
            _all.Connect(_rows[row - 1]);
            var trade = Buy(row);
            Assert.Equal(ConfigTermins.Active, trade.StatusOpen);
            // One branch is cast so the conditional expression has a delegate type that all the
            // method groups convert to.
            var reply = row == 3 ? Reply3 : row == 4 ? Reply4 : row == 6 ? (Action<int, uint, ulong, string>)Reply6 : Reply7;
            // The transaction id is the order number the robot was given. uint.Parse throws if
            // that number is null or not numeric. The order number in the reply is 0.
            reply(6, uint.Parse(trade.OpenTradeModel.Number), 0, "limit exceeded");
            // A refused entry is cancelled and no longer counts as an active entry.
            Assert.Equal((ConfigTermins.Cancel, false), (trade.StatusOpen, trade.PositionTrade.EntryIsActive));
        }

        [Fact]
        public void KilledExitOrder_SendsNoNewOrder_SoItsFillClosesTheRobotPosition()
        {
            // _rows[1] is row 2, account QA2.
            _all.Connect(_rows[1]);
            var script = TerminalTestHelpers.Robot(_all, "QA2", out var robot);
            var pos = script.BuyAtLimit(new FinInfoInstrument { Seccode = "QKIL", ClassCode = "TQBR" }, 1, 99.5, 1, "enter");
            var trade = robot.TradeList.Single();
            void Fill(string transId, int order, int deal, string operation)
            {
                // The order row (balance 0) links ORDER_ID to TRANS_ID and is sent before the deal
                // that refers to that ORDER_ID. TRANS_ID goes as a number, not as text.
                QuikDde.Poke(Cfg.DdeChannelOrders, new object[] { "ORDER_ID", "TRANS_ID", "TICKER", "BALANCE", "CLIENTCODE" },
                    new object[] { order, Convert.ToDouble(transId), "QKIL", 0, "QA2" });
                QuikDde.Poke(Cfg.DdeChannelDealsList, new object[] { "TRADE_ID", "ORDER_ID", "TICKER", "OPERATION", "PRICE", "QUANTITY", "CLIENTCODE" },
                    new object[] { deal, order, "QKIL", operation, 99.5, 1, "QA2" });
            }
            Fill(trade.OpenTradeModel.Number, 7101, 8101, "B");
            script.SellAtProfit(2, pos, 100, "exit");
            // The exit's number is read before the kill request.
            var exit = trade.CloseTradeModel.Number;
            script.KillOrderClose(3, pos);
            // заявка выхода исполнилась, пока снятие шло в QUIK
            Fill(exit, 7102, 8102, "S");
            // Bought 1 on entry and sold 1 on exit, so the position is 0. It is 0 only if the kill
            // sent no replacement order.
            Assert.Equal(0, robot.CurPosition);
        }

        [Fact]
        public void OrderThroughDisconnectedRow_IsRefused_WhileAnotherRowIsConnected()
        {
            _all.Connect(_rows[0]);
            // Row 4 is connected and then disconnected, while row 1 stays connected.
            _all.Connect(_rows[3]);
            _all.Disconnect(_rows[3]);
            // The order for account QA4 is cancelled. Row 1's connection does not carry it.
            Assert.Equal((true, ConfigTermins.Cancel), (_rows[0].IsConnect, Buy(4).StatusOpen));
        }
    }
}
