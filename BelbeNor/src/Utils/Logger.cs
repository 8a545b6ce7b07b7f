using System.Diagnostics;

namespace BelbeNor.Utils
{
    /// <summary>
    /// Журнал окон программы: ошибки пишутся в трассировку
    /// </summary>
    public static class Logger
    {
        public static void Fatal(string message)
        {
            Trace.TraceError(message);
        }
    }
}
