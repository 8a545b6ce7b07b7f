// Stand-in for the history storage server that LoadHistoryToStorage
// registers *.dump files on: it keeps the data sources and their files in memory.
using System.Collections.Generic;

namespace BelbeNor.Models
{
    public class HistoryStorageServer
    {
        /// <summary>
        /// Файлы истории по имени источника данных
        /// </summary>
        public Dictionary<string, List<string>> DataSources { get; } = new Dictionary<string, List<string>>();

        public void CreateDataSource(string name, int priority, int dataType)
        {
            if (!DataSources.ContainsKey(name))
                DataSources.Add(name, new List<string>());
        }

        public void AddHistoryStorage(string name, string file, string symbol, bool notDelHistory)
        {
            CreateDataSource(name, 1, 0);
            if (!DataSources[name].Contains(file))
                DataSources[name].Add(file);
        }

        public void RemoveHistoryStorage(string name, string file)
        {
            List<string> files;
            if (DataSources.TryGetValue(name, out files))
                files.Remove(file);
        }
    }
}
