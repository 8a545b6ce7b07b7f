using System.Runtime.Serialization;

namespace ModulSolution.Model
{
    /// <summary>
    /// Описание робота (модуля): имя, описание, автор, версия. Сохраняется History.Save в корне Root
    /// элементами RobotParam, которые History.Load читает обратно.
    /// </summary>
    [DataContract(Name = "RobotParam", Namespace = "")]
    public class StrategyParams
    {
        /// <summary>
        /// Робот модуля (а не стратегия)
        /// </summary>
        [DataMember]
        public bool IsModul { get; set; }

        [DataMember]
        public string NameRobot { get; set; }

        [DataMember]
        public string Desription { get; set; }

        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public string Version { get; set; }
    }
}
