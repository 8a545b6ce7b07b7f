using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using ModulSolution.Model;

namespace ModulSolution.SourceStrategy
{
    /// <summary>
    /// Папки пользовательских скриптов тестера
    /// </summary>
    public static class ScriptTester
    {
        /// <summary>
        /// Скрипты статистики (отбор результатов форвард-теста)
        /// </summary>
        public static string StatScript = Path.Combine(Global.PathToProgram, "Scripts", "Statistics");
    }

    public static class InvokeScript
    {
        /// <summary>
        /// Список скриптов папки (имена без расширения)
        /// </summary>
        public static void UpdateUserScript(ComboBox box, string dir)
        {
            box.ItemsSource = Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*.cs").Select(Path.GetFileNameWithoutExtension).ToList()
                : new List<string>();
        }
    }
}
