/*
 * Declares stdcall P/Invoke bindings to TRANS2QUIK_1_64.DLL together with managed wrappers that
 * hide the native out-parameters. Each wrapper allocates its own zeroed message buffer and passes
 * the buffer's length as the size. It then either compares the returned code with one of the
 * constants below or returns the code or decoded text. Functions that return a pointer to ANSI
 * text are paired with a public wrapper that copies the text into a managed string. ByteToString
 * and ResultToString turn native buffers and result codes into readable text.
 */
namespace Adapter.Quik.Providers.QuikIo.Quik_1
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public static partial class Trans2Quik1Bit64
    {
        /// <summary>
        /// The DllImport attributes below spell the file name out themselves, so changing this
        /// constant alone does not change which library they load.
        /// </summary>
        public const string DllName = "TRANS2QUIK_1_64.DLL";

        /// <summary>
        /// Result codes returned by the native functions; the wrappers here test for
        /// TRANS2QUIK_QUIK_CONNECTED (8) and TRANS2QUIK_DLL_CONNECTED (10), and ResultToString
        /// names a code only if the Result enum defines it.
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsQuikConnected()
        {
            // The extended code and message are filled in by the call but discarded; only an exact
            // match with TRANS2QUIK_QUIK_CONNECTED gives true, so a failure code and
            // TRANS2QUIK_QUIK_DISCONNECTED both give false.
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_QUIK_CONNECTED;
        }

        /// <summary>
        /// Callers supply the message buffer and its size; the string parameter uses the default
        /// ANSI marshalling of DllImport.
        /// </summary>
        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_CONNECT", CallingConvention = CallingConvention.StdCall)]
        public static extern int Connect(string lpcstrConnectionParamsString, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern int is_quik_connected(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void is_dll_connected_test(bool FinalPause)
        {
            // Makes no native call: with FinalPause true it blocks the calling thread for 5 × 1000
            // = 5000 ms, otherwise it returns at once.
            if (FinalPause)
                System.Threading.Thread.Sleep(1000 * 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[256];
            // Same pattern as IsQuikConnected with a 256-byte buffer; true only for
            // TRANS2QUIK_DLL_CONNECTED.
            return is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_DLL_CONNECTED;
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern int is_dll_connected(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_DISCONNECT", CallingConvention = CallingConvention.StdCall)]
        private static extern int disconnect(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        private static extern int send_sync_transaction(string lpstTransactionString, ref int pnReplyCode, ref int pdwTransId, ref ulong pnOrderNum, byte[] lpstrResultMessage, uint dwResultMessageSize, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int send_sync_transaction_test(string transactionStr, ref ulong OrderNum, ref int TransID)
        {
            int pnReplyCode = 0;
            int pnExtendedErrorCode = 0;
            var lpstrResultMessage = new byte[256];
            var lpstrErrorMessage = new byte[256];
            // OrderNum and TransID are passed by reference, so the native call writes the order
            // number and transaction id straight into the caller's variables; the reply code,
            // extended code and both 256-byte messages are dropped, and only the raw result code
            // comes back.
            return send_sync_transaction(transactionStr, ref pnReplyCode, ref TransID, ref OrderNum, lpstrResultMessage,
                (uint)lpstrResultMessage.Length, ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK", CallingConvention = CallingConvention.StdCall)]
        public static extern int set_transaction_reply_callback(transaction_reply_callback pfTransactionReplyCallback, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_async_transaction([MarshalAs(UnmanagedType.LPStr)] string transactionString, ref int nExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int send_async_transaction_test(string transactionString)
        {
            int nExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            // Only the result code reaches the caller; the error text written into the 1024-byte
            // buffer is discarded, so a caller wanting detail has to map the code itself, for
            // example with ResultToString.
            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            // The return code of disconnect is ignored and the buffer text is returned instead; if
            // nothing was written, the zeroed buffer decodes to an empty string.
            disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
            return ByteToString(lpstrErrorMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(IntPtr tradeDescriptor)
        {
            // The native function returns a pointer to ANSI text; PtrToStringAnsi copies it into a
            // managed string and yields null for a zero pointer. The other string accessors below
            // follow the same pattern.
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor));
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor));
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE", CallingConvention = CallingConvention.StdCall)]
        public static extern double TRANS2QUIK_TRANSACTION_REPLY_PRICE(IntPtr tradeDescriptor);

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY", CallingConvention = CallingConvention.StdCall)]
        public static extern long TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(IntPtr tradeDescriptor);

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE", CallingConvention = CallingConvention.StdCall)]
        public static extern long TRANS2QUIK_TRANSACTION_REPLY_BALANCE(IntPtr tradeDescriptor);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor));
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(IntPtr tradeDescriptor);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor));
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(IntPtr tradeDescriptor);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor));
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(IntPtr tradeDescriptor);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor));
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(IntPtr tradeDescriptor);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor));
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(IntPtr tradeDescriptor);

        public static int set_connection_status_callback(connection_status_callback pfConnectionStatusCallback, uint pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize)
        {
            // The code is taken by value and copied into a local for the by-ref native parameter,
            // so any value the library writes back never reaches the caller.
            uint extendedErrorCode = pnExtendedErrorCode;
            return set_connection_status_callback_impl(pfConnectionStatusCallback, ref extendedErrorCode, lpstrErrorMessage, dwErrorMessageSize);
        }

        [DllImport("TRANS2QUIK_1_64.DLL", EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK", CallingConvention = CallingConvention.StdCall)]
        private static extern int set_connection_status_callback_impl(connection_status_callback pfConnectionStatusCallback, ref uint pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ResultToString(int Result)
        {
            // A code defined in the Result enum becomes "TRANS2QUIK_" followed by the member name;
            // any other value yields an empty string rather than the number.
            return Enum.IsDefined(typeof(Trans2Quik1Bit64.Result), Result) ? "TRANS2QUIK_" + (Trans2Quik1Bit64.Result)Result : "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ByteToString(byte[] Str)
        {
            // Decodes the whole array as Windows-1251 and trims '\0' only at both ends: a
            // 1024-byte buffer holding a 5-byte message followed by 1019 zero bytes comes back as
            // 5 characters, while zero bytes inside the text stay. On .NET Core and later this
            // code page is available only after a code-pages encoding provider is registered.
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim('\0');
        }
    }
}
