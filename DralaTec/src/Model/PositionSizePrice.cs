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

        /// <summary>
        /// Наибольший размер позиции для окна теста
        /// </summary>
        public double StMaxSize => MaxPositionSize;

        /// <summary>
        /// Базовый объем сделки (при плече - длинной): первое число текста объема SetPosition
        /// </summary>
        public int GetBaseSize()
        {
            SetPosition();
            double size;
            double.TryParse(QuantityTradeText?.Split(' ')[0], out size);
            return (int)size;
        }
    }
}
