using System;
using System.Collections.Generic;

namespace BelbeNor.Table
{
    /// <summary>
    /// Share position that adds update time, account and incoming balance to the base view.
    /// </summary>
    public interface IPositionShares : IPos
    {
        /// <summary>
        /// Время последнего обновления
        /// </summary>
        DateTime LastTimeUpdate { get; }

        /// <summary>
        /// Имя инструмента
        /// </summary>
        string NameSymbol { get; }

        /// <summary>
        /// Счет в QUIK
        /// </summary>
        string Account { get; }

        /// <summary>
        /// Входящие позиции по счету
        /// </summary>
        double EnterOst { get; }

	    /// <summary>
	    /// Extra values keyed by string. Values are untyped objects and must be cast.
	    /// </summary>
	    Dictionary<string, object> DicValue { get; }
    }
}
