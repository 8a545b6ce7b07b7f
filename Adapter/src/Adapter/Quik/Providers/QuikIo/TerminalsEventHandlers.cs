namespace Adapter.Quik.Providers.QuikIo
{
    public delegate void QuiksStatusEventHandler(string msgError, string name, bool isConnect, object sender);

    public delegate void QuiksTransEventHandler(object error, int tid, double orderId, string msgError);

    public delegate void QuiksTransEventHandlerAcc(object error, int tid, double orderId, string msgError, string acc);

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
                _quiksStatusEventHandler += value;
            }
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            remove
            {
                _quiksStatusEventHandler -= value;
            }
        }

        public event QuiksTransEventHandler OnTerminalsTransaction
        {
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            add
            {
                _quiksTransEventHandler += value;
            }
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            remove
            {
                _quiksTransEventHandler -= value;
            }
        }

        public event QuiksTransEventHandlerAcc OnTerminalsTransactionAcc
        {
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            add
            {
                _quiksTransEventHandlerAcc += value;
            }
#if !DEBUG
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
            remove
            {
                _quiksTransEventHandlerAcc -= value;
            }
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public virtual void OnTerminalsConnChanged(string msgError, string name,
            bool isConnect, object sender)
        {
            _quiksStatusEventHandler?.Invoke(msgError, name, isConnect, sender);
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public virtual void OnTerminalsTrastation(object error, int tid, double orderId,
            string msgError)
        {
            _quiksTransEventHandler?.Invoke(error, tid, orderId, msgError);
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public virtual void OnTerminalsTranstationAcc(object error, int tid,
            double orderId, string msgError, string acc)
        {
            _quiksTransEventHandlerAcc?.Invoke(error, tid, orderId, msgError, acc);
        }
    }
}
