/*
 * Plain data holder pairing two double amounts with exchange strings, plus a transfer end time.
 */
namespace ModulRebalance.Models
{
    public class WithdrawAwaitMoneyModel
    {
        public double Withdraw { get; set; }
        public string ExchangeWithdraw { get; set; }
        public double Await { get; set; }
        public string ExchangeAwait { get; set; }

        public System.DateTime TimeEndTransfer { get; set; }

        /// <summary>
        /// Sets nothing, so amounts start at zero, strings at null and the time at
        /// DateTime.MinValue.
        /// </summary>
        public WithdrawAwaitMoneyModel()
        {
            
        }
    }
}
