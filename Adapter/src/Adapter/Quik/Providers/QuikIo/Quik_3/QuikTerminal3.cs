/*
 * Connects to a QUIK terminal through Trans2Quik3Bit64, sends transaction strings with the plain
 * asynchronous call and writes replies back into the shared transaction list. SendOrder appends
 * each order to DataProvider._lstParamOfTransaction and maps its transaction id to the list index
 * in _data.DicTransact3. The reply callback uses that mapping to update the same model. Callbacks
 * are registered only after a successful Connect. Connection events and every reply are then
 * forwarded to GetConverResultCallback and GetConverResultTransaction.
 */
using System;
using System.Runtime.InteropServices;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_3.Trans2Quik3Bit64;

namespace Adapter.Quik.Providers.QuikIo.Quik_3
{
    class QuikTerminal3 : AbstractEventHandlers
    {
        /// <summary>
        /// Last formatted transaction string; it is cast back to string when sent and reported.
        /// </summary>
        object msg = "";


        public bool IsConnected;

        /// <summary>
        /// Receives the extended error code of each asynchronous send.
        /// </summary>
        int error;

        public object Key;
        public object Path;

        int len;
        object data;

        bool _is64bit;

        object EMsg = "";
        uint EMsgSz;
        /// <summary>
        /// Extended error slot for the connect call and both registrations; SendOrder then reuses
        /// it for the send result.
        /// </summary>
        int rez;

        private readonly Data _data;
        /// <summary>
        /// Last reply code written to a Phase, shared by all transactions on this terminal.
        /// </summary>
        private int _lastnTransactionReplyCode;

        // Делегаты обратного вызова живут, пока библиотека может их вызвать
        private Trans2Quik.connection_status_callback _statusCallback;
        private Trans2Quik.transaction_reply_callback _replyCallback;

        public QuikTerminal3(string key, Data data) : base()
        {
            Key = key;
            _data = data;
        }

        public void Connect(string path, bool is64)
        {
            // Each call gets a fresh buffer sized by TRANS2QUIK_STR_SIZE, and the buffer's own
            // length is passed as its size, so the two always match.
            byte[] message = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];
            var connect_result = Trans2Quik3Bit64.Connect(path, ref rez, message, (uint)message.Length);
            // Path is recorded after the connect call returns, whatever its result.
            Path = path;
            IsConnected = connect_result == Trans2Quik.TRANS2QUIK_SUCCESS;
            if (IsConnected)
            {
                // The registration results stay in locals and do not affect IsConnected.
                var status_set_callback = Trans2Quik3Bit64.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, ref rez, message, (uint)message.Length);
                var transaction_reply_callback = Trans2Quik3Bit64.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref rez, message, (uint)message.Length);
            }
            // The status text comes from ResultToString. For example, a result of 13 is reported
            // as TRANS2QUIK_WRONG_CONNECTION_HANDLE !!!, and a code it does not list, such as 10,
            // as TRANS2QUIK_..._UNKNOUN.
            OnChangedStatus(Trans2Quik.ResultToString(connect_result), (string)Key, IsConnected, this);
        }


        /// <summary>
        /// Passes the event code, extended error and raw message bytes straight to
        /// GetConverResultCallback.
        /// </summary>
        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            GetConverResultCallback(nConnectionEvent, nExtendedErrorCode, lpstrInfoMessage);
        }

        /// <summary>
        /// Runs once for each reply from the library. It refreshes the registered model from the
        /// descriptor, then sets Phase on success or the error fields on failure, and always
        /// forwards the reply to GetConverResultTransaction.
        /// </summary>
        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, nint pTransactionReplyDescriptor)
        {
            // Embedded NUL characters become spaces before the message is passed on.
            TransactionReplyMessage = TransactionReplyMessage.Replace((char)0x00, ' ');

            // The descriptor accessors return ANSI strings read with PtrToStringAnsi, and this
            // block runs only when both codes are non-empty.
            if (Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(pTransactionReplyDescriptor) != "" &&
               Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(pTransactionReplyDescriptor) != "")
            {
                var trans = new ParamOfTransactionModel();
                var classCode_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(pTransactionReplyDescriptor);
                var secCode_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(pTransactionReplyDescriptor);

                // A known id has its list entry updated with the reply's id, order number, class
                // code and symbol.
                if (_data.DicTransact3.ContainsKey(dwTransId))
                {
                    trans = DataProvider._lstParamOfTransaction[_data.DicTransact3[dwTransId]];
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
                    if (_data.DicTransact3.ContainsKey(dwTransId))
                    {
                        // Consecutive replies with the same code are applied once. For example,
                        // code 3 for transaction 5 and then code 3 for transaction 6 sets Phase
                        // only on transaction 5.
                        if (_lastnTransactionReplyCode != nTransactionReplyCode)
                        {
                            int index = _data.DicTransact3[dwTransId];
                            // The index comes from the dictionary, so this check keeps it inside
                            // the list.
                            if (DataProvider._lstParamOfTransaction.Count > index)
                                DataProvider._lstParamOfTransaction[index].Phase = nTransactionReplyCode;
                            _lastnTransactionReplyCode = nTransactionReplyCode;

                        }
                    }
                    break;
                case Trans2Quik.TRANS2QUIK_FAILED:
                    // Sets NextSetSecurity on any failed reply, whether or not the id is known.
                    _data.NextSetSecurity = true;

                    if (_data.DicTransact3.ContainsKey(dwTransId))
                    {
                        int index = _data.DicTransact3[dwTransId];
                        if (DataProvider._lstParamOfTransaction != null && DataProvider._lstParamOfTransaction.Count > index)
                        {
                            DataProvider._lstParamOfTransaction[_data.DicTransact3[dwTransId]].OrderResult = OrderResult.Error.ToString();
                            // TRANS2QUIK_FAILED is 1, so a reply with code 4 and extended error 0
                            // gives the comment "Error: 1 4 0".
                            DataProvider._lstParamOfTransaction[_data.DicTransact3[dwTransId]].Comment = $"Error: {nTransactionResult} {nTransactionReplyCode} {(nTransactionExtendedErrorCode)}";
                        }
                    }

                    break;
            }
            GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum,
                TransactionReplyMessage, pTransactionReplyDescriptor);
        }
        private void StatusCallback(Trans2Quik.Result evnt, int err, string m)
        {
        }
        private void TransactionReplyCallback(Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
        {
        }

        /// <summary>
        /// Returns early when not connected. Otherwise it reports the library's disconnect text
        /// after clearing the flag.
        /// </summary>
        public void Disconnect()
        {
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        /// <summary>
        /// True only when the local flag is set and is_quik_connected returns the success code.
        /// </summary>
        public bool IsConnectToTerminal()
        {
            return IsConnected && Trans2Quik.IsQuikConnected();
        }

        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
            // Ответ QUIK найдет транзакцию по ее номеру
            DataProvider._lstParamOfTransaction.Add(paramOfTransaction);
            // A reused TrandId overwrites its mapping, so replies then reach the newest entry.
            _data.DicTransact3[(uint)paramOfTransaction.TrandId] = DataProvider._lstParamOfTransaction.Count - 1;
            msg = GetstringFormatTransaction(paramOfTransaction);
            // send_async_transaction_test would show a message box on every order
            var message = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];
            rez = Trans2Quik.send_async_transaction((string)msg, ref error, message, (uint)message.Length);
            // A rejected send is reported through OnTransStatus with the transaction id and the
            // result name followed by the transaction string.
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
        }
    }
}
