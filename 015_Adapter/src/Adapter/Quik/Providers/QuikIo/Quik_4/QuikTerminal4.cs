using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using MessageBox = System.Windows.MessageBox;
using Adapter.Quik.Providers.QuikIo.Quik_5;

namespace Adapter.Quik.Providers.QuikIo.Quik_4
{
     
    /// <summary>
    /// Connector that tracks the terminal connection state and submits orders; IsConnected is a
    /// public field that any caller can overwrite.
    /// </summary>
    internal class QuikTerminal4 : AbstractEventHandlers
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QuikTerminal4(string key, Data data)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connect(string path, bool is64)
        {
        }

        /// <summary>
        /// Signature matches connection_status_callback, so this method can be registered as the
        /// status handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
        }

        /// <summary>
        /// Signature matches OnResultCallback (values passed directly), not
        /// transaction_reply_callback, which takes the ID and order number by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StatusCallback(Trans2Quik.Result evnt, int err, string m)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TransactionReplyCallback(Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Disconnect()
        {
        }

        /// <summary>
        /// Always returns true regardless of IsConnected or the native link.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnectToTerminal()
        {
            return true;
        }

        /// <summary>
        /// The body is empty, so paramOfTransaction is never sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
        }
    }
}
