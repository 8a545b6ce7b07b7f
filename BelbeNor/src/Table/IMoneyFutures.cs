using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Денежные лимиты срочного рынка
    /// </summary>
    public interface IMoneyFutures
    {
        /// <summary>
        /// All amounts are double, so compare them with a tolerance, as IsModDif does, rather than
        /// with ==.
        /// </summary>
        string Company { get; }
        string Account { get; }
        string Currency { get; }
        string TypeLimit { get; }
        double LimitOpenPosition { get; }
        double CurrentEmptyPosition { get; }
        double CurrentEmptyOrder { get; }
        double CurrentEmptyOpen { get; }
        double PlanEmptyPosition { get; }
        double VariableMarga { get; }
        double Dohod { get; }
        double ExchangeFee { get; }
        double LastLimitOpenPosition { get; }
    }
}
