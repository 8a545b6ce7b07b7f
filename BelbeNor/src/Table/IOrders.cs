using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Заявка
    /// </summary>
    public interface IOrders
    {
        bool AnotherServer { get; }
        /// <summary>
        /// Comment, Number, Status and Time are the only members writable through this interface,
        /// so order updates go through these four.
        /// </summary>
        string Comment { get; set; }
        string Account { get; }
        string Symbol { get; }
        string ClassCode { get; }
        string Number { get; set; }
        string Operation { get; }
        double Balance { get; }
        double Price { get; }
        double Quantity { get; }
        string Status { get; set; }
        DateTime Time { get; set; }
        string ClientCode { get; }
        string Id { get; }
        DateTime DateTimeKill { get; }
    }
}
