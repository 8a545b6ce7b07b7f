using System;
using System.Collections.Generic;
using BelbeNor.Table;

namespace ModulSolution.Model.HistoryTest
{
    /// <summary>
    /// Котировка инструмента на баре истории (цена закрытия бара), которую тест подает тестовому серверу
    /// </summary>
    public class HistoryQuote : ISecurity
    {
        public string Seccode { get; set; }
        public string ClassCode { get; set; }
        public double LastPrice { get; set; }
        public DateTime TimeLastChange { get; set; }
        /// <summary>
        /// LotSize defaults to 1 unless the test sets it.
        /// </summary>
        public double LotSize { get; set; } = 1;
        /// <summary>
        /// Bid, offer and close all equal the bar's price, so a test sees no spread.
        /// </summary>
        public double Bid => LastPrice;
        public double Offer => LastPrice;
        public double ClosePrice => LastPrice;

        /// <summary>
        /// Members the test does not fill return zero, an empty string or DateTime.MinValue.
        /// DicValue returns null, so callers must check it before use.
        /// </summary>
        public string Isin => Seccode;
        public string ShortName => Seccode;
        public int Accuracy => 0;
        public double MinAmount => 0;
        public double MaxAmount => 0;
        public double MinStep => 0;
        public double MaxPrice => 0;
        public double MinPrice => 0;
        public double LastChangePercent => 0;
        public double OpenPrice => 0;
        public double GoSell => 0;
        public double GoBuy => 0;
        public double PointCost => 0;
        public string TradingStatus => "";
        public string Status => "";
        /// <summary>
        /// Always true, so a history instrument always counts as trading.
        /// </summary>
        public bool IsTrade => true;
        public double PriceQuotation => 0;
        public double TheorPrice => 0;
        public string BaseActive => "";
        public string TypeOption => "";
        public double Strike => 0;
        public double Volatility => 0;
        public DateTime DateExpire => DateTime.MinValue;
        public double PrevLastPrice => 0;
        public string LastNumberTrade => "";
        public Dictionary<string, object> DicValue => null;
        public int NumBids => 0;
        public int NumOffers => 0;
        public int NumTrades => 0;
        public double VolatToday => 0;
        public DateTime NextCoupon => DateTime.MinValue;
        public DateTime MatDate => DateTime.MinValue;
        public int CouponPeriod => 0;
        public double Yield => 0;
        public double Duration => 0;
        public double Accuedint => 0;
        public double SecFaceValue => 0;
        public double CouponValue => 0;
        public string SecType => "";
        public string QuotesBasis => "";
        public string TypePriceBond => "";
        public int DaysToMatDateBond => 0;
        public double MinNational => 0;
        public bool IsCrypto => false;
    }
}
