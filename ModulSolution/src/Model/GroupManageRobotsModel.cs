/*
 * Holds a group of robots for one account and symbol, with its current position and real,
 * historical, planned and actual profit values for binding. CurPos and the four double properties
 * raise property change when set. Account, Symbol, Acc, Client, Sym and Robots do not, so a view
 * sees later changes only to the first group.
 */
using BelbeNor;
using DralaTec.Model;
using BelbeNor.Table;
using System.Collections.ObjectModel;

namespace ModulSolution.Model
{
    public class GroupManageRobotsModel : ViewModelBase
    {
        IPos _curPos;
        string _account;
        string _symbol;
        /// <summary>
        /// Only these fields, together with _profitLossFact and _curPos, back properties that raise
        /// change notices.
        /// </summary>
        double _robotPosReal, _robotPosHistory, _profitLossPlan;
        double _profitLossFact;

        public string Acc { get; set; }
        public string Client { get; set; }
        public string Sym { get; set; }
        /// <summary>
        /// Replacing the collection raises no notice; additions and removals inside it are reported
        /// by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<BaseRobotModel> Robots { get; set; }
        public  IPos CurPos
        {
            get { return _curPos; }
            set { _curPos = value; OnPropertyChanged(); }
        }
        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }
        public double RobotPosReal
        {
            get { return _robotPosReal; }
            set { _robotPosReal = value; OnPropertyChanged();}
        }
        public double RobotPosHistory
        {
            get { return _robotPosHistory; }
            set { _robotPosHistory = value; OnPropertyChanged();}
        }
        public double ProfitLossFact
        {
            get { return _profitLossFact; }
            set { _profitLossFact = value; OnPropertyChanged();}
        }
        public double ProfitLossPlan
        {
            get { return _profitLossPlan; }
            set { _profitLossPlan = value; OnPropertyChanged();}
        }
    }
}
