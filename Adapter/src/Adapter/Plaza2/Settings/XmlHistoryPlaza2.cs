/*
 * Reads and writes XML files whose names are two static keys, choosing the type to deserialize
 * from the key. The settings key maps to SettingPlaza2, and any other key maps to List<CgateItem>.
 * Both methods create the target directory when it is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using Adapter.Plaza2.Model;

namespace Adapter.Plaza2.Settings
{
    class XmlHistoryPlaza2
    {
        public static object FilenamePlaza2Setting;
        public static object FilenameCgateSetting;

        static XmlHistoryPlaza2()
        {
            // These strings are the actual file names inside the caller's directory. GetXmlData
            // compares them by value through Equals, so any string with the same text selects the
            // same type.
            FilenamePlaza2Setting = "__Filename_Plaza2_Setting_";
            FilenameCgateSetting = "__Filename_Cgate_Setting_";
        }

        /// <summary> Получение данных из Xml-файла</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetXmlData(object filename, object pathSave)
        {
            string path = (string)pathSave;
            // The directory is created even on a read, so a missing folder ends as an empty folder
            // and a null result rather than an exception.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // This cast, and the path cast above, throw InvalidCastException if a non-string is
            // passed.
            string file = Path.Combine(path, (string)filename);
            if (!File.Exists(file))
                return null;

            // For example, FilenameCgateSetting or any unexpected key is read as List<CgateItem>.
            Type type = Equals(filename, FilenamePlaza2Setting) ? typeof(SettingPlaza2) : typeof(List<CgateItem>);
            var serializer = new XmlSerializer(type);
            // DTD processing is prohibited and no resolver is set, so a file containing a DTD
            // throws instead of loading. Malformed XML also throws out of this method.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(file, settings))
            {
                return serializer.Deserialize(reader);
            }
        }

        /// <summary> Сохранение информации в Xml-файл.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetXmlData(object filename, object list, object pathSave)
        {
            // A null object is skipped without error, leaving any existing file as it was.
            if (list == null)
                return;

            string path = (string)pathSave;
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            string file = Path.Combine(path, (string)filename);
            // The serializer uses the runtime type, so a List<CgateItem> written here matches the
            // type GetXmlData picks for the cGate key.
            var serializer = new XmlSerializer(list.GetType());
            // Append false truncates and rewrites the whole file, and Encoding.UTF8 writes a byte
            // order mark at its start.
            using (var writer = new StreamWriter(file, false, Encoding.UTF8))
            {
                serializer.Serialize(writer, list);
            }
        }
    }
}
