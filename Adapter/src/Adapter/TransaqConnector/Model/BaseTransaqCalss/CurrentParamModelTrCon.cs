/*
 * Holds one instrument's descriptive data and current market values as a flat set of
 * auto-implemented properties, with no methods or logic of its own. Each property is a plain
 * get/set, so assigning a value runs no validation and triggers no side effect from this class;
 * callers fill and read the fields directly. Unassigned properties keep their CLR defaults: zero
 * for numbers, null for strings and the dictionary, and DateTime.MinValue for dates. The
 * exceptions are IsTrade, IsCrypto and Active, which start true.
 */
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.TransaqConnector.Model.BaseTransaqCalss
{
    /// <summary>
    /// Derives from ViewModelBase and implements ISecurity, so an instance can be passed wherever
    /// either type is expected.
    /// </summary>
    public class CurrentParamModelTrCon : ViewModelBase, ISecurity
    {
        public double TheorPrice { get; set; }
        public string BaseActive { get; set; }
        public string TypeOption { get; set; }
        public double Strike { get; set; }
        /// <summary>
        /// Before assignment this and the other DateTime properties read as DateTime.MinValue,
        /// which cannot be told apart from a real stored value by type alone.
        /// </summary>
        public System.DateTime DateExpire { get; set; }
        public double PriceQuotation { get; set; }
        /// <summary>
        /// Starts true, so a freshly built instance reports this flag set until a caller writes
        /// false.
        /// </summary>
        public bool IsTrade { get; set; } = true;
        public double LastChangePercent { get; set; }
        /// <summary>
        /// Also starts true, as does Active below; every other bool-like field here is a string or
        /// unset number.
        /// </summary>
        public bool IsCrypto { get; set; } = true;
        public double MinAmount { get; set; }
        public double MaxAmount { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned; callers must create the dictionary
        /// before adding entries.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> DicValue { get; set; }
        public double PrevLastPrice { get; set; }
        public int Secid { get; set; }
        public int Market { get; set; }
        public string ShortName { get; set; }
        public string Secname { get; set; }
        public string Pname { get; set; }
        public double ClearingPrice { get; set; }
        public bool Active { get; set; } = true;
        public double GoC { get; set; }
        public double GoNc { get; set; }
        public string PutCall { get; set; }
        public string OptType { get; set; }
        public int LotVolume { get; set; }
        public double BgoBuy { get; set; }
        public string Usecredit { get; set; }
        public string BuyMarket { get; set; }
        public string Nosplit { get; set; }
        public string Immocancel { get; set; }
        public string CancelBalance { get; set; }
        public string SecTz { get; set; }
        public double Accruedintvalue { get; set; }
        public double WapPrice { get; set; }
        public int BidDepth { get; set; }
        /// <summary>
        /// Stored separately from BidDepth: both start at zero, and neither is derived from the
        /// other. OfferDepth and OfferDeptht work the same way.
        /// </summary>
        public int BidDeptht { get; set; }
        public int OfferDepth { get; set; }
        public int OfferDeptht { get; set; }
        public int VolToday { get; set; }
        public int OpenPositions { get; set; }
        public int DeltaPositions { get; set; }
        public int QuantityLast { get; set; }
        public System.DateTime TimeLast { get; set; }
        public double Change { get; set; }
        public double Priceminusprevwaprice { get; set; }
        public double ValToday { get; set; }
        public double YieldDatWaprice { get; set; }
        public double MarketPriceToday { get; set; }
        public double HighBid { get; set; }
        public double LowOffer { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double CloseYield { get; set; }
        /// <summary>
        /// Independent of TheorPrice above: writing one leaves the other unchanged, so callers must
        /// set whichever one their readers use.
        /// </summary>
        public double TheoreticelPrice { get; set; }
        public double OpenPrice { get; set; }
        public System.DateTime TimeLastChange { get; set; }
        public double Bid { get; set; }
        public double Offer { get; set; }
        public string Isin { get; set; }
        public string Seccode { get; set; }
        public string ClassCode { get; set; }
        public int Accuracy { get; set; }
        public double MinStep { get; set; }
        public double MaxPrice { get; set; }
        public double MinPrice { get; set; }
        public double LastPrice { get; set; }
        public double ClosePrice { get; set; }
        public double GoSell { get; set; }
        public double GoBuy { get; set; }
        public double PointCost { get; set; }
        public string TradingStatus { get; set; }
        public string Status { get; set; }
        public double LotSize { get; set; }
        public double Volatility { get; set; }
        public string LastNumberTrade { get; set; }
        public int NumBids { get; set; }
        public int NumOffers { get; set; }
        public int NumTrades { get; set; }
        public double VolatToday { get; set; }
        /// <summary>
        /// Like MatDate below, reads as DateTime.MinValue until a caller assigns it.
        /// </summary>
        public System.DateTime NextCoupon { get; set; }
        public System.DateTime MatDate { get; set; }
        public int CouponPeriod { get; set; }
        public double Yield { get; set; }
        public double Duration { get; set; }
        public double Accuedint { get; set; }
        public double SecFaceValue { get; set; }
        public double CouponValue { get; set; }
        public string SecType { get; set; }
        public string QuotesBasis { get; set; }
        public string TypePriceBond { get; set; }
        public int DaysToMatDateBond { get; set; }
        public double MinNational { get; set; }
    }
}
