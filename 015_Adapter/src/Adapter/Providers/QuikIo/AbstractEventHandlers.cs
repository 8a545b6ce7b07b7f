#region

using System.Runtime.CompilerServices;
using Adapter.EventResult;
using Adapter.Model;
using Adapter.Providers.QuikIo.Tables;
using Adapter.Quik;
using QuikSharp;
using QuikSharp.DataStructures;
using QuikSharp.DataStructures.Transaction;
using Order = QuikSharp.DataStructures.Order;
using Security = QuikSharp.DataStructures.Security;
using Trade = Adapter.Providers.QuikIo.Tables.Trade;
using Stop = Adapter.Providers.QuikIo.Tables.Stop;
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
            // The delegate is copied before the null check, so a handler removed on another thread
            // between the check and the call cannot cause a NullReferenceException.
            StatusEventHandler handler = OnStatusChanged;
            if (handler != null)
                handler(sender, new StatusEventArgs(msgError, isConnect, name));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnTransStatus(object error, int tid, double orderId, string msgError)
        {
            // Same local copy as above, for the same reason.
            var handler = OnStatusTrans;
            if (handler != null)
                handler(error, new TransEventArgs(tid, orderId, msgError));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetstringFormatTransaction(ParamOfTransactionModel paramOfTransaction)
        {
            // Plain concatenation in a fixed order: comment, client code, account, class code,
            // instrument code, operation, quantity. Each field is preceded by a QuikProperyAdapter
            // fragment, and the verbatim literals insert a quote plus a line break before two of
            // them. A null field becomes empty text.
            return
                "" + paramOfTransaction.Comment + "" + QuikProperyAdapter.Idqfx6NewOrder +
                paramOfTransaction.ClientCode + "" + QuikProperyAdapter.Z8bt3XNewOrder +
                paramOfTransaction.Account + "" + QuikProperyAdapter.Wwht1UNewOrder +
                paramOfTransaction.InstrumentClassCode + "" + QuikProperyAdapter.Idqfx6NewOrder +
                paramOfTransaction.InstrumentCode + @"""
" + QuikProperyAdapter.Ed1vutNewOrder +
                paramOfTransaction.OperationBuySell + @"""
" + QuikProperyAdapter.Ga6b6JNewOrder +
                paramOfTransaction.Quantity +
                "";
        }

        #endregion
    }
}
