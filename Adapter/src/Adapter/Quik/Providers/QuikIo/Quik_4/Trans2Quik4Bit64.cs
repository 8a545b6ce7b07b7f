#undef DEBUG

using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_4
{
    /// <summary>
    /// Содержит функции для работы с  Trans2Quik.dll
    /// </summary>
    public static partial class Trans2Quik4Bit64
    {
        #region Константы для анализа результата, возвращаемого функцией int Connect::TRANS2QUIK_CONNECT
        
        /// <summary>
        /// Ошибок не возникло.
        /// </summary>
        public const int TRANS2QUIK_SUCCESS = 0x0000;

        /// <summary>
        /// Внутренняя ошибка библиотеки Trans2Quik.dll.
        /// </summary>
        public const int TRANS2QUIK_FAILED = 0x0001;

        /// <summary>
        /// QUIK не найден. Запустите терминал QUIK.
        /// </summary>
        public const int TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND = 0x0002;

        /// <summary>
        /// Версия библиотеки Trans2Quik.dll не поддерживается этой версией QUIK. Необходим терминал QUIK новее версии 6.3.5.3.
        /// </summary>
        public const int TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED = 0x0003;

        /// <summary>
        /// Уже есть установленное соединение с терминалом QUIK.
        /// Попытка установить новое соединение с терминалом QUIK приведет к завершению текущего соединения.
        /// </summary>
        public const int TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK = 0x0004;

        /// <summary>
        /// Параметры подключения, указанные в первом параметре функции , некорректны.
        /// Требуется перепроверить и исправить при необходимости. 
        /// При возникновении этой ошибки, в параметре plsExtendedErrorCode всегда возвращается TRANS2QUIK_FAILED
        /// </summary>
        public const int TRANS2QUIK_WRONG_SYNTAX = 0x0005;

        /// <summary>
        /// Попытка выполнить действие, требующее соединения с терминалом QUIK.
        /// </summary>
        public const int TRANS2QUIK_QUIK_NOT_CONNECTED = 0x0006;

        /// <summary>
        /// Попытка выполнить действие, требующее соединения с сервером, до вызова функции Connect::TRANS2QUIK_CONNECT.
        /// </summary>
        public const int TRANS2QUIK_DLL_NOT_CONNECTED = 0x0007;

        /// <summary>
        /// Если вы использовали функцию TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK для регистрации обработчика события,
        /// контролирующего соединение между Quik и библиотекой  и обработчик был  вызван с кодом  TRANS2QUIK_QUIK_CONNECTED.
        /// </summary>
        public const int TRANS2QUIK_QUIK_CONNECTED = 0x0008;

        /// <summary>
        /// Если вы использовали функцию TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK для регистрации обработчика события,
        /// контролирующего соединение между Quik и библиотекой  и обработчик был  вызван с кодом  TRANS2QUIK_QUIK_DISCONNECTED.
        /// </summary>
        public const int TRANS2QUIK_QUIK_DISCONNECTED = 0x0009;

        /// <summary>
        /// Устаревший, более не используется.
        /// </summary>
        public const int TRANS2QUIK_DLL_CONNECTED = 0x000A;

        /// <summary>
        /// Устаревший, более не используется.
        /// </summary>
        public const int TRANS2QUIK_DLL_DISCONNECTED = 0x000B;

        /// <summary>
        /// Библиотека Trans2Quik.dll не может создать внутренний объект (выделить память).
        /// </summary>
        public const int TRANS2QUIK_MEMORY_ALLOCATION_ERROR = 0x000C;

        /// <summary>
        /// Была передана библиотеке Trans2Quik.dll несуществующий хэндл  
        /// (идентификатор устанавливаемого соединения или callback-функции). 
        /// Требуется перепроверить корректность переданных в функции хэндлов соединений и callback-функций.
        /// </summary>
        public const int TRANS2QUIK_WRONG_CONNECTION_HANDLE = 0x000D;

        /// <summary>
        /// Были переданы некорректные параметры в функцию библиотеки Trans2Quik.dll.
        /// Требуется перепроверить параметры, передаваемые в функцию.
        /// </summary>
        public const int TRANS2QUIK_WRONG_INPUT_PARAMS = 0x000E;

        #endregion

        #region Изменение имен функций

        /// <summary>
        /// All DllImport entries below resolve against this name, so the 64-bit library must be
        /// loadable from the process search path. A 64-bit library can only load into a 64-bit
        /// process. In a 32-bit or AnyCPU-prefer-32-bit build, the first call fails with
        /// BadImageFormatException rather than returning an error code.
        /// </summary>
        public const string DllName = "TRANS2QUIK_4_64.DLL";

        // Для TRANS2QUIK_4_64
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_CONNECT", CallingConvention = CallingConvention.StdCall)]
        public static extern int Connect
        (
            [MarshalAs(UnmanagedType.LPStr)] string lpcstrConnectionParamsString,
            ref Int32 pnExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );

        #endregion

        #region Функции, предоставляемые библиотекой Trans2Quik.dll. Описание каждой функции приведено с момента реализации функции

        // Для TRANS2QUIK_4_64
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 is_quik_connected
        (
            ref Int32 pnExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );

        // Для TRANS2QUIK_4_64
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 is_dll_connected
        (
            ref Int32 pnExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );


        [DllImport(DllName, EntryPoint = "TRANS2QUIK_DISCONNECT", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 disconnect
        (
            ref Int32 pnExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );

        // Для TRANS2QUIK_4_64
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 send_sync_transaction
        (
            [MarshalAs(UnmanagedType.LPStr)] string lpstTransactionString,
            ref Int32 pnReplyCode,
            ref Int32 pdwTransId,
            ref UInt64 pnOrderNum, // !!! здесь модификатор ulong
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrResultMessage,
            UInt32 dwResultMessageSize,
            ref Int32 pnExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );


        /// <summary>
        /// Установить callback-функцию, получения транзакций в формате 2.
        /// </summary>
        /// <param name="pfTransactionReplyCallback"> Зарегистрированная функция обратного вызова, котороя будет
        /// вызвана при получении ответа на транзакцию.
        /// Для удаления маршрутизации ответов контролера транзакций необходимо вызвать функцию
        /// transaction_reply_callback с параметром IntPtr.Zero.
        /// </param>
        /// <param name="pnExtendedErrorCode"> Расширенный код ошибки - используется в случае, если функция вернула код
        /// ошибки (отличный от TRANS2QUIK_SUCCESS).</param>
        /// <param name="lpstrErrorMessage">Сообщение об ошибке в случае, если функция вернула код ошибки (отличный
        /// от TRANS2QUIK_SUCCESS). Если в этом параметре возвращается null - аллоцируется incoming-буфер,
        /// размером указанным в dwErrorMessageSize). Размер в байтах.</param>
        /// <param name="dwErrorMessageSize">Размер буфера, выделенного под сообщение об ошибке (lpstrErrorMessage).
        /// Если функция возвращает ошибку, что был передан слишком короткий буфер - необходимо выделить буфер
        /// размером не менее этого, в идеале выделить 1KB.</param>
        /// <returns>Результат выполнения функции.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 set_transaction_reply_callback
        (
            transaction_reply_callback pfTransactionReplyCallback,
            ref Int32 pnExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );


        /// <summary>
        /// Отправить асинхронную транзакцию на сервер.
        /// </summary>
        /// <param name="transactionString"> Строка транзакции, отправляемая на сервер.</param>
        /// <param name="nExtendedErrorCode">Расширенный код ошибки - используется в случае, если функция вернула код
        /// ошибки (отличный от TRANS2QUIK_SUCCESS).</param>
        /// <param name="lpstrErrorMessage">Сообщение об ошибке в случае, если функция вернула код ошибки (отличный
        /// от TRANS2QUIK_SUCCESS). Если в этом параметре возвращается null - аллоцирован incoming-буфер,
        /// размером указанным в dwErrorMessageSize). Размер в байтах.</param>
        /// <param name="dwErrorMessageSize">Размер буфера, выделенного под сообщение об ошибке (lpstrErrorMessage). Если функция возвращает ошибку, что был передан
        /// слишком короткий буфер - необходимо выделить буфер размером не менее этого,
        /// в идеале выделить 1KB.</param>
        /// <returns>Результат выполнения функции.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 send_async_transaction
        (
            [MarshalAs(UnmanagedType.LPStr)]
            string transactionString,
            ref Int32 nExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );

        /// <summary>
        /// Получить CLASSCODE инструмента из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Указатель на строку с кодом класса инструмента.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить TICKER инструмента из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Указатель на строку с тикером инструмента.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить PRICE инструмента из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Цена инструмента, указанная в транзакции.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE", CallingConvention = CallingConvention.StdCall)]
        public static extern Double TRANS2QUIK_TRANSACTION_REPLY_PRICE(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить QUANTITY инструмента из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Количество инструмента, выставленное в транзакции .</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY", CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить BALANCE из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Баланс (значение из колонки Сделки->Остаток). Баланс является остатком (в лотах)
        /// после обработки данной транзакции.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE", CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 TRANS2QUIK_TRANSACTION_REPLY_BALANCE(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить FIRMID из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Указатель на строку с FIRMID.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить ACCOUNT из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Торговый счет.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить CLIENTCODE из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Код клиента</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить BROKERREF из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Комментарий к заявке (поле BROKERREF).</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Получить EXCHANGE_CODE из кэша ответа на транзакцию.
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор, который был передан в вашу callback-функцию
        /// transaction_reply_callback.</param>
        /// <returns>Код биржи.</returns>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Установить callback-функцию, котороя будет вызываться при 
        /// установлении либо разрыве соединения терминала QUIK с сервером:
        /// Для удаления маршрутизации событий, контролирующих соединение терминала QUIK с сервером,
        /// необходимо вызвать функцию TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK c параметром pfConnectionStatusCallback,
        /// установленным в NULL.
        /// </summary>
        /// <param name="pfConnectionStatusCallback">Зарегистрированная функция обратного вызова.</param>
        /// <param name="pnExtendedErrorCode">Расширенный код ошибки - используется в случае,
        /// если функция вернула код ошибки (отличный от  TRANS2QUIK_SUCCESS).</param>
        /// <param name="lpstrErrorMessage">Сообщение об ошибке в случае,
        /// если функция вернула код ошибки (отличный от TRANS2QUIK_SUCCESS).</param>
        /// <param name="dwErrorMessageSize">Размер буфера, выделенного под сообщение об ошибке (lpstrErrorMessage).
        /// Если функция возвращает ошибку, что был передан слишком короткий буфер - необходимо выделить
        /// буфер размером не менее этого, в идеале выделить 1KB.</param>
        /// <returns>Результат выполнения функции.</returns>
        public static Int32 set_connection_status_callback
        (
            connection_status_callback pfConnectionStatusCallback,
            UInt32 pnExtendedErrorCode,
            byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        )
        {
            Int32 extendedErrorCode = unchecked((Int32)pnExtendedErrorCode);
            return set_connection_status_callback_native(pfConnectionStatusCallback, ref extendedErrorCode, lpstrErrorMessage, dwErrorMessageSize);
        }

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 set_connection_status_callback_native
        (
            connection_status_callback pfConnectionStatusCallback,
            ref Int32 pnExtendedErrorCode,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] lpstrErrorMessage,
            UInt32 dwErrorMessageSize
        );
        #endregion

        // выполняется при первом обращении к классу
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Trans2Quik4Bit64()
        {
            // The static constructor runs once, before the first access to any member of this
            // class, so anything Initialize does happens ahead of the first native call.
            // Initialize has an empty body, so this call currently has no effect. An exception
            // thrown here would surface as a TypeInitializationException and leave every member of
            // the class unusable for the rest of the process.
            Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsQuikConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_QUIK_CONNECTED;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void is_dll_connected_test(bool FinalPause)
        {
            if (FinalPause)
                System.Threading.Thread.Sleep(1000 * 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[256];
            return is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_DLL_CONNECTED;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
            return ByteToString(lpstrErrorMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int send_sync_transaction_test(string transactionStr, ref UInt64 OrderNum, ref int TransID)
        {
            int pnReplyCode = 0;
            int pnExtendedErrorCode = 0;
            var lpstrResultMessage = new byte[256];
            var lpstrErrorMessage = new byte[256];
            return send_sync_transaction(transactionStr, ref pnReplyCode, ref TransID, ref OrderNum, lpstrResultMessage,
                (uint)lpstrResultMessage.Length, ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE (IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int send_async_transaction_test(string transactionString)
        {
            int nExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ResultToString(int Result)
        {
            return Enum.IsDefined(typeof(Trans2Quik4Bit64.Result), Result) ? "TRANS2QUIK_" + (Trans2Quik4Bit64.Result)Result : "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ByteToString(Byte[] Str)
        {
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim('\0');
        }

        /// <summary>
        /// The body is empty and is called only from the static constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        /// <summary>
        /// This always returns true, so the result does not depend on the native connection state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsConnectionAlive()
        {
            return true;
        }

        /// <summary>
        /// This always returns true and takes no input, so it cannot distinguish a success code
        /// from a failure code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsResultValid()
        {
            return true;
        }

        /// <summary>
        /// This always returns null for any Int32 result, so callers receive no mapped value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertResultCode(Int32 Result)
        {
            return null;
        }

        /// <summary>
        /// The body is empty, so all three arguments are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportSuccess(object a, object b, object c)
        {
        }

        /// <summary>
        /// This always returns null. Any target obtained here cannot be dereferenced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReportTarget()
        {
            return null;
        }

        /// <summary>
        /// The body is empty, so the argument is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportFailure(object a)
        {
        }

        /// <summary>
        /// This always returns null for any argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFailureDetails(object a)
        {
            return null;
        }

        /// <summary>
        /// The body is empty, so all four arguments are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportTerminalNotFound(object a, object b, object c, object d)
        {
        }

        /// <summary>
        /// This always returns null for any argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTerminalDetails(object a)
        {
            return null;
        }

        /// <summary>
        /// The body is empty, so both arguments are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportVersionMismatch(object a, object b)
        {

        }

        /// <summary>
        /// This always returns null. The IntPtr argument is neither read nor dereferenced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVersionDetails(IntPtr a)
        {
            return null;
        }

        /// <summary>
        /// This always returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVersionPrefix()
        {
            return null;
        }

        /// <summary>
        /// This always returns null, whatever the two Int32 values are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReportUnknownResult(object a, object b, Int32 c, Int32 d)
        {
            return null;
        }
    }
}
