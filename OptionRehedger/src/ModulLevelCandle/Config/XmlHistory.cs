using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;

namespace ModulLevelCandle.Config
{
    /// <summary>
    /// Конфигурация истории
    /// </summary>
    public partial class XmlHistory
    {
        #region Шаблоны
        /// <summary>
        /// метод, сохраняющий шаблон
        /// </summary>
        /// <param name="list">Список шаблонов</param>
        /// <param name="pathSave">Папка с конфигурациями</param>
        /// <param name="name">название шаблона</param>
        public static void SetXmlDataTemplates(object list, object pathSave, object name)
        {
            String path;

            ///Если папка не существует - создаёт папку.
            path = pathSave + @"Templates";
            if (!Directory.Exists(path))
            {
                var di = new DirectoryInfo(path);
                di.Create();
            }

            try
            {
                ///Сериализация
                XmlSerializer xmlRobotSave = new XmlSerializer(typeof(BaseRobotModel));

                // Each template goes to its own file named name plus ".xml" under Templates,
                // overwriting any file with the same name.
                using (StreamWriter fileRobotSave = new StreamWriter(path + @"\" + name + @".xml"))
                {
                    xmlRobotSave.Serialize(fileRobotSave, list);
                }
            }
            catch
            {
                // Template save errors are ignored; a failed robot list save is shown to the user.
                return;
            }
        }
        #endregion
    }
}
