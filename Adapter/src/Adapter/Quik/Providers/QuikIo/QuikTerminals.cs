using System.Collections.Generic;
using System.Linq;
using Adapter.Model;
using Adapter.Providers.QuikIo;
using Adapter.Quik.Providers.QuikIo.Quik_0;
using Adapter.Quik.Providers.QuikIo.Quik_1;
using Adapter.Quik.Providers.QuikIo.Quik_2;
using Adapter.Quik.Providers.QuikIo.Quik_3;
using Adapter.Quik.Providers.QuikIo.Quik_4;
using Adapter.Quik.Providers.QuikIo.Quik_5;
using Adapter.Quik.Providers.QuikIo.Quik_6;
using Adapter.Quik.Providers.QuikIo.Quik_7;
using Adapter.Quik.Providers.QuikIo.Quik_8;
using Adapter.Quik.Providers.QuikIo.Quik_9;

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
            _data = data;
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void OnStatusChanged(string msgError, string name, bool isConnect, object sender)
        {
            OnTerminalsConnChanged(msgError, name ?? System.Convert.ToString((object)((dynamic)sender).Key), isConnect, sender);
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void OnStatusTrans(object error, int tid, double orderId, string msgError)
        {
            OnTerminalsTrastation(error, tid, orderId, msgError);
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public void OnStatusTransAcc(object error, int tid, double orderId, string msgError, string acc)
        {
            OnTerminalsTranstationAcc(error, tid, orderId, msgError, acc);
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public bool IsConnectQuikToServer(int i)
        {
            var terminal = GetTerminal(i);
            return terminal != null && terminal.IsConnectToTerminal();
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public bool Connects()
        {
            // Один терминал (своя копия библиотеки) на каждое подключение из настроек
            var items = (List<QuikItem>)((Data)_data).T2QItems;
            bool isConnect = items.Count > 0;
            for (int i = 0; i < items.Count && i < 10; i++)
                isConnect &= Connect(i);
            return isConnect;
        }

        /// <summary>
        /// Терминал i-го подключения подключается (создается при первом подключении); true - подключен
        /// </summary>
        public bool Connect(int i)
        {
            var items = (List<QuikItem>)((Data)_data).T2QItems;
            if (i < 0 || i >= items.Count || i >= 10)
                return false;
            var terminal = GetTerminal(i);
            if (terminal == null)
            {
                var handlers = CreateTerminal(i, items[i].Name);
                handlers.OnStatusChanged += (sender, e) => OnStatusChanged(e.MsgError, e.Name, e.IsConnect, sender);
                handlers.OnStatusTrans += (error, e) => OnStatusTrans(error, e.Tid, e.OrderId, e.MsgError);
                terminal = handlers;
            }
            terminal.Key = items[i].Name;
            if (!terminal.IsConnected)
                terminal.Connect(items[i].Path, items[i].Is64Bit);
            return terminal.IsConnected;
        }

        public void Disconnect(int i)
        {
            if (i >= 0 && i < 10)
                GetTerminal(i)?.Disconnect();
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public bool Disconnect()
        {
            for (int i = 0; i < 10; i++)
                GetTerminal(i)?.Disconnect();
            return true;
        }

#if !DEBUG
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
#endif
        public int SendOrder(Adapter.Model.ParamOfTransactionModel paramOfTransaction)
        {
            // Заявка уходит в терминал, в подключении которого есть ее счет и код клиента
            var items = (List<QuikItem>)((Data)_data).T2QItems;
            for (int i = 0; i < items.Count && i < 10; i++)
            {
                if (items[i].AccountsPairs == null || !items[i].AccountsPairs.Any(p =>
                        p.Account == paramOfTransaction.Account && p.ClientCode == paramOfTransaction.ClientCode))
                    continue;
                var terminal = GetTerminal(i);
                if (terminal == null)
                    return -1;
                terminal.SendOrder(paramOfTransaction);
                return i;
            }
            return -1;
        }
    
        private AbstractEventHandlers CreateTerminal(int i, string key)
        {
            var data = (Data)_data;
            switch (i)
            {
                case 0: return (AbstractEventHandlers)(TransQuikItems0 = new QuikTerminal0(key, data));
                case 1: return (AbstractEventHandlers)(TransQuikItems1 = new QuikTerminal1(key, data));
                case 2: return (AbstractEventHandlers)(TransQuikItems2 = new QuikTerminal2(key, data));
                case 3: return (AbstractEventHandlers)(TransQuikItems3 = new QuikTerminal3(key, data));
                case 4: return (AbstractEventHandlers)(TransQuikItems4 = new QuikTerminal4(key, data));
                case 5: return (AbstractEventHandlers)(TransQuikItems5 = new QuikTerminal5(key, data));
                case 6: return (AbstractEventHandlers)(TransQuikItems6 = new QuikTerminal6(key, data));
                case 7: return (AbstractEventHandlers)(TransQuikItems7 = new QuikTerminal7(key, data));
                case 8: return (AbstractEventHandlers)(TransQuikItems8 = new QuikTerminal8(key, data));
                default: return (AbstractEventHandlers)(TransQuikItems9 = new QuikTerminal9(key, data));
            }
        }

        /// <summary>
        /// Терминал i-го подключения (null, если он не создан)
        /// </summary>
        private dynamic GetTerminal(int i)
        {
            return new[] { TransQuikItems0, TransQuikItems1, TransQuikItems2, TransQuikItems3, TransQuikItems4,
                TransQuikItems5, TransQuikItems6, TransQuikItems7, TransQuikItems8, TransQuikItems9 }[i];
        }
    }
}
