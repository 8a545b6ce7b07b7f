/*
 * Holds one futures position row as a bindable object, with one property per private field. Each
 * setter returns early when the new value equals the stored one. Otherwise it stores the value and
 * raises OnPropertyChanged with the property's name, so listeners hear only real changes. Unlike
 * the other two row models, every property here notifies. Nothing is computed from other fields:
 * each value is only what was last assigned.
 */
using System;
using System.Runtime.CompilerServices;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Quik.Model.Tables
{
    public class PositionFuturesModel : ViewModelBase, IPositionFutures, IPos
    {
        private string _company;
        private string _clientCode;
        private string _symbol;
        private DateTime _dataExpiration;
        private double _enterLongPos;
        private double _enterShortPos;
        private double _enterEmptyPos;
        private double _currentLongPos;
        private double _currentShortPos;
        private double _balance;
        private double _activeBuy;
        private double _activeSell;
        private double _markCurrentEmptyPos;
        private double _planEmptyPos;
        private double _variableMarga;
        private double _effectPricePos;
        private double _costPos;

        /// <summary>
        /// No field is set here, so strings start as null, numbers as 0 and DataExpiration as
        /// DateTime.MinValue until the first assignment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PositionFuturesModel()
        {
            
        }

        public string Company
        {
            get { return _company; }
            set
            {
                // The early return keeps repeated assignments of the same text from raising
                // events. String == compares contents, and null equals null.
                if (value == _company) return;
                _company = value;
                // The name passed must match the property name exactly. Renaming a property
                // without updating this string would send notifications under the old name.
                OnPropertyChanged("Company");
            }
        }
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                if (value == _clientCode) return;
                _clientCode = value;
                OnPropertyChanged("ClientCode");
            }
        }
        public string Symbol
        {
            get { return _symbol; }
            set
            {
                if (value == _symbol) return;
                _symbol = value;
                OnPropertyChanged("Symbol");
            }
        }

        /// <summary>
        /// DateTime.Equals compares ticks and ignores Kind, so the same instant marked local or UTC
        /// counts as unchanged.
        /// </summary>
        public DateTime DataExpiration
        {
            get { return _dataExpiration; }
            set
            {
                if (value.Equals(_dataExpiration)) return;
                _dataExpiration = value;
                OnPropertyChanged("DataExpiration");
            }
        }
        public double EnterLongPos
        {
            get { return _enterLongPos; }
            set
            {
                // Exact double comparison. 5.0 followed by 5.0 raises nothing, while any other
                // value raises "EnterLongPos". Since NaN never equals itself, assigning NaN raises
                // the event each time.
                if (value == _enterLongPos) return;
                _enterLongPos = value;
                OnPropertyChanged("EnterLongPos");
            }
        }
        public double EnterShortPos
        {
            get { return _enterShortPos; }
            set
            {
                if (value == _enterShortPos) return;
                _enterShortPos = value;
                OnPropertyChanged("EnterShortPos");
            }
        }
        public double EnterEmptyPos
        {
            get { return _enterEmptyPos; }
            set
            {
                if (value == _enterEmptyPos) return;
                _enterEmptyPos = value;
                OnPropertyChanged("EnterEmptyPos");
            }
        }
        public double CurrentLongPos
        {
            get { return _currentLongPos; }
            set
            {
                if (value == _currentLongPos) return;
                _currentLongPos = value;
                OnPropertyChanged("CurrentLongPos");
            }
        }
        public double CurrentShortPos
        {
            get { return _currentShortPos; }
            set
            {
                if (value == _currentShortPos) return;
                _currentShortPos = value;
                OnPropertyChanged("CurrentShortPos");
            }
        }
        public double Balance
        {
            get { return _balance; }
            set
            {
                // Balance here is a separate value from EnterLongPos, CurrentLongPos and the short
                // positions. The model does not derive it from them.
                if (value == _balance) return;
                _balance = value;
                OnPropertyChanged("Balance");
            }
        }
        public double ActiveBuy
        {
            get { return _activeBuy; }
            set
            {
                // ActiveBuy and ActiveSell are stored independently, and neither setter touches
                // the other or Balance.
                if (value == _activeBuy) return;
                _activeBuy = value;
                OnPropertyChanged("ActiveBuy");
            }
        }
        public double ActiveSell
        {
            get { return _activeSell; }
            set
            {
                if (value == _activeSell) return;
                _activeSell = value;
                OnPropertyChanged("ActiveSell");
            }
        }
        public double MarkCurrentEmptyPos
        {
            get { return _markCurrentEmptyPos; }
            set
            {
                if (value == _markCurrentEmptyPos) return;
                _markCurrentEmptyPos = value;
                OnPropertyChanged("MarkCurrentEmptyPos");
            }
        }
        public double PlanEmptyPos
        {
            get { return _planEmptyPos; }
            set
            {
                if (value == _planEmptyPos) return;
                _planEmptyPos = value;
                OnPropertyChanged("PlanEmptyPos");
            }
        }
        public double VariableMarga
        {
            get { return _variableMarga; }
            set
            {
                // Same early return as the other doubles: a repeated value raises nothing.
                if (value == _variableMarga) return;
                _variableMarga = value;
                OnPropertyChanged("VariableMarga");
            }
        }
        public double EffectPricePos
        {
            get { return _effectPricePos; }
            set
            {
                if (value == _effectPricePos) return;
                _effectPricePos = value;
                OnPropertyChanged("EffectPricePos");
            }
        }
        public double CostPos
        {
            get { return _costPos; }
            set
            {
                // Last of the notifying setters. A new property added to this class needs the same
                // compare, store and notify steps, in that order, for views to update correctly.
                if (value == _costPos) return;
                _costPos = value;
                OnPropertyChanged("CostPos");
            }
        }
    }
}
