using Adapter.Model;
using Quik.Providers.QuikIo.Quik_9;
using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace Adapter.Quik.Providers.QuikIo.Quik_9
{
    // Quik9 terminal classes
    internal class QuikTerminal9 : global::Adapter.Providers.QuikIo.AbstractEventHandlers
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
        
#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public QuikTerminal9(string key, Data data)
        {
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void Connect(string path, bool is64)
        {
        }
        
#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
        }
        
#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode,
            int nTransactionReplyCode, uint dwTransId, ulong nOrderNum,
            [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, nint pTransactionReplyDescriptor)
        {
        }
        
        
#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        private void StatusCallback(Trans2Quik.Result evnt, int err, string m)
        {
        }
        
        
#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        private void TransactionReplyCallback(Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }


#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void Disconnect()
        {
        }
        
#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public bool IsConnectToTerminal()
        {
            return true;
        }
        
#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
        }
    }
}
