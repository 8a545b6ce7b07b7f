/*
 * Holds the per-exchange state of one proxy: the task working through it, when it was last used,
 * its proxy setting, its statistics and its exchange setting. Each property setter passes its
 * backing field by ref to the base Set with a PropName key instead of assigning the field
 * directly.
 */
namespace Adapter.Model.CryptoProxy
{
    #region using directives

    using System;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using BelbeNor;

    #endregion using directives

    public class CryptoProxyIndividualExhange : ViewModelBase
    {
        private Task _myTask;
        private DateTime _lastTimeUse;
        private CryptoProxySetting _proxyIp;
        private CryptoProxyExchangeStatisticModel _cryptoExchangeStatistic;
        private CryptoProxyExhangeSetting _cryptoProxyExhangeSetting;

        /// <summary>
        /// XmlIgnore makes XML serialization skip the Task, so after an XML round trip this
        /// property is null until code assigns a task.
        /// </summary>
        [XmlIgnore]
        public Task MyTask
        {
            get { return _myTask; }
            set { this.Set(PropName.MyTask, ref _myTask, value); }
        }

        /// <summary>
        /// This property has no XmlIgnore, so it is written and read along with the rest of the
        /// object.
        /// </summary>
        public DateTime LastTimeUse
        {
            get { return _lastTimeUse; }
            set { this.Set(PropName.LastTimeUse, ref _lastTimeUse, value); }
        }

        public CryptoProxySetting ProxyIp
        {
            get { return _proxyIp; }
            set { this.Set(PropName.ProxyIp, ref _proxyIp, value); }
        }

        public CryptoProxyExchangeStatisticModel CryptoExchangeStatistic
        {
            get { return _cryptoExchangeStatistic; }
            set { this.Set(PropName.CryptoExchangeStatistic, ref _cryptoExchangeStatistic, value); }
        }

        public CryptoProxyExhangeSetting CryptoProxyExhangeSetting
        {
            get { return _cryptoProxyExhangeSetting; }
            set { this.Set(PropName.CryptoProxyExhangeSetting, ref _cryptoProxyExhangeSetting, value); }
        }
    }
}
