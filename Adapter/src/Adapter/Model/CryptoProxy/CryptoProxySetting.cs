/*
 * Holds the settings and runtime figures for one crypto proxy: whether it is used, its name,
 * address type, IP, port, login and password, thread counts, an off action, per-exchange settings,
 * recorded requests, errors and statistics. Every setter except ExhangeCheck's stores the value
 * and then calls ViewModelBase's OnPropertyChanged with the property name, so bound views refresh
 * on each assignment. ExhangeCheck, CryptoProxyRequests, CurCountThreads and CurCountThreadsEnd
 * carry XmlIgnore and are left out when XmlSerializer writes the object, while the rest are
 * written. Binary serialization goes through the ISerializable constructor and GetObjectData
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Threading;
using System.Xml.Serialization;
using Adapter.Model.CryptoProxy;
using BelbeNor;

namespace Adapter.Model.CryptoProxy
{
    [Serializable]
    public partial class CryptoProxySetting : ViewModelBase, ISerializable
    {
        private bool _use;
        private string _name;
        private string _typeIp;

        private string _ip;

        private string _port;
        private string _login;
        private string _password;
        private int _countThreads;
        private int _curCountThreads;
        private int _curCountThreadsEnd;

        private string _offAction;
        private List<CryptoProxyExhangeSetting> _cryptoProxyExhangeSettings;
        private List<CryptoProxyRequest> _cryptoProxyRequests;
        private List<CryptoproxyError> _errorsRequest;
        private CryptoProxyStatisticModel _cryptoProxyStatistic;

        /// <summary>
        /// An auto-property, so unlike the others it raises no change notification, and a bound
        /// view will not see updates to it.
        /// </summary>
        [XmlIgnore]
        public string ExhangeCheck { get; set; }

        /// <summary>
        /// Статистика запросов используюая  Cryptoproxy
        /// </summary>
        public CryptoProxyStatisticModel CryptoProxyStatistic
        {
            get { return _cryptoProxyStatistic; }
            set
            {
                _cryptoProxyStatistic = value;
                // The string must match the property name exactly; a misspelled name still
                // compiles but leaves bindings to this property stale.
                OnPropertyChanged("CryptoProxyStatistic");
            }
        }

        public List<CryptoproxyError> ErrorsRequest
        {
            get
            {
                return _errorsRequest;
            }
            set
            {
                _errorsRequest = value;
                OnPropertyChanged("ErrorsRequest");
            }
        }

        [XmlIgnore]
        public List<CryptoProxyRequest> CryptoProxyRequests
        {
            get { return _cryptoProxyRequests; }
            set { _cryptoProxyRequests = value;
                OnPropertyChanged("CryptoProxyRequests");
            }
        }

        public bool Use
        {
            get { return _use; }
            set { _use = value;
                OnPropertyChanged("Use");
            }
        }

        public string Name
        {
            get { return _name; }
            set {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string TypeIp
        {
            get { return _typeIp; }
            set { _typeIp = value;
                OnPropertyChanged("TypeIp");
            }
        }

        public string Ip
        {
            get { return _ip; }
            set { _ip = value;
                OnPropertyChanged("Ip");
            }
        }

        public string Port
        {
            get { return _port; }
            set { _port = value;
                OnPropertyChanged("Port");
            }
        }

        public string Login
        {
            get { return _login; }
            set { _login = value;
                OnPropertyChanged("Login");
            }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value;
                OnPropertyChanged("Password");
            }
        }

        public int CountThreads
        {
            get { return _countThreads; }
            set { _countThreads = value;
                OnPropertyChanged("CountThreads");
            }
        }

        /// <summary>
        /// These live counters are kept out of XML, so a reloaded setting starts them at 0 while
        /// CountThreads is restored.
        /// </summary>
        [XmlIgnore]
        public int CurCountThreads
        {
            get { return _curCountThreads; }
            set { _curCountThreads = value;
                OnPropertyChanged("CurCountThreads");
            }
        }

        [XmlIgnore]
        public int CurCountThreadsEnd
        {
            get { return _curCountThreadsEnd; }
            set { _curCountThreadsEnd = value;
                OnPropertyChanged("CurCountThreadsEnd");
            }
        }

        public string OffAction
        {
            get { return _offAction; }
            set { _offAction = value;
                OnPropertyChanged("OffAction");
            }
        }

        public List<CryptoProxyExhangeSetting> CryptoProxyExhangeSettings
        {
            get { return _cryptoProxyExhangeSettings; }
            set { _cryptoProxyExhangeSettings = value;
                OnPropertyChanged("CryptoProxyExhangeSettings");
            }
        }

        /// <summary>
        /// Only the exchange list is created here, so a new object has an empty
        /// CryptoProxyExhangeSettings, while CryptoProxyRequests, ErrorsRequest and
        /// CryptoProxyStatistic stay null until assigned.
        /// </summary>
        public CryptoProxySetting()
        {
            if (CryptoProxyExhangeSettings == null)
            {
                CryptoProxyExhangeSettings = new List<CryptoProxyExhangeSetting>();
            }
        }

        /// <summary>
        /// The binary formatter calls this constructor when reading an object back. It takes
        /// nothing from info and does not chain to the parameterless constructor, so every field,
        /// the exchange list included, stays at its default.
        /// </summary>
        public CryptoProxySetting(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Values added to info here are the only ones the constructor above can read back, and
        /// only under the same names.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
