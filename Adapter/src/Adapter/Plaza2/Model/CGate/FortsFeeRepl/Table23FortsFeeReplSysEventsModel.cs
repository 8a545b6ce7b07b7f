/*
 * Builds one system-event record from a replication stream message. The list constructor and Parse
 * both create the instance and call SetValue. SetValue loops over the field descriptors and copies
 * each recognised name's value, read at its Index, into the matching property. Unlike the deal and
 * fee records, every field is stored as read, with no scaling helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsFeeRepl
{
    public class Table23FortsFeeReplSysEventsModel : ViewModelBase
    {
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int64 _eventId;
        private int _sessId;
        private int _eventType;
        private string _message;

        /// <summary>
        /// These are auto-properties, so SetValue's assignments store values directly.
        /// </summary>
        public Int64 ReplId { get; set; }
        public Int64 ReplRev { get; set; }
        public Int64 ReplAct { get; set; }
        public Int64 EventId { get; set; }
        public int SessId { get; set; }
        public int EventType { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Numeric properties start at 0 and Message at null until SetValue fills them.
        /// </summary>
        public Table23FortsFeeReplSysEventsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table23FortsFeeReplSysEventsModel(List<FieldMessage> fields)
        {
            // The same list builds the message and maps names to indexes, so each Index must fit
            // the message ToMessage returns.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table23FortsFeeReplSysEventsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            Table23FortsFeeReplSysEventsModel row = new Table23FortsFeeReplSysEventsModel();


            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// The loop runs over a ToList copy; a null list throws ArgumentNullException. Unknown
        /// names are ignored, a repeated name keeps its last value, and an absent "message" leaves
        /// Message null.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var fm in fieldsName.ToList())
            {
                switch (fm.Name)
                {
                    case "replID":
                        ReplId = mes.GetInt64(fm.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetInt64(fm.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetInt64(fm.Index);
                        break;
                    case "event_id":
                        EventId = mes.GetInt64(fm.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt32(fm.Index);
                        break;
                    case "event_type":
                        EventType = mes.GetInt32(fm.Index);
                        break;
                    case "message":
                        Message = mes.GetString(fm.Index);
                        break;
                }
            }
        }
    }
}
