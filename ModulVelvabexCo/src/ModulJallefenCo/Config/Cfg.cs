/*
 * Keeps licence state in static properties and stores a LicenseModel as XML in License.xml under a
 * given base folder. HistoryVelvabex builds that path and passes it to XmlHistory, which handles
 * only LicenseModel and returns null instead of throwing.
 */
using ModulJallefenCo.Models;
using System;

namespace ModulJallefenCo.Config
{
    /// <summary>
    /// Shared in-memory licence state; nothing here is persisted, only the code goes through
    /// HistoryVelvabex.
    /// </summary>
    public static class Cfg
    {
        public static string LicenseCode { get; set; }

        public static bool IsLicense { get; set; }
        public static DateTime DateTimeEnd { get; set; }
    }


    public class HistoryVelvabex
    {
        public LicenseModel LoadLicenseCode(string path)
        {
            // The cast also accepts null, so a missing or unreadable file reaches the caller as
            // null.
            return (LicenseModel)XmlHistory.GetXmlData(path + "\\UserModuls\\ModulJallefenCo\\License.xml");
        }

        public void SaveLicenseCode(LicenseModel model, string path)
        {
            // StreamWriter does not create folders, so the directory is made first;
            // CreateDirectory does nothing if it already exists.
            System.IO.Directory.CreateDirectory(path + "\\UserModuls\\ModulJallefenCo");
            XmlHistory.SetXmlData(model, path + "\\UserModuls\\ModulJallefenCo\\License.xml");
        }
    }

    class XmlHistory
    {
        public static object GetXmlData(string pathSave)
        {
            try
            {
                if (System.IO.File.Exists(pathSave))
                {
                    System.Xml.Serialization.XmlSerializer x = new 
                        System.Xml.Serialization.XmlSerializer(typeof(LicenseModel));
                    using (System.IO.StreamReader fs = new 
                        System.IO.StreamReader(pathSave))
                    {
                        LicenseModel list = new LicenseModel();
                        list = (LicenseModel)x.Deserialize(fs);
                        return list;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when the file is missing or when reading or deserialising throws.
            return null;
        }
        public static void SetXmlData(object list, string pathSave)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer x = new 
                    System.Xml.Serialization.XmlSerializer(typeof(LicenseModel));
                // Replaces any earlier file content; write errors are caught and ignored, so the
                // caller gets no sign of a failed save.
                using (System.IO.StreamWriter fs = new System.IO.StreamWriter(pathSave))
                {
                    x.Serialize(fs, list);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
