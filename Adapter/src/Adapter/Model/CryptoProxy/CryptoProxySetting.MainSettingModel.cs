/*
 * Holds the global proxy settings: a frequency, a wait time, requests per second, a reserve-IP
 * percentage and an IP check period, each stored through the base Set with a PropName key. Only
 * Frequency, TimeAwait and RequestInSecond take part in XML serialization.
 */
namespace Adapter.Model.CryptoProxy
{
    #region using directives

    using System;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Security.Permissions;
    using System.Xml.Serialization;
    using BelbeNor;

    #endregion using directives

    [Serializable]
    public class CryptoProxyMainSettingModel : ViewModelBase, ISerializable
    {
        private int _frequency;
        private int _timeAwait;
        private int _requestInSecond;
        private double _reservIpPercnets;
        private int _periodCheckIp;

        /// <summary>
        /// PeriodCheckIp and ReservIpPercnets are marked XmlIgnore, so after loading from XML both
        /// stay at 0 until code sets them.
        /// </summary>
        [XmlIgnore]
        public int PeriodCheckIp
        {
            get { return _periodCheckIp; }
            set { this.Set(PropName.PeriodCheckIp, ref _periodCheckIp, value); }
        }

        [XmlIgnore]
        public double ReservIpPercnets
        {
            get { return _reservIpPercnets; }
            set { this.Set(PropName.ReservIpPercnets, ref _reservIpPercnets, value); }
        }

        public int Frequency
        {
            get { return _frequency; }
            set { this.Set(PropName.Frequency, ref _frequency, value); }
        }

        public int TimeAwait
        {
            get { return _timeAwait; }
            set { this.Set(PropName.TimeAwait, ref _timeAwait, value); }
        }

        public int RequestInSecond
        {
            get { return _requestInSecond; }
            set { this.Set(PropName.RequestInSecond, ref _requestInSecond, value); }
        }

        public CryptoProxyMainSettingModel() { }

        /// <summary>
        /// This constructor reads nothing from info, and GetObjectData writes nothing, so an
        /// ISerializable-based round trip leaves all five values at 0.
        /// </summary>
        public CryptoProxyMainSettingModel(SerializationInfo info, StreamingContext context)
        : this()
        { }

        /// <summary>
        /// LinkDemand requires the immediate caller to hold the SerializationFormatter permission
        /// under code access security.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
