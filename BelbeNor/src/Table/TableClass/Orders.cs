using System;

namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Строка таблицы заявок коннектора.
    /// </summary>
    [Serializable]
    public class Orders : IOrders
    {
        /// <summary>
        /// Property names become the serialized backing-field names of this [Serializable] class,
        /// so keep them stable to read earlier data.
        /// </summary>
        public string Number { get; set; }
        public string Id { get; set; }
        public string Account { get; set; }
        public string ClientCode { get; set; }
        public string ClassCode { get; set; }
        public string Symbol { get; set; }
        public string Operation { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; }
        public double Balance { get; set; }
        public string Status { get; set; }
        public DateTime Time { get; set; }
        public DateTime DateTimeKill { get; set; }
        public string Comment { get; set; }
        public bool AnotherServer { get; set; }

        /// <summary>
        /// Заявка криптобиржи: тип цены, снята, внебиржевая, договор, код организации
        /// </summary>
        public string PriceType { get; set; }
        /// <summary>
        /// Crypto fields that are not filled keep their defaults: Cancel and NonTrade are false,
        /// while PriceType, Agreement and OrgCode are null.
        /// </summary>
        public bool Cancel { get; set; }
        public bool NonTrade { get; set; }
        public string Agreement { get; set; }
        public string OrgCode { get; set; }
    }
}
