namespace Adapter.TransaqConnector.Model.GetObjectXml
{
    /// <summary>
    /// Служебные команды коннектору
    /// </summary>
    internal static class Transaq_ConnectorCommand
    {
        /// <summary>
        /// Запрос состояния сервера (сервер отвечает server_status)
        /// </summary>
        public static string Transaq_Reflect()
        {
            return new TransaqCommands().ServerStatus();
        }
    }
}
