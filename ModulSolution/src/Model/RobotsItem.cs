/*
 * Joins a robot's model list, a scanner model and the robot's strategy for binding, and each
 * property raises change when set.
 */
using BelbeNor;
using DralaTec;
using DralaTec.Model;
using DralaTec.ScanerModel;
using System.Collections.ObjectModel;


namespace ModulSolution.Model
{
    public partial class RobotsItem:ViewModelBase
    {
        /// <summary>
        /// Replaced by SetRobotStratetgies with a strategy read from file or created empty.
        /// </summary>
        private StratetgyItem _stratetgy;

        public ObservableCollection<BaseRobotModel> BaseRobotModelList
        {
            get { return _baseRobotModelList; }
            set { _baseRobotModelList = value; OnPropertyChanged("BaseRobotModelList"); }
        }
        public BaseScanerModel BaseScaner
        {
            get { return _baseScaner; }
            set { _baseScaner = value; OnPropertyChanged("BaseScaner"); }
        }
        public StratetgyItem Stratetgy
        {
            get { return _stratetgy; }
            set { _stratetgy = value; OnPropertyChanged(); }
        }
    }
}
