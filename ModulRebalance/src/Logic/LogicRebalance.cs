/*
 * Plans transfers that even out each configured currency's balance across a robot's accounts.
 * Execute first runs SetSymbol, which builds or refreshes ListRebalnce from the emulator parameter
 * lists or from the shared position table. ListRebalnce holds one currency model, and each
 * currency model holds one balance model per account position. Execute then runs Logic, which
 * binds each balance to a configured wallet, settles pending incoming and outgoing money, computes
 * the per-currency average and passes donors and receivers to SetTranserDetatils. Planned
 * transfers collect in ListTransfer and are published through OnUpdateListTransfer; changes to
 * ListRebalnce are announced through OnUpdateTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Adapter.Model.Tables;
using ModulRebalance.Config;
using ModulRebalance.Models;
using ModulRebalance.Properties;
using DralaTec;
using DralaTec.Model;
using BelbeNor.Config;
using BelbeNor.Logic;
using BelbeNor.Robot;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using StyleAndControls.ViewModel;

namespace ModulRebalance.Logic
{
    public class LogicRebalance : ModulScriptModel
    {
        /// <summary>
        /// Handlers receive the ListTransfer instance itself, so a handler that keeps the reference
        /// will see the Clear and Add calls made by later passes.
        /// </summary>
        public delegate void UpdateListTransfer(List<RebalanceTransferDetailModel> listTransfer);

        /// <summary>
        /// These account lists are read in parallel by index: AccountAccounts[j] pairs with
        /// AccountClientCodes[j] and is named AccountNames[j], so the lists must keep the same
        /// order and the names list must be at least as long.
        /// </summary>
        public ParamOptimization AccountNames;
        public ParamOptimization AccountAccounts;
        public ParamOptimization AccountClientCodes;
        public ParamOptimization AccountTransferKey;


        /// <summary>
        /// Currencies to rebalance. SetSymbol drops any currency model whose Currency is not listed
        /// here exactly, while positions are matched to these symbols ignoring case.
        /// </summary>
        public ParamOptimization SymbolSymbol;
        /// <summary>
        /// Entry i of each Emulator list describes one emulated position (symbol, account, client
        /// code, balance, exchange). While EmulatorSymbols is not empty, these entries replace the
        /// position table, and every other emulator list must have at least as many entries.
        /// </summary>
        public ParamOptimization EmulatorSymbols;
        public ParamOptimization EmulatorAccounts;
        public ParamOptimization EmulatorClientCodes;
        public ParamOptimization EmulatorBalances;
        public ParamOptimization EmulatorExchange;

        public ParamOptimization IgnoreDeposit;

        /// <summary>
        /// One model per currency, each holding the balance models of the robot's accounts in that
        /// currency; Logic skips a currency that has fewer than two.
        /// </summary>
        public List<RebalanceCurrencyModel> ListRebalnce;
        /// <summary>
        /// Transfers planned in the latest pass; Logic clears it at the start of each pass.
        /// </summary>
        public List<RebalanceTransferDetailModel> ListTransfer;

        /// <summary>
        /// Backing field of OnUpdateListTransfer, replaced only through the atomic swaps in add and
        /// remove.
        /// </summary>
        private UpdateListTransfer _onUpdateListTransfer;

        /// <summary>
        /// Emulated positions kept between passes, so a refresh in place updates the same objects
        /// the balance models point to.
        /// </summary>
        List<IPositionShares> _poses;
        /// <summary>
        /// Size of the position table at the last rebuild from the terminal.
        /// </summary>
        private int _count;
        /// <summary>
        /// Account and client-code lists joined as "A;B|X;Y" at the last rebuild, used to notice
        /// edits to the robot's accounts.
        /// </summary>
        private string _accounts;
        /// <summary>
        /// Событие обновления списка переводов для отображения
        /// </summary>

        public event UpdateListTransfer OnUpdateListTransfer
        {
            // Lock-free add: it builds the combined delegate from the value it read and installs
            // it only if the field still holds that value. If another thread changed the field
            // meanwhile, CompareExchange returns the newer delegate and the loop retries from it.
            add
            {
                UpdateListTransfer rop1;
                UpdateListTransfer rop2 = _onUpdateListTransfer;
                do
                {
                    rop1 = rop2;
                    UpdateListTransfer rop3 = (UpdateListTransfer)Delegate.Combine(rop1, value);
                    rop2 = Interlocked.CompareExchange(ref _onUpdateListTransfer, rop3, rop1);
                } while (rop2 != rop1);
            }
            // Same retry loop as add, with Delegate.Remove; removing a handler that is not
            // subscribed leaves the delegate unchanged.
            remove
            {
                UpdateListTransfer rop1;
                UpdateListTransfer rop2 = _onUpdateListTransfer;
                do
                {
                    rop1 = rop2;
                    UpdateListTransfer rop3 = (UpdateListTransfer)Delegate.Remove(rop1, value);
                    rop2 = Interlocked.CompareExchange(ref _onUpdateListTransfer, rop3, rop1);
                } while (rop2 != rop1);
            }
        }

        public void Raise_UpdateListTransfer(List<RebalanceTransferDetailModel> listTransfer)
        {
            // The local copy makes the null check and the call use the same delegate, even if a
            // handler is removed on another thread in between.
            var onUpdateListTransfer = _onUpdateListTransfer;
            if (onUpdateListTransfer != null) onUpdateListTransfer(listTransfer);
        }

        public override void Execute()
        {
            // Nothing is planned during pretrade emulation. SetSymbol must run before Logic,
            // because Logic works on ListRebalnce as SetSymbol leaves it.
            if (Service.IsPretradeEmulation)
                return;
            SetSymbol();
            Logic();
        }

        private void Logic()
        {
            ListTransfer.Clear();

            for (int i = 0; i < ListRebalnce.Count; i++)
            {
                // CountWallet counts every balance, with or without a wallet. With one or no
                // balance there is nothing to even out, so the currency keeps its previous totals
                // and gets no transfers.
                ListRebalnce[i].CountWallet = ListRebalnce[i].BalanceList.Count;
                if (ListRebalnce[i].BalanceList.Count <= 1)
                    continue;

                // Wallets are bound before the totals because the classification below skips
                // balances without one.
                GetTransferWallet(ListRebalnce[i]);

                double amountAll = 0;
                double withdrawMoneyAll = 0;
                double awaitMoneyAll = 0;

                // amountAll starts as the sum of current balances; pending incoming money is added
                // to it below.
                for (int j = 0; j < ListRebalnce[i].BalanceList.Count; j++)
                    amountAll += ListRebalnce[i].BalanceList[j].Position.Balance;

                // Pending money is processed only when the total stored by the previous pass is
                // positive; that stored total is overwritten at the end of this iteration.
                if (ListRebalnce[i].AmountAll > 0)
                {
                    for (int j = 0; j < ListRebalnce[i].BalanceList.Count; j++)
                    {
                        var t = ListRebalnce[i].BalanceList[j];
                        t.WithdrawMoneyAll = 0;
                        t.AwaitMoneyAll = 0;

                        // The loop runs backwards, so RemoveAt(k) does not shift entries that have
                        // not been visited yet.
                        for (int k = t.WithdrawAwaitMoneyModels.Count - 1; k >= 0; k--)
                        {
                            var money = t.WithdrawAwaitMoneyModels[k];
                            // Previous total minus the current running total. A positive value
                            // means money has left the accounts and not yet arrived: 1000 before
                            // and 900 now gives 100. amountAll grows inside this loop, so the
                            // value is recomputed for each model.
                            double difference = ListRebalnce[i].AmountAll - amountAll;

                            // Record the balance seen while a withdrawal from, or a deposit to,
                            // this exchange is pending.
                            if (money.ExchangeWithdraw == t.Position.NameSymbol)
                                t.LastDepoWithdraw = t.Position.Balance;
                            if (money.ExchangeAwait == t.Position.NameSymbol)
                                t.LastDepo = t.Position.Balance;

                            // Settlement of an expected deposit is held while this model still has
                            // a withdrawal pending and the total is below the previous total.
                            if (!(money.Withdraw > 0 && difference > 0) &&
                                money.ExchangeAwait == t.Position.NameSymbol && money.Await > 0)
                            {
                                // An emulator position is no SecPosition: it has no deposit, so
                                // only the deadline settles its incoming amount.
                                var position = t.Position as SecPosition ?? new SecPosition();
                                // Year > 1 tells a set deadline from the default DateTime.
                                // Settlement is checked once that deadline has passed, or when a
                                // positive deposit was registered within the last 10 seconds.
                                if ((money.TimeEndTransfer <= DateTime.Now && money.TimeEndTransfer.Year > 1) ||
                                    (position.LastTimeDeposit.AddSeconds(10) >= DateTime.Now && position.Deposit > 0))
                                {
                                    // Await is cleared when the deposit is within 10% of it, or
                                    // when the deadline has passed whatever the amount. Await 100
                                    // with a deposit of 95 gives 5% and clears; a deposit of 85
                                    // gives 15% and waits for the deadline.
                                    if (Math.Abs((money.Await - position.Deposit) / money.Await * 100) <= 10 ||
                                        (money.TimeEndTransfer <= DateTime.Now && money.TimeEndTransfer.Year > 1))
                                    {
                                        money.Await = 0;
                                    }
                                }
                            }

                            // A model with nothing left to withdraw or await is finished and
                            // dropped.
                            if (money.Await == 0 && money.Withdraw == 0)
                            {
                                t.WithdrawAwaitMoneyModels.RemoveAt(k);
                                continue;
                            }

                            // WithdrawMoneyAll adds up only the withdrawals leaving this
                            // position's exchange.
                            if (money.Withdraw > 0 && money.ExchangeWithdraw == t.Position.NameSymbol)
                                t.WithdrawMoneyAll = t.WithdrawMoneyAll + money.Withdraw;

                            if (money.Await > 0 && money.ExchangeAwait == t.Position.NameSymbol)
                            {
                                // Incoming money not paired with a withdrawal is added to the
                                // total, so the average already counts it as held by the receiver.
                                if (money.Withdraw == 0)
                                    amountAll += money.Await;
                                t.AwaitMoneyAll = t.AwaitMoneyAll + money.Await;
                            }
                        }

                        // Currency-wide sums of the per-balance figures reset above, stored on the
                        // currency model below.
                        withdrawMoneyAll += t.WithdrawMoneyAll;
                        awaitMoneyAll += t.AwaitMoneyAll;
                    }
                }

                // This stored total is what the next pass compares against when computing the
                // difference.
                ListRebalnce[i].AmountAll = amountAll;
                ListRebalnce[i].WithdrawMoneyAll = withdrawMoneyAll;
                ListRebalnce[i].AwaitMoneyAll = awaitMoneyAll;

                // The average divides by all balances, including those without a wallet: balances
                // of 300, 100 and 200 give 600 / 3 = 200.
                double avg = Math.Round(amountAll / ListRebalnce[i].BalanceList.Count, 8);

                var from = new List<RebalanceBalanceModel>();
                var to = new List<RebalanceBalanceModel>();

                for (int j = 0; j < ListRebalnce[i].BalanceList.Count; j++)
                {
                    var t = ListRebalnce[i].BalanceList[j];
                    // A balance with no wallet neither gives nor receives.
                    if (t.Wallet == null)
                        continue;

                    // Donor test: what remains after pending withdrawals must exceed both the
                    // average and the wallet's MinDeposit.
                    if (t.Position.Balance - t.WithdrawMoneyAll > avg &&
                        t.Position.Balance - t.WithdrawMoneyAll > t.Wallet.MinDeposit)
                    {
                        // Offer the excess over avg, capped so the account keeps MinDeposit plus
                        // pending withdrawals. Balance 300, avg 200 and MinDeposit 150 offer 100;
                        // with MinDeposit 250 the cap 300 - 250 = 50 applies.
                        t.Transfer = t.Position.Balance - avg;
                        if (t.Position.Balance - t.WithdrawMoneyAll - t.Wallet.MinDeposit < t.Transfer)
                            t.Transfer = Math.Round(t.Position.Balance - t.WithdrawMoneyAll - t.Wallet.MinDeposit, 8);
                        // An offer not above MinVol is not worth a transfer, so the account is not
                        // a donor this pass.
                        if (t.Transfer > t.Wallet.MinVol)
                            from.Add(t);
                    }
                    else
                    {
                        // A receiver must be at or below MinDeposit even counting money already on
                        // its way, so an account merely below avg gets nothing. AmountTranser is
                        // reset so SetTranserDetatils treats the receiver as unserved.
                        if (t.Position.Balance + t.AwaitMoneyAll <= t.Wallet.MinDeposit)
                        {
                            t.AmountTranser = 0;
                            to.Add(t);
                        }
                        t.Transfer = 0;
                    }
                }

                // Transfers are planned only when there is both an account to give and one to
                // take.
                if (from.Count > 0 && to.Count > 0)
                    SetTranserDetatils(from, to, avg);
            }

            // Published once per pass, after all currencies, even when no transfer was planned.
            Raise_UpdateListTransfer(ListTransfer);
        }
        /// <summary>
        /// Pairs donors with receivers in list order. Each receiver gets at most one transfer per
        /// pass; AmountTranser &gt; 0 marks it as served. A receiver already at or above avg (its
        /// MinDeposit is above avg) gets nothing: a transfer only fills up to avg.
        /// </summary>
        private void SetTranserDetatils(List<RebalanceBalanceModel> from, List<RebalanceBalanceModel> to, double avg)
        {
            for (int i = 0; i < from.Count; i++)
            {
                // Remaining offer of this donor, reduced by each transfer made from it.
                double amount = from[i].Transfer;
                for (int j = 0; j < to.Count; j++)
                {
                    if (to[j].AmountTranser <= 0 && to[j].Position.Balance < avg)
                    {
                        var detail = new RebalanceTransferDetailModel();
                        double amount000 = amount;

                        // A single transfer never exceeds avg; any excess stays in amount for the
                        // next receiver.
                        if (amount000 > avg)
                        {
                            amount000 = avg;
                            amount = amount - avg;
                        }
                        else
                        {
                            amount = 0;
                        }
                        // Trim the transfer so the receiver ends at avg and return the excess to
                        // amount. With avg 200, an offer of 100 and a receiver holding 150, the
                        // transfer is 50 and 50 stays with the donor.
                        if ((to[j].Position.Balance + amount000) > avg)
                        {
                            double value = (to[j].Position.Balance + amount000) - avg;
                            amount += value;
                            amount000 -= value;
                        }

                        detail.Currency = from[i].Wallet.Currency;
                        // Rounded to the donor wallet's MinVolAccuracy decimals. AmountTranser
                        // gets the same value, which marks the receiver as served.
                        detail.Amount = Math.Round(amount000, from[i].Wallet.MinVolAccuracy);
                        detail.DictionaryFrom = from[i].DirectoryModel;
                        detail.WalletFrom = from[i].Wallet;
                        detail.DictionaryTo = to[j].DirectoryModel;
                        detail.WalletTo = to[j].Wallet;
                        to[j].AmountTranser = Math.Round(amount000, from[i].Wallet.MinVolAccuracy);

                        detail.RebalanceModelFrom = from[i];
                        detail.RebalanceModelTo = to[j];
                        detail.StatusTransaction = CfgModulRebalance.TransferStatusWait;
                        detail.IsWaitTransction = true;
                        detail.IsAutomat = false;
                        // Transfers are marked automatic unless the robot is an adviser type.
                        if (!Service.IsTypeRobotAdviser)
                        {
                            detail.IsAutomat = true;
                        }
                        detail.IsEnableCancel = true;
                        detail.Name = RobotModel.Name;
                        detail.Brm = RobotModel;
                        detail.IgnoreDeposit = IgnoreDeposit.ValueBool;
                        // The transfer is expected to finish within the donor wallet's
                        // TimeAwaitDeposit seconds from now.
                        detail.TimeWithdrawEnd = DateTime.Now.AddSeconds(from[i].Wallet.TimeAwaitDeposit);
                        ListTransfer.Add(detail);
                        // Stop serving from this donor once its remainder is below MinVol;
                        // otherwise it moves on to the next unserved receiver.
                        if (amount < from[i].Wallet.MinVol)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps ListRebalnce in step with SymbolSymbol, the account lists and the positions,
        /// rebuilding only when something has changed, and raises OnUpdateTable after changing it.
        /// </summary>
        private void SetSymbol()
        {
            bool isRemove = false;
            // Backwards, so RemoveAt keeps the indexes of unvisited entries; symbols are compared
            // exactly here.
            for (int i = ListRebalnce.Count - 1; i >= 0; i--)
            {
                bool find = false;
                foreach (var symbol in SymbolSymbol.ListString)
                {
                    if (symbol == ListRebalnce[i].Currency)
                    {
                        find = true;
                    }
                }
                if (!find)
                {
                    ListRebalnce.RemoveAt(i);
                    isRemove = true;
                }
            }
            if (isRemove)
            {
                Raise_UpdateTablen();
            }

            var positions = AllTables.PositionShares;
            // Key of the robot's accounts: accounts A and B with client codes X and Y give
            // "A;B|X;Y".
            var accounts = string.Join(";", AccountAccounts.ListString) + "|" + string.Join(";", AccountClientCodes.ListString);

            if (EmulatorSymbols.ListString.Count != 0)
            {
                // Same count: values are refreshed in place. If any symbol differs, the cache is
                // cleared so the next pass rebuilds it; ListRebalnce stays as is for this pass.
                // Changed robot accounts or currencies rebuild at once, as with terminal balances.
                if (_poses.Count == EmulatorSymbols.ListString.Count && accounts == _accounts && ListRebalnce.Count == SymbolSymbol.ListString.Count)
                {
                    bool isChange = false;
                    for (int i = 0; i < EmulatorSymbols.ListString.Count; i++)
                    {
                        if (_poses[i].Symbol != EmulatorSymbols.ListString[i])
                        {
                            isChange = true;
                        }
                        (_poses[i] as PositionSharesModel).Symbol = EmulatorSymbols.ListString[i];
                        (_poses[i] as PositionSharesModel).NameSymbol = EmulatorExchange.ListString[i];
                        (_poses[i] as PositionSharesModel).Account = EmulatorAccounts.ListString[i];
                        (_poses[i] as PositionSharesModel).ClientCode = EmulatorClientCodes.ListString[i];
                        (_poses[i] as PositionSharesModel).Balance = EmulatorBalances.ListDouble[i];
                    }
                    if (isChange)
                    {
                        _poses.Clear();
                    }
                    return;
                }

                // Full emulator rebuild with new position objects and new currency models, so
                // pending money on earlier balance models is not carried over.
                _poses.Clear();
                _accounts = accounts;
                for (int i = 0; i < EmulatorSymbols.ListString.Count; i++)
                {
                    PositionSharesModel pos = new PositionSharesModel();
                    pos.Symbol = EmulatorSymbols.ListString[i];
                    pos.NameSymbol = EmulatorExchange.ListString[i];
                    pos.Balance = EmulatorBalances.ListDouble[i];
                    pos.Account = EmulatorAccounts.ListString[i];
                    pos.ClientCode = EmulatorClientCodes.ListString[i];
                    _poses.Add(pos);
                }

                ListRebalnce.Clear();
                foreach (var symbol in SymbolSymbol.ListString)
                {
                    RebalanceCurrencyModel model = new RebalanceCurrencyModel();
                    model.Currency = symbol;
                    for (int i = 0; i < _poses.Count; i++)
                    {
                        // Symbols match ignoring case.
                        if (_poses[i].Symbol.ToUpper() != symbol.ToUpper())
                            continue;

                        RebalanceBalanceModel modelBalance = new RebalanceBalanceModel();
                        modelBalance.Position = _poses[i];
                        // A position joins the currency only if its account and client code appear
                        // together at the same index; its name comes from AccountNames at that
                        // index.
                        for (int j = 0; j < AccountAccounts.ListString.Count; j++)
                        {
                            if (_poses[i].Account == AccountAccounts.ListString[j] &&
                                _poses[i].ClientCode == AccountClientCodes.ListString[j])
                            {
                                modelBalance.Name = AccountNames.ListString[j];
                                model.BalanceList.Add(modelBalance);
                            }
                        }
                    }
                    ListRebalnce.Add(model);
                }

                // Raised after every full emulator rebuild.
                Raise_UpdateTablen();
                return;
            }

            // Rebuild only when the symbol count, the number of positions, the robot's accounts
            // (edited in the robot window) or a listed position row change. A crypto connector
            // puts a new row in place of the old one at each poll of the exchange.
            if (ListRebalnce.Count == SymbolSymbol.ListString.Count && positions.Count == _count && accounts == _accounts &&
                ListRebalnce.All(r => r.BalanceList.All(b => positions.Contains(b.Position))))
                return;

            // Saved before the rebuild, so the next pass compares against this state.
            _count = positions.Count;
            _accounts = accounts;

            foreach (var symbol in SymbolSymbol.ListString)
            {
                RebalanceCurrencyModel model = new RebalanceCurrencyModel();
                model.Currency = symbol;
                var find = false;
                // The currency is matched exactly, as in the removal step above.
                for (int i = 0; i < ListRebalnce.Count; i++)
                {
                    if (ListRebalnce[i].Currency == symbol)
                    {
                        find = true;
                        // An existing model is reused so its BalanceList and pending-money state
                        // survive; only new positions are appended, and accounts taken off the
                        // robot drop out.
                        model = ListRebalnce[i];
                        model.BalanceList.RemoveAll(b => !Enumerable.Range(0, AccountAccounts.ListString.Count).Any(j =>
                            b.Position.Account == AccountAccounts.ListString[j] && b.Position.ClientCode == AccountClientCodes.ListString[j]));
                    }
                }

                for (int i = 0; i < positions.Count; i++)
                {
                    // Positions are matched to the currency ignoring case.
                    if (positions[i].Symbol.ToUpper() != symbol.ToUpper())
                        continue;

                    if (find)
                    {
                        bool exist = false;
                        foreach (var balance in model.BalanceList)
                        {
                            // The position of a listed account and exchange is not added again: its
                            // new row takes the place of the old one, keeping the pending money.
                            if (balance.Position.Account == positions[i].Account && balance.Position.ClientCode == positions[i].ClientCode &&
                                balance.Position.NameSymbol == positions[i].NameSymbol)
                            {
                                balance.Position = positions[i];
                                exist = true;
                            }
                        }
                        if (exist)
                            continue;
                    }

                    // New balance for a position not yet listed, added once for each account index
                    // that matches it.
                    RebalanceBalanceModel model000 = new RebalanceBalanceModel();
                    model000.Position = positions[i];
                    for (int j = 0; j < AccountAccounts.ListString.Count; j++)
                    {
                        if (positions[i].Account == AccountAccounts.ListString[j] &&
                            positions[i].ClientCode == AccountClientCodes.ListString[j])
                        {
                            model000.Name = AccountNames.ListString[j];
                            model.BalanceList.Add(model000);
                        }
                    }
                }

                // A new currency model is appended after the reused ones.
                if (!find)
                {
                    ListRebalnce.Add(model);
                }
            }

            // Raised after every rebuild from the terminal, even if the list ended up unchanged.
            Raise_UpdateTablen();
        }
        /// <summary>
        /// Binds each balance to a wallet of the same currency in a configured directory with the
        /// same account and client code. Directories are searched from last to first and the first
        /// match stops the search, so the last matching directory wins. Inside it the loop keeps
        /// overwriting, so the matching wallet with the lowest index wins. A balance with no match
        /// keeps whatever Wallet it had before.
        /// </summary>
        private void GetTransferWallet(RebalanceCurrencyModel reb)
        {
            for (int i = reb.BalanceList.Count - 1; i >= 0; i--)
            {
                for (int j = CfgBelbeNor.ListRebalanceDirectory.Count - 1; j >= 0; j--)
                {
                    bool isend = false;
                    for (int k = CfgBelbeNor.ListRebalanceDirectory[j].ListWalletInfo.Count - 1; k >= 0; k--)
                    {
                        if(reb.Currency == CfgBelbeNor.ListRebalanceDirectory[j].ListWalletInfo[k].Currency && reb.BalanceList[i].Position.Account == CfgBelbeNor.ListRebalanceDirectory[j].Account && reb.BalanceList[i].Position.ClientCode == CfgBelbeNor.ListRebalanceDirectory[j].ClientCode)
                        {
                            reb.BalanceList[i].Wallet = CfgBelbeNor.ListRebalanceDirectory[j].ListWalletInfo[k];
                            reb.BalanceList[i].DirectoryModel = CfgBelbeNor.ListRebalanceDirectory[j];
                            isend = true;
                        }
                    }
                    if (isend)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Событие обновления таблицы
        /// </summary>
        public delegate void UpdateTable();
        /// <summary>
        /// Backing field of OnUpdateTable, replaced only through the atomic swaps below.
        /// </summary>
        private UpdateTable _OnUpdateTable;

        public event UpdateTable OnUpdateTable
        {
            // Same lock-free retry loop as the add of OnUpdateListTransfer.
            add
            {
                UpdateTable rop1;
                UpdateTable rop2 = _OnUpdateTable;
                do
                {
                    rop1 = rop2;
                    UpdateTable rop3 = (UpdateTable)MulticastDelegate.Combine(rop1, value);
                    rop2 = Interlocked.CompareExchange<UpdateTable>(ref _OnUpdateTable, rop3, rop1);
                } while (rop2 != rop1);
            }
            // Same retry loop with Delegate.Remove.
            remove
            {
                UpdateTable rop1;
                UpdateTable rop2 = _OnUpdateTable;
                do
                {
                    rop1 = rop2;
                    UpdateTable rop3 = (UpdateTable)Delegate.Remove(rop1, value);
                    rop2 = Interlocked.CompareExchange<UpdateTable>(ref _OnUpdateTable, rop3, rop1);
                } while (rop2 != rop1);
            }
        }

        public void Raise_UpdateTablen()
        {
            // A local copy is taken, so the null check and the call see the same delegate.
            UpdateTable rop = _OnUpdateTable;
            if (rop != null)
                rop();
        }

        public LogicRebalance()
        {
            // Every list parameter starts from an empty list source, which the robot windows fill
            // in later.
            AccountNames = new ParamOptimization("", (IEnumerable)new List<string>(), "AccountNameTwo", "Names", "");
            AccountAccounts = new ParamOptimization("", (IEnumerable)new List<string>(), "AccountCodeTwo", "Accounts", "");
            AccountClientCodes = new ParamOptimization("", (IEnumerable)new List<string>(), "AccountClientCodeTwo", "Client codes", "");
            AccountTransferKey = new ParamOptimization("", (IEnumerable)new List<string>(), "AccountKeyTwo", "Transfer keys", "");
            SymbolSymbol = new ParamOptimization("", (IEnumerable)new List<string>(), "Symbols", "", "");
            EmulatorSymbols = new ParamOptimization("", (IEnumerable)new List<string>(), "Currencies", "Emulator symbols", "");
            EmulatorAccounts = new ParamOptimization("", (IEnumerable)new List<string>(), "Accounts", "Emulator accounts", "");
            EmulatorClientCodes = new ParamOptimization("", (IEnumerable)new List<string>(), "ClientCodes", "Emulator client codes", "");
            EmulatorBalances = new ParamOptimization("", (IEnumerable)new List<double>(),
                "Balances", Resources.TradeConnectionSettingsRobot_ShowParams_Баланс__также_используется_Эмулятором_, "");
            EmulatorExchange = new ParamOptimization("", (IEnumerable)new List<string>(), "Exchanges", "Emulator exchanges", "");
            // IgnoreDeposit is a boolean parameter that is copied onto each planned transfer.
            IgnoreDeposit = new ParamOptimization(false, "IgnoreDeposit", "Ignore deposit", "");
            ListRebalnce = new List<RebalanceCurrencyModel>();
            ListTransfer = new List<RebalanceTransferDetailModel>();
            _poses = new List<IPositionShares>();

            // Must run after all parameters are created, because it reads them back from the
            // fields by reflection.
            SetParams();
        }

        /// <summary>
        /// Списки параметров - их источники: пустые списки, пока окна робота их не заполнят
        /// </summary>
        private void SetParams()
        {
            // GetFields() without flags returns public fields only, so only the public parameters
            // are bound.
            foreach (var field in GetType().GetFields())
            {
                if (!(field.GetValue(this) is ParamOptimization param))
                    continue;
                // The parameter's list becomes the same list object as its source, so edits made
                // through either are seen through both. A list that is already set, or a source of
                // another type, is left as it is.
                if (param.ListString == null && param.Source is List<string> strings)
                    param.ListString = strings;
                if (param.ListDouble == null && param.Source is List<double> doubles)
                    param.ListDouble = doubles;
            }
        }
    }
}
