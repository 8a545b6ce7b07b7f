using System;

namespace DralaTec
{
    /// <summary>
    /// Строки подписей графиков сканера хранят переводы строк знаком ⏎
    /// </summary>
    public static class Syntax
    {
        /// <summary>
        /// Возвращает переводы строк на место знаков ⏎
        /// </summary>
        public static string RestoreSourceString(string text)
        {
            return text?.Replace("⏎", Environment.NewLine);
        }
    }
}
