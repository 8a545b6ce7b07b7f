using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;

namespace ModulSolution.Config
{
    /// <summary>
    /// Шаблоны роботов модулей
    /// </summary>
    public class XmlHistory
    {
        /// <summary>
        /// Сохраняет робота как шаблон name.xml в папке Templates внутри pathSave
        /// </summary>
        public static void SetXmlDataTemplates(object robot, object pathSave, object name)
        {
            var path = pathSave + "Templates";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            var serializer = new XmlSerializer(typeof(BaseRobotModel));
            using (var writer = new StreamWriter(path + @"\" + name + ".xml"))
                serializer.Serialize(writer, robot);
        }
    }
}
