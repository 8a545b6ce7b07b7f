using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using ETS;
using DralaTec.Model;

namespace ModulLevelCandle.Config
{
    /// <summary>
    /// Конфигурация истории
    /// </summary>
    class XmlHistory
    {
        #region Строковые константы
        /// <summary>
        /// Имя файла конфигурации роботов
        /// </summary>
        public static object FileRobotList = "Orders_List.xml";
        #endregion

        #region Список роботов
        /// <summary>
        /// Методя, возвращающий конфиг с роботами.
        /// </summary>
        /// <param name="filename">Имя файла,с которым работаем</param>
        /// <param name="pathSave">Папка с конфигурациями</param>
        /// <param name="name">внутреннее имя конфигурации</param>
        public static object GetXmlData(object filename, object pathSave, object name)
        {
            String pathXml;
            String pathDataHistoryConfig;
            /// Если папка конфигов не существует - создаёт папку.
            pathXml = pathSave + PathSetting.PathForConfig;
            if (!Directory.Exists(pathXml))
            {
                var di = new DirectoryInfo(pathXml);
                di.Create();
            }
            /// Если папка не существует - создаёт папку.
            pathDataHistoryConfig = pathSave + PathSetting.PathForRobot;
            if (!Directory.Exists(pathDataHistoryConfig))
            {
                var di = new DirectoryInfo(pathDataHistoryConfig);
                di.Create();
            }
            // Folders are created before the file-name check, so a call with any other name still
            // leaves both folders on disk and then returns null.
            if ((string)filename != (string)FileRobotList)
            {
                return null;
            }

            try
            {
                if (File.Exists(pathDataHistoryConfig + name))
                {
                    List<BaseRobotModel> element;
                    ObservableCollection<BaseRobotModel> resholder;
                    int i;
                    ///Десериализация
                    XmlSerializer reader = new XmlSerializer(typeof(List<BaseRobotModel>));
                    using (StreamReader file = new StreamReader(pathDataHistoryConfig + name))
                    {
                        element = new List<BaseRobotModel>();
                        // The empty list made just above is replaced by the deserialized result; a
                        // malformed file throws and falls through to the empty collection below.
                        element = (List<BaseRobotModel>)reader.Deserialize(file);
                    }
                    ///Заполнение свойства GUID новым значением.
                     resholder = new ObservableCollection<BaseRobotModel>();
                    for (i = 0;i < element.Count;i++)
                    {
                        // Every loaded robot gets a new GUID, so identifiers read from the file
                        // are never kept and differ between loads.
                        element[i].GuidRobotItem = Guid.NewGuid();
                        resholder.Add(element[i]);
                    }
                    
                    return resholder;
                }
                else
                {
                    // A missing file is treated as having no robots rather than as an error.
                    return (new ObservableCollection<BaseRobotModel>());
                }
            }
            catch(Exception)
            {
                // Any read or parse error yields an empty collection, so callers cannot tell a
                // broken file from a missing one.
                return (new ObservableCollection<BaseRobotModel>());
            }

        }
        /// <summary>
        /// метод, сохраняющий конфиг с роботами
        /// </summary>
        /// <param name="filename">Имя файла,с которым работаем</param>
        /// <param name="list">Список роботов</param>
        /// <param name="pathSave">Папка с конфигурациями</param>
        /// <param name="name">внутреннее имя конфигурации</param>
        public static void SetXmlData(object filename, object list, object pathSave, object name)
        {
            String pathXml;
            String pathDataHistoryConfig;
            /// Если папка конфигов не существует - создаёт папку.
            pathXml = pathSave + PathSetting.PathForConfig;
            if (!Directory.Exists(pathXml))
            {
                var di = new DirectoryInfo(pathXml);
                di.Create();
            }
            /// Если папка не существует - создаёт папку.
            pathDataHistoryConfig = pathSave + PathSetting.PathForRobot;
            if (!Directory.Exists(pathDataHistoryConfig))
            {
                var di = new DirectoryInfo(pathDataHistoryConfig);
                di.Create();
            }
            // Only the robot list file name is handled; any other name returns without writing,
            // after the folders have already been created.
            if ((string)filename != (string)FileRobotList)
            {
                return;
            }

            try
            {
                ///Сериализация
                XmlSerializer xmlRobotSaveAsset = new XmlSerializer(typeof(List<BaseRobotModel>));
                ///StreamWriter представляет класс для записи символов в поток
                using (StreamWriter fileRobotSaveAsset = new StreamWriter(pathDataHistoryConfig + name))
                {
                    // The serializer is built for List of BaseRobotModel, so list must be that
                    // type; anything else throws and is dropped by the catch.
                    xmlRobotSaveAsset.Serialize(fileRobotSaveAsset, list);
                }         
            }
            catch
            {
                // Write errors are swallowed, and the caller gets no sign that the save failed.
                return;
            }
        }
        #endregion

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
                XmlSerializer xmlRobotSave = new XmlSerializer(typeof(ObservableCollection<AbsractFgPatternReport>));

                // Each template goes to its own file named name plus ".xml" under Templates,
                // overwriting any file with the same name.
                using (StreamWriter fileRobotSave = new StreamWriter(path + @"\" + name + @".xml"))
                {
                    xmlRobotSave.Serialize(fileRobotSave, list);
                }
            }
            catch
            {
                // Template save errors are ignored in the same way as robot list saves.
                return;
            }
        }
        #endregion
    }
}
