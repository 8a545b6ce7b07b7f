/*
 * Wraps one connection to a trading terminal through the Trans2Quik bindings and reports its state
 * to handlers inherited from AbstractEventHandlers. Connect stores the path and opens the link. It
 * registers the status and reply callbacks only when the connection succeeds or already exists,
 * then raises a status event. Disconnect and SendOrder also report through base-class events.
 * Replies from the native library arrive on the two public callback methods, which pass their
 * arguments to base-class converters. Result codes and message text are kept in fields, so calls
 * on one instance share them.
 */
namespace Adapter.Quik.Providers.QuikIo.Quik_0
{
    using Adapter.Model;
    using Adapter.Providers;
    using Adapter.Providers.QuikIo;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Trans2Quik = Trans2Quik0Bit64;

    internal class QuikTerminal0 : AbstractEventHandlers
    {
        private object msg;
        public bool IsConnected;
        private int error;
        private int len;
        private object EMsg;
        private uint EMsgSz;
        private int rez;
        public object Key;
        public object Path;
        private bool _is64bit;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QuikTerminal0(string key, Data data)
        {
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
            // The assignment sets EMsgSz to 1024 and sizes the buffer from it; the same buffer and
            // size serve all three native calls below, so its text is whatever the last of them
            // wrote.
            var message = new byte[EMsgSz = 1024];
            rez = Trans2Quik.Connect(path, ref error, message, EMsgSz);
            // Being already connected counts as connected, so a repeated Connect still registers
            // the callbacks and reports true.
            IsConnected = rez == Trans2Quik.TRANS2QUIK_SUCCESS || rez == Trans2Quik.TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK;
            if (IsConnected)
            {
                // Each delegate is stored in its field inside the argument, so the instance handed
                // to native code is the one this object keeps referenced.
                Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, 0, message, EMsgSz);
                Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
            }
            EMsg = Trans2Quik.ResultToString(rez) + " " + Trans2Quik.ByteToString(message);
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            this.GetConverResultCallback(nConnectionEvent, nExtendedErrorCode, lpstrInfoMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
            this.GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum, TransactionReplyMessage, pTransactionReplyDescriptor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StatusCallback(Trans2Quik.Result evnt, int err, string m)
        {
            base.ProcessReceivesStatus((int) evnt, err, m);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TransactionReplyCallback(Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
        {
            base.ProcessReceivesOrder((int) r, err, rc, tid, order_id, msg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Disconnect()
        {
            // Without a prior successful Connect, nothing is sent to the library and no status
            // event is raised.
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnectToTerminal() =>
            IsConnected && Trans2Quik.IsQuikConnected();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
            // Ответ на отправленную транзакцию придет в transaction_reply_callback_impl, отказ - сразу
            msg = GetstringFormatTransaction(paramOfTransaction);
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            // Only a rejected send is reported here, with 0 as the third argument and the result
            // name joined to the transaction text.
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
        }
    }
}
