/*
 * Keeps seven path strings, one for each kind of notice named by the properties, each raising
 * PropertyChanged through RaisePropertyChanged when its value changes. GetObjectData writes each
 * path under its property name, and the serialization constructor reads the same names back
 * through the setters, with no base class involved. All paths start as empty strings rather than
 * null.
 */
#region using

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Principal;

#endregion

namespace BelbeNor.CommonSettings.Notice
{
    /// <summary>
    /// Настройка для музыкальная сигнала
    /// </summary>
    [Serializable]
    [SecurityCritical]
    public class MusicSignalNotice : INotifyPropertyChanged, ISerializable
    {
        public MusicSignalNotice()
        {
        }

        /// <summary>
        /// No handler can be attached while this constructor runs, so the setters store values
        /// without raising anything. A path saved as null comes back as null, not as the empty
        /// default, because null differs from "" and the setter assigns it.
        /// </summary>
        public MusicSignalNotice(SerializationInfo info, StreamingContext context)
        {
            ConnectPath = info.GetString("ConnectPath");
            DisconnectPath = info.GetString("DisconnectPath");
            OpenPosPath = info.GetString("OpenPosPath");
            ClosePosPath = info.GetString("ClosePosPath");
            ChangePath = info.GetString("ChangePath");
            TransactionPath = info.GetString("TransactionPath");
            SignalFromScriptPath = info.GetString("SignalFromScriptPath");
        }
        /// <summary>
        /// The seven names here must match the constructor's reads exactly; renaming a key on one
        /// side makes loading data saved by the other side throw SerializationException.
        /// </summary>
        [SecurityCritical]
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ConnectPath", ConnectPath);
            info.AddValue("DisconnectPath", DisconnectPath);
            info.AddValue("OpenPosPath", OpenPosPath);
            info.AddValue("ClosePosPath", ClosePosPath);
            info.AddValue("ChangePath", ChangePath);
            info.AddValue("TransactionPath", TransactionPath);
            info.AddValue("SignalFromScriptPath", SignalFromScriptPath);
        }

        #region Fields

        /// <summary>
        /// The empty defaults mean a fresh instance gives callers empty strings rather than null
        /// for every path.
        /// </summary>
        private string _connectPath = "";
        private string _disconnectPath = "";
        private string _openPosPath = "";
        private string _closePosPath = "";
        private string _changePath = "";
        private string _transactionPath = "";
        private string _signalFromScriptPath = "";

        #endregion

        #region Properties

        public string ConnectPath
        {
            get { return _connectPath; }
            set
            {
                // The guard keeps a repeated assignment of the same path from raising
                // PropertyChanged; the same pattern holds in every setter below.
                if (value == _connectPath) return;
                _connectPath = value;
                RaisePropertyChanged("ConnectPath");
            }
        }

        public string DisconnectPath
        {
            get { return _disconnectPath; }
            set
            {
                if (value == _disconnectPath) return;
                _disconnectPath = value;
                RaisePropertyChanged("DisconnectPath");
            }
        }

        public string OpenPosPath
        {
            get { return _openPosPath; }
            set
            {
                if (value == _openPosPath) return;
                _openPosPath = value;
                RaisePropertyChanged("OpenPosPath");
            }
        }

        public string ClosePosPath
        {
            get { return _closePosPath; }
            set
            {
                if (value == _closePosPath) return;
                _closePosPath = value;
                RaisePropertyChanged("ClosePosPath");
            }
        }

        public string ChangePath
        {
            get { return _changePath; }
            set
            {
                if (value == _changePath) return;
                _changePath = value;
                RaisePropertyChanged("ChangePath");
            }
        }
        /// <summary>
        /// Сигналы от транзакций
        /// </summary>
        public string TransactionPath
        {
            get { return _transactionPath; }
            set
            {
                if (value == _transactionPath) return;
                _transactionPath = value;
                RaisePropertyChanged("TransactionPath");
            }
        }
        /// <summary>
        /// Сигнал из скрипта
        /// </summary>
        public string SignalFromScriptPath
        {
            get { return _signalFromScriptPath; }
            set
            {
                if (value == _signalFromScriptPath) return;
                _signalFromScriptPath = value;
                RaisePropertyChanged("SignalFromScriptPath");
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The event stays null until something subscribes, which is why RaisePropertyChanged
        /// checks it before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Function

        /// <summary>
        /// Тригер на изменения свойств
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate, even if the
            // last subscriber leaves in between.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
