/*
 * Binds the 64-bit transaction DLL through P/Invoke and wraps the raw imports in helpers that
 * allocate the message buffers, call the native function and turn the result into a bool, an int
 * code or a string. The raw imports return integer codes that match the constants declared here.
 * Callback registration hands managed delegates to the DLL. Reply-descriptor accessors read fields
 * from the pointer that a transaction reply supplies. ResultToString and ByteToString turn codes
 * and ANSI buffers into text for callers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_2
{
    public static partial class Trans2Quik2Bit64
    {

        /// <summary>
        /// This is the native library name. Each import below spells the same literal out in its
        /// own attribute.
        /// </summary>
        public const string DllName = "TRANS2QUIK_2_64.DLL";

        /// <summary>
        /// Status queries compare against QUIK_CONNECTED (8) and DLL_CONNECTED (10), not against
        /// SUCCESS (0), so a plain success code from them means false.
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
        /// The connection string is marshalled as ANSI. The [Out] byte buffer is copied back after
        /// the call, and dwErrorMessageSize must not exceed its length, or the DLL may write past
        /// it.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_CONNECT", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Connect(string lpcstrConnectionParamsString, ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        /// <summary>
        /// The raw status and disconnect imports are private. Callers reach them only through
        /// wrappers that supply their own buffers and discard the extended error code.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int is_quik_connected(ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int is_dll_connected(ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_DISCONNECT", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int disconnect(ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);
        /// <summary>
        /// The reply code, transaction id and order number come back through ref parameters. The
        /// result text and error text each need their own buffer and size pair.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_sync_transaction(string lpstTransactionString, ref int pnReplyCode, ref int pdwTransId, ref ulong pnOrderNum,
        [Out] byte[] lpstrResultMessage, uint dwResultMessageSize, ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// The delegate is marshalled to a function pointer. That pointer stays valid only while
        /// the delegate object is still referenced from managed code.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int set_transaction_reply_callback(Adapter.Quik.Providers.QuikIo.Quik_2.Trans2Quik2Bit64.transaction_reply_callback pfTransactionReplyCallback, ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// The return code covers only the DLL's handling of this call. The LPStr attribute sends
        /// the string as null-terminated ANSI.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_async_transaction([MarshalAs(UnmanagedType.LPStr)] string transactionString, ref int nExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// Each _IMPL accessor returns a pointer to an ANSI string held by the DLL for the given
        /// reply descriptor. The wrappers further down copy it into a managed string without
        /// freeing the native memory.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);
        /// <summary>
        /// Numeric fields such as price, quantity and balance need no string conversion, so these
        /// imports are public and called directly.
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
        /// The status delegate has the same lifetime rule as the reply callback.
        /// </summary>
        [DllImport("TRANS2QUIK_2_64.DLL", EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int set_connection_status_callback(Adapter.Quik.Providers.QuikIo.Quik_2.Trans2Quik2Bit64.connection_status_callback pfConnectionStatusCallback, ref int pnExtendedErrorCode, [Out] byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool IsQuikConnected()
        {
            // The extended error code and the 1024-byte message are discarded. Only the numeric
            // result decides the answer.
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            // The result is true only for code 8. For example, DISCONNECTED (9), FAILED (1) or
            // DLL_NOT_CONNECTED (7) all return false.
            return is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_QUIK_CONNECTED;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void is_dll_connected_test(bool FinalPause)
        {
            // Calls no native function. With FinalPause set it blocks the calling thread for 1000
            // * 5 = 5000 ms; otherwise it returns at once.
            if (FinalPause)
                System.Threading.Thread.Sleep(1000 * 5);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            // Uses a 256-byte buffer, unlike the 1024 bytes of the other status wrappers. The
            // result is true only when the DLL returns code 10.
            byte[] lpstrErrorMessage = new byte[256];
            return is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_DLL_CONNECTED;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            // The numeric result of disconnect is not returned. Only the decoded message text
            // leaves this method.
            disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
            return ByteToString(lpstrErrorMessage);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static int send_sync_transaction_test(string transactionStr, ref ulong OrderNum, ref int TransID)
        {
            // The reply code, result text and error text stay local and are dropped. The caller
            // receives the raw result code plus the order number and transaction id written into
            // its ref arguments.
            int pnReplyCode = 0;
            int pnExtendedErrorCode = 0;
            var lpstrResultMessage = new byte[256];
            var lpstrErrorMessage = new byte[256];
            // Both buffer sizes are taken from the arrays themselves, so the DLL is told 256 bytes
            // for each.
            return send_sync_transaction(transactionStr, ref pnReplyCode, ref TransID, ref OrderNum, lpstrResultMessage,
                (uint)lpstrResultMessage.Length, ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(IntPtr tradeDescriptor)
        {
            // Marshal.PtrToStringAnsi returns null for IntPtr.Zero, so a field the descriptor does
            // not supply reaches the caller as null rather than raising an exception. The same
            // holds for the wrappers below.
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static int send_async_transaction_test(string transactionString)
        {
            // The extended error code and the 1024-byte message are thrown away. The caller can
            // only compare the returned code, for example with TRANS2QUIK_SUCCESS.
            int nExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string ResultToString(int Result)
        {
            // Enum.IsDefined with an int argument requires the Result enum to have int as its
            // underlying type, or it throws ArgumentException. When a member has this value, its
            // name gets the "TRANS2QUIK_" prefix; any value with no matching member, such as 99,
            // yields an empty string.
            return Enum.IsDefined(typeof(Trans2Quik2Bit64.Result), Result) ? "TRANS2QUIK_" + (Trans2Quik2Bit64.Result)Result : "";
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string ByteToString(byte[] Str)
        {
            // The whole buffer is decoded as code page 1251, and NUL characters are stripped from
            // both ends only. A 1024-byte buffer holding 5 text bytes therefore decodes to 1024
            // characters, and the trailing 1019 NULs are removed; text after an embedded NUL would
            // remain. On .NET Core and later, code page 1251 is available only after
            // CodePagesEncodingProvider has been registered.
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim('\0');
        }
    }
}
