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
    }
}
