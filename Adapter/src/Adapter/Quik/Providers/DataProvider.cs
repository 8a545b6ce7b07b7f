using System.Collections.Generic;
using System.Diagnostics;
using Adapter.Model;

namespace Adapter.Quik.Providers
{
    /// <summary>
    /// Отправленные транзакции: ответы QUIK находят свою транзакцию по номеру
    /// </summary>
    internal static class DataProvider
    {
        public static List<ParamOfTransactionModel> _lstParamOfTransaction = new List<ParamOfTransactionModel>();
    }

    internal enum OrderResult
    {
        Ok,
        Error
    }

    /// <summary>
    /// Журнал подключения QUIK
    /// </summary>
    internal static class app
    {
        public static class Log
        {
            public static void Info(string message) => Trace.WriteLine(message);
        }
    }
}
