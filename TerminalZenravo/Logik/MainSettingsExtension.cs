using BelbeNor.CommonSettings;
using TerminalZenravo.Logik;

namespace TerminalZenravo
{
    public static class MainSettingsExtension
    {
        /// <summary>
        /// Настройки программы в файл настроек
        /// </summary>
        public static void Save(this MainSettingsModel settings)
        {
            MainSettingsStore.Save(settings, MainSettingsStore.PathSetting);
        }
    }
}
