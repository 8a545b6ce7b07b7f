using System;

namespace BelbeNor
{
    /// <summary>
    /// Инструмент внешнего источника (IB TWS, IqFeed): его имя и класс у источника и параметры контракта.
    /// </summary>
    [Serializable]
    public class ForeignInstrumentModel
    {
        public string ForeignClassName { get; set; }

        public string ForeignSecurityName { get; set; }

        public string Instrument { get; set; }

        public string Symbol { get; set; }

        public string Code { get; set; }

        public string Class { get; set; }

        public string Type { get; set; }

        public string CodeIb { get; set; }

        public string NameTicker { get; set; }

        public string Currency { get; set; }

        public string CcyBase { get; set; }

        public string CcyComp { get; set; }

        public string Exchange { get; set; }

        public string PrimaryExch { get; set; }

        public string CodePrimaryExch { get; set; }

        public string TypeInstr { get; set; }

        /// <summary>
        /// PriceMagnifier, MinTick and Multiplier are held as text and must be parsed before any
        /// price arithmetic.
        /// </summary>
        public string PriceMagnifier { get; set; }

        public string MinTick { get; set; }

        public string LastTradeDateOrContractMonth { get; set; }

        /// <summary>
        /// Strike is the only numeric field and reads 0 when never set.
        /// </summary>
        public double Strike { get; set; }

        public string Multiplier { get; set; }

        public string TradingClass { get; set; }

        public string Right { get; set; }

        public string LocalSymbol { get; set; }
    }
}
