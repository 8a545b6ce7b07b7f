/*
 * Connects to txmlconnector64_4.dll and relays what it pushes to a TrConItem's Handler. The
 * constructor registers both callbacks; Createsubscribe then stores the item, attaches OnNewData
 * and initializes the library, and Unsubscribe detaches and uninitializes it. Incoming buffers
 * pass through myCallBack, are decoded from UTF-8, released and raised as NewData, and the command
 * methods copy each ANSI reply out of library memory before freeing it.
 */
using System;
using System.Runtime.InteropServices;

namespace Adapter.TransaqConnector.Model
{
    public class TXmlConnector4 : ITxmlConnector
    {
        //делегат для коллбэка
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBack(IntPtr d);

        /// <summary>
        /// A field rather than a local so the delegate is not collected while the library still
        /// holds the callback pointer registered from it.
        /// </summary>
        public CallBack myDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBackEx(IntPtr pData, IntPtr userData);

        public CallBackEx myDelegateEx;

        [DllImport("txmlconnector64_4.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetCallback(CallBack pCallback);

        [DllImport("txmlconnector64_4.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetCallbackEx(CallBackEx pCallback, System.IntPtr userData);

        [DllImport("txmlconnector64_4.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr SendCommand(System.IntPtr pData);

        [DllImport("txmlconnector64_4.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool FreeMemory(System.IntPtr pData);

        [DllImport("txmlconnector64_4.dll")]
        private static extern System.IntPtr Initialize(System.IntPtr pPath, Int32 logLevel);

        [DllImport("txmlconnector64_4.dll")]
        private static extern System.IntPtr UnInitialize();

        [DllImport("txmlconnector64_4.dll")]
        private static extern System.IntPtr SetLogLevel(Int32 logLevel);

        //---------------------------------------------------
        private static volatile TXmlConnector4 _instance;
        private static object syncRoot = new Object();
        public string debug_str;

        public void Createsubscribe(string path, TrConItem item, int level)
        {
            // The item and handler come before Initialize so pushed data already has a
            // destination. Repeated calls stack subscriptions, one delivery per call. Casting
            // level to short does not check range in the default unchecked context: 70000 wraps to
            // 4464.
            _item = item;
            NewData += OnNewData;
            ConnectorInitialize(path, (short)level);
        }

        public void Unsubscribe(TrConItem item)
        {
            // If OnNewData is not attached this removal does nothing, but UnInitialize still runs.
            NewData -= OnNewData;
            ConnectorUnInitialize();
        }

        private TrConItem _item;

        private void OnNewData(object sender, NewDataEventArgs e)
        {
            // _item is assigned only by Createsubscribe and is used here unchecked.
            _item.Handler.Transaq_HandleData(e.data);
        }

        public TXmlConnector4()
        {

            //----------Создаем делегаты к функциям для коллбэка--
            myDelegate = new CallBack(myCallBack);
            myDelegateEx = new CallBackEx(myCallBackEx);
            //---------Делегат направлен на локальную функцию myCallBack---
            _ = SetCallback(myDelegate);
            _ = SetCallbackEx(myDelegateEx, IntPtr.Zero);

        }

        public static TXmlConnector4 Instance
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
            // The string is copied before the buffer is handed back, so handlers never see freed
            // memory; every message gets true.
            FreeMemory(pData);
            RaiseNewDataEvent(data);
            return true;
        }

        public bool myCallBackEx(IntPtr pData, IntPtr userData)
        {
            // The library was given IntPtr.Zero as userData, which is not read, so this callback
            // matches myCallBack.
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
            // Messages are dropped while nothing is subscribed.
            NewData?.Invoke(this, new NewDataEventArgs(data));
        }


        public string SendCommand(string command)
        {
            // pDest is released only after the native call returns and its reply is copied.
            IntPtr pDest = Marshal.StringToHGlobalAnsi(command);
            IntPtr ret_val = SendCommand(pDest);//Send command

            string sRet = Marshal.PtrToStringAnsi(ret_val); //Get command answer
            FreeMemory(ret_val); //Free memory

            Marshal.FreeHGlobal(pDest);

            return sRet;
        }

        public string ConnectorInitialize(string path, Int16 logLevel)
        {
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
            // Only the library's reply buffer needs freeing here, as no path string is allocated.
            IntPtr ret_val = UnInitialize();

            string sRet = Marshal.PtrToStringAnsi(ret_val); //Get command answer
            _ = FreeMemory(ret_val); //Free memory
            return sRet;

        }

    }
}
