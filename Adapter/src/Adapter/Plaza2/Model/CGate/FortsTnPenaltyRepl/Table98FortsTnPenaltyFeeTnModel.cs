/*
 * Holds one row of a replicated table with login, session, type, error code and count fields, and
 * fills it from a CGate stream message. Parse and the list constructor both start from an empty
 * object and call SetValue, which reads each listed field through one reader and routes the value
 * to a property by the descriptor's offset or, when that is missing, by its name. Properties store
 * a new value only when it differs from the current one and do nothing else. All payload fields
 * here are plain integers or a string, so no scaling step is applied.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsTnPenaltyRepl
{
    /// <summary>
    /// Учет технологических нарушений
    /// </summary>
    public class Table98FortsTnPenaltyFeeTnModel : ViewModelBase
    {
        /*<field name="replID"           type="int64"    offset="0"  />*/
        private long _replId;
        /*<field name="replRev"          type="int64"    offset="8"  />*/
        private long _replRev;
        /*<field name="replAct"          type="int64"    offset="16" />*/
        private long _replAct;
        /*<field name="time"             type="time_t"   offset="24" />*/
        private long _time;
        /*<field name="p2login"          type="char"     offset="32" size="16" />*/
        private string _p2Login;
        /*<field name="sess_id"          type="int32"    offset="48" />*/
        private int _sessId;
        /*<field name="tn_type"          type="int32"    offset="52" />*/
        private int _tnType;
        /*<field name="err_code"         type="int32"    offset="56" />*/
        private int _errCode;
        /*<field name="count"            type="int32"    offset="60" />*/
        private int _count;

        /// <summary>
        /// номер записи
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            // Writes only on a changed value; the same compare-then-write pattern is repeated for
            // every property in this class.
            set
            {
                if (_replId == value) return;
                _replId = value;
            }
        }

        /// <summary>
        /// номер ревизии
        /// </summary>
        public long ReplRev
        {
            get { return _replRev; }
            set
            {
                if (_replRev == value) return;
                _replRev = value;
            }
        }

        /// <summary>
        /// 0/1 - insert/delete
        /// </summary>
        public long ReplAct
        {
            get { return _replAct; }
            set
            {
                if (_replAct == value) return;
                _replAct = value;
            }
        }

        /// <summary>
        /// время
        /// </summary>
        public long Time
        {
            // Raw time_t integer from the stream, kept without any conversion to a date.
            get { return _time; }
            set
            {
                if (_time == value) return;
                _time = value;
            }
        }

        /// <summary>
        /// P2 login нарушителя
        /// </summary>
        public string P2Login
        {
            get { return _p2Login; }
            set
            {
                // String == compares content, so re-reading the same login does not rewrite the
                // field; a null value is stored as is.
                if (_p2Login == value) return;
                _p2Login = value;
            }
        }

        /// <summary>
        /// Торговая сессия
        /// </summary>
        public int SessId
        {
            get { return _sessId; }
            set
            {
                if (_sessId == value) return;
                _sessId = value;
            }
        }

        /// <summary>
        /// Тип ТН
        /// </summary>
        public int TnType
        {
            // The type is kept as the raw integer code; this class does no mapping or range check
            // on it.
            get { return _tnType; }
            set
            {
                if (_tnType == value) return;
                _tnType = value;
            }
        }

        /// <summary>
        /// Код ошибки: 0 = для триггера USER: комиссия за ТН; 1 = для триггера ADMIN: сбросить
        /// </summary>
        public int ErrCode
        {
            // Any integer is accepted; the meanings listed in the summary are not checked or
            // enforced anywhere in this class.
            get { return _errCode; }
            set
            {
                if (_errCode == value) return;
                _errCode = value;
            }
        }

        /// <summary>
        /// Количество позиций
        /// </summary>
        public int Count
        {
            // Stored as read, so negative or zero counts pass through unchanged.
            get { return _count; }
            set
            {
                if (_count == value) return;
                _count = value;
            }
        }

        #region Parse & Copy

        /// <summary>
        /// Gives a record with all fields at zero or null, ready for Parse to fill.
        /// </summary>
        public Table98FortsTnPenaltyFeeTnModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table98FortsTnPenaltyFeeTnModel(List<FieldMessage> fields)
        {
            // ToMessage turns the descriptor list into a message, and the same list then drives
            // which properties are read back from it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a fresh record from a received message; only properties named or positioned by
        /// the given descriptors are set.
        /// </summary>
        public static Table98FortsTnPenaltyFeeTnModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var rec = new Table98FortsTnPenaltyFeeTnModel();
            rec.SetValue(mes, fieldsName);
            return rec;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // The reader lives only for this using block and is disposed after the last
            // descriptor.
            using (var reader = mes.Reader())
            {
                // Order follows the descriptor list; a later descriptor for the same property
                // overwrites the earlier value, and unmatched ones are ignored.
                foreach (var field in fieldsName)
                {
                    // Without an offset the descriptor's name selects the case; with one the
                    // offset alone decides, whatever the name says.
                    if (field.Offset == null)
                        switch (field.Name)
                        {
                            /*<field name="replID"           type="int64"    offset="0"  />*/
                            case "replID":
                                // Each read passes a new descriptor carrying only the name, so
                                // lookup in the reader is always by name.
                                ReplId = reader.Get(new FieldMessage("replID"));
                                break;
                            /*<field name="replRev"          type="int64"    offset="8"  />*/
                            case "replRev":
                                ReplRev = reader.Get(new FieldMessage("replRev"));
                                break;
                            /*<field name="replAct"          type="int64"    offset="16" />*/
                            case "replAct":
                                ReplAct = reader.Get(new FieldMessage("replAct"));
                                break;
                            /*<field name="time"             type="time_t"   offset="24" />*/
                            case "time":
                                Time = reader.Get(new FieldMessage("time"));
                                break;
                            /*<field name="p2login"          type="char"     offset="32" size="16" />*/
                            case "p2login":
                                P2Login = reader.Get(new FieldMessage("p2login"));
                                break;
                            /*<field name="sess_id"          type="int32"    offset="48" />*/
                            case "sess_id":
                                SessId = reader.Get(new FieldMessage("sess_id"));
                                break;
                            /*<field name="tn_type"          type="int32"    offset="52" />*/
                            case "tn_type":
                                TnType = reader.Get(new FieldMessage("tn_type"));
                                break;
                            /*<field name="err_code"         type="int32"    offset="56" />*/
                            case "err_code":
                                ErrCode = reader.Get(new FieldMessage("err_code"));
                                break;
                            /*<field name="count"            type="int32"    offset="60" />*/
                            case "count":
                                Count = reader.Get(new FieldMessage("count"));
                                break;
                        }

                    else
                        switch ((int)field.Offset)
                        {
                            /*<field name="replID"           type="int64"    offset="0"  />*/
                            case 0:
                                // Offsets step by 8 for the three 64-bit replication fields and
                                // time, then by 16 for p2login, then by 4 for each int32, giving
                                // 0, 8, 16, 24, 32, 48, 52, 56 and 60; even here the value is
                                // fetched by name.
                                ReplId = reader.Get(new FieldMessage("replID"));
                                break;
                            /*<field name="replRev"          type="int64"    offset="8"  />*/
                            case 8: 
                                ReplRev = reader.Get(new FieldMessage("replRev"));
                                break;
                            /*<field name="replAct"          type="int64"    offset="16" />*/
                            case 16:
                                ReplAct = reader.Get(new FieldMessage("replAct"));
                                break;
                            /*<field name="time"             type="time_t"   offset="24" />*/
                            case 24:
                                Time = reader.Get(new FieldMessage("time"));
                                break;
                            /*<field name="p2login"          type="char"     offset="32" size="16" />*/
                            case 32:
                                P2Login = reader.Get(new FieldMessage("p2login"));
                                break;
                            /*<field name="sess_id"          type="int32"    offset="48" />*/
                            case 48:
                                SessId = reader.Get(new FieldMessage("sess_id"));
                                break;
                            /*<field name="tn_type"          type="int32"    offset="52" />*/
                            case 52:
                                TnType = reader.Get(new FieldMessage("tn_type"));
                                break;
                            /*<field name="err_code"         type="int32"    offset="56" />*/
                            case 56:
                                ErrCode = reader.Get(new FieldMessage("err_code"));
                                break;
                            /*<field name="count"            type="int32"    offset="60" />*/
                            case 60:
                                // Offset 60 is the last one in the layout; any other offset,
                                // larger or in between, falls through the switch with no effect.
                                Count = reader.Get(new FieldMessage("count"));
                                break;
                        }
                }
            }
        }

        #endregion
    }
}
