namespace Adapter.CryptoMarket
{
    /// <summary>
    /// Таймфреймы загрузки свечей с криптобирж
    /// </summary>
    public enum TimeFrameInKrakenEnum
    {
        PERIOD_H1,
        PERIOD_D1
    }
}
