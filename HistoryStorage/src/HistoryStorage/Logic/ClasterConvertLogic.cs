using BelbeNor.Models.CandleVol;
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
            // Объемы сделок инструмента по ценам: покупки и продажи на каждом уровне
            var volumes = new HorizontalsVolsModel { Security = finInfo.Security };
            foreach (var trade in finInfo.AllTrades)
                volumes.SetVol(trade);
            finInfo.HorizontalVolume = volumes;
        }
    }
}
