using ModulEldaTro.Models;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace ModulEldaTro.Config
{
    /// <summary>
    /// Holds the file names of the settings kinds. They are typed as object but always compared as
    /// strings, so a caller must pass one of these values exactly.
    /// </summary>
    class XmlHistory
    {
        public static object FileAccountGroup = "AccountGroup.xml";
        public static object  FileRobotsCopyDeal = "RobotsCopyDeal.xml";
        public static object  FileSetResetPostion = "SetResetPostion.xml";
        public static object  FileStrategyParamSetResetPostion = "StrategyParamSetResetPostion.xml";
     

        /// <summary>
        /// Loads one settings kind, chosen by filename, from pathSave\SerializeData\. pathSave is
        /// joined by plain concatenation, so it must end with a backslash. An unknown filename
        /// returns null.
        /// </summary>
        public static object GetXmlData(object filename, object pathSave,object name)
        {
            string path;
            string root;

            // Config\ is created here but not read by this method. SerializeData\ is where the
            // files are kept.
            root = pathSave + @"Config\";
            if (!Directory.Exists(root))
            {
                var di = new DirectoryInfo(root);
                di.Create();
            }
            path = pathSave + @"SerializeData\";
            if (!Directory.Exists(path))
            {
                var di = new DirectoryInfo(path);
                di.Create();
            }

            // Only the strategy file is read from its own fixed name. The other kinds read the
            // file given by name, so filename only picks the type.
            if ((string)filename == (string)FileStrategyParamSetResetPostion)
            {
                return GetStratetgyItem(path + filename);
            }
            else
            {
                // Account groups come back as an ObservableCollection in file order. A missing
                // file or a failed read gives an empty collection.
                if ((string)filename == (string)FileAccountGroup)
                {
                    try
                    {

                        if (File.Exists(path + name))
                        {

                            ObservableCollection<AccountGroupModel> _list = new ObservableCollection<AccountGroupModel>();
                            XmlSerializer formatter = new XmlSerializer(typeof(System.Collections.Generic.List<AccountGroupModel>));
                            var List = new System.Collections.Generic.List<AccountGroupModel>();
                            using (StreamReader fs = new StreamReader(path + name))
                                List = (System.Collections.Generic.List<AccountGroupModel>)formatter.Deserialize(fs);
                            for (int i = 0; i < List.Count; i++)
                            {

                                _list.Add(List[i]);
                            }

                            return _list;
                        }

                        return new ObservableCollection<AccountGroupModel>();

                    }
                    catch (System.Exception ex)
                    {
                        return new ObservableCollection<AccountGroupModel>();
                    }

                }
                // Copy-deal robots share BaseRobotModel with the set/reset robots. Only the
                // filename check tells the two kinds apart.
                if ((string)filename == (string)FileRobotsCopyDeal)
                {
                    try
                    {
                        if (File.Exists(path + name))
                        {

                            ObservableCollection<DralaTec.Model.BaseRobotModel> _list = new ObservableCollection<DralaTec.Model.BaseRobotModel>();
                            
                                XmlSerializer formatter = new XmlSerializer(typeof(System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>));
                                var List = new System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>();
                                using (StreamReader fs = new StreamReader(path + name))
                                    List = (System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>)formatter.Deserialize(fs);

                                for (int i = 0; i < List.Count; i++)
                                {
                                    // Every load assigns a fresh GuidRobotItem, so a robot's guid
                                    // from an earlier session is never kept. Loading the same file
                                    // twice gives different guids.
                                    List[i].GuidRobotItem = Guid.NewGuid();
                                    _list.Add(List[i]);
                                }
                            
                            return _list;
                        }
                        return new ObservableCollection<DralaTec.Model.BaseRobotModel>();
                    }
                    catch (System.Exception)
                    {
                        return new ObservableCollection<DralaTec.Model.BaseRobotModel>();
                    }
                }
                if ((string)filename == (string)FileSetResetPostion)
                {
                    try
                    {
                        if (File.Exists(path + name))
                        {

                            ObservableCollection<DralaTec.Model.BaseRobotModel> _list = new ObservableCollection<DralaTec.Model.BaseRobotModel>();

                            XmlSerializer formatter = new XmlSerializer(typeof(System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>));
                            var List = new System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>();
                            using (StreamReader fs = new StreamReader(path + name))
                                List = (System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>)formatter.Deserialize(fs);

                            for (int i = 0; i < List.Count; i++)
                            {
                                // A fresh guid on each load, as for copy-deal robots.
                                List[i].GuidRobotItem = Guid.NewGuid();
                                _list.Add(List[i]);
                            }

                            return _list;
                        }
                        return new ObservableCollection<DralaTec.Model.BaseRobotModel>();
                    }
                    catch (System.Exception)
                    {
                        return new ObservableCollection<DralaTec.Model.BaseRobotModel>();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Параметры стратегии из файла (отдельный метод: тип стратегии загружается только при ее чтении)
        /// </summary>
        private static ModulSolution.Model.StratetgyItem GetStratetgyItem(string file)
        {
            // A missing or unreadable file yields a default StratetgyItem, never an exception.
            try
            {
                if (File.Exists(file))
                {
                    XmlSerializer formatter = new XmlSerializer(typeof(ModulSolution.Model.StratetgyItem));
                    using (StreamReader fs = new StreamReader(file))
                    {
                        var List = new ModulSolution.Model.StratetgyItem();
                        List = (ModulSolution.Model.StratetgyItem)formatter.Deserialize(fs);
                        return List;
                    }
                }
                else
                {
                    return new ModulSolution.Model.StratetgyItem();
                }

            }
            catch (System.Exception)
            {
                return new ModulSolution.Model.StratetgyItem();
            }
        }

        /// <summary>
        /// Writes list to pathSave\SerializeData\ using the serializer type chosen by filename.
        /// list must be that exact type: StratetgyItem, or List&lt;AccountGroupModel&gt; or
        /// List&lt;BaseRobotModel&gt;, not an ObservableCollection. Otherwise Serialize throws and
        /// the error is swallowed.
        /// </summary>
        public static void SetXmlData(object filename, object list, object pathSave,object name)
        {
            string root;
            string path;

            root = pathSave + @"Config\";
            if (!Directory.Exists(root))
            {
                var di = new DirectoryInfo(root);
                di.Create();
            }
            path = pathSave + @"SerializeData\";
            if (!Directory.Exists(path))
            {
                var di = new DirectoryInfo(path);
                di.Create();
            }

            if ((string)filename == (string)FileStrategyParamSetResetPostion)
            {
                try
                {
                    XmlSerializer formatter = new XmlSerializer(typeof(ModulSolution.Model.StratetgyItem));
                    // Always writes the fixed strategy file name and ignores name, matching how
                    // GetXmlData reads it.
                    using (StreamWriter fs = new StreamWriter(path + FileStrategyParamSetResetPostion))
                        formatter.Serialize(fs, list);
                }
                catch
                {
                }
            }
            else
            {
                if ((string)filename == (string)FileAccountGroup)
                {
                    try
                    {
                        XmlSerializer formatter = new XmlSerializer(typeof(System.Collections.Generic.List<AccountGroupModel>));
                        // StreamWriter creates or truncates the file before Serialize runs. A
                        // failed save can therefore leave the file empty or partly written, with
                        // no error reported.
                        using (StreamWriter fs = new StreamWriter(path + name))
                            formatter.Serialize(fs, list);
                    }
                    catch
                    {
                    }

                }
                if ((string)filename == (string)FileRobotsCopyDeal)
                {
                    try
                    {
                        XmlSerializer formatter = new XmlSerializer(typeof(System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>));
                        using (StreamWriter fs = new StreamWriter(path + name))
                            formatter.Serialize(fs, list);
                    }
                    catch (System.Exception ex)
                    {
                        ShowSaveError(ex);
                    }
                }
                // The strategy and account-group catch blocks above swallow errors; a failed save
                // of a robot list is shown to the user.
                if ((string)filename == (string)FileSetResetPostion)
                {
                    try
                    {
                        XmlSerializer formatter = new XmlSerializer(typeof(System.Collections.Generic.List<DralaTec.Model.BaseRobotModel>));
                        using (StreamWriter fs = new StreamWriter(path + name))
                            formatter.Serialize(fs, list);
                    }
                    catch (System.Exception ex)
                    {
                        ShowSaveError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Kept out of SetXmlData, so the window library is loaded only when a save fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowSaveError(System.Exception ex)
        {
            System.Windows.MessageBox.Show("Не смогли сохранить роботов модуля: " + ex.Message);
        }
    }
}
