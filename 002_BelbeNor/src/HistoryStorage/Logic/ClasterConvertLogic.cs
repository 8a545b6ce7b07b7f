using DralaTec.Data;

namespace HistoryStorage.Logic
{
    /// <summary>
    /// Конвертирование временных рамок
    /// </summary>
    public class ClasterConvertLogic
    {
        /// <summary>
        /// Сконвертировать в временные рамки Кластер
        /// </summary>
        /// <param name="finInfo">Фин.инструмент</param>
        public void ConvertTimeClaster(FinInfoInstrument finInfo)
        {
        }
    }
}
