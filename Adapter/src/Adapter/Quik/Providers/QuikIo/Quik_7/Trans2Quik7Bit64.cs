/*
 * Declares P/Invoke bindings to the 64-bit TRANS2QUIK 7 library and wrappers around them. The raw
 * imports use the StdCall convention, return an integer result code and write error text into a
 * caller-sized byte buffer. The wrappers allocate those buffers and compare the code against the
 * constants below, returning a bool, a string or the bare code. Reply-descriptor getters return
 * native pointers that the string wrappers read as ANSI text. ResultToString and ByteToString turn
 * codes and buffers into readable messages.
 */
using System;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_7 {
  public static partial class Trans2Quik7Bit64 {

    //===========================
    // Конstants
    //===========================
        /// <summary>
        /// Версия временной ветки dll64
        /// </summary>
    public const string DllName = "TRANS2QUIK_7_64.DLL";

    #region Описание констант времменных файлов
    /// <summary>
    /// Константы временной ветки dll64
    /// </summary>
    public const int TRANS2QUIK_SUCCESS = 0;
    /// <summary>
    /// IsQuikConnected and IsDLLConnected compare results against TRANS2QUIK_QUIK_CONNECTED and
    /// TRANS2QUIK_DLL_CONNECTED, and every other value, failures included, reads as not connected.
    /// </summary>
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
    #endregion

        #region Методы библиотеки
        #region Методы соединения
        /// <summary>
        /// The connection string is marshaled as ANSI, the DllImport default. dwErrorMessageSize
        /// tells the library how large lpstrErrorMessage is, so it has to equal the array length,
        /// as the wrappers below ensure.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_CONNECT", CallingConvention = CallingConvention.StdCall)]
    public static extern int Connect(String lpcstrConnectionParamsString, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize );

    /// <summary>
    /// Private; reached only through IsQuikConnected.
    /// </summary>
    [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CallingConvention = CallingConvention.StdCall)]
    private static extern int is_quik_connected(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

    /// <summary>
    /// Private; reached only through IsDLLConnected.
    /// </summary>
    [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CallingConvention = CallingConvention.StdCall)]
    private static extern int is_dll_connected(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

    /// <summary>
    /// Private; reached only through DisconnectResult, which discards its return code.
    /// </summary>
    [DllImport(DllName, EntryPoint = "TRANS2QUIK_DISCONNECT", CallingConvention = CallingConvention.StdCall)]
    private static extern int disconnect(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

    /// <summary>
    /// Private; send_sync_transaction_test supplies the buffers and the local reply and error
    /// variables.
    /// </summary>
    [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
    private static extern int send_sync_transaction(String lpstTransactionString, ref int pnReplyCode, ref int pdwTransId, ref ulong pnOrderNum, byte[] lpstrResultMessage, uint dwResultMessageSize, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

    /// <summary>
    /// The marshaled function pointer stays valid only while the managed delegate is reachable, so
    /// callers must hold a reference for as long as the library may call it.
    /// </summary>
    [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK", CallingConvention = CallingConvention.StdCall)]
    public static extern int set_transaction_reply_callback(transaction_reply_callback pfTransactionReplyCallback, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

    /// <summary>
    /// Unlike Connect, the transaction string carries an explicit LPStr attribute. The return value
    /// is only the immediate code for the send.
    /// </summary>
    [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
    public static extern int send_async_transaction([MarshalAs(UnmanagedType.LPStr)] String transactionString, ref int nExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

    /// <summary>
    /// Takes the extended error code by value and copies it into a local so that the native ref
    /// parameter has storage. Whatever the library writes back there is dropped.
    /// </summary>
    public static int set_connection_status_callback(
      connection_status_callback pfConnectionStatusCallback, uint pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize) {
      int extendedErrorCode = (int)pnExtendedErrorCode;
      return set_connection_status_callback_native(pfConnectionStatusCallback, ref extendedErrorCode, lpstrErrorMessage, dwErrorMessageSize);
    }

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK", CallingConvention = CallingConvention.StdCall)]
    private static extern int set_connection_status_callback_native(
      connection_status_callback pfConnectionStatusCallback, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);
    #endregion
    #region Методы получения реквизитов сделок
    /// <summary>
    /// Reply-descriptor getters. The _IMPL imports return pointers to ANSI text, which the string
    /// methods further down wrap. Price, quantity and balance come back as plain numbers.
    /// </summary>
    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE", CallingConvention = CallingConvention.StdCall)]
    public extern static nint TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE", CallingConvention = CallingConvention.StdCall)]
    public extern static nint TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE", CallingConvention = CallingConvention.StdCall)]
    public extern static double TRANS2QUIK_TRANSACTION_REPLY_PRICE(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY", CallingConvention = CallingConvention.StdCall)]
    public extern static long TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE", CallingConvention = CallingConvention.StdCall)]
    public extern static long TRANS2QUIK_TRANSACTION_REPLY_BALANCE(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID", CallingConvention = CallingConvention.StdCall)]
    public extern static nint TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT", CallingConvention = CallingConvention.StdCall)]
    public extern static nint TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE", CallingConvention = CallingConvention.StdCall)]
    public extern static nint TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF", CallingConvention = CallingConvention.StdCall)]
    public extern static nint TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(nint tradeDescriptor);

    [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE", CallingConvention = CallingConvention.StdCall)]
    public extern static nint TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(nint tradeDescriptor);
    #endregion
    #endregion
    #region Результатные методы. Функции обертки Методов баблиотеки
    #region Методы соединения
    /// <summary>
    /// Allocates a fresh 1024-byte buffer on each call and discards the error code and text. Any
    /// result other than TRANS2QUIK_QUIK_CONNECTED gives false, a failure code included.
    /// </summary>
    public static bool IsQuikConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_QUIK_CONNECTED;
        }

      /// <summary>
      /// Makes no native call. With FinalPause it blocks the calling thread for 5000 ms; otherwise
      /// it returns at once.
      /// </summary>
      public static void is_dll_connected_test(bool FinalPause)
        {
            if (FinalPause)
                System.Threading.Thread.Sleep(1000 * 5);
        }

        /// <summary>
        /// Same pattern as IsQuikConnected but with a 256-byte buffer; only
        /// TRANS2QUIK_DLL_CONNECTED gives true.
        /// </summary>
        public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[256];
            return is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_DLL_CONNECTED;
        }

    /// <summary>
    /// The native result code is ignored, so callers can tell success from failure only by the
    /// returned text. If the library writes nothing, the zero-filled buffer decodes to an empty
    /// string.
    /// </summary>
    public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
            return ByteToString(lpstrErrorMessage);
        }
    #endregion
    #region Методы заключения сделок
    /// <summary>
    /// OrderNum and TransID go straight to the native call by reference, so the caller sees the
    /// values the library writes. The reply code, result message and error text stay local and are
    /// lost, so only the returned code remains.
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
    #endregion
    #region Методы получения реквизитов сделок
    /// <summary>
    /// Marshal.PtrToStringAnsi returns null for a zero pointer, so each of these wrappers yields
    /// null when the library returns one.
    /// </summary>
    public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(nint tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor));
        }

    public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(nint tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor));
        }

    public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(nint tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor));
        }

    public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(nint tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor));
        }

    public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(nint tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor));
        }

    public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(nint tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor));
        }

    public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(nint tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor));
        }
    #endregion
    #endregion
    #region Методы асинхронной отправки транзакций
    /// <summary>
    /// Asynchronous counterpart of send_sync_transaction_test. It allocates a 1024-byte error
    /// buffer on each call, discards it afterwards and returns only the immediate code.
    /// </summary>
    public static int send_async_transaction_test(string transactionString)
        {
            int nExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

    #endregion
    #region Приватные методы

    /// <summary>
    /// Enum.IsDefined guards the cast, so a code with no Result member maps to an empty string
    /// rather than a bare number. A defined code yields its member name prefixed with TRANS2QUIK_.
    /// </summary>
    public static string ResultToString(int Result)
        {
            return Enum.IsDefined(typeof(Trans2Quik7Bit64.Result), Result) ? "TRANS2QUIK_" + (Trans2Quik7Bit64.Result)Result : "";
        }

    public static string ByteToString(byte[] Str)
        {
            // Decodes the whole buffer with code page 1251 and trims NUL characters from both
            // ends. A 1024-byte buffer holding a 12-byte message comes back as 12 characters,
            // while NULs inside the text are kept.
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim('\0');
        }
    #endregion
  }
}
