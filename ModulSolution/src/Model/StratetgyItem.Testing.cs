using System.Xml.Serialization;
using DralaTec.Model;
using Newtonsoft.Json;

namespace ModulSolution.Model
{
    /// <summary>
    /// Стратегия в окне теста
    /// </summary>
    public partial class StratetgyItem
    {
        /// <summary>
        /// Робот стратегии, которого тестирует и оптимизирует окно теста (не сохраняется)
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public BaseRobotModel RobotSetting { get; set; }

        public BaseRobotModel GetOrCreateRobotSetting()
        {
            return RobotSetting ?? (RobotSetting = new BaseRobotModel());
        }
    }
}
