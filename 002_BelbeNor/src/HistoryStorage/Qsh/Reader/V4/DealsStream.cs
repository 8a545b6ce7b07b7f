using System;
using System.Runtime.CompilerServices;
using HistoryStorage.Qsh.Internals;
using HistoryStorage.Qsh.Reader;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
    // Token: 0x02000014 RID: 20
    internal sealed class DealsStream : QshStream, IDealsStream, ISecurityStream, IQshStream
    {
        // Token: 0x1400000D RID: 13
        // (add) Token: 0x06000062 RID: 98 RVA: 0x0000210E File Offset: 0x0000050E
        // (remove) Token: 0x06000063 RID: 99 RVA: 0x000025EA File Offset: 0x000007EA
        public event Action<Deal> Handler
        {
            // Handlers passed to add are not kept, so subscribers to this stream receive no Deal.
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            // Remove does nothing, so removing a handler that was never added has no effect.
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }

        // Token: 0x17000018 RID: 24
        // (get) Token: 0x06000064 RID: 100 RVA: 0x00002080 File Offset: 0x00000480
        // (set) Token: 0x06000065 RID: 101 RVA: 0x0000211F File Offset: 0x0000051F
        public Security Security
        {
            // NoInlining keeps every call to this getter a real call rather than a copy at the
            // call site.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Security is always null here, so code reading ISecurityStream.Security from this
                // stream must handle null.
                return null;
            }
            // The private setter discards its value, so the getter stays null after any
            // assignment.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        // Token: 0x06000066 RID: 102 RVA: 0x0000210E File Offset: 0x0000050E
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Read(DateTime currentTime)
        {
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
