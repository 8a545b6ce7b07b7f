namespace ModulRebalance.Models
{
    /// <summary>
    /// Имена параметров робота, которые окна модуля читают и пишут
    /// </summary>
    public static class ConstantsForModulOptimization
    {
        /// <summary>
        /// Список валют ребалансировки (параметр SymbolSymbol логики)
        /// </summary>
        public const string NameListStringParams = "Symbols";
    }
}
