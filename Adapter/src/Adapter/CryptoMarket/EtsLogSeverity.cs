namespace Adapter.CryptoMarket
{
    /// <summary>
    /// Важность сообщения коннектора
    /// </summary>
    public enum EtsLogSeverity
    {
        Info,
        Warning,
        Error
    }
}
