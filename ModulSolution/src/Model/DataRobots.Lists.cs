using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using BelbeNor;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Portfels;
using DralaTec.ScanerModel;
using ModulSolution.Config;

namespace ModulSolution.Model
{
    /// <summary>
    /// Списки роботов, модулей, сканеров и стратегий программы
    /// </summary>
    public partial class DataRobots
    {
        public DataRobots()
        {
            history = new History();
            _robotsItemList = new ObservableCollection<RobotsItem>();
            _modulsItemList = new ObservableCollection<RobotsItem>();
            _scanerItemList = new ObservableCollection<RobotsItem>();
            _stratetgyFolderList = new ObservableCollection<StratetgyListFolder>();
            StratetgyModulsFolderList = new ObservableCollection<StratetgyListFolder>();
            _glassSettingList = new ObservableCollection<GlassSettingModel>();
            _foreignInstrumentModelList = new ObservableCollection<ForeignInstrumentModel>();
            HistoryTestRobotList = new List<BaseRobotModel>();
            HistoryTestScanerList = new List<BaseScanerModel>();
            lPlugins = new List<IPlugin>();
            ContainerCodeDic = new Dictionary<string, string>();
            AllInstrumentsForTrw = new ObservableCollection<AllInstrForTrwModel>();
            DownLoaderModel = new ObservableCollection<DownLoaderModel>();
        }

        /// <summary>
        /// Инструменты терминалов для выбора роботам
        /// </summary>
        public ObservableCollection<AllInstrForTrwModel> AllInstrumentsForTrw { get; set; }

        /// <summary>
        /// Терминалы программы: те, что переданы логике модулей
        /// </summary>
        public Adapter.AllTerminals Q => Logic?.AllTerminals;

        /// <summary>
        /// Портфели роботов и их настройки (окно управления портфелями)
        /// </summary>
        public ObservableCollection<PortfelRobotModel> Portfels { get; set; } = new ObservableCollection<PortfelRobotModel>();

        /// <summary>
        /// Задания загрузки истории
        /// </summary>
        public ObservableCollection<DownLoaderModel> DownLoaderModel { get; set; }

        /// <summary>
        /// Файл роботов стратегий в папке программы
        /// </summary>
        public const string NameFileRobots = "Robots";

        /// <summary>
        /// Роботы стратегий - в файл папки path (вместе с их настройками, параметрами и сделками)
        /// </summary>
        public void SaveRobots(string path)
        {
            history.SaveBaseRobotModel(new ObservableCollection<BaseRobotModel>(RobotsItemList.SelectMany(r => r.BaseRobotModelList)), path, NameFileRobots);
        }

        /// <summary>
        /// Роботы стратегий, сохраненные SaveRobots, - в список роботов, каждый со стратегией своего
        /// скрипта из списка стратегий (без нее - со стратегией с именем скрипта); startScript дает
        /// роботу скрипт стратегии, запущенный робот снова работает
        /// </summary>
        public void LoadRobots(string path, Action<BaseRobotModel, StratetgyItem> startScript)
        {
            foreach (var robot in history.LoadBaseRobotModel(path, NameFileRobots) ?? new ObservableCollection<BaseRobotModel>())
            {
                var stratetgy = StratetgyFolderList.SelectMany(f => f.StratetgyItems).FirstOrDefault(s => s.NameStratetgy == robot.NameScript)
                    ?? new StratetgyItem { NameStratetgy = robot.NameScript, RobotName = robot.Name };
                startScript(robot, stratetgy);
                RobotsItemList.Add(new RobotsItem { Stratetgy = stratetgy, BaseRobotModelList = { robot } });
                if (robot.IsRun && robot.ScriptRobot != null)
                    Logic.SetLogRobotOnandOff("Робот загружен", robot, false);
            }
        }

        /// <summary>
        /// Серийный номер тома системного диска (шестнадцатеричный), пусто - если не прочитан
        /// </summary>
        public static string GetVolume()
        {
            try
            {
                using (var disk = new ManagementObject("win32_logicaldisk.deviceid=\"C:\""))
                {
                    disk.Get();
                    return disk["VolumeSerialNumber"]?.ToString() ?? "";
                }
            }
            catch
            {
                return "";
            }
        }
    }
}
