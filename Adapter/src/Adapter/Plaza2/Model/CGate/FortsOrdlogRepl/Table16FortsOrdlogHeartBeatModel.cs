/*
 * Holds one heartbeat row of the order-log stream: the replication header and the server time. The
 * list constructor and Parse both fill it through SetValue, which matches descriptor names to
 * properties and reads each one at its Index.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOrdlogRepl
{
    /// <summary>
    /// Heartbeat
    /// </summary>
    public class Table16FortsOrdlogHeartBeatModel : BelbeNor.ViewModelBase
    {
        #region Поля

        private long _replId;
        private long _replRev;
        private long _replAct;

        private DateTime _serverTime;

        #endregion Поля

        #region Свойства

        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public DateTime ServerTime { get; set; }

        #endregion Свойства

        /// <summary>
        /// ReplId, ReplRev and ReplAct start at zero and ServerTime at DateTime.MinValue until
        /// SetValue runs.
        /// </summary>
        public Table16FortsOrdlogHeartBeatModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table16FortsOrdlogHeartBeatModel(List<FieldMessage> fields)
        {
            // Builds a message from the list with FieldMessage.ToMessage, then reads it back using
            // the same list's names and indexes.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Получить сообщение
        /// </summary>       
        public static Table16FortsOrdlogHeartBeatModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table16FortsOrdlogHeartBeatModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        #region Приватные методы

        /// <summary>
        /// Unrecognised names are skipped, and an empty list changes nothing. For example, a
        /// descriptor with Name "server_time" and Index 3 sets ServerTime from mes.GetTime(3).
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
                    // Matching is case-sensitive, so only the exact spelling "server_time" fills
                    // ServerTime.
                    case "server_time":
                        ServerTime = mes.GetTime(field.Index);
                        break;
                }
            }
        }

        #endregion Приватные методы
    }
}
