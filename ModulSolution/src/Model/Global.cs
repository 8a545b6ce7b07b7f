namespace ModulSolution.Model
{
    /// <summary>
    /// Общие для программы значения
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Расширение файлов настроек роботов (History.SaveBaseRobotModel / LoadBaseRobotModel)
        /// </summary>
        public static string TypeFileSetting = "settings";

        /// <summary>
        /// Папка программы
        /// </summary>
        public static string PathToProgram = System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        /// <summary>
        /// Имена скриптов стратегий на диске
        /// </summary>
        public static System.Collections.Generic.List<string> BaseNameScript;
    }
}
