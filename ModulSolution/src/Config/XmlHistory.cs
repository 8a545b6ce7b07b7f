using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;

namespace ModulSolution.Config
{
    /// <summary>
    /// Шаблоны роботов модулей
    /// </summary>
    public static class XmlHistory
    {
        /// <summary>
        /// Сохраняет робота как шаблон name.xml в папке Templates папки pathSave
        /// </summary>
        public static void SetXmlDataTemplates(object robot, string pathSave, string name)
        {
            var path = Directory.CreateDirectory(pathSave + "Templates").FullName;
            using (var writer = new StreamWriter(Path.Combine(path, name + ".xml")))
                new XmlSerializer(typeof(BaseRobotModel)).Serialize(writer, robot);
        }
    }
}
