using System;
using System.Runtime.CompilerServices;
using HistoryStorage.Qsh.Internals;
using HistoryStorage.Qsh.Reader;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
    // Token: 0x02000014 RID: 20
    internal sealed partial class DealsStream : QshStream, IDealsStream, ISecurityStream, IQshStream
    {
        private long _lastMilliseconds;
        private long _lastId;
        private long _lastOrderId;
        private long _lastPrice;
        private long _lastVolume;
        private long _lastOI;

        /// <summary>
        /// The stream header holds the security entry right after the stream type.
        /// </summary>
        public DealsStream(DataReader dataReader) : base(StreamType.Deals, dataReader)
        {
            Security = new Security(dataReader.ReadString());
        }

        // Token: 0x06000067 RID: 103 RVA: 0x00002128 File Offset: 0x00000508
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CanRead()
        {
            // CanRead always returns true, so it never stops a read.
            return true;
        }

        // Token: 0x06000068 RID: 104 RVA: 0x00004F28 File Offset: 0x00003128
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsActive()
        {
            // IsActive always returns true.
            return true;
        }

        // Token: 0x06000069 RID: 105 RVA: 0x00004F2B File Offset: 0x0000312B
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Reset()
        {
        }

        // Token: 0x0600006A RID: 106 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadSecurityRef(object source)
        {
            // ReadSecurityRef returns null for every source.
            return null;
        }

        // Token: 0x0600006B RID: 107 RVA: 0x00002128 File Offset: 0x00000508
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte ReadFlags(object source)
        {
            // ReadFlags returns 0, so every DealFlags bit is clear, the same as DealFlags.None.
            return 0;
        }

        // Token: 0x0600006C RID: 108 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadDelta(object source, long lastValue)
        {
            // ReadDelta ignores lastValue and returns 0, so the delta never changes a running
            // value.
            return 0L;
        }

        // Token: 0x0600006D RID: 109 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadPrice(object source)
        {
            // ReadPrice returns 0 for every source.
            return 0L;
        }
    }
}
