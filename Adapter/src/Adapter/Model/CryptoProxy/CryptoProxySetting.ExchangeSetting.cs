/*
 * Acts as a per-exchange switch made of an exchange name, a Use flag and run-time statistics, each
 * stored through the base Set with a PropName key.
 */
namespace Adapter.Model.CryptoProxy
{
    #region using directives

    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Xml.Serialization;
    using BelbeNor;

    #endregion using directives

    [Serializable]
    public class CryptoProxyExhangeSetting : ViewModelBase, ISerializable
    {
        private string _exhange;
        private bool _use;
        private CryptoProxyExchangeStatisticModel _statisticExchange;

        /// <summary>
        /// XmlIgnore keeps the statistics out of XML, so only Use and Exhange are written, and an
        /// object loaded from XML has null statistics.
        /// </summary>
        [XmlIgnore]
        public CryptoProxyExchangeStatisticModel StatisticExchange
        {
            get { return _statisticExchange; }
            set { this.Set(PropName.StatisticExchange, ref _statisticExchange, value); }
        }

        public bool Use
        {
            get { return _use; }
            set { this.Set(PropName.Use, ref _use, value); }
        }

        public string Exhange
        {
            get { return _exhange; }
            set { this.Set(PropName.Exhange, ref _exhange, value); }
        }

        public CryptoProxyExhangeSetting() { }

        /// <summary>
        /// This constructor ignores info, and GetObjectData below writes nothing, so under
        /// ISerializable-based serialization a copy comes back with a null name, Use set to false
        /// and null statistics.
        /// </summary>
        public CryptoProxyExhangeSetting(SerializationInfo info, StreamingContext context)
         : this()
        { }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
