using System;
using System.Runtime.CompilerServices;
using HistoryStorage.Qsh.Internals;
using HistoryStorage.Qsh.Reader;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
    // Token: 0x0200001B RID: 27
    internal sealed class OrdLogStream : QshStream, IOrdLogStream, ISecurityStream, IQshStream
    {
        // Token: 0x1400000E RID: 14
        // (add) Token: 0x0600008B RID: 139 RVA: 0x0000210E File Offset: 0x0000050E
        // (remove) Token: 0x0600008C RID: 140 RVA: 0x00002611 File Offset: 0x00000811
        public event Action<OrdLogEntry> Handler
        {
            // Handlers passed to add are not kept, so subscribers to this stream receive no
            // OrdLogEntry.
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            // Remove does nothing, so removing any handler, including one that was never added,
            // has no effect.
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }

        // Token: 0x1700002A RID: 42
        // (get) Token: 0x0600008D RID: 141 RVA: 0x00006024 File Offset: 0x00004224
        // (set) Token: 0x0600008E RID: 142 RVA: 0x0000211F File Offset: 0x0000051F
        public Security Security
        {
            // NoInlining keeps every call to this getter a real call rather than a copy at the
            // call site.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Security is always null here, so callers using it through ISecurityStream must
                // handle null.
                return null;
            }
            // The private setter discards its value.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        // Token: 0x0600008F RID: 143 RVA: 0x0000210E File Offset: 0x0000050E
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Read(DateTime currentTime)
        {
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
