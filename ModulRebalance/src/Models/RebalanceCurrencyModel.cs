/*
 * Bindable model that groups balance entries under one currency. It stores the currency's amount,
 * withdrawn and awaited totals and its wallet count next to a list of RebalanceBalanceModel
 * entries, and raises a notice on each real change. The totals are stored values only; nothing
 * here sums them from BalanceList, so they match the list only when the caller sets both.
 */
using System.Collections.Generic;
using BelbeNor;
using BelbeNor.Config;

namespace ModulRebalance.Models
{
    public class RebalanceCurrencyModel : ViewModelBase
    {
        #region Private Fields

        private string _currency;
        private double _amountAll;
        private double _withdrawMoneyAll;
        private double _awaitMoneyAll;
        private int _countWallet;
        private List<RebalanceBalanceModel> _balanceList;

        #endregion Private Fields

        public string Currency
        {
            get { return _currency; }
            set
            {
                if (_currency != value)
                {
                    _currency = value;
                    RaisePropertyChanged(nameof(Currency));
                }
            }
        }

        public double AmountAll
        {
            get { return _amountAll; }
            set
            {
                // This test is exact, so a total recomputed with different rounding, such as
                // 0.30000000000000004 against 0.3, counts as a change and raises a notice.
                if (_amountAll == value)
                    return;
                _amountAll = value;
                RaisePropertyChanged(nameof(AmountAll));
            }
        }

        public double WithdrawMoneyAll
        {
            get { return _withdrawMoneyAll; }
            set
            {
                if (_withdrawMoneyAll == value)
                    return;
                _withdrawMoneyAll = value;
                RaisePropertyChanged(nameof(WithdrawMoneyAll));
            }
        }

        public double AwaitMoneyAll
        {
            get { return _awaitMoneyAll; }
            set
            {
                if (_awaitMoneyAll == value)
                    return;
                _awaitMoneyAll = value;
                RaisePropertyChanged(nameof(AwaitMoneyAll));
            }
        }

        public int CountWallet
        {
            get { return _countWallet; }
            set
            {
                if (_countWallet == value)
                    return;
                _countWallet = value;
                RaisePropertyChanged(nameof(CountWallet));
            }
        }

        public List<RebalanceBalanceModel> BalanceList
        {
            // An empty list is created on first read, so iterating never meets null. Adding
            // entries raises no notice and leaves CountWallet unchanged, because CountWallet is a
            // separately stored value.
            get { return _balanceList ?? (_balanceList = new List<RebalanceBalanceModel>()); }
            set
            {
                if (_balanceList != value)
                {
                    _balanceList = value;
                    RaisePropertyChanged(nameof(BalanceList));
                }
            }
        }

        public RebalanceCurrencyModel()
        {
        }
    }
}
