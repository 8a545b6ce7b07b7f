using System;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Метод окна, чьи вызовы и ошибки ведет журнал logger
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public class LoggingAttribute : Attribute
    {
        public LoggingAttribute(Type logger)
        {
            Logger = logger;
        }

        public Type Logger { get; }
    }
}
