/*
 * Wraps a native trading-terminal connection for one key. Connect opens the link through the
 * Trans2Quik alias and, only when it succeeds, registers two callbacks that forward status events
 * and transaction replies to base-class converters. Connect, Disconnect and SendOrder share the
 * rez, error and EMsg fields, so each call overwrites what the previous one left. Status changes
 * go out through OnChangedStatus, and an immediate order rejection goes out through OnTransStatus.
 */
using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_1.Trans2Quik1Bit64;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_1
{
    class QuikTerminal1 : AbstractEventHandlers
    {

        private object msg;

        /// <summary>
        /// Within this class it is set by Connect and cleared by Disconnect.
        /// </summary>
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

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public QuikTerminal1(string key, Data data)
        {
            // Only the key is kept, and it labels every status report this instance raises.
            Key = key;
        }

        // Делегаты обратного вызова живут, пока библиотека может их вызвать
        private Trans2Quik.connection_status_callback _statusCallback;
        private Trans2Quik.transaction_reply_callback _replyCallback;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Connect(string path, bool is64)
        {
            Path = path;
            _is64bit = is64;
            var message = new byte[EMsgSz = 1024];
            rez = Trans2Quik.Connect(path, ref error, message, EMsgSz);
            // ALREADY_CONNECTED also counts as connected, so a repeated Connect still registers
            // the callbacks and reports success.
            IsConnected = rez == Trans2Quik.TRANS2QUIK_SUCCESS || rez == Trans2Quik.TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK;
            if (IsConnected)
            {
                // Each assignment stores the delegate in its field and passes that same instance,
                // so the object the library calls is the one kept reachable.
                Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, 0, message, EMsgSz);
                Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
            }
            // The text is built and reported whether or not the connection succeeded. It joins the
            // result-code name and the decoded buffer with a space.
            EMsg = Trans2Quik.ResultToString(rez) + " " + Trans2Quik.ByteToString(message);
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            GetConverResultCallback(nConnectionEvent, nExtendedErrorCode, lpstrInfoMessage);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)]string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
            GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum,
                TransactionReplyMessage, pTransactionReplyDescriptor);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void StatusCallback(Trans2Quik1Bit64.Result evnt, int err, string m)
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void TransactionReplyCallback(Trans2Quik1Bit64.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Disconnect()
        {
            // If no Connect has succeeded, nothing is called and no status event is raised.
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            // The flag is cleared whatever the library's disconnect call produced.
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool IsConnectToTerminal()
        {
            // Returns false after Disconnect even while the terminal itself is up, because the
            // local flag is checked first.
            return IsConnected && Trans2Quik.IsQuikConnected();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SendOrder(Adapter.Model.ParamOfTransactionModel paramOfTransaction)
        {
            // Ответ на отправленную транзакцию придет в transaction_reply_callback_impl, отказ - сразу
            msg = GetstringFormatTransaction(paramOfTransaction);
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            // A rejection is reported with the caller's transaction id, order number 0, and the
            // result name placed before the transaction text.
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
        }
    }
}
