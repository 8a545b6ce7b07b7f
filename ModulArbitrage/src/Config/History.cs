/*
 * Loads and saves a robot model collection by path and name through RobotListStore, always passing
 * its ComparisonValue.
 */
namespace ModulArbitrage.Config
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using RobotStorage;

    using DralaTec.Model;

    public class History
    {
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name)
        {
            // The cast throws InvalidCastException if the store returns another type.
            return (ObservableCollection<BaseRobotModel>)RobotListStore.LoadRobots(RobotListStore.ComparisonValue, path, name);
        }

        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            // ToList copies to a list and throws on a null collection.
            RobotListStore.SaveRobots(RobotListStore.ComparisonValue, stratParams.ToList(), path, name);
        }
    }
}
