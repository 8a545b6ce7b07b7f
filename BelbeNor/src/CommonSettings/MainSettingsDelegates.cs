namespace BelbeNor.CommonSettings
{
    /// <summary>
    /// Открыто меню с именем nameOpenMenu
    /// </summary>
    public delegate void OpenMenu(string nameOpenMenu);

    /// <summary>
    /// Сохранить настройки
    /// </summary>
    public delegate void Save();

    /// <summary>
    /// Сохранить стратегии
    /// </summary>
    public delegate void SaveStratetgies();
}
