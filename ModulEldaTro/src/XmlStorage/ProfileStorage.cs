/*
 * Stores profile data as XML files in two subfolders under a folder the caller passes in. Each
 * call compares its key with four string keys that the static constructor sets once, and the key
 * decides the XML type. LoadCollection and SaveCollection both create the subfolders if they are
 * missing before they touch files. Loading returns an ObservableCollection of AccountGroupModel or
 * BaseRobotModel, or a StratetgyItem, and falls back to a new empty object when the file is absent
 * or unreadable. Parameters are typed object but are cast to string, so callers must pass strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using ModulEldaTro.Models;
using ModulSolution.Model;
using DralaTec.Model;

namespace XmlStorage
{
    internal class ProfileStorage
    {
        /// <summary>
        /// Keys are matched by string content after casting, not by reference, so any string with
        /// equal text selects the same branch.
        /// </summary>
        public static object PagesKey;
        public static object StrategyKey;
        public static object AccountGroupsKey;
        public static object RobotsKey;

        /// <summary>
        /// The static constructor runs before the first use of any member, so the keys are set
        /// before either method compares against them.
        /// </summary>
        static ProfileStorage()
        {
            PagesKey = StringPool.ABxRPTqo6b(9840);
            StrategyKey = StringPool.ABxRPTqo6b(9878);
            AccountGroupsKey = StringPool.ABxRPTqo6b(9920);
            RobotsKey = StringPool.ABxRPTqo6b(9966);
        }

        /// <summary>
        /// The runtime type of the result depends on the key and callers cast it, for example to
        /// ObservableCollection&lt;BaseRobotModel&gt; for StrategyKey. A key matching none of the
        /// four returns null.
        /// </summary>
        public static object LoadCollection(object key, object folder, object fileName)
        {
            // Paths are built by plain concatenation, so the separators come only from folder and
            // the pooled suffixes. This first folder is created but never read from here.
            string pathProfiles = (string)folder + StringPool.ABxRPTqo6b(9776);

            if (Directory.Exists(pathProfiles) == false)
            {
                // DirectoryInfo.Create also creates any missing parent directories.
                new DirectoryInfo(pathProfiles).Create();
            }

            string path = (string)folder + StringPool.ABxRPTqo6b(9794);

            if (Directory.Exists(path) == false)
            {
                new DirectoryInfo(path).Create();
            }

            if ((string)key == (string)PagesKey)
            {
                try
                {
                    if (File.Exists(path + (string)fileName))
                    {
                        XmlSerializer xmlSerializer1 = new XmlSerializer(typeof(List<AccountGroupModel>));
                        var groupsList = new List<AccountGroupModel>();

                        using (StreamReader fileStream1 = new StreamReader(path + (string)fileName))
                        {
                            // Malformed XML makes Deserialize throw, and the catch turns that into
                            // an empty collection, so a corrupt file loads as empty and a later
                            // save replaces it.
                            groupsList = (List<AccountGroupModel>)xmlSerializer1.Deserialize(fileStream1);
                        }

                        var groups = new ObservableCollection<AccountGroupModel>();

                        // Items are copied one at a time, so the order in the file is kept in the
                        // collection.
                        for (int i = 0; i < groupsList.Count; i++)
                        {
                            groups.Add(groupsList[i]);
                        }

                        return groups;
                    }

                    return new ObservableCollection<AccountGroupModel>();
                }
                catch (Exception)
                {
                    return new ObservableCollection<AccountGroupModel>();
                }
            }
            else if ((string)key == (string)StrategyKey)
            {
                try
                {
                    if (File.Exists(path + (string)fileName))
                    {
                        XmlSerializer xmlSerializer1 = new XmlSerializer(typeof(List<BaseRobotModel>));
                        var Interfaceitem = new List<BaseRobotModel>();

                        using (StreamReader fileStream1 = new StreamReader(path + (string)fileName))
                        {
                            Interfaceitem = (List<BaseRobotModel>)xmlSerializer1.Deserialize(fileStream1);
                        }

                        var robotItemsCollectionMain = new ObservableCollection<BaseRobotModel>();
                        for (int i = 0; i < Interfaceitem.Count; i++)
                        {
                            // Every load assigns a new Guid and overwrites any stored value, so
                            // loading the same file twice gives the same robot two different ids.
                            Interfaceitem[i].GuidRobotItem = Guid.NewGuid();
                            robotItemsCollectionMain.Add(Interfaceitem[i]);
                        }

                        return robotItemsCollectionMain;
                    }

                    return new ObservableCollection<BaseRobotModel>();
                }
                catch (Exception)
                {
                    return new ObservableCollection<BaseRobotModel>();
                }
            }
            else if ((string)key == (string)AccountGroupsKey)
            {
                try
                {
                    if (File.Exists(path + (string)fileName))
                    {
                        // Uses the same element type and per-item handling as the StrategyKey
                        // branch, so both keys read files of the same format.
                        XmlSerializer xmlSerializer1 = new XmlSerializer(typeof(List<BaseRobotModel>));
                        var Interfaceitem = new List<BaseRobotModel>();

                        using (StreamReader fileStream1 = new StreamReader(path + (string)fileName))
                        {
                            Interfaceitem = (List<BaseRobotModel>)xmlSerializer1.Deserialize(fileStream1);
                        }

                        var robotItemsCollectionITOG = new ObservableCollection<BaseRobotModel>();
                        for (int i = 0; i < Interfaceitem.Count; i++)
                        {
                            Interfaceitem[i].GuidRobotItem = Guid.NewGuid();
                            robotItemsCollectionITOG.Add(Interfaceitem[i]);
                        }

                        return robotItemsCollectionITOG;
                    }

                    return new ObservableCollection<BaseRobotModel>();
                }
                catch (Exception)
                {
                    return new ObservableCollection<BaseRobotModel>();
                }
            }
            else if ((string)key == (string)RobotsKey)
            {
                try
                {
                    // In this branch the file is named by the key itself and fileName is ignored.
                    // The RobotsKey branch of SaveCollection does the same, so save and load use
                    // the same file.
                    if (File.Exists(path + (string)key))
                    {
                        XmlSerializer xmlSerializer1 = new XmlSerializer(typeof(StratetgyItem));

                        using (StreamReader fileStream1 = new StreamReader(path + (string)key))
                        {
                            // Returning inside the using block still disposes the reader before
                            // control leaves.
                            return (StratetgyItem)xmlSerializer1.Deserialize(fileStream1);
                        }
                    }

                    // A missing file yields a default StratetgyItem, never null.
                    return new StratetgyItem();
                }
                catch (Exception)
                {
                    return new StratetgyItem();
                }
            }
            else return null;
        }

        /// <summary>
        /// Writes data as XML for the given key. The runtime type of data must match the serializer
        /// type chosen by the key, or Serialize throws; a failed robot list save is shown.
        /// </summary>
        public static void SaveCollection(object key, object data, object folder, object fileName)
        {
            // Uses the same folder setup as LoadCollection, so saving works in a folder that has
            // never been used.
            string pathProfiles = (string)folder + StringPool.ABxRPTqo6b(9776);

            if (Directory.Exists(pathProfiles) == false)
            {
                new DirectoryInfo(pathProfiles).Create();
            }

            string path = (string)folder + StringPool.ABxRPTqo6b(9794);

            if (Directory.Exists(path) == false)
            {
                new DirectoryInfo(path).Create();
            }

            // The branches are separate ifs rather than else-if. Because the four keys are
            // compared by text, two keys with equal text would run more than one branch.
            if ((string)key == (string)RobotsKey)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(StratetgyItem));
                    // The item is serialized in memory first, so a failed serialization leaves
                    // the existing file untouched. Failures are still not reported.
                    using (var buffer = new MemoryStream())
                    {
                        using (var strwriter = new StreamWriter(buffer))
                        {
                            serializer.Serialize(strwriter, data);
                        }
                        // Disposing the StreamWriter first flushes its buffer into the
                        // MemoryStream, and ToArray still works on a closed MemoryStream.
                        // WriteAllBytes then replaces the whole file.
                        File.WriteAllBytes(path + (string)RobotsKey, buffer.ToArray());
                    }
                }
                catch
                {
                }
            }

            if ((string)key == (string)PagesKey)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<AccountGroupModel>));
                    // This branch writes straight to the file, with no memory buffer: the
                    // StreamWriter creates or truncates the file before Serialize runs.
                    using (var strwriter = new StreamWriter(path + (string)fileName))
                    {
                        serializer.Serialize(strwriter, data);
                    }
                }
                catch
                {
                }
            }

            if ((string)key == (string)StrategyKey || (string)key == (string)AccountGroupsKey)
            {
                try
                {
                    // StrategyKey and AccountGroupsKey share the List<BaseRobotModel> type, which
                    // matches their load branches.
                    XmlSerializer serializer = new XmlSerializer(typeof(List<BaseRobotModel>));
                    using (var buffer = new MemoryStream())
                    {
                        using (var strwriter = new StreamWriter(buffer))
                        {
                            serializer.Serialize(strwriter, data);
                        }
                        File.WriteAllBytes(path + (string)fileName, buffer.ToArray());
                    }
                }
                catch (Exception ex)
                {
                    // Of the three save branches, only this one reports a failure to the user; the
                    // other two catch blocks are empty.
                    ShowSaveError(ex);
                }
            }
        }

        /// <summary>
        /// Kept out of SaveCollection, so the window library is loaded only when a save fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowSaveError(Exception ex)
        {
            // MessageBox.Show blocks until the user closes the box, and the text is a fixed prefix
            // followed by the exception message.
            System.Windows.MessageBox.Show("Не смогли сохранить роботов модуля: " + ex.Message);
        }
    }
}
