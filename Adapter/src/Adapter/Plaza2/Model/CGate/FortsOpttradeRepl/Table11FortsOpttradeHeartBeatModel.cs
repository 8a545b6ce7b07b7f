/*
 * Holds one heartbeat row from the options-trade replication stream as four properties that raise
 * change notifications. A row is built in one of two ways: Parse takes a StreamDataMessage plus a
 * field list, and the list-only constructor gets its message from FieldMessage.ToMessage. Both
 * paths end in SetValue, which copies each recognised field into its property. Properties whose
 * field is absent from the list keep their defaults: 0, or DateTime.MinValue for ServerTime.
 */
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOpttradeRepl
{
    /// <summary>
    /// Сообщения для контроля связи с модулем репликации
    /// </summary>
    public class Table11FortsOpttradeHeartBeatModel : ViewModelBase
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

        private DateTime _serverTime;

        public DateTime ServerTime
        {
            get { return _serverTime; }
            set
            {
                _serverTime = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Leaves every property at its default, so Parse can create an empty row first and then
        /// fill it.
        /// </summary>
        public Table11FortsOpttradeHeartBeatModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table11FortsOpttradeHeartBeatModel(List<FieldMessage> fields)
        {
            // The same list both produces the message and supplies the names and indices that
            // SetValue reads it by.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table11FortsOpttradeHeartBeatModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table11FortsOpttradeHeartBeatModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Fields are applied in list order. If a name appears twice, the later entry
            // overwrites the earlier value and raises a second notification.
            foreach (var field in fieldsName)
            {
                switch (field.Name)
                {
                    // Matching is exact and case-sensitive. Any name without a case, including a
                    // wrong-cased one such as "replId", is silently skipped.
                    case "replID":
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
                        break;
                    case "server_time":
                        ServerTime = mes.GetTime(field.Index);
                        break;
                }
            }
        }
    }
}
