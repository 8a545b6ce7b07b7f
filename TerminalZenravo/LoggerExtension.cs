using NLog;

namespace TerminalZenravo
{
    public static class LoggerExtension
    {
        /// <summary>
        /// Запись об ошибке в журнал ошибок
        /// </summary>
        public static void ErrorCreate(this Logger logger, string message)
        {
            logger.Error(message);
        }
    }
}
