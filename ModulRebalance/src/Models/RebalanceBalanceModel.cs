/*
 * Bindable model for one balance entry in the rebalance module. It stores a wallet's amounts,
 * names, account and position, and reports changes through RaisePropertyChanged from
 * ViewModelBase. Most setters compare the new value with the stored one and notify only on a real
 * change. Doubles are compared within CfgBelbeNor.MyEpsilon or exactly, depending on the property.
 * No call order is needed, and every field keeps its default until it is set.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModulRebalance.Models
{
    public class RebalanceBalanceModel : ViewModelBase
    {
        #region Private Fields

        private RebalanceDirectoryModel _directoryModel;
        private RebalanceWalletInfoModel _wallet;
        private double _amountTransfer;
        private double _lastDepo;
        private double _lastDepoWithdraw;
        private double _awaitMoneyAll;
        private double _withdrawMoneyAll;
        private List<WithdrawAwaitMoneyModel> _withdrawAwaitMoneyModels;
        private string _nameExcange;
        private string _name;
        private double _balance;
        private double _transfer;
        private string _account;
        private IPositionShares _position;

        #endregion Private Fields

        /// <summary>
        /// This setter, like those of Wallet and AmountTranser, stores the value without raising a
        /// notice, so a bound view does not see the assignment.
        /// </summary>
        public RebalanceDirectoryModel DirectoryModel
        {
            get { return _directoryModel; }
            set { _directoryModel = value; }
        }

        public RebalanceWalletInfoModel Wallet
        {
            get { return _wallet; }
            set { _wallet = value; }
        }

        /// <summary>
        /// Notices under this name come only from the LastDepo and LastDepoWithdraw setters, so a
        /// view re-reads it when either of those changes beyond the epsilon, not when this setter
        /// runs.
        /// </summary>
        public double AmountTranser
        {
            get { return _amountTransfer; }
            set { _amountTransfer = value; }
        }

        public double LastDepoWithdraw
        {
            get
            {
                return _lastDepoWithdraw;
            }
            set
            {
                // Differences within CfgBelbeNor.MyEpsilon count as equal, so tiny floating-point
                // drift raises no notice.
                if (Math.Abs(_lastDepoWithdraw - value) > CfgBelbeNor.MyEpsilon)
                {
                    _lastDepoWithdraw = value;
                    // The notice names AmountTranser rather than LastDepoWithdraw, so views bound
                    // to AmountTranser are the ones that refresh.
                    RaisePropertyChanged(nameof(AmountTranser));
                }
            }
        }

        public double LastDepo
        {
            get { return _lastDepo; }
            set
            {
                // The field is written only inside this branch, so a small change is dropped, not
                // just left silent. With MyEpsilon = e, going from 10.0 to 10.0 + e/2 keeps 10.0.
                // Balance and Transfer work the same way.
                if (Math.Abs(_lastDepo - value) > CfgBelbeNor.MyEpsilon)
                {
                    _lastDepo = value;
                    RaisePropertyChanged(nameof(AmountTranser));
                }
            }
        }

        public double AwaitMoneyAll
        {
            get { return _awaitMoneyAll; }
            set
            {
                // This test is exact, unlike the epsilon test on Balance, so a rounding difference
                // such as 0.1 + 0.2 against 0.3 is stored and announced.
                if (_awaitMoneyAll == value)
                    return;
                _awaitMoneyAll = value;
                RaisePropertyChanged(nameof(AwaitMoneyAll));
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

        public List<WithdrawAwaitMoneyModel> WithdrawAwaitMoneyModels
        {
            // An empty list is created on first read, so a getter never returns null, even after
            // null was assigned. Adding or removing items raises no notice; only replacing the
            // list does.
            get { return _withdrawAwaitMoneyModels ?? (_withdrawAwaitMoneyModels = new List<WithdrawAwaitMoneyModel>()); }
            set
            {
                if (_withdrawAwaitMoneyModels != value)
                {
                    _withdrawAwaitMoneyModels = value;
                    RaisePropertyChanged(nameof(WithdrawAwaitMoneyModels));
                }
            }
        }

        public IPositionShares Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    RaisePropertyChanged(nameof(Position));
                }
            }
        }

        public string NameExcange
        {
            get { return _nameExcange; }
            set
            {
                // String != compares contents, so an equal string from another source raises
                // nothing, while null and empty count as different.
                if (_nameExcange != value)
                {
                    _nameExcange = value;
                    RaisePropertyChanged(nameof(NameExcange));
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public double Balance
        {
            get { return _balance; }
            set
            {
                if (Math.Abs(_balance - value) > CfgBelbeNor.MyEpsilon)
                {
                    _balance = value;
                    RaisePropertyChanged(nameof(Balance));
                }
            }
        }

        public double Transfer
        {
            get { return _transfer; }
            set
            {
                if (Math.Abs(_transfer - value) > CfgBelbeNor.MyEpsilon)
                {
                    _transfer = value;
                    RaisePropertyChanged(nameof(Transfer));
                }
            }
        }

        public string Account
        {
            get { return _account; }
            set
            {
                if (_account != value)
                {
                    _account = value;
                    RaisePropertyChanged(nameof(Account));
                }
            }
        }

        /// <summary>
        /// All fields keep their defaults: amounts are 0, references are null, and the list is
        /// created on first read.
        /// </summary>
        public RebalanceBalanceModel()
        {
        }
    }
}
