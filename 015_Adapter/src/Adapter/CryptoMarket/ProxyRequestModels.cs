using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Adapter.Model.CryptoProxy
{
    /// <summary>
    /// Прокси, через которые биржа шлет запросы (RequestCryptoAsync.ProxyRequest)
    /// </summary>
    public partial class CryptoProxyExhange
    {
        [XmlIgnore]
        public List<CryptoProxySetting> TerminalCrypto { get; set; } = new List<CryptoProxySetting>();

        /// <summary>
        /// Индекс прокси, ответившего последним
        /// </summary>
        [XmlIgnore]
        public int IndexNew { get; set; }
    }

    /// <summary>
    /// Состояние запросов к бирже через этот прокси
    /// </summary>
    public partial class CryptoProxySetting
    {
        /// <summary>
        /// Биржа, для которой прокси шлет запрос
        /// </summary>
        [XmlIgnore]
        public string MessageType { get; set; }

        /// <summary>
        /// Последний ответ по бирже
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> Foo { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Пинг прокси, мс
        /// </summary>
        [XmlIgnore]
        public string ping { get; set; } = "0";

        [XmlIgnore]
        public string Error { get; set; }

        public void LogWriteAsync(string typeLog, string message)
        {
            Task.Run(() => WriteLogErrorInFile(Name + " " + typeLog + " " + message));
        }
    }
}
