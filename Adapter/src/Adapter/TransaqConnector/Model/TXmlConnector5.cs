/*
 * Wraps a native connector library as one process-wide instance: the static constructor builds it,
 * and the instance constructor registers two callbacks with the library. Each callback decodes the
 * incoming UTF-8 text, gives the buffer back to the library and raises NewData. Createsubscribe
 * stores the target item, hooks OnNewData and initializes the library, so incoming data reaches
 * that item's handler; Unsubscribe unhooks it and uninitializes. Commands and the init path are
 * passed to the library as ANSI strings, and ANSI replies are read back, with both buffers freed
 * after copying.
 */
namespace Adapter.TransaqConnector.Model
{
    using System;
    using System.IO.Compression;
    using System.Runtime.InteropServices;
    using System.Windows;

    public partial class TXmlConnector5 : ITxmlConnector
    {
        /// <summary>
        /// The only instance is created by the static constructor; nothing else assigns it.
        /// </summary>
        private static volatile TXmlConnector5 _instance;
        private static object syncRoot;
        /// <summary>
        /// The delegates are kept in fields so they stay reachable while native code holds a
        /// pointer to them.
        /// </summary>
        public TXmlConnector5.CallBack myDelegate;
        public TXmlConnector5.CallBackEx myDelegateEx;
        private EventHandler<NewDataEventArgs> _newData;
        public string debug_str;

        [DllImport(@"txmlconnector64_5.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern bool SetCallback(TXmlConnector5.CallBack pCallback);
        [DllImport(@"txmlconnector64_5.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern bool SetCallbackEx(TXmlConnector5.CallBackEx pCallback, IntPtr userData);
        [DllImport(@"txmlconnector64_5.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern IntPtr SendCommand(IntPtr pData);
        [DllImport(@"txmlconnector64_5.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern bool FreeMemory(IntPtr pData);
        [DllImport(@"txmlconnector64_5.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern IntPtr Initialize(IntPtr pPath, int logLevel);
        [DllImport(@"txmlconnector64_5.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern IntPtr UnInitialize();
        [DllImport(@"txmlconnector64_5.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern IntPtr SetLogLevel(int logLevel);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBack(IntPtr pData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool CallBackEx(IntPtr pData, IntPtr userData);

        private TrConItem _item;

        /// <summary>
        /// The item is stored before initializing because data raised after ConnectorInitialize
        /// goes through OnNewData, which reads _item. The level is cast to short, so a value such
        /// as 70000 is sent as 4464.
        /// </summary>
        public void Createsubscribe(string path, TrConItem item, int level)
        {
            _item = item;
            // Each call adds another subscription, so two calls without an Unsubscribe between
            // them deliver every payload to the handler twice.
            NewData += OnNewData;
            ConnectorInitialize(path, (short)level);
        }

        public void Unsubscribe(TrConItem item)
        {
            NewData -= OnNewData;
            ConnectorUnInitialize();
        }

        private void OnNewData(object sender, NewDataEventArgs e)
        {
            _item.Handler.Transaq_HandleData(e.data);
        }

        public TXmlConnector5()
        {
            this.myDelegate = new TXmlConnector5.CallBack(this.myCallBack);
            this.myDelegateEx = new TXmlConnector5.CallBackEx(this.myCallBackEx);
            this.debug_str = "";
            // Registering here puts both callbacks in place before Createsubscribe calls
            // Initialize.
            SetCallback(this.myDelegate);
            SetCallbackEx(this.myDelegateEx, IntPtr.Zero);
        }

        public event EventHandler<NewDataEventArgs> NewData
        {
            add { this._newData += value; }
            remove { this._newData -= value; }
        }

        public static TXmlConnector5 Instance => _instance;

        public bool myCallBack(IntPtr pData)
        {
            // ответ сервера в UTF-8; память ответа возвращается библиотеке
            string data = MarshalUTF8.PtrToStringUTF8(pData);
            // The text has already been copied into a managed string, so the library's buffer is
            // released here and pData must not be read afterwards.
            FreeMemory(pData);
            // Subscribers run synchronously, before true is returned to the library.
            RaiseNewDataEvent(data);
            return true;
        }

        /// <summary>
        /// userData is ignored; it was registered as IntPtr.Zero, and both callbacks share one
        /// path.
        /// </summary>
        public bool myCallBackEx(IntPtr pData, IntPtr userData) => myCallBack(pData);

        /// <summary>
        /// Delivers a text payload to every NewData subscriber; with no subscribers it does
        /// nothing.
        /// </summary>
        public void RaiseNewDataEvent(string data)
        {
            this._newData?.Invoke(this, new NewDataEventArgs(data));
        }

        public string SendCommand(string command)
        {
            // This copy lives in unmanaged memory and is released with FreeHGlobal, while the
            // reply buffer belongs to the library and goes back through FreeMemory.
            IntPtr pDest = Marshal.StringToHGlobalAnsi(command);
            IntPtr retVal = SendCommand(pDest);
            // The reply is copied before its buffer is freed; a zero reply pointer gives a null
            // string.
            string sRet = Marshal.PtrToStringAnsi(retVal);
            FreeMemory(retVal);
            Marshal.FreeHGlobal(pDest);
            return sRet;
        }

        public string ConnectorInitialize(string path, short logLevel)
        {
            IntPtr pDest = Marshal.StringToHGlobalAnsi(path);
            IntPtr retVal = Initialize(pDest, logLevel);
            string sRet = Marshal.PtrToStringAnsi(retVal);
            FreeMemory(retVal);
            Marshal.FreeHGlobal(pDest);
            return sRet;
        }

        public string ConnectorUnInitialize()
        {
            IntPtr retVal = UnInitialize();
            string sRet = Marshal.PtrToStringAnsi(retVal);
            FreeMemory(retVal);
            return sRet;
        }

        static TXmlConnector5()
        {
            // The runtime runs this once, before Instance is first read, so the callbacks are
            // registered at that point.
            _instance = new TXmlConnector5();
            syncRoot = new object();
        }

        /// <summary>
        /// Carries one payload, which is set only through the constructor and has no setter.
        /// </summary>
        public class NewDataEventArgs : EventArgs
        {
            private string _data;

            public NewDataEventArgs(string data)
            {
                this._data = data;
            }

            public string data
            {
                get { return this._data; }
            }
        }
    }
}
