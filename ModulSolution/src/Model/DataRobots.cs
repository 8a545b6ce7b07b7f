/*
 * Holds the robot, module, scanner and strategy collections shown in the view, and moves strategy
 * settings between them and JSON or XML files on disk. SetRobotStratetgies and AddBaseStrategy
 * call each other so that each robot with a name or title gets a strategy entry in the folder
 * lists. The Save methods write out folder strategies, portfolios, main settings and scanners. The
 * Load methods read a strategy file from each subdirectory and pass the result to
 * OnCreateStartegyForTest; LoadTestStrategy first starts a robot through Logic. GetId builds a
 * machine string from a network address and a volume value. Handlers and collections must be
 * assigned before these methods run.
 */
using ModulSolution.Config;
using ModulSolution.Logic;
using Newtonsoft.Json;
using DralaTec.Model;
using DralaTec.ScanerModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using BelbeNor;
using Adapter;
using DralaTec.Model.ModelsForRobots;
namespace ModulSolution.Model
{
    public partial class DataRobots : ViewModelBase
    {
        /// <summary>
        /// Robot entries. SetRobotStratetgies reads each entry's strategy file by the first model's
        /// code and takes the name, title and code from the last model.
        /// </summary>
        private ObservableCollection<RobotsItem> _robotsItemList;
        /// <summary>
        /// Module entries. AddBaseStrategy takes the default strategy's code from index 0, or from
        /// index 1 when index 0's code is blank.
        /// </summary>
        private ObservableCollection<RobotsItem> _modulsItemList;
        private ObservableCollection<StratetgyListFolder> _stratetgyFolderList;
        /// <summary>
        /// Module strategy folders. LoadStrategyParam reads limit values from the first strategy of
        /// folder 0, or of folders 1 onward in the Parameters.BOOL branch.
        /// </summary>
        public ObservableCollection<StratetgyListFolder> StratetgyModulsFolderList;
        private ObservableCollection<GlassSettingModel> _glassSettingList;
        /// <summary>
        /// Scanner entries, each written by SaveScanersSetting as one JSON key.
        /// </summary>
        private ObservableCollection<RobotsItem> _scanerItemList;
        private ObservableCollection<BelbeNor.ForeignInstrumentModel> _foreignInstrumentModelList;
        private LogicModuls _logic;
        /// <summary>
        /// Passed as the first element of the argument array given to Logic.RobotStart in
        /// LoadTestStrategy.
        /// </summary>
        private History history;
        public delegate void CreateStartegyForTest(StratetgyItem strategyParams, BaseRobotModel robotModel);
        /// <summary>
        /// Receives each strategy built by the load methods. The robot argument is null from
        /// LoadStrategyParam and is the started robot from LoadTestStrategy.
        /// </summary>
        public event CreateStartegyForTest OnCreateStartegyForTest;
        public ObservableCollection<ForeignInstrumentModel> ForeignInstrumentModelList
        {
            get { return _foreignInstrumentModelList; }
            set { _foreignInstrumentModelList = value; }
        }
        /// <summary>
        /// Written by SavePortfels and passed to each robot started in LoadTestStrategy. Unlike the
        /// lists below, setting it raises no property change.
        /// </summary>
        public ObservableCollection<GlassSettingModel> GlassSettingList
        {
            get { return _glassSettingList; }
            set { _glassSettingList = value; }
        }

        /// <summary>
        /// Invokes the event directly, so a handler must be attached first or the call throws
        /// NullReferenceException.
        /// </summary>
        public void Raise_CreateStartegyForTest(StratetgyItem strategyParams, BaseRobotModel robotModel)
        {
            OnCreateStartegyForTest(strategyParams, robotModel);
        }
        /// <summary>
        /// Filled by LoadTestStrategy, which does not create the list, so it must be assigned
        /// beforehand.
        /// </summary>
        public List<BaseRobotModel> HistoryTestRobotList { get; set; }
        public List<BaseScanerModel> HistoryTestScanerList { get; set; }
        public ObservableCollection<StratetgyListFolder> StratetgyFolderList
        {
            get { return _stratetgyFolderList; }
            set { _stratetgyFolderList = value; OnPropertyChanged(); }
        }
        public LogicModuls Logic
        {
            get { return _logic; }
            set { _logic = value; OnPropertyChanged(); }
        }
        public ObservableCollection<RobotsItem> ScanerItemList
        {
            get { return _scanerItemList; }
            set { _scanerItemList = value; OnPropertyChanged(); }
        }
        public ObservableCollection<RobotsItem> RobotsItemList
        {
            get { return _robotsItemList; }
            set { _robotsItemList = value; OnPropertyChanged(); }
        }
        public ObservableCollection<RobotsItem> ModulsItemList
        {
            get { return _modulsItemList; }
            set { _modulsItemList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Passed by reference to Logic.RobotStart for every robot started in LoadTestStrategy.
        /// </summary>
        public List<IPlugin> lPlugins;
        public Dictionary<string, string> ContainerCodeDic;
        /// <summary>
        /// For each robot, loads its strategy from path plus the first model's code plus the file
        /// name, so path must end with a separator. Name, title and code come from the last model.
        /// The strategy is then linked to the last strategy listing its code in the first folder
        /// that has one. A robot with no such strategy gets a new default one in folder 1. Ends by
        /// publishing foldersList as StratetgyFolderList.
        /// </summary>
        public void SetRobotStratetgies(ObservableCollection<StratetgyListFolder> foldersList, string path)
        {
            var robotsList = RobotsItemList;
            ObservableCollection<BaseRobotModel> robotModelList = null;
           
            
            foreach (var baseRobot in robotsList)
            {
                var stratetgyPath = path + baseRobot.BaseRobotModelList[0].Code + "\\startegyInstrList.json";
                if (File.Exists(stratetgyPath))
                {
                    baseRobot.Stratetgy = JsonConvert.DeserializeObject<StratetgyItem>(File.ReadAllText(stratetgyPath));
                }
                else
                {
                    // A missing file gives an empty strategy, which the model values below then
                    // fill.
                    baseRobot.Stratetgy = new StratetgyItem();
                } 
                robotModelList = baseRobot.BaseRobotModelList;
                var bRobot = robotModelList[robotModelList.Count - 1];

                // A model with both Name and Title null leaves the robot with its loaded or empty
                // strategy and no folder link.
                if (!(bRobot.Name == null && bRobot.Title == null))
                {
                    baseRobot.Stratetgy.BaseRobotName = bRobot.Name;
                    // Stars are removed and the title is cut to 90 characters; this also changes
                    // the model's own Title. A 120-character title keeps its first 90.
                    bRobot.Title = bRobot.Title?.Replace("*", "");
                    if (bRobot.Title != null && bRobot.Title.Length > 90)
                        bRobot.Title = bRobot.Title.Substring(0, 90);
                    baseRobot.Stratetgy.RobotTitle = bRobot.Title;
                    baseRobot.Stratetgy.RobotCode = bRobot.Code;
                    ConfigStrategy.CalculParametrs(bRobot, baseRobot.Stratetgy);

                    var folderName = "";

                    // RobotCodeList is compared with string Contains, so code "12" also matches a
                    // list "A123". Only the first folder with a match counts.
                    foreach (var folder in foldersList)
                    {
                        var findStrategy = folder.StratetgyList.FindLast(x => x.RobotCodeList.Contains(baseRobot.Stratetgy.RobotCode));
                        if (findStrategy != null)
                        {
                            folderName = folder.Name;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(folderName))
                    {
                        // The matching folder is found again by name and the last matching
                        // strategy in it is linked. The robot's strategy then takes that
                        // strategy's RobotCodeList.
                        foreach (var folder in foldersList)
                        {
                            if (folderName == folder.Name)
                            {
                                var strategy = folder.StratetgyList.FindLast(x => x.RobotCodeList.Contains(baseRobot.Stratetgy.RobotCode));
                                strategy.SetParamUserSetting(baseRobot.Stratetgy);
                                baseRobot.Stratetgy.RobotCodeList = strategy.RobotCodeList;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Ten characters from index 1 of the hyphenated GUID text: seven hex
                        // digits, a hyphen and two more. It is used only to find the new strategy
                        // in folder 1 below.
                        string uid = System.Guid.NewGuid().ToString().Substring(1, 10);
                        // AddBaseStrategy puts a strategy listing this robot's code into folder 1
                        // and then runs SetRobotStratetgies again over every robot, which may add
                        // strategies for later robots too, so the new one is found by its uid.
                        AddBaseStrategy(foldersList, path, uid, baseRobot.Stratetgy.RobotCode);
                        // Folder 1 must exist. The new strategy takes the robot's name and is
                        // given the robot's strategy through SetParamUserSetting.
                        foldersList[1].StratetgyList.Find(x => x.UidStrategy == uid).RobotName = baseRobot.Stratetgy.BaseRobotName;
                        foldersList[1].StratetgyList.Find(x => x.UidStrategy == uid).SetParamUserSetting(baseRobot.Stratetgy);
                    }
                }
            }

            // Assigning raises property change; each nested run started by AddBaseStrategy also
            // assigns it once.
            StratetgyFolderList = foldersList;
        }
        /// <summary>
        /// Builds a default strategy from the first module whose RobotCode is not blank (index 0,
        /// otherwise index 1) that lists robotCode, overwrites its startegyInstrList.json, adds it
        /// to folder 1, then reloads all robots.
        /// </summary>
        public void AddBaseStrategy(ObservableCollection<StratetgyListFolder> foldersList, string path, string uid, string robotCode)
        {
            StratetgyItem stratetgy = new StratetgyItem();
            stratetgy.RobotCodeList = robotCode;
            // New strategies start with this fixed status, a close time of 10:00:00 and the ru-RU
            // culture.
            stratetgy.Status = "Идет Торговля";
            stratetgy.UidStrategy = uid;
            stratetgy.TimeCloseRobot = "10:00:00";
            stratetgy.CultureInfo = "ru-RU";
            // ModulsItemList needs at least one entry, and two when entry 0 has a blank code.
            if (!string.IsNullOrWhiteSpace(ModulsItemList[0].Stratetgy.RobotCode))
            {
                stratetgy.RobotCode = ModulsItemList[0].Stratetgy.RobotCode;
                stratetgy.BaseRobotName = ModulsItemList[0].BaseRobotModelList[ModulsItemList[0].BaseRobotModelList.Count - 1].Name;
            }
            else
            {
                stratetgy.RobotCode = ModulsItemList[1].Stratetgy.RobotCode;
                stratetgy.BaseRobotName = ModulsItemList[1].BaseRobotModelList[ModulsItemList[1].BaseRobotModelList.Count - 1].Name;
            }
            var jsonStratetgys = JsonConvert.SerializeObject(stratetgy);
            // The file goes under the module's code, not robotCode. The directory must already
            // exist, because File.WriteAllText does not create it.
            var getPath = path + stratetgy.RobotCode + "\\startegyInstrList.json";
            
            File.WriteAllText(getPath, jsonStratetgys);

            foldersList[1].StratetgyList.Add(stratetgy);
            SetRobotStratetgies(foldersList, path);
        }
        /// <summary>
        /// Writes and then empties the strategy lists of the first four folders, so those lists are
        /// empty in memory afterwards. With fewer than four folders nothing is written.
        /// </summary>
        public void SaveStrategyParam(string path)
        {
            int countStrategyArrays = StratetgyFolderList.Count;
            
            for (int i = 0; i < 4; i++)
            {
                // Each pass writes the head strategy of folder i under Strategys\<RobotCodeList>
                // (one without codes is not written) and removes it from the list, until the
                // folder is empty.
                while (countStrategyArrays >= 4 && StratetgyFolderList[i].StratetgyList.Count > 0)
                {
                    var robotCodeString = StratetgyFolderList[i].StratetgyList[0].RobotCodeList;
                    StratetgyFolderList[i].StratetgyList[0].RobotCodeList = robotCodeString;
                    // Example: folder 0 holding codes "A", "" and "A" writes A, skips the blank
                    // one, then overwrites A's file with the third.
                    if (!string.IsNullOrEmpty(robotCodeString))
                    {
                        // An existing file is deleted and a missing directory created, so each
                        // code's file holds only the last strategy written for it.
                        if (File.Exists($@"{path}\Strategys\" + robotCodeString + @"\startegyInstrList.json"))
                            File.Delete($@"{path}\Strategys\" + robotCodeString + @"\startegyInstrList.json");

                        if (!Directory.Exists($@"{path}\Strategys\" + robotCodeString))
                            Directory.CreateDirectory($@"{path}\Strategys\" + robotCodeString);

                        var jsonStratetgys = JsonConvert.SerializeObject(StratetgyFolderList[i].StratetgyList[0]);
                        File.WriteAllText($@"{path}\Strategys\" + robotCodeString + @"\startegyInstrList.json", jsonStratetgys);
                    }
                    StratetgyFolderList[i].StratetgyList.RemoveAt(0);
                    // Re-reading the count keeps the four-folder check current on each pass.
                    countStrategyArrays = StratetgyFolderList.Count;
                }
            }         
        }
        /// <summary>
        /// Joins each glass setting's Save output between Portfels tags into Portfels.xml under
        /// path. An empty list gives just the two tags.
        /// </summary>
        public void SavePortfels(string path)
        {
            var modules = "";
            modules += "<Portfels>"; 
            for(int i = 0; i < GlassSettingList.Count;i++)
            {
                modules += GlassSettingList[i].Save();
            }
            modules += "</Portfels>";
            File.WriteAllText($@"{path}\Portfels.xml", modules);
        }
        public void SaveMainSetting(string path)
        {
            // ConfigMain's JSON is written as Portfels2.json beside Portfels.xml.
            var jsonMain = ConfigMain.Save();
            File.WriteAllText($@"{path}\Portfels2.json", jsonMain);
        }
        public void SaveScanersSetting(string path)
        {
            // Builds a JSON object by hand. Each key is a scanner code and each value is an array
            // of the saved robot models, separated by commas. A comma is added after every scanner
            // entry except the last by comparing a running counter with the count.
            var scanersSave = "{";
            var countScanerItem = ScanerItemList.Count;
            var index = 1;
            foreach (var scaner in ScanerItemList)
            {
                // The scanner code is placed between quotes as it is; two scanners with the same
                // code give duplicate keys.
                scanersSave += "\"" + scaner.Stratetgy.CodeScaner + "\": [";
                var countItemRobot = scaner.BaseRobotModelList.Count;
                var i = 1;
                foreach (var item in scaner.BaseRobotModelList)
                {
                    // i counts saved models only, so a comma goes before each saved model after
                    // the first. Models x (saved), y (not saved) and z (saved) give [x,z].
                    if (item.CanSave())
                    {
                        if (i > 1)
                            scanersSave += ",";
                        scanersSave += item.Save();
                        i++;
                    }
                }
                scanersSave += "]";

                if (countScanerItem != index)
                    scanersSave += ",";
                index++;
            }
            // With no scanners the file is just {}.
            scanersSave += "}";
            File.WriteAllText($@"{path}\Scaners.json", scanersSave);
        }
        /// <summary>
        /// Raises OnCreateStartegyForTest with a null robot for the startegyInstrList.json in each
        /// subdirectory. With Parameters.BOOL set, each file supplies only its uid, and one
        /// backtest strategy is built per module folder from index 1. Otherwise the file's own
        /// strategy is sent, with limits taken from module folder 0.
        /// </summary>
        public void LoadStrategyParam(string path)
        {
            if(Parameters.BOOL)
            {
                if (!Directory.Exists(path))
                    return;

                DirectoryInfo dirInf = new DirectoryInfo(path);
                foreach (DirectoryInfo dir in dirInf.GetDirectories())
                {
                    var stratetgyPath = dir.FullName + @"\startegyInstrList.json";
                    // The directory check skips an entry that is a folder with the file's name.
                    if (!Directory.Exists(stratetgyPath) && File.Exists(stratetgyPath))
                    {
                        var uid = "";
                        var item = new StratetgyItem();
                        item = JsonConvert.DeserializeObject<StratetgyItem>(File.ReadAllText(stratetgyPath));
                        uid = item.UidStrategy;

                        ObservableCollection<ObservableCollection<string>> copyArray;
                        // Folder 0 is skipped here; with a single module folder no strategy is
                        // built for the file.
                        for (int index = 1; index < StratetgyModulsFolderList.Count; index++)
                        {
                            // copyArray is the module strategy's own collection. The marks and
                            // padding below change it in place, and strtTest shares the same row
                            // objects.
                            copyArray = StratetgyModulsFolderList[index].StratetgyList[0].Array;
                            StratetgyTestItem strtTest = new StratetgyTestItem();
                            for (int i = 0; i < copyArray.Count; i++)
                            {
                                // Column 0 of each row is set to "true", and rows shorter than
                                // eight entries get nulls up to eight: a row of five gains three.
                                copyArray[i][0] = "true";
                                if (copyArray[i].Count <= 7)
                                    for (int j = copyArray[i].Count; j <= 7; j++)
                                        copyArray[i].Add(null);
                                strtTest.Array.Add(copyArray[i]);
                            }
                            var strategyParams = new StratetgyItem();
                            // The test window is the last 90 days up to now in UTC. BeginTime and
                            // EndTime keep only the clock times of those moments.
                            strategyParams.UtcBeginTime = DateTime.Now.AddDays(-90).ToUniversalTime();
                            strategyParams.UtcEndTime = DateTime.Now.ToUniversalTime();
                            strategyParams.BeginTime = DateTime.Now.AddDays(-90).ToString("HH:mm:ss");
                            strategyParams.EndTime = DateTime.Now.ToString("HH:mm:ss");
                            strategyParams.StatusStretegoBacktest = true;
                            strategyParams.ModeTest = "History &Today(with ready file tick history)";

                            strategyParams.CommissionPerContract = StratetgyModulsFolderList[index].StratetgyList[0].CommissionPerContract;
                            strategyParams.MaxContractLimitOpenOrder = StratetgyModulsFolderList[index].StratetgyList[0].MaxContractLimitOpenOrder;
                            strategyParams.MaxContractLimitPosition = StratetgyModulsFolderList[index].StratetgyList[0].MaxContractLimitPosition;
                            strategyParams.MaxDeltaProrabotatOrder = StratetgyModulsFolderList[index].StratetgyList[0].MaxDeltaProrabotatOrder;
                            strategyParams.MaxTradeVolume = StratetgyModulsFolderList[index].StratetgyList[0].MaxTradeVolume;
                            strategyParams.MinMaxTimeProrabotatOrder = StratetgyModulsFolderList[index].StratetgyList[0].MinMaxTimeProrabotatOrder;
                            strategyParams.MinStopTimeForRobots = StratetgyModulsFolderList[index].StratetgyList[0].MinStopTimeForRobots;
                            strategyParams.RobotCode = StratetgyModulsFolderList[index].StratetgyList[0].RobotCode;
                            strategyParams.StartBalans = StratetgyModulsFolderList[index].StratetgyList[0].StartBalans;
                            strategyParams.StratetgyTestItems.Add(strtTest);
                            // Each uid is the file's uid plus Index plus the folder index, and the
                            // last one also gets End. Uid u with three folders gives uIndex1 and
                            // uIndex2End.
                            strategyParams.UidStrategy = uid + "Index" + index.ToString();

                            if (index == StratetgyModulsFolderList.Count - 1)
                            {
                                strategyParams.UidStrategy = uid + "Index" + index.ToString() + "End";
                            }
                            OnCreateStartegyForTest(strategyParams, null);
                        }
                    }
               }
            }
            else
            {
                if (!Directory.Exists(path))
                    return;

                DirectoryInfo dirInf = new DirectoryInfo(path);
                foreach (DirectoryInfo dir in dirInf.GetDirectories())
                {
                    var stratetgyPath = dir.FullName + @"\startegyInstrList.json";
                    if (File.Exists(stratetgyPath) && Directory.Exists(dir.FullName))
                    {
                        var item = new StratetgyItem();
                        item = JsonConvert.DeserializeObject<StratetgyItem>(File.ReadAllText(stratetgyPath));
                        // Limits from the first strategy of module folder 0 replace those in the
                        // file before the strategy is sent.
                        item.CommissionPerContract = StratetgyModulsFolderList[0].StratetgyList[0].CommissionPerContract;
                        item.MaxContractLimitOpenOrder = StratetgyModulsFolderList[0].StratetgyList[0].MaxContractLimitOpenOrder;
                        item.MaxContractLimitPosition = StratetgyModulsFolderList[0].StratetgyList[0].MaxContractLimitPosition;
                        item.MaxDeltaProrabotatOrder = StratetgyModulsFolderList[0].StratetgyList[0].MaxDeltaProrabotatOrder;
                        item.MaxTradeVolume = StratetgyModulsFolderList[0].StratetgyList[0].MaxTradeVolume;
                        item.MinMaxTimeProrabotatOrder = StratetgyModulsFolderList[0].StratetgyList[0].MinMaxTimeProrabotatOrder;
                        item.MinStopTimeForRobots = StratetgyModulsFolderList[0].StratetgyList[0].MinStopTimeForRobots;

                        OnCreateStartegyForTest(item, null);
                    }
                }

            }
            
        }
        /// <summary>
        /// For each subdirectory that holds startegyInstrList.json, starts a robot through
        /// Logic.RobotStart and raises OnCreateStartegyForTest with it. A subdirectory without the
        /// file shows an error box and is skipped. Logic and HistoryTestRobotList must be set
        /// first.
        /// </summary>
        public void LoadTestStrategy(string path)
        {
            LogicModuls._logModulList.Add("INFO "+ DateTime.Now + " | " + "Загрузка роботов");
            if (!Directory.Exists(path))
                return;

            DirectoryInfo dirInf = new DirectoryInfo(path);
            foreach (DirectoryInfo dir in dirInf.GetDirectories())
            {
                var stratetgyPath = dir.FullName + @"\startegyInstrList.json";
                if (File.Exists(stratetgyPath) && Directory.Exists(dir.FullName))
                {
                    var item = new StratetgyItem();
                    item = JsonConvert.DeserializeObject<StratetgyItem>(File.ReadAllText(stratetgyPath));

                    // A placeholder model is appended, then replaced in the same slot by
                    // RobotStart's result.
                    HistoryTestRobotList.Add(new BaseRobotModel());
                    // Built from path and the strategy's RobotCode, not the directory name, so
                    // path must end with a separator.
                    HistoryTestRobotList[HistoryTestRobotList.Count - 1].PathDll = path + item.RobotCode + "\\startegyInstrList.json";
                    
                    // Arguments for RobotStart, in this order: history, foreign instruments, glass
                    // settings, then true.
                    var objectItem = new object[] { history, ForeignInstrumentModelList, GlassSettingList, true };
                    LogicModuls._logModulList.Add("INFO " + DateTime.Now + " | " + "Загрузка робота StartEts " + dir.FullName);
                    HistoryTestRobotList[HistoryTestRobotList.Count - 1] = (BaseRobotModel)Logic.RobotStart(HistoryTestRobotList[HistoryTestRobotList.Count - 1], item, ref lPlugins, objectItem);

                    // A null result stays in the list but raises no event.
                    if (HistoryTestRobotList[HistoryTestRobotList.Count - 1] != null)
                    {
                        OnCreateStartegyForTest(item, HistoryTestRobotList[HistoryTestRobotList.Count - 1]);
                    }
                }
                else 
                {
                    MessageBox.Show("Не найдена необходимая папка " + dir.Name, "MyFinTerminalGui.Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        public void OpenStakan(AllTerminals term)
        {
            // The terminal is opened only when DataTermGlobal has no entry under this key; the
            // opened terminal is not kept here.
            if (!term.DataTermGlobal.ContainsKey("TerminalWPF Alor"))
            {
                var terminal = term.Open();
            }
        }
        /// <summary>
        /// The MAC text followed directly by GetVolume's value, with no separator.
        /// </summary>
        public static string GetId()
        {
            var macId = GetMacAddress();
            var volumeSerial = GetVolume();
            return macId + volumeSerial;
        }
        public static string GetMacAddress()
        {
            string macAddresses = "";

            // Takes the first interface that is up, in the order GetAllNetworkInterfaces returns
            // them, as hex digits without separators. The result is empty when none is up, and
            // also when that interface has no hardware address, such as loopback.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    macAddresses += nic.GetPhysicalAddress().ToString();
                    break;
                }
            }

            return macAddresses;
        }
    }
}
