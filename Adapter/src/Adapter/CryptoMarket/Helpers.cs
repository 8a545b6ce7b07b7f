/*
 * Small extension and utility methods for building request parameters and timestamps. Dictionaries
 * become NameValueCollections with number text in invariant culture, and the current clock is read
 * as Unix milliseconds or seconds.
 */
namespace Adapter.CryptoMarket;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Runtime.CompilerServices;

public static class Helpers
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static NameValueCollection ToNameValueCollection<TKey, TValue>(this IDictionary<TKey, TValue> dict)
    {
        var nvc = new NameValueCollection();
        foreach (var kvp in dict)
        {
            string value;
            // Only string, double and decimal values pass; a null value matches none of the tests
            // and throws like any other type.
            if (kvp.Value is string)
            {
                value = kvp.Value as string;
            }
            else if (kvp.Value is double || kvp.Value is decimal)
            {
                // Decimals are formatted directly, so their digits are kept. The format gives
                // plain notation with no trailing zeros, for example
                // 0.00012000 becomes "0.00012".
                value = kvp.Value is decimal dec
                    ? dec.ToString("0.#############################", CultureInfo.InvariantCulture)
                    : Convert.ToDouble(kvp.Value).ToString("0.#############################", CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentOutOfRangeException("Value must be of type decimal, double, or string.");
            }

            // NameValueCollection keys are case-insensitive by default, so dictionary keys "A" and
            // "a" end up as one key holding two values.
            nvc.Add(kvp.Key.ToString(), value);
        }

        return nvc;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static long GetTimestamp()
    {
        // The cast truncates toward zero, dropping any fraction of a millisecond.
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
    }

    /// <summary>
    /// Секунды Unix времени dt (UTC)
    /// </summary>
    public static long ToUnixTimeSeconds(this DateTime dt)
    {
        // SpecifyKind relabels without converting, so a local or unspecified value is read as if
        // its clock time were UTC. Midnight one day after the epoch gives 86400 whatever its kind.
        return new DateTimeOffset(DateTime.SpecifyKind(dt, DateTimeKind.Utc)).ToUnixTimeSeconds();
    }

    public static bool IsEmpty(this string s)
    {
        // Whitespace-only strings count as not empty. As extensions, both methods also accept a
        // null receiver.
        return string.IsNullOrEmpty(s);
    }

    public static bool IsNotEmpty(this string s)
    {
        return !string.IsNullOrEmpty(s);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static long GetTimestampSeconds()
    {
        // Truncates the same way as GetTimestamp, so it matches GetTimestamp() / 1000 taken at the
        // same instant.
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
    }
}
