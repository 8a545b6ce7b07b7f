/*
 * Describes one exchange for proxy routing: whether it is used, its name, the request strings for
 * securities, ticks and glass, its attached proxy entries and its statistics. Properties marked
 * XmlIgnore (last request time, last proxy index, available instruments and proxy list) stay out
 * of XmlSerializer output, so they must be set again after loading. The rest, including
 * LastTimeCheckIp and the statistic model, are written and read back. Every property is plain
 * field access, with no notification or validation.
 */
using System.Collections.Generic;
using BelbeNor;
using System.Windows.Controls;
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


#pragma warning disable 169
#pragma warning disable 414

namespace Adapter.Model.CryptoProxy 
{
    public partial class CryptoProxyExhange : ViewModelBase
    {
        private DateTime _lastTimeRequestToExchange;
        /// <summary>
        /// Index into ProxyIps of the proxy used last; nothing here checks it against the list
        /// length, so it can point past the end if the list shrinks.
        /// </summary>
        private int _lastUseIndexProxy;
        /// <summary>
        /// Fully qualified BelbeNor type, the same one that AvalibleInstruments exposes through the
        /// using directive.
        /// </summary>
        private List<BelbeNor.AvalibleInstrumentsModel> _avalibleInstruments;
        private string _requestSecurity;
        private string _requestTick;
        private string _requestGlass;
        private DateTime _lastTimeCheckIp;
        private string _exhange;
        private string _ipAnalyze;
        private bool _use;
        private List<CryptoProxyIndividualExhange> _proxyIps;
        private CryptoProxyExchangeStatisticModel _statisticExchange;

        /// <summary>
        /// XmlIgnore keeps this timing value out of saved settings, so after deserialization it is
        /// default(DateTime) until set.
        /// </summary>
        [XmlIgnore]
        public DateTime LastTimeRequestToExchange
        {
            get { return _lastTimeRequestToExchange; }
            set { _lastTimeRequestToExchange = value; }
        }

        [XmlIgnore]
        public int LastUseIndexProxy
        {
            get { return _lastUseIndexProxy; }
            set { _lastUseIndexProxy = value; }
        }

        [XmlIgnore]
        public List<AvalibleInstrumentsModel> AvalibleInstruments
        {
            get { return _avalibleInstruments; }
            set { _avalibleInstruments = value; }
        }

        public string RequestSecurity
        {
            get { return _requestSecurity; }
            set { _requestSecurity = value; }
        }

        public string RequestTick
        {
            get { return _requestTick; }
            set { _requestTick = value; }
        }

        public string RequestGlass
        {
            get { return _requestGlass; }
            set { _requestGlass = value; }
        }

        /// <summary>
        /// Когда последний раз мы проверили свои IP, были ли изменения
        /// </summary>
        public DateTime LastTimeCheckIp
        {
            get { return _lastTimeCheckIp; }
            set { _lastTimeCheckIp = value; }
        }

        /// <summary>
        /// Какие IP адреса прикреплены к данной бирже
        /// </summary>
        [XmlIgnore]
        public List<CryptoProxyIndividualExhange> ProxyIps
        {
            // Not serialized, unlike the statistics, so the attached proxies are lost on an XML
            // round trip unless assigned again.
            get { return _proxyIps; }
            set { _proxyIps = value; }
        }

        /// <summary>
        /// Статистика по об ошибках по этой бирже
        /// </summary>
        public CryptoProxyExchangeStatisticModel StatisticExchange
        {
            // Serialized with the exchange, so XmlSerializer also writes the statistic model's
            // public lists and statistics.
            get { return _statisticExchange; }
            set { _statisticExchange = value; }
        }

        /// <summary>
        /// Будем анализилирать какую то биржу, проверим что с ней происходит
        /// </summary>
        public string IpAnalyze
        {
            get { return _ipAnalyze; }
            set { _ipAnalyze = value; }
        }

        /// <summary>
        /// Используем эту бирже или нет
        /// </summary>
        public bool Use
        {
            get { return _use; }
            set { _use = value; }
        }

        /// <summary>
        /// Сама биржа которая используется
        /// </summary>
        public string Exhange
        {
            get { return _exhange; }
            set { _exhange = value; }
        }
    }
}
