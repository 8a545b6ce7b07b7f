using System;
using System.Collections.Generic;

namespace Adapter.Plaza2.Model.CGate
{
    /// <summary>
    /// Время сервера Plaza2 для записей потоков
    /// </summary>
    public static class Adapter
    {
        private static readonly Dictionary<Tuple<Type, long>, DateTime> _times = new Dictionary<Tuple<Type, long>, DateTime>();

        /// <summary> Текущее время сервера (по последнему сообщению о времени) </summary>
        public static DateTime ServerTime { get; set; }

        /// <summary>
        /// Время сервера, когда пришла запись replId таблицы table (запоминается при первом разборе)
        /// </summary>
        public static DateTime GetCurrentTime(long replId, Type table)
        {
            var key = Tuple.Create(table, replId);
            lock (_times)
            {
                DateTime time;
                if (!_times.TryGetValue(key, out time))
                    _times[key] = time = ServerTime;
                return time;
            }
        }
    }
}
