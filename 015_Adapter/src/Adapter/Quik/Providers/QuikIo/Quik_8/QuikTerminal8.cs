using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Adapter.Model;
using Adapter.Providers;
using Adapter.Providers.QuikIo;

namespace Adapter.Quik.Providers.QuikIo.Quik_8
{
    /// <summary>
    /// Connects to the terminal through its transaction library and passes status changes and
    /// transaction replies on to the event handlers of the base class.
    /// </summary>
    class QuikTerminal8 : AbstractEventHandlers
    {
        private object msg;
        public bool IsConnected;
        private int error;
        public object Key;
        public object Path;
        private int len;
        private object data;
        private bool _is64bit;
        private object EMsg;
        private uint EMsgSz;
        private int rez;
        /// <summary>
        /// NoInlining keeps each of these methods as its own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public QuikTerminal8(string key, Data data)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connect(string path, bool is64)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
        }

        /// <summary>
        /// Matches the native transaction reply signature, so it runs on the library's thread; the
        /// descriptor is readable only during this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void transaction_reply_callback_impl(Int32 nTransactionResult, Int32 nTransactionExtendedErrorCode, Int32 nTransactionReplyCode, UInt32 dwTransId, UInt64 nOrderNum, [MarshalAs(UnmanagedType.LPStr)] String TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
        }

        /// <summary>
        /// The event is one of the status codes, and err with m carry the extended error for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void StatusCallback(global::Quik.Providers.QuikIo.Quik_8.Trans2Quik.Result evnt, int err, string m)
        {
        }

        /// <summary>
        /// The order number is received as a double here, so numbers above 2^53 cannot be held
        /// exactly; for example, 9007199254740993 arrives as 9007199254740992.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TransactionReplyCallback(global::Quik.Providers.QuikIo.Quik_8.Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }

        public void Disconnect()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnectToTerminal()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
        }
    }
}
