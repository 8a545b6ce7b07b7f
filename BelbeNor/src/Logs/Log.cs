using System.Diagnostics;

namespace BelbeNor.Logs
{
    /// <summary>
    /// Журнал программы: предупреждения пишутся в трассировку.
    /// </summary>
    public static class Log
    {
        public static void MyWriteWarning(string message)
        {
            Trace.TraceWarning(message);
        }
    }
}
