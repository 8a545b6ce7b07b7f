using DralaTec.Model;

namespace ModulSolution.Model
{
    /// <summary>
    /// Стратегия в окне теста
    /// </summary>
    public partial class StratetgyItem
    {
        /// <summary>
        /// Робот стратегии, которого тестирует и оптимизирует окно теста
        /// </summary>
        public BaseRobotModel GetOrCreateRobotSetting()
        {
            return DefaultParamOpt ?? (DefaultParamOpt = new BaseRobotModel());
        }
    }
}
