/*
 * Immutable order-log record whose readonly fields are set only through the constructor.
 */
using HistoryStorage.Qsh.Internals;
using System;

namespace HistoryStorage.Qsh.Reader
{
	public sealed class OrdLogEntry
	{
		public readonly OrdLogFlags Flags;

		public readonly OrdLogEntryFlags FlagsEntry;

		public readonly DateTime DateTime;

		public readonly long OrderId;

		public readonly int Price;

		public readonly int Amount;

		public readonly int AmountRest;

		public readonly long DealId;

		public readonly int DealPrice;

		public readonly int OI;

		/// <summary>
		/// Takes ten values in the declared field order and copies each one unchanged into its
		/// field. No validation or conversion happens here.
		/// </summary>
		public OrdLogEntry(OrdLogFlags flags, OrdLogEntryFlags flagsEntry, DateTime dateTime, long orderId, int price, int amount, int amountRest, long dealId, int dealPrice, int oi)
		{
			this.Flags = flags;
			this.DateTime = dateTime;
			this.FlagsEntry = flagsEntry;
			this.OrderId = orderId;
			this.Price = price;
			this.Amount = amount;
			this.AmountRest = amountRest;
			this.DealId = dealId;
			this.DealPrice = dealPrice;
			this.OI = oi;
		}
	}
}
