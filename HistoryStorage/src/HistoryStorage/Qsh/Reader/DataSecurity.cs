/*
 * Per-security container whose three lists start empty, so DataFile can append to them right away.
 */
using System.Collections.Generic;

namespace HistoryStorage.Qsh.Reader
{
	public class DataSecurity
	{
		public List<Quote> Quotes;

		public List<Deal> Deals;

		public List<OrdLogEntry> Orders;

		public DataSecurity()
		{
			this.Quotes = new List<Quote>();
			this.Deals = new List<Deal>();
			this.Orders = new List<OrdLogEntry>();
		}
	}
}
