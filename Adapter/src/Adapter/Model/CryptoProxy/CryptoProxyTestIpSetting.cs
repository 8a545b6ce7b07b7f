/*
 * Groups the inputs for a periodic proxy IP test: the proxy settings to test, a running flag, the
 * test period and a main settings model. IpSetting and IsTestRun are XmlIgnore and so stay out of
 * XML output, which keeps only PeriodTestIp and CryptoProxyMainSettingTestIp.
 */
using BelbeNor;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace Adapter.Model.CryptoProxy
{
    [Serializable]
    public class CryptoProxyTestIpSetting : ViewModelBase, ISerializable
    {
        private ObservableCollection<CryptoProxySetting> _ipSetting;
        private bool _isTestRun;
        private int _periodTestIp;

        /// <summary>
        /// Left null so that the property getter creates the model on first read.
        /// </summary>
        private CryptoProxyMainSettingModel cryptoProxyMainSettingTestIp = null;

        /// <summary>
        /// The ObservableCollection reports its own adds and removals; this setter notifies only
        /// when the whole collection is replaced.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<CryptoProxySetting> IpSetting
        {
            get { return _ipSetting;}
            set { _ipSetting = value;
                OnPropertyChanged("IpSetting");
            }
        }

        [XmlIgnore]
        public bool IsTestRun
        {
            get { return _isTestRun; }
            set { _isTestRun = value;
                OnPropertyChanged("IsTestRun");
            }
        }

        public int PeriodTestIp
        {
            get { return _periodTestIp; }
            set { _periodTestIp = value;
                OnPropertyChanged("PeriodTestIp");
            }
        }

        /// <summary>
        /// Never returns null, because assigning null makes the next read build a fresh model. Its
        /// setter, unlike the others here, raises no change notification.
        /// </summary>
        public CryptoProxyMainSettingModel CryptoProxyMainSettingTestIp
        {
            get
            {
                if (cryptoProxyMainSettingTestIp == null)
                {
                    cryptoProxyMainSettingTestIp = new CryptoProxyMainSettingModel();
                }
                return cryptoProxyMainSettingTestIp;
            }
            set
            {
                cryptoProxyMainSettingTestIp = value;
            }
        }

        public CryptoProxyTestIpSetting()
        {

        }

        /// <summary>
        /// Reads nothing from info, so after binary deserialization IpSetting is null and the main
        /// model is rebuilt on first read.
        /// </summary>
        public CryptoProxyTestIpSetting(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
