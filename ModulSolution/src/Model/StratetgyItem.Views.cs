using System.Collections.ObjectModel;
using System.Xml.Serialization;
using DralaTec.Model.OrderAndStopOrderModels;

namespace ModulSolution.Model
{
    public partial class StratetgyItem
    {
        /// <summary>
        /// Позиции стратегии, которые таблица позиций отмечает виртуальными или реальными
        /// </summary>
        [XmlIgnore, Newtonsoft.Json.JsonIgnore]
        public ObservableCollection<TradesOpen> Trades { get; set; } = new ObservableCollection<TradesOpen>();
    }
}
