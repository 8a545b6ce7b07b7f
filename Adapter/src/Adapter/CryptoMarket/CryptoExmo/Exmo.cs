/*
 * Holds helpers and data shapes for requests to and responses from a trading service. Helpers
 * turns a parameter dictionary into a name/value collection with culture-independent text and
 * produces a numeric timestamp. Trades and Info are plain containers that Newtonsoft.Json can fill
 * from JSON responses. EndPoints keeps a set of request path strings that are fixed once, when the
 * class is first used.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Adapter.CryptoMarket.CryptoExmo
{
    public static class Helpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Collections.Specialized.NameValueCollection ToNameValueCollection<TKey, TValue>(
            this IDictionary<TKey, TValue> dict)
        {
            // Each dictionary entry becomes one entry here, in the dictionary's enumeration order.
            var nameValueCollection = new System.Collections.Specialized.NameValueCollection();

            foreach (var kvp in dict)
            {
                // A null value stays null instead of becoming an empty string, so the entry is
                // still added under its key.
                string value = null;
                // Invariant culture keeps number formats stable across machines, e.g. 0.5m becomes
                // "0.5" and not "0,5".
                if (kvp.Value != null) value = Convert.ToString(kvp.Value, System.Globalization.CultureInfo.InvariantCulture);

                // Add appends rather than replaces, so two keys whose ToString results match end
                // up as one name holding both values.
                nameValueCollection.Add(kvp.Key.ToString(), value);
            }

            return nameValueCollection;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetTimestamp()
        {
            // Milliseconds elapsed since 1970-01-01, read from the UTC clock.
            double diff = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;
            // Scaling by 1000 gives microseconds, and the cast drops any fraction: 1.5 ms after
            // the epoch gives 1500.
            return (long)(diff * 1000);
        }
    }
    /// <summary>
    /// Every field is a string, so prices, quantities and dates keep their JSON text and callers
    /// must parse them.
    /// </summary>
    public class Trades
    {
        [Newtonsoft.Json.JsonProperty("trade_id")]
        public string NumberTrade;

        [Newtonsoft.Json.JsonProperty("type")]
        public string TypeOper;

        [Newtonsoft.Json.JsonProperty("price")]
        public string Price;

        [Newtonsoft.Json.JsonProperty("quantity")]
        public string Qty;

        [Newtonsoft.Json.JsonProperty("amount")]
        public string Amount;

        [Newtonsoft.Json.JsonProperty("date")]
        public string DateTimeTrade;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Trades()
        {
        }
    }
    public class Info
    {
        private string uidValue;
        private long serverDateValue;
        /// <summary>
        /// Typed as object, so the deserializer stores whatever JSON shape arrives, and callers
        /// must inspect it themselves.
        /// </summary>
        private object balancesValue;
        private object reservedValue;

        public string uid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return uidValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { uidValue = value; }
        }

        public long server_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return serverDateValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { serverDateValue = value; }
        }

        public object balances
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return balancesValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { balancesValue = value; }
        }

        public object reserved
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return reservedValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { reservedValue = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Info()
        {
        }
    }
    public static class EndPoints
    {
        public static readonly string UserInfo;
        public static readonly string NewOrder;
        public static readonly string CancelOrder;
        public static readonly string UserOpenOrders;
        public static readonly string UserCancelOrders;
        public static readonly string UserTrades;
        public static readonly string Withdraw;
        public static readonly string DepositAdress;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static EndPoints()
        {
            UserInfo = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141134);
            NewOrder = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141156);
            CancelOrder = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141184);
            UserOpenOrders = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141212);
            UserCancelOrders = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141248);
            UserTrades = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141294);
            Withdraw = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141320);
            DepositAdress = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141352);
        }
    }
}
