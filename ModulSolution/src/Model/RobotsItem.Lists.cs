using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DralaTec.Model;
using DralaTec.ScanerModel;

namespace ModulSolution.Model
{
    /// <summary>
    /// Роботы стратегии (модуля) и сканер
    /// </summary>
    public partial class RobotsItem
    {
        /// <summary>
        /// The list starts empty, not null; Load may replace it with a loaded one.
        /// </summary>
        private ObservableCollection<BaseRobotModel> _baseRobotModelList = new ObservableCollection<BaseRobotModel>();
        private BaseScanerModel _baseScaner;

        /// <summary>
        /// Stratetgy is created here so Robot is never null right after construction.
        /// </summary>
        public RobotsItem()
        {
            Stratetgy = new StratetgyItem();
        }

        #region Строка списка роботов модуля
        public string Name { get; set; }
        public ObservableCollection<string> Log { get; set; } = new ObservableCollection<string>();
        public string SelectedItem { get; set; }
        public string CellValue { get; set; }
        /// <summary>
        /// One Guid per running instance; AddRobot and DelRobot change it together with Count.
        /// </summary>
        public List<Guid> ListGUIDRobot { get; set; } = new List<Guid>();
        public DateTime LastUpdate { get; set; }
        public int Count { get; set; }
        public LogicAlert LogicAlert { get; set; } = new LogicAlert();
        public List<string> AccountsList { get; set; } = new List<string>();
        public List<string> TradeAccount { get; set; } = new List<string>();
        /// <summary>
        /// AddRobot keeps both board lists unique by Item1, the first tuple value.
        /// </summary>
        public List<Tuple<string, string>> BoardsList { get; set; } = new List<Tuple<string, string>>();
        public List<Tuple<string, string>> ListBoards { get; set; } = new List<Tuple<string, string>>();

        /// <summary>
        /// Панель инструментов (а не робот): ее значок, инструменты и выбранный инструмент
        /// </summary>
        public bool IsPanel { get; set; }
        public string IconType { get; set; }
        public string Instrument { get; set; }
        /// <summary>
        /// Must hold at least one entry whenever the Instrument label is rebuilt, since that reads
        /// index 0.
        /// </summary>
        public List<GUIDSelected> ListGUIDSelected { get; set; } = new List<GUIDSelected>();
        public GUIDSelected SelectedInstrument { get; set; }
        #endregion

        /// <summary>
        /// Робот как стратегия: путь сохранения робота - путь стратегии
        /// </summary>
        public StratetgyItem Robot
        {
            // Returns the same instance as Stratetgy, not a copy.
            get { return Stratetgy; }
        }
    }
}
