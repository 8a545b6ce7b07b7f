namespace Adapter.Properties
{
    /// <summary>
    /// Строки окон настроек
    /// </summary>
    public static class Resources
    {
        public static string MainSetting__Legend_MainSetting => "Настройки";
    }
}
