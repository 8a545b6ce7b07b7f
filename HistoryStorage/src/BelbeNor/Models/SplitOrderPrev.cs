using System.Collections.Generic;
using System.Linq;

namespace BelbeNor.Models
{
    /// <summary>
    /// Строки файла для предпросмотра в мастере: пропуск первых строк и число показываемых.
    /// </summary>
    public class SplitOrderPrev
    {
        public List<string> Rows { get; set; } = new List<string>();

        public int Skip { get; private set; }

        public int Count { get; private set; }

        /// <summary>
        /// Показываемые строки
        /// </summary>
        public List<string> Preview
        {
            get { return Rows.Skip(Skip).Take(Count).ToList(); }
        }

        /// <summary>
        /// Задать число строк: пропускаемых сначала (skip) или показываемых
        /// </summary>
        public void Take(int count, bool skip = false)
        {
            if (skip)
                Skip = count;
            else
                Count = count;
        }
    }
}
