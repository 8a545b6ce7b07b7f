using NLog;

namespace Adapter.TransaqConnector
{
    /// <summary>
    /// Лог команд коннектора
    /// </summary>
    internal static class LastLog
    {
        public static readonly Logger logger = LogManager.GetLogger("TransaqConnector");
    }
}
