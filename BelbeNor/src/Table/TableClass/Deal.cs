using System;

namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Строка таблицы сделок коннектора.
    /// </summary>
    [Serializable]
    public class Deal : IDeals
    {
        /// <summary>
        /// In this [Serializable] class, binary serialization stores the compiler-generated backing
        /// fields, which are named after the properties. Renaming a property stops older data from
        /// loading its value.
        /// </summary>
        public DateTime DateTrade { get; set; }
        public string Order { get; set; }
        public string NumberTrade { get; set; }
        public string ClassCode { get; set; }
        public string Symbol { get; set; }
        public string Operation { get; set; }
        public string Account { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; }
        public string Comment { get; set; }
        public string ClientCode { get; set; }
        public double Volume { get; set; }

        /// <summary>
        /// Сделка криптобиржи: внебиржевая, номер заявки, код организации, дата, номер сделки
        /// </summary>
        public bool NonTrade { get; set; }
        /// <summary>
        /// When these are not filled, they keep their defaults: false, 0, null and
        /// DateTime.MinValue. Check for those values before using them.
        /// </summary>
        public int OpenTransId { get; set; }
        public string OrganizationCode { get; set; }
        public DateTime Date { get; set; }
        public int NumTrans { get; set; }
    }
}
