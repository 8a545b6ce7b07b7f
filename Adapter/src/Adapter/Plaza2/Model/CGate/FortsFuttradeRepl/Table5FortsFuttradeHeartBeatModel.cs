using ru.micexrts.cgate.message;
using BelbeNor;
using System;
using System.Xml.Serialization;

namespace Adapter.Plaza2.Model.CGate.FortsFuttradeRepl
{
    /// <summary>
    /// Code from table 5 (FortsFuttradeHeartBeat_Model) scheme.ini
    /// </summary>
    public class Table5FortsFuttradeHeartBeatModel: ViewModelBase
    {
        /// <summary>
        /// Heartbeat row: three replication counters plus the server time. Setters assign only when
        /// the value differs.
        /// </summary>
        private Int64 _replId;
        /// <summary>
        /// Уникальный идентификатор записи в таблице, управляется репликацией файла решений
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
        /// Номер реплики последней модификации записи, управляется репликацией файла решений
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
        /// Номер реплики последней операции над записью, управляется репликацией файла решений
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
        /// The server time as received. DateTime `!=` ignores Kind, so the same ticks with a
        /// different Kind keep the old value. The time is stored as given, with no conversion to
        /// local time.
        /// </summary>
        private DateTime _serverTime;
        /// <summary>
        /// Время на сервере
        /// </summary>
        public DateTime ServerTime
        {
            get => _serverTime;
            set
            {
                if (_serverTime != value)
                {
                    _serverTime = value;
                }
            }
        }

        public Table5FortsFuttradeHeartBeatModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table5FortsFuttradeHeartBeatModel(System.Collections.Generic.List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Возвращает сообщение c полями из схемы
        /// </summary>
        /// <param name="mes">ответное сообщение с данными</param>
        /// <param name="fieldsName">поля сообщения по схеме</param>
        /// <returns></returns>
        public static Table5FortsFuttradeHeartBeatModel Parse(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            // A fresh model is created on each heartbeat. Callers that keep only the latest one
            // must replace their reference.
            var a = new Table5FortsFuttradeHeartBeatModel();
            a.SetValue(mes, fieldsName);
            return a;
        }

        /// <summary>
        /// Fills the heartbeat fields from the message using the table 5 scheme field list.
        /// </summary>
        private void SetValue(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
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
                    case "server_time":
                        ServerTime = mes.GetTime(field.Index);
                        break;
                }
            }
        }
    }
}
