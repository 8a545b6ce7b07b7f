using System;
using System.Collections.Generic;

namespace BelbeNor.Table
{
    /// <summary>
    /// Инструмент: параметры торгов, цены, опционные и облигационные поля
    /// </summary>
    public interface ISecurity
    {
        string Isin { get; }
        string Seccode { get; }
        string ShortName { get; }
        /// <summary>
        /// ClassCode and LotSize are the only members writable through this interface.
        /// </summary>
        string ClassCode { get; set; }
        int Accuracy { get; }
        double MinAmount { get; }
        double MaxAmount { get; }
        double MinStep { get; }
        double MaxPrice { get; }
        double MinPrice { get; }
        /// <summary>
        /// Prices and amounts are double, so compare them with a tolerance rather than with ==.
        /// </summary>
        double LastPrice { get; }
        double LastChangePercent { get; }
        double ClosePrice { get; }
        double OpenPrice { get; }
        double GoSell { get; }
        double GoBuy { get; }
        double PointCost { get; }
        string TradingStatus { get; }
        string Status { get; }
        bool IsTrade { get; }
        double LotSize { get; set; }
        double Bid { get; }
        double Offer { get; }
        DateTime TimeLastChange { get; }
        double PriceQuotation { get; }
        double TheorPrice { get; }
        string BaseActive { get; }
        string TypeOption { get; }
        double Strike { get; }
        double Volatility { get; }
        DateTime DateExpire { get; }
        double PrevLastPrice { get; }
        string LastNumberTrade { get; }
        /// <summary>
        /// The property is get-only, but the returned dictionary itself stays mutable for every
        /// holder.
        /// </summary>
        Dictionary<string, object> DicValue { get; }
        int NumBids { get; }
        int NumOffers { get; }
        int NumTrades { get; }
        double VolatToday { get; }
        DateTime NextCoupon { get; }
        DateTime MatDate { get; }
        int CouponPeriod { get; }
        double Yield { get; }
        double Duration { get; }
        double Accuedint { get; }
        double SecFaceValue { get; }
        double CouponValue { get; }
        string SecType { get; }
        string QuotesBasis { get; }
        string TypePriceBond { get; }
        int DaysToMatDateBond { get; }
        double MinNational { get; }
        bool IsCrypto { get; }
    }
}
