using System.Collections.Generic;
using System.Linq;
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

        [XmlIgnore]
        public string ExchangeCryptoCode { get; set; }

        /// <summary>
        /// Серии опционов и инструменты биржи; прокси проверяются по бирже с выбранными (IsChecked)
        /// </summary>
        [XmlIgnore]
        public List<CryptoOptionSeries> ListAvaliableOptionsSeries { get; } = new List<CryptoOptionSeries>();

        [XmlIgnore]
        public List<CryptoCheckedItem> AvalibleInstrumentsByClassCode { get; } = new List<CryptoCheckedItem>();
    }

    public class CryptoOptionSeries
    {
        public List<CryptoCheckedItem> ListOption { get; } = new List<CryptoCheckedItem>();
    }

    public class CryptoCheckedItem
    {
        public string Name { get; set; }
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// Строка результата теста прокси (окно теста IP)
    /// </summary>
    public partial class CryptoProxyResultRequestTestIpModel
    {
        public bool IsChecked { get; set; }
        public string MarketCode { get; set; }
        public string GetRequestDt { get; set; }
        public string IsAvailable { get; set; }
        public string Proxy { get; set; }
        public string StatusCode { get; set; }
        public string StatusText { get; set; }
        public string RequestTime { get; set; }
        public string ClientIp { get; set; }
        public string TargetHost { get; set; }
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

namespace Adapter
{
    public partial class AllTerminals
    {
        /// <summary>
        /// Криптобиржи и прокси, через которые они шлют запросы; прокси статистики - первый из них после теста
        /// </summary>
        public List<Model.CryptoProxy.CryptoProxyExhange> ListExchange { get; } = new List<Model.CryptoProxy.CryptoProxyExhange>();
        public System.Collections.ObjectModel.ObservableCollection<Model.CryptoProxy.CryptoProxySetting> CryptoProxySettings { get; } = new System.Collections.ObjectModel.ObservableCollection<Model.CryptoProxy.CryptoProxySetting>();
        public Model.CryptoProxy.CryptoProxySetting CryptoProxyStatistic { get; set; }

        /// <summary>
        /// Прокси и биржи прокси в папке настроек
        /// </summary>
        private string PathCryptoProxy => System.IO.Path.Combine(PathSave, "CryptoProxy.xml");
        private string PathCryptoExchange => System.IO.Path.Combine(PathSave, "CryptoProxyExchange.xml");

        /// <summary>
        /// При запуске программы: прокси и биржи прокси, сохраненные при прошлом выходе
        /// </summary>
        public void LoadCryptoProxy()
        {
            if (System.IO.File.Exists(PathCryptoProxy))
                using (var reader = System.Xml.XmlReader.Create(PathCryptoProxy))
                    foreach (var proxy in (List<Model.CryptoProxy.CryptoProxySetting>)new XmlSerializer(typeof(List<Model.CryptoProxy.CryptoProxySetting>)).Deserialize(reader))
                        CryptoProxySettings.Add(proxy);
            if (System.IO.File.Exists(PathCryptoExchange))
                using (var reader = System.Xml.XmlReader.Create(PathCryptoExchange))
                    ListExchange.AddRange((List<Model.CryptoProxy.CryptoProxyExhange>)new XmlSerializer(typeof(List<Model.CryptoProxy.CryptoProxyExhange>)).Deserialize(reader));
            UpdateListExchange();
        }

        /// <summary>
        /// При выходе из программы: прокси и биржи прокси
        /// </summary>
        public void SaveCryptoProxy()
        {
            using (var writer = System.Xml.XmlWriter.Create(PathCryptoProxy))
                new XmlSerializer(typeof(List<Model.CryptoProxy.CryptoProxySetting>)).Serialize(writer, CryptoProxySettings.ToList());
            using (var writer = System.Xml.XmlWriter.Create(PathCryptoExchange))
                new XmlSerializer(typeof(List<Model.CryptoProxy.CryptoProxyExhange>)).Serialize(writer, ListExchange);
        }

        /// <summary>
        /// Биржа в списке бирж прокси для каждого коннектора криптобиржи (сохраненная - по имени);
        /// проверяемые инструменты биржи - инструменты таблицы ее коннектора
        /// </summary>
        public void UpdateListExchange()
        {
            foreach (var terminal in DataTermGlobal.Where(t => t.Value is Config.IProxyTest))
            {
                var exchange = ListExchange.FirstOrDefault(e => e.Exhange == terminal.Key);
                if (exchange == null)
                    ListExchange.Add(exchange = new Model.CryptoProxy.CryptoProxyExhange { Exhange = terminal.Key, Use = true });
                exchange.ExchangeCryptoCode = terminal.Key;
                foreach (var security in terminal.Value.GetTableCurrentParam() ?? new List<BelbeNor.Table.ISecurity>())
                    if (exchange.AvalibleInstrumentsByClassCode.All(i => i.Name != security.Seccode))
                        exchange.AvalibleInstrumentsByClassCode.Add(new Model.CryptoProxy.CryptoCheckedItem { Name = security.Seccode, IsChecked = true });
            }
        }
    }
}
