namespace Adapter.Telradex.Enumeration.Telradex
{
    /// <summary>
    /// Период загружаемых данных; значение - код периода в запросе экспорта Telradex
    /// </summary>
    public enum ImtsDownloaderItemPeriod
    {
        Tick = 1,
        Min1 = 2,
        Min5 = 3,
        Min10 = 4,
        Min15 = 5,
        Min30 = 6,
        Hour = 7,
        Day = 8,
        Week = 9,
        Month = 10
    }
}
