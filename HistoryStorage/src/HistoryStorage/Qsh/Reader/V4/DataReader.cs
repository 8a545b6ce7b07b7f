using System.IO;
using System.Runtime.CompilerServices;
using HistoryStorage.Qsh.Internals;
using HistoryStorage.Qsh.Reader;

namespace HistoryStorage.Qsh.Reader.V4
{
    // Token: 0x02000005 RID: 5
    internal sealed partial class DataReader : BinaryReader
    {
        /// <summary>
        /// The reader takes the input stream as given and passes it straight to BinaryReader, so
        /// all byte reads come from that stream's current position.
        /// </summary>
        public DataReader(Stream input) : base(input)
        {
        }

        // Token: 0x0600002A RID: 42 RVA: 0x00002080 File Offset: 0x00000480
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearState()
        {
        }

        // Token: 0x0600002B RID: 43 RVA: 0x00002080 File Offset: 0x00000480
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Assign(object target, object value)
        {
        }

        // Token: 0x0600002C RID: 44 RVA: 0x0000212F File Offset: 0x0000052F
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasMore()
        {
            // HasMore always reports true, so a loop that stops only on this result never ends
            // through this check.
            return true;
        }

        // Token: 0x0600002D RID: 45 RVA: 0x0000212F File Offset: 0x0000052F
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsValid()
        {
            // IsValid always returns true, so nothing is rejected on this check.
            return true;
        }

        // Token: 0x0600002E RID: 46 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadObject(object source)
        {
            // ReadObject always returns null, whatever source is, so callers must accept a null
            // result.
            return null;
        }

        // Token: 0x0600002F RID: 47 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ReadUInt32Value(object source)
        {
            // ReadUInt32Value always returns 0 regardless of source.
            return 0U;
        }

        // Token: 0x06000030 RID: 48 RVA: 0x000025DC File Offset: 0x000007DC
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadLongValue(object source)
        {
            // ReadLongValue always returns 0 regardless of source.
            return 0L;
        }
    }
}
