/*
 * Holds one bindable money-statistics snapshot: a fix time, BTC and USD amounts with their
 * changes, a withdraw/deposit text and a collection of detail rows. Each setter raises
 * PropertyChanged only when the stored value really changes. It saves and restores itself through
 * ISerializable: GetObjectData writes each property under a string key, and the serialization
 * constructor reads the same keys back through the setters, so both key lists must stay identical.
 */
using System;
using System.Runtime.Serialization;
using BelbeNor;
using BelbeNor.Config;

namespace ModulRebalance.Models.StatisticMoney
{
    [Serializable]
    public class StatMoneyCommonModel : ViewModelBase, ISerializable
    {
        public DateTime FixDateTime
        {
            get { return _fixDateTime; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // counts as unchanged and raises nothing.
                if (_fixDateTime != value)
                {
                    _fixDateTime = value;
                    RaisePropertyChanged("FixDateTime");
                }
            }
        }

        public double AmountBtc
        {
            get { return _amountBtc; }
            set
            {
                // Changes no larger than CfgBelbeNor.MyEpsilon are ignored, so floating-point
                // noise from recalculated balances does not raise PropertyChanged or repaint the
                // UI.
                if (Math.Abs(_amountBtc - value) > CfgBelbeNor.MyEpsilon)
                {
                    _amountBtc = value;
                    RaisePropertyChanged("AmountBtc");
                }
            }
        }

        public double ChangeBtc
        {
            get { return _changeBtc; }
            set
            {
                if (Math.Abs(_changeBtc - value) > CfgBelbeNor.MyEpsilon)
                {
                    _changeBtc = value;
                    RaisePropertyChanged("ChangeBtc");
                }
            }
        }

        public double AmountUsd
        {
            get { return _amountUsd; }
            set
            {
                if (Math.Abs(_amountUsd - value) > CfgBelbeNor.MyEpsilon)
                {
                    _amountUsd = value;
                    RaisePropertyChanged("AmountUsd");
                }
            }
        }

        public double ChangeUsd
        {
            get { return _changeUsd; }
            set
            {
                if (Math.Abs(_changeUsd - value) > CfgBelbeNor.MyEpsilon)
                {
                    _changeUsd = value;
                    RaisePropertyChanged("ChangeUsd");
                }
            }
        }

        public string WithdrawDepositBtc
        {
            get { return _withdrawDepositBtc; }
            set
            {
                // String comparison is by value, so assigning equal text, or null over null,
                // raises no notification.
                if (_withdrawDepositBtc != value)
                {
                    _withdrawDepositBtc = value;
                    RaisePropertyChanged("WithdrawDepositBtc");
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<StatMoneyDetailCommonModel> DetailStatistic
        {
            // Created lazily on first read, so callers never see null; if null is assigned through
            // the setter, the next read silently installs a fresh empty collection without raising
            // PropertyChanged.
            get { return _detailStatistic ?? (_detailStatistic = new System.Collections.ObjectModel.ObservableCollection<StatMoneyDetailCommonModel>()); }
            set
            {
                // Reference comparison: a different collection with identical items still raises
                // PropertyChanged, while the same instance does not.
                if (_detailStatistic == value) return;
                _detailStatistic = value;
                RaisePropertyChanged("DetailStatistic");
            }
        }

        /// <summary>
        /// Leaves every field at its default: DateTime.MinValue, zero amounts, null text and no
        /// detail collection until first read.
        /// </summary>
        public StatMoneyCommonModel()
        {
        }

        /// <summary>
        /// Values pass through the setters, so a notification fires for each value that differs
        /// from the default, and a double only when it is more than MyEpsilon away from zero; a
        /// missing key makes the Get call throw SerializationException.
        /// </summary>
        public StatMoneyCommonModel(SerializationInfo info, StreamingContext context)
        {
            FixDateTime = info.GetDateTime("FixDateTime");
            AmountBtc = info.GetDouble("AmountBtc");
            AmountUsd = info.GetDouble("AmountUsd");
            ChangeBtc = info.GetDouble("ChangeBtc");
            ChangeUsd = info.GetDouble("ChangeUsd");
            WithdrawDepositBtc = info.GetString("WithdrawDepositBtc");
            DetailStatistic 
                = (System.Collections.ObjectModel.ObservableCollection<StatMoneyDetailCommonModel>) 
                info.GetValue("DetailStatistic", typeof (System.Collections.ObjectModel.ObservableCollection<StatMoneyDetailCommonModel>));
        }

        /// <summary>
        /// Keys are read back by name, so the order of AddValue calls does not matter.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FixDateTime", FixDateTime);
            info.AddValue("AmountBtc", AmountBtc);
            info.AddValue("AmountUsd", AmountUsd);
            info.AddValue("ChangeBtc", ChangeBtc);
            info.AddValue("ChangeUsd", ChangeUsd);
            info.AddValue("WithdrawDepositBtc", WithdrawDepositBtc);
            // Read through the getter, so a null field is written as an empty collection; its
            // items are serialized along with it.
            info.AddValue("DetailStatistic", DetailStatistic);
        }

        #region private field
        #region Main Statistic
        private DateTime _fixDateTime;
        private double _amountBtc;
        private double _changeBtc;
        private double _amountUsd;
        private double _changeUsd;
        private string _withdrawDepositBtc;
        private System.Collections.ObjectModel.ObservableCollection<StatMoneyDetailCommonModel> _detailStatistic;
        #endregion
        #endregion
    }
}
