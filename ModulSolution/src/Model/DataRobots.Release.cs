namespace ModulSolution.Model
{
    /// <summary>
    /// Версия и дата создания стратегий (окно добавления скрипта)
    /// </summary>
    public partial class DataRobots
    {
        public string Version { get; set; }
        public string DateCreate { get; set; }
    }
}
