/*
 * Holds one system or scheduled-event row from the participant replication stream and maps CGate
 * message columns onto it by name. The list constructor and Parse both pass through SetValue,
 * which visits the descriptors and reads each recognised column at its Index with a getter of the
 * matching type. Its columns and mapping are the same as the order-log system-events row, but it
 * is a separate type in the FortsPartRepl namespace.
 */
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

        private long _replId;
        private long _replRev;
        private long _replAct;

        private long _eventId;
        private int _sessId;
        private int _eventType;
        private string _message;

        #endregion Поля

        #region Свойства

        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public long EventId { get; set; }

        public int SessId { get; set; }

        public int EventType { get; set; }

        public string Message { get; set; }
        #endregion Свойства

        /// <summary>
        /// EventId, SessId, EventType and the replication header start at zero, and Message starts
        /// at null.
        /// </summary>
        public Table37FortsPartSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table37FortsPartSysEventsModel(List<FieldMessage> fields)
        {
            // FieldMessage.ToMessage builds a message from the list, and the same list then reads
            // it back by name and index.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>   
        /// Получить сообщение
        /// </summary>       
        public static Table37FortsPartSysEventsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table37FortsPartSysEventsModel();
            row.SetValue(mes, fieldsName);
            return row;
        }
        #region Приватные методы

        /// <summary>
        /// An empty descriptor list leaves every property at its default, and a name not handled by
        /// the switch is skipped. Example: a descriptor with Name "sess_id" and Index 4 sets SessId
        /// from mes.GetInt(4).
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                switch (field.Name)
                {
                    case "replID":
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
                        break;
                    case "event_id":
                        EventId = mes.GetLong(field.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "event_type":
                        EventType = mes.GetInt(field.Index);
                        break;
                    case "message":
                        Message = mes.GetString(field.Index);
                        break;
                }
            }
        }

        #endregion Приватные методы
    }
}
