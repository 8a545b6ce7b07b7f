/*
 * Holds one replicated system-event record as a bindable model: replica identifiers, event id,
 * session, event type and message text. The list-based constructor and the static Parse both fill
 * it through SetValue, which reads message columns in the order of the field list. Each setter
 * calls OnPropertyChanged only when the new value differs from the stored one.
 */
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptInfoRepl
{
    public class Table66FortsOptInfoForSysEventsModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private long _eventId;
        private int _sessId;
        private int _eventType;
        private string _message;
        public long ReplId
        {
            get => _replId;

            set
            {
                if (_replId == value)
                    return;

                _replId = value;
                OnPropertyChanged(nameof(ReplId));
            }
        }
        public long ReplRev
        {
            get => _replRev;

            set
            {
                if (_replRev == value)
                    return;

                _replRev = value;
                OnPropertyChanged(nameof(ReplRev));
            }
        }
        public long ReplAct
        {
            get => _replAct;

            set
            {
                if (_replAct == value)
                    return;

                _replAct = value;
                OnPropertyChanged(nameof(ReplAct));
            }
        }
        public long EventId
        {
            get => _eventId;

            set
            {
                if (_eventId == value)
                    return;

                _eventId = value;
                OnPropertyChanged(nameof(EventId));
            }
        }
        public int SessId
        {
            get => _sessId;

            set
            {
                if (_sessId == value)
                    return;

                _sessId = value;
                OnPropertyChanged(nameof(SessId));
            }
        }
        public int EventType
        {
            get => _eventType;

            set
            {
                if (_eventType == value)
                    return;

                _eventType = value;
                OnPropertyChanged(nameof(EventType));
            }
        }
        public string Message
        {
            get => _message;

            set
            {
                // == on strings compares contents, so an equal text from another message does not
                // notify, and null over null returns early.
                if (_message == value)
                    return;

                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        /// <summary>
        /// Every field starts at 0 or null, so Parse fills it through the setters and only
        /// non-default values notify.
        /// </summary>
        public Table66FortsOptInfoForSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table66FortsOptInfoForSysEventsModel(List<FieldMessage> fields)
        {
            // The list is passed to ToMessage and then reused as the column map, so the order of
            // its entries decides both.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table66FortsOptInfoForSysEventsModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var r = new Table66FortsOptInfoForSysEventsModel();
            r.SetValue(mes, fieldsName);
            return r;
        }
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            int index;
            // Entry 0 of fieldsName sets ReplId, entry 1 sets ReplRev, and so on up to entry 6 for
            // Message. FieldIndex on each entry picks the column to read.
            ReplId = fieldsName.Count > (index = 0) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            ReplRev = fieldsName.Count > (index = 1) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            ReplAct = fieldsName.Count > (index = 2) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // EventId is read as long, while SessId and EventType are read as int; each cast must
            // match the stored column type.
            EventId = fieldsName.Count > (index = 3) ? (long)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            SessId = fieldsName.Count > (index = 4) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            EventType = fieldsName.Count > (index = 5) ? (int)mes[fieldsName[index].IndexField.FieldIndex] : 0;
            // With fewer than seven entries, the remaining properties keep their defaults. For
            // example, Count 4 reads through EventId and leaves SessId and EventType at 0 and
            // Message null.
            Message = fieldsName.Count > (index = 6) ? (string)mes[fieldsName[index].IndexField.FieldIndex] : null;
        }
    }
}
