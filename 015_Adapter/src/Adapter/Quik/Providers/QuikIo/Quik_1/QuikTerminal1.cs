using Adapter.Model;
using Adapter.Providers.QuikIo;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_1
{
    /// <summary>
    /// The terminal object for the first API generation. It holds connection state and receives
    /// status and transaction reply callbacks.
    /// </summary>
    class QuikTerminal1 : AbstractEventHandlers
    {

        private object msg;

        public bool IsConnected;
        private int error;
        public object Key;
        public object Path;

        private int len;
        private object data;
        private bool _is64bit;
        object EMsg;
        uint EMsgSz;
        int rez;

        /// <summary>
        /// Only the key is stored here. The data argument is not kept by this constructor.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public QuikTerminal1(string key, Data data)
        {
            Key = key;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Connect(string path, bool is64)
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
        }

        /// <summary>
        /// The reply message is marshalled as LPStr, so the native ANSI text is copied into a
        /// managed string before this method runs. The descriptor pointer is passed through as a
        /// raw pointer.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)]string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void StatusCallback(global::Quik.Providers.QuikIo.Quik_1.Trans2Quik.Result evnt, int err, string m)
        {
        }

        /// <summary>
        /// In this callback signature the order id arrives as a double, unlike the ulong order
        /// number in the 64-bit reply.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void TransactionReplyCallback(global::Quik.Providers.QuikIo.Quik_1.Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Disconnect()
        {
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool IsConnectToTerminal()
        {
            return true;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SendOrder(Adapter.Model.ParamOfTransactionModel paramOfTransaction)
        {
        }
    }
}
