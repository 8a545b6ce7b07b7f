using System;

namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Загрузка истории и тиков инструмента с криптобиржи: состояние соединения
    /// </summary>
    [Serializable]
    public class LoadHisrotyTick
    {
        public bool IsConnect { get; set; }

        /// <summary>
        /// Время последней смены соединения
        /// </summary>
        public DateTime TimeConnect { get; set; }

        /// <summary>
        /// Загрузка включена ("On"/"Off")
        /// </summary>
        public string Status { get; set; }

        public string CodeClass { get; set; }

        /// <summary>
        /// Пара биржи, например BTC_USDT
        /// </summary>
        public string NameSecurity { get; set; }

        public int Interval { get; set; }

        /// <summary>
        /// Период свечей, например M1
        /// </summary>
        public string Period { get; set; }

        public string HistoryType { get; set; }

        /// <summary>
        /// Время последнего сохраненного тика
        /// </summary>
        public DateTime Save_load { get; set; }

        public string ProgressLoad { get; set; }

        /// <summary>
        /// Шаг цены пары
        /// </summary>
        public double multipl { get; set; }
    }
}
