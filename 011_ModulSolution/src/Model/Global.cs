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
    }
}
