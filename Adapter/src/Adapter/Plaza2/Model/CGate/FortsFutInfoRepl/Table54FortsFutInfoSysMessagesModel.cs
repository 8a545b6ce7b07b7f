/*
 * Holds one system-message row (id, time, language, urgency, status, text and body) as bindable
 * properties and fills it from a CGate stream message. Parse and the list constructor both hand a
 * message and a field-descriptor list to SetValue. SetValue dispatches on each descriptor's tag
 * name and reads the typed value at its tag index. Each setter stores the value and calls
 * OnPropertyChanged with the property name, raising one notification per assignment. The string
 * properties stay null, and Moment stays default(DateTime), when their tags are missing from the
 * list.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.message.Message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    public class Table54FortsFutInfoSysMessagesModel : ViewModelBase
    {
        private Int64 _replId;
        public Int64 ReplId
        {
            get
            {
                return _replId;
            }
            set
            {
                _replId = value;

                // The name passed here must match the property exactly for listeners to react. The
                // setter notifies on every assignment, even when the value is unchanged.
                OnPropertyChanged("ReplId");
            }
        }

        private Int64 _replRev;
        public Int64 ReplRev
        {
            get
            {
                return _replRev;
            }
            set
            {
                _replRev = value;

                OnPropertyChanged("ReplRev");
            }
        }

        private Int64 _replAct;
        public Int64 ReplAct
        {
            get
            {
                return _replAct;
            }
            set
            {
                _replAct = value;

                OnPropertyChanged("ReplAct");
            }
        }

        private Int32 _msgId;
        public Int32 MsgId
        {
            get
            {
                return _msgId;
            }
            set
            {
                _msgId = value;

                OnPropertyChanged("MsgId");
            }
        }

        /// <summary>
        /// Set by calling getAsDate on a UTCTimeOnlyType field. This is a different persist type
        /// from the SecondsType used for DateClr in the settlement row, so the two dates are
        /// converted by different calls.
        /// </summary>
        private DateTime _moment;
        public DateTime Moment
        {
            get
            {
                return _moment;
            }
            set
            {
                _moment = value;

                OnPropertyChanged("Moment");
            }
        }

        private string _langCode;
        public string LangCode
        {
            get
            {
                return _langCode;
            }
            set
            {
                _langCode = value;

                OnPropertyChanged("LangCode");
            }
        }

        private Int32 _urgency;
        public Int32 Urgency
        {
            get
            {
                return _urgency;
            }
            set
            {
                _urgency = value;

                OnPropertyChanged("Urgency");
            }
        }

        /// <summary>
        /// Read through SignedIntegerType, while MsgId and Urgency are read through IntegerType;
        /// all three end up as Int32 here.
        /// </summary>
        private Int32 _status;
        public Int32 Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;

                OnPropertyChanged("Status");
            }
        }

        private string _text;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;

                OnPropertyChanged("Text");
            }
        }

        private string _messageBody;
        public string MessageBody
        {
            get
            {
                return _messageBody;
            }
            set
            {
                _messageBody = value;

                OnPropertyChanged("MessageBody");
            }
        }

        /// <summary>
        /// Produces an empty row; Parse fills it afterwards through SetValue.
        /// </summary>
        public Table54FortsFutInfoSysMessagesModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table54FortsFutInfoSysMessagesModel(List<FieldMessage> fields)
        {
            // The fields list supplies both the values, through the message built by
            // FieldMessage.ToMessage, and the tag names and indexes used to read them back out.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates a new row for every call and fills it from mes. fieldsName maps tag names to the
        /// indexes in mes where their values sit.
        /// </summary>
        public static Table54FortsFutInfoSysMessagesModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table54FortsFutInfoSysMessagesModel();

            row.SetValue(mes, fieldsName);

            return row;
        }

        /// <summary>
        /// Walks the descriptors in list order, and a repeated tag name overwrites the earlier
        /// value. Tag names with no case here are ignored without error, so a list naming only a
        /// few tags fills only those properties.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                switch (field.TagName)
                {
                    // The three repl tags are 64-bit, so they are read as BigIntType and stored in
                    // Int64 properties.
                    case "replID":
                        {
                            persist.BigIntType replId = mes.getField<persist.BigIntType>(field.TagIndex);

                            this.ReplId = replId.Value;

                            break;
                        }
                    case "replRev":
                        {
                            persist.BigIntType replRev = mes.getField<persist.BigIntType>(field.TagIndex);

                            this.ReplRev = replRev.Value;

                            break;
                        }
                    case "replAct":
                        {
                            persist.BigIntType replAct = mes.getField<persist.BigIntType>(field.TagIndex);

                            this.ReplAct = replAct.Value;

                            break;
                        }
                    case "msg_id":
                        {
                            persist.IntegerType msgId = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.MsgId = msgId.Value;

                            break;
                        }
                    // The moment value is converted rather than copied: getAsDate builds the
                    // DateTime from the UTCTimeOnlyType field.
                    case "moment":
                        {
                            persist.UTCTimeOnlyType moment = mes.getField<persist.UTCTimeOnlyType>(field.TagIndex);

                            this.Moment = moment.getAsDate();

                            break;
                        }
                    case "lang_code":
                        {
                            persist.StringType langCode = mes.getField<persist.StringType>(field.TagIndex);

                            this.LangCode = langCode.Value;

                            break;
                        }
                    case "urgency":
                        {
                            persist.IntegerType urgency = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.Urgency = urgency.Value;

                            break;
                        }
                    // Unlike the other integer cases, this one uses SignedIntegerType. Switching
                    // it to IntegerType would change which persist type getField is asked for.
                    case "status":
                        {
                            persist.SignedIntegerType status = mes.getField<persist.SignedIntegerType>(field.TagIndex);

                            this.Status = status.Value;

                            break;
                        }
                    case "text":
                        {
                            persist.StringType text = mes.getField<persist.StringType>(field.TagIndex);

                            this.Text = text.Value;

                            break;
                        }
                    // text and message_body are separate tags that feed separate properties; a
                    // list carrying only one of them leaves the other null.
                    case "message_body":
                        {
                            persist.StringType messageBody = mes.getField<persist.StringType>(field.TagIndex);

                            this.MessageBody = messageBody.Value;

                            break;
                        }
                }
            }
        }
    }
}
