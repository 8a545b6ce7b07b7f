using System.Collections.ObjectModel;
using System.Linq;
using DralaTec.Model;

namespace ModulRiskManager.Config
{
    /// <summary>
    /// Thin wrapper that routes robot-list saves and loads through XmlHistory under the robot-list
    /// file key.
    /// </summary>
    public class History
    {
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name)
        {
            // The cast holds because that key makes GetXmlData return a collection, empty when the
            // file is missing; an unreadable file throws.
            return (ObservableCollection<BaseRobotModel>)XmlHistory.GetXmlData(XmlHistory.FileRobotList, path, name);
        }

        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            XmlHistory.SetXmlData(XmlHistory.FileRobotList, stratParams.ToList(), path, name);
        }
    }
}
