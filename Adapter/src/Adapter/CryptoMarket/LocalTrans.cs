using System;

namespace Adapter.CryptoMarket.Transaq
{
    /// <summary>
    /// Время, которым помечаются ответы бирж
    /// </summary>
    public static class LocalTrans
    {
        public static DateTime GetServerTime()
        {
            return DateTime.Now;
        }
    }
}
