using System;
using System.Runtime.InteropServices;

namespace Adapter.Quik.Providers.QuikIo.Quik_2
{
    public static partial class Trans2Quik2Bit64
    {
        /// <summary>
        /// Результат функций и событий библиотеки (коды TRANS2QUIK_*)
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// Members number from 0 in declaration order; they must keep the library's
            /// TRANS2QUIK_* order, or casts from raw codes give wrong names.
            /// </summary>
            SUCCESS, FAILED, QUIK_TERMINAL_NOT_FOUND, DLL_VERSION_NOT_SUPPORTED, ALREADY_CONNECTED_TO_QUIK, WRONG_SYNTAX,
            QUIK_NOT_CONNECTED, DLL_NOT_CONNECTED, QUIK_CONNECTED, QUIK_DISCONNECTED, DLL_CONNECTED, DLL_DISCONNECTED,
            MEMORY_ALLOCATION_ERROR, WRONG_CONNECTION_HANDLE, WRONG_INPUT_PARAMS
        }

        /// <summary>
        /// StdCall is the convention the library calls back with. A registered delegate must stay
        /// referenced for as long as callbacks can arrive.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void connection_status_callback(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void transaction_reply_callback(int nTransactionResult, int nTransactionExtendedErrorCode,
            int nTransactionReplyCode, uint dwTransId, ulong nOrderNum,
            [MarshalAs(UnmanagedType.LPStr)] string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor);
    }
}
