using System.Collections.Generic;
using System.Collections.ObjectModel;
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
