using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsPartRepl
{
    /// <summary>
    /// Системные и регламентные сообщения
    /// </summary>
    public class Table37FortsPartSysEventsModel : BelbeNor.ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Replication bookkeeping values come first, kept apart from the event's own data fields
        /// below.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;

        private long _eventId;
        private int _sessId;
        private int _eventType;
        private string _message;

        #endregion Поля

        #region Свойства

        /// <summary>
        /// The properties are auto-implemented and do not read or write the underscore fields
        /// above, so a value set through a property never appears in those fields.
        /// </summary>
        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public long EventId { get; set; }

        public int SessId { get; set; }

        public int EventType { get; set; }

        public string Message { get; set; }
        #endregion Свойства

        /// <summary>   
        /// Получить сообщение
        /// </summary>       
        public static Table37FortsPartSysEventsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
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
