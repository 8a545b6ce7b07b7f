/*
 * Wraps txmlconnector64_2.dll: the constructor registers two callbacks with it, Createsubscribe
 * stores a TrConItem, hooks OnNewData to NewData and initializes the library, and Unsubscribe
 * undoes both steps. Pushed data reaches myCallBack, directly or through myCallBackEx, is decoded
 * from UTF-8, released and raised as NewData, which OnNewData passes to the item's Handler. The
 * command methods copy each native reply into a managed string before freeing it.
 */
using System;
using System.Runtime.InteropServices;

namespace Adapter.TransaqConnector.Model
{
    public class TXmlConnector2 : ITxmlConnector
    {
        //делегат для коллбэка
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBack(IntPtr d);

        /// <summary>
        /// Held in a field so the delegate stays reachable while the library keeps the function
        /// pointer made from it; a collected delegate would leave the library calling into freed
        /// code.
        /// </summary>
        public CallBack myDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBackEx(IntPtr pData, IntPtr userData);
        
        public CallBackEx myDelegateEx;

        [DllImport("txmlconnector64_2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetCallback(CallBack pCallback);

        [DllImport("txmlconnector64_2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetCallbackEx(CallBackEx pCallback, System.IntPtr userData);

        [DllImport("txmlconnector64_2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr SendCommand(System.IntPtr pData);

        [DllImport("txmlconnector64_2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool FreeMemory(System.IntPtr pData);

        [DllImport("txmlconnector64_2.dll")]
        private static extern System.IntPtr Initialize(System.IntPtr pPath, Int32 logLevel);

        [DllImport("txmlconnector64_2.dll")]
        private static extern System.IntPtr UnInitialize();

        [DllImport("txmlconnector64_2.dll")]
        private static extern System.IntPtr SetLogLevel(Int32 logLevel);

        //---------------------------------------------------
        private static volatile TXmlConnector2 _instance;

        private static object syncRoot = new Object();

        public string debug_str;

        /// <summary>
        /// _item and the handler are set before Initialize, so data pushed once the library starts
        /// already has a target. Each call adds one more OnNewData subscription. In the default
        /// unchecked context the cast to short wraps values outside its range, so 70000 becomes
        /// 4464.
        /// </summary>
        public void Createsubscribe(string path, TrConItem item, int level)
        {
            _item = item;
            NewData += OnNewData;
            ConnectorInitialize(path, (short)level);
        }

        public void Unsubscribe(TrConItem item)
        {
            // Removing a handler that is not attached does nothing, yet UnInitialize is still
            // called.
            NewData -= OnNewData;
            ConnectorUnInitialize();
        }

        private TrConItem _item;

        private void OnNewData(object sender, NewDataEventArgs e)
        {
            // Relies on Createsubscribe having set _item before any data arrives.
            _item.Handler.Transaq_HandleData(e.data);
        }

        public TXmlConnector2()
        {
            
            //----------Создаем делегаты к функциям для коллбэка--
            myDelegate = new CallBack(myCallBack);
            myDelegateEx = new CallBackEx(myCallBackEx);
            //---------Делегат направлен на локальную функцию myCallBack---
            _ = SetCallback(myDelegate);
            _ = SetCallbackEx(myDelegateEx, IntPtr.Zero);

        }

        public static TXmlConnector2 Instance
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
            // data already holds a managed copy, so the buffer can go back to the library before
            // the event runs; true is returned for every message.
            FreeMemory(pData);
            RaiseNewDataEvent(data);
            return true;
        }

        public bool myCallBackEx(IntPtr pData, IntPtr userData)
        {
            // userData was registered as IntPtr.Zero and is not read, so both registered callbacks
            // lead to the same handling.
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
            // Without a subscriber the message is dropped.
            NewData?.Invoke(this, new NewDataEventArgs(data));
        }


        public string SendCommand(string command)
        {
            // pDest must stay allocated until the native call returns, which is why FreeHGlobal
            // runs only at the end.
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
            IntPtr ret_val = UnInitialize();

            string sRet = Marshal.PtrToStringAnsi(ret_val); //Get command answer
            _ = FreeMemory(ret_val); //Free memory
            return sRet;

        }

    }
}
