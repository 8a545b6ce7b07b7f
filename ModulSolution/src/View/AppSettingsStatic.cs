namespace Solution.Settings
{
    /// <summary>
    /// Постоянные настройки окон программы
    /// </summary>
    public static class AppSettingsStatic
    {
        /// <summary>
        /// Сколько последних записей общего лога держит окно
        /// </summary>
        public const int CommonLogCount = 100;
    }

    /// <summary>
    /// Постоянные тексты сообщений
    /// </summary>
    public static class StaticMessages
    {
        public const string ExceptionText = "Ошибка.";
    }
}
