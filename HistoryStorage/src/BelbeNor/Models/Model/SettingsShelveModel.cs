using System.Xml.Serialization;

namespace BelbeNor.Models.Model
{
    /// <summary>
    /// Сценарий с настройками робота, прочитанный из файла сценариев источника
    /// </summary>
    public class SettingsShelveModel : ScenariesModel
    {
    }

    /// <summary>
    /// Робот сценария: имя, эксперт и терминал
    /// </summary>
    public class RobotAccount
    {
        public string Name { get; set; }

        public Expert Expert { get; set; }

        [XmlIgnore]
        public object Terminal { get; set; }
    }

    /// <summary>
    /// Эксперт робота; кросс-эксперт торгует по нескольким сценариям сразу
    /// </summary>
    [XmlInclude(typeof(CrossExpert))]
    public class Expert
    {
        public string ExpertName { get; set; }

        public bool ExpertOfCross()
        {
            return this is IExpertCross;
        }
    }

    public interface IExpertCross
    {
    }

    public class CrossExpert : Expert, IExpertCross
    {
    }
}
