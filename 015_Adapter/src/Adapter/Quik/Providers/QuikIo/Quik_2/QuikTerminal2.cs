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
using CsQuery.ExtensionMethods;
using NDde.Server;
using Newtonsoft.Json.Linq;
using Quik.Providers.QuikIo.Quik_2;
using StLib;
using StLib.StLib;
using StzLib;

namespace Adapter.Quik.Providers.QuikIo.Quik_2
{
    /// <summary>
    /// Terminal session for the version 2 library. Its reply handling matches QuikTerminal3 but
    /// uses DicTransact2 for lookups.
    /// </summary>
    class QuikTerminal2 : AbstractEventHandlers
    {
        object msg = "";


        public bool IsConnected;

        int error;

        public object Key;
        public object Path;

        int len;
        object data;

        bool _is64bit;

        object EMsg = "";
        uint EMsgSz;
        int rez;

        public QuikTerminal2(string key, Data data) : base()
        {

        }

        /// <summary>
        /// Connect runs first, then the callback registrations. Here the status callback is given
        /// an error argument of 1, a default message and a length of 2, and the reply callback is
        /// given a null message with a length of 2.
        /// </summary>
        public void Connect(string path, bool is64)
        {
            Trans2Quik.Connect(path, out rez, out EMsg, out EMsgSz);
            Trans2Quik.set_connection_status_callback(Connection_status_callback_Report, 1, default, 2);
            Trans2Quik.set_transaction_reply_callback(TransactionReplyCallback, out error, null, 2);
        }


        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
        }

       public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode, uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, nint pTransactionReplyDescriptor)
        {
            // NUL characters become spaces, so the message text is not cut short at the first NUL.
            TransactionReplyMessage = TransactionReplyMessage.Replace((char)0x00, ' ');

            // Reply data is copied only when both the class code and the security code are
            // non-empty.
            if (Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(pTransactionReplyDescriptor) != "" &&
               Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(pTransactionReplyDescriptor) != "")
            {
                // If the transaction id is not in DicTransact2, this new model is never added to
                // the list.
                var trans = new ParamOfTransactionModel();
                var classCode_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(pTransactionReplyDescriptor);
                var secCode_ = Trans2Quik.TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(pTransactionReplyDescriptor);

                if (_data.DicTransact2.ContainsKey(dwTransId))
                {
                    trans = DataProvider._lstParamOfTransaction[_data.DicTransact2[dwTransId]];
                    trans.TransID = dwTransId;
                    trans.NumberOrder = nOrderNum;
                    trans.CodeClass = classCode_;
                    trans.CodeSec = secCode_;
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
                case 0:
                    if (_data.DicTransact2.ContainsKey(dwTransId))
                    {
                        // An unchanged reply code leaves the stored phase as it is.
                        if (_lastnTransactionReplyCode != nTransactionReplyCode)
                        {
                            int index = _data.DicTransact2[dwTransId];
                            // Guards against a dictionary index that is beyond the current end of
                            // the list.
                            if (DataProvider._lstParamOfTransaction.Count > index)
                                DataProvider._lstParamOfTransaction[index].Phase = nTransactionReplyCode;

                        }
                    }
                    break;
                case 1:
                    // Set on every failed reply, whether or not the id is known.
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

        }
        /// <summary>
        /// Exceptions from logging are caught and logged again, so none propagates back into the
        /// library's callback thread.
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

        public void Disconnect()
        {
            // 1024 is passed as the message size here, instead of TRANS2QUIK_STR_SIZE as in
            // QuikTerminal3.
            int trs_res = Trans2Quik.disconnect(out int error, out byte[] message, 1024);
        }

        public bool IsConnectToTerminal()
        {
            // True only when the library returns 0.
            return Trans2Quik.is_quik_connected(out error, out byte[] message, 1024) == 0;
        }

        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {

        }
    }
}
