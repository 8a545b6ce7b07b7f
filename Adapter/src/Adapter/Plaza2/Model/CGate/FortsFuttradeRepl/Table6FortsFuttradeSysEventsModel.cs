/*
 * Holds one system event record from a CGate stream: replication counters, an event id, session,
 * event type and message text. A record comes from Parse, which fills a new instance from a
 * received StreamDataMessage and the schema field list, or from the list-only constructor, which
 * first builds a message from the fields. Both paths call SetValue, which matches each field name
 * to a property and reads its value at that field's index with the getter for the property's type.
 */
using ru.micexrts.cgate.message;
using BelbeNor;
using System;
using System.Xml.Serialization;

namespace Adapter.Plaza2.Model.CGate.FortsFuttradeRepl
{
    /// <summary>
    /// Code from table 6 (FortsFuttradeSysEvents_Model) scheme.ini
    /// </summary>
    public class Table6FortsFuttradeSysEventsModel: ViewModelBase
    {
        /// <summary>
        /// Starts at 0 and keeps that value when the schema list has no "replID" entry, as every
        /// field here keeps its type default.
        /// </summary>
        private Int64 _replId;
        /// <summary>
        /// Id записи
        /// </summary>
        public Int64 ReplId
        {
            get => _replId;
            set
            {
                if (_replId != value)
                {
                    _replId = value;
                }
            }
        }
        private Int64 _replRev;
        /// <summary>
        /// Id изменения
        /// </summary>
        public Int64 ReplRev
        {
            get => _replRev;
            set
            {
                if (_replRev != value)
                {
                    _replRev = value;
                }
            }
        }
        private Int64 _replAct;
        /// <summary>
        /// Id операции
        /// </summary>
        public Int64 ReplAct
        {
            get => _replAct;
            set
            {
                if (_replAct != value)
                {
                    _replAct = value;
                }
            }
        }
        /// <summary>
        /// 64-bit, read with GetLong from "event_id"; the property type and getter must stay in
        /// step.
        /// </summary>
        private Int64 _eventId;
        /// <summary>
        /// Id единичного события
        /// </summary>
        public Int64 EventId
        {
            get => _eventId;
            set
            {
                if (_eventId != value)
                {
                    _eventId = value;
                }
            }
        }
        private Int32 _sessId;
        /// <summary>
        /// Сессия
        /// </summary>
        public Int32 SessId
        {
            get => _sessId;
            set
            {
                if (_sessId != value)
                {
                    _sessId = value;
                }
            }
        }
        /// <summary>
        /// Kept as the raw Int32 from GetInt; no mapping to named event kinds is done here.
        /// </summary>
        private Int32 _eventType;
        /// <summary>
        /// Тип события
        /// </summary>
        public Int32 EventType
        {
            get => _eventType;
            set
            {
                if (_eventType != value)
                {
                    _eventType = value;
                }
            }
        }
        /// <summary>
        /// Read with GetString; stays null if the list has no "message" entry.
        /// </summary>
        private String _message;
        /// <summary>
        /// Текст
        /// </summary>
        public String Message
        {
            get => _message;
            set
            {
                if (_message != value)
                {
                    _message = value;
                }
            }
        }

        public Table6FortsFuttradeSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table6FortsFuttradeSysEventsModel(System.Collections.Generic.List<FieldMessage> fields)
        {
            // ToMessage builds the message from the same list, which then also supplies the names
            // and indexes SetValue reads by.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Возвращает сообщение c полями из схемы
        /// </summary>
        /// <param name="mes">ответное сообщение с данными</param>
        /// <param name="fieldsName">поля сообщения по схеме</param>
        /// <returns></returns>
        public static Table6FortsFuttradeSysEventsModel Parse(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            // Each call returns a new instance, so records from different messages share no state.
            var a = new Table6FortsFuttradeSysEventsModel();
            a.SetValue(mes, fieldsName);
            return a;
        }

        /// <summary>
        /// Assigns in list order, so a repeated name takes the later value; unknown names are
        /// skipped, and an empty list leaves all defaults.
        /// </summary>
        private void SetValue(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                switch (field.Name)
                {
                    // Matching is exact and case-sensitive, so the schema must spell this name
                    // "replID" with a capital ID.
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
