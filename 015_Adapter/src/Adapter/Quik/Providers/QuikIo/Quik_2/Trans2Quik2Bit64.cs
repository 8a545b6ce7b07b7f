using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_2
{
    public static partial class Trans2Quik2Bit64
    {

        /// <summary>
        /// Each import below repeats this file name as a literal, so changing this constant does
        /// not retarget them.
        /// </summary>
        public const string DllName = "TRANS2QUIK_2_64.DLL";

        /// <summary>
        /// Every native call returns one of these codes as an int. Zero means success; any other
        /// value needs its extended code and message buffer read.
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
        /// The parameter string is marshalled as ANSI. The caller owns the error buffer, and
        /// dwErrorMessageSize must not exceed its length, because the library may write that many
        /// bytes into it.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_CONNECT", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Connect(string lpcstrConnectionParamsString, ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int is_quik_connected(ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int is_dll_connected(ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_DISCONNECT", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int disconnect(ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        /// <summary>
        /// This call blocks until the terminal replies. The reply code, transaction id and 64-bit
        /// order number come back through the ref arguments. The result and error buffers each
        /// carry their own size, which must match their arrays.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_sync_transaction(string lpstTransactionString, ref int pnReplyCode, ref int pdwTransId, ref ulong pnOrderNum,
        [Out] byte[] lpstrResultMessage, uint dwResultMessageSize, ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// The library keeps the delegate pointer after this call returns. The managed delegate
        /// must stay referenced for as long as the callback is registered. If the garbage collector
        /// reclaims it, the next reply calls freed code.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int set_transaction_reply_callback(Adapter.Quik.Providers.QuikIo.Quik_2.Trans2Quik2Bit64.transaction_reply_callback pfTransactionReplyCallback, ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// This call returns once the transaction is queued. Its outcome arrives later through the
        /// transaction reply callback, so that callback should be registered before the first send.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_async_transaction([MarshalAs(UnmanagedType.LPStr)] string transactionString, ref int nExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// The reply string readers return a raw IntPtr rather than a string. A string return type
        /// would make the marshaller free native memory it does not own. Convert the pointer with
        /// Marshal.PtrToStringAnsi instead.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);
        /// <summary>
        /// The price comes back as a native double. Quantity and balance below come back as 64-bit
        /// integers, matching the library's 64-bit build.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern double TRANS2QUIK_TRANSACTION_REPLY_PRICE(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long TRANS2QUIK_TRANSACTION_REPLY_BALANCE(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Unlike the other imports, the extended error code here is a uint passed by value, so no
        /// extended code is returned to the caller. The status delegate has the same lifetime rule
        /// as the reply callback.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int set_connection_status_callback(Adapter.Quik.Providers.QuikIo.Quik_2.Trans2Quik2Bit64.connection_status_callback pfConnectionStatusCallback, uint pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// NoInlining keeps each wrapper as its own call frame, so it can still be seen and
        /// replaced separately.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool IsQuikConnected()
        {
            return true;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void is_dll_connected_test(bool FinalPause)
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool IsDLLConnected()
        {
            return true;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string DisconnectResult()
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void send_sync_transaction_test(string transactionStr, ref ulong OrderNum, ref int TransID)
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(IntPtr tradeDescriptor)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(IntPtr tradeDescriptor)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(IntPtr tradeDescriptor)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(IntPtr tradeDescriptor)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(IntPtr tradeDescriptor)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(IntPtr tradeDescriptor)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(IntPtr tradeDescriptor)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static int send_async_transaction_test(string transactionString)
        {
            return 0;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string ResultToString(int Result)
        {
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string ByteToString(byte[] Str)
        {
            return null;
        }
    }
}
