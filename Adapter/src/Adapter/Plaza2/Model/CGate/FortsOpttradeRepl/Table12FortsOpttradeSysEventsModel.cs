/*
 * Holds one system-event row of the options-trade replication stream: the three replication
 * values, an event id, a session id, an event type and a message text. It is built and filled like
 * the heartbeat row. Parse, or the list-only constructor via FieldMessage.ToMessage, hands a
 * message and a field list to SetValue. SetValue maps each recognised field name to one property
 * through the typed getter that matches that property's type. Each setter calls OnPropertyChanged
 * on every assignment without comparing against the old value.
 */
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOpttradeRepl
{
    /// <summary>
    /// Системные события торговой сессии
    /// </summary>
    public class Table12FortsOpttradeSysEventsModel : ViewModelBase
    {
        private long _replId;

        public long ReplId
        {
            get { return _replId; }
            set
            {
                _replId = value;
                OnPropertyChanged();
            }
        }

        private long _replRev;

        public long ReplRev
        {
            get { return _replRev; }
            set
            {
                _replRev = value;
                OnPropertyChanged();
            }
        }

        private long _replAct;

        public long ReplAct
        {
            get { return _replAct; }
            set
            {
                _replAct = value;
                OnPropertyChanged();
            }
        }

        private long _eventId;

        public long EventId
        {
            get { return _eventId; }
            set
            {
                _eventId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SessId and EventType are read with GetInt, while EventId and the replication values are
        /// read with GetLong. Changing one of these property types means changing its getter in
        /// SetValue too.
        /// </summary>
        private int _sessId;

        public int SessId
        {
            get { return _sessId; }
            set
            {
                _sessId = value;
                OnPropertyChanged();
            }
        }

        private int _eventType;

        public int EventType
        {
            get { return _eventType; }
            set
            {
                _eventType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays null when the list has no "message" field, so code displaying or comparing it must
        /// allow for null.
        /// </summary>
        private string _message;

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Used by Parse; the row stays at its defaults until SetValue runs.
        /// </summary>
        public Table12FortsOpttradeSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table12FortsOpttradeSysEventsModel(List<FieldMessage> fields)
        {
            // Reads values from a message built out of this same field list, so one list supplies
            // both the data and its names and indices.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table12FortsOpttradeSysEventsModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table12FortsOpttradeSysEventsModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Each entry names a column and gives its position in the message. For example,
            // entries ("event_id", 2) and ("message", 4) produce EventId = GetLong(2) and Message
            // = GetString(4), and all other properties keep their defaults.
            foreach (var field in fieldsName)
            {
                // Unknown names fall through the switch with no effect, so a stream with extra
                // columns still parses.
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
    }
}
