using System;
using System.Collections.Generic;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsPosRepl
{
    /// <summary>
    /// One row of the session events table from a single stream message; properties notify bound
    /// screens on every set.
    /// </summary>
    public class Table34FortsPosSysEventsModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private long _eventId;
        private int _sessId;
        private int _eventType;
        private string _message;

        /// <summary>
        /// Номер версии в таблице репликации.
        /// </summary>
        public Int64 ReplId
        {
            get { return _replId; }
            set
            {
                _replId = value;
                OnPropertyChanged("ReplId");
            }
        }

        /// <summary>
        /// Серийный номер версии записи в таблице репликации.
        /// </summary>
        public Int64 ReplRev
        {
            get { return _replRev; }
            set
            {
                _replRev = value;
                OnPropertyChanged("ReplRev");
            }
        }

        /// <summary>
        /// Состояние записи в таблице репликации: 
        ///  0 - Вставка строки;
        ///  1 - Удаление строки;
        /// -1 - Вставка технической строки(служебная информация);
        ///  9 - Удаление технической строки(служебная информация).
        /// </summary>
        public Int64 ReplAct
        {
            get { return _replAct; }
            set
            {
                _replAct = value;
                OnPropertyChanged("ReplAct");
            }
        }

        /// <summary>
        /// Номер события
        /// </summary>
        public Int64 EventId
        {
            get { return _eventId; }
            set
            {
                _eventId = value;
                OnPropertyChanged("EventId");
            }
        }

        /// <summary>
        /// Номер сессии
        /// </summary>
        public Int32 SessId
        {
            get { return _sessId; }
            set
            {
                _sessId = value;
                OnPropertyChanged("SessId");
            }
        }

        /// <summary>
        /// Тип события. Возможные значения:1 - Режим основной торговой сессии,2 - Режим окончания торгов,3 - Режим торговой сессии выходного дня,4 - Режим торговой сессии выходного дня закончен,5 - Режим вечерней дополнительной торговой сессии,6 - Режим вечерней дополнительной торговой сессии закончен,7 - Режим торговой сессии закончен,8 - Режим торговой сессии закрыт,9 - Режим торговой сессии открыт.
        /// </summary>
        public Int32 EventType
        {
            get { return _eventType; }
            set
            {
                _eventType = value;
                OnPropertyChanged("EventType");
            }
        }

        /// <summary>
        /// Текст сообщения
        /// </summary>
        public String Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public Table34FortsPosSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table34FortsPosSysEventsModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates a new model per message; the field list is handed on but not used for lookups.
        /// </summary>
        public static Table34FortsPosSysEventsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var msgSysEvents = new Table34FortsPosSysEventsModel();
            msgSysEvents.SetValue(mes, fieldsName);

            return msgSysEvents;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Missing numeric fields become 0, which lies outside the listed EventType values 1 to
            // 9, so a 0 type marks an absent value.
            this.ReplId = (long?)mes["replID"] ?? 0L;
            this.ReplRev = (long?)mes["replRev"] ?? 0L;
            this.ReplAct = (long?)mes["replAct"] ?? 0L;
            this.EventId = (long?)mes["event_id"] ?? 0L;
            this.SessId = (int?)mes["sess_id"] ?? 0;
            this.EventType = (int?)mes["event_type"] ?? 0;
            // A missing message text becomes an empty string, never null.
            this.Message = (string)mes["message"] ?? "";
        }
    }
}
