/*
 * Reads and writes three kinds of lists as XML files in a HistoryRebalance folder below a given
 * path, and picks the element type by comparing the file name argument with three static file name
 * fields. Loading deserializes into a List and copies it into an ObservableCollection. A missing
 * or unreadable file gives an empty collection, and an unrecognized name gives null. Saving
 * expects a List of the matching type and overwrites the file; only the robot list reports a
 * failure to the user. Both methods create the folders first, so neither depends on the other
 * being called before it.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ModulRebalance.Models.StatisticMoney;
using DralaTec.Model;
using BelbeNor.Config;

namespace ModulRebalance.Config
{
    /// <summary>
    /// Сохранение в XML
    /// </summary>
    public class XmlHistory
    {
        /// <summary>
        /// These values identify the list kind when matched in both methods, and they also serve as
        /// the file names for the statistics save and for both dictionary reads and writes.
        /// </summary>
        static XmlHistory()
        {
            FileRebalance = "RebalanceHistory.xml";
            FileStatMoney = "StatMoney.xml";
            FileRebalanceDictionary = "DictionaryRebalance.xml";
        }
        #region Свойства
        /// <summary>
        /// Файл истории
        /// </summary>
        public static string FileRebalance;
        /// <summary>
        /// Файл истории
        /// </summary>
        public static string FileStatMoney;
        /// <summary>
        /// Файл словаря
        /// </summary>
        public static string FileRebalanceDictionary;
        #endregion 

        /// <summary>
        /// Получить историю
        /// </summary>
        /// <returns></returns>
        public static object GetXmlData(string filename, string pathSave, string name)
        {
            // Stays null only on the unrecognized-name path; every recognized name ends with a
            // collection assigned, even on error.
            object list = null;
            string pathCommon = pathSave + "\\History";
            if (!Directory.Exists(pathCommon))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(pathCommon);
                directoryInfo.Create();
            }
            // Folders are created on every call, including loads, so loading from a fresh path
            // leaves empty folders behind.
            string pathDefault = pathSave + "\\HistoryRebalance";
            if (!Directory.Exists(pathDefault))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(pathDefault);
                directoryInfo.Create();
            }

            // Matching is by string value, so callers pass these static fields; any other string
            // reaches the null return.
            if (filename == FileRebalance)
            {
                try
                {
                    // The name is appended with no separator: for pathSave "C:\Data" and name
                    // "\bots.xml" the file is C:\Data\HistoryRebalance\bots.xml, but "bots.xml"
                    // would give C:\Data\HistoryRebalancebots.xml.
                    if (File.Exists(pathDefault + name))
                    {
                        var serializer = new XmlSerializer(typeof(List<BaseRobotModel>));
                        var lis = new List<BaseRobotModel>();
                        using (StreamReader reader = new StreamReader(pathDefault + name))
                        {
                            lis = (List<BaseRobotModel>)serializer.Deserialize(reader);
                        }
                        ObservableCollection<BaseRobotModel> strats = new ObservableCollection<BaseRobotModel>();
                        for (int i = 0; i < lis.Count; i++)
                        {
                            // Each load gives every robot a new Guid, so saved GuidRobotItem
                            // values are replaced and the same robot gets a different identifier
                            // on each load.
                            lis[i].GuidRobotItem = System.Guid.NewGuid();
                            strats.Add(lis[i]);
                        }
                        list = strats;
                    }
                    else
                    {
                        list = new ObservableCollection<BaseRobotModel>();
                    }
                }
                catch (Exception)
                {
                    // A read or deserialization error, including a malformed file, yields an empty
                    // collection with no message, so callers cannot tell a corrupt file from a
                    // missing one.
                    list = new ObservableCollection<BaseRobotModel>();
                }
            }
            else if (filename == FileStatMoney)
            {
                try
                {
                    if (File.Exists(pathDefault + name))
                    {
                        var serializer1 = new XmlSerializer(typeof(List<StatMoneyAccountModel>));
                        var lis = new List<StatMoneyAccountModel>();
                        using (StreamReader reader1 = new StreamReader(pathDefault + name))
                        {
                            lis = (List<StatMoneyAccountModel>)serializer1.Deserialize(reader1);
                        }
                        ObservableCollection<StatMoneyAccountModel> strats = new ObservableCollection<StatMoneyAccountModel>();
                        for (int i = 0; i < lis.Count; i++)
                        {
                            strats.Add(lis[i]);
                        }
                        list = strats;
                    }
                    else
                    {
                        list = new ObservableCollection<StatMoneyAccountModel>();
                    }
                }
                catch (Exception)
                {
                    list = new ObservableCollection<StatMoneyAccountModel>();
                }
            }
            else if (filename == FileRebalanceDictionary)
            {
                try
                {
                    // The dictionary ignores the name argument and always uses the fixed file
                    // name, which matches the save branch.
                    if (File.Exists(pathDefault + FileRebalanceDictionary))
                    {
                        var serializer1 = new XmlSerializer(typeof(List<RebalanceDirectoryModel>));
                        var lis = new List<RebalanceDirectoryModel>();
                        using (StreamReader reader1 = new StreamReader(pathDefault + FileRebalanceDictionary))
                        {
                            lis = (List<RebalanceDirectoryModel>)serializer1.Deserialize(reader1);
                        }
                        ObservableCollection<RebalanceDirectoryModel> strats = new ObservableCollection<RebalanceDirectoryModel>();
                        for (int i = 0; i < lis.Count; i++)
                        {
                            strats.Add(lis[i]);
                        }
                        list = strats;
                    }
                    else
                    {
                        list = new ObservableCollection<RebalanceDirectoryModel>();
                    }
                }
                catch (Exception)
                {
                    list = new ObservableCollection<RebalanceDirectoryModel>();
                }
            }
            else return null;

            // The runtime type is the ObservableCollection for the chosen element type; a caller
            // casting to a different type gets an InvalidCastException.
            return list;
        }
        /// <summary>
        /// Сохранить историю
        /// </summary>
        /// <param name="list"></param>
        public static void SetXmlData(string filename, object list, string pathSave, string name)
        {
            string pathCommon = pathSave + "\\History";
            if (!Directory.Exists(pathCommon))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(pathCommon);
                directoryInfo.Create();
            }
            string pathDefault = pathSave + "\\HistoryRebalance";
            if (!Directory.Exists(pathDefault))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(pathDefault);
                directoryInfo.Create();
            }

            if (filename == FileRebalance)
            {
                try
                {
                    // The serializer is typed as List of the model, so list must be a List of that
                    // type, not an ObservableCollection, or Serialize throws and the failure is
                    // shown below.
                    var serializer = new XmlSerializer(typeof(List<BaseRobotModel>));
                    // StreamWriter creates the file or replaces its contents, so each save
                    // rewrites the whole list rather than appending.
                    using (var writer = new StreamWriter(pathDefault + name))
                    {
                        serializer.Serialize(writer, list);
                    }
                }
                catch (Exception ex)
                {
                    // Shown rather than thrown: the robot window's handlers and the module's save
                    // at exit do not catch it.
                    ShowSaveError(ex);
                }
            }
            else if (filename == FileStatMoney)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(List<StatMoneyAccountModel>));
                    // Unlike the robot branch, the name argument is not used; statistics always go
                    // to FileStatMoney inside the folder.
                    using (var writer = new StreamWriter(pathDefault + FileStatMoney))
                    {
                        // Any failure here, including a list of the wrong type, is swallowed with
                        // no message or result, so the caller cannot tell it from success.
                        serializer.Serialize(writer, list);
                    }
                }
                catch
                {
                }
            }
            else if (filename == FileRebalanceDictionary)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(List<RebalanceDirectoryModel>));
                    // As in loading, the fixed dictionary file name is used and the name argument
                    // is ignored.
                    using (var writer = new StreamWriter(pathDefault + FileRebalanceDictionary))
                    {
                        serializer.Serialize(writer, list);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Сообщение об ошибке сохранения роботов
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowSaveError(Exception ex)
        {
            // The message box blocks the calling thread until the user closes it, so the failed
            // save returns only after that.
            System.Windows.MessageBox.Show("Не удается сохранить роботов: " + ex.Message);
        }
    }
}
