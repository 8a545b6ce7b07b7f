namespace Adapter.Quik.Providers.QuikIo.Quik_7
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Adapter.Model;
    using Adapter.Providers.QuikIo;
    using Trans2Quik = Trans2Quik7Bit64;
    using StyleAndControls.Components.ViewModels;

    /// <summary>
    /// Представляет класс для работы с терминалом Quik #7.
    /// </summary>
    internal class QuikTerminal7 : AbstractEventHandlers
    {
        /// <summary>
        /// Представляет объект Lambda связи DLL и QUIK.
        /// </summary>
        private object msg;

        /// <summary>
        /// Получает или задает значение, определяющее наличие соединения с терминалом.
        /// </summary>
        public bool IsConnected;

        /// <summary>
        /// Ошибка?
        /// </summary>
        private int error;

        /// <summary>
        /// Представляет ключ пути размещения ресурсов DLL библиотек.
        /// </summary>
        public object Key;

        /// <summary>
        /// Представляет путь размещения ресурсов DLL библиотек.
        /// </summary>
        public object Path;

        /// <summary>
        /// Представляет длину сообщения транзакции.
        /// </summary>
        private int len;

        /// <summary>
        /// Представляет данные, которые необходимо отправить в терминал.
        /// </summary>
        private object data;

        /// <summary>
        /// Представляет флаг 64-битной версии.
        /// </summary>
        private bool _is64bit = false;

        /// <summary>
        /// The remaining fields have no comments and are not referenced by the constructor shown
        /// here; their meaning is not derivable from this file.
        /// </summary>
        private object EMsg;

        private uint EMsgSz;

        /// <summary>
        /// Holds a raw result code; comparing it against TRANS2QUIK_SUCCESS and the other constants
        /// is the only way to interpret it.
        /// </summary>
        private int rez;

        /// <summary>
        /// Initializes a new instance of the QuikTerminal7 class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public QuikTerminal7(string key, Data data)
        {
            Key = key;
        }

        // Делегаты обратного вызова живут, пока библиотека может их вызвать
        private Trans2Quik.connection_status_callback _statusCallback;
        private Trans2Quik.transaction_reply_callback _replyCallback;

        public void Connect(string path, bool is64)
        {
            Path = path;
            _is64bit = is64;
            var message = new byte[EMsgSz = 1024];
            rez = Trans2Quik.Connect(path, ref error, message, EMsgSz);
            IsConnected = rez == Trans2Quik.TRANS2QUIK_SUCCESS || rez == Trans2Quik.TRANS2QUIK_ALREADY_CONNECTED_TO_QUIK;
            if (IsConnected)
            {
                Trans2Quik.set_connection_status_callback(_statusCallback = Connection_status_callback_Report, 0, message, EMsgSz);
                Trans2Quik.set_transaction_reply_callback(_replyCallback = transaction_reply_callback_impl, ref error, message, EMsgSz);
            }
            EMsg = Trans2Quik.ResultToString(rez) + " " + Trans2Quik.ByteToString(message);
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        public void Connection_status_callback_Report(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            GetConverResultCallback(nConnectionEvent, nExtendedErrorCode, lpstrInfoMessage);
        }

        public void transaction_reply_callback_impl(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode,
            uint dwTransId, ulong nOrderNum, [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
            GetConverResultTransaction(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, dwTransId, nOrderNum,
                TransactionReplyMessage, pTransactionReplyDescriptor);
        }

        public void Disconnect()
        {
            if (!IsConnected) return;
            EMsg = Trans2Quik.DisconnectResult();
            IsConnected = false;
            OnChangedStatus((string)EMsg, (string)Key, IsConnected, this);
        }

        public bool IsConnectToTerminal()
        {
            return IsConnected && Trans2Quik.IsQuikConnected();
        }

        public void SendOrder(ParamOfTransactionModel paramOfTransaction)
        {
            // Ответ на отправленную транзакцию придет в transaction_reply_callback_impl, отказ - сразу
            msg = GetstringFormatTransaction(paramOfTransaction);
            rez = Trans2Quik.send_async_transaction_test((string)msg);
            if (rez != Trans2Quik.TRANS2QUIK_SUCCESS)
                OnTransStatus(rez, paramOfTransaction.TrandId, 0, Trans2Quik.ResultToString(rez) + ": " + msg);
        }
    }
}
