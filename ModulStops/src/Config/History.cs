/*
 * Loads and saves a module's robot list as XML through XmlHistory, converting between
 * ObservableCollection and List under the robot-list key.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DralaTec.Model;

namespace ModulStops.Config
{
    /// <summary>
    /// Сохранение и загрузка роботов модуля через XmlHistory (файл списка роботов)
    /// </summary>
    public class History
    {
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name)
        {
            // A missing file yields an empty collection, while a corrupt file throws rather than
            // returning empty.
            return (ObservableCollection<BaseRobotModel>)XmlHistory.GetXmlData(XmlHistory.FileRobotList, path, name);
        }

        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            // ToList gives the List type the serializer expects.
            XmlHistory.SetXmlData(XmlHistory.FileRobotList, stratParams.ToList(), path, name);
        }
    }
}
