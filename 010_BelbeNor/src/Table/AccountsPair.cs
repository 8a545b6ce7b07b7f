using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Пара торговый счёт - код клиента.
    /// </summary>
    [Serializable]
    public class AccountsPair
    {
        public string Account { get; set; }

        public string ClientCode { get; set; }

        /// <summary>
        /// Счёт и код клиента одной строкой для выбора в списках
        /// </summary>
        public string AccountClientCode { get; set; }

        public string FirmName { get; set; }

        public string TypeClass { get; set; }

        public string Portfolio { get; set; }

        public bool IsRealStop { get; set; }

        public bool IsCryptoExchange { get; set; }
    }
}
