using System;
using System.Linq;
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

        /// <summary>
        /// Паспорт из сохраненных полей стратегии: версия "1.2.3.4", имя, автор, даты и описание
        /// </summary>
        public static StratetgyDescription From(StratetgyItem item)
        {
            var version = (item.Version ?? "").Split('.').Select(v => int.TryParse(v, out var n) ? n : 0).Concat(new int[4]).ToArray();
            DateTime.TryParse(item.DateRelease, out var dateRelease);
            DateTime.TryParse(item.DateChange, out var dateChange);
            var description = new StratetgyDescription
            {
                Version1 = version[0], Version2 = version[1], Version3 = version[2], Version4 = version[3],
                Name = item.NameStratetgy, Author = item.Author, DateRelease = dateRelease, DateChange = dateChange
            };
            // строка сохраненного текста - абзац, как при наборе
            if (!string.IsNullOrEmpty(item.Description))
                foreach (var line in item.Description.Split('\n'))
                    description.Description.Blocks.Add(new Paragraph(new Run(line.TrimEnd('\r'))));
            return description;
        }
    }

    public partial class StratetgyItem
    {
        private StratetgyDescription _stratetgy;

        /// <summary>
        /// Создаётся при первом обращении (окном описания), не при создании стратегии, из ее
        /// сохраненных полей
        /// </summary>
        [XmlIgnore, Newtonsoft.Json.JsonIgnore]
        public StratetgyDescription Stratetgy
        {
            get { return _stratetgy ?? (_stratetgy = StratetgyDescription.From(this)); }
            set { _stratetgy = value; }
        }

        /// <summary>
        /// Правка паспорта - в сохраняемые поля стратегии (имя - имя ее класса, по нему роботы находят
        /// стратегию, оно не меняется); сообщает подписчикам, что параметры стратегии изменены
        /// </summary>
        public void ChangeParameters()
        {
            var passport = Stratetgy;
            Version = passport.Version1 + "." + passport.Version2 + "." + passport.Version3 + "." + passport.Version4;
            Author = passport.Author;
            DateRelease = passport.DateRelease.ToShortDateString();
            DateChange = passport.DateChange.ToShortDateString();
            Description = new TextRange(passport.Description.ContentStart, passport.Description.ContentEnd).Text.TrimEnd();
            Raise_ChangeStratetgy(true);
        }
    }
}
