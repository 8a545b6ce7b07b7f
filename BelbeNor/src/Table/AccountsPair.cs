using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Пара торговый счёт - код клиента.
    /// </summary>
    [Serializable]
    public class AccountsPair
    {
        public AccountsPair()
        {
        }

        /// <summary>
        /// Счет терминала в списке счетов окна подключения
        /// </summary>
        public AccountsPair(bool isRealStop, string clientCode, string account, string typeClass, bool isCryptoExchange)
        {
            IsRealStop = isRealStop;
            ClientCode = clientCode;
            Account = account;
            TypeClass = typeClass;
            IsCryptoExchange = isCryptoExchange;
            AccountClientCode = account + " " + clientCode;
        }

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

        /// <summary>
        /// Вид счета, с которым подключение сохраняет счет (вид счета терминала - TypeClass)
        /// </summary>
        public string AccountSys { get; set; }
    }
}
