/*
 * Holds one row of a replicated table with login, session, point and fee fields, and fills it from
 * a CGate stream message. Parse and the list constructor both start from an empty object and then
 * call SetValue. SetValue opens one reader on the message and walks the supplied field descriptors
 * in order, choosing the target property by the descriptor's offset when it has one and by its
 * name otherwise. Every setter writes its backing field only when the value differs, and does
 * nothing else. Fields absent from the descriptor list keep their defaults of zero or null.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsTnPenaltyRepl
{
    /// <summary>
    /// Комиссия за технологические нарушения.
    /// </summary>
    public class Table97FortsTnPenaltyFeeAllModel : ViewModelBase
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
        /*<field name="points"           type="int32"    offset="52" />*/
        private int _points;
        /*<field name="fee"              type="money"    offset="56" scale="2" />*/
        private double _fee;

        /// <summary>
        /// номер записи
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            // Writes only when the value differs; every property below follows the same
            // compare-then-write pattern with no other side effect.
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
        /// Holds the time_t value exactly as the reader returns it; no conversion to a date is made
        /// here, so any caller needing a DateTime must convert it.
        /// </summary>
        public long Time
        {
            get { return _time; }
            set
            {
                if (_time == value) return;
                _time = value;
            }
        }

        /// <summary>
        /// Идентификатор участника торгов
        /// </summary>
        public string P2Login
        {
            get { return _p2Login; }
            set
            {
                // String == compares characters, not references, so an equal login read from a
                // later message leaves the field as it is; null is stored like any other value.
                if (_p2Login == value) return;
                _p2Login = value;
            }
        }

        /// <summary>
        /// Идентификатор торговой сессии (по умолчанию равен 0 - процессинг)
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
        /// Количество балов
        /// </summary>
        public int Points
        {
            get { return _points; }
            set
            {
                if (_points == value) return;
                _points = value;
            }
        }

        /// <summary>
        /// Сумма комиссии
        /// </summary>
        public double Fee
        {
            get { return _fee; }
            // Receives the already scaled amount from SetValue; the raw integer from the stream is
            // never kept.
            set
            {
                if (_fee == value) return;
                _fee = value;
            }
        }

        #region Parse & Copy

        /// <summary>
        /// Leaves every field at its default so that Parse can fill it; an object built here and
        /// never parsed has ReplId 0 and a null P2Login.
        /// </summary>
        public Table97FortsTnPenaltyFeeAllModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table97FortsTnPenaltyFeeAllModel(List<FieldMessage> fields)
        {
            // ToMessage builds a message from the same descriptors that are then used to read it
            // back, so the list supplies both the values and the set of properties to fill.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Factory for a message already received: the caller passes the message with descriptors
        /// for its layout and gets a new record with only the listed fields set.
        /// </summary>
        public static Table97FortsTnPenaltyFeeAllModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var rec = new Table97FortsTnPenaltyFeeAllModel();
            rec.SetValue(mes, fieldsName);
            return rec;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // The using block disposes the reader after the last descriptor, so every read has to
            // happen inside this loop.
            using (var reader = mes.Reader())
            {
                // Descriptors are handled in list order; if two of them map to the same property
                // the later value wins, and an unknown name or offset is skipped without error.
                foreach (var field in fieldsName)
                {
                    // A descriptor without an offset is matched by name; one with an offset is
                    // matched only by that byte position and its name is not consulted.
                    if (field.Offset == null)
                        switch (field.Name)
                        {
                            /*<field name="replID"           type="int64"    offset="0"  />*/
                            case "replID":
                                // The value is requested through a new descriptor holding just the
                                // name, not through the descriptor taken from the list.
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
                            /*<field name="points"           type="int32"    offset="52" />*/
                            case "points":
                                Points = reader.Get(new FieldMessage("points"));
                                break;
                            /*<field name="fee"              type="money"    offset="56" scale="2" />*/
                            case "fee":
                                // Money is scaled by two decimal places: a raw 12345 becomes
                                // 123.45. The division runs in decimal, so 12345/100 is exact
                                // before the single conversion to double.
                                Fee = (double) ((decimal) reader.Get(new FieldMessage("fee"))/(decimal) 100.0);
                                break;
                        }

                    else
                        switch ((int)field.Offset)
                        {
                            /*<field name="replID"           type="int64"    offset="0"  />*/
                            case 0:
                                // The cases mirror the layout in the field comments; an offset
                                // matching no case, such as 4, sets nothing, and a matched case
                                // still reads the value by name rather than at that offset.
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
                            /*<field name="points"           type="int32"    offset="52" />*/
                            case 52:
                                Points = reader.Get(new FieldMessage("points"));
                                break;
                            /*<field name="fee"              type="money"    offset="56" scale="2" />*/
                            case 56:
                                // Same scale-2 conversion as the name branch: a raw -250 gives
                                // -2.5.
                                Fee = (double) ((decimal) reader.Get(new FieldMessage("fee"))/(decimal) 100.0);
                                break;
                        }
                }
            }
        }

        #endregion
    }
}
