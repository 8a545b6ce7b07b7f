/*
 * Turns one margin type record from the stream into a bindable row of ReplId, ReplRev, ReplAct,
 * Code, Type and MarginType. Parse fills a freshly made row from a received StreamDataMessage. The
 * list-only constructor builds its message from the same list through FieldMessage.ToMessage and
 * then does the same work. In both cases SetValue matches each listed field name, reads the value
 * at that entry's TagIndex with the matching library type, and stores it through a setter that
 * raises a change notification.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.message.Message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// One row of the margin type table; every setter raises a change notification even for an
    /// unchanged value.
    /// </summary>
    public class Table56FortsFutMarginTypeModel : ViewModelBase
    {
        /// <summary>
        /// Each of the three Int64 properties takes the Value of a BigIntType field of the same
        /// name. No range or sign check is applied.
        /// </summary>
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

                // The name passed here must stay identical to the property name for bindings to
                // pick up the change.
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
        /// Code is the only string in this row. Its default is null when the code field is not
        /// listed.
        /// </summary>
        private string _code;
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;

                OnPropertyChanged("Code");
            }
        }

        /// <summary>
        /// Type and MarginType both hold the Value of an IntegerType field in a signed Int32. Which
        /// of the two gets set depends only on the field name.
        /// </summary>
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

        private Int32 _marginType;
        public Int32 MarginType
        {
            get
            {
                return _marginType;
            }
            set
            {
                _marginType = value;

                OnPropertyChanged("MarginType");
            }
        }

        /// <summary>
        /// Needed by Parse, which creates an empty row and then fills it. On its own it leaves the
        /// numbers at 0 and Code at null.
        /// </summary>
        public Table56FortsFutMarginTypeModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table56FortsFutMarginTypeModel(List<FieldMessage> fields)
        {
            // The field list serves twice here: once to build the message and once as the set of
            // names and indexes to read from it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a new row from a single message; fields not listed in fieldsName keep their
        /// defaults.
        /// </summary>
        public static Table56FortsFutMarginTypeModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table56FortsFutMarginTypeModel();

            // SetValue runs after construction, so a caller that subscribes to the returned row
            // sees none of these initial notifications.
            row.SetValue(mes, fieldsName);

            return row;
        }

        /// <summary>
        /// Field names are matched exactly and unknown names are ignored, so a scheme change that
        /// renames a field leaves the property unset without any error.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Entries are applied in list order. A repeated name means the last one wins, and an
            // empty list leaves the row at its defaults.
            foreach (var field in fieldsName)
            {
                switch (field.TagName)
                {
                    // For example, entries replID at TagIndex 0 and margin_type at TagIndex 5 read
                    // message field 0 as BigIntType into ReplId, then field 5 as IntegerType into
                    // MarginType, leaving Code null and Type 0.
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
                    case "code":
                        {
                            persist.StringType code = mes.getField<persist.StringType>(field.TagIndex);

                            this.Code = code.Value;

                            break;
                        }
                    case "type":
                        {
                            persist.IntegerType type = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.Type = type.Value;

                            break;
                        }
                    // margin_type and type are distinct stream fields with distinct properties;
                    // swapping the case names would fill the wrong property without any error.
                    case "margin_type":
                        {
                            persist.IntegerType marginType = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.MarginType = marginType.Value;

                            break;
                        }
                }
            }
        }
    }
}
