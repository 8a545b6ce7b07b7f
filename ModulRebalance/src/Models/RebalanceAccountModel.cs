/*
 * Holds four text fields for one rebalance account entry (account, client code, transfer key and
 * name) as bindable properties on a ViewModelBase subclass. Each setter stores the new value and
 * passes the property's own name to RaisePropertyChanged, but only when the value differs from the
 * stored one.
 */
using System;
using BelbeNor;

namespace ModulRebalance.Models
{
    public class RebalanceAccountModel : ViewModelBase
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
                // String == compares contents, so assigning an equal string, or null over null,
                // returns before any notification; assigning "" over null still notifies because
                // the two differ.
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

        private string _transferKey;

        public String TransferKey
        {
            get
            {
                return _transferKey;
            }
            set
            {
                if (_transferKey == value) return;
                _transferKey = value;
                RaisePropertyChanged(nameof(TransferKey));
            }
        }



        private string _name;

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
    }
}
