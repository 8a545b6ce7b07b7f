using Trans2Quik = Adapter.Quik.Providers.QuikIo.Quik_3.Trans2Quik3Bit64;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace Adapter.Quik.Providers.QuikIo.Quik_3
{

    public static partial class Trans2Quik3Bit64
    {  //TRANS2QUIK_API extern
        /// <summary>
        /// The 64-bit build of the library must match the bitness of the process, otherwise loading
        /// the DLL fails.
        /// </summary>
        public const string DllName = "TRANS2QUIK_3_64.DLL";
        /// <summary>
        /// Функция возвращает код 0, если была выполнена
        /// корректная инициализация библиотеки (наличие библиотек и файлов,
        /// поддержка языка QPILE, соединение с терминалом QUIK) и
        /// успешное выполнение операции.
        /// </summary>
        public const int TRANS2QUIK_SUCCESS = 0;
        /// <summary>
        /// Ошибка выполнения функции. Подробнее об
        /// ошибке см. в описании функций.
        /// </summary>
        public const int TRANS2QUIK_FAILED = 1;
        /// <summary>
        /// Не найден QUIK по пути,
        /// указанному в файле «trans2quik.ini» в параметре «quik_path», необходимо проверить
        /// корректность указанного пути или наличие доступа у данной программы к папкам
        /// Windows. Файл не найден, файл должен находиться в папке windows запускаемой программы.
        /// </summary>
        public const int TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND = 2;
        /// <summary>
        /// Dll «trans2quik.dll» не соответствует версии Windows. Установите 32-битные файлы библиотек.
        /// </summary>
        public const int TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED = 3;
        /// <summary>
        /// В процессе инициализации программы ей удалось создать несколько подключений к терминалу, что
        /// вероятно связано с тем, что она была запущена несколько раз подряд.
        /// </summary>
        public const int TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK = 4;
        /// <summary>
        /// Синтаксическая ошибка при вызове любой из функций библиотеки в языке «С++». Подробнее
        /// об ошибке см. в описании функции.
        /// </summary>
        public const int TRANS2QUIK_WRONG_SYNTAX = 5;
        /// <summary>
        /// Отсутствует связь терминала QUIK с сервером брокера. Функция не позволяет проводить
        /// торговые операции до момента установки обмена информацией между сервером брокера и
        /// терминалом.
        /// </summary>
        public const int TRANS2QUIK_QUIK_NOT_CONNECTED = 6;
        /// <summary>
        /// Отсутствует связь библиотеки «TRANS2QUIK.DLL» с терминалом QUIK. Возможно, не был указан
        /// правильный путь к запускаемому терминалу QUIK в файле «trans2quik.ini».
        /// </summary>
        public const int TRANS2QUIK_DLL_NOT_CONNECTED = 7;
        /// <summary>
        /// После вызова функции «TRANS2QUIK_START» установлено обратное соединение между библиотекой
        /// и запускаемым терминалом QUIK. Внимание! - перезапуск терминала блокирует работоспособность торговых функций. Обязательно закройте
        /// VBA-консоль перед перезапуском терминала!
        /// В случае перезапуска клиентского терминала, подключенного с помощью метода подключения
        /// через «trans2quik.dll» необходимо перезапустить программу, подключившуюся к терминалу,
        /// либо повторно вызвать функцию «TRANS2QUIK_CONNECT».
        /// </summary>
        public const int TRANS2QUIK_QUIK_CONNECTED = 8;
        /// <summary>
        /// Программой была запрошена отмена соединения терминала QUIK и библиотеки. Функция иниции-
        /// рует выгрузку библиотеки.
        /// </summary>
        public const int TRANS2QUIK_QUIK_DISCONNECTED = 9;
        /// <summary>
        /// These three codes have no arm in ResultToString, so they map to its fallback label.
        /// </summary>
        public const int TRANS2QUIK_DLL_CONNECTED = 10;
        public const int TRANS2QUIK_DLL_DISCONNECTED = 11;
        public const int TRANS2QUIK_MEMORY_ALLOCATION_ERROR = 12;
        /// <summary>
        /// Функция вызвана до «TRANS2QUIK_CONNECT» или
        /// «TRANS2QUIK_STOP», либо сервер установил неправильный дескриптор ранее открытого
        /// соединения.
        /// </summary>
        public const int TRANS2QUIK_WRONG_CONNECTION_HANDLE = 13;
        /// <summary>
        /// Некорректные входные параметры.
        /// </summary>
        public const int TRANS2QUIK_WRONG_INPUT_PARAMS = 14;
        /// <summary>
        /// All entry points use StdCall. The error message is an ANSI byte buffer whose length is
        /// passed separately, so its size must match the array.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_CONNECT", CallingConvention = CallingConvention.StdCall)]
        public static extern int Connect(string lpcstrConnectionParamsString, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_QUIK_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern int is_quik_connected(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_IS_DLL_CONNECTED", CallingConvention = CallingConvention.StdCall)]
        private static extern int is_dll_connected(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_DISCONNECT", CallingConvention = CallingConvention.StdCall)]
        private static extern int disconnect(ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_SYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        private static extern int send_sync_transaction(string lpstTransactionString, ref int pnReplyCode, ref int pdwTransId, ref UInt64 pnOrderNum, byte[] lpstrResultMessage, uint dwResultMessageSize, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// The library keeps this delegate and calls it later. The managed delegate has to stay
        /// referenced for as long as the connection lives, or the collector may free it.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK", CallingConvention = CallingConvention.StdCall)]
        public static extern int set_transaction_reply_callback(transaction_reply_callback pfTransactionReplyCallback, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SEND_ASYNC_TRANSACTION", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_async_transaction([MarshalAs(UnmanagedType.LPStr)] string transactionString, ref int nExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// These reply accessors return raw ANSI string pointers. The wrappers further down convert
        /// them with PtrToStringAnsi, which yields null for a zero pointer.
        /// </summary>
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE_IMPL(IntPtr tradeDescriptor);
        [DllImport(DllName, EntryPoint = "TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE_IMPL(IntPtr tradeDescriptor);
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

        [DllImport(DllName, EntryPoint = "TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK", CallingConvention = CallingConvention.StdCall)]
        public static extern int set_connection_status_callback(connection_status_callback pfConnectionStatusCallback, ref int pnExtendedErrorCode, byte[] lpstrErrorMessage, uint dwErrorMessageSize);

        /// <summary>
        /// True only for TRANS2QUIK_SUCCESS. The error code and message are discarded.
        /// </summary>
        public static bool IsQuikConnected()
        {
            int error = 0;
            byte[] message = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];
            return TRANS2QUIK_SUCCESS == is_quik_connected(ref error, message, (UInt32)Trans2Quik.TRANS2QUIK_STR_SIZE);
        }

        /// <summary>
        /// Runs the terminal connection check despite the name, and its result is not returned.
        /// </summary>
        public static void is_dll_connected_test(bool FinalPause)
        {
            try
            {
                int pnExtendedErrorCode = 0;
                byte[] lpstrErrorMessage = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];
                int connected = is_quik_connected(                                          //Удобный "АЛИАС" для вызова функции
                                                 ref pnExtendedErrorCode,
                                                 lpstrErrorMessage,
                                                 (UInt32)Trans2Quik.TRANS2QUIK_STR_SIZE);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Reports whether the library is connected to the terminal. This is separate from
        /// IsQuikConnected, which reports whether the terminal is connected to the server.
        /// </summary>
        public static bool IsDLLConnected()
        {
            app.Log.Info($"Trans2Quik handle error  IsDLLConnected error");
            app.Log.Info($"Trans2Quik handle error  IsDLLConnected ByteToString error");
            int error = 0;
            byte[] message = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];
            return TRANS2QUIK_SUCCESS == is_dll_connected(ref error, message, (UInt32)Trans2Quik.TRANS2QUIK_STR_SIZE);
        }

        /// <summary>
        /// Formats the disconnect result for display through Trans2Quik.Ok. A disconnect call is
        /// made every time this method is called.
        /// </summary>
        public static string DisconnectResult()
        {
            int error = 0;
            byte[] message = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];
            // Отключается от сервера.
            return $"...Отключение = {Trans2Quik.Ok(disconnect(ref error, message, (UInt32)Trans2Quik.TRANS2QUIK_STR_SIZE))}";
        }

        /// <summary>
        /// TransID and OrderNum are passed by ref, so the caller receives the id and order number
        /// that the library assigns.
        /// </summary>
        public static int send_sync_transaction_test(string transactionStr, ref UInt64 OrderNum, ref int TransID)
        {
            try
            {
                int pnReplyCode = 0;//--- код ответа сервера на транзакцию
                byte[] lpstrResultMessage = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];
                int pnExtendedErrorCode = 0;
                byte[] lpstrErrorMessage = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];

                // Marshalling already ends the string with a NUL, so the extra NUL only adds a
                // second terminator and does not change what the library parses.
                transactionStr = $"{transactionStr}\0";            //хоть это уже и нулевая строка, делаем ее еще более нулевой!

                //Отсылается синхронная транзакция
                return send_sync_transaction(
                                                     transactionStr,
                                                     ref pnReplyCode,
                                                     ref TransID,
                                                     ref OrderNum,
                                                     lpstrResultMessage,
                                                     (UInt32)Trans2Quik.TRANS2QUIK_STR_SIZE,
                                                     ref pnExtendedErrorCode,
                                                     lpstrErrorMessage,
                                                     (UInt32)Trans2Quik.TRANS2QUIK_STR_SIZE
                                                   );
            }
            finally
            {

            }
        }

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

        /// <summary>
        /// Returns the library's raw result code. A message box also reports success (0) or any
        /// other code as an error, which blocks until the user dismisses it.
        /// </summary>
        public static int send_async_transaction_test(string transactionString)
        {
            try
            {
                int pnExtendedErrorCode = 0;
                byte[] lpstrErrorMessage = new byte[Trans2Quik.TRANS2QUIK_STR_SIZE];

                var trs_res = send_async_transaction(
                                                     transactionString,
                                                     ref pnExtendedErrorCode,
                                                     lpstrErrorMessage,
                                                     (UInt32)Trans2Quik.TRANS2QUIK_STR_SIZE
                                                   );
                if (trs_res == TRANS2QUIK_SUCCESS) MessageBox.Show("Success to sent async transaction");
                else MessageBox.Show("!!! Error while sending async transaction");

                return trs_res;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds a symbolic name for a result code. TRANS2QUIK_WRONG_CONNECTION_HANDLE gets " !!!"
        /// appended so it stands out. For example, 13 gives "TRANS2QUIK_WRONG_CONNECTION_HANDLE
        /// !!!".
        /// </summary>
        public static string ResultToString(int Result)
        {
            return Result switch
            {
                TRANS2QUIK_SUCCESS => "TRANS2QUIK_SUCCESS",
                TRANS2QUIK_FAILED => "TRANS2QUIK_FAILED",
                TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND => "TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND",
                TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED => "TRANS2QUIK_DLL_VERSION_NOT_SUPPORTED",
                TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK => "TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK",
                TRANS2QUIK_WRONG_SYNTAX => "TRANS2QUIK_WRONG_SYNTAX",
                TRANS2QUIK_QUIK_NOT_CONNECTED => "TRANS2QUIK_QUIK_NOT_CONNECTED",
                TRANS2QUIK_DLL_NOT_CONNECTED => "TRANS2QUIK_DLL_NOT_CONNECTED",
                TRANS2QUIK_QUIK_CONNECTED => "TRANS2QUIK_QUIK_CONNECTED",
                TRANS2QUIK_QUIK_DISCONNECTED => "TRANS2QUIK_QUIK_DISCONNECTED",
                TRANS2QUIK_MEMORY_ALLOCATION_ERROR => "TRANS2QUIK_MEMORY_ALLOCATION_ERROR",
                TRANS2QUIK_WRONG_CONNECTION_HANDLE => "TRANS2QUIK_WRONG_CONNECTION_HANDLE",
                TRANS2QUIK_WRONG_INPUT_PARAMS => "TRANS2QUIK_WRONG_INPUT_PARAMS",
                _ => "TRANS2QUIK_..._UNKNOUN"
            }
                +
                (Result switch
                {
                    TRANS2QUIK_WRONG_CONNECTION_HANDLE => " !!!",
                    _ => ""
                }
                );
        }

        /// <summary>
        /// Decodes with code page 1251 because the library writes single-byte text. The whole array
        /// is decoded, so unused zero bytes at the end become NUL characters.
        /// </summary>
        public static string ByteToString(byte[] Str)
        {
            var encoding = Encoding.GetEncoding(1251);
            return encoding.GetString(Str);
        }
    }
}
