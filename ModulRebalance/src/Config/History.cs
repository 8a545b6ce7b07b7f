using System.Collections.ObjectModel;
using System.Linq;
using BelbeNor.Config;
using DralaTec.Model;
using ModulRebalance.Models.StatisticMoney;

namespace ModulRebalance.Config
{
    /// <summary>
    /// История чего либо
    /// </summary>
    public class History
    {
        /// <summary>
        /// Загрузка истории
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name)
        {
           // The cast only holds because GetXmlData builds this exact collection type for
           // FileRebalance; a missing or unreadable file gives an empty collection, not null.
           return (ObservableCollection<BaseRobotModel>)XmlHistory.GetXmlData(XmlHistory.FileRebalance,path,name);
        }
        /// <summary>
        /// Загрузка истории
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        public ObservableCollection<StatMoneyAccountModel> LoadStatMoney(string path, string name)
        {
            // name is appended straight onto the HistoryRebalance folder path with no separator,
            // so it should start with a backslash to land inside that folder.
            return (ObservableCollection<StatMoneyAccountModel>)XmlHistory.GetXmlData(XmlHistory.FileStatMoney, path, name);
        }
        /// <summary>
        /// Загрузка словаря
        /// </summary>
        /// <param name="path"></param>
        public ObservableCollection<RebalanceDirectoryModel> LoadDictionary(string path)
        {
            // The name argument is ignored for the dictionary file, which is always read under its
            // fixed file name.
            return (ObservableCollection<RebalanceDirectoryModel>)XmlHistory.GetXmlData(XmlHistory.FileRebalanceDictionary, path, "");
        }
        

        //-------------------------------------------------------------

        /// <summary>
        /// Сохранение истории
        /// </summary>
        /// <param name="stratParams"></param>
        /// <param name="path"></param>
        /// <param name="name"></param>
        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            // The collection is copied to a List because the serializer in SetXmlData is built for
            // List of the model type.
            XmlHistory.SetXmlData(XmlHistory.FileRebalance, stratParams.ToList(), path, name);
        }
        /// <summary>
        /// Сохранение истории
        /// </summary>
        /// <param name="stratParams"></param>
        /// <param name="path"></param>
        public void SaveStatMoney(ObservableCollection<StatMoneyAccountModel> stratParams, string path)
        {
            // Statistics are always written under the fixed StatMoney file name, while
            // LoadStatMoney reads from the name passed in, so both must agree for a load to find
            // the saved data.
            XmlHistory.SetXmlData(XmlHistory.FileStatMoney, stratParams.ToList(), path, "");
        }
        /// <summary>
        /// Сохранение словаря
        /// </summary>
        /// <param name="path"></param>
        /// <param name="stratParams"></param>
        public void SaveDictionary(ObservableCollection<RebalanceDirectoryModel> stratParams, string path)
        {
            // Save errors are swallowed inside SetXmlData, so this returns normally even when
            // nothing was written.
            XmlHistory.SetXmlData(XmlHistory.FileRebalanceDictionary, stratParams.ToList(), path, "");
        }

    }
}
