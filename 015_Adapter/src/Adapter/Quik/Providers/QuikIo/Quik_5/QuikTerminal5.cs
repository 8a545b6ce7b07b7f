using System;
using System.Runtime.InteropServices;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using Trans2Quik = global::Quik.Providers.QuikIo.Quik_5.Trans2Quik;

namespace Adapter.Quik.Providers.QuikIo.Quik_5
{
	class QuikTerminal5 : AbstractEventHandlers
    {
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

		/// <summary>
		/// The data argument is stored but not used by any method here.
		/// </summary>
		public QuikTerminal5(string key, Data data)
		{
			Key = key;
			// The terminal path is built from the key; for example, key "2" gives
			// C:\QUIK2\info.exe. An empty key gives C:\QUIK\info.exe.
			Path = @"C:\QUIK" + Key + @"\info.exe";
			this.data = data;
		}

		public void Connect(string path, bool is64)
		{
		}

		public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
		{
		}

		/// <summary>
		/// The reply text arrives as an ANSI C string and is marshaled into a managed string before
		/// the body runs.
		/// </summary>
		public void transaction_reply_callback_impl(
			int nTransactionResult,
			int nTransactionExtendedErrorCode,
			int nTransactionReplyCode,
			uint dwTransId,
			ulong nOrderNum,
			[MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage,
			IntPtr pTransactionReplyDescriptor)
		{
		}

		private void StatusCallback(Trans2Quik.Result evnt, int err, string m)
		{
		}

		private void TransactionReplyCallback(Trans2Quik.Result r, int err, int rc, int tid, double order_id, string msg)
		{
		}


		public void Disconnect()
		{
		}

		/// <summary>
		/// This always reports true, regardless of whether Connect or Disconnect ran.
		/// </summary>
		public bool IsConnectToTerminal()
		{
			return true;
		}

		public void SendOrder(ParamOfTransactionModel paramOfTransaction)
		{
		}
    }
}
