/*
 * Wraps one connection to a QUIK terminal through the Trans2Quik8Bit64 bindings, aliased here as
 * Trans2Quik. Connect opens the link. Only when the result is success or an already open link does
 * it register the status and transaction-reply callbacks, which forward into the inherited
 * converters. Each connect or disconnect raises a status event carrying the native message and
 * Key. SendOrder formats a transaction, sends it asynchronously and itself reports only an
 * immediate rejection. IsConnected is the shared state: Connect sets it, Disconnect clears it, and
 * IsConnectToTerminal combines it with Trans2Quik.IsQuikConnected.
 */
using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_8.Trans2Quik8Bit64;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Adapter.Model;
using Adapter.Providers;
using Adapter.Providers.QuikIo;

namespace Adapter.Quik.Providers.QuikIo.Quik_8
{
    /// <summary>
    /// Status and transaction events are raised through OnChangedStatus, OnTransStatus and the
    /// GetConver* converters, which are not declared here and come from the AbstractEventHandlers
    /// base.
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public QuikTerminal8(string key, Data data)
        {
            // Key is sent back with every status event, so it identifies this terminal to whoever
            // handles OnChangedStatus.
            Key = key;
        }

        // Делегаты обратного вызова живут, пока библиотека может их вызвать
        private Trans2Quik.connection_status_callback _statusCallback;
        private Trans2Quik.transaction_reply_callback _replyCallback;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connect(string path, bool is64)
        {
            Path = path;
            _is64bit = is64;
            // EMsgSz is set to 1024 in the same expression, so the buffer length and the size
            // reported to the DLL stay equal. The same buffer is passed to both callback
            // registrations, so the final message is whatever the last call wrote.
            var message = new byte[EMsgSz = 1024];
            rez = Trans2Quik.Connect(path, ref error, message, EMsgSz);
            // An already open link counts as success, so a second Connect still leaves IsConnected
            // true and registers the callbacks again.
            IsConnected = rez == Trans2Quik.TRANS2QUIK_SUCCESS || rez == Trans2Quik.TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK;
            if (IsConnected)
            {
                Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, ref error, message, EMsgSz);
                Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
            }
            // The status text is built whether or not the connection succeeded. A failing code
            // yields its result name, a space, and then the DLL's error text.
            EMsg = Trans2Quik.ResultToString(rez) + " " + Trans2Quik.ByteToString(message);
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            // Passes the raw event code, extended error and message bytes unchanged to the
            // inherited converter.
            GetConverResultCallback(nConnectionEvent, nExtendedErrorCode, lpstrInfoMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void transaction_reply_callback_impl(Int32 nTransactionResult, Int32 nTransactionExtendedErrorCode, Int32 nTransactionReplyCode, UInt32 dwTransId, UInt64 nOrderNum, [MarshalAs(UnmanagedType.LPStr)] String TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
            GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum,
                TransactionReplyMessage, pTransactionReplyDescriptor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void StatusCallback(Trans2Quik8Bit64.Result evnt, int err, string m)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TransactionReplyCallback(Trans2Quik8Bit64.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }

        public void Disconnect()
        {
            // Returning early when not connected keeps a second call from invoking the DLL
            // disconnect or raising a duplicate status event.
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnectToTerminal()
        {
            // The local flag alone can be stale after the terminal drops the link, so the DLL is
            // queried as well. The DLL is only asked when IsConnected is true.
            return IsConnected && Trans2Quik.IsQuikConnected();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
            // Ответ на отправленную транзакцию придет в transaction_reply_callback_impl, отказ - сразу
            msg = GetstringFormatTransaction(paramOfTransaction);
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            // The transaction is reported with order number 0, and the result name is prefixed to
            // the transaction text.
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
        }
    }
}
