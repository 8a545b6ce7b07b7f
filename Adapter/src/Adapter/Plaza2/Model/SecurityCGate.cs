/*
 * SecurityCGate holds one instrument's data as a flat set of read-write properties and implements
 * ISecurity, so other code can use it through that interface. Every property is auto-implemented,
 * so assigning one runs no code here, and nothing is checked or derived; callers fill in the
 * values and decide which ones apply. Numbers start at 0, strings and DicValue at null, bools at
 * false and dates at DateTime.MinValue until set. It inherits from ViewModelBase, but none of
 * these setters call any member of that base.
 */
namespace Adapter.Plaza2.Model
{
    using System;
    using System.Collections.Generic;
    using BelbeNor;
    using BelbeNor.Table;

    public class SecurityCGate : ViewModelBase, ISecurity
    {
        private string _isin;

        private string _seccode;

        private string _classCode;

        private int _accuracy;

        private double _minStep;

        private double _maxPrice;

        private double _minPrice;

        private double _lastPrice;

        private double _lotSize;

        private double _goSell;

        private double _goBuy;

        private double _pointCost;

        private double _bid;

        private double _offer;

        private string _tradingStatus;

        private string _status;

        private DateTime _timeChange;

        private double _lastChangePercent;

        private double _closePrice;

        private double _openPrice;

        private DateTime _timeLastChange;

        private string _shortName;

        private bool _isTrade;

        private double _theorPrice;

        private bool _isCrypto;

        private double _minAmount;

        private double _maxAmount;

        private Dictionary<string, object> _dicValue;

        private double _prevLastPrice;

        private string _lastNumberTrade;

        private string _baseActive;

        private string _typeOption;

        private double _strike;

        private DateTime _dateExpire;

        private double _priceQuotation;

        private double _volatility;

        private int _isinId;

        private int _numBids;

        private int _numOffers;

        private int _numTrades;

        private double _volatToday;

        private DateTime _nextCoupon;

        private DateTime _matDate;

        private int _couponPeriod;

        private double _yield;

        private double _duration;

        private double _accuedint;

        private double _secFaceValue;

        private double _couponValue;

        private string _secType;

        private string _quotesBasis;

        private string _typePriceBond;

        private int _daysToMatDateBond;

        private double _minNational;

        public string Isin { get; set; }

        public string ShortName { get; set; }

        public bool IsCrypto { get; set; }

        public double MinAmount { get; set; }

        public double MaxAmount { get; set; }

        /// <summary>
        /// Starts as null, so a reader must check it before any lookup; keys are strings and values
        /// are untyped, so each reader must cast what it takes out.
        /// </summary>
        public Dictionary<string, object> DicValue { get; set; }

        public double PrevLastPrice { get; set; }

        public string LastNumberTrade { get; set; }

        public double TheorPrice { get; set; }

        public string BaseActive { get; set; }

        public string TypeOption { get; set; }

        public double Strike { get; set; }

        public DateTime DateExpire { get; set; }

        public double PriceQuotation { get; set; }

        public double Volatility { get; set; }

        public bool IsTrade { get; set; }

        /// <summary>
        /// TimeChange and TimeLastChange are separate values; assigning one leaves the other
        /// unchanged.
        /// </summary>
        public DateTime TimeChange { get; set; }

        /// <summary>
        /// LastChangePercent is stored, not computed from LastPrice, PrevLastPrice or ClosePrice,
        /// so it keeps its last assigned value when those change.
        /// </summary>
        public double LastChangePercent { get; set; }

        public DateTime TimeLastChange { get; set; }

        /// <summary>
        /// Bid and Offer are independent; nothing here keeps Bid below Offer or updates NumBids and
        /// NumOffers along with them.
        /// </summary>
        public double Bid { get; set; }

        public double Offer { get; set; }

        public string Seccode { get; set; }

        public string ClassCode { get; set; }

        /// <summary>
        /// Accuracy is stored as given; no price property here is rounded to it or checked against
        /// it, MinStep, MinPrice or MaxPrice.
        /// </summary>
        public int Accuracy { get; set; }

        public double MinStep { get; set; }

        public double MaxPrice { get; set; }

        public double MinPrice { get; set; }

        public double LastPrice { get; set; }

        public double LotSize { get; set; }

        public double ClosePrice { get; set; }

        public double OpenPrice { get; set; }

        public double GoSell { get; set; }

        public double GoBuy { get; set; }

        public double PointCost { get; set; }

        public string TradingStatus { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// IsinId is an int kept apart from the Isin string; setting one does not change the other.
        /// </summary>
        public int IsinId { get; set; }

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

        public int DaysToMatDateBond { get; set; }

        public double MinNational { get; set; }
    }
}
