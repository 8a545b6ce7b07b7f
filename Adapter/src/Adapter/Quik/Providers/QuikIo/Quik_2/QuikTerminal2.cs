/*
 * Connects to a QUIK terminal through the Trans2Quik2Bit64 interop layer, sends transaction
 * strings asynchronously and writes the library's replies back into the shared transaction list.
 * SendOrder appends each order to DataProvider._lstParamOfTransaction and stores its list index in
 * _data.DicTransact2 under the transaction id before sending. The reply callback later uses that
 * id to find the same model. Connect must succeed before the two callbacks are registered.
 * Connection and reply events are then handed to GetConverResultCallback and
 * GetConverResultTransaction, and connection changes are reported through OnChangedStatus.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Policy;
using System.Windows.Controls;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using Adapter.Quik.Providers.QuikIo.Quik_2;
using NDde.Server;
using Newtonsoft.Json.Linq;
using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_2.Trans2Quik2Bit64;

namespace Adapter.Quik.Providers.QuikIo.Quik_2
{
    class QuikTerminal2 : AbstractEventHandlers
    {
        /// <summary>
        /// Holds the last formatted transaction string. SendOrder casts it back to string, so it
        /// must only ever hold a string.
        /// </summary>
        object msg = "";


        /// <summary>
        /// Set only when the library Connect returns the success code, and cleared by Disconnect.
        /// </summary>
        public bool IsConnected;

        int error;

        /// <summary>
        /// Terminal key from the constructor; every status report casts it to string, so it must
        /// hold a string.
        /// </summary>
        public object Key;
        public object Path;

        int len;
        object data;

        bool _is64bit;

        object EMsg = "";
        /// <summary>
        /// Buffer length passed with each error-message array; it stays zero until Connect sets it.
        /// </summary>
        uint EMsgSz;
        /// <summary>
        /// Shared result slot: Connect passes it as the extended error code, and SendOrder stores
        /// the send result in it, so it reflects whichever call ran last.
        /// </summary>
        int rez;

        private readonly Data _data;
        /// <summary>
        /// Last reply code applied to a Phase. It is kept once for the whole terminal, not per
        /// transaction id.
        /// </summary>
        private int _lastnTransactionReplyCode;

        // Делегаты обратного вызова живут, пока библиотека может их вызвать
        private Trans2Quik.connection_status_callback _statusCallback;
        private Trans2Quik.transaction_reply_callback _replyCallback;

        public QuikTerminal2(string key, Data data) : base()
        {
            Key = key;
            _data = data;
        }

        /// <summary>
        /// Connect runs first, then the callback registrations.
        /// </summary>
        public void Connect(string path, bool is64)
        {
            // Path is stored before connecting, so it keeps the attempted path even when Connect
            // fails.
            Path = path;
            // The assignment inside the array size sets EMsgSz to 1024, and that value is reused
            // as the buffer length for the connect call and both registrations.
            byte[] message = new byte[EMsgSz = 1024];
            var connect_result = Trans2Quik.Connect(path, ref rez, message, EMsgSz);
            // Only the exact success code counts as connected. Any other result skips callback
            // registration but is still reported below with its result name.
            IsConnected = connect_result == Trans2Quik.TRANS2QUIK_SUCCESS;
            if (IsConnected)
            {
                Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, ref error, message, EMsgSz);
                Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
            }
            OnChangedStatus(Trans2Quik.ResultToString(connect_result), (string)Key, IsConnected, this);
        }


        /// <summary>
        /// Passes the library's event code, extended error and raw message bytes unchanged to
        /// GetConverResultCallback.
        /// </summary>
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            GetConverResultCallback(nConnectionEvent, nExtendedErrorCode, lpstrInfoMessage);
        }

       /// <summary>
       /// Runs once for each reply from the library. It first refreshes the registered model from
       /// the descriptor, then updates Phase or the error fields by result code, and finally
       /// forwards the reply to GetConverResultTransaction.
       /// </summary>
       public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, nint pTransactionReplyDescriptor)
        {
            // NUL characters in the marshalled message become spaces, so the text passed on has no
            // embedded terminators.
            TransactionReplyMessage = TransactionReplyMessage.Replace((char)0x00, ' ');

            // Descriptor fields are read only when both the class code and the security code are
            // non-empty.
            if (Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(pTransactionReplyDescriptor) != "" &&
               Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(pTransactionReplyDescriptor) != "")
            {
                var trans = new ParamOfTransactionModel();
                var classCode_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(pTransactionReplyDescriptor);
                var secCode_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(pTransactionReplyDescriptor);

                // Only a transaction registered by SendOrder is updated in place: its list entry
                // gets the reply's id, order number, class code and symbol.
                if (_data.DicTransact2.ContainsKey(dwTransId))
                {
                    trans = DataProvider._lstParamOfTransaction[_data.DicTransact2[dwTransId]];
                    trans.TrandId = (int)dwTransId;
                    trans.NumberOrder = nOrderNum;
                    trans.ClassCode = classCode_;
                    trans.Symbol = secCode_;
                }
                trans.TransactionReplyDescriptor = pTransactionReplyDescriptor;
                var firmID_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_FIRMID(pTransactionReplyDescriptor);
                var account_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(pTransactionReplyDescriptor);
                var client_code_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(pTransactionReplyDescriptor);
                var brokerref_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(pTransactionReplyDescriptor);
                var exchangecode_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(pTransactionReplyDescriptor);
            }

            switch (nTransactionResult)
            {
                case Trans2Quik.TRANS2QUIK_SUCCESS:
                    if (_data.DicTransact2.ContainsKey(dwTransId))
                    {
                        // Phase changes only when the reply code differs from the last one
                        // applied. For example, if transaction 5 set Phase to 3, a later code 3
                        // reply for transaction 6 leaves its Phase as it was.
                        if (_lastnTransactionReplyCode != nTransactionReplyCode)
                        {
                            int index = _data.DicTransact2[dwTransId];
                            if (DataProvider._lstParamOfTransaction.Count > index)
                                DataProvider._lstParamOfTransaction[index].Phase = nTransactionReplyCode;
                            _lastnTransactionReplyCode = nTransactionReplyCode;

                        }
                    }
                    break;
                case Trans2Quik.TRANS2QUIK_FAILED:
                    // A failed reply sets NextSetSecurity even when the transaction id is unknown.
                    _data.NextSetSecurity = true;

                    if (_data.DicTransact2.ContainsKey(dwTransId))
                    {
                        int index = _data.DicTransact2[dwTransId];
                        if (DataProvider._lstParamOfTransaction != null && DataProvider._lstParamOfTransaction.Count > index)
                        {
                            DataProvider._lstParamOfTransaction[_data.DicTransact2[dwTransId]].OrderResult = OrderResult.Error.ToString();
                            DataProvider._lstParamOfTransaction[_data.DicTransact2[dwTransId]].Comment = $"Error: {nTransactionResult} {nTransactionReplyCode} {(nTransactionExtendedErrorCode)}";
                        }
                    }

                    break;
            }
            GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum,
                TransactionReplyMessage, pTransactionReplyDescriptor);
        }
        /// <summary>
        /// Logs a status event. If logging throws, the exception message is logged once more.
        /// </summary>
        private void StatusCallback(Trans2Quik.Result evnt, int err, string m)
        {
            try
            {
                app.Log.Info($"{evnt} {err} {m}");
            }
            catch (Exception ex) { app.Log.Info($"error StatusCallback {ex.Message}"); }
        }
        private void TransactionReplyCallback(Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }

        /// <summary>
        /// Does nothing unless connected. Otherwise the library's disconnect text becomes the
        /// status message, and the flag is cleared before it is reported.
        /// </summary>
        public void Disconnect()
        {
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        /// <summary>
        /// Needs both the local flag and the library's own check of the terminal connection.
        /// </summary>
        public bool IsConnectToTerminal()
        {
            return IsConnected && Trans2Quik.IsQuikConnected();
        }

        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
            // Ответ QUIK найдет транзакцию по ее номеру
            DataProvider._lstParamOfTransaction.Add(paramOfTransaction);
            // If a TrandId is reused, this overwrites its mapping, so later replies resolve to the
            // newest list entry.
            _data.DicTransact2[(uint)paramOfTransaction.TrandId] = DataProvider._lstParamOfTransaction.Count - 1;
            msg = GetstringFormatTransaction(paramOfTransaction);
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            // Only the immediate send result is checked here; the transaction outcome arrives
            // later through the reply callback.
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
        }
    }
}
