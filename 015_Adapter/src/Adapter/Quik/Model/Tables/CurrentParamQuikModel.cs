using System;
using BelbeNor.Terminals;

namespace Adapter.Quik.Model.Tables
{
    /// <summary>
    /// No validation; unset numbers stay zero and the coupon date stays DateTime.MinValue.
    /// </summary>
    public class CurrentParamQuikModel : IQuik
    {
        /// <summary>
        /// Defaults to true, so every instance marks itself as terminal data without the caller
        /// setting it.
        /// </summary>
        public bool IsQuik { get; set; } = true;
        public double ExchPay { get; set; }

        public int CountLastDeal { get; set; }
        public long CountAllDeals { get; set; }
        public int CountOrdersOnBuy { get; set; }
        public int CountOrdersOnSell { get; set; }
        public int OpenInterest { get; set; }
        public int CountDealsOnAuction { get; set; }
        public int CountDealsToday { get; set; }
        public double MaxPriceDeal { get; set; }
        public double MinPriceDeal { get; set; }
        public double PhraseOnMoney { get; set; }
        public double PhraseInMoneyLastDeal { get; set; }
        public double VolumeMoneyAuction { get; set; }
        public DateTime DateOfPaymentOfTheCoupon { get; set; }
        public int CouponDuration { get; set; }
        public double SizeCoupon { get; set; }
    }
}
