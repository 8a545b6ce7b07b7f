namespace Adapter.CryptoMarket
{
    /// <summary>
    /// HTTP-метод запроса к бирже (имя члена - глагол HTTP)
    /// </summary>
    public enum EnumApiMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
