/*
 * Holds one row of money and limit figures as a bindable object, with one property per backing
 * field. Most setters compare the new value with the stored one and, only when they differ, store
 * it and raise a change notification through the inherited OnPropertyChanged with the property's
 * name. EbsFutureAccount and FundLevel store silently, so bound views only see their new values
 * after some other notification. Text fields start as null and numbers as 0, since the constructor
 * sets nothing.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Quik.Model.Tables
{
    public class LimitMoneySharesModel : ViewModelBase, IMoneyShares
    {
        private string _firm;
        private string _currency;
        private string _group;
        private string _clientCode;
        private string _account;
        private string _limitKind;
        private double _openBalance;
        private double _openLimit;
        private double _currentBalance;
        private double _currentLimit;
        private double _locked;
        private double _total;
        private double _available;
        private double _balance;
        private double _leverage;
        /// <summary>
        /// Dictionary of named values whose change is signalled as a whole, never per entry.
        /// </summary>
        private Dictionary<string, object> _dicValue;
        private string _ebsFutureAccount;
        private double _fundLevel;

        /// <summary>
        /// Empty body, so every field keeps its default until a setter runs. The attribute only
        /// stops the JIT from inlining it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LimitMoneySharesModel()
        {
            
        }

        public Dictionary<string, object> DicValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dicValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The static Equals compares a Dictionary by reference. Assigning a new dictionary
                // with the same entries still raises "DicValue", while adding or removing entries
                // in the stored dictionary raises nothing.
                if (Equals(value, _dicValue)) return;
                _dicValue = value;
                OnPropertyChanged("DicValue");
            }
        }

        /// <summary>
        /// These two setters skip both the equality check and OnPropertyChanged, so listeners are
        /// never told of these changes.
        /// </summary>
        public string EbsFutureAccount { get { return _ebsFutureAccount; } set { _ebsFutureAccount = value; } }
        public double FundLevel { get { return _fundLevel; } set { _fundLevel = value; } }
        /// <summary>
        /// String != compares contents, so null to null or "A" to "A" raises nothing, while null to
        /// "" raises "Firm".
        /// </summary>
        public string Firm { get { return _firm; } set { if (value != _firm) { _firm = value; OnPropertyChanged("Firm"); } } }

        public string Currency { get { return _currency; } set { if (value != _currency) { _currency = value; OnPropertyChanged("Currency"); } } }

        public string Group { get { return _group; } set { if (value != _group) { _group = value; OnPropertyChanged("Group"); } } }

        public string ClientCode { get { return _clientCode; } set { if (value != _clientCode) { _clientCode = value; OnPropertyChanged("ClientCode"); } } }

        public string Account { get { return _account; } set { if (value != _account) { _account = value; OnPropertyChanged("Account"); } } }

        public string LimitKind { get { return _limitKind; } set { if (value != _limitKind) { _limitKind = value; OnPropertyChanged("LimitKind"); } } }

        /// <summary>
        /// For doubles != is exact: 1.0 followed by 1.0 raises nothing, but 1.0 followed by
        /// 1.0000001 raises "OpenBalance".
        /// </summary>
        public double OpenBalance { get { return _openBalance; } set { if (value != _openBalance) { _openBalance = value; OnPropertyChanged("OpenBalance"); } } }

        public double OpenLimit { get { return _openLimit; } set { if (value != _openLimit) { _openLimit = value; OnPropertyChanged("OpenLimit"); } } }

        public double CurrentBalance { get { return _currentBalance; } set { if (value != _currentBalance) { _currentBalance = value; OnPropertyChanged("CurrentBalance"); } } }

        public double CurrentLimit { get { return _currentLimit; } set { if (value != _currentLimit) { _currentLimit = value; OnPropertyChanged("CurrentLimit"); } } }

        public double Locked { get { return _locked; } set { if (value != _locked) { _locked = value; OnPropertyChanged("Locked"); } } }

        public double Total { get { return _total; } set { if (value != _total) { _total = value; OnPropertyChanged("Total"); } } }

        public double Available { get { return _available; } set { if (value != _available) { _available = value; OnPropertyChanged("Available"); } } }

        public double Balance { get { return _balance; } set { if (value != _balance) { _balance = value; OnPropertyChanged("Balance"); } } }

        public double Leverage { get { return _leverage; } set { if (value != _leverage) { _leverage = value; OnPropertyChanged("Leverage"); } } }
    }
}
