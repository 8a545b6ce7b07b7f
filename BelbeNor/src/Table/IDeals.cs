/*
 * Describes one trade row as settable properties: its date and time, order and trade numbers,
 * class code, symbol, operation, account and client code, price, quantity, comment and volume in
 * account currency.
 */
using System;
using System.Windows.Markup;

namespace BelbeNor.Table
{
    public interface IDeals
    {
        DateTime DateTrade { get; set; }
        string Order { get; set; }
        string NumberTrade { get; set; }
        string ClassCode { get; set; }
        string Symbol { get; set; }
        string Operation { get; set; }
        string Account { get; set; }
        double Price { get; set; }
        double Quantity { get; set; }
        string Comment { get; set; }
        string ClientCode { get; set; }
        /// <summary>
        /// Объем в валюте счета
        /// </summary>
        double Volume { get; set; }
    }
}
