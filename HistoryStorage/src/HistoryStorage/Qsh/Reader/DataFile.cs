/*
 * Collects the contents of one recording: header fields plus quotes, deals and order-log entries
 * grouped per security in SecData. Each Add method creates a DataSecurity the first time a
 * security appears and reuses it afterwards.
 */
using System;
using System.Collections.Generic;

namespace HistoryStorage.Qsh.Reader
{
	public class DataFile
	{
		public string AppName;

		public string Comment;

		public DateTime RecDateTime;

		public Dictionary<Security, DataSecurity> SecData;

		/// <summary>
		/// SecData stays null here, so it must be assigned before any Add method is called.
		/// </summary>
		public DataFile()
		{
		}

		public DataFile(string appName, string comment, DateTime recDateTime)
		{
			this.AppName = appName;
			this.Comment = comment;
			this.RecDateTime = recDateTime;
			this.SecData = new Dictionary<Security, DataSecurity>();
		}

		public void AddQuotes(Security security, List<Quote> quotes)
		{
			if (this.SecData.ContainsKey(security))
			{
				// Quotes replace the stored list instead of being appended, unlike deals and
				// orders.
				this.SecData[security].Quotes = quotes;
				return;
			}
			DataSecurity dataSecurity = new DataSecurity();
			dataSecurity.Quotes = quotes;
			this.SecData.Add(security, dataSecurity);
		}

		public void AddDeal(Security security, Deal deal)
		{
			if (this.SecData.ContainsKey(security))
			{
				this.SecData[security].Deals.Add(deal);
				return;
			}
			DataSecurity dataSecurity = new DataSecurity();
			dataSecurity.Deals.Add(deal);
			this.SecData.Add(security, dataSecurity);
		}

		public void AddOrder(Security security, OrdLogEntry order)
		{
			if (this.SecData.ContainsKey(security))
			{
				this.SecData[security].Orders.Add(order);
				return;
			}
			DataSecurity dataSecurity = new DataSecurity();
			dataSecurity.Orders.Add(order);
			this.SecData.Add(security, dataSecurity);
		}
	}
}
