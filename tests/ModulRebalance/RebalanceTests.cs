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
using Adapter.Model.CryptoProxy;
using Adapter.CryptoMarket.CryptoExmo;
using BelbeNor.Config;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using DralaTec.Model;
using ExchangeServer;
using ModulRebalance.Config;
using ModulRebalance.Logic;
using ModulRebalance.Models;
using ModulRebalance.Models.StatisticMoney;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulRebalanceTests
{
    // Каталог кошельков и статистика модуля - статические, поэтому все тесты модуля в одном классе
    public class RebalanceTests : IDisposable
    {
        readonly AllTerminals _all = new AllTerminals(null);
        readonly TestConnectorClass _server;
        readonly BaseRobotModel _robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1" };
        readonly LogicRebalance _logic = new LogicRebalance();
        /// <summary>
        /// The directory is created only by the tests that save, which is why Dispose checks that
        /// it exists first.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "m005-" + Guid.NewGuid().ToString("N"));
        List<RebalanceTransferDetailModel> _transfers;

        public RebalanceTests()
        {
            var pairs = new ObservableCollection<AccountsPair>();
            for (int i = 1; i <= 3; i++)
                pairs.Add(new AccountsPair { Account = "A" + i, ClientCode = "C" + i });
            // One test terminal holds the accounts A1..A3 with C1..C3, matching the catalog
            // entries D1..D3.
            _server = (TestConnectorClass)_all.AddTerminal(new QuikItem { TypeTerminal = AbstractTerminal.NameServerTest, AccountsPairs = pairs });
            _server.Connect();
            // The catalog is static. It is replaced in every constructor so that edits from one
            // test do not reach the next, and each entry starts with MinDeposit 50.
            CfgBelbeNor.ListRebalanceDirectory = new ObservableCollection<RebalanceDirectoryModel>(new[] { 1, 2, 3 }.Select(i => Directory(i, 50)));

            // как ModRebalance.Load: робот модуля с новой логикой ребалансировки
            var modules = new LogicModuls(_all);
            // Registering the robot creates its parameters. Param uses Single, so each name used
            // below must exist exactly once after this call.
            modules.AddEvenForModuls(_robot, null, _logic);
            // вкладки окна робота пишут счета и валюты в параметры робота по их именам
            Param("AccountNameTwo").ListString = new List<string> { "first", "second", "third" };
            // The account names, codes and client codes are parallel lists and must stay aligned
            // by index.
            Param("AccountCodeTwo").ListString = new List<string> { "A1", "A2", "A3" };
            Param("AccountClientCodeTwo").ListString = new List<string> { "C1", "C2", "C3" };
            Param(ConstantsForModulOptimization.NameListStringParams).ListString = new List<string> { "BTC" };
            // Every update replaces _transfers with a copy of the latest pass, so a pass with no
            // transfers leaves an empty list.
            _logic.OnUpdateListTransfer += list => _transfers = list.ToList();
            // IsRun must be set before the start call for the logic to run on table changes.
            _robot.IsRun = true;
            modules.SetLogRobotOnandOff("STARTROBOT", _robot, false);
        }

        public void Dispose()
        {
            // The static helper named Directory hides System.IO.Directory inside this class, so
            // the full name is needed here.
            if (System.IO.Directory.Exists(_dir))
                System.IO.Directory.Delete(_dir, true);
        }

        // стенд биржи Exmo (пути ее приватных запросов - имена программы)
        static ExmoServer Exmo() => new ExmoServer(EndPoints.UserInfo, EndPoints.NewOrder, EndPoints.CancelOrder, EndPoints.UserOpenOrders,
            EndPoints.UserTrades, EndPoints.Withdraw, EndPoints.DepositAdress);

        static RebalanceDirectoryModel Directory(int i, double minDeposit)
        {
            var dir = new RebalanceDirectoryModel { Name = "D" + i, Account = "A" + i, ClientCode = "C" + i, Exchange = "Exmo" };
            dir.ListWalletInfo.Add(new RebalanceWalletInfoModel
            {
                Currency = "BTC", Wallet = "addr" + i, Tag = "tag" + i, MinDeposit = minDeposit, MinVol = 0.001, MinVolAccuracy = 8, TimeAwaitDeposit = 600
            });
            return dir;
        }

        ParamOptimization Param(string name) => _robot.ParamOptimizationsRobot.Single(p => p.NameParam == name);

        // Остатки счетов A1..A3 в терминале; новая котировка - изменение таблиц, логика робота проходит
        List<RebalanceTransferDetailModel> Rebalance(params double[] balances)
        {
            // Balance i goes to account A(i+1) and client code C(i+1).
            for (int i = 0; i < balances.Length; i++)
                _server.AddPositionShare(_server.GetTablePositionShares(), new SecPosition
                {
                    Symbol = "BTC", NameSymbol = "Exmo", Account = "A" + (i + 1), ClientCode = "C" + (i + 1), Balance = balances[i]
                });
            // Adding the quote changes the tables and runs the robot logic. The result is read
            // from _transfers, which the event sets during that pass.
            _server.AddSecurity(_server.GetTableCurrentParam(), new BelbeNor.Table.TableClass.Security { Seccode = "BTC_USD", ClassCode = "Exmo", LastPrice = 1 });
            return _transfers;
        }

        static object[] Row(RebalanceTransferDetailModel t) => new object[] { t.DictionaryFrom.Account, t.WalletTo.Wallet, t.Amount };

        [Fact]
        public void Rebalance_SendsTheSurplusAboveTheAverageToTheAccountBelowItsMinimum()
        {
            // The average of 150, 30 and 120 is 100. A2 (30) is below its minimum of 50, so A1
            // sends its surplus of 150 - 100 = 50 to addr2.
            var transfer = Rebalance(150, 30, 120).Single();

            Assert.Equal(new object[] { "A1", "addr2", 50.0 }, Row(transfer));
            Assert.Equal(new object[] { "BTC", CfgModulRebalance.TransferStatusWait, true, "R1" },
                new object[] { transfer.Currency, transfer.StatusTransaction, transfer.IsAutomat, transfer.Name });
        }

        [Fact]
        public void Rebalance_DonorKeepsItsMinimumDeposit_AndAReceiverIsServedOncePerPass()
        {
            // Only A1's minimum is raised to 130, so it can give 150 - 130 = 20.
            CfgBelbeNor.ListRebalanceDirectory[0] = Directory(1, 130);

            // среднее 100: A1 отдал бы 50, но оставляет себе 130; A3 не шлет - A2 уже получает
            Assert.Equal(new[] { new object[] { "A1", "addr2", 20.0 } }, Rebalance(150, 10, 140).Select(Row));
        }

        [Fact]
        public void Rebalance_AReceiverBelowItsMinimumButAboveTheAverage_GetsNothing_AndTheDonorSendsNoMoreThanItCan()
        {
            for (int i = 0; i < 3; i++)
                CfgBelbeNor.ListRebalanceDirectory[i] = Directory(i + 1, 130);

            // среднее 106.67: A2 (120) ниже своего минимума, но выше среднего; A1 может отдать 200 - 130 = 70
            Assert.Equal(new[] { new object[] { "A1", "addr3", 70.0 } }, Rebalance(200, 120, 0).Select(Row));
        }

        [Fact]
        public void Rebalance_SplitsALargeSurplus_NoReceiverAboveTheAverage()
        {
            // The average of 300, 0 and 0 is 100. A1's surplus of 200 is split into 100 for each
            // receiver, bringing both exactly to the average.
            Assert.Equal(new[] { new object[] { "A1", "addr2", 100.0 }, new object[] { "A1", "addr3", 100.0 } },
                Rebalance(300, 0, 0).Select(Row));
        }

        [Theory, InlineData(false), InlineData(true)]
        public void Rebalance_AccountTakenOffTheRobotInItsWindow_GetsNoMoreTransfers(bool emulator)
        {
            // With emulator balances the same removal must hold, even though the balances no
            // longer come from the terminal.
            if (emulator)
                Emulator("Exmo", "Exmo");
            Assert.Single(Rebalance(150, 30, 120));

            // окно робота: счет A2 убран из счетов робота
            Param("AccountNameTwo").ListString = new List<string> { "first", "third" };
            Param("AccountCodeTwo").ListString = new List<string> { "A1", "A3" };
            Param("AccountClientCodeTwo").ListString = new List<string> { "C1", "C3" };

            // Without A2 only A1 (150) and A3 (120) remain, and neither is below its minimum of
            // 50.
            Assert.Empty(Rebalance(150, 30, 120));
        }

        [Fact]
        public void Rebalance_LeavesOutAccountsWithoutAWalletInTheCatalog()
        {
            // This removes D2, the catalog entry for A2. A2 then has no wallet and cannot receive
            // anything.
            CfgBelbeNor.ListRebalanceDirectory.RemoveAt(1);

            Assert.Empty(Rebalance(150, 30, 120));
        }

        // вкладка эмулятора окна робота: BTC 200 на A1 и 0 на A2 на биржах exchange1 и exchange2
        void Emulator(string exchange1, string exchange2)
        {
            Param("Exchanges").ListString = new List<string> { exchange1, exchange2 };
            Param("Accounts").ListString = new List<string> { "A1", "A2" };
            Param("ClientCodes").ListString = new List<string> { "C1", "C2" };
            Param("Currencies").ListString = new List<string> { "BTC", "BTC" };
            Param("Balances").ListDouble = new List<double> { 200, 0 };
        }

        [Fact]
        public void Rebalance_WithEmulatorBalances_UsesThemInsteadOfTheTerminal()
        {
            Emulator("Exmo", "Exmo");

            // The emulator gives A1 200 and A2 0, so the average is 100 and 100 goes to addr2. The
            // terminal balances 150, 30 and 120 play no part.
            Assert.Equal(new[] { new object[] { "A1", "addr2", 100.0 } }, Rebalance(150, 30, 120).Select(Row));
        }

        [Fact]
        public void Rebalance_OnACryptoExchange_TakesTheBalancesOfEachNewPoll()
        {
            using (var exchange = Exmo())
            {
                exchange.Market.Quote("BTC_USD", "BTC", "USD", 589, 592);
                // The average of 150 and 30 is 90, so A1 should send 150 - 90 = 60 to addr2.
                exchange.Market.Deposit("A1", "C1", "BTC", 150);
                exchange.Market.Deposit("A2", "C2", "BTC", 30);
                var all = new AllTerminals(null);
                var exmo = all.AddTerminal(new QuikItem
                {
                    TypeTerminal = "Exmo", Path = exchange.Url + "/v1/",
                    AccountsPairs = new ObservableCollection<AccountsPair>
                    {
                        new AccountsPair { Account = "A1", ClientCode = "C1" }, new AccountsPair { Account = "A2", ClientCode = "C2" }
                    }
                });
                // робот модуля на счете биржи: его логика идет при каждом опросе биржи
                var modules = new LogicModuls(all);
                modules.AddEvenForModuls(_robot, null, _logic);
                modules.SetLogRobotOnandOff("STARTROBOT", _robot, false);
                // _transfers is cleared before connecting, so the wait below sees only results
                // from exchange polls.
                _transfers = null;
                Assert.True(exmo.Connect());
                TerminalTestHelpers.WaitFor(() => _transfers?.Count == 1);
                Assert.Equal(new[] { new object[] { "A1", "addr2", 60.0 } }, _transfers.Select(Row));

                // A2 получил перевод: 150 и 90 - никто не ниже минимума
                exchange.Market.Deposit("A2", "C2", "BTC", 60);
                // Only a later poll with the new balance can empty the list.
                TerminalTestHelpers.WaitFor(() => _transfers.Count == 0);
                exmo.Disconnect();

                Assert.Empty(_transfers);
            }
        }

        [Fact]
        public void Rebalance_WithEmulatorBalances_GoesOnWhileAWithdrawalAwaitsItsDeposit()
        {
            // A withdrawal and its deposit on different exchanges, Exmo and Kraken, are what put
            // the transfer into waiting.
            Emulator("Exmo", "Kraken");
            var transfer = Rebalance(150, 30, 120).Single();

            // как окно робота (SetAutomatWithdraw): биржа приняла вывод, перевод ждет зачисления на A2
            var money = new WithdrawAwaitMoneyModel
            {
                ExchangeWithdraw = "Exmo", ExchangeAwait = "Kraken", Await = transfer.Amount, TimeEndTransfer = DateTime.Now.AddSeconds(600)
            };
            // The same awaited sum is recorded on both the sender and the receiver, so both sides
            // account for the 100 in transit.
            transfer.RebalanceModelFrom.WithdrawAwaitMoneyModels.Add(money);
            transfer.RebalanceModelTo.WithdrawAwaitMoneyModels.Add(money);
            // _transfers is cleared so that the check reads only the next pass.
            _transfers = null;

            // A2 с ожидаемыми 100 уже не ниже минимума: нового перевода нет
            Assert.Empty(Rebalance(150, 30, 120));
        }

        [Fact]
        public void StatisticMoney_SumsTheAccountsBalancesPerCurrencyAndExchange_AndTotalInBtc()
        {
            using (var exchange = Exmo())
            {
                exchange.Market.Quote("BTC_USD", "BTC", "USD", 589, 592);
                exchange.Market.Deposit("pub", "sec", "BTC", 0.5m);
                exchange.Market.Deposit("pub", "sec", "USD", 12.25m);
                // второй счет той же биржи: колонка биржи - сумма счетов, как общая
                exchange.Market.Deposit("pub2", "sec2", "USD", 1.75m);
                var all = new AllTerminals(null);
                var exmo = all.AddTerminal(new QuikItem
                {
                    TypeTerminal = "Exmo", Path = exchange.Url + "/v1/",
                    AccountsPairs = new ObservableCollection<AccountsPair>
                    {
                        new AccountsPair { Account = "pub", ClientCode = "sec" }, new AccountsPair { Account = "pub2", ClientCode = "sec2" }
                    }
                });
                Assert.True(exmo.Connect());
                // This waits up to 10 s for three positions: BTC and USD on pub, and USD on pub2.
                // If it times out, the check for 14 fails later.
                SpinWait.SpinUntil(() => exmo.GetTablePositionShares().Count == 3, 10000);

                var stat = new StatMoneyAccountModel { Name = "S1", IsRun = true };
                stat.AccountList.AddRange(new[] { "pub", "pub2" });
                stat.CurrencyList.AddRange(new[] { "BTC", "USD" });
                // The details are read by index, so USD has to stay at index 1.
                var live = new StatMoneyCommonModel { FixDateTime = DateTime.Now };
                live.DetailStatistic.Add(new StatMoneyDetailCommonModel { Currency = "BTC" });
                live.DetailStatistic.Add(new StatMoneyDetailCommonModel { Currency = "USD" });
                stat.Statistics.Add(live);
                CfgModulRebalance.StatMoney.Clear();
                CfgModulRebalance.StatMoney.Add(stat);

                // The statistics are computed during this call from the tables as they are now.
                new LogicStatisticMoney().Execute(all);
                exmo.Disconnect();

                var usd = live.DetailStatistic[1];
                Assert.Equal(new[] { 0.5, 14, 14 }, new[] { live.AmountBtc, usd.StatCommon.Amount, usd.StatExmo.Amount });
            }
        }

        [Fact]
        public void StatisticMoney_AveragesTheCurrencyPrice_OverTheExchangesThatQuoteIt_Only()
        {
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new QuikItem
            {
                TypeTerminal = AbstractTerminal.NameServerTest,
                AccountsPairs = new ObservableCollection<AccountsPair>
                {
                    new AccountsPair { Account = "S1", ClientCode = "K1" }, new AccountsPair { Account = "S2", ClientCode = "K2" }
                }
            });
            server.Connect();
            // ETH на Kraken (есть пара ETH/BTC) и на Exmo (пары нет); позиции идут с конца таблицы - Exmo первой
            server.AddPositionShare(server.GetTablePositionShares(), new SecPosition { Symbol = "ETH", NameSymbol = "Kraken", Account = "S2", ClientCode = "K2", Balance = 2 });
            server.AddPositionShare(server.GetTablePositionShares(), new SecPosition { Symbol = "ETH", NameSymbol = "Exmo", Account = "S1", ClientCode = "K1", Balance = 1 });
            server.AddSecurity(server.GetTableCurrentParam(), new BelbeNor.Table.TableClass.Security
            {
                Seccode = "ETH_BTC", ShortName = "ETH", ClassCode = "Kraken", BaseActive = "BTC", LastPrice = 0.05, Accuracy = 8
            });

            var stat = new StatMoneyAccountModel { Name = "S2", IsRun = true };
            stat.AccountList.AddRange(new[] { "S1", "S2" });
            stat.CurrencyList.Add("ETH");
            var live = new StatMoneyCommonModel { FixDateTime = DateTime.Now };
            live.DetailStatistic.Add(new StatMoneyDetailCommonModel { Currency = "ETH" });
            stat.Statistics.Add(live);
            CfgModulRebalance.StatMoney.Clear();
            CfgModulRebalance.StatMoney.Add(stat);

            new LogicStatisticMoney().Execute(all);
            server.Disconnect();

            // цена - средняя по биржам с котировкой: Exmo без пары ее не уменьшает
            var eth = live.DetailStatistic[0].StatCommon;
            // Price 0.05 comes from Kraken alone, and Amount is 1 + 2 = 3. The AmountBtc of 0.1
            // matches 2 × 0.05.
            Assert.Equal(new[] { 0.05, 3, 0.1 }, new[] { eth.Price, eth.Amount, live.AmountBtc });
        }

        [Fact]
        public void ManualTransfer_SendsTheWithdrawalToTheReceiversWalletFromTheSavedCatalog()
        {
            var history = new History();
            // The catalog goes through a save and load, so the wallet lookup below uses data read
            // back from disk.
            history.SaveDictionary(CfgBelbeNor.ListRebalanceDirectory, _dir);
            CfgBelbeNor.ListRebalanceDirectory = history.LoadDictionary(_dir);

            using (var exchange = Exmo())
            {
                exchange.Market.Deposit("A1", "C1", "BTC", 1);
                var all = new AllTerminals(null);
                all.AddTerminal(new QuikItem
                {
                    TypeTerminal = "Exmo", Path = exchange.Url + "/v1/",
                    AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "A1", ClientCode = "C1" } }
                });
                // как WindowhandTransfer: отправитель и получатель из каталога, вывод через адаптер отправителя
                var from = CfgBelbeNor.ListRebalanceDirectory[0];
                // Index 2 is D3, whose BTC wallet is addr3 with tag3.
                var to = CfgBelbeNor.ListRebalanceDirectory[2].GetWallet("BTC");
                // The adapter is chosen by the sender's account, as the exchange withdraws from
                // that account.
                var adapter = all.CryptoAdapters.Single(a => a.ListTerminalInfo.Any(i => i.AccountsPairs.Any(p => p.Account == from.Account)));
                var sent = ((IProxyTest)adapter).Withdraw(new CryptoWithdrawModel
                {
                    PubKey = from.Account, SecKey = from.ClientCode, AssetCoin = "BTC", Amount = 0.5m, Adress = to.Wallet, AdressName = to.Tag
                });

                Assert.True(sent);
                var withdrawal = exchange.Market.Withdrawals.Single();
                Assert.Equal(new[] { "addr3", "tag3", "A1" }, new[] { withdrawal.Address, withdrawal.Tag, withdrawal.Account.Key });
            }
        }

        [Fact]
        public void History_ReadsBackTheRobotsWithTheirAccounts_AndTheMoneyStatistics()
        {
            var history = new History();
            var name = "NameModulsRebalance-Balancing.mhs";
            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel> { _robot }, _dir, name);
            var stat = new StatMoneyAccountModel { Name = "S1", IsRun = true };
            stat.AccountList.Add("pub");
            history.SaveStatMoney(new ObservableCollection<StatMoneyAccountModel> { stat }, _dir);

            var robot = history.LoadBaseRobotModel(_dir, name).Single();
            // The money statistics are read back from the file name given by
            // XmlHistory.FileStatMoney.
            var stats = history.LoadStatMoney(_dir, XmlHistory.FileStatMoney).Single();

            Assert.Equal("R1", robot.Name);
            // The accounts set in the constructor must survive the round trip in the robot's
            // parameters.
            Assert.Equal(new[] { "A1", "A2", "A3" }, robot.ParamOptimizationsRobot.Single(p => p.NameParam == "AccountCodeTwo").ListString);
            Assert.Equal(new object[] { "S1", true, "pub" }, new object[] { stats.Name, stats.IsRun, stats.AccountList.Single() });
        }
    }
}
