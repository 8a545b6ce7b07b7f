using System;
using System.Collections.Generic;

namespace BelbeNor.Table
{
    /// <summary>
    /// Денежные лимиты фондового рынка
    /// </summary>
    public interface IMoneyShares
    {
        string Currency { get; }
        /// <summary>
        /// The property is get-only, but any holder can still change the dictionary it returns.
        /// </summary>
        Dictionary<string, object> DicValue { get; }
        string Firm { get; }
        string ClientCode { get; }
        string Account { get; }
        double OpenBalance { get; }
        double Balance { get; }
        string LimitKind { get; }
        string Group { get; }
    }
}
