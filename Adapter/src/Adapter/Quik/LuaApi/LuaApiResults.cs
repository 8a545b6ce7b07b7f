using System;

namespace Adapter.Quik.LuaApi
{
    /// <summary>
    /// Строка позиций по бумагам
    /// </summary>
    public class PositionResult
    {
        /// <summary>
        /// Every numeric column is nullable, so an absent value stays null rather than becoming 0.
        /// </summary>
        public string FirmId { get; set; }
        public string ClientCode { get; set; }
        public int? AccountType { get; set; }
        public string SecCode { get; set; }
        public double? PosShort { get; set; }
        public double? PosLong { get; set; }
        public double? PosShortMax { get; set; }
        public double? PosLongMax { get; set; }
        public double? PosShortRem { get; set; }
        public double? PosLongRem { get; set; }
    }

    /// <summary>
    /// Строка таблицы стоп-заявок
    /// </summary>
    public class StopOrderModels
    {
        public long? OrderNum { get; set; }
        public string FirmId { get; set; }
        /// <summary>
        /// Underscore keeps the property name distinct from the DateTime type.
        /// </summary>
        public DateTime? DateTime_ { get; set; }
        public DateTime? LastChangeTime { get; set; }
        public string ClientCode { get; set; }
        public int? AccountType { get; set; }
        public double? OrderQty { get; set; }
        public string Condition { get; set; }
        public double? ConditionPrice { get; set; }
        public double? ConditionPrice2 { get; set; }
        /// <summary>
        /// Unlike the nullable columns, these bool flags default to false when not filled.
        /// </summary>
        public bool Active { get; set; }
        public bool Suspended { get; set; }
        public DateTime? ActivationTime { get; set; }
        public long? Flags { get; set; }
        public int? PublishYield { get; set; }
        public string ClassCode { get; set; }
        public string SecCode { get; set; }
        public long? ExecutedOrderNum { get; set; }
        public DateTime? ExecutedOrderDateTime { get; set; }
        public double? OrderPrice { get; set; }
        public double? OrderVolume { get; set; }
        public bool NotifyInQueue { get; set; }
        public long? Linked_order_number { get; set; }
        public long? InternalOrderFlags { get; set; }
        public string OrderText { get; set; }
        public DateTime? OrderStartTime { get; set; }
        public DateTime? OrderEndTime { get; set; }
        public double? OrderpricePrev { get; set; }
        public double? ConditionpricePrev { get; set; }
    }

    /// <summary>
    /// Строка стакана: лучшие цены и объемы покупки и продажи
    /// </summary>
    public class GlassChannelItem
    {
        public string ClassCode { get; set; }
        public string SecCode { get; set; }
        /// <summary>
        /// Null price or quantity means that side of the book had no value.
        /// </summary>
        public double? BuyPrice { get; set; }
        public double? BuyQuantity { get; set; }
        public double? SellPrice { get; set; }
        public double? SellQuantity { get; set; }
    }
}
