/*
 * Keeps one process-wide provider state and writes log lines to trace listeners; Disconnect and
 * Disable only assign that state.
 */
using System.Diagnostics;

namespace Adapter.Providers
{
    public enum AdapterStates
    {
        Connected,
        Suspended,
        Disconnected,
        Disabled
    }

    public enum LogMessageTypeIo
    {
        Info,
        Error
    }

    /// <summary>
    /// Состояние поставщика данных QUIK для терминалов trans2quik и его журнал
    /// </summary>
    public static class Provider
    {
        /// <summary>
        /// Starts as Connected, the zero-valued first member, until something assigns it.
        /// </summary>
        public static AdapterStates State { get; set; }

        public static void Disconnect()
        {
            State = AdapterStates.Disconnected;
        }

        public static void Disable()
        {
            State = AdapterStates.Disabled;
        }

        public static void OnLog(LogMessageTypeIo type, string message)
        {
            // The type name prefixes the text, so an Error entry reads "Error: " followed by the
            // message.
            Trace.WriteLine(type + ": " + message);
        }
    }
}
