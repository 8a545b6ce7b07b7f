/*
 * Wraps a native transaction library's connection and transaction calls and turns its raw results
 * into text. Each wrapper allocates its own message buffers and passes their lengths, so the
 * library knows how much it may write. It then either compares the integer result code or returns
 * it, and ResultToString maps such a code onto the Result enum by value. The StdCall delegates
 * describe the callback shapes the library invokes, and the TRANS2QUIK_TRANSACTION_REPLY_*
 * accessors read ANSI strings through a descriptor pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_8
{
    public static partial class Trans2Quik8Bit64
    {
        /// <summary>
        /// Результат функций и событий библиотеки (коды TRANS2QUIK_*)
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// Members take the implicit values 0 to 14 in declared order, so SUCCESS is 0 and
            /// QUIK_CONNECTED is 8. ResultToString depends on this order, so inserting or
            /// reordering members changes every mapped name.
            /// </summary>
            SUCCESS, FAILED, QUIK_TERMINAL_NOT_FOUND, DLL_VERSION_NOT_SUPPORTED, ALREADY_CONNECTED_TO_QUIK, WRONG_SYNTAX,
            QUIK_NOT_CONNECTED, DLL_NOT_CONNECTED, QUIK_CONNECTED, QUIK_DISCONNECTED, DLL_CONNECTED, DLL_DISCONNECTED,
            MEMORY_ALLOCATION_ERROR, WRONG_CONNECTION_HANDLE, WRONG_INPUT_PARAMS
        }

        /// <summary>
        /// A delegate instance passed to native code must stay referenced from managed code while
        /// the library may still call it, or the garbage collector can reclaim it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void connection_status_callback(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void transaction_reply_callback(int nTransactionResult, int nTransactionExtendedErrorCode,
            int nTransactionReplyCode, uint dwTransId, ulong nOrderNum,
            [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor);

        #region Функции обертки

        /// <summary>
        /// Only the QUIK-connected code yields true. Every other code yields false, and the message
        /// written into the buffer is discarded.
        /// </summary>
        public static bool IsQuikConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_QUIK_CONNECTED;
        }

        /// <summary>
        /// Blocks the calling thread for 5000 ms when FinalPause is true and returns at once
        /// otherwise. It calls nothing in the library.
        /// </summary>
        public static void is_dll_connected_test(bool FinalPause)
        {
            if (FinalPause)
                System.Threading.Thread.Sleep(1000 * 5);
        }

        public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[256];
            return is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_DLL_CONNECTED;
        }

        /// <summary>
        /// The result code is ignored, and the caller gets only the decoded message text.
        /// </summary>
        public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
            return ByteToString(lpstrErrorMessage);
        }

        /// <summary>
        /// OrderNum and TransID are passed by reference, so the values the library writes reach the
        /// caller. Both message buffers are discarded, and only the raw code is returned.
        /// </summary>
        public static int send_sync_transaction_test(string transactionStr, ref ulong OrderNum, ref int TransID)
        {
            int pnReplyCode = 0;
            int pnExtendedErrorCode = 0;
            var lpstrResultMessage = new byte[256];
            var lpstrErrorMessage = new byte[256];
            return send_sync_transaction(transactionStr, ref pnReplyCode, ref TransID, ref OrderNum, lpstrResultMessage,
                (uint)lpstrResultMessage.Length, ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        public static int send_async_transaction_test(string transactionString)
        {
            int nExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        /// <summary>
        /// Enum.IsDefined checks the integer against member values, so 8 gives
        /// "TRANS2QUIK_QUIK_CONNECTED", while 15 or -1 gives an empty string.
        /// </summary>
        public static string ResultToString(int Result)
        {
            return Enum.IsDefined(typeof(Trans2Quik8Bit64.Result), Result) ? "TRANS2QUIK_" + (Trans2Quik8Bit64.Result)Result : "";
        }

        /// <summary>
        /// The whole buffer is decoded as code page 1251, and nulls are trimmed from both ends. A
        /// 1024-byte buffer holding a five-byte message followed by zeros therefore yields five
        /// characters.
        /// </summary>
        public static string ByteToString(byte[] Str)
        {
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim('\0');
        }

        /// <summary>
        /// Marshal.PtrToStringAnsi copies bytes up to the first null and returns null for a zero
        /// pointer. The accessors below follow the same pattern with a different native getter.
        /// </summary>
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor));
        }

        public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor));
        }

        public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor));
        }

        public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor));
        }

        public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor));
        }

        public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor));
        }

        public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor));
        }
        #endregion
    }
}
