/*
 * Reads and writes the Transaq connector's settings as XML files through XmlSerializer. The full
 * path is built by joining pathSave and filename directly, so pathSave needs its own trailing
 * separator.
 */
#region

using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using Adapter.TransaqConnector.Model;
using Adapter.Model;
using StyleAndControls.Message;

#endregion

namespace Adapter.TransaqConnector.Settings
{
    /// <summary>
    /// Holds the settings file names for the Transaq connector, set once in the static constructor;
    /// the connections file holds the connector's TrConItem list.
    /// </summary>
    internal class XmlHistory
    {
        public static string FilenameTrConItemSetting;

        public static string FilenameTrConCommonSetting;

        /// <summary>
        /// Deserializes as List&lt;TrConItem&gt; whatever the filename is, and returns null when
        /// the file does not exist.
        /// </summary>
        public static object GetXmlData(string filename, string pathSave)
        {
            if (File.Exists(pathSave + filename))
                using (var reader = XmlReader.Create(pathSave + filename))
                {
                    return new XmlSerializer(typeof(List<TrConItem>)).Deserialize(reader); // Считывание документа
                }

            return null;
        }

        /// <summary>
        /// Uses the runtime type of list as the serializer type, so reading the file back as
        /// List&lt;TrConItem&gt; needs that same type. The file is created anew on each call.
        /// </summary>
        public static void SetXmlData(string filename, dynamic list, string pathSave)
        {
            using (var writer = XmlWriter.Create(pathSave + filename))
                new XmlSerializer(((object)list).GetType()).Serialize(writer, (object)list);
        }


        static XmlHistory()
        {
            FilenameTrConItemSetting = "SettingsItemTransaqConnector.xml";
            FilenameTrConCommonSetting = "SettingsCommonTransaqConnector.xml";
        }
    }
}
