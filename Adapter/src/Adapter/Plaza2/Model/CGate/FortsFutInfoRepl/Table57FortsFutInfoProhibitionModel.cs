/*
 * Holds one prohibition row as bindable properties and fills it from a CGate stream message. Parse
 * and the list constructor share SetValue. SetValue loops over field descriptors, switches on each
 * tag name, and reads the value at that descriptor's tag index using the persist type that matches
 * the property's CLR type. Setters store the value and raise OnPropertyChanged with the property
 * name once per assignment, even when the value repeats. Tag names with no case are ignored, so a
 * row built from a partial list leaves the remaining properties at zero or null.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.message.Message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    public class Table57FortsFutInfoProhibitionModel : ViewModelBase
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

                // The notification string must match the property name exactly; renaming the
                // property without changing this string silently breaks bindings to it.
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

        /// <summary>
        /// Filled from an IntegerType field.
        /// </summary>
        private Int32 _prohibId;
        public Int32 ProhibId
        {
            get
            {
                return _prohibId;
            }
            set
            {
                _prohibId = value;

                OnPropertyChanged("ProhibId");
            }
        }

        private string _clientCode;
        public string ClientCode
        {
            get
            {
                return _clientCode;
            }
            set
            {
                _clientCode = value;

                OnPropertyChanged("ClientCode");
            }
        }

        /// <summary>
        /// Kept as the raw integer from its IntegerType field, with no mapping to named values.
        /// </summary>
        private Int32 _initiator;
        public Int32 Initiator
        {
            get
            {
                return _initiator;
            }
            set
            {
                _initiator = value;

                OnPropertyChanged("Initiator");
            }
        }

        private string _section;
        public string Section
        {
            get
            {
                return _section;
            }
            set
            {
                _section = value;

                OnPropertyChanged("Section");
            }
        }

        /// <summary>
        /// Stored exactly as the Value of its StringType field, with no trimming or validation.
        /// </summary>
        private string _codeVcb;
        public string CodeVcb
        {
            get
            {
                return _codeVcb;
            }
            set
            {
                _codeVcb = value;

                OnPropertyChanged("CodeVcb");
            }
        }

        private Int32 _isinId;
        public Int32 IsinId
        {
            get
            {
                return _isinId;
            }
            set
            {
                _isinId = value;

                OnPropertyChanged("IsinId");
            }
        }

        private Int32 _priority;
        public Int32 Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;

                OnPropertyChanged("Priority");
            }
        }

        /// <summary>
        /// Int64 because group_mask is read as BigIntType. It is kept as a plain number, and this
        /// class does no bit testing on it.
        /// </summary>
        private Int64 _groupMask;
        public Int64 GroupMask
        {
            get
            {
                return _groupMask;
            }
            set
            {
                _groupMask = value;

                OnPropertyChanged("GroupMask");
            }
        }

        private Int32 _type;
        public Int32 Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;

                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Kept as an Int32 from an IntegerType field instead of being converted to bool, so any
        /// integer the message holds passes through unchanged.
        /// </summary>
        private Int32 _isLegacy;
        public Int32 IsLegacy
        {
            get
            {
                return _isLegacy;
            }
            set
            {
                _isLegacy = value;

                OnPropertyChanged("IsLegacy");
            }
        }

        /// <summary>
        /// Leaves all properties at their defaults until Parse or SetValue fills them.
        /// </summary>
        public Table57FortsFutInfoProhibitionModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table57FortsFutInfoProhibitionModel(List<FieldMessage> fields)
        {
            // One list does two jobs: FieldMessage.ToMessage builds the message holding the
            // values, and the same entries supply the tag names and indexes that SetValue reads
            // by.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Returns a new row filled from mes. Values come only from the message, while fieldsName
        /// supplies the name-to-index mapping.
        /// </summary>
        public static Table57FortsFutInfoProhibitionModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table57FortsFutInfoProhibitionModel();

            row.SetValue(mes, fieldsName);

            return row;
        }

        /// <summary>
        /// Assignments follow the order of the descriptor list, so the last entry for a duplicated
        /// tag name decides the value. Tag matching is exact and case-sensitive, and there is no
        /// default case, so unknown names are skipped. An empty list leaves the row untouched.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                switch (field.TagName)
                {
                    // Each repl tag is read as BigIntType into an Int64 property; the other
                    // integer tags use IntegerType into Int32 properties.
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
                    case "prohib_id":
                        {
                            persist.IntegerType prohibId = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.ProhibId = prohibId.Value;

                            break;
                        }
                    case "client_code":
                        {
                            persist.StringType clientCode = mes.getField<persist.StringType>(field.TagIndex);

                            this.ClientCode = clientCode.Value;

                            break;
                        }
                    case "initiator":
                        {
                            persist.IntegerType initiator = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.Initiator = initiator.Value;

                            break;
                        }
                    case "section":
                        {
                            persist.StringType section = mes.getField<persist.StringType>(field.TagIndex);

                            this.Section = section.Value;

                            break;
                        }
                    case "code_vcb":
                        {
                            persist.StringType codeVcb = mes.getField<persist.StringType>(field.TagIndex);

                            this.CodeVcb = codeVcb.Value;

                            break;
                        }
                    case "isin_id":
                        {
                            persist.IntegerType isinId = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.IsinId = isinId.Value;

                            break;
                        }
                    case "priority":
                        {
                            persist.IntegerType priority = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.Priority = priority.Value;

                            break;
                        }
                    // The only non-repl tag read as BigIntType; reading it as IntegerType would
                    // not fit the Int64 GroupMask property.
                    case "group_mask":
                        {
                            persist.BigIntType groupMask = mes.getField<persist.BigIntType>(field.TagIndex);

                            this.GroupMask = groupMask.Value;

                            break;
                        }
                    case "type":
                        {
                            persist.IntegerType type = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.Type = type.Value;

                            break;
                        }
                    // is_legacy is the last case handled. Any tag the stream adds beyond these
                    // falls through the switch and is dropped until a case is added for it.
                    case "is_legacy":
                        {
                            persist.IntegerType isLegacy = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.IsLegacy = isLegacy.Value;

                            break;
                        }
                }
            }
        }
    }
}
