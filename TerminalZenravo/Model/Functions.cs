using System;

namespace TerminalZenravo.Model
{
    /// <summary>
    /// Вспомогательные функции окон
    /// </summary>
    public static class Functions
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// Случайное число от 0 до max - 1
        /// </summary>
        public static int GetRandomFromFormula(int max)
        {
            return Random.Next(max);
        }

        /// <summary>
        /// Текущее время строкой (отметки начала и конца операций)
        /// </summary>
        public static string GetDateForStringFormat()
        {
            return DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff");
        }
    }
}
