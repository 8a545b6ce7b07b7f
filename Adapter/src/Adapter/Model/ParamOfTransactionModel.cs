using DralaTec.Model;

namespace Adapter.Model
{
    /// <summary>
    /// Параметры транзакции, которую коннектор отправляет на сервер (TransactionOrder).
    /// Коннектор добавляет свои параметры в свою часть partial-класса.
    /// </summary>
    public partial class ParamOfTransactionModel
    {
        /// <summary>
        /// Тип транзакции (ConfigTermins.TypeRequestForTransaction...)
        /// </summary>
        public string TypeOrder { get; set; }

        /// <summary>
        /// Тип заявки (ConfigTermins.Limit или ConfigTermins.Market)
        /// </summary>
        public string IsMarketOrder { get; set; }

        /// <summary>
        /// Номер транзакции
        /// </summary>
        public int TrandId { get; set; }

        public string Account { get; set; }

        public string ClientCode { get; set; }

        public string Symbol { get; set; }

        public string ClassCode { get; set; }

        /// <summary>
        /// Направление: 'B' - покупка, 'S' - продажа
        /// </summary>
        public char Operation { get; set; }

        public double Price { get; set; }

        public double Quantity { get; set; }

        /// <summary>
        /// Цена активации стоп-заявки
        /// </summary>
        public double PriceStop { get; set; }

        /// <summary>
        /// Номер снимаемой заявки
        /// </summary>
        public string OrderNumberForKill { get; set; }

        public string OrderIdForKill { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Ключи API счета криптобиржи
        /// </summary>
        public string UserID { get; set; }
        public string UserSecondKey { get; set; }

        /// <summary>
        /// Робот, чья это транзакция
        /// </summary>
        public BaseRobotModel Bot { get; set; }
    }
}
