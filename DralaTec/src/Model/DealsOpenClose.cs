/*
 * Holds one trade record (number, time, order number, security code, operation, price, quantity,
 * volume, comment and direction) behind get/set properties whose setters only assign the backing
 * field and raise nothing. Because the class implements ISerializable, runtime serialization goes
 * through GetObjectData and the (SerializationInfo, StreamingContext) constructor rather than
 * copying fields automatically.
 */
using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model
{
    [Serializable]
    public class DealsOpenClose: ViewModelBase, ISerializable
    {
        private string _numberDeal;

        private DateTime _dateDeal;

        private string _numberOrderDeal;

        private string _seccodeDeal;

        private string _operationDeal;

        /// <summary>
        /// Price, quantity and volume are separate doubles, so fractional amounts are accepted and
        /// no relation between the three is computed or enforced here.
        /// </summary>
        private double _priceDeal;

        private double _quantityDeal;

        private double _volumeDeal;

        private string _commentDeal;

        private string _direction;

        public string Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        public string NumberDeal
        {
            get { return _numberDeal; }
            set { _numberDeal = value; }
        }

        public DateTime DateDeal
        {
            get { return _dateDeal; }
            set { _dateDeal = value; }
        }

        public string NumberOrderDeal
        {
            get { return _numberOrderDeal; }
            set { _numberOrderDeal = value; }
        }

        public string SeccodeDeal
        {
            get { return _seccodeDeal; }
            set { _seccodeDeal = value; }
        }

        public string OperationDeal
        {
            get { return _operationDeal; }
            set { _operationDeal = value; }
        }

        public double PriceDeal
        {
            get { return _priceDeal; }
            set { _priceDeal = value; }
        }

        public double QuantityDeal
        {
            get { return _quantityDeal; }
            set { _quantityDeal = value; }
        }

        public double VolumeDeal
        {
            get { return _volumeDeal; }
            set { _volumeDeal = value; }
        }

        public string CommentDeal
        {
            get { return _commentDeal; }
            set { _commentDeal = value; }
        }

        public DealsOpenClose() { }
        public DealsOpenClose(DealsOpenClose doc) { }
        /// <summary>
        /// The formatter calls this constructor on deserialization, and it can read back only what
        /// GetObjectData stored.
        /// </summary>
        public DealsOpenClose(SerializationInfo info, StreamingContext context) { }
        /// <summary>
        /// The formatter calls this on serialization, and whatever is added to info is all the
        /// stream will hold for this object.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        { }
    }
}
