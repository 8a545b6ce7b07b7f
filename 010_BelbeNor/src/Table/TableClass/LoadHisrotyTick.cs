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
    }
}
