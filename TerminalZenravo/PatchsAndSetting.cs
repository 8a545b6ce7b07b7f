using System;
using System.IO;

namespace TerminalZenravo
{
    /// <summary>
    /// Папки программы
    /// </summary>
    public static class PatchsAndSetting
    {
        /// <summary>
        /// Папка программы (DemoLicense.xml)
        /// </summary>
        public static string SetOfDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        /// <summary>
        /// Сохраненные логины пользователей
        /// </summary>
        public static string DirAutorization = Directory.CreateDirectory(Path.Combine(SetOfDirectory, "Autorization")).FullName;
    }
}
