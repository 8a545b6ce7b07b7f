namespace Adapter.Quik.Providers.QuikIo
{
    // Terminal handlers class
    internal class QuikTerminals : TerminalsEventHandlers
    {
        private readonly object _data;

        internal object TransQuikItems0;
        internal object TransQuikItems1;
        internal object TransQuikItems2;
        internal object TransQuikItems3;
        internal object TransQuikItems4;
        internal object TransQuikItems5;
        internal object TransQuikItems6;
        internal object TransQuikItems7;
        internal object TransQuikItems8;
        internal object TransQuikItems9;

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public QuikTerminals(Data data)
        {
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void OnStatusChanged(string msgError, string name, bool isConnect, object sender)
        {
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void OnStatusTrans(object error, int tid, double orderId, string msgError)
        {
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void OnStatusTransAcc(object error, int tid, double orderId, string msgError, string acc)
        {
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public bool IsConnectQuikToServer(int i)
        {
            return true;
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public bool Connects()
        {
            return true;
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public bool Disconnect()
        {
            return true;
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public int SendOrder(Model.ParamOfTransactionModel paramOfTransaction)
        {
            return 0;
        }
    }
}
