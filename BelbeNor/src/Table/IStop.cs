using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Стоп-заявка
    /// </summary>
    public interface IStop
    {
        bool AnotherServer { get; }
        DateTime DateTimeKill { get; }
        /// <summary>
        /// KillCount and Time are the only members writable through this interface.
        /// </summary>
        int KillCount { get; set; }
        string Number { get; }
        DateTime Time { get; set; }
        string TypeStop { get; }
        string Symbol { get; }
        string ClassCode { get; }
        string Operation { get; }
        string Account { get; }
        string ClientCode { get; }
        double StopPrice { get; }
        double Price { get; }
        double Quantity { get; }
        double Balance { get; }
        double FilledQuantity { get; }
        string Comment { get; }
        string NumberOrder { get; }
        string Status { get; }
        string Result { get; }
        string Id { get; }
        /// <summary>
        /// Spread and OtstupMaxMin each have an IsPercent flag further down, so always read each
        /// value together with its flag.
        /// </summary>
        double Spread { get; }
        double OtstupMaxMin { get; }
        double TpActivationPrice { get; }
        bool IsPercentOtstupMaxMin { get; }
        bool IsPercentSpread { get; }
    }
}
