using System.Xml.Serialization;

namespace DralaTec.Model
{
    public partial class PositionSizeModel
    {
        /// <summary>
        /// Цена инструмента для расчета объема позиции (не сохраняется)
        /// </summary>
        [XmlIgnore]
        public double PriceSecurity { get; set; }

        /// <summary>
        /// Наибольший размер позиции робота
        /// </summary>
        public double MaxPositionSize { get; set; }
    }
}
