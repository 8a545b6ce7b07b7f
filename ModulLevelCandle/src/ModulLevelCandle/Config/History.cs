/*
 * Wraps XmlModelStore so callers work with ObservableCollection: loads cast the store's result to
 * that collection type, and saves copy the collection into a List before handing it over. Patterns
 * use the store's pattern file key and robot models use its robot file key, with an extra name
 * argument.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ModulSolution;
using ModelSerialization;
using ModulLevelCandle.Models;
using DralaTec.Model;

namespace ModulLevelCandle.Config
{
    public class History
    {
        public ObservableCollection<PatternModel> LoadPatternList(string path) =>
            (ObservableCollection<PatternModel>)XmlModelStore.LoadPatterns(XmlModelStore.PatternFileKey, path);
        /// <summary>
        /// The cast throws InvalidCastException at runtime if the store hands back an object of any
        /// other type.
        /// </summary>
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name) =>
            (ObservableCollection<BaseRobotModel>)XmlModelStore.LoadRobots(XmlModelStore.RobotFileKey, path, name);

        public void SavePatternList(ObservableCollection<PatternModel> patternList, string path) =>
            XmlModelStore.SavePatterns(XmlModelStore.PatternFileKey, patternList.ToList(), path);

        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name) => 
            XmlModelStore.SaveRobots(XmlModelStore.RobotFileKey, stratParams.ToList(), path, name);
    }
}
