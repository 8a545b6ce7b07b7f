using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ModulSolution.Model
{
    /// <summary>
    /// Строки параметров одного теста стратегии: [вкл, имя, значение, мин, макс, шаг, ...]
    /// </summary>
    public class StratetgyTestItem
    {
        /// <summary>
        /// Each inner collection is one parameter row, in the column order given above.
        /// </summary>
        public ObservableCollection<ObservableCollection<string>> Array { get; set; } = new ObservableCollection<ObservableCollection<string>>();
    }

    /// <summary>
    /// Стратегия с ее роботами, параметрами пользователя и условиями теста
    /// (сохраняется в Strategys\код робота\startegyInstrList.json)
    /// </summary>
    public partial class StratetgyItem
    {
        #region Роботы стратегии
        public string RobotName { get; set; }
        public string BaseRobotName { get; set; }
        public string RobotTitle { get; set; }
        public string RobotCode { get; set; }
        public string CodeScaner { get; set; }

        /// <summary>
        /// Коды роботов стратегии
        /// </summary>
        public string RobotCodeList { get; set; } = "";
        #endregion

        #region Работа
        public string Status { get; set; }
        public string UidStrategy { get; set; }
        public string TimeCloseRobot { get; set; }
        public string CultureInfo { get; set; }
        #endregion

        #region Параметры пользователя и ограничения
        /// <summary>
        /// Параметры робота: [вкл, имя, значение, мин, макс, шаг, ...]
        /// </summary>
        public ObservableCollection<ObservableCollection<string>> Array { get; set; } = new ObservableCollection<ObservableCollection<string>>();
        /// <summary>
        /// SetParamUserSetting copies these limits one by one, so a new limit property must be
        /// added there as well.
        /// </summary>
        public double CommissionPerContract { get; set; }
        public double MaxContractLimitOpenOrder { get; set; }
        public double MaxContractLimitPosition { get; set; }
        public double MaxDeltaProrabotatOrder { get; set; }
        public double MaxTradeVolume { get; set; }
        public double MinMaxTimeProrabotatOrder { get; set; }
        public double MinStopTimeForRobots { get; set; }
        public double StartBalans { get; set; }

        /// <summary>
        /// Параметры пользователя другой стратегии: таблица параметров и ограничения
        /// </summary>
        public void SetParamUserSetting(StratetgyItem item)
        {
            // New outer and inner collections are built, so later edits to one strategy's table do
            // not change the other. Robots, run state and test settings stay as they are.
            Array = new ObservableCollection<ObservableCollection<string>>(
                item.Array.Select(row => new ObservableCollection<string>(row)));
            CommissionPerContract = item.CommissionPerContract;
            MaxContractLimitOpenOrder = item.MaxContractLimitOpenOrder;
            MaxContractLimitPosition = item.MaxContractLimitPosition;
            MaxDeltaProrabotatOrder = item.MaxDeltaProrabotatOrder;
            MaxTradeVolume = item.MaxTradeVolume;
            MinMaxTimeProrabotatOrder = item.MinMaxTimeProrabotatOrder;
            MinStopTimeForRobots = item.MinStopTimeForRobots;
            StartBalans = item.StartBalans;
        }
        #endregion

        #region Тест
        public DateTime UtcBeginTime { get; set; }
        public DateTime UtcEndTime { get; set; }
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        public bool StatusStretegoBacktest { get; set; }
        public string ModeTest { get; set; }
        /// <summary>
        /// Starts empty, not null.
        /// </summary>
        public List<StratetgyTestItem> StratetgyTestItems { get; set; } = new List<StratetgyTestItem>();
        #endregion
    }
}
