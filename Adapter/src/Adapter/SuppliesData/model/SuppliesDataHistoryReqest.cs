using BelbeNor;

namespace Adapter.SuppliesData.model
{
    /// <summary>
    /// Класс параметры запроса истории
    /// </summary>
    public class SuppliesDataHistoryReqest
    {
        /// <summary>
        /// Производиться загрузка в терминал
        /// </summary>
        public bool IsLoadToEts { get; set; }

        /// <summary>
        /// Производится загрузка в файл
        /// </summary>
        public bool IsReqestFromSourceData { get; set; }

        /// <summary>
        /// Тип считывавемых данных тик или бар
        /// </summary>
        public string TypeTimeFrame { get; set; }

        /// <summary>
        /// Количество времени
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// Время начала запроса
        /// </summary>
        public string DateStart { get; set; }

        /// <summary>
        /// Время окончания запроса
        /// </summary>      
        public string DateEnd { get; set; }

        /// <summary>
        /// Время начала запроса
        /// </summary>
        public string TimeStart { get; set; }

        /// <summary>
        /// Время окончания запроса
        /// </summary>
        public string TimeEnd { get; set; }

        /// <summary>
        /// Символ бумаги поиска
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Количество загружаемых данныых
        /// </summary>
        public int DataPoints { get; set; }

        /// <summary>
        /// идентификатор задания запроса данных
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// информация о ценной бумаги
        /// </summary>
        public ForeignInstrumentModel ForeignInstrument { get; set; }
    }
}
