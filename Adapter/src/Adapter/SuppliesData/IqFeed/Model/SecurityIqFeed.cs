/*
 * Holds one security's reference data and market snapshot as a plain mutable record implementing
 * ISecurity. Every member is an auto-property with no validation, conversion or change
 * notification. An unset member keeps its default: null for strings and DicValue, zero for
 * numbers, false for flags, DateTime.MinValue for dates.
 */
using System;
using System.Collections.Generic;
using BelbeNor.Table;

namespace Adapter.SuppliesData.IqFeed.Model
{
    public class SecurityIqFeed : ISecurity
    {
        public string Isin { get; set; }
        public string Seccode { get; set; }
        public string ShortName { get; set; }
        public string ClassCode { get; set; }
        /// <summary>
        /// Plain int with no range check, so a negative or oversized value is stored as given.
        /// </summary>
        public int Accuracy { get; set; }
        public double MinAmount { get; set; }
        public double MaxAmount { get; set; }
        public double MinStep { get; set; }
        public double MaxPrice { get; set; }
        public double MinPrice { get; set; }
        public double LastPrice { get; set; }
        public double LastChangePercent { get; set; }
        public double ClosePrice { get; set; }
        public double OpenPrice { get; set; }
        public double GoSell { get; set; }
        public double GoBuy { get; set; }
        public double PointCost { get; set; }
        public string TradingStatus { get; set; }
        public string Status { get; set; }
        public bool IsTrade { get; set; }
        public double LotSize { get; set; }
        public double Bid { get; set; }
        public double Offer { get; set; }
        /// <summary>
        /// Stored exactly as assigned, including its DateTime.Kind; nothing here converts time
        /// zones.
        /// </summary>
        public DateTime TimeLastChange { get; set; }
        public double PriceQuotation { get; set; }
        public double TheorPrice { get; set; }
        public string BaseActive { get; set; }
        public string TypeOption { get; set; }
        public double Strike { get; set; }
        public double Volatility { get; set; }
        public DateTime DateExpire { get; set; }
        /// <summary>
        /// Not updated when LastPrice is set; the caller must copy the old price here itself.
        /// </summary>
        public double PrevLastPrice { get; set; }
        public string LastNumberTrade { get; set; }
        /// <summary>
        /// Null until assigned, so check it before indexing; values are object and need casting
        /// when read.
        /// </summary>
        public Dictionary<string, object> DicValue { get; set; }
        public int NumBids { get; set; }
        public int NumOffers { get; set; }
        public int NumTrades { get; set; }
        public double VolatToday { get; set; }
        public DateTime NextCoupon { get; set; }
        public DateTime MatDate { get; set; }
        public int CouponPeriod { get; set; }
        public double Yield { get; set; }
        public double Duration { get; set; }
        public double Accuedint { get; set; }
        public double SecFaceValue { get; set; }
        public double CouponValue { get; set; }
        public string SecType { get; set; }
        public string QuotesBasis { get; set; }
        public string TypePriceBond { get; set; }
        /// <summary>
        /// Stored separately from MatDate and not recomputed when MatDate changes.
        /// </summary>
        public int DaysToMatDateBond { get; set; }
        public double MinNational { get; set; }
        public bool IsCrypto { get; set; }
    }
}
