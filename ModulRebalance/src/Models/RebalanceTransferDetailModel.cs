/*
 * Holds the state of one rebalance transfer between a source side and a destination side. Each
 * side is described by a directory, a wallet and a balance model, and the transfer also carries
 * amount, currency, status text, timing and flags. Most properties are backed by a private field,
 * and their setters compare the new value with the stored one, store it only if it differs, then
 * pass the property name to RaisePropertyChanged inherited from ViewModelBase. Brm, IgnoreDeposit,
 * TimeLactCheck, TimeWithdrawEnd and the DateTimeTransactionDt field are plain members that raise
 * no change notice. No setter reads another property, so properties can be set in any order.
 */
using System;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.Config;

namespace ModulRebalance.Models
{
    /// <summary>
    /// Model for transfer detail
    /// </summary>
    public class RebalanceTransferDetailModel : ViewModelBase
    {
        #region public member and property

        /// <summary>
        /// Robot model when transfer was runnig
        /// </summary>
        public BaseRobotModel Brm { get; set; }

        /// <summary>
        /// Igvonre deposit transfer
        /// </summary>
        public bool IgnoreDeposit { get; set; }

        /// <summary>
        /// Time last check
        /// </summary>
        public DateTime TimeLactCheck { get; set; }

        /// <summary>
        /// Time end withdraw to ignore
        /// </summary>
        public DateTime TimeWithdrawEnd { get; set; }

        /// <summary>
        /// Name robot
        /// </summary>
        public string Name
        {
            get { return _name; }

            set
            {
                // For strings, != compares contents rather than references, so setting Name to
                // "Bot1" when it already holds an equal "Bot1" stores nothing and raises no
                // notice. Null compared with null is also equal, while "" differs from null.
                if (_name != value)
                {
                    // The field is written before the notice is raised, so code reacting to the
                    // notice and reading Name gets the new value, not the old one.
                    _name = value;
                    // The name is passed as a string literal and is not checked against the
                    // property, so renaming the property without changing this text sends notices
                    // under the old name.
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Date time transaction
        /// </summary>
        public string DateTimeTransaction
        {
            get { return _dateTimeTransaction; }

            set
            {
                if (_dateTimeTransaction != value)
                {
                    _dateTimeTransaction = value;
                    RaisePropertyChanged("DateTimeTransaction");
                }
            }
        }

        /// <summary>
        /// This is a public field, not a property, so assigning it raises no notice. Nothing in
        /// this class keeps it in step with the DateTimeTransaction string, so callers must set
        /// both when they need them to agree.
        /// </summary>
        public DateTime DateTimeTransactionDt;

        /// <summary>
        /// Date time deposit
        /// </summary>
        public string DateTimeTransactionDeposit
        {
            get { return _dateTimeTransactionDeposit; }

            set
            {
                if (_dateTimeTransactionDeposit != value)
                {
                    _dateTimeTransactionDeposit = value;
                    RaisePropertyChanged("DateTimeTransactionDeposit");
                }
            }
        }

        /// <summary>
        /// Duration transaction
        /// </summary>
        public int TransactionDuration
        {
            get { return _transactionDuration; }

            set
            {
                // Integer comparison is exact, so any change, even by one, raises a notice.
                if (_transactionDuration != value)
                {
                    _transactionDuration = value;
                    RaisePropertyChanged("TransactionDuration");
                }
            }
        }

        /// <summary>
        /// Current transaction status
        /// </summary>
        public string StatusTransaction
        {
            get { return _statusTransaction; }

            set
            {
                if (_statusTransaction != value)
                {
                    _statusTransaction = value;
                    RaisePropertyChanged("StatusTransaction");
                }
            }
        }

        /// <summary>
        /// Enable button cancel in last row
        /// </summary>
        public bool IsEnableCancel
        {
            get { return _isEnableCancel; }

            set
            {
                if (_isEnableCancel != value)
                {
                    _isEnableCancel = value;
                    RaisePropertyChanged("IsEnableCancel");
                }
            }
        }

        /// <summary>
        /// Set when transction is wait
        /// </summary>
        public bool IsWaitTransction
        {
            get { return _isWaitTransction; }

            set
            {
                if (_isWaitTransction != value)
                {
                    _isWaitTransction = value;
                    RaisePropertyChanged("IsWaitTransction");
                }
            }
        }

        /// <summary>
        /// Set when is automat
        /// </summary>
        public bool IsAutomat
        {
            get { return _isAutomat; }

            set
            {
                if (_isAutomat != value)
                {
                    _isAutomat = value;
                    RaisePropertyChanged("IsAutomat");
                }
            }
        }

        /// <summary>
        /// Currency transaction
        /// </summary>
        public string Currency
        {
            get { return _currency; }

            set
            {
                if (_currency != value)
                {
                    _currency = value;
                    RaisePropertyChanged("Currency");
                }
            }
        }

        /// <summary>
        /// Withdraw await money object
        /// </summary>
        public WithdrawAwaitMoneyModel WithdrawAwaitMoney
        {
            get { return _withdrawAwaitMoney; }

            set
            {
                // For this class-typed property, != uses the operator of WithdrawAwaitMoneyModel,
                // and if that type defines none, this is reference identity. A new instance with
                // equal contents then still counts as a change, while assigning the same instance
                // again does not.
                if (_withdrawAwaitMoney != value)
                {
                    _withdrawAwaitMoney = value;
                    RaisePropertyChanged("WithdrawAwaitMoney");
                }
            }
        }

        /// <summary>
        /// Transaction amount
        /// </summary>
        public double Amount
        {
            get { return _amount; }

            set
            {
                // Amount is a double, so the change test uses a tolerance: a difference of at most
                // CfgBelbeNor.MyEpsilon counts as equal, raises no change notice and leaves the
                // stored value untouched. With an epsilon of 1e-8, setting 100.000000001 over 100
                // keeps 100.
                if (Math.Abs(_amount - value) > CfgBelbeNor.MyEpsilon)
                {
                    _amount = value;
                    // Because the notice sits inside the tolerance test, each Amount notice
                    // follows a stored value that moved by more than CfgBelbeNor.MyEpsilon from
                    // the one before it.
                    RaisePropertyChanged("Amount");
                }
            }
        }

        /// <summary>
        /// Directory from
        /// </summary>
        public RebalanceDirectoryModel DictionaryFrom
        {
            get { return _dictionaryFrom; }

            set
            {
                // This uses the same != test as WithdrawAwaitMoney, so assigning null over null
                // raises nothing.
                if (_dictionaryFrom != value)
                {
                    _dictionaryFrom = value;
                    RaisePropertyChanged("DictionaryFrom");
                }
            }
        }

        /// <summary>
        /// Wallet to rebalance from
        /// </summary>
        public RebalanceWalletInfoModel WalletFrom
        {
            get { return _walletFrom; }

            set
            {
                if (_walletFrom != value)
                {
                    _walletFrom = value;
                    RaisePropertyChanged("WalletFrom");
                }
            }
        }

        /// <summary>
        /// Rebalance account details from
        /// </summary>
        public RebalanceBalanceModel RebalanceModelFrom
        {
            get { return _rebalanceModelFrom; }

            set
            {
                if (_rebalanceModelFrom != value)
                {
                    _rebalanceModelFrom = value;
                    RaisePropertyChanged("RebalanceModelFrom");
                }
            }
        }

        /// <summary>
        /// Directory to
        /// </summary>
        public RebalanceDirectoryModel DictionaryTo
        {
            get { return _dictionaryTo; }

            set
            {
                if (_dictionaryTo != value)
                {
                    _dictionaryTo = value;
                    RaisePropertyChanged("DictionaryTo");
                }
            }
        }

        /// <summary>
        /// Wallet to rebalance to
        /// </summary>
        public RebalanceWalletInfoModel WalletTo
        {
            get { return _walletTo; }

            set
            {
                if (_walletTo != value)
                {
                    _walletTo = value;
                    RaisePropertyChanged("WalletTo");
                }
            }
        }

        /// <summary>
        /// Rebalance account to
        /// </summary>
        public RebalanceBalanceModel RebalanceModelTo
        {
            get { return _rebalanceModelTo; }

            set
            {
                if (_rebalanceModelTo != value)
                {
                    _rebalanceModelTo = value;
                    RaisePropertyChanged("RebalanceModelTo");
                }
            }
        }

        #endregion public member and property

        #region Member variables

        /// <summary>
        /// Backing fields hold their defaults until a setter runs: false for the flags, null for
        /// strings and models, and 0 for numbers. A first assignment of a default, such as
        /// IsAutomat = false or Name = null, therefore raises no notice.
        /// </summary>
        private bool _isEnableCancel;
        private bool _isAutomat;
        private WithdrawAwaitMoneyModel _withdrawAwaitMoney;

        private string _name;
        private string _currency;
        /// <summary>
        /// This starts at 0.0, so with the tolerance test in Amount, a first value within
        /// CfgBelbeNor.MyEpsilon of zero leaves 0.0 in place and raises nothing.
        /// </summary>
        private double _amount;
        private string _dateTimeTransaction;
        private string _dateTimeTransactionDeposit;
        private int _transactionDuration;
        private string _statusTransaction;
        private bool _isWaitTransction;

        /// <summary>
        /// The From and To groups are independent. Nothing here checks that both are set, that they
        /// differ, or that the wallet, directory and balance on one side belong together.
        /// </summary>
        private RebalanceBalanceModel _rebalanceModelFrom;
        private RebalanceDirectoryModel _dictionaryFrom;
        private RebalanceWalletInfoModel _walletFrom;

        private RebalanceBalanceModel _rebalanceModelTo;
        private RebalanceDirectoryModel _dictionaryTo;
        private RebalanceWalletInfoModel _walletTo;
        #endregion
    }
}
