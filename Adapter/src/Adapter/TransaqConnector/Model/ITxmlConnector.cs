namespace Adapter.TransaqConnector.Model
{
    /// <summary>
    /// Оболочка библиотеки коннектора (TXmlConnector2..5, у каждой своя копия библиотеки)
    /// </summary>
    public interface ITxmlConnector
    {
        /// <summary>
        /// Инициализировать библиотеку (папка логов, уровень логов) и направить ее ответы в DataHandler подключения
        /// </summary>
        void Createsubscribe(string path, TrConItem item, int level);

        /// <summary>
        /// Отписать подключение и выгрузить библиотеку
        /// </summary>
        void Unsubscribe(TrConItem item);

        string SendCommand(string command);

        string ConnectorInitialize(string path, short logLevel);

        string ConnectorUnInitialize();

        void RaiseNewDataEvent(string data);
    }
}
