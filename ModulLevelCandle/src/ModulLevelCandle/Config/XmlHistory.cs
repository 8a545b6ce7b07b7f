/*
 * Loads and saves two XML lists, pattern lists (PatternModel) and robot lists (BaseRobotModel), at
 * paths built from a userSetting\pattern prefix under a caller-given root. Each of the four
 * methods first creates the userSetting and pattern folders if they are absent. Each then acts
 * only when filename equals the matching constant; otherwise the loaders return null and the
 * savers do nothing. The loaders deserialize a List and copy it into an ObservableCollection,
 * returning an empty one when the file is absent. The pattern loader turns read errors into an
 * empty collection, while the robot loader rethrows them; both savers overwrite the file and
 * report failures through ShowSaveError.
 */
using ModulLevelCandle.Models;
using DralaTec.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace ModulLevelCandle.Config
{
    public partial class XmlHistory
    {
        /// <summary>
        /// Typed object and compared after string casts, so these values decide which branch each
        /// method takes.
        /// </summary>
        public static object FileNamePatternList;
        public static object FileRobotList;

        static XmlHistory()
        {
            {
                FileNamePatternList = @"Pattern.xml";
                FileRobotList = @"Robot.xml";
            }
        }

        public static object GetXmlData(object filename, object pathSave)
        {
            {
                string pathUserSetting = pathSave + @"\userSetting";
                if (!Directory.Exists(pathUserSetting))
                {
                    new DirectoryInfo(pathUserSetting).Create();
                }

                string pathPatternLevel = pathUserSetting + @"\pattern";
                if (!Directory.Exists(pathPatternLevel))
                {
                    new DirectoryInfo(pathPatternLevel).Create();
                }

                // This is value equality on strings after the casts. A filename that is not a
                // string throws InvalidCastException here, outside the try.
                if (((string)filename == (string)FileNamePatternList))
                {
                    try
                    {
                        if (File.Exists(pathPatternLevel + filename))
                        {
                            int i = 0;
                            XmlSerializer serializer = new XmlSerializer(typeof(List<PatternModel>));
                            using (StreamReader reader = new StreamReader(pathPatternLevel + filename))
                            {
                                List<PatternModel> orderlists = new List<PatternModel>();
                                // Malformed XML throws here, and the catch below returns an empty
                                // collection, so a corrupt file looks the same as a missing one.
                                orderlists = (List<PatternModel>)serializer.Deserialize(reader);
                                ObservableCollection<PatternModel> dx = new ObservableCollection<PatternModel>();
                                for (; (i < orderlists.Count); i = (i + 1))
                                {
                                    dx.Add(orderlists[i]);
                                }

                                return dx;
                            }
                        }
                        else
                        {
                            return new ObservableCollection<PatternModel>();
                        }
                    }
                    catch (Exception)
                    {
                        return new ObservableCollection<PatternModel>();
                    }
                }
                else
                {
                    // Any other filename yields null, so callers must check the result before
                    // using it.
                    return null;
                }
            }
        }

        /// <summary>
        /// Saves the pattern list, overwriting any existing file. Other filenames are ignored, and
        /// a failed write is shown to the user.
        /// </summary>
        public static void SetXmlData(object filename, object list, object pathSave)
        {
            {
                string pathUserSetting = pathSave + @"\userSetting";
                if (!Directory.Exists(pathUserSetting))
                {
                    new DirectoryInfo(pathUserSetting).Create();
                }

                string pathPatternLevel = pathUserSetting + @"\pattern";
                if (!Directory.Exists(pathPatternLevel))
                {
                    new DirectoryInfo(pathPatternLevel).Create();
                }

                if (((string)filename == (string)FileNamePatternList))
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<PatternModel>));
                        // StreamWriter truncates any existing file. If list is not a
                        // List<PatternModel>, Serialize throws, and that failure is routed to the
                        // catch.
                        using (StreamWriter sw = new StreamWriter(pathPatternLevel + filename)) { serializer.Serialize(sw, list); }
                    }
                    catch (Exception ex)
                    {
                        ModelSerialization.XmlModelStore.ShowSaveError(ex, "паттерны");
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the pattern loader, filename only gates the call and name supplies the file name.
        /// </summary>
        public static object GetXmlData(object filename, object pathSave, object name)
        {
            {
                string pathUserSetting = pathSave + @"\userSetting";
                if (!Directory.Exists(pathUserSetting))
                {
                    new DirectoryInfo(pathUserSetting).Create();
                }

                string pathRobotList = pathUserSetting + @"\pattern";
                if (!Directory.Exists(pathRobotList))
                {
                    new DirectoryInfo(pathRobotList).Create();
                }

                // Returns null before the try when filename is not the robot constant, for example
                // when "Pattern.xml" is passed.
                if (((string)filename != (string)FileRobotList))
                {
                    return null;
                }

                try
                {
                    if (File.Exists(pathRobotList + name))
                    {
                        int i = 0;
                        XmlSerializer serializer = new XmlSerializer(typeof(List<BaseRobotModel>));
                        using (StreamReader reader = new StreamReader(pathRobotList + name))
                        {
                            List<BaseRobotModel> orderlists = new List<BaseRobotModel>();
                            orderlists = (List<BaseRobotModel>)serializer.Deserialize(reader);
                            ObservableCollection<BaseRobotModel> dx = new ObservableCollection<BaseRobotModel>();
                            for (; (i < orderlists.Count); i = (i + 1))
                            {
                                // Each loaded robot gets a fresh Guid. Ids therefore change on
                                // every load, and anything that keyed on an earlier GuidRobotItem
                                // will not match after a reload.
                                orderlists[i].GuidRobotItem = Guid.NewGuid();
                                dx.Add(orderlists[i]);
                            }

                            return dx;
                        }
                    }
                    else
                    {
                        return new ObservableCollection<BaseRobotModel>();
                    }
                }
                catch (Exception)
                {
                    // The rethrow keeps the original stack trace, so missing files give an empty
                    // collection but unreadable or malformed ones reach the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes the robot list under the given name, replacing any existing file. It does nothing
        /// unless filename matches the robot file name, and it shows a failed write to the user.
        /// </summary>
        public static void SetXmlData(object filename, object list, object pathSave, object name)
        {
            {
                string pathUserSetting = pathSave + @"\userSetting";
                if (!Directory.Exists(pathUserSetting))
                {
                    new DirectoryInfo(pathUserSetting).Create();
                }

                string pathRobotList = pathUserSetting + @"\pattern";
                if (!Directory.Exists(pathRobotList))
                {
                    new DirectoryInfo(pathRobotList).Create();
                }

                if (((string)filename == (string)FileRobotList))
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<BaseRobotModel>));
                        // The file is named by name, while filename only selects this branch; an
                        // existing file of that name is overwritten.
                        using (StreamWriter sw = new StreamWriter(pathRobotList + name)) { serializer.Serialize(sw, list); }
                    }
                    catch (Exception ex)
                    {
                        // Shown rather than thrown: the robot windows' handlers and the modules'
                        // save at exit do not catch it.
                        ModelSerialization.XmlModelStore.ShowSaveError(ex);
                    }
                }
            }
        }
    }
}
