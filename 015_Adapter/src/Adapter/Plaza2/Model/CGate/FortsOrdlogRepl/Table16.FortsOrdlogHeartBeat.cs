using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOrdlogRepl
{
    /// <summary>
    /// Heartbeat
    /// </summary>
    public class Table16FortsOrdlogHeartBeatModel : BelbeNor.ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Replication bookkeeping values come first, followed by the server time this record
        /// carries.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;

        private DateTime _serverTime;

        #endregion Поля

        #region Свойства

        /// <summary>
        /// The properties are auto-implemented and do not read or write the underscore fields
        /// above.
        /// </summary>
        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public DateTime ServerTime { get; set; }

        #endregion Свойства

        /// <summary>
        /// Получить сообщение
        /// </summary>       
        public static Table16FortsOrdlogHeartBeatModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            return null;
        }

        #region Приватные методы

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
        }

        #endregion Приватные методы
    }
}
