/*
 * Exposes the native TRANS2QUIK_6_64.DLL API to managed code through StdCall P/Invoke declarations
 * plus thin wrappers. Each wrapper allocates its own zeroed byte buffer for the library's error
 * text and passes that buffer's length as the size. It then either compares the native return code
 * with one of the TRANS2QUIK_ constants or returns the code or the decoded text directly.
 * Descriptor accessors turn native ANSI string pointers from a transaction reply into managed
 * strings, and ResultToString and ByteToString turn codes and buffers into readable text.
 */
using System;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_6
{
	public static partial class Trans2Quik6Bit64
	{

		/// <summary>
		/// True only when the native call returns TRANS2QUIK_QUIK_CONNECTED (8); every other code,
		/// e.g. 6 or 1, gives false, and the extended error code and message are dropped.
		/// </summary>
		public static bool IsQuikConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_QUIK_CONNECTED;
        }

		/// <summary>
		/// Makes no native call: with FinalPause true it blocks the calling thread for 1000 * 5 =
		/// 5000 ms, otherwise it returns at once.
		/// </summary>
		public static void is_dll_connected_test(bool FinalPause)
        {
            if (FinalPause)
                System.Threading.Thread.Sleep(1000 * 5);
        }

		/// <summary>
		/// Same pattern as IsQuikConnected, but the expected code is TRANS2QUIK_DLL_CONNECTED (10)
		/// and the message buffer holds 256 bytes.
		/// </summary>
		public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[256];
            return is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_DLL_CONNECTED;
        }

		/// <summary>
		/// The native return code is ignored; only the message text is returned, and a buffer the
		/// library left all zero decodes to an empty string.
		/// </summary>
		public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
            return ByteToString(lpstrErrorMessage);
        }

		/// <summary>
		/// The native call fills OrderNum and TransID through the ref parameters; the reply code,
		/// extended error and both message buffers stay local, so the caller gets only the result
		/// code.
		/// </summary>
		public static int send_sync_transaction_test(string transactionStr, ref UInt64 OrderNum, ref int TransID)
        {
            int pnReplyCode = 0;
            int pnExtendedErrorCode = 0;
            var lpstrResultMessage = new byte[256];
            var lpstrErrorMessage = new byte[256];
            return send_sync_transaction(transactionStr, ref pnReplyCode, ref TransID, ref OrderNum, lpstrResultMessage,
                (uint)lpstrResultMessage.Length, ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

		//СЛУЖЕБНЫЕ ФУНКЦИИ ДЛЯ РАБОТЫ С КАЛЛБЭКОМ
		//Получение кода класса из calllback`a
		public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(System.IntPtr tradeDescriptor)
        {
            // PtrToStringAnsi copies the native string at the returned pointer into a new managed
            // string, and returns null if that pointer is zero.
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor));
        }

		/// <summary>
		/// Each accessor down to EXCHANGE_CODE has the same shape: it calls its _IMPL import with
		/// the reply descriptor and copies out the ANSI string.
		/// </summary>
		public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(System.IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor));
        }

		public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(System.IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor));
        }

		public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(System.IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor));
        }

		public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(System.IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor));
        }

		public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(System.IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor));
        }

		public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(System.IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor));
        }

		/// <summary>
		/// Returns only the immediate code; any error text the library writes into the 1024-byte
		/// buffer is discarded.
		/// </summary>
		public static int send_async_transaction_test(string transactionString)
        {
            int nExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

		//Перевод результирующего кода в читабельный вид
		public static string ResultToString(int Result)
        {
            // Enum.IsDefined accepts only values that are members of Result; a member gives
            // "TRANS2QUIK_" followed by its name, and any other value gives an empty string.
            return Enum.IsDefined(typeof(Trans2Quik6Bit64.Result), Result) ? "TRANS2QUIK_" + (Trans2Quik6Bit64.Result)Result : "";
        }

		//Перевод массива byte в строку
		public static string ByteToString(byte[] Str)
        {
            // Decodes the whole buffer with Windows code page 1251, then trims NUL characters from
            // both ends, e.g. bytes for "OK" followed by 1022 zeros give "OK".
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim('\0');
        }

		#region dll header

		/// <summary>
		/// Every DllImport in this class binds to this one library name.
		/// </summary>
		public const string DllName = "TRANS2QUIK_6_64.DLL";

		//Результирующие коды
		public const int TRANS2QUIK_SUCCESS = 0;
		/// <summary>
		/// Codes 8 to 11 are state answers rather than errors: IsQuikConnected expects 8 and
		/// IsDLLConnected expects 10.
		/// </summary>
		public const int TRANS2QUIK_FAILED = 1;
		public const int TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND = 2;
		public const int TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED = 3;
		/// <summary>
		/// QuikTerminal5.Connect treats this code the same as TRANS2QUIK_SUCCESS.
		/// </summary>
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
        /// The connection string is marshalled as ANSI by default; the byte array is passed as a
        /// pointer, so dwErrorMessageSize must not exceed its length.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_CONNECT", CallingConvention = CallingConvention.StdCall)]
        public static extern int Connect(
			string lpcstrConnectionParamsString,
			ref int pnExtendedErrorCode,
			byte[] lpstrErrorMessage,
			uint dwErrorMessageSize
		);

		// Проверяет установлена ли связь терминала QUIK с сервером?
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CallingConvention = CallingConvention.StdCall)]
		private static extern int is_quik_connected(
			ref int pnExtendedErrorCode,
			byte[] lpstrErrorMessage,
			uint dwErrorMessageSize
		);

		// Проверяет установлена ли связь библиотеки с терминалом QUIK?
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CallingConvention = CallingConvention.StdCall)]
		private static extern int is_dll_connected(
			ref int pnExtendedErrorCode,
			byte[] lpstrErrorMessage,
			uint dwErrorMessageSize
		);

		// Разрывает связь библиотеки с терминалом QUIK
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_DISCONNECT", CallingConvention = CallingConvention.StdCall)]
		private static extern int disconnect(
			ref int pnExtendedErrorCode,
			byte[] lpstrErrorMessage,
			uint dwErrorMessageSize
		);

		// Функция отправки синхронных транзинкций
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
		private static extern int send_sync_transaction(
			string lpstTransactionString,
			ref int pnReplyCode,
			ref int pdwTransId,
			ref UInt64 pnOrderNum,
			byte[] lpstrResultMessage,
			uint dwResultMessageSize,
			ref int pnExtendedErrorCode,
			byte[] lpstrErrorMessage,
			uint dwErrorMessageSize
		);

		// Регистрирует Callback-функцию приема ответа на отправленные транзакции
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK", CallingConvention = CallingConvention.StdCall)]
		public static extern int set_transaction_reply_callback(
			transaction_reply_callback pfTransactionReplyCallback,
			ref int pnExtendedErrorCode,
			byte[] lpstrErrorMessage,
			uint dwErrorMessageSize
		);

		// Функция отправки асинхронных транзакций
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
		public static extern int send_async_transaction(
			[MarshalAs(UnmanagedType.LPStr)] string transactionString,
			ref int nExtendedErrorCode,
			byte[] lpstrErrorMessage,
			uint dwErrorMessageSize
		);

		// Получение кода класса из calllback`a
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(System.IntPtr tradeDescriptor);

		/// <summary>
		/// Like the class-code import, it returns a pointer to a native string and is read through
		/// the matching wrapper above.
		/// </summary>
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(System.IntPtr tradeDescriptor);

		/// <summary>
		/// PRICE, QUANTITY and BALANCE return plain numbers, so they have no wrapper and are called
		/// directly with the descriptor.
		/// </summary>
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE", CallingConvention = CallingConvention.StdCall)]
		public static extern double TRANS2QUIK_TRANSACTION_REPLY_PRICE(System.IntPtr tradeDescriptor);

		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY", CallingConvention = CallingConvention.StdCall)]
		public static extern long TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(System.IntPtr tradeDescriptor);

		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE", CallingConvention = CallingConvention.StdCall)]
		public static extern long TRANS2QUIK_TRANSACTION_REPLY_BALANCE(System.IntPtr tradeDescriptor);

		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(System.IntPtr tradeDescriptor);

		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(System.IntPtr tradeDescriptor);

		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(System.IntPtr tradeDescriptor);

		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(System.IntPtr tradeDescriptor);

		[DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(System.IntPtr tradeDescriptor);

		// Регистрирует callback-функцию, которая будет информировать об изменении состояния подключения терминала
		public static int set_connection_status_callback(
	        connection_status_callback pfConnectionStatusCallback,
	        uint pnExtendedErrorCode,
	        byte[] lpstrErrorMessage,
	        uint dwErrorMessageSize
		)
		{
			// The extended error code comes in by value and is copied into a local for the ref
			// call, so whatever the library writes there is not returned to the caller.
			int extendedErrorCode = (int)pnExtendedErrorCode;
			return set_connection_status_callback_impl(pfConnectionStatusCallback, ref extendedErrorCode, lpstrErrorMessage, dwErrorMessageSize);
		}

		/// <summary>
		/// Kept private so that callers go through the wrapper that takes the error code by value.
		/// </summary>
		[DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK", CallingConvention = CallingConvention.StdCall)]
		private static extern int set_connection_status_callback_impl(
	        connection_status_callback pfConnectionStatusCallback,
	        ref int pnExtendedErrorCode,
	        byte[] lpstrErrorMessage,
	        uint dwErrorMessageSize
		);
#endregion
	}
}
