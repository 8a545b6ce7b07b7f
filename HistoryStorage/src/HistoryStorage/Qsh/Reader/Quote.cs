using System;

namespace HistoryStorage.Qsh.Reader
{
	/// <summary>
	/// A value type, so a copy read from a list is independent and changing its fields leaves the
	/// stored quote unchanged.
	/// </summary>
	public struct Quote
	{
		/// <summary>
		/// In fractional units price.
		/// </summary>
		public int Price;

		/// <summary>
		/// Demand or volume offer.
		/// </summary>
		public int Volume;

		/// <summary>
		/// Type of quote - demand or supply.
		/// </summary>
		public QuoteType Type;

		/// <summary>
		/// Quote time.
		/// </summary>
		public DateTime DateTime;

		public Quote(int price, int volume, QuoteType type, DateTime dateTime)
		{
			this.Price = price;
			this.Volume = volume;
			this.Type = type;
			this.DateTime = dateTime;
		}
	}
}
