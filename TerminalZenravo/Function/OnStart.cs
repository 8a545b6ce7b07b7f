using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModulSolution.Model;

namespace ModulSolution.Function
{
    /// <summary>
    /// Значения сеанса программы: папка скриптов стратегий и пароль сеанса для запуска
    /// стратегий из контейнеров
    /// </summary>
    public static class OnStart
    {
        public static string PathToScriptsAndLibs = Path.Combine(Global.PathToProgram, "Scripts");

        public static string Password = "";
    }

    /// <summary>
    /// Строки списка стратегий
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Элемент-папка стратегий в таблице стратегий
        /// </summary>
        public const string StrategiesFolder = "Стратегии";
    }

    /// <summary>
    /// Скрипты стратегий на диске
    /// </summary>
    public static class StratetgyListFolderToRead
    {
        /// <summary>
        /// Имена файлов скриптов (.cs, .txt, .sss) папки скриптов
        /// </summary>
        public static List<string> ReadScript()
        {
            if (!Directory.Exists(OnStart.PathToScriptsAndLibs))
                return new List<string>();
            return Directory.GetFiles(OnStart.PathToScriptsAndLibs)
                .Where(f => new[] { ".cs", ".txt", ".sss" }.Contains(Path.GetExtension(f)))
                .Select(Path.GetFileName).ToList();
        }
    }
}
