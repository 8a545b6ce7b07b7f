namespace BelbeNor.CommonSettings.Testing
{
    /// <summary>
    /// Оптимизация по умолчанию: встроенный скрипт статистики
    /// </summary>
    public static class OptimizationDefaultSetting
    {
        public const string NameScriptStatistic = "Statistic";
    }
}
