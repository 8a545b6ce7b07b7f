/*
 * Turns one settlement account record from the stream into a bindable row object. There are two
 * ways in: Parse, which takes a received StreamDataMessage with its field list, or the list-only
 * constructor, which first derives the message from that same list through FieldMessage.ToMessage.
 * Both end in SetValue. SetValue walks the list in order, reads each known field from the message
 * at its TagIndex using the library type named in its case, and assigns it through a property
 * setter, so each assignment goes through OnPropertyChanged. Rows share no state, and each call
 * fills only its own instance.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.message.Message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// One row of the settlement account table; setters always notify, so assigning the same value
    /// still triggers a view update.
    /// </summary>
    public class Table55FortsFutSettlementAccountModel : ViewModelBase
    {
        /// <summary>
        /// ReplId, ReplRev and ReplAct are filled from the replID, replRev and replAct fields, read
        /// as BigIntType and stored unchanged as Int64. The row does no checks on them.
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

                // The string given to OnPropertyChanged has to equal the property name exactly, or
                // a binding to ReplId misses the update, so renaming the property means changing
                // this string too.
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
        /// Code and SettlementAccount start as null, so on a row built without those fields listed
        /// they return null, not an empty string.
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

        private string _settlementAccount;
        public string SettlementAccount
        {
            get
            {
                return _settlementAccount;
            }
            set
            {
                _settlementAccount = value;

                OnPropertyChanged("SettlementAccount");
            }
        }

        /// <summary>
        /// Leaves every field at its default; Parse uses it before filling the row.
        /// </summary>
        public Table55FortsFutSettlementAccountModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table55FortsFutSettlementAccountModel(List<FieldMessage> fields)
        {
            // One list supplies both the message handed to SetValue and the names it switches on,
            // so the TagIndex values in the list must fit the message derived from that list.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Returns a new row filled only from the fields named in fieldsName; missing fields leave
        /// their properties at default values.
        /// </summary>
        public static Table55FortsFutSettlementAccountModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table55FortsFutSettlementAccountModel();

            // The row is filled after construction, so every assignment in SetValue raises its
            // notification on the new instance before the caller gets it back.
            row.SetValue(mes, fieldsName);

            return row;
        }

        /// <summary>
        /// The case strings are the stream's field names and must match exactly; a renamed or
        /// misspelled field is silently skipped.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Each entry is handled on its own. If a name appears twice, the later entry's value
            // overwrites the earlier one, and an empty list returns a row with every property at
            // its default.
            foreach (var field in fieldsName)
            {
                // Matching on TagName rather than on list position means entries can come in any
                // order, as long as each TagIndex points at the right field in the message.
                switch (field.TagName)
                {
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
                    // Type is read with the unsigned integer field type and stored in a signed
                    // Int32.
                    case "type":
                        {
                            persist.IntegerType type = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.Type = type.Value;

                            break;
                        }
                    case "settlement_account":
                        {
                            persist.StringType settlementAccount = mes.getField<persist.StringType>(field.TagIndex);

                            this.SettlementAccount = settlementAccount.Value;

                            break;
                        }
                }
            }
        }
    }
}
