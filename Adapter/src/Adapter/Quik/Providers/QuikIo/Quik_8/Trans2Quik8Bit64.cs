/*
 * Declares P/Invoke bindings to the TRANS2QUIK native library for a version 8 terminal, all using
 * the stdcall convention against the single DLL named in DllName. Most bindings report failure
 * three ways: an int result code that is compared with the constants below, an extended error code
 * written through a ref parameter, and text written into a caller-allocated byte buffer whose size
 * is passed alongside it. A connection is opened with Connect before callbacks are registered or
 * transactions are sent, and the accessor imports then read fields from the reply descriptor
 * handed to the transaction reply callback.
 */
using System;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_8
{
    /// <summary>
    /// Represent class for exploring terminal QUIK of version 8.
    /// </summary>
    public static partial class Trans2Quik8Bit64
    {
        /// <summary>
        /// Every import resolves against this name when it is first called, so a missing or
        /// mismatched DLL surfaces as a load exception on that call rather than when the class is
        /// first touched.
        /// </summary>
        public const string DllName = @"TRANS2QUIK_8_64.DLL";
        #region Results
        /// <summary>
        /// Zero is the only value that means the call fully succeeded; every other code, including
        /// the informational ones further down, has to be handled explicitly by the caller.
        /// </summary>
        public const int TRANS2QUIK_SUCCESS = 0;
        public const int TRANS2QUIK_FAILED = 1;
        /// <summary>
        /// Returned by Connect when the path in the connection string does not lead to a running
        /// terminal.
        /// </summary>
        public const int TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND = 2;
        public const int TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED = 3;
        /// <summary>
        /// After Connect returns this code the link is still usable, so a caller should count it as
        /// connected together with TRANS2QUIK_SUCCESS, as QuikTerminal7 does with its own binding.
        /// </summary>
        public const int TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK = 4;
        public const int TRANS2QUIK_WRONG_SYNTAX = 5;
        /// <summary>
        /// These two values, together with DLL_NOT_CONNECTED, tell a caller which link failed: the
        /// DLL's link to the terminal, or the terminal's own onward connection.
        /// </summary>
        public const int TRANS2QUIK_QUIK_NOT_CONNECTED = 6;
        public const int TRANS2QUIK_DLL_NOT_CONNECTED = 7;
        /// <summary>
        /// Codes 8 through 11 describe connection states rather than failures, so a connection
        /// check or a status event is compared against them instead of against TRANS2QUIK_SUCCESS.
        /// </summary>
        public const int TRANS2QUIK_QUIK_CONNECTED = 8;
        public const int TRANS2QUIK_QUIK_DISCONNECTED = 9;
        public const int TRANS2QUIK_DLL_CONNECTED = 10;
        public const int TRANS2QUIK_DLL_DISCONNECTED = 11;
        /// <summary>
        /// Reported when the library cannot allocate memory for the request; the request does not
        /// take effect.
        /// </summary>
        public const int TRANS2QUIK_MEMORY_ALLOCATION_ERROR = 12;
        public const int TRANS2QUIK_WRONG_CONNECTION_HANDLE = 13;
        /// <summary>
        /// Returned when the arguments passed in are rejected, for example a transaction string the
        /// library cannot accept.
        /// </summary>
        public const int TRANS2QUIK_WRONG_INPUT_PARAMS = 14;
        #endregion

        #region Methods
        /// <summary>
        /// Connect with terminal
        /// </summary>
        /// <param name="lpcstrConnectionParamsString"></param>
        /// <param name="pnExtendedErrorCode"></param>
        /// <param name="lpstrErrorMessage"></param>
        /// <param name="dwErrorMessageSize"></param>
        /// <returns></returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, 
            EntryPoint = "TRANS2QUIK_CONNECT")]
        public static extern int Connect(string lpcstrConnectionParamsString, ref Int32 pnExtendedErrorCode,
                        byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);

        /// <summary>
        /// Идет ли соединение с терминалом
        /// </summary>
        /// <param name="pnExtendedErrorCode"></param>
        /// <param name="lpstrErrorMessage"></param>
        /// <param name="dwErrorMessageSize"></param>
        /// <returns></returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED")]
        private static extern int is_quik_connected(ref Int32 pnExtendedErrorCode,
                        byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);
        // Детектор соединения DLL:
        // Эта функция позволяет проверить, установлено ли соединение DLL
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, 
            EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED")]
        private static extern int is_dll_connected(ref Int32 pnExtendedErrorCode,
                        byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);

        /// <summary>
        /// Отключение от терминала
        /// </summary>
        /// <param name="pnExtendedErrorCode"></param>
        /// <param name="lpstrErrorMessage"></param>
        /// <param name="dwErrorMessageSize"></param>
        /// <returns></returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "TRANS2QUIK_DISCONNECT")]
        private static extern int disconnect(ref Int32 pnExtendedErrorCode,
                        byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);

        /// <summary>
        /// Отправка и получение сообщения
        /// </summary>
        /// <param name="lpstTransactionString"></param>
        /// <param name="pnReplyCode"></param>
        /// <param name="pdwTransId"></param>
        /// <param name="pnOrderNum"></param>
        /// <param name="lpstrResultMessage"></param>
        /// <param name="dwResultMessageSize"></param>
        /// <param name="pnExtendedErrorCode"></param>
        /// <param name="lpstrErrorMessage"></param>
        /// <param name="dwErrorMessageSize"></param>
        /// <returns></returns>
        [DllImport(Trans2Quik8Bit64.DllName, CallingConvention = CallingConvention.StdCall, 
            EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION")]
        private static extern int send_sync_transaction(string lpstTransactionString, ref Int32 pnReplyCode, ref Int32 pdwTransId,
                        ref UInt64 pnOrderNum, byte[] lpstrResultMessage, UInt32 dwResultMessageSize,
                        ref Int32 pnExtendedErrorCode, byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);

        /// <summary>
        /// Устанавливает callback-функцию ответов на транзакции
        /// </summary>
        /// <param name="pfTransactionReplyCallback"></param>
        /// <param name="pnExtendedErrorCode"></param>
        /// <param name="lpstrErrorMessage"></param>
        /// <param name="dwErrorMessageSize"></param>
        /// <returns></returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK")]
        public static extern int set_transaction_reply_callback(
                               transaction_reply_callback pfTransactionReplyCallback,
                        ref Int32 pnExtendedErrorCode, byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);

        /// <summary>
        /// Отправка транзакции. 
        /// </summary>
        /// <param name="transactionString"></param>
        /// <param name="nExtendedErrorCode"></param>
        /// <param name="lpstrErrorMessage"></param>
        /// <param name="dwErrorMessageSize"></param>
        /// <returns></returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, 
            EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION")]
        public static extern int send_async_transaction([MarshalAs(UnmanagedType.LPStr)] string transactionString,
                        ref Int32 nExtendedErrorCode, byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);

        /// <summary>
        /// Takes the descriptor pointer delivered to the transaction reply callback and returns a
        /// pointer to an unmanaged ANSI string, not a managed string, so the caller must convert
        /// it, for instance with Marshal.PtrToStringAnsi; the other _IMPL imports below follow the
        /// same rule.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Like the class code accessor, returns an unmanaged string pointer that has to be
        /// converted before use.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Returns the price as a double directly, so unlike the _IMPL string accessors the result
        /// needs no conversion.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE")]
        public static extern Double TRANS2QUIK_TRANSACTION_REPLY_PRICE(IntPtr tradeDescriptor);

        /// <summary>
        /// Quantity is returned as a 64-bit integer; keep the Int64 return type so the value is not
        /// truncated on the managed side.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY")]
        public static extern Int64 TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(IntPtr tradeDescriptor);

        /// <summary>
        /// Balance is also a 64-bit integer read from the same reply descriptor.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE")]
        public static extern Int64 TRANS2QUIK_TRANSACTION_REPLY_BALANCE(IntPtr tradeDescriptor);

        /// <summary>
        /// Returns a string pointer; reading it with a wrong or stale descriptor gives undefined
        /// native behaviour.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Account code, read from the reply descriptor as an unmanaged string pointer.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Client code, returned as a string pointer that must be converted with the same
        /// marshalling as the other _IMPL accessors.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Broker reference, returned as an unmanaged string pointer.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Exchange code accessor, the last of the reply descriptor fields; like the other _IMPL
        /// imports it returns a pointer that the caller converts to text.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Устанавливает callback-функцию пересоединения
        /// </summary>
        /// <param name="pfConnectionStatusCallback"></param>
        /// <param name="pnExtendedErrorCode"></param>
        /// <param name="lpstrErrorMessage"></param>
        /// <param name="dwErrorMessageSize"></param>
        /// <returns></returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK")]
        public static extern int set_connection_status_callback(
                               connection_status_callback pfConnectionStatusCallback,
                        ref Int32 pnExtendedErrorCode, byte[] lpstrErrorMessage, UInt32 dwErrorMessageSize);

        #endregion
    }
}
