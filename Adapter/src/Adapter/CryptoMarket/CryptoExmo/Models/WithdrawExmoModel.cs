namespace Adapter.CryptoMarket.CryptoExmo.Models
{
    /// <summary>
    /// Ответ биржи на вывод средств
    /// </summary>
    public class WithdrawExmoModel
    {
        public bool result { get; set; }

        public string error { get; set; }

        /// <summary>
        /// Ответ биржи текстом
        /// </summary>
        public string result_str { get; set; }

        /// <summary>
        /// Номер задачи вывода на бирже
        /// </summary>
        public string task_id { get; set; }
    }
}
