/*
 * Wraps the 64-bit native library TRANS2QUIK_0_64.DLL in a static class. Extern declarations map
 * its exported entry points. Managed helpers allocate zeroed byte buffers for error text, pass
 * each buffer's length as the size argument, and turn the returned integer codes into bools,
 * strings or ref outputs. Those codes match the constants declared at the top. Reply accessors
 * take a descriptor pointer from the caller and copy native ANSI text into managed strings.
 * Callbacks for transaction replies and connection status are registered by handing delegates to
 * the library.
 */
#region

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;


#endregion

namespace Adapter.Quik.Providers.QuikIo.Quik_0
{
    public static partial class Trans2Quik0Bit64
    {
        /// <summary>
        /// Every DllImport below resolves against this one file name, so all entry points must come
        /// from the same native module.
        /// </summary>
        public const string DllName = "TRANS2QUIK_0_64.DLL";

        /// <summary>
        /// Result codes returned by the library functions. IsQuikConnected tests only for 8 and
        /// IsDLLConnected only for 10. ResultToString maps each of these fifteen values back to its
        /// name.
        /// </summary>
        public const int TRANS2QUIK_SUCCESS = 0;
        public const int TRANS2QUIK_FAILED = 1;
        public const int TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND = 2;
        public const int TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED = 3;
        public const int TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK = 4;
        public const int TRANS2QUIK_WRONG_SYNTAX = 5;
        public const int TRANS2QUIK_QUIK_NOT_CONNECTED = 6;
        public const int TRANS2QUIK_DLL_NOT_CONNECTED = 7;
        public const int TRANS2QUIK_QUIK_CONNECTED = 8;
        public const int TRANS2QUIK_QUIK_DISCONNECTED = 9;
        public const int TRANS2QUIK_DLL_CONNECTED = 10;
        public const int TRANS2QUIK_DLL_DISCONNECTED = 11;
        public const int TRANS2QUIK_MEMORY_ALLOCATION_ERROR = 12;
        public const int TRANS2QUIK_WRONG_CONNECTION_HANDLE = 13;
        public const int TRANS2QUIK_WRONG_INPUT_PARAMS = 14;

        /// <summary>
        /// Public and without a managed wrapper. Callers supply the connection parameter string,
        /// which is marshaled as ANSI by default, and an error buffer with its length in bytes. The
        /// extended error code comes back through the ref.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_CONNECT", CallingConvention = CallingConvention.StdCall)]
        public static extern int Connect(string lpcstrConnectionParamsString, ref int pnExtendedErrorCode
                                         , byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern int is_quik_connected(ref int pnExtendedErrorCode
                                                    , byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern int is_dll_connected(ref int pnExtendedErrorCode
                                                   , byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_DISCONNECT", CallingConvention = CallingConvention.StdCall)]
        private static extern int disconnect(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage,
                                             uint dwErrorMessageSize);

        /// <summary>
        /// The library writes the reply code, the transaction id and the 64-bit order number
        /// through the refs. It fills the result and error buffers up to the sizes passed after
        /// each one.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        private static extern int send_sync_transaction(string lpstTransactionString
                                                        , ref int pnReplyCode, ref int pdwTransId
                                                        , ref ulong pnOrderNum, byte[] lpstrResultMessage
                                                        , uint dwResultMessageSize, ref int pnExtendedErrorCode
                                                        , byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// Public and called directly by callers. The delegate is turned into a native function
        /// pointer that does not keep it alive, so the caller must hold a reference to it for as
        /// long as the library may call it.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK",
             CallingConvention = CallingConvention.StdCall)]
        public static extern int set_transaction_reply_callback(transaction_reply_callback pfTransactionReplyCallback,
                                                                ref int pnExtendedErrorCode, byte[] lpstrErrorMessage,
                                                                uint dwErrorMessageSize);

        /// <summary>
        /// The transaction text is marshaled explicitly as a single-byte ANSI string. Unlike the
        /// synchronous call, only a result code and error text come back, with no order number or
        /// transaction id.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_async_transaction([MarshalAs(UnmanagedType.LPStr)] string transactionString,
                                                        ref int nExtendedErrorCode, byte[] lpstrErrorMessage,
                                                        uint dwErrorMessageSize);

        /// <summary>
        /// Each _IMPL accessor returns a raw pointer to text held by the library for the given
        /// reply descriptor. The public methods of the same name without the suffix copy that text
        /// into a managed string.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE",
             CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE",
             CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Numeric reply fields such as price, quantity and balance come back by value, so they are
        /// exposed directly with no string wrapper.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE", CallingConvention = CallingConvention.StdCall)]
        public static extern double TRANS2QUIK_TRANSACTION_REPLY_PRICE(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY", CallingConvention = CallingConvention.StdCall)]
        public static extern long TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE", CallingConvention = CallingConvention.StdCall)]
        public static extern long TRANS2QUIK_TRANSACTION_REPLY_BALANCE(IntPtr tradeDescriptor);
        
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(IntPtr tradeDescriptor);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK",
             CallingConvention = CallingConvention.StdCall)]
        private static extern int set_connection_status_callback_impl(connection_status_callback pfConnectionStatusCallback,
                                                                      ref int pnExtendedErrorCode, byte[] lpstrErrorMessage,
                                                                      uint dwErrorMessageSize);

        /// <summary>
        /// Public entry that takes the extended error code as uint. It converts the code and
        /// forwards it to the private import, returning that import's result code unchanged.
        /// </summary>
        public static int set_connection_status_callback(connection_status_callback pfConnectionStatusCallback,
                                                         uint pnExtendedErrorCode, byte[] lpstrErrorMessage,
                                                         uint dwErrorMessageSize)
        {
            // unchecked reinterprets the bits instead of throwing in a checked context, so
            // 4294967295 becomes -1 and values up to 2147483647 pass through as they are.
            int extendedErrorCode = unchecked((int) pnExtendedErrorCode);
            // Whatever extended code the library writes back lands only in the local copy and is
            // not returned to the caller.
            return set_connection_status_callback_impl(pfConnectionStatusCallback, ref extendedErrorCode,
                                                       lpstrErrorMessage, dwErrorMessageSize);
        }

        /// <summary>
        /// NoInlining keeps this method out of its callers' bodies, so it stays a separate frame in
        /// stack traces. The same attribute is on every managed helper below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsQuikConnected()
        {
            int pnExtendedErrorCode = 0;
            // The byte array starts all zeros. Its length, 1024, is passed as the size, so the
            // library may write at most that many bytes.
            byte[] lpstrErrorMessage = new byte[1024];

            uint dwErrorMessageSize = (uint) lpstrErrorMessage.Length;

            int res = is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, dwErrorMessageSize);

            // Any other code, including failures such as 6 or 7, gives false. The extended code
            // and error text are discarded.
            return res == TRANS2QUIK_QUIK_CONNECTED;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void is_dll_connected_test(bool FinalPause)
        {
            // Only waits: with FinalPause true it blocks the calling thread for 5000 ms, otherwise
            // it returns at once. It makes no library call.
            if (FinalPause)
                Thread.Sleep(1000 * 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            // Uses a 256-byte error buffer, smaller than the 1024 bytes used by the other
            // connection and disconnect helpers.
            byte[] lpstrErrorMessage = new byte[256];
            uint dwErrorMessageSize = (uint) lpstrErrorMessage.Length;
            int res = is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, dwErrorMessageSize);
            // True only for result code 10; every other code, including failures, yields false.
            return res == TRANS2QUIK_DLL_CONNECTED ? true : false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            uint dwErrorMessageSize = (uint) lpstrErrorMessage.Length;
            // The result code is dropped and only the error text is returned. If the library
            // writes nothing, the zeroed buffer trims down to an empty string.
            int res = disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, dwErrorMessageSize);
            return ByteToString(lpstrErrorMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int send_sync_transaction_test(string transactionStr, ref ulong OrderNum, ref int TransID)
        {
            int pnExtendedErrorCode = 0;
            int pnReplyCode = 0;
            int pdwTransId = 0;

            // Separate locals receive the native outputs; the caller's ref arguments are only
            // assigned after the call returns.
            ulong pnOrderNum=0;

            // Both buffers hold 256 bytes and their lengths are passed as the size limits for the
            // result and error texts.
            var lpstrResultMessage = new byte[256];
            var lpstrErrorMessage = new byte[256];
            
            uint dwResultMessageSize = (uint) lpstrResultMessage.Length;
            uint dwErrorMessageSize = (uint) lpstrErrorMessage.Length;

            // If the call fails before writing the outputs, the locals keep their zero values, so
            // OrderNum and TransID come back as 0.
            int res = send_sync_transaction(
                transactionStr, ref pnReplyCode, ref pdwTransId, ref pnOrderNum,
                lpstrResultMessage, dwResultMessageSize, ref pnExtendedErrorCode,
                lpstrErrorMessage, dwErrorMessageSize
                );

            int id = pdwTransId;
            // The order number and transaction id reach the caller through the references, the
            // result code as the return value. The reply code and the message texts stay local.
            OrderNum = pnOrderNum;
            TransID = id;
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(IntPtr tradeDescriptor)
        {
            // PtrToStringAnsi copies the null-terminated ANSI text into a new managed string; a
            // zero pointer yields null rather than an exception. The six accessors below follow
            // the same pattern.
            IntPtr ptr = TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor);
            return Marshal.PtrToStringAnsi(ptr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(IntPtr tradeDescriptor)
        {
            IntPtr ptr = TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor);
            return Marshal.PtrToStringAnsi(ptr);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(IntPtr tradeDescriptor)
        {
            IntPtr ptr = TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor);
            return Marshal.PtrToStringAnsi(ptr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(IntPtr tradeDescriptor)
        {
            IntPtr ptr = TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor);
            return Marshal.PtrToStringAnsi(ptr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(IntPtr tradeDescriptor)
        {
            IntPtr ptr = TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor);
            return Marshal.PtrToStringAnsi(ptr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(IntPtr tradeDescriptor)
        {
            IntPtr ptr = TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor);
            return Marshal.PtrToStringAnsi(ptr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(IntPtr tradeDescriptor)
        {
            IntPtr ptr = TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor);
            return Marshal.PtrToStringAnsi(ptr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int send_async_transaction_test(string transactionString)
        {
            // The extended code and the 1024-byte error text stay local; only the result code
            // reaches the caller.
            int nExtendedErrorCode = 0;

            byte[] lpstrErrorMessage = new byte[1024];

            uint dwErrorMessageSize = (uint) lpstrErrorMessage.Length;

            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage,
                                          dwErrorMessageSize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ResultToString(int Result)
        {
            // Starts empty, so a code outside the fifteen cases, such as 15 or -1, returns an
            // empty string.
            string res = "";
            switch (Result)
            {
                case TRANS2QUIK_SUCCESS:
                    res = "TRANS2QUIK_SUCCESS";
                    break;
                case TRANS2QUIK_FAILED:
                    res = "TRANS2QUIK_FAILED";
                    break;
                case TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND:
                    res = "TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND";
                    break;
                case TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED:
                    res = "TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED";
                    break;
                case TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK:
                    res = "TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK";
                    break;
                case TRANS2QUIK_WRONG_SYNTAX:
                    res = "TRANS2QUIK_WRONG_SYNTAX";
                    break;
                case TRANS2QUIK_QUIK_NOT_CONNECTED:
                    res = "TRANS2QUIK_QUIK_NOT_CONNECTED";
                    break;
                case TRANS2QUIK_DLL_NOT_CONNECTED:
                    res = "TRANS2QUIK_DLL_NOT_CONNECTED";
                    break;
                case TRANS2QUIK_QUIK_CONNECTED:
                    res = "TRANS2QUIK_QUIK_CONNECTED";
                    break;
                case TRANS2QUIK_QUIK_DISCONNECTED:
                    res = "TRANS2QUIK_QUIK_DISCONNECTED";
                    break;
                case TRANS2QUIK_DLL_CONNECTED:
                    res = "TRANS2QUIK_DLL_CONNECTED";
                    break;
                case TRANS2QUIK_DLL_DISCONNECTED:
                    res = "TRANS2QUIK_DLL_DISCONNECTED";
                    break;
                case TRANS2QUIK_MEMORY_ALLOCATION_ERROR:
                    res = "TRANS2QUIK_MEMORY_ALLOCATION_ERROR";
                    break;
                case TRANS2QUIK_WRONG_CONNECTION_HANDLE:
                    res = "TRANS2QUIK_WRONG_CONNECTION_HANDLE";
                    break;
                case TRANS2QUIK_WRONG_INPUT_PARAMS:
                    res = "TRANS2QUIK_WRONG_INPUT_PARAMS";
                    break;
            }

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ByteToString(byte[] Str)
        {
            // Decodes the whole buffer with code page 1251, then trims null characters from both
            // ends. A 1024-byte buffer holding "OK" followed by zeros yields "OK".
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim(new char[] {'\0'});
        }
    }
}
