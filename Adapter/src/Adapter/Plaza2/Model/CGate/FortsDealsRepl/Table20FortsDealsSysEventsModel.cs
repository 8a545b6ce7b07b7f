/*
 * Builds one trading-system event record from a ru.micexrts.cgate StreamDataMessage. Parse fills a
 * new instance from a received message and a field-descriptor list, and the list-only constructor
 * first turns the list into a message with FieldMessage.ToMessage. SetValue matches each property
 * to a descriptor by a Constants name, unboxes the GetField result and assigns it through setters
 * built on ViewModelBase.Set. It swallows any exception, which can leave a partly filled record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsDealsRepl
{
    /// <summary>
    /// Системные события торговой системы
    /// </summary>
    public class Table20FortsDealsSysEventsModel : ViewModelBase
    {
        /// <summary>
        /// Replication values from the fields named by Constants.ReplId, ReplRev and ReplAct,
        /// stored without interpretation.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// Идентификатор записи соостветствия системного события и Сообщения Торговой Системы (MessageID)
        /// </summary>
        private long _eventId;
        /// <summary>
        /// Код сессии торговой системы
        /// </summary>
        private int _sessId;
        /// <summary>
        /// Тип системного события. Для разбора см. S11.r2_fut_comm_types.xml
        /// </summary>
        private int _eventType;
        /// <summary>
        /// Текст системного события
        /// </summary>
        private string _message;

        public long ReplId
        {
            get
            {
                return this._replId;
            }
            set
            {
                this.Set(ref this._replId, value);
            }
        }

        public long ReplRev
        {
            get
            {
                return this._replRev;
            }
            set
            {
                this.Set(ref this._replRev, value);
            }
        }

        public long ReplAct
        {
            get
            {
                return this._replAct;
            }
            set
            {
                this.Set(ref this._replAct, value);
            }
        }

        /// <summary>
        /// Идентификатор записи соостветствия системного события и Сообщения Торговой Системы (MessageID)
        /// </summary>
        public long EventId
        {
            get
            {
                return this._eventId;
            }
            set
            {
                this.Set(ref this._eventId, value);
            }
        }

        /// <summary>
        /// Код сессии торговой системы
        /// </summary>
        public int SessId
        {
            get
            {
                return this._sessId;
            }
            set
            {
                this.Set(ref this._sessId, value);
            }
        }

        /// <summary>
        /// Тип системного события. Для разбора см. S11.r2_fut_comm_types.xml
        /// </summary>
        public int EventType
        {
            get
            {
                return this._eventType;
            }
            set
            {
                this.Set(ref this._eventType, value);
            }
        }

        /// <summary>
        /// Текст системного события
        /// </summary>
        public string Message
        {
            get
            {
                return this._message;
            }
            set
            {
                this.Set(ref this._message, value);
            }
        }

        /// <summary>
        /// Leaves numbers at zero and Message null until filled.
        /// </summary>
        public Table20FortsDealsSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table20FortsDealsSysEventsModel(List<FieldMessage> fields)
        {
            // The one list supplies both the message content through ToMessage and the names
            // SetValue searches for.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Returns a newly filled instance, partial if a read failed.
        /// </summary>
        public static Table20FortsDealsSysEventsModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var obj = new Table20FortsDealsSysEventsModel();
            obj.SetValue(mes, fieldsName);
            return obj;
        }

        /// <summary>
        /// Assignments run in order and stop at the first exception, which is hidden, so later
        /// properties keep their defaults.
        /// </summary>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            try
            {
                this.ReplId = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplId).Field);
                this.ReplRev = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplRev).Field);
                this.ReplAct = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplAct).Field);
                // EventId is unboxed as long. A value boxed as int would throw here and also leave
                // SessId, EventType and Message unset.
                this.EventId = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.EventId).Field);
                this.SessId = (int)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.SessId).Field);
                this.EventType = (int)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.EventType).Field);
                // The string cast does not unbox, so a null from GetField gives a null Message
                // without an exception.
                this.Message = (string)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Message).Field);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
