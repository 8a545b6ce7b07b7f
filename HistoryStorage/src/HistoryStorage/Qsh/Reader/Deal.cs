/*
 * Mutable trade record whose fields are set one by one after construction.
 */
using HistoryStorage.Qsh.Internals;
using System;

namespace HistoryStorage.Qsh.Reader
{
	public sealed class Deal
	{
		public DateTime DateTime;

		public long Id;

		public long OrderId;

		public DealType Type;

		public DealFlags FlagsEntry;

		public int Price;

		public int Volume;

		public int OI;

		public Deal()
		{
		}
	}
}
