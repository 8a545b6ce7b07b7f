namespace HistoryStorage.Qsh.Reader
{
	// Token: 0x0200000E RID: 14
	public enum DealType
	{
		// Token: 0x0200001D RID: 29
		Unknown,
		// Token: 0x0200001E RID: 30
		Buy,
		// Token: 0x0200001F RID: 31
		Sell
	}
}
