using System;
using System.Runtime.CompilerServices;
using HistoryStorage.Qsh.Internals;
using HistoryStorage.Qsh.Reader;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
    // Token: 0x0200001B RID: 27
    internal sealed partial class OrdLogStream : QshStream, IOrdLogStream, ISecurityStream, IQshStream
    {
        private long _lastMilliseconds;
        private long _lastOrderId;
        private long _lastPrice;
        private long _lastAmount;
        private long _lastAmountRest;
        private long _lastDealId;
        private long _lastDealPrice;
        private long _lastOI;

        /// <summary>
        /// The stream header holds the security entry right after the stream type.
        /// </summary>
        public OrdLogStream(DataReader dataReader) : base(StreamType.OrdLog, dataReader)
        {
            Security = new Security(dataReader.ReadString());
        }

        // Token: 0x06000090 RID: 144 RVA: 0x0000210F File Offset: 0x0000050F
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasSnapshot()
        {
            // HasSnapshot always returns true.
            return true;
        }

        // Token: 0x06000091 RID: 145 RVA: 0x00002128 File Offset: 0x00000508
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsActive()
        {
            // IsActive always returns true.
            return true;
        }

        // Token: 0x06000092 RID: 146 RVA: 0x00002080 File Offset: 0x00000480
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Reset()
        {
        }

        // Token: 0x06000093 RID: 147 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadSecurityRef(object source)
        {
            // ReadSecurityRef returns null for every source.
            return null;
        }

        // Token: 0x06000094 RID: 148 RVA: 0x00002128 File Offset: 0x00000508
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte ReadFlags(object source)
        {
            // ReadFlags returns 0, so every entry flag bit is clear.
            return 0;
        }

        // Token: 0x06000095 RID: 149 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ReadUInt16Value(object source)
        {
            // ReadUInt16Value returns 0 for every source.
            return 0;
        }

        // Token: 0x06000096 RID: 150 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadDelta(object source, long lastValue)
        {
            // ReadDelta ignores lastValue and returns 0, so the delta never changes a running
            // value.
            return 0L;
        }

        // Token: 0x06000098 RID: 152 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadPrice(object source)
        {
            // ReadPrice returns 0 for every source.
            return 0L;
        }
    }
}
