using System;
using HistoryStorage.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
	/// <summary>
	/// Raises Handler with order-log entries of the single instrument given by Security.
	/// </summary>
	internal sealed partial class OrdLogStream : QshStream, IOrdLogStream, ISecurityStream, IQshStream
	{
		public event Action<OrdLogEntry> Handler;

		public Security Security
		{
			get;
			private set;
		}

		/// <summary>
		/// An entry starts with the field flags and the order-log flags. A new order carries its
		/// id as a growing value, any other entry as an offset from the last new order. Rest,
		/// deal id, deal price and open interest are kept only for fills.
		/// </summary>
		public override void Read(DateTime currentTime)
		{
			var flags = (OrdLogEntryFlags)DataReader.ReadByte();
			var entryFlags = (OrdLogFlags)DataReader.ReadUInt16();
			bool isAdd = (entryFlags & OrdLogFlags.Add) != 0;
			bool isFill = (entryFlags & OrdLogFlags.Fill) != 0;

			if ((flags & OrdLogEntryFlags.DateTime) != 0)
				_lastMilliseconds = DataReader.ReadGrowing(_lastMilliseconds);
			long orderId = _lastOrderId;
			if ((flags & OrdLogEntryFlags.OrderId) != 0)
			{
				if (isAdd)
					orderId = _lastOrderId = DataReader.ReadGrowing(_lastOrderId);
				else
					orderId = _lastOrderId + DataReader.ReadLeb128();
			}
			if ((flags & OrdLogEntryFlags.Price) != 0)
				_lastPrice += DataReader.ReadLeb128();
			if ((flags & OrdLogEntryFlags.Amount) != 0)
				_lastAmount = DataReader.ReadLeb128();
			if (isFill)
			{
				if ((flags & OrdLogEntryFlags.AmountRest) != 0)
					_lastAmountRest = DataReader.ReadLeb128();
				if ((flags & OrdLogEntryFlags.DealId) != 0)
					_lastDealId = DataReader.ReadGrowing(_lastDealId);
				if ((flags & OrdLogEntryFlags.DealPrice) != 0)
					_lastDealPrice += DataReader.ReadLeb128();
				if ((flags & OrdLogEntryFlags.OI) != 0)
					_lastOI += DataReader.ReadLeb128();
			}

			Handler?.Invoke(new OrdLogEntry(entryFlags, flags,
				new DateTime(_lastMilliseconds * TimeSpan.TicksPerMillisecond), orderId, (int)_lastPrice,
				(int)_lastAmount, isFill ? (int)_lastAmountRest : isAdd ? (int)_lastAmount : 0,
				isFill ? _lastDealId : 0, isFill ? (int)_lastDealPrice : 0, isFill ? (int)_lastOI : 0));
		}
	}
}
