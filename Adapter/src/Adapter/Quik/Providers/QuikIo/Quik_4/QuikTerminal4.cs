/*
 * Manages one connection to a QUIK terminal through the Trans2Quik interop class. Connect opens
 * the link and, only when it succeeds, registers two instance methods as the status and
 * transaction-reply callbacks, which pass their arguments to the base-class converters. Connect
 * and Disconnect each report the outcome through OnChangedStatus. SendOrder sends asynchronously
 * and reports here only when the send call itself returns an error; replies are expected through
 * the reply callback that Connect registers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using MessageBox = System.Windows.MessageBox;
using Adapter.Quik.Providers.QuikIo.Quik_5;
using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_4.Trans2Quik4Bit64;

namespace Adapter.Quik.Providers.QuikIo.Quik_4
{
     
    internal class QuikTerminal4 : AbstractEventHandlers
    {
        private object msg;
        /// <summary>
        /// Set by Connect from its result code and cleared only by Disconnect, so it can stay true
        /// after the terminal drops the link.
        /// </summary>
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
            // Key is passed to every OnChangedStatus call as a string.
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
            // EMsgSz becomes 1024 here, so the size handed to each call below matches the buffer's
            // length.
            var message = new byte[EMsgSz = 1024];
            rez = Trans2Quik.Connect(path, ref error, message, EMsgSz);
            // A connection that already exists counts as connected, so a repeated Connect still
            // registers the callbacks and reports success.
            IsConnected = rez == Trans2Quik.TRANS2QUIK_SUCCESS || rez == Trans2Quik.TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK;
            if (IsConnected)
            {
                Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, 0, message, EMsgSz);
                Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
            }
            EMsg = Trans2Quik.ResultToString(rez) + " " + Trans2Quik.ByteToString(message);
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            GetConverResultCallback(nConnectionEvent, nExtendedErrorCode, lpstrInfoMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
            GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum,
                TransactionReplyMessage, pTransactionReplyDescriptor);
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
            // Returns early when not connected, so a repeated Disconnect neither calls the library
            // nor raises a second status event.
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnectToTerminal()
        {
            // Combines the local flag with a live query, since the flag alone does not notice a
            // lost link.
            return IsConnected && Trans2Quik.IsQuikConnected();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
            // Ответ на отправленную транзакцию придет в transaction_reply_callback_impl, отказ - сразу
            msg = GetstringFormatTransaction(paramOfTransaction);
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            // Reports a failed send with the caller's transaction id, order number 0 and the
            // result name followed by the transaction text.
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
        }
    }
}
