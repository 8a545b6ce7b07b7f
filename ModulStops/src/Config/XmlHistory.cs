using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;

namespace ModulStops.Config
{
    /// <summary>
    /// Файлы XML модуля: путь сохранения и имя файла дают файл; обрабатывается список роботов
    /// </summary>
    class XmlHistory
    {
        public static object FileRobotList = "BaseRobotModel";

        public static object GetXmlData(object filename, object pathSave, object name)
        {
            if ((string)filename != (string)FileRobotList)
                return null;
            try
            {
                // Нет файла - нет роботов
                var file = (string)pathSave + (string)name;
                if (!File.Exists(file))
                    return new ObservableCollection<BaseRobotModel>();

                using (var reader = new StreamReader(file))
                    return new ObservableCollection<BaseRobotModel>((List<BaseRobotModel>)new XmlSerializer(typeof(List<BaseRobotModel>)).Deserialize(reader));
            }
            catch (Exception)
            {
                // Испорченный файл не выдается за пустой список: его затерло бы сохранение при выходе
                throw;
            }
        }

        public static void SetXmlData(object filename, object list, object pathSave, object name)
        {
            if ((string)filename != (string)FileRobotList)
                return;
            var file = (string)pathSave + (string)name;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var writer = new StreamWriter(file))
                new XmlSerializer(typeof(List<BaseRobotModel>)).Serialize(writer, list);
        }
    }
}
