using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Quik.Model.Tables
{
    /// <summary>
    /// Лимит по срочному счету
    /// </summary>
    public class LimitMoneyFuturesModel : ViewModelBase, IMoneyFutures
    {
        /// <summary>
        /// Plain data row with no change notification; property setters do not raise
        /// OnPropertyChanged.
        /// </summary>
        public string Company { get; set; }
        public string Account { get; set; }
        public string Currency { get; set; }
        public string TypeLimit { get; set; }
        public double LimitOpenPosition { get; set; }
        public double CurrentEmptyPosition { get; set; }
        public double CurrentEmptyOrder { get; set; }
        public double CurrentEmptyOpen { get; set; }
        public double PlanEmptyPosition { get; set; }
        public double VariableMarga { get; set; }
        public double Dohod { get; set; }
        public double ExchangeFee { get; set; }
        public double LastLimitOpenPosition { get; set; }
    }
}
