using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
    /// <summary>
    /// Order book settings for iceberg detection. Both thresholds are saved, and the update time is
    /// not.
    /// </summary>
    [Serializable]
    public class GlassSettingModel: ViewModelBase, ISerializable
    {
        // Настройки формирования стакана

        private DateTime _lastTimeUpdateGlass;
        /// <summary>
        /// Defaults come from the constructor: 100 for the minimum volume and 10 for the allowed
        /// buy/sell difference.
        /// </summary>
        private double _minVolIceberg;
        private double _volIcebergDeals;

        /// <summary>
        /// Время последнего обновления стакана в символах. НЕ СОХРАНЯЕТСЯ
        /// </summary>
        [XmlIgnore]
        public DateTime LastTimeUpdateGlass
        {
            get { return _lastTimeUpdateGlass; }
            set
            {
                _lastTimeUpdateGlass = value;
                OnPropertyChanged("LastTimeUpdateGlass");
            }
        }

        /// <summary>
        /// Минимальный объем для анализа иксберга, айсберг - это когда мы видим одинаковые сделки на покупку и продажу
        /// </summary>
        public double MinVolIceberg
        {
            get { return _minVolIceberg; }
            set
            {
                _minVolIceberg = value;
                OnPropertyChanged("MinVolIceberg");
            }
        }

        /// <summary>
        /// Это разница между лотами сделок на покупку и продажу. Если она будет меньше этого числа, мы посчитаем появился айсберг
        /// </summary>
        public double VolIcebergDeals
        {
            get { return _volIcebergDeals; }
            set
            {
                _volIcebergDeals = value;
                OnPropertyChanged("VolIcebergDeals");
            }
        }

        /// <summary>
        /// Робот и инструмент (класс, код), для которых строится стакан
        /// </summary>
        public string NameRobots { get; set; }
        public string ClassNameGlass { get; set; }
        public string SecurityNameGlass { get; set; }

        /// <summary>
        /// Настройка стакана в XML (для файла портфелей)
        /// </summary>
        public string Save()
        {
            var settings = new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true };
            using (var text = new System.IO.StringWriter())
            using (var writer = System.Xml.XmlWriter.Create(text, settings))
            {
                new XmlSerializer(typeof(GlassSettingModel)).Serialize(writer, this);
                writer.Flush();
                return text.ToString();
            }
        }

        /// <summary>
        /// Writes both threshold values, so binary serialization through this interface stores
        /// them.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("MinVolIceberg", this.MinVolIceberg);
            info.AddValue("VolIcebergDeals", this.VolIcebergDeals);
        }

        public GlassSettingModel()
        {
            this.MinVolIceberg = 100;
            this.VolIcebergDeals = 10;
        }

        /// <summary>
        /// LastTimeUpdateGlass is not copied, which fits its runtime-only role.
        /// </summary>
        public void Copy(GlassSettingModel glass)
        {
            this.MinVolIceberg = glass.MinVolIceberg;
            this.VolIcebergDeals = glass.VolIcebergDeals;
        }

        /// <summary>
        /// Skips the default constructor, so the values come only from the source object.
        /// </summary>
        public GlassSettingModel(GlassSettingModel glass)
        {
            this.Copy(glass);
        }

        // Загрузка для последующего сохранения
        public GlassSettingModel(SerializationInfo info, StreamingContext context)
        {
            // A null info leaves both thresholds at 0, not at the defaults 100 and 10.
            if (info == null)
            {
                return;
            }
            this.MinVolIceberg = (double)info.GetValue("MinVolIceberg", typeof(double));
            this.VolIcebergDeals = (double)info.GetValue("VolIcebergDeals", typeof(double));
        }
    }
}
