/*
 * Turns callbacks from a terminal connection library into two .NET events, one for connection
 * status and one for transaction results. The protected callback entry points normalize raw
 * arguments, such as decoding message bytes and casting ids. They then call ProcessReceivesStatus
 * or ProcessReceivesOrder, which work out the connected flag or the result code and hand it to the
 * virtual raisers that subclasses may override.
 */
#region

using System;
using System.Runtime.CompilerServices;
using System.Text;
using Adapter.EventResult;
using Adapter.Model;
using Adapter.Quik;
using QuikSharp;
using QuikSharp.DataStructures;
using QuikSharp.DataStructures.Transaction;
using Order = QuikSharp.DataStructures.Order;
using Security = QuikSharp.DataStructures.Security;
using Trade = Adapter.Quik.Model.Tables.AllTradesModels;
using Stop = Adapter.Quik.Model.Tables.StopOrderModel;
using Deals = BelbeNor.Table.IDeals;
using Orders = BelbeNor.Table.IOrders;

#endregion

namespace Adapter.Providers.QuikIo
{
    public abstract class AbstractEventHandlers
    {
        #region public event

        public event StatusEventHandler OnStatusChanged;
        public event TransEventHandler OnStatusTrans;

        #endregion

        #region public event

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnChangedStatus(string msgError, string name, bool isConnect, object sender)
        {
            // Reading the event into a local before the null check keeps an unsubscribe on another
            // thread from leaving a null delegate to invoke.
            StatusEventHandler handler = OnStatusChanged;
            if (handler != null)
                handler(sender, new StatusEventArgs(msgError, isConnect, name));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnTransStatus(object error, int tid, double orderId, string msgError)
        {
            // The result code object goes in the sender position, so subscribers read it from the
            // first handler argument rather than getting this instance.
            var handler = OnStatusTrans;
            if (handler != null)
                handler(error, new TransEventArgs(tid, orderId, msgError));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetstringFormatTransaction(ParamOfTransactionModel paramOfTransaction)
        {
            // Values are interleaved with QuikProperyAdapter constants in a fixed order: comment,
            // client code, account, class code, symbol, operation, quantity; a quote and a line
            // break follow both the symbol and the operation.
            return
                "" + paramOfTransaction.Comment + "" + QuikProperyAdapter.Idqfx6NewOrder +
                paramOfTransaction.ClientCode + "" + QuikProperyAdapter.Z8bt3XNewOrder +
                paramOfTransaction.Account + "" + QuikProperyAdapter.Wwht1UNewOrder +
                paramOfTransaction.ClassCode + "" + QuikProperyAdapter.Idqfx6NewOrder +
                paramOfTransaction.Symbol + @"""
" + QuikProperyAdapter.Ed1vutNewOrder +
                paramOfTransaction.Operation + @"""
" + QuikProperyAdapter.Ga6b6JNewOrder +
                paramOfTransaction.Quantity +
                "";
        }

        /// <summary>
        /// Событие подключения от библиотеки: текст сообщения из байтов (кодировка 1251)
        /// </summary>
        protected void GetConverResultCallback(int nConnectionEvent, uint nExtendedErrorCode, byte[] lpstrInfoMessage)
        {
            // A null buffer yields an empty message; otherwise the bytes are decoded with code
            // page 1251 and NUL characters at either end, left by a fixed-size buffer, are
            // trimmed.
            var message = lpstrInfoMessage == null ? "" : Encoding.GetEncoding(1251).GetString(lpstrInfoMessage).Trim('\0');
            ProcessReceivesStatus(nConnectionEvent, (int)nExtendedErrorCode, message);
        }

        /// <summary>
        /// Ответ библиотеки на транзакцию
        /// </summary>
        protected void GetConverResultTransaction(int nTransactionResult, int nTransactionExtendedErrorCode, int nTransactionReplyCode,
            uint dwTransId, ulong nOrderNum, string TransactionReplyMessage, IntPtr pTransactionReplyDescriptor)
        {
            // The transaction id is cast from uint to int, and the order number is converted
            // implicitly to the double parameter.
            ProcessReceivesOrder(nTransactionResult, nTransactionExtendedErrorCode, nTransactionReplyCode, (int)dwTransId, nOrderNum,
                TransactionReplyMessage);
        }

        /// <summary>
        /// Подключен, если терминал связан с сервером (TRANS2QUIK_QUIK_CONNECTED) или библиотека с терминалом (TRANS2QUIK_DLL_CONNECTED)
        /// </summary>
        protected void ProcessReceivesStatus(int evnt, int err, string m)
        {
            // Any event code other than 8 or 10 reports disconnected: evnt 8 gives true, evnt 9
            // gives false, and no name is supplied.
            OnChangedStatus(m, null, evnt == 8 || evnt == 10, this);
        }

        /// <summary>
        /// Worked cases for the code passed on: r=0 with rc=3 gives 0; r=0 with rc=4 gives 4; r=2
        /// gives 2 whatever rc is.
        /// </summary>
        protected void ProcessReceivesOrder(int r, int err, int rc, int tid, double order_id, string msg)
        {
            // библиотека ответ получила (r = 0), но QUIK транзакцию не выполнил (код ответа не 3): код ответа - ошибка
            OnTransStatus(r == 0 && rc != 3 ? rc : r, tid, order_id, msg);
        }

        #endregion
    }
}
