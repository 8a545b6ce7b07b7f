/*
 * Holds four figures for a security and its position (amount, change, price and price change) for
 * a bound view. Each setter stores a new value and raises a change notice through the base class
 * only when the value moves by more than an epsilon. Security, Position and AddTmp are left out of
 * XML serialization. Only the four figures pass through GetObjectData and the matching
 * constructor, so the security and position references are not carried by either form of
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;
using BelbeNor.Table;
using BelbeNor.Config;

namespace ModulRebalance.Models.StatisticMoney
{
    [Serializable]
    public class StatMoneyDetailInfoModel : ViewModelBase, ISerializable
    {
        private ISecurity _Security;
        [XmlIgnore]
        public ISecurity Security
        {
            get { return _Security; }
            set { _Security = value; }
        }
        private IPositionShares _Position;
        [XmlIgnore]
        public IPositionShares Position
        {
            get { return _Position; }
            set { _Position = value; }
        }

        [XmlIgnore]
        public bool AddTmp = false;
        /// <summary>
        /// Сбросить все данные
        /// </summary>
        public void ClearData()
        {
            // Resetting goes through the setters, so only the figures that were not already near
            // zero raise a notice.
            Amount = 0;
            Change = 0;
            Price = 0;
            PriceChage = 0;
        }

        private double _amount;
        public double Amount 
        {
            get { return _amount; }
            set
            {
                // Setting a value within CfgBelbeNor.MyEpsilon of the current one changes nothing
                // and raises no notice, so tiny float drift does not refresh bound views.
                if (Math.Abs(_amount - value) > CfgBelbeNor.MyEpsilon)
                {
                    _amount = value;
                    RaisePropertyChanged("Amount");
                }
            }
        }

        private double _change;
        public double Change
        {
            get { return _change; }
            set
            {
                // Change follows the same rule as Amount: from 0, a new value whose magnitude is
                // within MyEpsilon is dropped and 0 stays.
                if (Math.Abs(_change - value) > CfgBelbeNor.MyEpsilon)
                {
                    _change = value;
                    RaisePropertyChanged("Change");
                }
            }
        }

        private double _price;
        public double Price
        {
            get { return _price; }
            set
            {
                if (Math.Abs(_price - value) > CfgBelbeNor.MyEpsilon)
                {
                    _price = value;
                    RaisePropertyChanged("Price");
                }
            }
        }

        private double _priceChage;
        public double PriceChage
        {
            get { return _priceChage; }
            set
            {
                if (Math.Abs(_priceChage - value) > CfgBelbeNor.MyEpsilon)
                {
                    _priceChage = value;
                    RaisePropertyChanged("PriceChage");
                }
            }
        }

        public StatMoneyDetailInfoModel()
            : base()
        {
        }

        /// <summary>
        /// Fields start at 0 before these setters run, so a stored zero raises no notice. Security
        /// and Position stay null after restoring.
        /// </summary>
        public StatMoneyDetailInfoModel(SerializationInfo info, StreamingContext context)
            : base()
        {
            Amount = info.GetDouble("Amount");
            Change = info.GetDouble("Change");
            Price = info.GetDouble("Price");
            PriceChage = info.GetDouble("PriceChage");
        }

        /// <summary>
        /// These keys must match the names read by the restoring constructor, or GetDouble there
        /// fails to find them.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Amount", Amount);
            info.AddValue("Change", Change);
            info.AddValue("Price", Price);
            info.AddValue("PriceChage", PriceChage);
        }
    }
}
