namespace Adapter.Telradex.Scrappers
{
    /// <summary>
    /// Разбор страницы эмитентов закончен
    /// </summary>
    public delegate void OnScrappingComplete();

    /// <summary>
    /// Новая строка лога загрузчика
    /// </summary>
    public delegate void NewLogItem(string item);
}
