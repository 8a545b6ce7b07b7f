namespace CyleVia.Model.Builders
{
	using System;

	/// <summary> Builder to messages of request for order cancel </summary>
	public class OrderCancelRequestBuilder : BaseBuilder
	{
		/// <summary> Side of Buy trades </summary>
		public const string SIDE_BUY = "1";

		/// <summary> Side of Selling trades </summary>
		public const string SIDE_SELL = "2";
		private string _origClOrdId;
		private string _orderId;
		private string _clOrderId;
		private string _side;
		private DateTime _transactTime;
		public string OrigClOrderID { get { return _origClOrdId; } set { _origClOrdId = value; } }
		public string OrderID { get { return _orderId; } set { _orderId = value; } }
		public string ClOrderID { get { return _clOrderId; } set { _clOrderId = value; } }
		public string Side { get { return _side; } set { _side = value; } }
		public DateTime TransactTime { get { return _transactTime; } set { _transactTime = value; } }
		public OrderCancelRequestBuilder()
		{
			// The message type is set once here; the side constants above match the values
			// NewOrderBuilder uses, "1" buy and "2" sell.
			MessageType = FixConstants.MT_ORDER_CANCEL_REQUEST;
		}

		/// <summary> Собрать тело сообщения </summary>
		public override void MainData(FixMessage msg)
		{
			if (msg == null) return;

			// All five fields are assigned even when null; an unset TransactTime is sent as the
			// formatted DateTime.MinValue.
			msg[FixTags.ORIGINAL_CLIENT_ORDER_ID] = OrigClOrderID;
			msg[FixConstants.OrderID       ] = OrderID;
			msg[FixConstants.ClOrderID     ] = ClOrderID;
			msg[FixConstants.Side          ] = Side;
			msg[FixConstants.TransactTime  ] = Utils.DateTimeToTagToStr(TransactTime);
			// CxlType is fixed to "F", so this builder only ever asks to cancel the whole order
			// and carries no quantity.
			msg[FixConstants.CxlType       ] = "F"; // Always: Cancel request (Full cancel without the need to specify quantity)
		}
	}
}
