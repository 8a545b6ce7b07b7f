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
        private ObservableCollection<BaseRobotModel> _baseRobotModelList = new ObservableCollection<BaseRobotModel>();
        private BaseScanerModel _baseScaner;

        public RobotsItem()
        {
            Stratetgy = new StratetgyItem();
        }

        /// <summary>
        /// Робот как стратегия: путь сохранения робота - путь стратегии
        /// </summary>
        public StratetgyItem Robot
        {
            get { return Stratetgy; }
        }
    }
}
