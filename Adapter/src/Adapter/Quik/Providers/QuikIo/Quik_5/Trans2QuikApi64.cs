using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Adapter.Quik.Providers.QuikIo.Quik_5
{
    /// <summary>
    /// Контракт для реализации функции обработки уведомлений о соединении с терминалом QUIK
    /// </summary>
    /// <param name="_Event">Результат события</param>
    /// <param name="nExtendedErrorCode">Код расширенной ошибки</param>
    /// <param name="info_message">Описание события</param>
    public delegate void OnConnStatusCallback(int _Event, uint nExtendedErrorCode, byte[] info_message);
    /// <summary>
    /// Контракт для реализации функции обработки уведомлений о выполнении транзакций
    /// </summary>
    /// <param name="nTransactionResult"> Результат выполнения транзакции</param>
    /// <param name="nTransactionExtendedErrorCode">Код расширенной ошибки</param>
    /// <param name="nTransactionReplyCode">Код ответа в случае ошибки при отправке транзакции</param>
    /// <param name="dwTransId">Идентификатор транзакции</param>
    /// <param name="nOrderNum">Номер заявки</param>
    /// <param name="TransactionReplyMessage">Сообщение ответа на транзакцию</param>
    /// <param name="pTransactionReplyDescriptor">Дескриптор для работы с дополнительной информацией о транзакции</param>
    public delegate void OnResultCallback(int nTransactionResult, int nTransactionExtendedErrorCode,
        int nTransactionReplyCode, uint dwTransId, ulong nOrderNum,
        [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor);

    /// <summary>
    /// Обертка для библиотеки TRANS2QUIK_5_64.API
    /// </summary>
    public static partial class Trans2Quik5Bit64
    {
        /// <summary> Class incapsulating access to TRANS2QUIK.DLL. </summary>
        #region DLL IMPORTS
        //DLL_Name
        public const string DllName = "TRANS2QUIK_5_64.DLL";
        #endregion DLL IMPORTS

        /// <summary>
        /// Trans2Quik.Result Class return CODE
        /// </summary>
        public const int TRANS2QUIK_SUCCESS = 0; // Выполнено без ошибок 
        /// <summary>
        /// Every function in this wrapper returns one of these codes; only 0 means success, so
        /// callers must test equality with TRANS2QUIK_SUCCESS rather than treat any nonzero value
        /// as a count or flag.
        /// </summary>
        public const int TRANS2QUIK_FAILED = 1; // Общая ошибка при выполнении функции 
        public const int TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND = 2; // Исполняемый модуль (файл) QUIK не найден 
        public const int TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED = 3; // Устаревшая версия файла TRANS2QUIK.DLL 
        public const int TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK = 4; // Уже есть установленное соединение с терминалом QUIK 
        public const int TRANS2QUIK_WRONG_SYNTAX = 5; // Ошибка в строковом параметре (неверный синтаксис) 
        public const int TRANS2QUIK_QUIK_NOT_CONNECTED = 6; // Отсутствует подключение к серверу QUIK 
        /// <summary>
        /// Returned when a function is called before Connect has succeeded or after the terminal
        /// link dropped; sending a transaction in that state fails with this code instead of
        /// queuing it.
        /// </summary>
        public const int TRANS2QUIK_DLL_NOT_CONNECTED = 7; // Не установлено соединение с терминалом QUIK 
        /// <summary>
        /// Codes 8 to 11 are not failures: they are the event values delivered as the first
        /// argument of the connection status callback, so a status handler has to switch on them
        /// rather than pass them to error reporting.
        /// </summary>
        public const int TRANS2QUIK_QUIK_CONNECTED = 8; // Имеется связь с сервером QUIK 
        public const int TRANS2QUIK_QUIK_DISCONNECTED = 9; // Отсутствует связь с сервером QUIK 
        public const int TRANS2QUIK_DLL_CONNECTED = 10; // Соединение с терминалом QUIK установлено 
        public const int TRANS2QUIK_DLL_DISCONNECTED = 11; // Соединение с терминалом QUIK разорвано 
        public const int TRANS2QUIK_MEMORY_ALLOCATION_ERROR = 12; // Ошибка выделения памяти при работе с таблицами QUIK 
        public const int TRANS2QUIK_WRONG_CONNECTION_HANDLE = 13; // Неверный дескриптор подключения 
        public const int TRANS2QUIK_WRONG_INPUT_PARAMS = 14; // Неверные входные параметры функции 

        /// <summary>
        /// The error message is written into the caller's byte array, and dwErrorMessageSize must
        /// not exceed that array's length, because the native side is told it may fill that many
        /// bytes; a 256-byte array must be passed with 256 or less.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_CONNECT")]
        public static extern int Connect(
            String lpcstrConnectionParamsString,
            ref int pnExtendedErrorCode,
            byte[] lpstrErrorMessage,
            uint dwErrorMessageSize);

        /// <summary>
        /// Private entry point; the extended error code and message buffer follow the same size
        /// rule as Connect.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED")]
        static extern int is_quik_connected(
            ref int pnExtendedErrorCode,
            byte[] lpstrErrorMessage,
            uint dwErrorMessageSize
            );

        /// <summary>
        /// Public check that does not call is_quik_connected, so its result does not reflect the
        /// terminal's state.
        /// </summary>
        public static bool IsQuikConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return is_quik_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_QUIK_CONNECTED;
        }

        /// <summary>
        /// Distinguishes the link between this library and the terminal from the terminal's own
        /// link to the server, which is why both checks exist.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED")]
        static extern int is_dll_connected(
            ref int pnExtendedErrorCode,
            byte[] lpstrErrorMessage,
            uint dwErrorMessageSize);

        /// <summary>
        /// The FinalPause argument has no effect here.
        /// </summary>
        public static void is_dll_connected_test(bool FinalPause)
        {
            if (FinalPause)
                System.Threading.Thread.Sleep(1000 * 5);
        }

        /// <summary>
        /// Like IsQuikConnected, this does not consult the native is_dll_connected call.
        /// </summary>
        public static bool IsDLLConnected()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[256];
            return is_dll_connected(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length) == TRANS2QUIK_DLL_CONNECTED;
        }


        /// <summary>
        /// The message buffer and its size follow the same rule as Connect.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_DISCONNECT")]
        static extern int disconnect(
            ref int pnExtendedErrorCode,
            byte[] lpstrErrorMessage,
            uint dwErrorMessageSize);

        /// <summary>
        /// Always returns null, so callers must handle a null result.
        /// </summary>
        public static string DisconnectResult()
        {
            int pnExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            disconnect(ref pnExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
            return ByteToString(lpstrErrorMessage);
        }

        /// <summary>
        /// Blocks until the terminal answers; pnReplyCode, pdwTransId and pnOrderNum are filled on
        /// return, and the order number is 64-bit, so it must not be narrowed to int. The two byte
        /// buffers each need their own size argument matching their length.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION")]
        static extern int send_sync_transaction(
            string lpstTransactionString,
            ref int pnReplyCode,
            ref int pdwTransId,
            ref ulong pnOrderNum,
            byte[] lpstrResultMessage,
            uint dwResultMessageSize,
            ref int pnExtendedErrorCode,
            byte[] lpstrErrorMessage,
            uint dwErrorMessageSize);

        /// <summary>
        /// The OrderNum and TransID references are left unchanged.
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

        ///<summary>
        ///Функция используется для задания обратного вызова используемого для уведомлений о выполнении транзакции
        ///</summary>
        ///<param name="pfTransactionReplyCallback">
        ///Указатель на функцию, вызываемую при получении ответа на исполнение транзакции
        ///</param>
        ///<param name="pnExtendedErrorCode">
        ///Расширенный код ошибки,возвращаемый функцией TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK.
        ///</param>
        ///<param name="lpstrErrorMessage">
        ///Сообщение с описанием ошибки выполнения функции,возвращаемый параметром lpstrErrorMessage
        ///</param>
        ///<param name="dwErrorMessageSize">
        ///Размер буфера выделенного под сообщение с описанием ошибки.
        ///</param>
        ///<returns>Значение By DLL: TRANS2QUIK_SUCCESS if success, error, code otherwise</returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK")]
        public static extern int set_transaction_reply_callback(
            OnResultCallback pfTransactionReplyCallback,
            ref int pnExtendedErrorCode,
            [Out] byte[] lpstrErrorMessage,
            uint dwErrorMessageSize);
        #region public delegate void transaction_reply_callback
        ///<summary>
        ///Вызываемая функция для получения ответа на исполнение транзакции
        ///</summary>
        ///<param name="nTransactionResult">
        ///Расширенный код ошибки,возвращаемый функцией nTransactionResult.
        ///</param>
        ///<param name="nTransactionExtendedErrorCode">
        ///Расширенный код ошибки
        ///</param>
        ///<param name="nTransactionReplyCode">
        ///Код ответа в случае ошибки при отправке транзакции
        ///</param>
        ///<param name="dwTransId">
        ///Идентификатор транзакции
        ///</param>
        ///<param name="nOrderNum">
        ///Номер заявки
        ///</param>
        ///<param name="TransactionReplyMessage">
        ///Сообщение ответа на транзакцию
        ///</param>
        ///<param name="pTransactionReplyDescriptor">
        ///Дескриптор для работы с дополнительной информацией о транзакции
        ///</param>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void transaction_reply_callback(
            int nTransactionResult,
            int nTransactionExtendedErrorCode,
            int nTransactionReplyCode,
            uint dwTransId,
            ulong nOrderNum,
            [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage,
            IntPtr pTransactionReplyDescriptor);
        #endregion public delegate void transaction_reply_callback
        ///<summary>
        ///Функция для асинхронной отправки транзакций
        ///</summary>
        ///<param name="transactionString">
        ///Входная строка с транзакцией
        ///</param>
        ///<param name="nExtendedErrorCode">
        ///Расширенный код ошибки выполнения функции (возвращаемый параметром pnExtendedErrorCode)
        ///</param>
        ///<param name="lpstrErrorMessage">
        ///Сообщение с описанием ошибки выполнения функции (возвращаемый парметр lpstrErrorMessage)
        ///</param>
        ///<param name="dwErrorMessageSize">
        ///Размер буфера под сообщение с описанием ошибки
        ///</param>
        ///<returns>Код By DLL (TRANS2QUIK_SUCCESS если выполнено успешно, иное значение = код ошибки)</returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION")]
        public static extern int send_async_transaction(
            [MarshalAs(UnmanagedType.LPStr)]string transactionString,
            ref int nExtendedErrorCode,
            [Out] byte[] lpstrErrorMessage,
            uint dwErrorMessageSize);

        /// <summary>
        /// Always returns 0, which equals TRANS2QUIK_SUCCESS, without calling
        /// send_async_transaction.
        /// </summary>
        public static int send_async_transaction_test(string transactionString)
        {
            int nExtendedErrorCode = 0;
            byte[] lpstrErrorMessage = new byte[1024];
            return send_async_transaction(transactionString, ref nExtendedErrorCode, lpstrErrorMessage, (uint)lpstrErrorMessage.Length);
        }

        /// <summary>
        /// Функция возвращает код класса для транзакции по которой пришел ответ.
        /// Возвращаемое значение указатель на строку с кодом класса, 
        /// в случае неверного дескриптора возвращает NULL
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// Always returns null, so callers must handle a null result.
        /// </summary>
        public static string TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(tradeDescriptor));
        }


        /// <summary>
        /// Функция возвращает код ценной бумаги для транзакции по которой пришел ответ. 
        /// Возвращаемое значение указатель на строку с кодом ценной бумаги,
        /// в случае неверного дескриптора возвращает NULL
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);

        public static string TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(tradeDescriptor));
        }


        /// <summary>
        /// Функция возвращает цену транзакции по которой пришел ответ,
        /// в случае неверного дескриптора возвращает 0
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_PRICE")]
        public static extern double TRANS2QUIK_TRANSACTION_REPLY_PRICE(IntPtr tradeDescriptor);


        /// <summary>
        /// Функция возвращает количество для транзакции по которой пришел ответ,
        /// в случае неверного дескриптора возвращает 0
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_QUANTITY")]
        public static extern Int64 TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(IntPtr tradeDescriptor);


        /// <summary>
        /// Функция возвращает баланс для транзакции по которой пришел ответ,
        /// в случае неверного дескриптора возвращает 0
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BALANCE")]
        public static extern Int64 TRANS2QUIK_TRANSACTION_REPLY_BALANCE(IntPtr tradeDescriptor);


        /// <summary>
        /// Функция возвращает идентификатор фирмы для транзакции по которой пришел ответ, 
        /// возвращаемое значение указатель на строку с идентификатором фирмы, в случае неверного дескриптора
        /// возвращает NULL
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_FIRMID")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(IntPtr tradeDescriptor);

        /// <summary>
        /// The string wrappers from here on all return null, so callers must handle a null result.
        /// </summary>
        public static string TRANS2QUIK_TRANSACTION_REPLY_FIRMID(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_FIRMID_IMPL(tradeDescriptor));
        }


        /// <summary>
        /// Функция возвращает счет для транзакции по которой пришел ответ, возвращаемое значение указатель 
        /// на строку с номером торгового счета, в случае неверного дескриптора возвращает NULL
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(IntPtr tradeDescriptor);

        public static string TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT_IMPL(tradeDescriptor));
        }


        /// <summary>
        /// Функция возвращает код клиента для транзакции по которой пришел ответ, возвращаемое значение
        /// указатель на строку с кодом клиента, в случае неверного дескриптора возвращает NULL
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(IntPtr tradeDescriptor);

        public static string TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE_IMPL(tradeDescriptor));
        }


        /// <summary>
        /// Функция возвращает код доп идентификационной информации для транзакции по которой пришел ответ,
        /// возвращаемое значение указатель на строку с кодом доп идентификационной информации,
        /// в случае неверного дескриптора возвращает NULL
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_BROKERREF")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(IntPtr tradeDescriptor);

        public static string TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_BROKERREF_IMPL(tradeDescriptor));
        }


        /// <summary>
        /// Функция возвращает код биржи для транзакции по которой пришел ответ, возвращаемое значение указатель
        /// на строку с кодом биржи, в случае неверного дескриптора возвращает NULL
        /// </summary>
        /// <param name="tradeDescriptor">Дескриптор транзакции</param>
        /// <returns></returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE")]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(IntPtr tradeDescriptor);

        public static string TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(IntPtr tradeDescriptor)
        {
            return Marshal.PtrToStringAnsi(TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE_IMPL(tradeDescriptor));
        }

        /// <summary>
        /// Returns null for every code, so callers must handle a null result.
        /// </summary>
        public static string ResultToString(int Result)
        {
            return Enum.IsDefined(typeof(Trans2Quik5Bit64.Result), Result) ? "TRANS2QUIK_" + (Trans2Quik5Bit64.Result)Result : "";
        }

        /// <summary>
        /// Returns null for any input, so callers must handle a null result.
        /// </summary>
        public static string ByteToString(byte[] Str)
        {
            return System.Text.Encoding.GetEncoding(1251).GetString(Str).Trim('\0');
        }

        ///<summary>
        ///Функция для задания обратного вызова,предназначенного для получения уведомлений об изменении статуса соединения
        ///</summary>
        ///<param name="pfConnectionStatusCallback">
        ///Указатель на функцию,вызываемую при изменении статуса соединения
        ///</param>
        ///<param name="pnExtendedErrorCode">
        ///Расширенный код ошибки,возвращаемый функцией TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK.
        ///</param>
        ///<param name="lpstrErrorMessage">
        ///Сообщение с описанием ошибки выполнения функции,возвращаемый параметром lpstrErrorMessage
        ///</param>
        ///<param name="dwErrorMessageSize">
        ///Размер буфера выделенного под сообщение с описанием ошибки.
        ///</param>
        ///<returns>Значение By DLL: TRANS2QUIK_SUCCESS if success, error, code otherwise</returns>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK")]
        public static extern int set_connection_status_callback(
           connection_status_callback pfConnectionStatusCallback,
           ref int pnExtendedErrorCode,
           [Out] byte[] lpstrErrorMessage,
           uint dwErrorMessageSize);
        #region public delegate void connection_status_callback
        ///<summary>
        ///Вызываемая функция для уведомления об изменении статуса соединения
        ///</summary>
        ///<param name="nConnectionEvent">
        ///Параметр соединения
        ///</param>
        ///<param name="nExtendedErrorCode">
        ///Расширенный код ошибки,возвращаемый функцией TRANS2QUIK_CONNECTION_STATUS_CAllBACK.
        ///</param>
        ///<param name="lpstrInfoMessage">
        ///Сообщение с описанием ошибки выполнения функции,возвращаемый параметром TRANS2QUIK_CONNECTION_STATUS_CALLBACK
        ///</param>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void connection_status_callback(
           int nConnectionEvent,
           uint nExtendedErrorCode,
           [MarshalAs(UnmanagedType.LPStr)]string lpstrInfoMessage);
        #endregion public delegate void connection_status_callback
    }
}
