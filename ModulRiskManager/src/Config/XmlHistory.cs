using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;

namespace ModulRiskManager.Config
{
    /// <summary>
    /// Reads and writes XML files under a subfolder of the folder it is given; the only file kind
    /// it handles is the robot list.
    /// </summary>
    class XmlHistory
    {
        /// <summary>
        /// This key is compared as a string, so callers must pass this same value as the file name
        /// argument.
        /// </summary>
        public static object FileRobotList = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19200);

        /// <summary>
        /// Both subfolders are created first, so a call with a new path leaves the folder tree in
        /// place even if no file exists yet.
        /// </summary>
        public static object GetXmlData(object filename, object pathSave, object name)
        {
            string nodeNexusPath = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19138); //Путь к папкам
            string memoryPath = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19156); //Путь к папкам

            if (!Directory.Exists(nodeNexusPath))
            {
                DirectoryInfo di = new DirectoryInfo(nodeNexusPath);
                di.Create();
            }

            if (!Directory.Exists(memoryPath))
            {
                DirectoryInfo di = new DirectoryInfo(memoryPath);
                di.Create();
            }

            // Any other file key skips loading and returns null.
            if ((string)filename == (string)FileRobotList)
            {
                try
                {
                    // A missing file yields an empty collection, not null, so the first load after
                    // setup starts with an empty list.
                    if (File.Exists(memoryPath + name))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<BaseRobotModel>));

                        var listModelRobot = new List<BaseRobotModel>();
                        using (StreamReader reader = new StreamReader(memoryPath + name))
                        {
                            listModelRobot = (List<BaseRobotModel>)serializer.Deserialize(reader);
                        }

                        for (int i = 0; i < listModelRobot.Count; i++)
                        {
                            // A fresh Guid is assigned on every load, so identifiers are never
                            // kept from one session to the next.
                            listModelRobot[i].GuidRobotItem = Guid.NewGuid();// Т.к данный параметр не записывается в метадату0 храниться локально
                        }
                        var items = new ObservableCollection<BaseRobotModel>();

                        for (int i = 0; i < listModelRobot.Count; i++)
                            items.Add(listModelRobot[i]);
                        return items;
                    }

                    return new ObservableCollection<BaseRobotModel>();
                }
                catch (Exception)
                {
                    // A corrupt or unreadable file is not taken for a missing one: the module's
                    // start catches and reports it, and the file is not saved over at exit.
                    throw;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the subfolders the same way the load does, so a save to a new path needs no setup
        /// beforehand.
        /// </summary>
        public static void SetXmlData(object filename, object list, object pathSave, object name)
        {

            string nodeNexusPath = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19138); //Путь к папкам
            string memoryPath = (string)pathSave + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19156); //Путь к папкам

            if (!(Directory.Exists(nodeNexusPath)))
            {
                DirectoryInfo di = new DirectoryInfo(nodeNexusPath);
                di.Create();
            }

            if (!(Directory.Exists(memoryPath)))
            {
                DirectoryInfo di = new DirectoryInfo(memoryPath);
                di.Create();
            }


            // Only the robot-list key is written; any other key returns without doing anything.
            if ((string)filename == (string)FileRobotList)
            {
                try
                {
                    // The serializer type must match the load side's List of BaseRobotModel, which
                    // is why History passes the collection as a list.
                    XmlSerializer serializer = new XmlSerializer(typeof(List<BaseRobotModel>));
                    // StreamWriter replaces any existing file with this name.
                    using (StreamWriter sw = new StreamWriter(memoryPath + name))
                    {
                        // A write error is shown to the user, so a failed save is not mistaken
                        // for a successful one.
                        serializer.Serialize(sw, list);
                    }
                }
                catch (Exception ex)
                {
                    // Shown here, not thrown: the callers (the robot window's buttons, the module's
                    // Save on exit before the program's other saves) do not catch it.
                    ShowSaveError(ex);
                }

            }
        }

        /// <summary>
        /// Kept out of SetXmlData, so the window library is loaded only when a save fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowSaveError(Exception ex)
        {
            System.Windows.MessageBox.Show("Рисковый менеджер: роботы не сохранены. " + ex.Message);
        }
    }
}
