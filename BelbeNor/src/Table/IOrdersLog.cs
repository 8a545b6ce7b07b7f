using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Запись журнала заявок (OrdersLog)
    /// </summary>
    public interface IOrdersLog
    {
        long ReplRev { get; }
        long IdOrd { get; }
        int SessId { get; }
        int IsinId { get; }
        int Amount { get; }
        int AmountRest { get; }
        long IdDeal { get; }
        int Status { get; }
        double Price { get; }
        DateTime Moment { get; }
        /// <summary>
        /// Dir is the only member writable through this interface; all the others are read-only
        /// here.
        /// </summary>
        int Dir { get; set; }
        int Action { get; }
        double DealPrice { get; }
        string ClassCode { get; }
        string Symbol { get; }
    }
}
