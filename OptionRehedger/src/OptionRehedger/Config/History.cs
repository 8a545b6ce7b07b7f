/*
 * Loads and saves a collection of BaseRobotModel items through XmlHistory, keyed by its
 * FileRobotList entry plus the caller's path and name.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ModulLevelCandle.Config;
using DralaTec.Model;

namespace OptionRehedger.Config
{
    public class History
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name)
        {
            // Direct cast: a null result comes back as null, and any other stored type throws
            // InvalidCastException.
            return (ObservableCollection<BaseRobotModel>) XmlHistory.GetXmlData(XmlHistory.FileRobotList, path, name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            // ToList passes a List snapshot rather than the observable collection; a null
            // stratParams throws ArgumentNullException.
            XmlHistory.SetXmlData(XmlHistory.FileRobotList, stratParams.ToList(), path, name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public History()
        {
        }
    }
}
