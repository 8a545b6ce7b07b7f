using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;
using Newtonsoft.Json;

namespace ModulSolution.Model
{
    /// <summary>
    /// Сохранение робота в файл настроек сканеров: XML робота (XmlSerializer, как у модулей) строкой JSON
    /// </summary>
    public static class BaseRobotModelSave
    {
        public static bool CanSave(this BaseRobotModel brm)
        {
            return !string.IsNullOrEmpty(brm.Name);
        }

        public static string Save(this BaseRobotModel brm)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(BaseRobotModel)).Serialize(writer, brm);
                return JsonConvert.SerializeObject(writer.ToString());
            }
        }
    }
}
