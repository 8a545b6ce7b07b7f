using System.Collections.Generic;
using System.IO;
using System.Linq;
using HistoryStorage.Model;

namespace BelbeNor.Support
{
    /// <summary>
    /// Источники тиков теста
    /// </summary>
    public static class TicksLogs
    {
        /// <summary>
        /// Тики какого-либо инструмента лежат одним файлом (а не папкой файлов)
        /// </summary>
        public static bool AnySymbolOneFile(IEnumerable<ReadFromFiles> sources)
        {
            return sources.Any(s => File.Exists(s.PathDir));
        }
    }
}
