namespace BelbeNor.Models.Orders
{
    /// <summary>
    /// Дополнительные параметры заявки для IB TWS: профиль распределения и масштабирование объема
    /// </summary>
    public class IbTwsParamSetting
    {
        public string FaProfile { get; set; }

        public int ScaleInitLevelSize { get; set; }

        public int ScaleSubsLevelSize { get; set; }

        public double ScalePriceIncrement { get; set; }

        /// <summary>
        /// Тип заявки TWS (например TRAIL) и ее цена активации
        /// </summary>
        public string TypeOrder { get; set; }

        public double AuxPrice { get; set; }

        /// <summary>
        /// Id заявки, которую эта заявка заменяет
        /// </summary>
        public string UpdateId { get; set; }
    }
}
