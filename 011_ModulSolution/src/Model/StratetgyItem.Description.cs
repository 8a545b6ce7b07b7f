using System;
using System.Windows.Documents;
using System.Xml.Serialization;

namespace ModulSolution.Model
{
    /// <summary>
    /// Паспорт стратегии, который правит вкладка описания редактора (UcDescription): версия из
    /// четырёх чисел, имя, автор, даты выпуска и изменения и текст описания
    /// </summary>
    public class StratetgyDescription
    {
        public int Version1 { get; set; }
        public int Version2 { get; set; }
        public int Version3 { get; set; }
        public int Version4 { get; set; }
        public string Name { get; set; }
        public string Author { get; set; }
        public DateTime DateRelease { get; set; }
        public DateTime DateChange { get; set; }

        [XmlIgnore]
        public FlowDocument Description { get; set; } = new FlowDocument();

        public override string ToString()
        {
            return Name;
        }
    }

    public partial class StratetgyItem
    {
        private StratetgyDescription _stratetgy;

        /// <summary>
        /// Создаётся при первом обращении (окном описания), не при создании стратегии
        /// </summary>
        [XmlIgnore, Newtonsoft.Json.JsonIgnore]
        public StratetgyDescription Stratetgy
        {
            get { return _stratetgy ?? (_stratetgy = new StratetgyDescription()); }
            set { _stratetgy = value; }
        }

        /// <summary>
        /// Сообщает подписчикам, что параметры стратегии изменены
        /// </summary>
        public void ChangeParameters()
        {
            Raise_ChangeStratetgy(true);
        }
    }
}
