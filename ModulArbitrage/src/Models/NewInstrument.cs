namespace ModulArbitrage.Models
{
    /// <summary>
    /// Имена параметров робота со списками инструментов, исполняемых по рынку (те же, что у полей LogicPairTrade)
    /// </summary>
    public static class NewInstrument
    {
        public static readonly string ListMarket = StringLookup.ResourceStrings.GetString(7684);
        public static readonly string ListClassCode = StringLookup.ResourceStrings.GetString(5810);
        public static readonly string ListSymbol = StringLookup.ResourceStrings.GetString(3700);
        public static readonly string ListDirMarket = StringLookup.ResourceStrings.GetString(3740);
        public static readonly string ListQunatity = StringLookup.ResourceStrings.GetString(7712);
        public static readonly string ListSlippage = StringLookup.ResourceStrings.GetString(7742);
    }
}
