/*
 * Exposes the shared CryptoMarket helpers in the CryptoBitmex namespace by passing both calls
 * straight through to CryptoMarket.Helpers.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace Adapter.CryptoMarket.CryptoBitmex
{
public static class Helpers
{
    public static NameValueCollection ToNameValueCollection<TKey, TValue>(this IDictionary<TKey, TValue> dict)
    {
        return CryptoMarket.Helpers.ToNameValueCollection(dict);
    }

    /// <summary>
    /// The JIT never inlines this wrapper, so it keeps its own stack frame.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static long GetTimestamp()
    {
        return CryptoMarket.Helpers.GetTimestamp();
    }
}
}
