using System;
using Adapter.TransaqConnector.Logik;

namespace Adapter.TransaqConnector.Model
{
    /// <summary>
    /// Подключение коннектора (и инструмент из списка настроек: класс, код, площадка)
    /// </summary>
    public class TrConItem
    {
        public string ClassCode { get; set; }

        public string SecCode { get; set; }

        public string Board { get; set; }

        /// <summary>
        /// Имя подключения (для сообщений)
        /// </summary>
        public string _connectorName { get; set; }

        /// <summary>
        /// Время сервера по последнему ответу
        /// </summary>
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// Разбор ответов коннектора по этому подключению
        /// </summary>
        internal DataHandler Handler { get; set; }

        internal void OnNewData(object sender, EventArgs e)
        {
            Handler.Transaq_HandleData((string)e.GetType().GetProperty("data").GetValue(e));
        }
    }
}
