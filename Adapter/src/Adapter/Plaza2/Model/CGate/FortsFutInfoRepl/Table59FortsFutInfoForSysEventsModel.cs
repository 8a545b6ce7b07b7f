/*
 * Holds one special-event record with its session, type and message text. The list constructor and
 * Parse both hand a message and a field list to SetValue. SetValue copies each field's own Value
 * into the property whose exact name it matches. Unknown names are ignored, and an empty or null
 * message text is never stored.
 */
using BelbeNor;
using System;
using System.Collections.Generic;
namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Сообщения об особых событиях.
    /// </summary>
    public class Table59FortsFutInfoForSysEventsModel : ViewModelBase
    {
        private long _replId;

        /// <summary>
        /// Номер записи в таблице.
        /// </summary>
        public long ReplId { get; set; }

        private long _replRev;

        /// <summary>
        /// Номер ревизии записи.
        /// </summary>
        public long ReplRev { get; set; }

        private long _replAct;

        /// <summary>
        /// Признак активности записи.
        /// </summary>
        public long ReplAct { get; set; }

        private long _eventId;

        /// <summary>
        /// Внутренний идентификатор записи.
        /// </summary>
        public long EventId { get; set; }
        private int _sessId;

        /// <summary>
        /// Internal FUTTRADE session identifier.
        /// </summary>
        public int SessId { get; set; }
        private int _eventType;

        /// <summary>
        /// Event type identifier.
        /// </summary>
        public int EventType { get; set; }
        private string _message;

        /// <summary>
        /// Event message text.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Leaves numbers at zero and Message as null; Parse fills from this state.
        /// </summary>
        public Table59FortsFutInfoForSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table59FortsFutInfoForSysEventsModel(List<FieldMessage> fields)
        {
            // The list both supplies values and is turned into the message argument by
            // FieldMessage.ToMessage.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Fields missing from fieldsName keep their defaults in the returned record.
        /// </summary>
        public static Table59FortsFutInfoForSysEventsModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var f = new Table59FortsFutInfoForSysEventsModel();
            f.SetValue(mes, fieldsName);
            return f;
        }

        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {

            // List order decides the result when a name repeats: the last one wins.
            for (int i = 0; i < fieldsName.Count; i++)
            {
                var field = fieldsName[i];
                // Taken from the field itself as dynamic, so conversions happen per case at run
                // time and throw on a null numeric value.
                dynamic value = field.Value;
                switch (field.Name)
                {
                    case "replID":
                        {
                            ReplId = (long)value;
                            break;
                        }
                    case "replRev":
                        {
                            ReplRev = (long)value;
                            break;
                        }
                    case "replAct":
                        {
                            ReplAct = (long)value;
                            break;
                        }
                    case "event_id":
                        {
                            // EventId is long while SessId and EventType are int; a long too large
                            // for int would fail or truncate only in the int casts below.
                            EventId = (long)value;
                            break;
                        }
                    case "sess_id":
                        {
                            SessId = (int)value;
                            break;
                        }
                    case "event_type":
                        {
                            EventType = (int)value;
                            break;
                        }
                    case "message":
                        {
                            // A null or empty text keeps the previous Message, which is null after
                            // the default constructor; value must be a string at run time for this
                            // check.
                            if (!String.IsNullOrEmpty(value))
                                Message = value;
                            break;
                        }
                }
            }
        }
    }
}
