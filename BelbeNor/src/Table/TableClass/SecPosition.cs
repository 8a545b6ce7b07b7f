using System;
using System.Collections.Generic;

namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Позиция по валюте (инструменту) на счёте биржи, с последним зачислением.
    /// </summary>
    [Serializable]
    public class SecPosition : IPositionShares
    {
        public string Symbol { get; set; }
        public string NameSymbol { get; set; }
        public string Account { get; set; }
        public string ClientCode { get; set; }

        /// <summary>
        /// Публичный ключ счета криптобиржи
        /// </summary>
        public string Skey { get; set; }
        public double Balance { get; set; }
        public double EnterOst { get; set; }
        public DateTime LastTimeUpdate { get; set; }
        public Dictionary<string, object> DicValue { get; set; }

        /// <summary>
        /// Сумма последнего зачисления
        /// </summary>
        public double Deposit { get; set; }

        public DateTime LastTimeDeposit { get; set; }
    }
}
