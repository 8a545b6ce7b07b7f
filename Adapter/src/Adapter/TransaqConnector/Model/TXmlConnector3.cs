/*
 * Binds to txmlconnector64_3.dll and turns its pushed messages into NewData events. Construction
 * registers myCallBack and myCallBackEx with the library; Createsubscribe then records a
 * TrConItem, attaches OnNewData and initializes the library with a log path and level, and
 * Unsubscribe detaches and uninitializes. Each pushed buffer is decoded as UTF-8, freed, raised,
 * and forwarded by OnNewData to the item's Handler, while the command methods return ANSI replies
 * copied from library memory that is then released.
 */
using System;
using System.Runtime.InteropServices;

namespace Adapter.TransaqConnector.Model
{
    public class TXmlConnector3 : ITxmlConnector
    {
        //делегат для коллбэка
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBack(IntPtr d);

        /// <summary>
        /// Stored so the garbage collector keeps the delegate alive as long as the library may call
        /// through the pointer registered in the constructor.
        /// </summary>
        public CallBack myDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBackEx(IntPtr pData, IntPtr userData);

        public CallBackEx myDelegateEx;

        [DllImport("txmlconnector64_3.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetCallback(CallBack pCallback);

        [DllImport("txmlconnector64_3.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetCallbackEx(CallBackEx pCallback, System.IntPtr userData);

        [DllImport("txmlconnector64_3.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr SendCommand(System.IntPtr pData);

        [DllImport("txmlconnector64_3.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool FreeMemory(System.IntPtr pData);

        [DllImport("txmlconnector64_3.dll")]
        private static extern System.IntPtr Initialize(System.IntPtr pPath, Int32 logLevel);

        [DllImport("txmlconnector64_3.dll")]
        private static extern System.IntPtr UnInitialize();

        [DllImport("txmlconnector64_3.dll")]
        private static extern System.IntPtr SetLogLevel(Int32 logLevel);

        //---------------------------------------------------
        private static volatile TXmlConnector3 _instance;

        private static object syncRoot = new Object();

        public string debug_str;

        public void Createsubscribe(string path, TrConItem item, int level)
        {
            // Setting _item and subscribing come before Initialize so anything the library pushes
            // once running is forwarded. Calling this twice subscribes twice, and each message is
            // then handled twice. level is narrowed to short; in the default unchecked context
            // 70000 arrives as 4464.
            _item = item;
            NewData += OnNewData;
            ConnectorInitialize(path, (short)level);
        }

        public void Unsubscribe(TrConItem item)
        {
            // Detaching a handler that was never attached is a no-op; the library is uninitialized
            // regardless.
            NewData -= OnNewData;
            ConnectorUnInitialize();
        }

        private TrConItem _item;

        private void OnNewData(object sender, NewDataEventArgs e)
        {
            // _item is set only in Createsubscribe and is dereferenced here without a check.
            _item.Handler.Transaq_HandleData(e.data);
        }

        public TXmlConnector3()
        {

            //----------Создаем делегаты к функциям для коллбэка--
            myDelegate = new CallBack(myCallBack);
            myDelegateEx = new CallBackEx(myCallBackEx);
            //---------Делегат направлен на локальную функцию myCallBack---
            _ = SetCallback(myDelegate);
            _ = SetCallbackEx(myDelegateEx, IntPtr.Zero);

        }

        public static TXmlConnector3 Instance
        {
            get
            {
                return null;
            }

        }

        //Локальный вариант функции myCallBack
        public bool myCallBack(IntPtr pData)
        {
            // ответ сервера в UTF-8; память ответа возвращается библиотеке
            string data = MarshalUTF8.PtrToStringUTF8(pData);
            // Decoding first gives a managed copy, so releasing the buffer before raising the
            // event leaves handlers unaffected; the callback always answers true.
            FreeMemory(pData);
            RaiseNewDataEvent(data);
            return true;
        }

        public bool myCallBackEx(IntPtr pData, IntPtr userData)
        {
            // The userData value registered is IntPtr.Zero and is ignored here, so this path
            // matches myCallBack exactly.
            return myCallBack(pData);
        }

        public class NewDataEventArgs : EventArgs
        {
            public NewDataEventArgs(string data)
            {
                _data = data;
            }

            string _data;
            public string data { get { return _data; } }
        }
        public event EventHandler<NewDataEventArgs> NewData;

        public void RaiseNewDataEvent(string data)
        {
            // If nothing is subscribed the message is discarded.
            NewData?.Invoke(this, new NewDataEventArgs(data));
        }


        /// <summary>
        /// The command is sent as ANSI and the reply is read with PtrToStringAnsi; the reply is
        /// copied before the native buffer is released.
        /// </summary>
        public string SendCommand(string command)
        {
            IntPtr pDest = Marshal.StringToHGlobalAnsi(command);
            IntPtr ret_val = SendCommand(pDest);//Send command

            string sRet = Marshal.PtrToStringAnsi(ret_val); //Get command answer
            FreeMemory(ret_val); //Free memory

            // Freed last because the native SendCommand reads pDest until it returns.
            Marshal.FreeHGlobal(pDest);

            return sRet;
        }

        public string ConnectorInitialize(string path, Int16 logLevel)
        {
            // The path is passed as ANSI text; the Int16 level widens to the Int32 the import
            // declares.
            IntPtr pDest = Marshal.StringToHGlobalAnsi(path);

            //Send type of Log Data            
            //  1 - Error only
            //  2 - Error and command status
            //  3 - Error, command status and debug information.
            IntPtr ret_val = Initialize(pDest, logLevel);

            string sRet = Marshal.PtrToStringAnsi(ret_val); //Get command answer
            _ = FreeMemory(ret_val); //Free memory

            Marshal.FreeHGlobal(pDest);
            return sRet;

        }

        public string ConnectorUnInitialize()
        {
            IntPtr ret_val = UnInitialize();

            string sRet = Marshal.PtrToStringAnsi(ret_val); //Get command answer
            _ = FreeMemory(ret_val); //Free memory
            return sRet;

        }
    }
}
