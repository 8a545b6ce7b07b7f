namespace HistoryStorage.Qsh.Reader
{
	// Token: 0x02000010 RID: 16
	public enum QuoteType
	{
		// Token: 0x0400009D RID: 157
		Unknown,
		// Token: 0x0400009E RID: 158
		Free,
		// Token: 0x0400009F RID: 159
		Spread,
		// Token: 0x040000A0 RID: 160
		Ask,
		// Token: 0x040000A1 RID: 161
		Bid,
		// Token: 0x040000A2 RID: 162
		BestAsk,
		// Token: 0x040000A3 RID: 163
		BestBid
	}
}
