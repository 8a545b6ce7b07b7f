/*
 * Loads and saves the two Plaza2 files, the connection settings and the cGate entry list. It does
 * this by passing the matching static file key and the caller's directory to XmlHistoryPlaza2.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Adapter.Plaza2.Model;
using Newtonsoft.Json;
using BelbeNor;
using BelbeNor.Terminals;

namespace Adapter.Plaza2.Settings
{
    class HistoryPlaza2
    {
        /// <summary> Загрузка настроек подключения</summary>
        public SettingPlaza2 Load(string path)
        {
            // Returns null when the settings file is absent, or when the result is not a
            // SettingPlaza2, because of the as cast. Users comes back empty, since it is not
            // stored in this file.
            return XmlHistoryPlaza2.GetXmlData(XmlHistoryPlaza2.FilenamePlaza2Setting, path) as SettingPlaza2;
        }

        /// <summary> Загрузка списка подключений cGate</summary>
        public List<CgateItem> LoadCgateItems(string path)
        {
            // Returns null when the entries file is missing, so callers must handle null rather
            // than an empty list.
            return XmlHistoryPlaza2.GetXmlData(XmlHistoryPlaza2.FilenameCgateSetting, path) as List<CgateItem>;
        }

        /// <summary> Сохранение настроек подключения</summary>
        public void Save(SettingPlaza2 setting, string path)
        {
            XmlHistoryPlaza2.SetXmlData(XmlHistoryPlaza2.FilenamePlaza2Setting, setting, path);
        }

        /// <summary> Сохранение списка подключений cGate</summary>
        public void SaveCgateItems(List<CgateItem> col, string path)
        {
            XmlHistoryPlaza2.SetXmlData(XmlHistoryPlaza2.FilenameCgateSetting, col, path);
        }
    }
}
