/*
 * Manages one connection to a QUIK terminal through the static Trans2Quik binding. Connect opens
 * the link and, only on success, registers the connection-status and transaction-reply callbacks,
 * whose entry points pass native events on to the base handler methods. IsConnected is set only by
 * Connect and cleared by Disconnect, so Connect must run before IsConnectToTerminal can return
 * true. Both Connect and Disconnect report the outcome through OnChangedStatus with the message
 * text, the key and this instance.
 */
using System;
using System.Runtime.InteropServices;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_5.Trans2Quik5Bit64;

namespace Adapter.Quik.Providers.QuikIo.Quik_5
{
	class QuikTerminal5 : AbstractEventHandlers
    {
        /// <summary>
        /// Holds the last formatted transaction string so that a rejection message can quote it.
        /// </summary>
        private object msg = null;
		private bool _is64bit;

		public bool IsConnected;
		private int error = -1;
		public object Key;
		public object Path;

		private int len = 1000;
		private object data;
		object EMsg;
		uint EMsgSz = 1024;
		int rez;

		public QuikTerminal5(string key, Data data)
		{
			Key = key;
			// Default path built from the key, e.g. key "2" gives C:\QUIK2\info.exe; Connect
			// replaces it with its own argument.
			Path = @"C:\QUIK" + Key + @"\info.exe";
			this.data = data;
		}

		// Делегаты обратного вызова живут, пока библиотека может их вызвать
		private Trans2Quik.connection_status_callback _statusCallback;
		private OnResultCallback _replyCallback;

		public void Connect(string path, bool is64)
		{
            Path = path;
            _is64bit = is64;
            var message = new byte[EMsgSz = 1024];
            rez = Trans2Quik.Connect(path, ref error, message, EMsgSz);
            // An already-open link counts as connected, so calling Connect twice does not report
            // failure.
            IsConnected = rez == Trans2Quik.TRANS2QUIK_SUCCESS || rez == Trans2Quik.TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK;
            if (IsConnected)
            {
                Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, ref error, message, EMsgSz);
                Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
            }
            // ResultToString gives an empty name for an undefined code, so the text may begin with
            // a space.
            EMsg = Trans2Quik.ResultToString(rez) + " " + Trans2Quik.ByteToString(message);
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
		}

		public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, string lpstrInfoMessage)
		{
            // A null info message is replaced with an empty string before it reaches the handler.
            ProcessReceivesStatus(nConnectionEvent, (int)nExtendedErrorCode, lpstrInfoMessage ?? "");
		}

		public void transaction_reply_callback_impl(
			int nTransactionResult,
			int nTransactionExtendedErrorCode,
			int nTransactionReplyCode,
			uint dwTransId,
			ulong nOrderNum,
			[MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage,
			IntPtr pTransactionReplyDescriptor)
		{
            GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum,
                TransactionReplyMessage, pTransactionReplyDescriptor);
		}

		private void StatusCallback(Trans2Quik.Result evnt, int err, string m)
		{
		}

		private void TransactionReplyCallback(Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
		{
		}


		public void Disconnect()
		{
            // Returns early when not connected, so a second call raises no extra status event.
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
		}

		public bool IsConnectToTerminal()
		{
            // True only when the local flag is set and the library also reports the terminal as
            // connected.
            return IsConnected && Trans2Quik.IsQuikConnected();
		}

		public void SendOrder(ParamOfTransactionModel paramOfTransaction)
		{
            // Ответ на отправленную транзакцию придет в transaction_reply_callback_impl, отказ - сразу
            msg = GetstringFormatTransaction(paramOfTransaction);
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            // Only an immediate non-success code is reported here, with order number 0.
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
		}
    }
}
