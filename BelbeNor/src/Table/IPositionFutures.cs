using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Позиция срочного рынка
    /// </summary>
    public interface IPositionFutures : IPos
    {
        /// <summary>
        /// This adds futures fields on top of IPos, so an implementer must supply both sets of
        /// members.
        /// </summary>
        string ClientCode { get; }
        string Symbol { get; }
        double EnterEmptyPos { get; }
        double CurrentLongPos { get; }
        double CurrentShortPos { get; }
        double Balance { get; }
        double ActiveBuy { get; }
        double ActiveSell { get; }
        double VariableMarga { get; }
    }
}
