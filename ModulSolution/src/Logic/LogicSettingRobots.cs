using DralaTec.Model;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Настройки роботов в окнах теста
    /// </summary>
    public static class LogicSettingRobots
    {
        /// <summary>
        /// Робот, открытый в окне теста
        /// </summary>
        public static BaseRobotModel TestingRobot { get; set; }
    }
}
