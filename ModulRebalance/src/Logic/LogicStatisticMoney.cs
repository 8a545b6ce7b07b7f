/*
 * Tracks, for each configured account group, how much of each currency is held on each exchange
 * and what it is worth in bitcoin. Execute is polled and runs at most once every five seconds. It
 * matches live positions from AllTerminals to the group's accounts and currencies, then writes
 * per-exchange amounts, averaged prices and a bitcoin total into the group's first statistics row.
 * When that row's date is not today, or after FixCalc, the row is instead copied into the history
 * at index 1 and accumulation is skipped for that group on that pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
namespace ModulRebalance.Logic
{
    using Adapter;
    using Adapter.Config;

    using ModulRebalance.Config;
    using ModulRebalance.Models.StatisticMoney;

    using BelbeNor.Table;

    public class LogicStatisticMoney
    {
        /// <summary>
        /// Дата последнего обновления.
        /// </summary>
        private DateTime dateTimeLastUpdate;

        /// <summary>
        /// Stored by each Execute that passes the throttle, and read by GetSecurity and
        /// InsertStatisticCommon, so those only work once Execute has set it.
        /// </summary>
        private AllTerminals _allTerminals;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first call to Execute always runs.
        /// </summary>
        private DateTime _lastTimeUpdate;

        /// <summary>
        /// Set by FixCalc and cleared by the first group that reaches the snapshot branch, so one
        /// FixCalc forces that branch at most once in a pass.
        /// </summary>
        private bool fix;

        /// <summary>
        /// Колонки бирж, заполненные за текущий проход: следующий счет той же биржи прибавляется.
        /// </summary>
        private readonly HashSet<StatMoneyDetailInfoModel> added = new HashSet<StatMoneyDetailInfoModel>();

        /// <summary>
        /// Получить информацию по инструменту
        /// </summary>
        /// <param name="stat">Статистика информации</param>
        /// <param name="symbol">Символ инструмента</param>
        /// <param name="classCode">код класса</param>
        [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetSecurity(StatMoneyDetailInfoModel stat, string symbol, string classCode)
        {
            // Scans linearly and compares case-insensitively; the first match wins. If nothing
            // matches, Security stays null and the lookup is tried again on the next pass.
            foreach (ISecurity item in _allTerminals.CurrentList)
            {
                if (item.ShortName.ToUpper() == symbol.ToUpper()
                    && item.ClassCode.ToUpper() == classCode.ToUpper()
                    && (item.BaseActive.ToUpper() == "BTC" || item.BaseActive.ToUpper() == "BTC"))
                {
                    stat.Security = item;
                    return;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Execute(AllTerminals allTerminals)
        {
            // Example: after a run at 12:00:00, a call at 12:00:03 returns at once, while a call
            // at 12:00:05 runs, because equal times do not compare as greater.
            if (this._lastTimeUpdate.AddSeconds(5) > DateTime.Now)
            {
                return;
            }

            this._lastTimeUpdate = DateTime.Now;
            this._allTerminals = allTerminals;
            // Clearing the set makes the first position of each exchange column in this pass
            // replace the stored amount instead of adding to it.
            this.added.Clear();

            for (int i = CfgModulRebalance.StatMoney.Count - 1; i >= 0; i--)
            {
                if (!CfgModulRebalance.StatMoney[i].IsRun)
                {
                    continue;
                }

                if (CfgModulRebalance.StatMoney[i].IsEdit)
                {
                    continue;
                }

                if (!this._allTerminals.IsPushConnect)
                {
                    continue;
                }

                // If Statistics is empty, InsertStatisticCommon returns without change, so that
                // group takes this branch on every pass and is never accumulated.
                if (CfgModulRebalance.StatMoney[i].Statistics.Count == 0
                    || this.fix
                    || CfgModulRebalance.StatMoney[i].Statistics[0].FixDateTime.Date
                    != DateTime.Now.Date)
                {
                    this.InsertStatisticCommon(CfgModulRebalance.StatMoney[i]);
                    this.fix = false;
                    continue;
                }

                // Refreshing the time keeps the date check above passing for the rest of the
                // current day.
                CfgModulRebalance.StatMoney[i].Statistics[0].FixDateTime = DateTime.Now;

                List<IPositionShares> accounts = new List<IPositionShares>();

                // Account and Symbol are compared case-sensitively here, and only positions
                // matching both lists are kept.
                for (int j = this._allTerminals.PositionSharesList.Count - 1; j >= 0; j--)
                {
                    foreach (var account in CfgModulRebalance.StatMoney[i].AccountList)
                    {
                        foreach (var currency in CfgModulRebalance.StatMoney[i].CurrencyList)
                        {
                            if (this._allTerminals.PositionSharesList[j].Account == account
                                && this._allTerminals.PositionSharesList[j].Symbol == currency)
                            {
                                accounts.Add(this._allTerminals.PositionSharesList[j]);
                            }
                        }
                    }
                }

                double btc = 0;

                // Each detail row is one currency. Its common totals are rebuilt from scratch on
                // every pass.
                foreach (var s in CfgModulRebalance.StatMoney[i].Statistics[0].DetailStatistic)
                {
                    s.StatCommon.Amount = 0;
                    s.StatCommon.Price = 0;
                    s.StatCommon.PriceChage = 0;
                    foreach (IPositionShares acc in accounts)
                    {
                        if (s.Currency.ToUpper() != acc.Symbol.ToUpper())
                        {
                            continue;
                        }

                        // A position whose NameSymbol matches none of the names below adds nothing
                        // to the row or to the bitcoin total.
                        string exchange = acc.NameSymbol;

                        if (exchange == "Binance")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatBinance);
                        }

                        if (exchange == "Bitfinex")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatBitfinex);
                        }

                        if (exchange == "Bitrex")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatBitrex);
                        }

                        if (exchange == "Cryptopia")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatCryptopia);
                        }

                        if (exchange == "Exmo")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatExmo);
                        }

                        if (exchange == "HitBtc")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatHitBtc);
                        }

                        if (exchange == "Huobi")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatHuobi);
                        }

                        if (exchange == "Kraken")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatKraken);
                        }

                        if (exchange == "Kucoin")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatKucoin);
                        }

                        if (exchange == "Yobit")
                        {
                            btc = this.SetAmount(btc, s, acc, s.StatYobit);
                        }
                    }
                }

                // Rounded to 8 decimals, the smallest unit of bitcoin.
                CfgModulRebalance.StatMoney[i].Statistics[0].AmountBtc = Math.Round(btc, 8);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double SetAmount(
            double btc,
            StatMoneyDetailCommonModel detail,
            IPositionShares pos,
            StatMoneyDetailInfoModel curDetaial)
        {
            curDetaial.Position = pos;
            // Example: two accounts on the same exchange holding 1.5 and 2 give 1.5 for the first
            // call, which starts the column, and 3.5 after the second.
            curDetaial.Amount = (this.added.Add(curDetaial) ? 0 : curDetaial.Amount) + pos.Balance;

            if (curDetaial.Security == null)
            {
                // The exchange name, uppercased, is used as the class code, and the instrument
                // found is cached on the column.
                GetSecurity(
                    curDetaial,
                    detail.Currency,
                    pos.NameSymbol.ToUpper());
            }

            if (curDetaial.Security != null)
            {
                // Only pairs quoted against BTC can be valued here. Balance times LastPrice gives
                // the value in bitcoin.
                if (curDetaial.Security.BaseActive.ToUpper() == "BTC"
                    || curDetaial.Security.BaseActive.ToUpper() == "BTC")
                {
                    curDetaial.Price = curDetaial.Security.LastPrice;
                    btc += curDetaial.Price * pos.Balance;
                }
            }

            // A bitcoin balance has no BTC-quoted pair to value it, so it is added to the total
            // as-is.
            if (pos.Symbol.ToUpper() == "BTC" || pos.Symbol.ToUpper() == "BTC")
            {
                btc += pos.Balance;
            }

            // Sums the currency's balance across all exchanges and accounts.
            detail.StatCommon.Amount += pos.Balance;

            if (curDetaial.Security != null)
            {
                // Keeps a running mean of exchange prices. Example: with no price yet, 0.002 gives
                // (0·0+0.002)/1 = 0.002; a second price of 0.004 gives (0.002·1+0.004)/2 = 0.003,
                // rounded to the security's Accuracy digits.
                detail.StatCommon.Price = Math.Round(
                    (detail.StatCommon.Price
                     * detail.StatCommon.PriceChage
                     + curDetaial.Price)
                    / (detail.StatCommon.PriceChage + 1),
                    curDetaial.Security.Accuracy);

                // The counter rises only when a price was averaged in.
                detail.StatCommon.PriceChage += 1;
            }

            return btc;
        }

        [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InsertStatisticCommon(StatMoneyAccountModel statis)
        {
            if (statis.Statistics.Count == 0)
            {
                return;
            }

            // The copy is taken before the live row is reset, so the snapshot keeps the previous
            // FixDateTime and WithdrawDepositBtc.
            var stat = (StatMoneyCommonModel)ConfigTermins.DeepClone(statis.Statistics[0]);

            statis.Statistics[0].FixDateTime = DateTime.Now;
            statis.Statistics[0].WithdrawDepositBtc = "";

            // The insert is done on the dispatcher's thread. When called from another thread, it
            // is queued asynchronously and may happen after this method returns.
            if (!this._allTerminals.MainDispatcher.CheckAccess())
            {
                this._allTerminals.MainDispatcher.BeginInvoke(
                    new Action(
                        () =>
                            {
                                // Index 0 stays the live row and the newest snapshot follows it,
                                // so older snapshots shift down.
                                statis.Statistics.Insert(1, stat);
                            }),
                    DispatcherPriority.Normal);
            }
            else
            {
                statis.Statistics.Insert(1, stat);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FixCalc()
        {
            // The next Execute that is not throttled snapshots the first eligible group, counting
            // from the end of the list.
            this.fix = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LogicStatisticMoney()
        {
            this.dateTimeLastUpdate = DateTime.Now;
        }
    }
}
