/*
 * Represents one replicated system event record as a bindable object. Each setter ignores an equal
 * value and otherwise stores it and calls OnPropertyChanged. A record is filled either from a
 * FieldMessage list, which the constructor converts with FieldMessage.ToMessage, or from a
 * StreamDataMessage through Parse. Both call SetValue, which maps field numbers 0 to 6 onto
 * properties. All fields are ids, ints or text, so each is taken from the field's Value with no
 * null-marker handling.
 */
using System.Collections.Generic;
using Message = ru.micexrts.cgate.Message;
using StreamDataMessage = ru.micexrts.cgate.message.StreamDataMessage;

// ReSharper disable once CheckNamespace
namespace Adapter.Plaza2.Model.CGate.FortsInfoRepl
{
    /// <summary>
    /// Carries the id, session, type and text of one system event, plus the replication id,
    /// revision and action values.
    /// </summary>
    public class Table96FortsInfoSysEvents : BelbeNor.ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// EventId is a long while SessId and EventType are ints. Their values are assigned from
        /// Value without range checks here.
        /// </summary>
        private long _eventId;
        private int _sessId;
        private int _eventType;
        private string _message;


        /// <summary>
        /// Идентификатор записи репликации
        /// </summary>
        public long ReplId
        {
            get => _replId;
            set
            {
                // The equality check avoids a notification when the same replication id is written
                // again.
                if (_replId == value) return;
                _replId = value;
                OnPropertyChanged(nameof(ReplId));
            }
        }

        /// <summary>
        /// Номер редакции записи
        /// </summary>
        public long ReplRev
        {
            get => _replRev;
            set
            {
                if (_replRev == value) return;
                _replRev = value;
                OnPropertyChanged(nameof(ReplRev));
            }
        }

        /// <summary>
        /// Признак удаления записи
        /// </summary>
        public long ReplAct
        {
            get => _replAct;
            set
            {
                if (_replAct == value) return;
                _replAct = value;
                OnPropertyChanged(nameof(ReplAct));
            }
        }

        /// <summary>
        /// Уникальный идентификатор системного события
        /// </summary>
        public long EventId
        {
            get => _eventId;
            set
            {
                if (_eventId == value) return;
                _eventId = value;
                OnPropertyChanged(nameof(EventId));
            }
        }

        /// <summary>
        /// Идентификатор торгового режима
        /// </summary>
        public int SessId
        {
            get => _sessId;
            set
            {
                if (_sessId == value) return;
                _sessId = value;
                OnPropertyChanged(nameof(SessId));
            }
        }

        /// <summary>
        /// Тип системного события
        /// </summary>
        public int EventType
        {
            get => _eventType;
            set
            {
                if (_eventType == value) return;
                _eventType = value;
                OnPropertyChanged(nameof(EventType));
            }
        }

        /// <summary>
        /// Сообщение о системном событии
        /// </summary>
        public string Message
        {
            get => _message;
            set
            {
                // Message text that is equal by content returns early, so resending the same text
                // raises no notification.
                if (_message == value) return;
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        /// <summary>
        /// Parse creates this empty instance and fills it with SetValue.
        /// </summary>
        public Table96FortsInfoSysEvents()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table96FortsInfoSysEvents(List<FieldMessage> fields)
        {
            // The message built by ToMessage and the descriptor list come from the same fields, so
            // each Index refers into that message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор значений из потока
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="fieldsName"></param>
        /// <returns></returns>
        public static Table96FortsInfoSysEvents Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // A new instance per call means that numbers missing from fieldsName leave 0 or null.
            var model = new Table96FortsInfoSysEvents();
            model.SetValue(mes, fieldsName);
            return model;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Descriptors are applied in order, so a repeated Num overwrites the earlier value. A
            // null list throws at the foreach.
            foreach (var item in fieldsName)
            {
                switch (item.Num)
                {
                    case 0:
                        ReplId = mes.Field(item.Index).Value;
                        break;
                    case 1:
                        ReplRev = mes.Field(item.Index).Value;
                        break;
                    case 2:
                        ReplAct = mes.Field(item.Index).Value;
                        break;
                    case 3:
                        EventId = mes.Field(item.Index).Value;
                        break;
                    case 4:
                        SessId = mes.Field(item.Index).Value;
                        break;
                    case 5:
                        EventType = mes.Field(item.Index).Value;
                        break;
                    case 6:
                        // Assigns the model's Message property, not the library Message type named
                        // by the using alias.
                        Message = mes.Field(item.Index).Value;
                        break;
                }
            }
        }
    }
}
