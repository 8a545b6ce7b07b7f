/*
 * Holds one snapshot of money statistics at a fixed moment: BTC and USD amounts, their changes, a
 * BTC withdraw/deposit figure and a list of detail entries. Every setter raises a property-changed
 * notification only on a real change. Doubles are compared against CfgBelbeNor.MyEpsilon, and the
 * date and list are compared with !=. Binary serialization is custom: GetObjectData writes seven
 * named entries and the serialization constructor reads the same names back through the setters,
 * so the key strings in both must stay in step.
 */
using BelbeNor;
using BelbeNor.Config;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace ModulRebalance.Models.StatisticMoney
{
    [Serializable]
    public class StatMoneyModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Excluded from XML and not written by GetObjectData, so it is false on any object rebuilt
        /// by the serialization constructor.
        /// </summary>
        [XmlIgnore]
        public bool Add { get; set; }
        #region Fields

        public DateTime FixDateTime
        {
            get { return _fixDateTime; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as unchanged and is not stored.
                if (_fixDateTime != value)
                {
                    _fixDateTime = value;
                    RaisePropertyChanged("FixDateTime");
                }
            }
        }
        private DateTime _fixDateTime;

        public double AmountBtc
        {
            get { return _amountBtc; }
            set
            {
                // Changes no larger than CfgBelbeNor.MyEpsilon are dropped. The old value stays
                // and no notification fires, so tiny float drift does not refresh the UI.
                if (Math.Abs(_amountBtc - value) > CfgBelbeNor.MyEpsilon)
                {
                    _amountBtc = value;
                    RaisePropertyChanged("AmountBtc");
                }
            }
        }
        private double _amountBtc;

        public double ChangeBtc
        {
            get { return _changeBtc; }
            set
            {
                // Same tolerance check as AmountBtc. For example, with an epsilon of 0.001,
                // setting 1.0 and then 1.0005 keeps 1.0 and raises nothing, while 1.002 is stored
                // and announced.
                if (Math.Abs(_changeBtc - value) > CfgBelbeNor.MyEpsilon)
                {
                    _changeBtc = value;
                    RaisePropertyChanged("ChangeBtc");
                }
            }
        }
        private double _changeBtc;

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
        private double _amountUsd;
        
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
        private double _changeUsd;


        public double WithdrawDepositBtc
        {
            get { return _withdrawDepositBtc; }
            set
            {
                if (Math.Abs(_withdrawDepositBtc - value) > CfgBelbeNor.MyEpsilon)
                {
                    _withdrawDepositBtc = value;
                    RaisePropertyChanged("WithdrawDepositBtc");
                }
            }
        }
        private double _withdrawDepositBtc;

        public List<StatMoneyDetailModel> DetailStatistic
        {
            // The list is created on first read, so the getter never returns null, even after null
            // has been assigned.
            get { return _detailStatistic ?? (_detailStatistic = new List<StatMoneyDetailModel>()); }
            set
            {
                // This is a reference comparison: adding or removing items in the current list
                // raises nothing, and only assigning a different list instance notifies.
                if (_detailStatistic != value)
                {
                    _detailStatistic = value;
                    RaisePropertyChanged("DetailStatistic");
                }
            }
        }
        private List<StatMoneyDetailModel> _detailStatistic;
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public StatMoneyModel()
        {
        }
        /// <summary>
        /// Конструктор ISerializable
        /// </summary>
        public StatMoneyModel(SerializationInfo info, StreamingContext context)
        {
            // Fields still hold their defaults here, so a stored value equal to the default, or a
            // double within epsilon of zero, leaves the field untouched and raises no
            // notification.
            FixDateTime = info.GetDateTime("FixDateTime");
            AmountBtc = info.GetDouble("AmountBtc");
            AmountUsd = info.GetDouble("AmountUsd");
            ChangeUsd = info.GetDouble("ChangeUsd");
            ChangeBtc = info.GetDouble("ChangeBtc");
            WithdrawDepositBtc = info.GetDouble("WithdrawDepositBtc");
            DetailStatistic = (List<StatMoneyDetailModel>)info.GetValue("DetailStatistic", typeof(List<StatMoneyDetailModel>));
        }
        /// <summary>
        /// Конвертация в поток 
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FixDateTime", FixDateTime);
            info.AddValue("AmountBtc", AmountBtc);
            info.AddValue("AmountUsd", AmountUsd);
            info.AddValue("ChangeUsd", ChangeUsd);
            info.AddValue("ChangeBtc", ChangeBtc);
            info.AddValue("WithdrawDepositBtc", WithdrawDepositBtc);
            // Reading through the property writes an empty list rather than null when no list was
            // ever set.
            info.AddValue("DetailStatistic", DetailStatistic);
        }
    }
}
