using System;

namespace CyleVia.Model.Builders
{
    public class OrderStatusRequestBuilder : BaseBuilder
    {
        #region Private fields
        private String _orderId;
        private String _clOrderId;
        #endregion Private fields

        #region Public Properties
        public String OrderID 
        {
            get { return this._orderId; }
            set { this._orderId = value; }
        }
        public String ClOrderID 
        {
            get { return this._clOrderId; }
            set { this._clOrderId = value; }
        }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Unlike the mass cancel builder, this constructor sets no MessageType.
        /// </summary>
        public OrderStatusRequestBuilder()
        {
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Each identifier is written only when non-null, OrderID before ClOrderID. With neither
        /// set, MainData adds nothing to the message.
        /// </summary>
        public override void MainData(FixMessage msg)
        {
            if (_orderId != null)
                msg.Set(FixTags.ORDER_ID, _orderId);
            if (_clOrderId != null)
                msg.Set(FixTags.CL_ORDER_ID, _clOrderId);
        }
        #endregion Public Methods
    }
}
