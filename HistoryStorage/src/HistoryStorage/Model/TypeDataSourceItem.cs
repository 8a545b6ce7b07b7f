namespace HistoryStorage.Model
{
    /// <summary>
    /// Вид источника данных: свечи из файла или загрузка с Finnhub
    /// </summary>
    public enum TypeDataSourceItem
    {
        Candle,
        Finnhub
    }

    /// <summary>
    /// Откуда загружаются данные
    /// </summary>
    public enum EnumTypeWebResource
    {
        FileAscii
    }

    /// <summary>
    /// Вид загружаемых данных
    /// </summary>
    public enum EnumTypeData
    {
        ForexMinutes
    }
}
