/*
 * Holds one emulated transfer record for rebalancing: account, client code, currency, exchange
 * text and a numeric balance. Each is a property that stores its value and calls
 * RaisePropertyChanged with its own name only when the value changes. Callers read and write the
 * properties directly, and no field depends on another.
 */
using System;
using BelbeNor;

namespace ModulRebalance.Models
{
    public class RebalanceEmulatorTransferModel : ViewModelBase
    {
        private string _account;

        public String Account
        {
            get
            {
                return _account;
            }
            set
            {
                if (_account == value) return;
                _account = value;
                RaisePropertyChanged(nameof(Account));
            }
        }

        private string _clientCode;

        public String ClientCode
        {
            get
            {
                return _clientCode;
            }
            set
            {
                if (_clientCode == value) return;
                _clientCode = value;
                RaisePropertyChanged(nameof(ClientCode));
            }
        }

        private string _currency;

        public String Currency
        {
            get
            {
                return _currency;
            }
            set
            {
                if (_currency == value) return;
                _currency = value;
                RaisePropertyChanged(nameof(Currency));
            }
        }

        private double _balance;

        public Double Balance
        {
            get
            {
                return _balance;
            }
            set
            {
                // Double == is numeric, so 0.0 and -0.0 count as equal and skip the notification,
                // while NaN never equals itself, so assigning NaN over NaN stores it again and
                // notifies every time.
                if (_balance == value) return;
                _balance = value;
                RaisePropertyChanged(nameof(Balance));
            }
        }

        private string _exchange;

        public String Exchange
        {
            get
            {
                return _exchange;
            }
            set
            {
                if (_exchange == value) return;
                _exchange = value;
                RaisePropertyChanged(nameof(Exchange));
            }
        }
    }
}
