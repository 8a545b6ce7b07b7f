/*
 * Loads and saves a list of BaseRobotModel items as XML, but only when the caller's filename
 * equals FileRobotsArbitrage. Both methods first make sure two subfolders under pathSave exist.
 * They then read or write the file path2 + name, using an XmlSerializer built for
 * List<BaseRobotModel>. FileRobotsArbitrage is set by the static constructor before either method
 * runs.
 */
#pragma warning disable CS1591, CS1573, CS0219, CS8981

namespace ModulArbitrage.Config;

#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

using DralaTec.Model;


#endregion
internal class XmlHistory {
    /// <summary>
    /// Holds the one filename both methods accept; any other filename makes them return without
    /// touching a file.
    /// </summary>
    public static object FileRobotsArbitrage;

    public static object GetXmlData(object filename, object pathSave, object name) {
        string path1 = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(11922);
        // The folders are created even when the filename check below rejects the call.
        if (!Directory.Exists(path1))
            new DirectoryInfo(path1).Create();

        string path2 = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(11940);
        if (!Directory.Exists(path2))
            new DirectoryInfo(path2).Create();

        // A mismatched filename gives null, which callers can tell apart from the empty collection
        // returned for a missing file.
        if ((string)filename != (string)FileRobotsArbitrage)
            return null;

        try {
            string file = path2 + (string)name;
            if (!File.Exists(file))
                return new ObservableCollection<BaseRobotModel>();

            XmlSerializer xs = new XmlSerializer(typeof(List<BaseRobotModel>));
            List<BaseRobotModel> items1;
            using (StreamReader sr = new StreamReader(file)) {
                items1 = (List<BaseRobotModel>)xs.Deserialize(sr);
            }

            ObservableCollection<BaseRobotModel> returned_list = new ObservableCollection<BaseRobotModel>();
            for (int e = 0; e < items1.Count; e++) {
                // Each load assigns a new GUID, so the same stored robot gets a different
                // GuidRobotItem every time the file is read.
                items1[e].GuidRobotItem = Guid.NewGuid();
                returned_list.Add(items1[e]);
            }
            return returned_list;
        } catch (Exception) {
            throw;
        }
    }

    public static void SetXmlData(object filename, object list, object pathSave, object name) {
        string path1 = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(11922);
        if (!Directory.Exists(path1))
            new DirectoryInfo(path1).Create();

        string path2 = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(11940);
        if (!Directory.Exists(path2))
            new DirectoryInfo(path2).Create();

        if ((string)filename != (string)FileRobotsArbitrage)
            return;

        try {
            XmlSerializer xs = new XmlSerializer(typeof(List<BaseRobotModel>));
            // StreamWriter replaces any existing file at this path rather than appending to it.
            using (StreamWriter sw = new StreamWriter(path2 + (string)name)) {
                // At runtime, list must be a List<BaseRobotModel>, the type the serializer was
                // built for and the type GetXmlData reads back.
                xs.Serialize(sw, list);
            }
        } catch {
            throw;
        }
    }

    static XmlHistory() {
        // The static constructor runs once, before the class is first used, so both methods always
        // compare against this value.
        FileRobotsArbitrage = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(11988);
    }
}
