namespace Adapter.Quik.Providers.QuikIo
{
    // Event handler of the two terminals
    public abstract class TerminalsEventHandlers
    {
        private QuiksStatusEventHandler _quiksStatusEventHandler;
        private QuiksTransEventHandler _quiksTransEventHandler;
        private QuiksTransEventHandlerAcc _quiksTransEventHandlerAcc;

        public event QuiksStatusEventHandler OnTerminalsConnectionChanged
        {
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            add
            {
            }
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            remove
            {
            }
        }

        public event QuiksTransEventHandler OnTerminalsTransaction
        {
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            add
            {
            }
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            remove
            {
            }
        }

        public event QuiksTransEventHandlerAcc OnTerminalsTransactionAcc
        {
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            add
            {
            }
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            remove
            {
            }
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public virtual void OnTerminalsConnChanged(string msgError, string name,
            bool isConnect, object sender)
        {
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public virtual void OnTerminalsTrastation(object error, int tid, double orderId,
            string msgError)
        {
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public virtual void OnTerminalsTranstationAcc(object error, int tid,
            double orderId, string msgError, string acc)
        {
        }
    }
}
